using System.Drawing;

/// <summary>
/// 画面や印刷で使う既定値
/// </summary>
internal static class AppResources
{
    // 名前を付けて保存ダイアログのタイトル
    internal const string save_as_title = "名前を付けて保存";

    // 名前を付けて保存ダイアログのファイルの種類
    internal const string save_as_text_file_filter = "テキスト ファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";

    // 印刷の余白 (1/100 インチ)
    internal const int margin_of_printing = 50;

    // チェックリストファイルの名前と拡張子 (AppHelper.Get_ProgramFolder() の後に続く)
    internal const string check_list_file_name = "CheckList";
    /// <summary>
    /// The extension keeps its leading dot, so folder + name + extension gives CheckList.txt in the
    /// program folder.
    /// </summary>
    internal const string check_list_file_extension = ".txt";

    // チェックリストのテーブル名
    internal const string check_list_table_name = "CheckList";

    /// <summary>
    /// グラフの既定の色
    /// </summary>
    internal static class LayoutDefaults
    {
        internal static readonly Color chart_backcolor = Color.LightSteelBlue;
        internal static readonly Color chart_plotareacolor = Color.AliceBlue;
        internal static readonly Color chart_plotpointcolor = Color.RoyalBlue;
    }
}
