/*
 * A month-calendar user control that shows seven weekday header labels above a fixed 6-by-7 grid
 * of CalendarDay cells, fills the grid for one displayed year and month, and reports selected days
 * to handlers added through the Add/Remove methods. The constructor runs InitializeComponent and
 * then InitializeCalendar, which computes monthInfo, creates the cells, positions them and fills
 * them. Later changes to the year, month or selected date call ResetMonth to recompute monthInfo
 * and then FillCells to refill the grid. Cell clicks update the selection fields and raise the
 * day-selected handlers, while other cell mouse events are forwarded as the control's own events.
 * The colour, language and note setters push their values straight into the child controls that
 * already exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class CalendarView : UserControl {
	/// <summary>
	/// Multicast handler list; it is null while no handler is attached, which RaiseDaySelected
	/// checks before invoking it.
	/// </summary>
	private DateChangedHandler daySelected;
	/// <summary>
	/// Row and column of the last clicked cell, or -1 after ResetMonth; Cell_Click compares against
	/// them to ignore a second click on the same cell.
	/// </summary>
	private int selectedRow;
	private int selectedColumn;
	private MonthChangedHandler navigated;
	private DayClickedHandler dayClicked;
	private Label[] weekdayLabels;
	private Label sundayLabel;
	private Label mondayLabel;
	private Label tuesdayLabel;
	private Label wednesdayLabel;
	private Label thursdayLabel;
	private Label fridayLabel;
	private Label saturdayLabel;
	/// <summary>
	/// Indexed [row, column] with 6 rows and 7 columns; it stays null until CreateControls runs,
	/// which is why OnResize and the Apply methods test it for null.
	/// </summary>
	private CalendarDay[,] cells;
	/// <summary>
	/// Set only inside LayoutCells so that OnResize does nothing while the layout is changing
	/// sizes.
	/// </summary>
	private bool isLayingOut;
	private bool showHeader;
	private CalendarLanguage language;
	private int cellSpacing;
	private Color headerColor;
	private Color borderColor;
	private int displayYear;
	private int displayMonth;
	/// <summary>
	/// Day number of the current selection, or -1 after ResetMonth clears it.
	/// </summary>
	private int selectedDay;
	/// <summary>
	/// Starts as today and survives month changes; FillCells(false) uses it to highlight that day
	/// again whenever its month is displayed.
	/// </summary>
	private DateTime selectedDate;
	private Size calendarSize;
	/// <summary>
	/// Day layout of the displayed month; FillCells reads this field rather than its own year and
	/// month arguments, so ResetMonth must run for the same month first.
	/// </summary>
	private CalendarMonth monthInfo;
	private bool hoverOutsideMonth;
	/// <summary>
	/// Controls only whether cells get highlighted; clicks still update the selection and raise
	/// day-selected handlers when it is false.
	/// </summary>
	private bool selectable;
	private Color dayForeColor;
	private Color dayBackColor;
	private CalendarItemCollection notes;
	private IContainer components;
	private Panel innerPanel;
	private Panel daysPanel;
	private Panel headerPanel;
	private Panel outerPanel;

	public CalendarView() {
		InitializeComponent();
		hoverOutsideMonth = true;
		selectable = false;
		selectedDate = DateTime.Today;
		language = CalendarLanguage.Portuguese;
		borderColor = Color.FromArgb(127, 157, 185);
		headerColor = Color.Silver;
		// The default day colours are read from a fresh CalendarDay so they match the cell's own
		// defaults. They must be set before InitializeCalendar, because CreateControls copies them
		// into every cell.
		var defaultCell = new CalendarDay();
		dayForeColor = defaultCell.ForeColor;
		dayBackColor = defaultCell.BackColor;
		InitializeCalendar();
		ContextMenuStripChanged += ContextMenuChanging;
	}

	private void ContextMenuChanging(object sender, EventArgs e) {
		ApplyContextMenu();
	}

	public void AddDaySelected(DateChangedHandler handler) {
		daySelected += handler;
	}

	public void RemoveDaySelected(DateChangedHandler handler) {
		daySelected -= handler;
	}

	/// <summary>
	/// Callers update selectedDay and selectedDate before calling this, so handlers that read
	/// GetSelectedDate already see the new value.
	/// </summary>
	protected void RaiseDaySelected(DateChangedEventArgs value) {
		if (daySelected == null) {
			return;
		}
		daySelected(this, value);
	}

	private void Cell_Click(object sender, EventArgs e) {
		var cell = (CalendarDay)sender;
		// Clicks on filler days from the neighbouring months are ignored, so cell.GetDay() below is
		// always a day of the displayed month.
		if (cell.GetState() == CellState.OtherMonth) {
			return;
		}
		// Because ResetMonth sets these to -1, the first click after any month or date change
		// always gets through.
		if (selectedRow == cell.GetRow() && selectedColumn == cell.GetColumn()) {
			return;
		}
		// All 42 cells get SetSelected(false) before the clicked cell gets SetSelected(true), so
		// only the clicked cell keeps it. The date below is still recorded and reported even when
		// selectable is false.
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 7; j++) {
				cells[i, j].SetSelected(false);
			}
		}
		if (selectable) {
			cell.SetSelected(true);
		}
		selectedRow = cell.GetRow();
		selectedColumn = cell.GetColumn();
		var args = new DateChangedEventArgs();
		// The displayed year and month are always valid here because OtherMonth cells returned
		// above.
		var date = new DateTime(displayYear, displayMonth, cell.GetDay());
		args.Day = cell.GetDay();
		args.Date = date;
		selectedDay = cell.GetDay();
		selectedDate = date;
		RaiseDaySelected(args);
	}

	private void Cell_DoubleClick(object sender, EventArgs e) {
		OnDoubleClick(e);
	}

	private void Cell_MouseDown(object sender, MouseEventArgs e) {
		OnMouseDown(e);
	}

	private void Cell_MouseUp(object sender, MouseEventArgs e) {
		OnMouseUp(e);
	}

	/// <summary>
	/// The flag is updated before OnMouseEnter raises the control's MouseEnter, so a handler can
	/// call GetHoverOutsideMonth to tell a filler day from a real one.
	/// </summary>
	private void Cell_MouseEnter(object sender, EventArgs e) {
		var cell = (CalendarDay)sender;
		if (cell.GetState() == CellState.OtherMonth) {
			hoverOutsideMonth = true;
		} else {
			hoverOutsideMonth = false;
		}
		OnMouseEnter(e);
	}

	private void Cell_MouseLeave(object sender, EventArgs e) {
		OnMouseLeave(e);
	}

	public void AddNavigated(MonthChangedHandler handler) {
		navigated += handler;
	}

	public void RemoveNavigated(MonthChangedHandler handler) {
		navigated -= handler;
	}

	private void RaiseNavigated(object sender, MonthChangedEventArgs e) {
		if (navigated == null) {
			return;
		}
		navigated(sender, e);
	}

	public void AddDayClicked(DayClickedHandler handler) {
		dayClicked += handler;
	}

	public void RemoveDayClicked(DayClickedHandler handler) {
		dayClicked -= handler;
	}

	private void RaiseDayClicked(object sender, DayClickedEventArgs e) {
		if (dayClicked == null) {
			return;
		}
		dayClicked(sender, e);
	}

	/// <summary>
	/// Only InitializeCalendar sets this; when it is true, LayoutCells reserves the header panel's
	/// height above the grid.
	/// </summary>
	private bool ShowHeader {
		get { return showHeader; }
		set { showHeader = value; }
	}

	public CalendarLanguage GetLanguage() {
		return language;
	}

	/// <summary>
	/// The labels are renamed at once, which relies on CreateControls having already created them
	/// in the constructor.
	/// </summary>
	public void SetLanguage(CalendarLanguage value) {
		language = value;
		ApplyWeekdayNames();
	}

	private int CellSpacing {
		get { return cellSpacing; }
		set { cellSpacing = value; }
	}

	public Color GetHeaderColor() {
		return headerColor;
	}

	/// <summary>
	/// The days panel gets the same colour because it shows through the cellSpacing gaps between
	/// the cells.
	/// </summary>
	public void SetHeaderColor(Color value) {
		headerColor = value;
		headerPanel.BackColor = headerColor;
		daysPanel.BackColor = headerColor;
	}

	public Color GetBorderColor() {
		return borderColor;
	}

	public void SetBorderColor(Color value) {
		borderColor = value;
		outerPanel.BackColor = borderColor;
	}

	public BorderStyle GetBorderStyle() {
		return BorderStyle;
	}

	public Color GetBackColor() {
		return BackColor;
	}

	public Color GetForeColor() {
		return ForeColor;
	}

	public bool IsEnabled() {
		return Enabled;
	}

	public int GetDisplayYear() {
		return displayYear;
	}

	/// <summary>
	/// The selection is cleared by ResetMonth and no day-selected handler is raised;
	/// FillCells(false) highlights selectedDate again if it falls in the new month.
	/// </summary>
	public void SetDisplayYear(int value) {
		displayYear = value;
		ResetMonth();
		FillCells(false);
	}

	public int GetDisplayMonth() {
		return displayMonth;
	}

	/// <summary>
	/// displayMonth is assigned before ResetMonth and FillCells check it, so a month that makes
	/// either of them throw leaves the field already changed.
	/// </summary>
	public void SetDisplayMonth(int value) {
		displayMonth = value;
		ResetMonth();
		FillCells(false);
	}

	public int GetSelectedDay() {
		return selectedDay;
	}

	public DateTime GetSelectedDate() {
		return selectedDate;
	}

	/// <summary>
	/// Moves the display to the month of the given date and raises day-selected handlers only when
	/// year, month or day differs from the previous display year, display month and selectedDay.
	/// Example: showing March 2024 with selectedDay 10, setting 2024-03-10 raises nothing, while
	/// 2024-03-11 raises with Day 11; after SetDisplayMonth, selectedDay is -1, so any date raises.
	/// </summary>
	public void SetSelectedDate(DateTime value) {
		selectedDate = value;
		var year = selectedDate.Year;
		var month = selectedDate.Month;
		var day = selectedDate.Day;
		// These are saved before ResetMonth, because ResetMonth resets selectedDay to -1.
		var previousYear = displayYear;
		var previousMonth = displayMonth;
		var previousDay = selectedDay;
		displayYear = year;
		displayMonth = month;
		ResetMonth(year, month);
		FillCells(false, year, month);
		// Set after ResetMonth cleared it; selectedRow and selectedColumn stay -1, so a later
		// click on this same cell still raises the handlers.
		selectedDay = day;
		if (year != previousYear || month != previousMonth || day != previousDay) {
			var args = new DateChangedEventArgs();
			var date = new DateTime(year, month, day);
			args.Day = day;
			args.Date = date;
			RaiseDaySelected(args);
		}
	}

	public Size GetCalendarSize() {
		return calendarSize;
	}

	public CalendarMonth GetMonthInfo() {
		return monthInfo;
	}

	public bool GetHoverOutsideMonth() {
		return hoverOutsideMonth;
	}

	public bool GetSelectable() {
		return selectable;
	}

	public void SetSelectable(bool value) {
		selectable = value;
	}

	public Color GetDayForeColor() {
		return dayForeColor;
	}

	public void SetDayForeColor(Color value) {
		dayForeColor = value;
		ApplyDayForeColor();
	}

	public Color GetDayBackColor() {
		return dayBackColor;
	}

	public void SetDayBackColor(Color value) {
		dayBackColor = value;
		ApplyDayBackColor();
	}

	public CalendarItemCollection GetNotes() {
		return notes;
	}

	public void SetNotes(CalendarItemCollection value) {
		notes = value;
		ApplyNotes();
	}

	/// <summary>
	/// When the method returns early, base.OnResize is skipped, so no Resize event is raised during
	/// layout or before the cells exist.
	/// </summary>
	protected override void OnResize(EventArgs e) {
		if (isLayingOut || cells == null) {
			return;
		}
		base.OnResize(e);
		LayoutCells();
	}

	/// <summary>
	/// The order matters: ResetMonth sets monthInfo, CreateControls builds the labels and cells,
	/// LayoutCells sizes them and FillCells(true) numbers them and marks today. The displayed month
	/// comes from DateTime.Now, while selectedDate was set to DateTime.Today.
	/// </summary>
	private void InitializeCalendar() {
		isLayingOut = false;
		ShowHeader = true;
		CellSpacing = 1;
		headerPanel.BackColor = headerColor;
		daysPanel.BackColor = headerColor;
		outerPanel.BackColor = borderColor;
		var now = DateTime.Now;
		displayYear = now.Year;
		displayMonth = now.Month;
		ResetMonth();
		CreateControls();
		LayoutCells();
		FillCells(true);
	}

	private void ResetMonth() {
		ResetMonth(displayYear, displayMonth);
	}

	/// <summary>
	/// If DateTime.TryParse fails on the string built from year and month, an ApplicationException
	/// is thrown before monthInfo or the selection fields change; on success the selection is
	/// cleared to -1.
	/// </summary>
	private void ResetMonth(int year, int month) {
		var text = year.ToString() + StringTable.cdr(-1902560069) + month + StringTable.cdr(-1902560077);
		DateTime firstDay;
		if (!DateTime.TryParse(text, out firstDay)) {
			throw new ApplicationException(StringTable.cdr(-1902560086));
		}
		monthInfo = new CalendarMonth(year, month);
		selectedRow = -1;
		selectedColumn = -1;
		selectedDay = -1;
	}

	/// <summary>
	/// weekdayLabels lists Sunday through Saturday, matching grid columns 0 to 6 and weekday
	/// numbers 1 to 7 in FillCells. Each label takes the header panel's height, and each cell
	/// receives the current day colours and the six event handlers.
	/// </summary>
	private void CreateControls() {
		sundayLabel = new Label();
		mondayLabel = new Label();
		tuesdayLabel = new Label();
		wednesdayLabel = new Label();
		thursdayLabel = new Label();
		fridayLabel = new Label();
		saturdayLabel = new Label();
		sundayLabel.Font = new Font(StringTable.cdr(-1902561214), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
		sundayLabel.TextAlign = ContentAlignment.MiddleCenter;
		sundayLabel.BackColor = CalendarPalette.SundayBackColor;
		sundayLabel.ForeColor = CalendarPalette.SundayForeColor;
		sundayLabel.Height = headerPanel.Height;
		mondayLabel.Font = new Font(StringTable.cdr(-1902561214), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
		mondayLabel.TextAlign = ContentAlignment.MiddleCenter;
		mondayLabel.BackColor = CalendarPalette.WeekdayBackColor;
		mondayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
		mondayLabel.Height = headerPanel.Height;
		tuesdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
		tuesdayLabel.TextAlign = ContentAlignment.MiddleCenter;
		tuesdayLabel.BackColor = CalendarPalette.WeekdayBackColor;
		tuesdayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
		tuesdayLabel.Height = headerPanel.Height;
		wednesdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
		wednesdayLabel.TextAlign = ContentAlignment.MiddleCenter;
		wednesdayLabel.BackColor = CalendarPalette.WeekdayBackColor;
		wednesdayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
		wednesdayLabel.Height = headerPanel.Height;
		thursdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
		thursdayLabel.TextAlign = ContentAlignment.MiddleCenter;
		thursdayLabel.BackColor = CalendarPalette.WeekdayBackColor;
		thursdayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
		thursdayLabel.Height = headerPanel.Height;
		fridayLabel.Font = new Font(StringTable.cdr(-1902561214), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
		fridayLabel.TextAlign = ContentAlignment.MiddleCenter;
		fridayLabel.BackColor = CalendarPalette.WeekdayBackColor;
		fridayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
		fridayLabel.Height = headerPanel.Height;
		saturdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
		saturdayLabel.TextAlign = ContentAlignment.MiddleCenter;
		saturdayLabel.BackColor = CalendarPalette.SaturdayBackColor;
		saturdayLabel.ForeColor = CalendarPalette.SaturdayForeColor;
		saturdayLabel.Height = headerPanel.Height;
		weekdayLabels = new Label[]{sundayLabel , mondayLabel , tuesdayLabel , wednesdayLabel , thursdayLabel , fridayLabel , saturdayLabel};
		headerPanel.Controls.AddRange(weekdayLabels);
		ApplyWeekdayNames();
		// The days panel is emptied before the 42 new cells are added to it.
		daysPanel.Controls.Clear();
		cells = new CalendarDay[6, 7];
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 7; j++) {
				cells[i, j] = new CalendarDay();
				daysPanel.Controls.Add(cells[i, j]);
				cells[i, j].Click += Cell_Click;
				cells[i, j].DoubleClick += Cell_DoubleClick;
				cells[i, j].MouseDown += Cell_MouseDown;
				cells[i, j].MouseUp += Cell_MouseUp;
				cells[i, j].MouseEnter += Cell_MouseEnter;
				cells[i, j].MouseLeave += Cell_MouseLeave;
				cells[i, j].ForeColor = dayForeColor;
				cells[i, j].BackColor = dayBackColor;
			}
		}
	}

	/// <summary>
	/// Cell sizes are rounded down, so the leftover pixels are dropped. Example with ClientSize
	/// 226x170, header 24 and spacing 1: height 168-(24+6)=138 gives cells 23 high and a total of
	/// 168; width 224-6=218 gives cells 31 wide and a total of 223; calendarSize becomes 225x170.
	/// </summary>
	private void LayoutCells() {
		var shown = Visible;
		try {
			if (shown) {
				Visible = false;
			}
			Refresh();
			// While this flag is set, OnResize returns at once, so a resize raised during layout
			// cannot re-enter LayoutCells. The finally block clears it and shows the control again,
			// if it was shown, even if layout throws.
			isLayingOut = true;
			var clientSize = ClientSize;
			int availableHeight = clientSize.Height - 2;
			int availableWidth = ClientSize.Width - 2;
			int headerHeight = 0;
			if (showHeader) {
				headerHeight = headerPanel.Height;
			}
			// Six vertical gaps are reserved because the first row starts at top = cellSpacing and
			// five more gaps separate the six rows; six horizontal gaps separate the seven
			// columns.
			int verticalSpacing = cellSpacing * 6;
			int cellsHeight = availableHeight - (headerHeight + verticalSpacing);
			int cellHeight = (int)Math.Floor((double)cellsHeight / 6);
			int totalHeight = cellHeight * 6 + verticalSpacing + headerHeight;
			int horizontalSpacing = cellSpacing * 6;
			int cellsWidth = availableWidth - horizontalSpacing;
			int cellWidth = (int)Math.Floor((double)cellsWidth / 7);
			int totalWidth = cellWidth * 7 + horizontalSpacing;
			int top = 0;
			int left = 0;
			for (int column = 0; column < 7; column++) {
				// The labels use the same left step as the cell columns, so each header lines up
				// with its column.
				weekdayLabels[column].Top = top;
				weekdayLabels[column].Left = left;
				weekdayLabels[column].Width = cellWidth;
				left += cellSpacing + cellWidth;
			}
			top = cellSpacing;
			for (int row = 0; row < 6; row++) {
				left = 0;
				for (int column = 0; column < 7; column++) {
					cells[row, column].Top = top;
					cells[row, column].Left = left;
					cells[row, column].Height = cellHeight;
					cells[row, column].Width = cellWidth;
					left += cellSpacing + cellWidth;
				}
				top += cellSpacing + cellHeight;
			}
			innerPanel.Location = new Point(1, 1);
			innerPanel.Height = totalHeight;
			innerPanel.Width = totalWidth;
			outerPanel.Location = new Point(0, 0);
			outerPanel.Height = totalHeight + 2;
			outerPanel.Width = totalWidth + 2;
			var outerWidth = totalWidth + 2;
			var outerHeight = totalHeight + 2;
			calendarSize = new Size(outerWidth, outerHeight);
			// Restores the highlight on the selected day after the cells are resized, but only
			// when selection is shown.
			if (0 < selectedDay && selectable) {
				FindCell(selectedDay).SetSelected(true);
			}
		} finally {
			isLayingOut = false;
			if (shown) {
				Visible = true;
			}
			Refresh();
		}
	}

	private void FillCells(bool markToday) {
		FillCells(markToday, displayYear, displayMonth);
	}

	/// <summary>
	/// For each of the 6 rows and 7 weekdays, monthInfo is asked for a day. Empty slots before the
	/// month starts are filled from the previous month's last row, and empty slots after it ends
	/// are filled from the next month starting at row 1. Example: if the month ends on a Wednesday
	/// in row 5, Thursday to Saturday of row 5 use next-month row 1 and all of row 6 uses row 2.
	/// </summary>
	private void FillCells(bool markToday, int year, int month) {
		var shown = Visible;
		try {
			if (shown) {
				Visible = false;
			}
			var firstOfMonth = new DateTime(year, month, 1);
			var previousMonthDate = firstOfMonth.AddMonths(-1);
			var nextMonthDate = firstOfMonth.AddMonths(1);
			var previousMonth = new CalendarMonth(previousMonthDate.Year, previousMonthDate.Month);
			var nextMonth = new CalendarMonth(nextMonthDate.Year, nextMonthDate.Month);
			var monthStarted = false;
			var monthEnded = false;
			int nextMonthRow = 1;
			var today = DateTime.Today;
			for (int row = 0; row < 6; row++) {
				int rowNumber = row + 1;
				for (int column = 0; column < 7; column++) {
					CalendarDay cell = cells[row, column];
					cell.SetRow(row);
					cell.SetColumn(column);
					cell.SetSelected(false);
					int weekdayNumber = column + 1;
					DayInfo dayInfo = monthInfo.FindCellInRowOnWeekdayNumber(rowNumber, weekdayNumber);
					if (dayInfo == null) {
						// OtherMonth cells are ignored by Cell_Click, FindCell and ApplyNotes, so
						// filler days from the neighbouring months can never be selected or carry
						// notes.
						cell.SetState(CellState.OtherMonth);
						if (monthStarted) {
							monthEnded = true;
						}
						if (monthEnded) {
							dayInfo = nextMonth.FindCellInRowOnWeekdayNumber(nextMonthRow, weekdayNumber);
							cell.SetDay(dayInfo.GetDayNumber());
						} else {
							dayInfo = previousMonth.FindCellInRowOnWeekdayNumber(previousMonth.LastRow(), weekdayNumber);
							cell.SetDay(dayInfo.GetDayNumber());
						}
					} else {
						monthStarted = true;
						if (weekdayNumber.Equals(1)) {
							cell.SetState(CellState.Sunday);
						} else if (weekdayNumber.Equals(7)) {
							cell.SetState(CellState.Saturday);
						} else {
							cell.SetState(CellState.Weekday);
						}
						cell.SetDay(dayInfo.GetDayNumber());
						// Today's cell gets the Today state in place of its weekday state, and it
						// is highlighted only on the first fill (markToday), which
						// InitializeCalendar alone requests.
						if (year.Equals(today.Year) && month.Equals(today.Month)) {
							int dayNumber = dayInfo.GetDayNumber();
							if (dayNumber.Equals(today.Day)) {
								cell.SetState(CellState.Today);
								if (markToday && selectable) {
									cell.SetSelected(true);
								}
							}
						}
					}
					// On refills the selectedDate cell is highlighted; filler cells hold dates
					// from another month, so the month comparison skips them.
					if (!markToday && year.Equals(selectedDate.Year) && month.Equals(selectedDate.Month)) {
						var cellDate = dayInfo.GetDate();
						int cellYear = cellDate.Year;
						if (cellYear.Equals(selectedDate.Year)) {
							var cellMonthDate = dayInfo.GetDate();
							int cellMonth = cellMonthDate.Month;
							if (cellMonth.Equals(selectedDate.Month)) {
								if (dayInfo.GetDate().Day.Equals(selectedDate.Day) && selectable) {
									cell.SetSelected(true);
								}
							}
						}
					}
				}
				// nextMonthRow advances only after a row in which the month has ended, so the row
				// holding the month's end uses next-month row 1.
				if (monthEnded) {
					nextMonthRow++;
				}
			}
			// The notes go on the day numbers of the month now shown.
			ApplyNotes();
		} finally {
			if (shown) {
				Visible = true;
			}
		}
	}

	/// <summary>
	/// A language value not listed here leaves the label texts unchanged.
	/// </summary>
	private void ApplyWeekdayNames() {
		switch (language) {
			case CalendarLanguage.English: {
				sundayLabel.Text = StringTable.cdr(-1902560121);
				mondayLabel.Text = StringTable.cdr(-1902560014);
				tuesdayLabel.Text = StringTable.cdr(-1902560019);
				wednesdayLabel.Text = StringTable.cdr(-1902560040);
				thursdayLabel.Text = StringTable.cdr(-1902560053);
				fridayLabel.Text = StringTable.cdr(-1902560058);
				saturdayLabel.Text = StringTable.cdr(-1902559439);
				break;
			}

			case CalendarLanguage.Portuguese: {
				sundayLabel.Text = StringTable.cdr(-1902559444);
				mondayLabel.Text = StringTable.cdr(-1902559461);
				tuesdayLabel.Text = StringTable.cdr(-1902559470);
				wednesdayLabel.Text = StringTable.cdr(-1902559479);
				thursdayLabel.Text = StringTable.cdr(-1902559488);
				fridayLabel.Text = StringTable.cdr(-1902559361);
				saturdayLabel.Text = StringTable.cdr(-1902559370);
				break;
			}

			case CalendarLanguage.Spanish: {
				sundayLabel.Text = StringTable.cdr(-1902559379);
				mondayLabel.Text = StringTable.cdr(-1902559400);
				tuesdayLabel.Text = StringTable.cdr(-1902559413);
				wednesdayLabel.Text = StringTable.cdr(-1902559419);
				thursdayLabel.Text = StringTable.cdr(-1902559307);
				fridayLabel.Text = StringTable.cdr(-1902559322);
				saturdayLabel.Text = StringTable.cdr(-1902559343);
				break;
			}

			case CalendarLanguage.French: {
				sundayLabel.Text = StringTable.cdr(-1902559358);
				mondayLabel.Text = StringTable.cdr(-1902559240);
				tuesdayLabel.Text = StringTable.cdr(-1902559242);
				wednesdayLabel.Text = StringTable.cdr(-1902559252);
				thursdayLabel.Text = StringTable.cdr(-1902559270);
				fridayLabel.Text = StringTable.cdr(-1902559280);
				saturdayLabel.Text = StringTable.cdr(-1902559282);
				break;
			}
		}
	}

	/// <summary>
	/// Returns null for a day outside monthInfo's first and last day or when no cell of the
	/// displayed month holds that number; filler cells are skipped, so a day number repeated from a
	/// neighbouring month does not match.
	/// </summary>
	private CalendarDay FindCell(int day) {
		int minDay = monthInfo.FirstDay();
		int maxDay = monthInfo.LastDay();
		if (day < minDay || maxDay < day) {
			return null;
		}
		for (int row = 0; row < 6; row++) {
			for (int column = 0; column < 7; column++) {
				CalendarDay cell = cells[row, column];
				if (cell.GetState() != CellState.OtherMonth) {
					if (cell.GetDay().Equals(day)) {
						return cell;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Runs on ContextMenuStripChanged and copies the control's menu to every cell, because the
	/// cells cover the control and receive the right-clicks.
	/// </summary>
	private void ApplyContextMenu() {
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 7; j++) {
				cells[i, j].ContextMenuStrip = ContextMenuStrip;
			}
		}
	}

	private void ApplyDayForeColor() {
		if (cells == null) {
			return;
		}
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 7; j++) {
				if (cells[i, j] != null) {
					cells[i, j].ForeColor = dayForeColor;
				}
			}
		}
	}

	private void ApplyDayBackColor() {
		if (cells == null) {
			return;
		}
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 7; j++) {
				if (cells[i, j] != null) {
					cells[i, j].BackColor = dayBackColor;
				}
			}
		}
	}

	/// <summary>
	/// If notes is null, the method returns before clearing anything, so the existing notes stay.
	/// Otherwise every cell is cleared first, then each item is placed on the cell with the same
	/// day number; for duplicate days the item with the higher index wins, because items are
	/// applied in index order.
	/// </summary>
	private void ApplyNotes() {
		if (cells == null) {
			return;
		}
		if (notes == null) {
			return;
		}
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 7; j++) {
				if (cells[i, j] != null) {
					cells[i, j].SetNote(string.Empty);
				}
			}
		}
		for (int index = 0; index < notes.Count; index++) {
			var noteDay = notes.GetItem(index).GetDay();
			var noteText = notes.GetItem(index).GetText();
			for (int row = 0; row < 6; row++) {
				for (int column = 0; column < 7; column++) {
					if (cells[row, column] != null) {
						if (cells[row, column].GetState() != CellState.OtherMonth) {
							var cellDay = cells[row, column].GetDay();
							if (noteDay == cellDay) {
								cells[row, column].SetNote(noteText);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the components container is disposed here; the child panels and cells are released by
	/// base.Dispose as controls of this control.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The header panel is docked at the top and the days panel fills the rest of the inner panel;
	/// LayoutCells later overrides the inner and outer panels' positions and sizes.
	/// </summary>
	private void InitializeComponent() {
		innerPanel = new Panel();
		daysPanel = new Panel();
		headerPanel = new Panel();
		outerPanel = new Panel();
		innerPanel.SuspendLayout();
		outerPanel.SuspendLayout();
		SuspendLayout();
		innerPanel.Controls.Add(daysPanel);
		innerPanel.Controls.Add(headerPanel);
		innerPanel.Location = new Point(3, 3);
		innerPanel.Name = StringTable.cdr(-1902559292);
		innerPanel.Size = new Size(89, 80);
		innerPanel.TabIndex = 3;
		daysPanel.Dock = DockStyle.Fill;
		daysPanel.Location = new Point(0, 24);
		daysPanel.Name = StringTable.cdr(-1902559702);
		daysPanel.Size = new Size(89, 56);
		daysPanel.TabIndex = 5;
		headerPanel.Dock = DockStyle.Top;
		headerPanel.Location = new Point(0, 0);
		headerPanel.Name = StringTable.cdr(-1902559708);
		headerPanel.Size = new Size(89, 24);
		headerPanel.TabIndex = 3;
		outerPanel.Controls.Add(innerPanel);
		outerPanel.Location = new Point(3, 3);
		outerPanel.Name = StringTable.cdr(-1902559724);
		outerPanel.Size = new Size(124, 132);
		outerPanel.TabIndex = 4;
		AutoScaleDimensions = new SizeF(6F, 12F);
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(outerPanel);
		Name = StringTable.cdr(-1902559739);
		innerPanel.ResumeLayout(false);
		outerPanel.ResumeLayout(false);
		ResumeLayout(false);
	}
}
