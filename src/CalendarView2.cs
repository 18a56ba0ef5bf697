/*
 * A Windows Forms control that shows one month as a fixed 6×7 grid of clickable day cells under a
 * row of seven day-name labels, together with a typed list of calendar items. The constructor
 * builds nested panels, then loads the current month, creates the cells, lays them out and fills
 * them with day numbers, in that order. After that, changing the shown year or month reloads the
 * month data and refills the grid. A click on a day of the shown month records the selection and
 * raises the date-selected callbacks. The per-day styling methods locate a cell by its day number
 * within the month currently loaded into calendarMonth.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

internal sealed class CalendarView2 : UserControl {
    private IContainer components;
    private Panel pnlContainer;
    private Panel pnlDate;
    private Panel pnlDOW;
    private Panel pnlBorder;
    /// <summary>
    /// Callback lists are changed only through the Add/Remove methods below, which swap the whole
    /// delegate with a compare-exchange loop.
    /// </summary>
    private DateChangedHandler dateSelected;

    /// <summary>
    /// Grid position of the clicked cell, or -1 for both after LoadMonth. Day_Click compares
    /// against them to ignore a second click on the same cell.
    /// </summary>
    private int selectedRow, selectedColumn;
    private MonthChangedHandler monthChanged;
    private DayClickedHandler navigationRequested;
    private Label[] dayNameLabels;
    private Label lblSunday;
    private Label lblMonday;
    private Label lblTuesday;
    private Label lblWednesday;
    private Label lblThursday;
    private Label lblFriday;
    private Label lblSaturday;
    private CalendarDay[,] dayCells;
    /// <summary>
    /// True only while LayoutCells runs; OnResize checks it to drop nested resize events.
    /// </summary>
    private bool resizing;
    private bool showDayNames;
    private CalendarLanguage dayNameStyle;
    private int cellSpacing;
    private Color headerBackColor;
    private Color gridBackColor;

    private int displayYear;
    private int displayMonth;
    private int selectedDay;
    private DateTime selectedDate;
    /// <summary>
    /// Recomputed by every LayoutCells as the grid size plus a one-pixel frame on each side.
    /// </summary>
    private Size preferredSize;
    private CalendarMonth calendarMonth;
    /// <summary>
    /// Starts true and is rewritten on every MouseEnter of a day cell.
    /// </summary>
    private bool hoverOutsideMonth;
    private bool showSelection;
    private ImageList dayImages;
    private bool allowDaySelection;

    public CalendarView2() {
        InitializeComponent();
        dayNameStyle = CalendarLanguage.English;
        hoverOutsideMonth = true;
        showSelection = false;
        allowDaySelection = true;
        gridBackColor = Color.FromArgb(127, 157, 185);
        headerBackColor = Color.Silver;
        // Must come after the colour and style fields are set, because it copies the colours onto
        // the panels and CreateDayCells calls UpdateDayNames with dayNameStyle.
        InitializeCalendar();
        // Subscribed only after the cells exist, because ApplyContextMenu walks the whole dayCells
        // grid.
        this.ContextMenuStripChanged += new System.EventHandler(this.CalendarView2_ContextMenuChanged);
    }

    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Nests pnlDOW (docked top) and pnlDate (filling the rest) inside pnlContainer, which sits
    /// inside pnlBorder. The sizes set here are overwritten by LayoutCells.
    /// </summary>
    private void InitializeComponent() {
        this.pnlContainer = new System.Windows.Forms.Panel();
        this.pnlDate = new System.Windows.Forms.Panel();
        this.pnlDOW = new System.Windows.Forms.Panel();
        this.pnlBorder = new System.Windows.Forms.Panel();
        this.pnlContainer.SuspendLayout();
        this.pnlBorder.SuspendLayout();
        this.SuspendLayout();
        // 
        // pnlContainer
        // 
        this.pnlContainer.Controls.Add(this.pnlDate);
        this.pnlContainer.Controls.Add(this.pnlDOW);
        this.pnlContainer.Location = new System.Drawing.Point(3, 3);
        this.pnlContainer.Name = "pnlContainer";
        this.pnlContainer.Size = new System.Drawing.Size(89, 80);
        this.pnlContainer.TabIndex = 3;
        // 
        // pnlDate
        // 
        this.pnlDate.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlDate.Location = new System.Drawing.Point(0, 24);
        this.pnlDate.Name = "pnlDate";
        this.pnlDate.Size = new System.Drawing.Size(89, 56);
        this.pnlDate.TabIndex = 5;
        // 
        // pnlDOW
        // 
        this.pnlDOW.Dock = System.Windows.Forms.DockStyle.Top;
        this.pnlDOW.Location = new System.Drawing.Point(0, 0);
        this.pnlDOW.Name = "pnlDOW";
        this.pnlDOW.Size = new System.Drawing.Size(89, 24);
        this.pnlDOW.TabIndex = 3;
        this.pnlBorder.Controls.Add(this.pnlContainer);
		this.pnlBorder.Location = new System.Drawing.Point(3,3);
		this.pnlBorder.Name = "pnlBorder";
		this.pnlBorder.Size = new System.Drawing.Size(124, 132);
		this.pnlBorder.TabIndex = 4;

        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.pnlBorder);
        this.Name = "MTCUC";
        this.pnlContainer.ResumeLayout(false);
        this.pnlBorder.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    private void CalendarView2_ContextMenuChanged(object sender, System.EventArgs e) {
        ApplyContextMenu();
    }

    /// <summary>
    /// Lock-free add: combine the handler with a snapshot of the field and store the result only if
    /// the field still holds that snapshot. If another thread changed it first, CompareExchange
    /// returns the newer value and the loop retries with it.
    /// </summary>
    public void AddDateSelected(DateChangedHandler handler) {
        DateChangedHandler current = dateSelected;
        DateChangedHandler previous;
        do {
            previous = current;
            DateChangedHandler combined = (DateChangedHandler)System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange<DateChangedHandler>(ref dateSelected, combined, previous);
        } while (!object.ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Same retry loop as the add. Delegate.Remove drops the last occurrence of the handler and
    /// returns the list unchanged if the handler is absent, so the loop still ends after one pass.
    /// </summary>
    public void RemoveDateSelected(DateChangedHandler handler) {
        DateChangedHandler current = dateSelected;
        DateChangedHandler previous;
        do {
            previous = current;
            DateChangedHandler remaining = (DateChangedHandler)System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange<DateChangedHandler>(ref dateSelected, remaining, previous);
        } while (!object.ReferenceEquals(current, previous));
    }

    protected void RaiseDateSelected(DateChangedEventArgs args) {
        // With no subscribers the event is skipped silently.
        if (dateSelected == null) {
            return;
        }
        dateSelected(this,args);
    }

    /// <summary>
    /// Only a day of the shown month can change the selection. The date is built from displayYear
    /// and displayMonth plus the cell's day number.
    /// </summary>
    private void Day_Click(object sender, System.EventArgs e) {
        CalendarDay day = (CalendarDay)sender;
        // Leading and trailing cells from the neighbouring months are ignored, so the date built
        // below always exists in the shown month.
        if (day.GetState() == CellState.OtherMonth) {
            return;
        }
        // Re-clicking the selected cell raises nothing. After LoadMonth resets these to -1, the
        // first click on any cell passes.
        if (selectedRow == day.GetRow() && selectedColumn == day.GetColumn()) {
            return;
        }

        int row;
        int column;
        for (row = 0; row < 6; row++) {
            for (column = 0; column < 7; column++) {
                // All 42 cells are cleared first, so at most one cell carries the selected mark
                // afterwards.
                dayCells[row, column].SetSelected(false);
            }
        }

        // With showSelection off, the click still records the date and raises the event, but no
        // cell is marked.
        if (showSelection) {
            day.SetSelected(true);
        }
        selectedRow = day.GetRow();
        selectedColumn = day.GetColumn();

        DateChangedEventArgs args = new DateChangedEventArgs();
        DateTime date = new DateTime(displayYear, displayMonth, day.GetDay());
        args.Day = day.GetDay();
        args.Date = date;

        selectedDay = day.GetDay();
        selectedDate = date;
        RaiseDateSelected(args);
    }

    /// <summary>
    /// The cell mouse handlers re-raise each event on the control itself, so code subscribed to the
    /// control sees clicks on the cells. Mouse coordinates stay relative to the cell.
    /// </summary>
    private void Day_DoubleClick(object sender, System.EventArgs e) {
        this.OnDoubleClick(e);
    }

    private void Day_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
        base.OnMouseDown(e);
    }

    private void Day_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
        this.OnMouseUp(e);
    }

    /// <summary>
    /// GetHoverOutsideMonth reports the last cell the pointer entered: true over an other-month
    /// cell, false over a day of the shown month.
    /// </summary>
    private void Day_MouseEnter(object sender, System.EventArgs e) {
        CalendarDay day = (CalendarDay)sender;
        if (day.GetState() == CellState.OtherMonth) {
            hoverOutsideMonth = true;
        } else { 
            hoverOutsideMonth = false;
        }

        this.OnMouseEnter(e);
    }

    private void Day_MouseLeave(object sender, System.EventArgs e) {
        this.OnMouseLeave(e);
    }


    public void AddMonthChanged(MonthChangedHandler handler) {
        MonthChangedHandler current = monthChanged;
        MonthChangedHandler previous;
        do {
            previous = current;
            MonthChangedHandler combined = (MonthChangedHandler)System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange<MonthChangedHandler>(ref monthChanged, combined, previous);
        } while (!object.ReferenceEquals(current, previous));
    }

    public void RemoveMonthChanged(MonthChangedHandler handler) {
        MonthChangedHandler current = monthChanged;
        MonthChangedHandler previous;
        do {
            previous = current;
            MonthChangedHandler remaining = (MonthChangedHandler)System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange<MonthChangedHandler>(ref monthChanged, remaining, previous);
        } while (!object.ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Passes the given sender through unchanged rather than substituting this control.
    /// </summary>
    private void RaiseMonthChanged(object sender, MonthChangedEventArgs e) {
        if (monthChanged == null) {
            return;
        }
        monthChanged(sender, e);
    }

    public void AddNavigationRequested(DayClickedHandler handler) {
        DayClickedHandler current = navigationRequested;
        DayClickedHandler previous;
        do {
            previous = current;
            DayClickedHandler combined = (DayClickedHandler)System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange<DayClickedHandler>(ref navigationRequested, combined, previous);
        } while (!object.ReferenceEquals(current, previous));
    }

    public void RemoveNavigationRequested(DayClickedHandler handler) {
        DayClickedHandler current = navigationRequested;
        DayClickedHandler previous;
        do {
            previous = current;
            DayClickedHandler remaining = (DayClickedHandler)System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange<DayClickedHandler>(ref navigationRequested, remaining, previous);
        } while (!object.ReferenceEquals(current, previous));
    }

    private void RaiseNavigationRequested(object sender, DayClickedEventArgs e) {
        if (navigationRequested == null) {
            return;
        }
        navigationRequested(sender, e);
    }

    /// <summary>
    /// The flag is read only by LayoutCells as the header height, so a change takes effect at the
    /// next layout. The same holds for the cell spacing below.
    /// </summary>
    private bool GetShowDayNames() {
        return showDayNames;
    }
    private void SetShowDayNames(bool value) {
        showDayNames = value;
    }

    public CalendarLanguage GetDayNameStyle() {
        return dayNameStyle;
    }
    /// <summary>
    /// The labels are renamed at once. A language value not handled in UpdateDayNames leaves the
    /// previous texts in place.
    /// </summary>
    public void SetDayNameStyle(CalendarLanguage value) {
        dayNameStyle = value;
        UpdateDayNames();
    }

    private int GetCellSpacing() {
        return cellSpacing;
    }
    private void SetCellSpacing(int value) {
        cellSpacing = value;
    }

    public Color GetHeaderBackColor() {
        return headerBackColor;
    }
    public void SetHeaderBackColor(Color value) {
        headerBackColor = value;
        // The header colour also goes to pnlDate, and it shows through the spacing gaps between
        // the day cells.
        pnlDOW.BackColor = headerBackColor;
        pnlDate.BackColor = headerBackColor;
    }

    public Color GetGridBackColor() {
        return gridBackColor;
    }
    public void SetGridBackColor(Color value) {
        gridBackColor = value;
        // pnlBorder is two pixels larger than pnlContainer, which LayoutCells places at (1,1), so
        // this colour forms a one-pixel frame.
        pnlBorder.BackColor = gridBackColor;
    }

    public BorderStyle GetBorderStyle() {
        return BorderStyle;
    }

    public Color GetBackColor() {
        return this.BackColor;
    }

    public Color GetForeColor() {
        return this.ForeColor;
    }

    public bool GetEnabled() {
        return this.Enabled;
    }

    public int GetDisplayYear() {
        return displayYear;
    }
    /// <summary>
    /// Reloading throws ApplicationException when the year and month do not form a date. It also
    /// clears the selection indices, and the refill marks the cell of selectedDate only if it falls
    /// in the new month. No event is raised.
    /// </summary>
    public void SetDisplayYear(int value) {
        displayYear = value;
        LoadCurrentMonth();
        FillDays(false); 
    }

    public int GetDisplayMonth() {
        return displayMonth;
    }
    public void SetDisplayMonth(int value) {
        displayMonth = value;
        LoadCurrentMonth();
        FillDays(false);
    }

    public int GetSelectedDay() {
        return selectedDay;
    }

    public DateTime GetSelectedDate() {
        return selectedDate;
    }
    /// <summary>
    /// Shows the month of the given date and raises DateSelected only when year, month or day
    /// differs from the previous display and selectedDay. For example, showing March 2024 with day
    /// 5 selected, setting 2024-03-05 raises nothing, while 2024-03-06 raises. After
    /// SetDisplayMonth, selectedDay is -1, so any date raises.
    /// </summary>
    public void SetSelectedDate(DateTime value) {
        selectedDate = value;
        int year = selectedDate.Year;
        int month = selectedDate.Month;
        int day = selectedDate.Day;
        int oldYear = displayYear;
        int oldMonth = displayMonth;
        int oldDay = selectedDay;

        LoadMonth(year, month);
        FillDays(false, year, month);
        // Must follow LoadMonth, which resets selectedDay to -1.
        selectedDay = day;

        if (year != oldYear || month != oldMonth || day != oldDay) {
            DateChangedEventArgs args = new DateChangedEventArgs();
            DateTime date = new DateTime(year, month, day);
            args.Day = day;
            args.Date = date;
            // Handlers run before displayYear and displayMonth are updated below, so during the
            // callback those getters still return the previous month.
            RaiseDateSelected(args);
            displayYear = year;
            displayMonth = month;
        }
    }

    public Size GetPreferredSize() {
        return preferredSize;
    }

    public CalendarMonth GetCalendarData() {
        return calendarMonth;
    }

    public bool GetHoverOutsideMonth() {
        return hoverOutsideMonth;
    }

    public bool GetShowSelection() {
        return showSelection;
    }
    public void SetShowSelection(bool value) {
        showSelection = value;
    }
    
    public ImageList GetDayImages() {
        return dayImages;
    }
    public void SetDayImages(ImageList value) {
        dayImages = value;
        // The same ImageList instance is handed to each of the 42 cells.
        ApplyDayImages();
    }

    public bool GetAllowDaySelection() {
        return allowDaySelection;
    }
    public void SetAllowDaySelection(bool value) {
        allowDaySelection = value;
        ApplyAllowDaySelection(value);
    }

    /// <summary>
    /// LayoutCells sets resizing while it moves and hides child controls. A resize raised during
    /// that is dropped, so the layout does not run inside itself. So is one raised before the cells
    /// exist, as Mono's auto-scaling does inside InitializeComponent.
    /// </summary>
    protected override void OnResize(System.EventArgs e) {
        if (resizing || dayCells == null) {
            return;
        }
        
        base.OnResize(e);
        LayoutCells();
    }

    /// <summary>
    /// Order matters: calendarMonth must be loaded before FillDays, and dayNameLabels and dayCells
    /// must exist before LayoutCells. Until CreateDayCells runs, dayCells is null and OnResize
    /// ignores resizes.
    /// </summary>
    private void InitializeCalendar() {
        resizing = false;
        SetShowDayNames(true);
        SetCellSpacing(1);

        this.pnlDOW.BackColor = headerBackColor;
        this.pnlDate.BackColor = headerBackColor;
        this.pnlBorder.BackColor = gridBackColor;
        DateTime now = DateTime.Now;
        displayYear = now.Year;
        displayMonth = now.Month;
        
        LoadCurrentMonth();

        CreateDayCells();
        LayoutCells();

        FillDays(true);
    }

    private void LoadCurrentMonth() {
        LoadMonth(displayYear,displayMonth);
    }

    /// <summary>
    /// Validates the pair by parsing the first of the month as text and throws if that fails. It
    /// then replaces calendarMonth and clears the selection to -1, but does not touch the cells.
    /// Callers refill with FillDays.
    /// </summary>
    private void LoadMonth(int year, int month) {
        string text = year.ToString() + "-" + month + "-01";
        DateTime parsed;
        bool valid = DateTime.TryParse(text, out parsed);
        if (!valid) {
            throw new System.ApplicationException("Control MonthlyCalendar:  Not a valid month!");
        }

        calendarMonth = new CalendarMonth(year, month);

        selectedRow = -1;
        selectedColumn = -1;
        selectedDay = -1;
    }

    private void CreateDayCells() {
        this.lblSunday = new System.Windows.Forms.Label();
        this.lblMonday = new System.Windows.Forms.Label();
        this.lblTuesday = new System.Windows.Forms.Label();
        this.lblWednesday = new System.Windows.Forms.Label();
        this.lblThursday = new System.Windows.Forms.Label();
        this.lblFriday = new System.Windows.Forms.Label();
        this.lblSaturday = new System.Windows.Forms.Label();

        lblSunday.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
        lblSunday.TextAlign = ContentAlignment.MiddleCenter;
        lblSunday.BackColor = CalendarPalette.SundayBackColor;
        lblSunday.ForeColor = CalendarPalette.SundayForeColor;
        lblSunday.Height = pnlDOW.Height;

        lblMonday.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
        lblMonday.TextAlign = ContentAlignment.MiddleCenter;
        lblMonday.BackColor = CalendarPalette.WeekdayBackColor;
        lblMonday.ForeColor = CalendarPalette.WeekdayForeColor;
        lblMonday.Height = pnlDOW.Height;

        lblTuesday.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
        lblTuesday.TextAlign = ContentAlignment.MiddleCenter;
        lblTuesday.BackColor = CalendarPalette.WeekdayBackColor;
        lblTuesday.ForeColor = CalendarPalette.WeekdayForeColor;
        lblTuesday.Height = pnlDOW.Height;

        lblWednesday.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
        lblWednesday.TextAlign = ContentAlignment.MiddleCenter;
        lblWednesday.BackColor = CalendarPalette.WeekdayBackColor;
        lblWednesday.ForeColor = CalendarPalette.WeekdayForeColor;
        lblWednesday.Height = pnlDOW.Height;

        lblThursday.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
        lblThursday.TextAlign = ContentAlignment.MiddleCenter;
        lblThursday.BackColor = CalendarPalette.WeekdayBackColor;
        lblThursday.ForeColor = CalendarPalette.WeekdayForeColor;
        lblThursday.Height = pnlDOW.Height;

        lblFriday.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
        lblFriday.TextAlign = ContentAlignment.MiddleCenter;
        lblFriday.BackColor = CalendarPalette.WeekdayBackColor;
        lblFriday.ForeColor = CalendarPalette.WeekdayForeColor;
        lblFriday.Height = pnlDOW.Height;

        lblSaturday.Font = new Font("Arial",9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
        lblSaturday.TextAlign = ContentAlignment.MiddleCenter;
        lblSaturday.BackColor = CalendarPalette.SaturdayBackColor;
        lblSaturday.ForeColor = CalendarPalette.SaturdayForeColor;
        lblSaturday.Height = pnlDOW.Height;

        // Index 0 is Sunday, matching column 0, which FillDays treats as weekday number 1 and
        // styles as Sunday.
        dayNameLabels = new System.Windows.Forms.Label[7];
        dayNameLabels[0] = lblSunday;
        dayNameLabels[1] = lblMonday;
        dayNameLabels[2] = lblTuesday;
        dayNameLabels[3] = lblWednesday;
        dayNameLabels[4] = lblThursday;
        dayNameLabels[5] = lblFriday;
        dayNameLabels[6] = lblSaturday;
        pnlDOW.Controls.AddRange(dayNameLabels);

        // Needs the seven labels created above, because UpdateDayNames writes their Text directly.
        UpdateDayNames();

        // Any earlier cells are removed before the 42 new ones are added. Each cell gets the same
        // six handlers, which tell cells apart only through the sender.
        pnlDate.Controls.Clear();
        dayCells = new CalendarDay[6,7];
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                dayCells[row,column] = new CalendarDay();
                pnlDate.Controls.Add(dayCells[row,column]);
                dayCells[row, column].Click += new System.EventHandler(this.Day_Click);
                dayCells[row, column].DoubleClick += new System.EventHandler(this.Day_DoubleClick);
                dayCells[row, column].MouseDown += new System.Windows.Forms.MouseEventHandler(this.Day_MouseDown);
                dayCells[row, column].MouseUp += new System.Windows.Forms.MouseEventHandler(this.Day_MouseUp);   
                dayCells[row, column].MouseEnter += new System.EventHandler(this.Day_MouseEnter);
                dayCells[row, column].MouseLeave += new System.EventHandler(this.Day_MouseLeave);
            }
        }     
    }

    /// <summary>
    /// Sizes all cells equally with floor division and shrinks the panels to the exact grid,
    /// leaving unused remainder pixels outside. Example: client 150×130, spacing 1, header 24 gives
    /// height 128 and width 148. Cell height is floor((128-30)/6)=16 and cell width
    /// floor((148-6)/7)=20, so the grid is 146×126 and the preferred size 148×128.
    /// </summary>
    private void LayoutCells() {
        bool shown = this.Visible;
        try {
            // The control is hidden while its cells move so that half-laid-out states are not
            // painted. The finally block shows it again, if it was shown, even if layout throws.
            if (shown) {
                this.Visible = false;
            }
            // Repaints while the control is hidden, before the cells move.
            this.Refresh();

            resizing = true;
            Size clientSize = this.ClientSize;
            int height = clientSize.Height - 2;
            int width = (this.ClientSize.Width - 2);

            int headerHeight = 0;
            if (showDayNames) {
                headerHeight = pnlDOW.Height;
            }

            // Six gaps vertically: one between the header and the first row and one between each
            // pair of rows, since row tops start at cellSpacing. Horizontally the six gaps fall
            // between the seven columns.
            int rowSpacing = cellSpacing * 6;
            int cellAreaHeight = height - (headerHeight + rowSpacing);
            int cellHeight = (int)Math.Floor(cellAreaHeight / 6.0);
            int gridHeight = cellHeight * 6 + rowSpacing + headerHeight;

            int columnSpacing = cellSpacing * 6;
            int cellAreaWidth = (width - columnSpacing);
            int cellWidth = (int)Math.Floor(cellAreaWidth / 7.0);
            int gridWidth = cellWidth * 7 + columnSpacing;
            
            int top = 0;
            int left = 0;
            for (int i  = 0; i < 7; i++) {
                dayNameLabels[i].Top = top;
                dayNameLabels[i].Left = left;
                dayNameLabels[i].Width = cellWidth;
                left += cellSpacing + cellWidth;
            }

            top = cellSpacing;
            for (int row  = 0; row < 6; row++) {
                left = 0;
                for (int column = 0; column < 7; column++) {
                    dayCells[row, column].Top = top;
                    dayCells[row, column].Left = left;
                    dayCells[row, column].Height = cellHeight;
                    dayCells[row, column].Width = cellWidth;
                    left += cellSpacing + cellWidth;
                }
                top += cellSpacing + cellHeight;
            }

            pnlContainer.Location = new System.Drawing.Point(1,1);
            pnlContainer.Height = gridHeight;
            pnlContainer.Width = gridWidth;
            
            pnlBorder.Location = new System.Drawing.Point(0, 0);
            pnlBorder.Height = gridHeight + 2;
            pnlBorder.Width = gridWidth + 2;

            int preferredWidth = gridWidth + 2;
            int preferredHeight = gridHeight + 2;
            
            preferredSize = new Size(preferredWidth, preferredHeight);

            // Restores the selected mark after layout when a day is selected and marks are shown.
            if ((0 < selectedDay) && showSelection) {
                CalendarDay selectedCell = FindDayCell(selectedDay);
                selectedCell.SetSelected(true);
            }
        } finally {
            resizing = false;  
            if (shown) {
                this.Visible = true;
            }
            this.Refresh();
        }
    }

    private void FillDays(bool initial) {
        FillDays(initial, displayYear, displayMonth);
    }

    /// <summary>
    /// Walks the 42 cells row by row, passing 1-based row and weekday numbers. A cell the loaded
    /// month has no day for becomes OtherMonth. Before the first in-month day it takes its number
    /// from the previous month's last row; after the last it takes it from the next month.
    /// </summary>
    private void FillDays(bool initial, int year, int month) {
        bool shown = this.Visible;
        try {
            if (shown) {
                this.Visible = false;
            }

            DateTime firstOfMonth = new DateTime(year, month, 1);
            DateTime previousDate = firstOfMonth.AddMonths(-1);
            DateTime nextDate = firstOfMonth.AddMonths(1);

            // Built from the year and month passed in, while the in-month lookup below uses the
            // calendarMonth field. Callers load that month first.
            CalendarMonth previousMonth = new CalendarMonth(previousDate.Year, previousDate.Month);
            CalendarMonth nextMonth = new CalendarMonth(nextDate.Year, nextDate.Month);


            bool inMonth = false;
            bool pastMonth = false;
            // Starts at 1 and rises after every row that contains trailing days. For example, a
            // month ending on a Thursday in row 5 fills Friday and Saturday from next-month row 1,
            // and row 6 then uses row 2.
            int nextMonthRow = 1;
            DateTime today = DateTime.Today;
            for (int row = 0; row < 6; row++) {
                int rowNumber = row + 1;
                for (int column = 0; column < 7; column++) {
                    CalendarDay cell = dayCells[row, column];
                    cell.SetRow(row);
                    cell.SetColumn(column);
                    cell.SetSelected(false);

                    int weekdayNumber = column + 1;

                    DayInfo info = calendarMonth.FindCellInRowOnWeekdayNumber(rowNumber, weekdayNumber);
                    if (info == null) {
                        cell.SetState(CellState.OtherMonth);
                        if (inMonth) {
                            pastMonth = true;
                        }
                        if (pastMonth) {
                            info = nextMonth.FindCellInRowOnWeekdayNumber(nextMonthRow, weekdayNumber);
                            cell.SetDay(info.GetDayNumber());
                        }
                        else {
                            info = previousMonth.FindCellInRowOnWeekdayNumber(previousMonth.LastRow(), weekdayNumber);
                            cell.SetDay(info.GetDayNumber());
                        }
                        continue;
                    }

                    inMonth = true;
                    if (weekdayNumber.Equals(1)) {
                        cell.SetState(CellState.Sunday);
                    }
                    else if (weekdayNumber.Equals(7)) {
                        cell.SetState(CellState.Saturday);
                    }
                    else {
                        cell.SetState(CellState.Weekday);
                    }
                    cell.SetDay(info.GetDayNumber());
                    if (year.Equals(today.Year) && month.Equals(today.Month)) {
                        int dayNumber = info.GetDayNumber();
                        if (dayNumber.Equals(today.Day)) {
                            // Today overrides the weekday or weekend state. On the initial fill it
                            // is also marked selected.
                            cell.SetState(CellState.Today);
                            if (initial) {
                                cell.SetSelected(true);
                            }
                        }
                    }

                    // On later fills, the cell whose date equals selectedDate is marked, provided
                    // the filled month is that date's month.
                    if (!initial && year.Equals(selectedDate.Year) && month.Equals(selectedDate.Month)) {
                        DateTime infoDate = info.GetDate();
                        int infoYear = infoDate.Year;
                        if (infoYear.Equals(selectedDate.Year)) {
                            DateTime infoMonthDate = info.GetDate();
                            int infoMonth = infoMonthDate.Month;
                            if (infoMonth.Equals(selectedDate.Month)) {
                                if (info.GetDate().Day.Equals(selectedDate.Day)) {
                                    cell.SetSelected(true);
                                }
                            }
                        }
                    }
                }
                if (pastMonth) {
                    nextMonthRow++;
                }
            }

        } finally {
            if (shown) {
                this.Visible = true;
            }
        }
    }

    private void UpdateDayNames() {
        switch (dayNameStyle) {
        case CalendarLanguage.Portuguese:
            lblSunday.Text = "Dom";
            lblMonday.Text = "Seg";
            lblTuesday.Text = "Ter";
            lblWednesday.Text = "Qua";
            lblThursday.Text = "Qui";
            lblFriday.Text = "Sex";
            lblSaturday.Text = "Sáb";
            break;
        case CalendarLanguage.English:
            lblSunday.Text = "Sun";
            lblMonday.Text = "Mon";
            lblTuesday.Text = "Tue";
            lblWednesday.Text = "Wed";
            lblThursday.Text = "Thu";
            lblFriday.Text = "Fri";
            lblSaturday.Text = "Sat";
            break;
        case CalendarLanguage.Catalan:
            lblSunday.Text = "Dg";
            lblMonday.Text = "Dl";
            lblTuesday.Text = "Dm";
            lblWednesday.Text = "Dc";
            lblThursday.Text = "Dj";
            lblFriday.Text = "Dv";
            lblSaturday.Text = "Ds";
            break;
        case CalendarLanguage.Spanish:
            lblSunday.Text = "D";
            lblMonday.Text = "L";
            lblTuesday.Text = "Ma";
            lblWednesday.Text = "Mi";
            lblThursday.Text = "X";
            lblFriday.Text = "V";
            lblSaturday.Text = "S";
            break;
        }
    }

    /// <summary>
    /// Only cells of the loaded month are matched, so a number that also appears in a leading or
    /// trailing cell of a neighbouring month is never returned. A day outside the month's range
    /// returns null without scanning.
    /// </summary>
    private CalendarDay FindDayCell(int day) {
        int firstDay = calendarMonth.FirstDay();
        int lastDay = calendarMonth.LastDay();
        
        if ((day < firstDay) || (lastDay < day)) {
            return null;
        }

        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                CalendarDay cell = dayCells[row, column];
                if (cell.GetState() != CellState.OtherMonth) {
                    if (cell.GetDay().Equals(day)) {
                        return cell;
                    }
                }
            }
        }

        return null;
    }

    private void ApplyDayImages() {
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                dayCells[row,column].SetImageList(dayImages);
            }
        }
    }

    private void ApplyAllowDaySelection(bool allow) {
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                dayCells[row, column].SetAllowSelection(allow);
            }
        }
    }

    private void ApplyContextMenu() {
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                // Copies the control's current menu to each cell. It runs on every
                // ContextMenuStripChanged, so cells keep in step with the control.
                dayCells[row,column].ContextMenuStrip = ContextMenuStrip;
            }
        }
        
    }

    /// <summary>
    /// Resets all 42 cells, including those showing neighbouring months.
    /// </summary>
    public void ResetDayCells() {
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                dayCells[row,column].Reset();
            }
        }
        
    }

    /// <summary>
    /// These per-day methods resolve the day through FindDayCell and silently do nothing for a day
    /// outside the loaded month.
    /// </summary>
    public void ResetDay(int day) {
        CalendarDay cell = FindDayCell(day);
        if (cell == null) {
            return;
        }
        cell.Reset();
    }

    public void SetDayBackground(int day, DayAppearance appearance) {
        CalendarDay cell = FindDayCell(day);
        if (cell == null) {
            return;
        }
        cell.SetBackground(appearance);
    }

    public void SetDayBorder(int day, DayAppearance appearance) {
        CalendarDay cell = FindDayCell(day);
        if (cell == null) {
            return;
        }
        cell.SetBorder(appearance);
    }

    public void SetDayFlag(int day, DayAppearance appearance) {
        CalendarDay cell = FindDayCell(day);
        if (cell == null) {
            return;
        }
        cell.SetFlag(appearance);
    }

    /// <summary>
    /// Returns null for a day outside the loaded month.
    /// </summary>
    public DayData GetDayData(int day) {
        CalendarDay cell = FindDayCell(day);
        if (cell == null) {
            return null;
        }

        return cell.GetData();
    }
    
}

/// <summary>
/// Typed wrapper over CollectionBase's List, so each call runs through CollectionBase's validation
/// and change hooks.
/// </summary>
[System.Reflection.DefaultMember("Item")]
sealed class CalendarItemCollection : System.Collections.CollectionBase {
    public CalendarItemCollection() {
    }

    /// <summary>
    /// An index outside 0..Count-1 throws ArgumentOutOfRangeException from the underlying list.
    /// </summary>
    public CalendarItem GetItem(int index) {
        return (CalendarItem)List[index];
    }
    /// <summary>
    /// Returns its argument, so a new item can be added and kept in one expression. CollectionBase
    /// rejects null with ArgumentNullException.
    /// </summary>
    public CalendarItem Add(CalendarItem item) {
        List.Add(item);
        return item;
    }

    /// <summary>
    /// A null array throws before anything is added. A null element throws midway, leaving the
    /// earlier items added.
    /// </summary>
    public void AddRange(CalendarItem[] values) {
        if (values == null) {
            throw new ArgumentNullException("values");
        }
        foreach (CalendarItem item in values) {
            Add(item);
        }
    }

    /// <summary>
    /// CollectionBase throws ArgumentException when the item is not in the list.
    /// </summary>
    public void Remove(CalendarItem item) {
        List.Remove(item);
    }

    public int IndexOf(CalendarItem item) {
        return List.IndexOf(item);
    }

    /// <summary>
    /// Index may range from 0 to Count inclusive; Count appends at the end.
    /// </summary>
    public void Insert(int index, CalendarItem item) {
        List.Insert(index, item);
    }

    public bool Contains(CalendarItem item) {
        return List.Contains(item);
    }
}
