using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Weekday numbers as the month model counts them: Sun is 1 and Sat is 7, so (int)day - 1 is the
/// grid column. Non marks a blank slot.
/// </summary>
internal enum Weekday {
    Non = 0,
    Sun = 1,
    Mon = 2,
    Tue = 3,
    Wed = 4,
    Thu = 5,
    Fri = 6,
    Sat = 7
}

/// <summary>
/// How a day cell colours its number.
/// </summary>
internal enum CellState {
    Weekday,
    Sunday,
    Saturday,
    Today,
    OtherMonth
}

/// <summary>
/// Language of the weekday headings.
/// </summary>
internal enum CalendarLanguage {
    English,
    Portuguese,
    Spanish,
    French,
    Catalan
}

/// <summary>
/// Colours of the weekday heading labels.
/// </summary>
internal static class CalendarPalette {
    public static readonly Color SundayBackColor = Color.FromArgb(255, 228, 228);
    public static readonly Color SundayForeColor = Color.Red;
    public static readonly Color WeekdayBackColor = Color.FromArgb(236, 236, 236);
    public static readonly Color WeekdayForeColor = Color.Black;
    public static readonly Color SaturdayBackColor = Color.FromArgb(226, 234, 255);
    public static readonly Color SaturdayForeColor = Color.Blue;
}

/// <summary>
/// One day of a month model. The blank instance (day 0, Weekday.Non) fills the grid slots that the
/// month does not cover. The month model sets the weekday, row, column and the three weekday name
/// texts.
/// </summary>
internal sealed class DayInfo {
    private DateTime date;
    private int day;
    internal Weekday weekday;
    internal int row;
    internal int column;
    internal string weekdayName = string.Empty;
    internal string weekdayShortName = string.Empty;
    internal string weekdayNarrowName = string.Empty;

    public DayInfo() {
        weekday = Weekday.Non;
    }

    public DayInfo(DateTime date) {
        this.date = date;
        day = date.Day;
    }

    public DateTime GetDate() {
        return date;
    }

    /// <summary>
    /// 0 for the blank instance.
    /// </summary>
    public int GetDayNumber() {
        return day;
    }

    public Weekday GetWeekday() {
        return weekday;
    }

    public int GetRow() {
        return row;
    }

    public int GetColumn() {
        return column;
    }
}

/// <summary>
/// DayInfo items in the order they were added.
/// </summary>
internal sealed class DayCollection : CollectionBase {
    public int Add(DayInfo info) {
        return List.Add(info);
    }

    public DayInfo GetItem(int index) {
        return (DayInfo)List[index];
    }
}

internal sealed class DateChangedEventArgs : EventArgs {
    public int Day { get; set; }
    public DateTime Date { get; set; }
}

internal sealed class MonthChangedEventArgs : EventArgs {
}

internal sealed class DayClickedEventArgs : EventArgs {
}

internal delegate void DateChangedHandler(object sender, DateChangedEventArgs e);
internal delegate void MonthChangedHandler(object sender, MonthChangedEventArgs e);
internal delegate void DayClickedHandler(object sender, DayClickedEventArgs e);

/// <summary>
/// A note for one day of the shown month.
/// </summary>
internal sealed class CalendarItem {
    private int day;
    private string text;

    public CalendarItem(int day, string text) {
        this.day = day;
        this.text = text;
    }

    public int GetDay() {
        return day;
    }

    public string GetText() {
        return text;
    }
}
