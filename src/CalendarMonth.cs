/*
 * Lays out one month of a calendar as a grid of up to six week rows by seven weekday columns, with
 * one DayInfo per date. LoadMonth is the only builder. It calls Reset to clear every field and the
 * grid, then, for a valid year and month, fills the 1-based day collection in date order and
 * places each DayInfo in the grid by its row and weekday. The Year and Month setters and the
 * two-argument constructor rebuild through LoadMonth, and every query method reads the state it
 * leaves behind. Static helpers map weekdays to StringTable display strings and test a date
 * against per-year March and September day tables.
 */
using System;
using System.Collections;

internal sealed class CalendarMonth {
    // 変数宣言
    private int year;                // 年
    private int month;               // 月
    private int firstDay;            // 開始日
    private int startRow;            // 開始行
    private int startColumn;         // 開始列
    private Weekday firstWeekday;    // 開始曜日
    private int lastDay;             // 終了日
    private int lastRow;             // 終了行
    private int lastColumn;          // 終了列
    private Weekday lastWeekday;     // 終了曜日
    private DayCollection days;      // カレンダー情報の集合
    private ArrayList entries;       // 項目の集合
    private Hashtable lookup;        // 参照用の集合
    /// <summary>
    /// The 6 by 7 size fits the largest month: a 31-day month whose first weekday has value 7 ends
    /// in row ceil((31 + 6) / 7) = 6. Reset replaces this initial array, and every constructor runs
    /// Reset.
    /// </summary>
    protected DayInfo[,] cells = new DayInfo[6, 7]; // 日付のインスタンスの２次元配列

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CalendarMonth() {
        // Year and month stay 0, so the grid holds only blank DayInfo objects and the day
        // collection is empty. Setting Year alone afterwards still builds nothing, because
        // LoadMonth rejects month 0.
        Reset();
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="year">年</param>
    /// <param name="month">月</param>
    public CalendarMonth(int year, int month) {
        this.year = year;
        this.month = month;
        // Reset runs here and again inside LoadMonth. An out-of-range year or month leaves the
        // same empty state that the parameterless constructor produces.
        Reset();
        LoadMonth(this.year, this.month);
    }

    /// <summary>
    /// 対象となる年プロパティ(ゲッター)
    /// </summary>
    /// <returns>年</returns>
    public int Year() {
        return this.year;
    }

    /// <summary>
    /// 対象となる年プロパティ(セッター)
    /// </summary>
    /// <param name="year">年</param>
    public void Year(int year) {
        this.year = year;
        // Rebuilds the whole grid and day collection from the stored month. If the month is still
        // 0, LoadMonth returns right after clearing and the instance is left empty.
        LoadMonth(this.year, this.month);
    }

    /// <summary>
    /// 対象となる月プロパティ
    /// </summary>
    /// <returns>月</returns>
    public int Month() {
        return this.month;
    }

    /// <summary>
    /// 対象となる月プロパティ
    /// </summary>
    /// <param name="month">月</param>
    public void Month(int month) {
        this.month = month;
        // Rebuilds just as the Year setter does. Changing the year and then the month runs two
        // full rebuilds, and the first of them is empty if the pair is briefly out of range.
        LoadMonth(this.year, this.month);
    }

    /// <summary>
    /// 開始日プロパティ
    /// </summary>
    /// <returns>開始日</returns>
    public int FirstDay() {
        return this.firstDay;
    }

    /// <summary>
    /// 開始行プロパティ
    /// </summary>
    /// <returns>開始行</returns>
    public int StartRow() {
        return this.startRow;
    }

    /// <summary>
    /// 開始列プロパティ
    /// </summary>
    /// <returns>開始列</returns>
    public int StartColumn() {
        return this.startColumn;
    }

    /// <summary>
    /// 開始曜日列挙体プロパティ
    /// </summary>
    /// <returns>開始曜日列挙体</returns>
    public Weekday FirstWeekday() {
        return this.firstWeekday;
    }

    /// <summary>
    /// 開始曜日int型プロパティ
    /// </summary>
    /// <returns>開始曜日int型</returns>
    public int FirstWeekdayNumber() {
        // Gives the enum's underlying value, the same number that WeekRowOf, WeekColumnOf and the
        // grid index use.
        return (int)this.firstWeekday;
    }

    /// <summary>
    /// 終了日プロパティ
    /// </summary>
    /// <returns>終了日</returns>
    public int LastDay() {
        return this.lastDay;
    }

    /// <summary>
    /// 終了行プロパティ
    /// </summary>
    /// <returns>終了行</returns>
    public int LastRow() {
        return this.lastRow;
    }

    /// <summary>
    /// 終了列プロパティ
    /// </summary>
    /// <returns>終了列</returns>
    public int LastColumn() {
        return this.lastColumn;
    }

    /// <summary>
    /// 終了曜日列挙体プロパティ
    /// </summary>
    /// <returns>終了曜日列挙体</returns>
    public Weekday LastWeekday() {
        return this.lastWeekday;
    }

    /// <summary>
    /// 終了曜日int型プロパティ
    /// </summary>
    /// <returns>終了曜日int型</returns>
    public int LastWeekdayNumber() {
        return (int)this.lastWeekday;
    }

    /// <summary>
    /// カレンダー情報の集合プロパティ(ゲッター)
    /// </summary>
    /// <returns>カレンダー情報の集合</returns>
    public DayCollection Days() {
        return this.days;
    }

    /// <summary>
    /// カレンダー情報の集合プロパティ(セッター)
    /// </summary>
    /// <param name="days">カレンダー情報の集合クラス</param>
    public void Days(DayCollection days) {
        // Replaces the collection that GetDay and every Find method read. It leaves the grid and
        // the first and last day fields alone, so the two can disagree until the next LoadMonth.
        // The next Reset clears the collection supplied here in place.
        this.days = days;
    }

    /// <summary>
    /// 項目の集合プロパティ(ゲッター)
    /// </summary>
    /// <returns>項目の集合</returns>
    public ArrayList Entries() {
        return this.entries;
    }

    /// <summary>
    /// 項目の集合プロパティ(セッター)
    /// </summary>
    /// <param name="entries">項目の集合</param>
    public void Entries(ArrayList entries) {
        this.entries = entries;
    }

    /// <summary>
    /// 参照用の集合プロパティ(ゲッター)
    /// </summary>
    /// <returns>参照用の集合</returns>
    public Hashtable Lookup() {
        return this.lookup;
    }

    /// <summary>
    /// 参照用の集合プロパティ(セッター)
    /// </summary>
    /// <param name="lookup">参照用の集合</param>
    public void Lookup(Hashtable lookup) {
        this.lookup = lookup;
    }

    /// <summary>
    /// カレンダー情報取得
    /// </summary>
    /// <param name="no">通し番号</param>
    /// <returns>カレンダー情報</returns>
    public DayInfo GetDay(int no) {
        // Day numbers are 1-based and the collection is 0-based. LoadMonth adds one entry per date
        // in order, so for a 30-day month the valid arguments are 1 to 30, and GetDay(1) reads
        // index 0.
        return this.days.GetItem(no - 1);
    }

    /// <summary>
    /// カレンダー情報取得
    /// </summary>
    /// <param name="row">行</param>
    /// <param name="day">曜日</param>
    /// <returns>カレンダー情報</returns>
    public DayInfo GetCell(int row, Weekday day) {
        // Only the row is range-checked here. The column index is the weekday's underlying value
        // minus one, so the weekday must map to 1 through 7.
        if (row < 1 || row > 6) { return null; }
        return this.cells[row - 1, (int)day - 1];
    }

    /// <summary>
    /// カレンダー情報取得
    /// </summary>
    /// <param name="row">行</param>
    /// <param name="col">列</param>
    /// <returns>カレンダー情報</returns>
    public DayInfo GetCell(int row, int col) {
        if (row < 1 || row > 6) { return null; }
        if (col < 1 || col > 7) { return null; }
        // Positions where no date falls still hold the blank DayInfo created by Reset, so any
        // in-range position yields an object. Only out-of-range coordinates give null.
        return this.cells[row - 1, col - 1];
    }

    /// <summary>
    /// クリア
    /// </summary>
    internal void Reset() {
        // インスタンス生成
        this.entries = new ArrayList();
        // New entries and lookup containers replace the old ones, so references a caller obtained
        // earlier keep their old contents.
        this.lookup = new Hashtable();
        // 変数を初期化
        this.firstDay = 0;
        this.startRow = 0;
        this.startColumn = 0;
        this.firstWeekday = Weekday.Non;
        this.lastDay = 0;
        this.lastRow = 0;
        this.lastColumn = 0;
        this.lastWeekday = Weekday.Non;
        // カレンダー情報の集合を初期化
        this.cells = new DayInfo[6, 7];
        for (int row = 0; row < 6; row++) {
            for (int col = 0; col < 7; col++) {
                this.cells[row, col] = new DayInfo();
            }
        }
        // カレンダー情報の集合を初期化
        if ((this.days == null)) {
            this.days = new DayCollection();
        }
        this.days.Clear();
    }

    /// <summary>
    /// 対象月のカレンダー情報の集合作成
    /// </summary>
    /// <param name="year">対象年</param>
    /// <param name="month">対象月</param>
    internal void LoadMonth(int year, int month) {
        // 初期化
        Reset();

        // 年のチェック
        if (year < 1 || 9999 < year) {
            // An invalid year ends the build with the cleared state: firstDay and lastDay are both
            // 0 and the day collection is empty.
            return;
        }

        // 月のチェック
        if (month < 1 || month > 12) {
            // Months outside 1 to 12 likewise keep the cleared state, and the DateTime constructor
            // below is never reached.
            return;
        }

        // 対象月の１日,月末のインスタンスを生成
        DateTime firstDate = new DateTime(year, month, 1); // 対象月の１日
        DateTime nextMonthFirstDate = firstDate.AddMonths(1);     // 対象月の１日に一ヶ月を足した翌月１日
        // The last day is found by stepping to the first of the next month and back one day, which
        // covers every month length and leap years. For February 2024, March 1 minus one day gives
        // lastDay 29.
        DateTime lastDate = nextMonthFirstDate.AddDays(-1);     // 翌月の１日から１日を引いた対象月の末日

        // カレンダー情報を作成
        this.firstDay = firstDate.Day;     // 開始日
        this.firstWeekday = this.ToWeekday(firstDate.DayOfWeek); // 開始曜日
        this.startColumn = 1;          // 開始列
        // The first date always sits in row 1. The start column is fixed at 1 and is not derived
        // from the first weekday.
        this.startRow = 1;          // 開始行
        this.lastDay = lastDate.Day;     // 終了日
        this.lastWeekday = this.ToWeekday(lastDate.DayOfWeek); // 終了曜日
        // lastColumn comes from WeekColumnOf's arithmetic, while the grid itself places dates by
        // their weekday.
        this.lastColumn = this.WeekColumnOf(this.firstWeekday, this.lastDay); // 終了列
        // Example: a 31-day month whose first weekday has value 7 gives ceil((31 + 6) / 7) = 6,
        // the grid's last row.
        this.lastRow = this.WeekRowOf(this.firstWeekday, this.lastDay); // 終了行

        // Dates are added in ascending order, which is what lets GetDay map day number n to index
        // n - 1.
        for (DateTime date = firstDate; date <= lastDate; date = date.AddDays(1)) {
            // カレンダー情報を作成

            // カレンダー情報のインスタンスの生成
            DayInfo info = new DayInfo(date);

            // カレンダー情報をカレンダー情報の集合に追加
            this.days.Add(info);

            Weekday weekday = this.ToWeekday(date.DayOfWeek); // 本日の曜日
            int row = this.WeekRowOf(this.firstWeekday, info.GetDayNumber()); // 本日の行
            // Row and column both depend only on the first weekday and the day number. The column
            // stored on the DayInfo is WeekColumnOf's result, whereas the grid position below uses
            // the weekday.
            int col = this.WeekColumnOf(this.firstWeekday, info.GetDayNumber()); // 本日の列

            // カレンダー情報のインスタンスにセット
            info.weekday = weekday;
            info.row = row;
            info.column = col;
            // 曜日の表示用文字列をセット
            info.weekdayName = WeekdayName(weekday);
            info.weekdayShortName = WeekdayShortName(weekday);
            // Three name variants are stored on each DayInfo at build time. The display-name
            // variant is not stored and is reached through DayDisplayNameOf.
            info.weekdayNarrowName = WeekdayNarrowName(weekday);

            // カレンダー情報のインスタンスを配列に格納
            this.cells[row - 1, (int)weekday - 1] = info;
        }
    }

    /// <summary>
    /// 曜日変換
    /// </summary>
    /// <param name="week">曜日変換対象</param>
    /// <returns>曜日列挙体</returns>
    internal Weekday ToWeekday(DayOfWeek week) {
        // 日曜日から数えて何日目かを取得
        int day = (int)week;
        // 日曜日から数えて何日目かに応じて、曜日列挙体に変換
        switch (day) {
            // DayOfWeek numbers Sunday as 0 through Saturday as 6. Any other value falls to the
            // default and becomes Weekday.Non.
            case 0:
                return Weekday.Sun;
            case 1:
                return Weekday.Mon;
            case 2:
                return Weekday.Tue;
            case 3:
                return Weekday.Wed;
            case 4:
                return Weekday.Thu;
            case 5:
                return Weekday.Fri;
            case 6:
                return Weekday.Sat;
            default:
                return Weekday.Non;
        }
    }

    /// <summary>
    /// 行計算
    /// </summary>
    /// <param name="firstDayOfWeek">開始曜日</param>
    /// <param name="day">日</param>
    /// <returns>行の値</returns>
    public int WeekRowOf(Weekday firstDayOfWeek, int day) {
        // (対象日 + (1週目の曜日 - 1))/7 を切り上げる。

        decimal dec1 = day + ((int)firstDayOfWeek - 1);  // 対象日 + (1週目の曜日(日曜起算) - 1) 
        // Decimal division keeps the fraction so that Ceiling can round up. With first weekday
        // value 4: day 4 gives (4 + 3) / 7 = 1, so row 1; day 5 gives 8 / 7 ≈ 1.14, rounded up to
        // row 2.
        decimal dec2 = dec1 / new decimal(7); // (対象日 + (1週目の曜日(日曜起算) - 1)) / 7
        int result = (int)Math.Ceiling(dec2); // (対象日 + (1週目の曜日 - 1))/7 を切り上げる。
        return result;
    }

    /// <summary>
    /// カラム計算
    /// </summary>
    /// <param name="firstDayOfWeek">開始曜日</param>
    /// <param name="day">日</param>
    /// <returns>列の値</returns>
    public int WeekColumnOf(Weekday firstDayOfWeek, int day) {
        // Starts from the same ceiling as WeekRowOf. When the first weekday is Sun, that value is
        // returned unchanged.
        decimal dec1 = day + ((int)firstDayOfWeek - 1); // 対象日 + (1週目の曜日(日曜起算) - 1) 
        decimal dec2 = dec1 / new decimal(7);
        int result = (int)Math.Ceiling(dec2); // (対象日 + (1週目の曜日(日曜起算) - 1)) / 7
        // 日曜から始まった場合はそのまま
        if (firstDayOfWeek == Weekday.Sun) {
            return result;
        }
        // For other first weekdays, one is subtracted when the day is a multiple of 7, or when day
        // mod 7 exceeds 8 minus the first weekday value. With value 4, calcBase is 4. Day 5:
        // ceil(8/7) = 2, and remainder 5 > 4, so the result is 1. Day 7: ceil(10/7) = 2, and
        // remainder 0, so 1. Day 8: ceil(11/7) = 2, and remainder 1 ≤ 4, so it stays 2.
        int calcBase = 7 - ((int)firstDayOfWeek - 1);    //　検証に使用する算出結果
        decimal dec3 = day % new decimal(7);// 対象日を7で割る
        // 割ってあまりがない場合(あまりが0の場合)、あまりが算出結果より大きい場合
        if ((dec3 == new decimal(0)) || (calcBase < dec3)) {
            // 結果から1を引く。
            result -= 1;
        }
        return result;
    }

    /// <summary>
    /// 対象月の指定曜日となるカレンダー情報の集合を返す
    /// </summary>
    /// <param name="week">曜日</param>
    /// <returns>カレンダー情報集合</returns>
    public DayCollection FindDaysOnWeekday(Weekday week) {
        // Covers the whole loaded month. After a successful LoadMonth that means days 1 through
        // the month's length.
        return this.FindDaysInRangeOnWeekday(week, this.firstDay, this.lastDay);
    }

    /// <summary>
    /// 指定した日～指定した日までの間で指定曜日となるカレンダー情報の集合を返す
    /// </summary>
    /// <param name="week">曜日</param>
    /// <param name="start">開始日</param>
    /// <param name="end">終了日</param>
    /// <returns>カレンダー情報集合</returns>
    public DayCollection FindDaysInRangeOnWeekday(Weekday week, int start, int end) {
        DayCollection result = new DayCollection();
        // Both bounds are inclusive day numbers passed to GetDay, so they must lie between 1 and
        // the month's length. A start greater than the end yields an empty collection. Each call
        // builds a new collection holding the matches in day order.
        for (int day = start; day <= end; day++) {
            DayInfo info = this.GetDay(day);
            if (info.GetWeekday().Equals(week)) {
                // リストに追加
                result.Add(info);
            }
        }
        return result;
    }

    /// <summary>
    /// 対象月の指定曜日(int型)となるカレンダー情報の集合を返す
    /// </summary>
    /// <param name="week">曜日</param>
    /// <returns>カレンダー情報集合</returns>
    public DayCollection FindDaysOnWeekdayNumber(int week) {
        return this.FindDaysInRangeOnWeekdayNumber(week, this.firstDay, this.lastDay);
    }

    /// <summary>
    /// 指定した日～指定した日までの間で指定曜日(int型)となるカレンダー情報の集合を返す
    /// </summary>
    /// <param name="week">曜日</param>
    /// <param name="start">開始日</param>
    /// <param name="end">終了日</param>
    /// <returns>カレンダー情報集合</returns>
    public DayCollection FindDaysInRangeOnWeekdayNumber(int week, int start, int end) {
        DayCollection result = new DayCollection();
        for (int day = start; day <= end; day++) {
            DayInfo info = this.GetDay(day);
            // The int is cast to Weekday, so it must use the enum's underlying numbering, the same
            // numbering FirstWeekdayNumber returns.
            if (info.GetWeekday().Equals((Weekday)week)) {
                // リストに追加
                result.Add(info);
            }
        }
        return result;
    }

    /// <summary>
    /// 対象月の指定行のカレンダー情報集合体の集合を返す
    /// </summary>
    /// <param name="line">対象行</param>
    /// <returns>カレンダー情報集合</returns>
    public DayCollection FindDaysInRow(int line) {
        // A single row is the range from line to line.
        return this.FindDaysInRowRange(line, line);
    }

    /// <summary>
    /// 指定した行～指定した行のカレンダー情報集合体の集合を返す
    /// </summary>
    /// <param name="start">開始行</param>
    /// <param name="end">終了行</param>
    /// <returns>カレンダー情報</returns>
    public DayCollection FindDaysInRowRange(int start, int end) {
        DayCollection result = new DayCollection();
        // Each day of the month is tested against every row in the range. A day has one row value,
        // so it is added at most once, and results come out in day order. Example: rows 2 to 3 of
        // a month whose first weekday has value 1 give days 8 through 21.
        for (int day = this.firstDay; day <= this.lastDay; day++) {
            DayInfo info = this.GetDay(day);
            for (int row = start; row <= end; row++) {
                if (info.GetRow().Equals(row)) {
                    // リストに追加
                    result.Add(info);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 対象月の指定列のカレンダー情報集合体の集合を返す
    /// </summary>
    /// <param name="col">対象列</param>
    /// <returns>カレンダー情報集合</returns>
    public DayCollection FindDaysInColumn(int col) {
        return this.FindDaysInColumnRange(col, col);
    }

    /// <summary>
    /// 指定した列～指定した列のカレンダー情報集合体の集合を返す
    /// </summary>
    /// <param name="start">開始列</param>
    /// <param name="end">終了列</param>
    /// <returns>カレンダー情報</returns>
    public DayCollection FindDaysInColumnRange(int start, int end) {
        DayCollection result = new DayCollection();
        // Matches each day's GetColumn value rather than its weekday. Otherwise it behaves like
        // FindDaysInRowRange: at most one entry per day, in day order.
        for (int day = this.firstDay; day <= this.lastDay; day++) {
            DayInfo info = this.GetDay(day);
            for (int column = start; column <= end; column++) {
                if (info.GetColumn().Equals(column)) {
                    // リストに追加
                    result.Add(info);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 対象月の指定行と指定曜日が一致するカレンダー情報を返す
    /// </summary>
    /// <param name="line">行</param>
    /// <param name="week">曜日</param>
    /// <returns>カレンダー情報</returns>
    public DayInfo FindCellInRowOnWeekday(int line, Weekday week) {
        // A row spans seven consecutive days, so each weekday appears in it at most once and the
        // first match is the only one. It returns null when that weekday has no date in the row.
        DayCollection rowDays = this.FindDaysInRow(line);
        foreach (DayInfo info in rowDays) {
            if (info.GetWeekday().Equals(week)) {
                return info;
            }
        }
        return null;
    }
    /// <summary>
    /// 対象月の指定行と指定曜日が一致するカレンダー情報を返す
    /// </summary>
    /// <param name="line">行</param>
    /// <param name="week">曜日</param>
    /// <returns>カレンダー情報</returns>
    public DayInfo FindCellInRowOnWeekdayNumber(int line, int week) {
        return this.FindCellInRowOnWeekday(line, (Weekday)week);
    }
    

    /// <summary>
    /// 対象月の指定列と指定曜日が一致するカレンダー情報を返す
    /// </summary>
    /// <param name="col">列</param>
    /// <param name="week">曜日</param>
    /// <returns>カレンダー情報</returns>
    public DayInfo FindCellInColumnOnWeekday(int col, Weekday week) {
        DayCollection columnDays = this.FindDaysInColumn(col);
        foreach (DayInfo info in columnDays) {
            if (info.GetWeekday().Equals(week)) {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// 対象月の指定列と指定曜日が一致するカレンダー情報を返す
    /// </summary>
    /// <param name="col">列</param>
    /// <param name="week">曜日</param>
    /// <returns>カレンダー情報</returns>
    public DayInfo FindCellInColumnOnWeekdayNumber(int col, int week) {
        // Compares the weekday's underlying int directly, which gives the same result as casting
        // the argument the way FindCellInRowOnWeekdayNumber does.
        DayCollection columnDays = this.FindDaysInColumn(col);
        foreach (DayInfo info in columnDays) {
            if (((int)info.GetWeekday()).Equals(week)) {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// 指定された日が対象月にあるかどうかチェック
    /// </summary>
    /// <param name="day">日</param>
    /// <returns>true:ある,false:ない</returns>
    public bool HasDay(int day) {
        // Values outside 1 to 31 return false without scanning. Otherwise all 42 cells are
        // checked, including the blank placeholders that Reset left where no date falls.
        if ((0 < day && day < 32)) {
            for (int row = 0; row < 6; row++) {
                for (int column = 0; column < 7; column++) {
                    if (this.cells[row, column].GetDayNumber().Equals(day)) { return true; }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 指定された行と曜日(int型)を対象月が含んでいるかどうかチェック
    /// </summary>
    /// <param name="line">行</param>
    /// <param name="week">曜日int型</param>
    /// <returns>true:ある,false:ない</returns>
    public bool HasRowWithWeekdayNumber(int line, int week) {
        // Scans all 42 cells, placeholders included, and needs both the stored row and the
        // weekday's int value to match. The nested if here and the single && in HasRowWithWeekday
        // give the same result.
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                if (this.cells[row, column].GetRow().Equals(line)) {
                    if (((int)this.cells[row, column].GetWeekday()).Equals(week)) { return true; }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 指定された行と曜日(列挙体)を対象月が含んでいるかどうかチェック
    /// </summary>
    /// <param name="line">行</param>
    /// <param name="week">曜日列挙体</param>
    /// <returns>true:ある,false:ない</returns>
    public bool HasRowWithWeekday(int line, Weekday week) {
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                if (this.cells[row, column].GetRow().Equals(line) && this.cells[row, column].GetWeekday().Equals(week)) { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// 指定された列と曜日(int型)を対象月が含んでいるかどうかチェック
    /// </summary>
    /// <param name="col">列</param>
    /// <param name="week">曜日int型</param>
    /// <returns>true:ある,false:ない</returns>
    public bool HasColumnWithWeekdayNumber(int col, int week) {
        // Same scan as HasRowWithWeekdayNumber, keyed on GetColumn instead of GetRow.
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                if (this.cells[row, column].GetColumn().Equals(col)) {
                    if (((int)this.cells[row, column].GetWeekday()).Equals(week)) { return true; }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 指定された列と曜日(列挙体)を対象月が含んでいるかどうかチェック
    /// </summary>
    /// <param name="col">列</param>
    /// <param name="week">曜日列挙体</param>
    /// <returns>true:ある,false:ない</returns>
    public bool HasColumnWithWeekday(int col, Weekday week) {
        for (int row = 0; row < 6; row++) {
            for (int column = 0; column < 7; column++) {
                if (this.cells[row, column].GetColumn().Equals(col) && this.cells[row, column].GetWeekday().Equals(week)) { return true; }
            }
        }
        return false;
    }
    
    /// <summary>
    /// 曜日を表す列挙体を受け取って表示用の文字列に変換する。
    /// </summary>
    /// <param name="week">曜日列挙体</param>
    /// <returns>表示用の文字列</returns>
    public static string WeekdayName(Weekday week) {
        String rtn = String.Empty;
        // Weekday.Non, or any value without a case, leaves the empty string.
        switch (week) {
            case Weekday.Sun:
                rtn = StringTable.cdr(-1902560121);
                break;
            case Weekday.Mon:
                rtn = StringTable.cdr(-1902560014);
                break;
            case Weekday.Tue:
                rtn = StringTable.cdr(-1902560019);
                break;
            case Weekday.Wed:
                rtn = StringTable.cdr(-1902560040);
                break;
            case Weekday.Thu:
                rtn = StringTable.cdr(-1902560053);
                break;
            case Weekday.Fri:
                rtn = StringTable.cdr(-1902560058);
                break;
            case Weekday.Sat:
                rtn = StringTable.cdr(-1902559439);
                break;
        }

        return rtn;
    }

    /// <summary>
    /// 指定した日の曜日に対応する表示用の文字列を返す
    /// </summary>
    public string DayNameOf(int day) {
        // The day is 1-based and goes through GetDay, so the month must be loaded and the day must
        // lie within its length.
        Weekday week = this.GetDay(day).GetWeekday();
        return CalendarMonth.WeekdayName(week);
    }

    /// <summary>
    /// 曜日を表す列挙体を受け取って表示用の文字列に変換する。
    /// </summary>
    /// <param name="week">曜日列挙体</param>
    /// <returns>表示用の文字列</returns>
    public static string WeekdayShortName(Weekday week) {
        String rtn = String.Empty;
        // Same mapping as WeekdayName but from its own set of StringTable entries. Values without
        // a case give the empty string.
        switch (week) {
            case Weekday.Sun:
                rtn = StringTable.cdr(-1902559444);
                break;
            case Weekday.Mon:
                rtn = StringTable.cdr(-1902559461);
                break;
            case Weekday.Tue:
                rtn = StringTable.cdr(-1902559470);
                break;
            case Weekday.Wed:
                rtn = StringTable.cdr(-1902559479);
                break;
            case Weekday.Thu:
                rtn = StringTable.cdr(-1902559488);
                break;
            case Weekday.Fri:
                rtn = StringTable.cdr(-1902559361);
                break;
            case Weekday.Sat:
                rtn = StringTable.cdr(-1902559370);
                break;
        }

        return rtn;
    }

    /// <summary>
    /// 指定した日の曜日に対応する表示用の文字列を返す
    /// </summary>
    public string DayShortNameOf(int day) {
        Weekday week = this.GetDay(day).GetWeekday();
        return CalendarMonth.WeekdayShortName(week);
    }

    /// <summary>
    /// 曜日を表す列挙体を受け取って表示用の文字列に変換する。
    /// </summary>
    /// <param name="week">曜日列挙体</param>
    /// <returns>表示用の文字列</returns>
    public static string WeekdayNarrowName(Weekday week) {
        String rtn = String.Empty;
        // Same pattern again with a third set of entries. LoadMonth stores this result on each
        // DayInfo as weekdayNarrowName.
        switch (week) {
            case Weekday.Sun:
                rtn = StringTable.cdr(-1902559379);
                break;
            case Weekday.Mon:
                rtn = StringTable.cdr(-1902559400);
                break;
            case Weekday.Tue:
                rtn = StringTable.cdr(-1902559413);
                break;
            case Weekday.Wed:
                rtn = StringTable.cdr(-1902559419);
                break;
            case Weekday.Thu:
                rtn = StringTable.cdr(-1902559307);
                break;
            case Weekday.Fri:
                rtn = StringTable.cdr(-1902559322);
                break;
            case Weekday.Sat:
                rtn = StringTable.cdr(-1902559343);
                break;
        }

        return rtn;
    }

    /// <summary>
    /// 指定した日の曜日に対応する表示用の文字列を返す
    /// </summary>
    public string DayNarrowNameOf(int day) {
        Weekday week = this.GetDay(day).GetWeekday();
        return CalendarMonth.WeekdayNarrowName(week);
    }

    /// <summary>
    /// 曜日を表す列挙体を受け取って表示用の文字列に変換する。
    /// </summary>
    /// <param name="week">曜日列挙体</param>
    /// <returns>表示用の文字列</returns>
    public static string WeekdayDisplayName(Weekday week) {
        String rtn = String.Empty;
        // A fourth set of entries. LoadMonth does not store it on DayInfo; callers reach it
        // directly or through DayDisplayNameOf.
        switch (week) {
            case Weekday.Sun:
                rtn = StringTable.cdr(-1902559358);
                break;
            case Weekday.Mon:
                rtn = StringTable.cdr(-1902559240);
                break;
            case Weekday.Tue:
                rtn = StringTable.cdr(-1902559242);
                break;
            case Weekday.Wed:
                rtn = StringTable.cdr(-1902559252);
                break;
            case Weekday.Thu:
                rtn = StringTable.cdr(-1902559270);
                break;
            case Weekday.Fri:
                rtn = StringTable.cdr(-1902559280);
                break;
            case Weekday.Sat:
                rtn = StringTable.cdr(-1902559282);
                break;
        }

        return rtn;
    }

    /// <summary>
    /// 指定した日の曜日に対応する表示用の文字列を返す
    /// </summary>
    public string DayDisplayNameOf(int day) {
        Weekday week = this.GetDay(day).GetWeekday();
        return CalendarMonth.WeekdayDisplayName(week);
    }

    /// <summary>
    /// 春分の日判定
    /// </summary>
    /// <param name="day">判定対象日</param>
    /// <returns>true:春分の日,false:それ以外</returns>
    public static bool IsVernalEquinox(DateTime day) {
        // Only the year selects the table entry. The final check uses DateTime equality, so true
        // needs the argument to be exactly that March day at midnight.
        int year = day.Year;
        int month = 3;
        // -1 marks "no table entry". Building a DateTime with day -1 throws, and the catch turns
        // that into false.
        int shunbundate = -1;

        if (year < 1900 && 2099 <= year) { return false; }

        // Years are grouped by remainder mod 4, and within each group the bands step by four with
        // no gaps, so every year from 1900 to 2099 gets a day. Example: 2024 has remainder 0 and
        // falls in 1960 to 2088, giving March 20. 2023 has remainder 3 and falls in 1927 to 2055,
        // giving March 21.
        switch ((year % 4)) {
            case 0:
                if (1900 <= year && year <= 1956) {
                    shunbundate = 21;
                }
                else if (1960 <= year && year <= 2088) {
                    shunbundate = 20;
                }
                else if (2092 <= year && year <= 2096) {
                    shunbundate = 19;
                }
                break;

            case 1:
                if (1901 <= year && year <= 1989) {
                    shunbundate = 21;
                }
                else if (1993 <= year && year <= 2097) {
                    shunbundate = 20;
                }
                break;

            case 2:
                if (1902 <= year && year <= 2022) {
                    shunbundate = 21;
                }
                else if (2026 <= year && year <= 2098) {
                    shunbundate = 20;
                }
                break;

            case 3:
                if (1903 <= year && year <= 1923) {
                    shunbundate = 22;
                }
                else if (1927 <= year && year <= 2055) {
                    shunbundate = 21;
                }
                else if (2059 <= year && year <= 2099) {
                    shunbundate = 20;
                }
                break;
        }

        try {
            // For years outside 1900 to 2099 the day is still -1, so this constructor throws
            // ArgumentOutOfRangeException, and the catch reports false.
            DateTime date = new DateTime(year, month, shunbundate);
            if (date == day) {
                return true;
            }
        }
        catch {
            return false;
        }
        return false;
    }

    /// <summary>
    /// 秋分の日判定
    /// </summary>
    /// <param name="day">判定対象日</param>
    /// <returns>true:秋分の日,false:それ以外</returns>
    public static bool IsAutumnalEquinox(DateTime day) {
        // Only the year selects the table entry. A time of day on the argument makes the equality
        // check below fail.
        int year = day.Year;
        int month = 9;
        int shuubundate = -1;

        if (year < 1900 && 2099 <= year) { return false; }

        // Same grouping by year mod 4 with gapless four-year bands. Example: 2024 has remainder 0
        // and lies in 2012 to 2096, giving September 22. 2025 has remainder 1 and lies in 1921 to
        // 2041, giving September 23.
        switch ((year % 4)) {
            case 0:
                if (1900 <= year && year <= 2008) {
                    shuubundate = 23;
                }
                else if (2012 <= year && year <= 2096) {
                    shuubundate = 22;
                }
                break;

            case 1:
                if (1901 <= year && year <= 1917) {
                    shuubundate = 24;
                }
                else if (1921 <= year && year <= 2041) {
                    shuubundate = 23;
                }
                else if (2045 <= year && year <= 2097) {
                    shuubundate = 22;
                }
                break;

            case 2:
                if (1902 <= year && year <= 1946) {
                    shuubundate = 24;
                }
                else if (1950 <= year && year <= 2074) {
                    shuubundate = 23;
                }
                else if (2078 <= year && year <= 2098) {
                    shuubundate = 22;
                }
                break;

            case 3:
                if (1903 <= year && year <= 1979) {
                    shuubundate = 24;
                }
                else if (1983 <= year && year <= 2099) {
                    shuubundate = 23;
                }
                break;
        }

        try {
            // A day still at -1 for years outside 1900 to 2099 makes this constructor throw, and
            // the catch returns false.
            DateTime date = new DateTime(year, month, shuubundate);
            if (date == day) {
                return true;
            }
        }
        catch {
            return false;
        }
        return false;
    }

}
