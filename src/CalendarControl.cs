/*
 * Shows one month as a 6-by-7 grid of CalendarDay cells under a row of seven weekday labels, and
 * lets the user pick a day by clicking it. The constructor sets the colours and the language.
 * InitializeCalendar then loads the current month into a CalendarMonth model, builds the labels
 * and cells once, lays them out and fills in the day numbers. Setting the display year, the month
 * or the selected date reloads the model and refills the same cells, while a resize only
 * recomputes their geometry. The selection lives in selectedRow, selectedColumn, selectedDay and
 * selectedDate: LoadMonth clears the first three, and clicks and SetSelectedDate set them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class CalendarControl : UserControl
{
    /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        // components is null when the designer added no components, and managed resources are
        // disposed only on the disposing path.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
    /// <summary>
    /// InitializeComponent must run first because InitializeCalendar writes colours to the panels
    /// it creates. The colour fields must be assigned before InitializeCalendar, which copies them
    /// onto those panels.
    /// </summary>
    public CalendarControl() : base()
    {

        // Esta chamada é necessária para o designer.
        InitializeComponent();

        // Adicionar qualquer inicialização após a chamada para InitializeComponent()

        selectedDate = DateTime.Today;
        // Assigned to the field rather than through SetDisplayMode, because that setter calls
        // UpdateWeekdayNames and the weekday labels do not exist until CreateCells runs.
        displayMode = CalendarLanguage.Portuguese;
        hoverOutsideMonth = true;
        selectOnClick = true;
        frameColor = Color.FromArgb(127, 157, 185);
        headerColor = System.Drawing.Color.Silver;
        InitializeCalendar();
        // Subscribed after InitializeCalendar, so ApplyContextMenu only runs once dayCells has
        // been filled.
        ContextMenuStripChanged += new EventHandler(CalendarControl_ContextMenuChanged);
    }

    // O designer do Windows Forms requer esta chamada.
    private IContainer components;

    // OBSERVAÇÃO: o procedimento a seguir é exigido pelo Designer do Windows Forms
    // Pode ser modificado usando o Designer do Windows Forms
    // Não a modifique usando o editor de códigos.
    private Panel framePanel;
    /// <summary>
    /// Hosts the 42 day cells, filling the frame below the weekday strip. Its BackColor shows
    /// through the cellSpacing gaps between cells.
    /// </summary>
    private Panel daysPanel;
    /// <summary>
    /// Docked to the top of framePanel and holds the seven weekday labels.
    /// </summary>
    private Panel weekdayPanel;
    /// <summary>
    /// Outer panel whose BackColor is the frame colour. LayoutCalendar makes it 2 pixels wider and
    /// taller than framePanel, which sits at (1,1), so a 1-pixel border shows.
    /// </summary>
    private Panel calendarPanel;

    /// <summary>
    /// Adds a handler without a lock. It combines the current list with value, and CompareExchange
    /// stores the result only if the field still holds the list that was read. If another thread
    /// changed it in between, the loop retries with the newer list.
    /// </summary>
    public void AddDateChanged(DateChangedHandler value)
    {
        DateChangedHandler tmp = dateChanged;
        DateChangedHandler previous;
        do
        {
            previous = tmp;
            var combined = (DateChangedHandler)Delegate.Combine(previous, value);
            tmp = System.Threading.Interlocked.CompareExchange(ref dateChanged, combined, previous);
        }
        while (tmp != previous);
    }

    /// <summary>
    /// Uses the same retry loop as AddDateChanged. Delegate.Remove drops the last occurrence of
    /// value, returns the list unchanged if value is absent, and yields null when the last handler
    /// goes.
    /// </summary>
    public void RemoveDateChanged(DateChangedHandler value)
    {
        DateChangedHandler tmp = dateChanged;
        DateChangedHandler previous;
        do
        {
            previous = tmp;
            var remaining = (DateChangedHandler)Delegate.Remove(previous, value);
            tmp = System.Threading.Interlocked.CompareExchange(ref dateChanged, remaining, previous);
        }
        while (tmp != previous);
    }

    /// <summary>
    /// Raises DateChanged with this control as sender. When no handler is registered, nothing
    /// happens.
    /// </summary>
    protected void OnDateChanged(DateChangedEventArgs e)
    {
        if (dateChanged != null)
        {
            dateChanged(this, e);
        }
    }

    /// <summary>
    /// Null while no handler is registered. It is changed only through AddDateChanged and
    /// RemoveDateChanged.
    /// </summary>
    private DateChangedHandler dateChanged;
    /// <summary>
    /// Grid coordinates of the last clicked in-month cell, or -1 after LoadMonth. DayCell_Click
    /// compares against them so that a repeated click on the same cell does nothing.
    /// </summary>
    private int selectedRow;
    private int selectedColumn;

    // NOTE: The following procedure is required by the Windows Forms Designer
    // It can be modified using the Windows Forms Designer.  
    // Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        framePanel = new System.Windows.Forms.Panel();
        daysPanel = new System.Windows.Forms.Panel();
        weekdayPanel = new System.Windows.Forms.Panel();
        calendarPanel = new System.Windows.Forms.Panel();
        framePanel.SuspendLayout();
        calendarPanel.SuspendLayout();
        SuspendLayout();
        // 
        //framePanel 
        // 
        framePanel.Controls.Add(daysPanel);
        framePanel.Controls.Add(weekdayPanel);
        framePanel.Location = new System.Drawing.Point(3, 3);
        framePanel.Name = StringTable.cdr(-1902559292);
        framePanel.Size = new System.Drawing.Size(89, 80);
        framePanel.TabIndex = 3;
        // 
        //daysPanel 
        // 
        daysPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        daysPanel.Location = new System.Drawing.Point(0, 24);
        daysPanel.Name = StringTable.cdr(-1902559702);
        daysPanel.Size = new System.Drawing.Size(89, 56);
        daysPanel.TabIndex = 5;
        // 
        //weekdayPanel 
        // 
        weekdayPanel.Dock = System.Windows.Forms.DockStyle.Top;
        weekdayPanel.Location = new System.Drawing.Point(0, 0);
        weekdayPanel.Name = StringTable.cdr(-1902559708);
        weekdayPanel.Size = new System.Drawing.Size(89, 24);
        weekdayPanel.TabIndex = 3;
        // 
        //calendarPanel 
        // 
        calendarPanel.Controls.Add(framePanel);
        calendarPanel.Location = new System.Drawing.Point(3, 3);
        calendarPanel.Name = StringTable.cdr(-1902559724);
        calendarPanel.Size = new System.Drawing.Size(124, 132);
        calendarPanel.TabIndex = 4;
        // 
        //CalendarControl 
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(calendarPanel);
        Name = StringTable.cdr(-1902559739);
        framePanel.ResumeLayout(false);
        calendarPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Right-clicks land on the child cells rather than on the control, so every change of the
    /// control's menu is copied to all cells.
    /// </summary>
    private void CalendarControl_ContextMenuChanged(object sender, EventArgs e)
    {
        ApplyContextMenu();
    }

    /// <summary>
    /// Same compare-and-swap retry loop as AddDateChanged, applied to the MonthChanged list.
    /// </summary>
    public void AddMonthChanged(MonthChangedHandler value)
    {
        MonthChangedHandler tmp = monthChanged;
        MonthChangedHandler previous;
        do
        {
            previous = tmp;
            var combined = (MonthChangedHandler)Delegate.Combine(previous, value);
            tmp = System.Threading.Interlocked.CompareExchange(ref monthChanged, combined, previous);
        }
        while (tmp != previous);
    }

    /// <summary>
    /// Same retry loop as RemoveDateChanged, applied to the MonthChanged list.
    /// </summary>
    public void RemoveMonthChanged(MonthChangedHandler value)
    {
        MonthChangedHandler tmp = monthChanged;
        MonthChangedHandler previous;
        do
        {
            previous = tmp;
            var remaining = (MonthChangedHandler)Delegate.Remove(previous, value);
            tmp = System.Threading.Interlocked.CompareExchange(ref monthChanged, remaining, previous);
        }
        while (tmp != previous);
    }

    private MonthChangedHandler monthChanged;

    /// <summary>
    /// Same retry loop as AddDateChanged, applied to the ViewChanged list of DayClickedHandler
    /// delegates.
    /// </summary>
    public void AddViewChanged(DayClickedHandler value)
    {
        DayClickedHandler tmp = viewChanged;
        DayClickedHandler previous;
        do
        {
            previous = tmp;
            var combined = (DayClickedHandler)Delegate.Combine(previous, value);
            tmp = System.Threading.Interlocked.CompareExchange(ref viewChanged, combined, previous);
        }
        while (tmp != previous);
    }

    /// <summary>
    /// Same retry loop as RemoveDateChanged, applied to the ViewChanged list.
    /// </summary>
    public void RemoveViewChanged(DayClickedHandler value)
    {
        DayClickedHandler tmp = viewChanged;
        DayClickedHandler previous;
        do
        {
            previous = tmp;
            var remaining = (DayClickedHandler)Delegate.Remove(previous, value);
            tmp = System.Threading.Interlocked.CompareExchange(ref viewChanged, remaining, previous);
        }
        while (tmp != previous);
    }

    private DayClickedHandler viewChanged;

    /// <summary>
    /// Index 0 is Sunday and 6 is Saturday. This matches the grid columns, and LayoutCalendar
    /// positions the labels by this index.
    /// </summary>
    private Label[] weekdayLabels;
    private Label sundayLabel;
    private Label mondayLabel;
    private Label tuesdayLabel;
    private Label wednesdayLabel;
    private Label thursdayLabel;
    private Label fridayLabel;
    private Label saturdayLabel;
    /// <summary>
    /// Indexed [row, column], 6 by 7. Created once in CreateCells and reused for every month shown.
    /// </summary>
    private CalendarDay[,] dayCells;

    /// <summary>
    /// True only while LayoutCalendar runs, so that OnResize does not start a nested layout.
    /// </summary>
    private bool resizing;
    private bool showWeekdayLabels;
    private CalendarLanguage displayMode;
    /// <summary>
    /// Pixel gap between cells. It is set to 1 at start, and a change takes effect only at the next
    /// LayoutCalendar.
    /// </summary>
    private int cellSpacing;
    private Color headerColor;
    private Color frameColor;


    /// <summary>
    /// Clicks on adjacent-month cells and repeated clicks on the selected cell return without
    /// raising DateChanged.
    /// </summary>
    private void DayCell_Click(object sender, EventArgs e)
    {
        var celula = (CalendarDay)sender;

        if (celula.GetState() == CellState.OtherMonth)
        {
            return;
        }

        if (selectedRow == celula.GetRow() && selectedColumn == celula.GetColumn())
        {
            return;
        }

        int linha, coluna;
        
        // Clears the highlight on all 42 cells, because the previous selection's cell is not
        // tracked separately from its coordinates.
        for (linha = 0; linha < 6; linha++)
        {
            for (coluna = 0; coluna < 7; coluna++)
            {
                dayCells[linha, coluna].SetSelected(false);
            }
        }

        // With selectOnClick off, no cell is highlighted, but the selection fields and DateChanged
        // below still update.
        if (selectOnClick)
        {
            celula.SetSelected(true);
        }

        selectedRow = celula.GetRow();
        selectedColumn = celula.GetColumn();
        var args = new DateChangedEventArgs();
        // The date combines the displayed year and month with the cell's day. With display month 3
        // and a cell showing 15, it is day 15 of month 3 of displayYear.
        var data = new DateTime(displayYear, displayMonth, celula.GetDay());
        args.Day = celula.GetDay();
        args.Date = data;
        selectedDay = celula.GetDay();
        selectedDate = data;
        OnDateChanged(args);
    }

    /// <summary>
    /// Cell events are re-raised as the control's own events, so callers subscribe once instead of
    /// to 42 cells. The sender becomes this control.
    /// </summary>
    private void DayCell_DoubleClick(object sender, EventArgs e)
    {
        OnDoubleClick(e);
    }

    private void DayCell_MouseDown(object sender, MouseEventArgs e)
    {
        OnMouseDown(e);
    }

    private void DayCell_MouseUp(object sender, MouseEventArgs e)
    {
        OnMouseUp(e);
    }
    /// <summary>
    /// After updating hoverOutsideMonth, it raises the control's MouseEnter, so a handler can read
    /// IsHoverOutsideMonth to tell which kind of cell was entered.
    /// </summary>
    private void DayCell_MouseEnter(object sender, EventArgs e)
    {
        var celula = (CalendarDay)sender;

        // hoverOutsideMonth is true over adjacent-month cells and false over in-month cells.
        if (celula.GetState() == CellState.OtherMonth)
        {
            hoverOutsideMonth = true;
        }
        else
        {
            hoverOutsideMonth = false;
        }

        OnMouseEnter(e);
    }

    private void DayCell_MouseLeave(object sender, EventArgs e)
    {
        OnMouseLeave(e);
    }

    /// <summary>
    /// Year and month currently drawn in the grid. calendarModel is built from them.
    /// </summary>
    private int displayYear;
    private int displayMonth;
    /// <summary>
    /// Day number of the selection within the displayed month, or -1 after LoadMonth.
    /// </summary>
    private int selectedDay;

    private DateTime selectedDate;
    /// <summary>
    /// Set by LayoutCalendar. Because row and column sizes are floored, this can be smaller than
    /// ClientSize.
    /// </summary>
    private Size calendarSize;
    /// <summary>
    /// The month model FillDays reads. LoadMonth replaces it whenever the displayed month changes.
    /// </summary>
    private CalendarMonth calendarModel;
    private bool hoverOutsideMonth;
    private bool selectOnClick;

    /// <summary>
    /// Invokes the MonthChanged list with a sender supplied by the caller. Nothing happens when the
    /// list is empty.
    /// </summary>
    private void RaiseMonthChanged(object sender, MonthChangedEventArgs e)
    {
        if (monthChanged != null)
        {
            monthChanged(sender, e);
        }
    }

    /// <summary>
    /// Invokes the ViewChanged list with a sender supplied by the caller. Nothing happens when the
    /// list is empty.
    /// </summary>
    private void RaiseViewChanged(object sender, DayClickedEventArgs e)
    {
        if (viewChanged != null)
        {
            viewChanged(sender, e);
        }
    }

    private bool GetShowWeekdayLabels()
    {
        return showWeekdayLabels;
    }

    private void SetShowWeekdayLabels(bool value)
    {
        showWeekdayLabels = value;
    }

    public CalendarLanguage GetDisplayMode()
    {
        return displayMode;
    }

    /// <summary>
    /// Relabels the weekday strip at once. It relies on CreateCells having created the labels.
    /// </summary>
    public void SetDisplayMode(CalendarLanguage value)
    {
        displayMode = value;
        UpdateWeekdayNames();
    }

    private int GetCellSpacing()
    {
        return cellSpacing;
    }

    /// <summary>
    /// Only stores the value. The grid keeps its old spacing until LayoutCalendar runs again.
    /// </summary>
    private void SetCellSpacing(int value)
    {
        cellSpacing = value;
    }

    public Color GetHeaderColor()
    {
        return headerColor;
    }

    /// <summary>
    /// Both panels get the colour: the weekday strip, and the gaps between day cells in daysPanel.
    /// The weekday labels keep their own palette colours.
    /// </summary>
    public void SetHeaderColor(Color value)
    {
        headerColor = value;
        weekdayPanel.BackColor = headerColor;
        daysPanel.BackColor = headerColor;
    }

    public Color GetFrameColor()
    {
        return frameColor;
    }

    /// <summary>
    /// Only calendarPanel changes. Its 1-pixel rim around framePanel is where this colour shows.
    /// </summary>
    public void SetFrameColor(Color value)
    {
        frameColor = value;
        calendarPanel.BackColor = frameColor;
    }

    public BorderStyle GetBorderStyle()
    {
        return BorderStyle;
    }

    public Color GetBaseBackColor()
    {
        return BackColor;
    }

    public Color GetBaseForeColor()
    {
        return ForeColor;
    }

    public bool IsControlEnabled()
    {
        return Enabled;
    }

    public int GetDisplayYear()
    {
        return displayYear;
    }

    /// <summary>
    /// Reloads the model for the new year with the current month and refills without first-fill
    /// selection. LoadMonth clears selectedDay, so a highlight returns only when FillDays finds
    /// selectedDate in the shown month. An invalid year and month combination makes LoadMonth
    /// throw.
    /// </summary>
    public void SetDisplayYear(int value)
    {
        displayYear = value;
        LoadDisplayMonth();
        FillDays(false);
    }

    public int GetDisplayMonth()
    {
        return displayMonth;
    }

    /// <summary>
    /// Same flow as SetDisplayYear with the month changed instead. Month values that fail
    /// LoadMonth's parse check throw.
    /// </summary>
    public void SetDisplayMonth(int value)
    {
        displayMonth = value;
        LoadDisplayMonth();
        FillDays(false);
    }

    public int GetSelectedDay()
    {
        return selectedDay;
    }

    public DateTime GetSelectedDate()
    {
        return selectedDate;
    }

    /// <summary>
    /// Loads and fills the month of value directly. The explicit-month FillDays overload is used
    /// because displayYear and displayMonth are not updated until after the event.
    /// </summary>
    public void SetSelectedDate(DateTime value)
    {
        selectedDate = value;
        int ano = selectedDate.Year;
        int mes = selectedDate.Month;
        int dia = selectedDate.Day;
        var anoAntigo = displayYear;
        var mesAntigo = displayMonth;
        var diaAntigo = selectedDay;
        // LoadMonth resets selectedDay to -1, so the old day is captured above first and
        // selectedDay is set again after FillDays.
        LoadMonth(ano, mes);
        FillDays(false, ano, mes);
        selectedDay = dia;

        // The comparison is against the old display year and month and the old selectedDay, which
        // may be -1. With month 5 shown and day 10 selected, setting day 10 of month 5 in the same
        // year raises nothing, while day 11 raises DateChanged. Handlers calling GetDisplayYear or
        // GetDisplayMonth still see the old values.
        if (ano != anoAntigo || mes != mesAntigo || dia != diaAntigo)
        {
            var args = new DateChangedEventArgs();
            var data = new DateTime(ano, mes, dia);
            args.Day = dia;
            args.Date = data;
            OnDateChanged(args);
            displayYear = ano;
            displayMonth = mes;
        }
    }

    public Size GetCalendarSize()
    {
        return calendarSize;
    }

    public CalendarMonth GetCalendarModel()
    {
        return calendarModel;
    }

    public bool IsHoverOutsideMonth()
    {
        return hoverOutsideMonth;
    }

    public bool IsSelectOnClick()
    {
        return selectOnClick;
    }

    public void SetSelectOnClick(bool value)
    {
        selectOnClick = value;
    }

    protected override void OnResize(EventArgs e)
    {
        // LayoutCalendar sets resizing while it moves and resizes the children; resize
        // notifications arriving meanwhile return without laying out again, and so do those
        // before the cells exist (Mono's auto-scaling resizes inside InitializeComponent).
        if (resizing || dayCells == null)
        {
            return;
        }

        // Placed after the guard, so the Resize event is also withheld while a layout runs or
        // before the cells exist.
        base.OnResize(e);
        LayoutCalendar();
    }


    /// <summary>
    /// Order matters. Panel colours come first, then the model, then the cells, which need
    /// weekdayPanel's height. Layout needs the cells, and FillDays(true) runs last so that today's
    /// cell starts highlighted.
    /// </summary>
    private void InitializeCalendar()
    {
        resizing = false;
        SetShowWeekdayLabels(true);
        SetCellSpacing(1);


        weekdayPanel.BackColor = headerColor;
        daysPanel.BackColor = headerColor;
        calendarPanel.BackColor = frameColor;

        var hoje = DateTime.Now;
        displayYear = hoje.Year;
        displayMonth = hoje.Month;
        LoadDisplayMonth();
        CreateCells();
        LayoutCalendar();
        FillDays(true);
    }

    private void LoadDisplayMonth()
    {
        LoadMonth(displayYear, displayMonth);
    }

    /// <summary>
    /// Validates year and month by parsing text built from them under the current culture's rules.
    /// On failure it throws ApplicationException before any state changes. On success the selection
    /// coordinates and day are reset to -1, because the reused cells no longer show the old month.
    /// </summary>
    private void LoadMonth(int ano, int mes)
    {
        var data = ano.ToString() + StringTable.cdr(-1902560069) + mes + StringTable.cdr(-1902560077);
        DateTime d;

        if (!DateTime.TryParse(data, out d))
        {
            throw new ApplicationException(StringTable.cdr(-1902560086));
        }

        calendarModel  = new CalendarMonth(ano, mes);
        selectedRow = -1;
        selectedColumn = -1;
        selectedDay = -1;
    }

    private void CreateCells()
    {
        sundayLabel = new Label();
        mondayLabel = new Label();
        tuesdayLabel = new Label();
        wednesdayLabel = new Label();
        thursdayLabel = new Label();
        fridayLabel = new Label();
        saturdayLabel = new Label();

        // All seven labels get the same bold 9-point font and match weekdayPanel's height. Only
        // Sunday and Saturday use their own palette colours.
        sundayLabel.Font = new Font(StringTable.cdr(-1902561214), 9f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(128));
        sundayLabel.TextAlign = ContentAlignment.MiddleCenter;
        sundayLabel.BackColor = CalendarPalette.SundayBackColor;
        sundayLabel.ForeColor = CalendarPalette.SundayForeColor;
        sundayLabel.Height = weekdayPanel.Height;
        mondayLabel.Font = new Font(StringTable.cdr(-1902561214), 9f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(128));
        mondayLabel.TextAlign = ContentAlignment.MiddleCenter;
        mondayLabel.BackColor = CalendarPalette.WeekdayBackColor;
        mondayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
        mondayLabel.Height = weekdayPanel.Height;

        //weekday
        tuesdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(128));
        tuesdayLabel.TextAlign = ContentAlignment.MiddleCenter;
        tuesdayLabel.BackColor = CalendarPalette.WeekdayBackColor;
        tuesdayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
        tuesdayLabel.Height = weekdayPanel.Height;
        wednesdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(128));
        wednesdayLabel.TextAlign = ContentAlignment.MiddleCenter;
        wednesdayLabel.BackColor = CalendarPalette.WeekdayBackColor;
        wednesdayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
        wednesdayLabel.Height = weekdayPanel.Height;
        thursdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(128));
        thursdayLabel.TextAlign = ContentAlignment.MiddleCenter;
        thursdayLabel.BackColor = CalendarPalette.WeekdayBackColor;
        thursdayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
        thursdayLabel.Height = weekdayPanel.Height;
        fridayLabel.Font = new Font(StringTable.cdr(-1902561214), 9f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(128));
        fridayLabel.TextAlign = ContentAlignment.MiddleCenter;
        fridayLabel.BackColor = CalendarPalette.WeekdayBackColor;
        fridayLabel.ForeColor = CalendarPalette.WeekdayForeColor;
        fridayLabel.Height = weekdayPanel.Height;

        //weekend
        saturdayLabel.Font = new Font(StringTable.cdr(-1902561214), 9f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(128));
        saturdayLabel.TextAlign = ContentAlignment.MiddleCenter;
        saturdayLabel.BackColor = CalendarPalette.SaturdayBackColor;
        saturdayLabel.ForeColor = CalendarPalette.SaturdayForeColor;
        saturdayLabel.Height = weekdayPanel.Height;

        // Sunday-first order here matches column 0 being weekday number 1 in FillDays.
        weekdayLabels = new Label[7];
        weekdayLabels[0] = sundayLabel;
        weekdayLabels[1] = mondayLabel;
        weekdayLabels[2] = tuesdayLabel;
        weekdayLabels[3] = wednesdayLabel;
        weekdayLabels[4] = thursdayLabel;
        weekdayLabels[5] = fridayLabel;
        weekdayLabels[6] = saturdayLabel;

        weekdayPanel.Controls.AddRange(weekdayLabels);

        // Runs only after all seven labels exist, since it sets the text of each one.
        UpdateWeekdayNames();

        daysPanel.Controls.Clear();

        // Every cell gets its handlers attached exactly once, so later month changes only update
        // cell state and never re-subscribe.
        dayCells = new CalendarDay[6, 7];

        for (int linha = 0; linha <= 5; linha++)
        {
            for (int coluna = 0; coluna <= 6; coluna++)
            {
                dayCells[linha, coluna] = new CalendarDay();
                daysPanel.Controls.Add(dayCells[linha, coluna]);
                dayCells[linha, coluna].Click += DayCell_Click;
                dayCells[linha, coluna].DoubleClick += DayCell_DoubleClick;
                dayCells[linha, coluna].MouseDown += DayCell_MouseDown;
                dayCells[linha, coluna].MouseUp += DayCell_MouseUp;
                dayCells[linha, coluna].MouseEnter += DayCell_MouseEnter;
                dayCells[linha, coluna].MouseLeave += DayCell_MouseLeave;
            }
        }
    }

    /// <summary>
    /// With ClientSize 150 by 135, cellSpacing 1 and a 24-pixel weekday strip: usable space is 148
    /// by 133. Row height is floor((133 - 24 - 6) / 6) = 17, giving a frame height of 17*6 + 6 + 24
    /// = 132. Column width is floor((148 - 6) / 7) = 20, giving a frame width of 146. calendarSize
    /// is then 148 by 134.
    /// </summary>
    private void LayoutCalendar()
    {
        bool visivel = Visible;
        try
        {
            // Hidden while cells move so intermediate positions are not painted. The finally block
            // restores visibility, if it was shown, and clears resizing even if layout throws.
            if (visivel)
            {
                Visible = false;
            }
            Refresh();
            resizing = true;

            int alt, larg, altEspacoLabels, alturaEspacosLinhas, altAjustada;
            int altEspacoLinhas, larguraEspacoColuna, largAjustada, larguraColuna;
            int postL, postC, i, j;

            int alturaCampoDatas, larguraCampoDatas;

            Size tamanho;
            int larguraCalendario;
            int alturaCalendario;

            alt = ClientSize.Height - 2;
            larg = ClientSize.Width - 2;

            //altera altura rotulos dos dias da semana

            altEspacoLabels = 0;

            if ( showWeekdayLabels )
            {
                altEspacoLabels = weekdayPanel.Height;
            }

            //altera altura das linhas (datas)
            alturaEspacosLinhas = cellSpacing * 6;
            // Six spacing gaps are reserved, one above each row, because the first row starts at
            // cellSpacing rather than 0.
            altAjustada = alt - (altEspacoLabels + alturaEspacosLinhas);
            altEspacoLinhas = (int)Math.Floor(altAjustada / 6d);
            alturaCampoDatas = altEspacoLinhas * 6 + alturaEspacosLinhas + altEspacoLabels;

            //altera largura das colunas (datas)
            larguraEspacoColuna = cellSpacing * 6;
            // Only six gaps for seven columns, because the first column starts at 0.
            largAjustada = larg - larguraEspacoColuna;
            larguraColuna = (int)Math.Floor(largAjustada / 7d);
            larguraCampoDatas = larguraColuna * 7 + larguraEspacoColuna;

            //inicpor(es) de altura dos rotulos dos dias da semana
            postL = 0;
            postC = 0;

            for (i = 0; i <= 6; i++)
            {
                weekdayLabels[i].Top = postL;
                weekdayLabels[i].Left = postC;
               weekdayLabels[i].Width = larguraColuna;
                postC = postC + cellSpacing + larguraColuna;
            }

            //posiciona painel dos dias (6 linhas x 7 colunas)
            postL = cellSpacing;

            //inicpor(es) de altura e largura das celas dos datas
            for (i = 0; i <= 5; i++)
            {
                postC = 0;

                for (j = 0; j <= 6; j++)
                {
                    dayCells[i, j].Top = postL;
                    dayCells[i, j].Left = postC;
                    dayCells[i, j].Height = altEspacoLinhas;
                    dayCells[i, j].Width = larguraColuna;
                    postC = postC + cellSpacing + larguraColuna;
                }

                postL = postL + cellSpacing + altEspacoLinhas;
            }

            framePanel.Location = new Point(1, 1);
            framePanel.Height = alturaCampoDatas;
            framePanel.Width = larguraCampoDatas;

            calendarPanel.Location = new Point(0, 0);
            calendarPanel.Height = alturaCampoDatas + 2;
            calendarPanel.Width = larguraCampoDatas + 2;

            larguraCalendario = larguraCampoDatas + 2;
            alturaCalendario = alturaCampoDatas + 2;
            tamanho = new Size(larguraCalendario, alturaCalendario);
            calendarSize = tamanho;

            // Re-marks the selected day's cell after layout when a day is chosen and click
            // selection is on. FindCell searches in-month cells only.
            if (selectedDay > 0 && selectOnClick)
            {
                FindCell(selectedDay).SetSelected(true);
            }
        }

        finally
        {
            resizing = false;
            if (visivel)
            {
                Visible = true;
            }
            Refresh();
        }
    }

    private void FillDays(bool inicio)
    {
        FillDays(inicio, displayYear, displayMonth);
    }

    /// <summary>
    /// For each cell, it asks the model for the day at 1-based row lin and weekday sem (1 is
    /// Sunday). A null answer marks an adjacent-month cell. Before the first in-month day, that
    /// cell takes the previous month's last row. After it, the cell takes the next month's row dia.
    /// If a month ends on a Thursday in row 5, Friday and Saturday come from the next month's row 1
    /// and row 6 from its row 2.
    /// </summary>
    private void FillDays(bool inicio, int vdAno, int vdMes)
    {
        bool visivel = Visible;
        try
        {
            if (visivel)
            {
                Visible = false;
            }
            // AddMonths handles the year boundary, so for month 1 the previous model is month 12
            // of the year before.
            var dtDataAtual = new DateTime(vdAno, vdMes, 01);
            DateTime dtDataAnt = dtDataAtual.AddMonths(-1);
            DateTime dtDataProx = dtDataAtual.AddMonths(1);
            var dtAnt = new CalendarMonth(dtDataAnt.Year, dtDataAnt.Month);
            var dtProx = new CalendarMonth(dtDataProx.Year, dtDataProx.Month);


            var primeiroDiaMesEncontrado = false;
            var mesSeguinte = false;
            int dia = 1;
            var hoje = DateTime.Today;

            for (int l = 0; l <= 5; l++)
            {
                int lin = l + 1;

                for (int c = 0; c <= 6; c++)
                {
                    var celula = dayCells[l, c];
                    celula.SetRow (l);
                    celula.SetColumn (c);
                    // Row, column and highlight are reset on every cell because the same 42 cells
                    // are reused for each month.
                    celula.SetSelected (false);
                    int sem = c + 1;
                    DayInfo diaInfo;
                    diaInfo = calendarModel .FindCellInRowOnWeekdayNumber(lin, sem);

                    if (diaInfo == null)
                    {
                        celula.SetState(CellState.OtherMonth);

                        if (primeiroDiaMesEncontrado)
                        {
                            mesSeguinte = true;
                        }

                        if (mesSeguinte)
                        {
                            diaInfo = dtProx.FindCellInRowOnWeekdayNumber(dia, sem);
                            celula.SetDay(diaInfo.GetDayNumber());
                        }
                        else
                        {
                            diaInfo = dtAnt.FindCellInRowOnWeekdayNumber(dtAnt.LastRow(), sem);
                            celula.SetDay(diaInfo.GetDayNumber());
                        }
                    }
                    else
                    {
                        primeiroDiaMesEncontrado = true;

                        if (sem.Equals(1))
                        {
                            celula.SetState(CellState.Sunday);
                        }
                        else if (sem.Equals(7))
                        {
                            celula.SetState(CellState.Saturday);
                        }
                        else
                        {
                            celula.SetState(CellState.Weekday);
                        }

                        celula.SetDay(diaInfo.GetDayNumber());

                        // Today overrides the Sunday, Saturday or Weekday state, but only when the
                        // displayed month is the current one. On the first fill, today's cell is
                        // also highlighted.
                        if (vdAno.Equals (hoje.Year) &&  vdMes.Equals(hoje.Month))
                        {
                            int diaem = diaInfo.GetDayNumber();

                            if (diaem.Equals (hoje.Day))
                            {
                                celula.SetState(CellState.Today);

                                if (inicio )
                                {
                                    celula.SetSelected (true);
                                }
                            }
                        }
                    }

                    // Not done on the first fill. The year and month of GetDate() are checked as
                    // well, so adjacent-month cells whose day number matches the selected day are
                    // not marked.
                    if (!inicio && vdAno.Equals(selectedDate.Year) && vdMes.Equals(selectedDate.Month))
                    {
                        var ano = diaInfo.GetDate().Year;

                        if (ano.Equals (selectedDate.Year))
                        {
                            var mes = diaInfo.GetDate().Month;

                            if (mes.Equals(selectedDate.Month))
                            {
                                if (diaInfo.GetDate().Day.Equals(selectedDate.Day))
                                {
                                    celula.SetSelected (true);
                                }
                            }
                        }
                    }
                }

                // Counts the next month's rows. It moves on only after a row that has started
                // using next-month cells.
                if (mesSeguinte)
                {
                    dia += 1;
                }
            }
        }

        finally
        {
            // Visibility is restored even if filling throws. Unlike LayoutCalendar, no Refresh
            // follows.
            if (visivel)
            {
                Visible = true;
            }
        }
    }

    /// <summary>
    /// Covers four languages. Any other CalendarLanguage value leaves the label texts as they were.
    /// </summary>
    private void UpdateWeekdayNames()
    {
        switch (displayMode)
        {
            case CalendarLanguage.English:
                {
                    sundayLabel.Text = StringTable.cdr(-1902560121);
                    //ingles
                    mondayLabel.Text = StringTable.cdr(-1902560014);
                    tuesdayLabel.Text = StringTable.cdr(-1902560019);
                    wednesdayLabel.Text = StringTable.cdr(-1902560040);
                    thursdayLabel.Text = StringTable.cdr(-1902560053);
                    fridayLabel.Text = StringTable.cdr(-1902560058);
                    saturdayLabel.Text = StringTable.cdr(-1902559439);
                    break;
                }

            case CalendarLanguage.Portuguese:
                {
                    sundayLabel.Text = StringTable.cdr(-1902559444);
                    //portugues
                    mondayLabel.Text = StringTable.cdr(-1902559461);
                    tuesdayLabel.Text = StringTable.cdr(-1902559470);
                    wednesdayLabel.Text = StringTable.cdr(-1902559479);
                    thursdayLabel.Text = StringTable.cdr(-1902559488);
                    fridayLabel.Text = StringTable.cdr(-1902559361);
                    saturdayLabel.Text = StringTable.cdr(-1902559370);
                    break;
                }

            case CalendarLanguage.Spanish:
                {
                    sundayLabel.Text = StringTable.cdr(-1902559379);
                    //spanish
                    mondayLabel.Text = StringTable.cdr(-1902559400);
                    tuesdayLabel.Text = StringTable.cdr(-1902559413);
                    wednesdayLabel.Text = StringTable.cdr(-1902559419);
                    thursdayLabel.Text = StringTable.cdr(-1902559307);
                    fridayLabel.Text = StringTable.cdr(-1902559322);
                    saturdayLabel.Text = StringTable.cdr(-1902559343);
                    break;
                }

            case CalendarLanguage.French:
                {
                    sundayLabel.Text = StringTable.cdr(-1902559358);
                    //french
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
    /// Returns null for day numbers outside the model's FirstDay to LastDay range. It skips
    /// adjacent-month cells, so a number such as 30 that also appears in the previous month's row
    /// maps only to the in-month cell. The search is a linear scan of 42 cells.
    /// </summary>
    private CalendarDay FindCell(int dia)
    {

        int vdMenor;
        int vdMaior;

        vdMenor = calendarModel.FirstDay();
        vdMaior = calendarModel.LastDay();

        if (dia < vdMenor || dia > vdMaior)
        {
            return null;
        }

        for (int i = 0; i <= 5; i++)
        {
            for (int j = 0; j <= 6; j++)
            {
                CalendarDay celula = dayCells[i, j];

                if (celula.GetState() != CellState.OtherMonth)
                {
                    if (celula.GetDay().Equals(dia))
                    {
                        return celula;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Gives every cell the control's current ContextMenuStrip. A null menu clears it from all
    /// cells.
    /// </summary>
    private void ApplyContextMenu()
    {
        for (int i = 0; i <= 5; i++)
        {
            for (int j = 0; j <= 6; j++)
            {
                dayCells[i, j].ContextMenuStrip = ContextMenuStrip;
            }
        }
    }
}
