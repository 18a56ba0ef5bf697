/*
 * Exercises the calendar control and its month model with xUnit. Cells walks a control's child
 * tree and files every CalendarDay by its own row and column into a 6-by-7 array. Click raises
 * Click through the protected OnClick, so no window has to be shown. AssertGrid independently
 * rebuilds the expected Sunday-first layout and states from DateTime and compares all 42 cells.
 * The other tests check the model, equinox days, day appearances and cell drawing. The checks that
 * use DateTime.Today depend on the date of the run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class CalendarTests {
    // CalendarView2's grid: the 42 cells it creates, by the row and column it gives them.
    private static CalendarDay[,] Cells(Control view) {
        // Positions with no cell stay null, and a cell reporting a row outside 0..5 or a column
        // outside 0..6 throws IndexOutOfRangeException.
        CalendarDay[,] cells = new CalendarDay[6, 7];
        Stack<Control> open = new Stack<Control>();
        open.Push(view);
        while (open.Count > 0) {
            foreach (Control child in open.Pop().Controls) {
                CalendarDay cell = child as CalendarDay;
                if (cell != null) {
                    cells[cell.GetRow(), cell.GetColumn()] = cell;
                }
                // Every child is pushed, cells included, so cells nested inside panels are found;
                // the visit order does not matter because each cell is placed by its own
                // coordinates.
                open.Push(child);
            }
        }
        return cells;
    }

    // A user's click: Control raises Click from OnClick.
    private static void Click(CalendarDay cell) {
        // OnClick is protected, so it is reached by reflection; it runs the Click handlers just as
        // a real click would.
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cell, new object[] { EventArgs.Empty });
    }

    private static CalendarDay CellOfDay(CalendarView2 view, int day) {
        foreach (CalendarDay cell in Cells(view)) {
            // Cells from neighbouring months are skipped because their day numbers repeat those of
            // the shown month, such as a 30th from the month before. Null comes back when no cell
            // matches.
            if (cell.GetState() != CellState.OtherMonth && cell.GetDay() == day) {
                return cell;
            }
        }
        return null;
    }

    // Sunday-first weeks: the 1st under its weekday, the days before and after it from the
    // neighbouring months, Sunday and Saturday columns coloured, today marked.
    private static void AssertGrid(CalendarView2 view, int year, int month) {
        DateTime first = new DateTime(year, month, 1);
        // DayOfWeek counts from Sunday as 0, so the grid starts on the Sunday on or before the
        // 1st. For example, 1 August 2026 is a Saturday (6), so the start is 26 July, and the 1st
        // lands at index 6.
        DateTime start = first.AddDays(-(int)first.DayOfWeek);
        CalendarDay[,] cells = Cells(view);
        for (int i = 0; i < 42; i++) {
            DateTime date = start.AddDays(i);
            // The checks run in order: another month wins over today, and today wins over the
            // Sunday or Saturday colouring of its column.
            CellState state = date.Month != month ? CellState.OtherMonth
                : date == DateTime.Today ? CellState.Today
                : i % 7 == 0 ? CellState.Sunday
                : i % 7 == 6 ? CellState.Saturday : CellState.Weekday;
            CalendarDay cell = cells[i / 7, i % 7];
            // Day and state are joined into one string so that a failure shows both values.
            Assert.Equal(date.Day + " " + state, cell.GetDay() + " " + cell.GetState());
        }
    }

    [Fact]
    public void GridShowsTheMonthUnderItsWeekdays() {
        CalendarView2 view = new CalendarView2();
        AssertGrid(view, DateTime.Today.Year, DateTime.Today.Month);

        // August 2026 starts on a Saturday and has 31 days: its 30th and 31st need a sixth row.
        view.SetDisplayYear(2026);
        view.SetDisplayMonth(8);
        AssertGrid(view, 2026, 8);
        CalendarDay[,] cells = Cells(view);
        // Index 6 is row 0, column 6. The 31st is 36 days after 26 July, which is row 36/7 = 5 and
        // column 36%7 = 1.
        Assert.Equal(1, cells[0, 6].GetDay());
        Assert.Equal(31, cells[5, 1].GetDay());

        // A grid the host has hidden stays hidden when its month changes.
        view.Visible = false;
        view.SetDisplayMonth(9);
        Assert.False(view.Visible);
    }

    [Fact]
    public void ClickOnADayRaisesDateSelectedAndANeighbourDayNothing() {
        CalendarView2 view = new CalendarView2();
        view.SetDisplayYear(2026);
        view.SetDisplayMonth(8);
        List<DateChangedEventArgs> raised = new List<DateChangedEventArgs>();
        view.AddDateSelected(delegate (object sender, DateChangedEventArgs e) { raised.Add(e); });
        CalendarDay[,] cells = Cells(view);

        // Cell (0,0) holds 26 July and cell (5,2) holds index 37, which is 1 September; both
        // belong to other months, so neither raises the event.
        Click(cells[0, 0]);
        Click(cells[5, 2]);
        Assert.Empty(raised);

        // Index 2*7+3 = 17 days after 26 July gives 12 August.
        Click(cells[2, 3]);
        Assert.Single(raised);
        Assert.Equal(12, raised[0].Day);
        Assert.Equal(new DateTime(2026, 8, 12), raised[0].Date);
        Assert.Equal(new DateTime(2026, 8, 12), view.GetSelectedDate());
    }

    [Fact]
    public void SetSelectedDateMovesTheGridAndLaterClicksReportThatMonth() {
        CalendarView2 view = new CalendarView2();
        List<DateTime> raised = new List<DateTime>();
        view.AddDateSelected(delegate (object sender, DateChangedEventArgs e) { raised.Add(e.Date); });
        // Five years ahead never falls on today, so the grid has to move, and the Today state
        // cannot occur in AssertGrid.
        DateTime target = new DateTime(DateTime.Today.Year + 5, 3, 15);

        view.SetSelectedDate(target);
        // Setting the same date again must raise nothing, so the list holds only one entry.
        view.SetSelectedDate(target);
        Assert.Equal(new[] { target }, raised);
        Assert.Equal(15, view.GetSelectedDay());
        AssertGrid(view, target.Year, 3);

        Click(CellOfDay(view, 20));
        // The 20th of the target month is five days after the 15th, and the click reports it in
        // that month.
        Assert.Equal(new[] { target, target.AddDays(5) }, raised);
    }

    [Fact]
    public void DayAppearancesShowOnTheDayUntilReset() {
        CalendarView2 view = new CalendarView2();
        // The control is given a size so each cell has a non-zero area for DrawToBitmap.
        view.Size = new Size(420, 330);
        view.SetDisplayYear(2026);
        view.SetDisplayMonth(8);
        ImageList images = new ImageList();
        images.ImageSize = new Size(8, 8);
        // Image 0 is solid black and image 1 is solid lime, so a lime pixel can only come from the
        // flag's index 1.
        foreach (Color color in new[] { Color.Black, Color.Lime }) {
            Bitmap image = new Bitmap(8, 8);
            using (Graphics g = Graphics.FromImage(image)) {
                g.Clear(color);
            }
            images.Images.Add(image);
        }
        view.SetDayImages(images);
        // -1 means no image for the background and border, and Color.Empty means no colour for the
        // flag.
        view.SetDayBackground(10, new DayAppearance(Color.Yellow, -1));
        view.SetDayBorder(10, new DayAppearance(Color.Red, -1));
        view.SetDayFlag(10, new DayAppearance(Color.Empty, 1));

        DayData data = view.GetDayData(10);
        Assert.Equal(10, data.GetDay());
        Assert.Equal(Color.Yellow, data.GetBackground().GetColor());
        Assert.Equal(Color.Red, data.GetBorder().GetColor());
        Assert.Equal(1, data.GetFlag().GetImageIndex());
        Assert.Null(view.GetDayData(11).GetBackground());

        CalendarDay cell = CellOfDay(view, 10);
        Bitmap shown = new Bitmap(cell.Width, cell.Height);
        cell.DrawToBitmap(shown, new Rectangle(0, 0, cell.Width, cell.Height));
        // The sample points are 1 pixel in at mid-height for the border, 5 pixels above the bottom
        // centre for the background, and 5 pixels into the top-right corner for the flag image.
        Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(1, cell.Height / 2).ToArgb());
        Assert.Equal(Color.Yellow.ToArgb(), shown.GetPixel(cell.Width / 2, cell.Height - 5).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), shown.GetPixel(cell.Width - 5, 5).ToArgb());

        view.ResetDay(10);
        data = view.GetDayData(10);
        Assert.Null(data.GetBackground());
        Assert.Null(data.GetBorder());
        Assert.Null(data.GetFlag());
        cell.DrawToBitmap(shown, new Rectangle(0, 0, cell.Width, cell.Height));
        // After the reset, the flag corner shows the cell's own BackColor again.
        Assert.Equal(cell.BackColor.ToArgb(), shown.GetPixel(cell.Width - 5, 5).ToArgb());
    }

    [Fact]
    public void MonthModelPlacesDaysInRowsAndWeekdayColumns() {
        CalendarMonth month = new CalendarMonth(2026, 8);
        // In the model, weekday numbers start at Sunday = 1, so Saturday is 7. Rows start at 1,
        // while the view's cells count rows from 0.
        Assert.Equal(Weekday.Sat, month.FirstWeekday());
        Assert.Equal(7, month.FirstWeekdayNumber());
        Assert.Equal(2, month.LastWeekdayNumber());
        Assert.Equal(31, month.LastDay());
        Assert.Equal(6, month.LastRow());
        Assert.Equal(5, month.LastColumn());

        DayInfo ninth = month.GetDay(9);
        Assert.Equal(new DateTime(2026, 8, 9), ninth.GetDate());
        Assert.Equal(Weekday.Sun, ninth.GetWeekday());
        Assert.Equal(3, ninth.GetRow());
        Assert.Equal(2, ninth.GetColumn());
        Assert.Equal(CalendarMonth.WeekdayName(Weekday.Sun), ninth.weekdayName);

        // A Find call returns null when the slot holds no day, but GetCell on an empty slot
        // returns a cell whose day number is 0.
        Assert.Equal(1, month.FindCellInRowOnWeekdayNumber(1, 7).GetDayNumber());
        Assert.Null(month.FindCellInRowOnWeekday(1, Weekday.Fri));
        Assert.Equal(31, month.GetCell(6, Weekday.Mon).GetDayNumber());
        Assert.Equal(0, month.GetCell(6, 3).GetDayNumber());
        Assert.Equal(15, month.FindCellInColumnOnWeekday(3, Weekday.Sat).GetDayNumber());
        // Weekday number 1 is Sunday, which gives 2, 9, 16, 23 and 30 in August 2026.
        Assert.Equal(new[] { 2, 9, 16, 23, 30 }, DayNumbers(month.FindDaysOnWeekdayNumber(1)));
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8 }, DayNumbers(month.FindDaysInRow(2)));
        Assert.True(month.HasRowWithWeekday(6, Weekday.Mon));
        Assert.False(month.HasRowWithWeekdayNumber(6, 3));
        // 2026 is not a leap year, so it has no 29 February; 2028 is a leap year.
        Assert.False(new CalendarMonth(2026, 2).HasDay(29));
        Assert.True(new CalendarMonth(2028, 2).HasDay(29));

        // No year set: a month alone loads nothing.
        CalendarMonth blank = new CalendarMonth();
        blank.Month(5);
        Assert.Equal(0, blank.LastDay());
    }

    /// <summary>
    /// Turns the collection into an array so Assert.Equal can compare the values in order.
    /// </summary>
    private static int[] DayNumbers(DayCollection days) {
        List<int> numbers = new List<int>();
        foreach (DayInfo day in days) {
            numbers.Add(day.GetDayNumber());
        }
        return numbers.ToArray();
    }

    [Fact]
    public void EquinoxDaysFollowTheYearTable() {
        Assert.True(CalendarMonth.IsVernalEquinox(new DateTime(2024, 3, 20)));
        // The equinox day moves between years: the 20th of March in 2024 and the 21st in 2023.
        Assert.True(CalendarMonth.IsVernalEquinox(new DateTime(2023, 3, 21)));
        Assert.False(CalendarMonth.IsVernalEquinox(new DateTime(2023, 3, 20)));
        Assert.True(CalendarMonth.IsAutumnalEquinox(new DateTime(2023, 9, 23)));
        Assert.True(CalendarMonth.IsAutumnalEquinox(new DateTime(2024, 9, 22)));
        // A time of day other than midnight gives false, so the check compares the whole DateTime
        // and not only its date.
        Assert.False(CalendarMonth.IsAutumnalEquinox(new DateTime(2023, 9, 23, 12, 0, 0)));
        Assert.False(CalendarMonth.IsVernalEquinox(new DateTime(2100, 3, 20)));
    }

    [Fact]
    public void DayNameStyleAndContextMenuReachTheGrid() {
        CalendarView2 view = new CalendarView2();
        view.SetDayNameStyle(CalendarLanguage.Portuguese);
        // The Sunday heading is a private field, so it is read by reflection; the Portuguese style
        // is expected to label it "Dom".
        Label sunday = (Label)typeof(CalendarView2).GetField("lblSunday", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        Assert.Equal("Dom", sunday.Text);

        // A right-click lands on a day cell, so each cell carries the control's menu.
        ContextMenuStrip menu = new ContextMenuStrip();
        view.ContextMenuStrip = menu;
        foreach (CalendarDay cell in Cells(view)) {
            // Assert.Same requires every cell to hold the control's own menu instance, not a copy.
            Assert.Same(menu, cell.ContextMenuStrip);
        }

        // The grid colour is the one-pixel frame around the grid.
        view.Size = new Size(210, 170);
        view.SetGridBackColor(Color.Red);
        // At this size, the point (0,40) on the left edge must hit the frame child, whose
        // BackColor is the grid colour.
        Assert.Equal(Color.Red, view.GetChildAtPoint(new Point(0, 40)).BackColor);
    }
}
