using System;

/// <summary>
/// データセット表の列名
/// </summary>
internal static class ColumnNames
{
    // データのキー
    internal const string processing_id = "processing_id";

    // データ名
    internal const string dataset_name = "dataset_name";

    // 表示順
    internal const string display_index = "display_index";

    // 出現率の分母 (1/N の N)
    internal const string rate = "rate";

    // 目標回数
    internal const string target_count = "target_count";

    // 目標回数以降を赤で表示するかどうか
    internal const string highlight_flag = "highlight_flag";

    // 付箋の有無
    internal const string auxiliary_info_flag = "auxiliary_info_flag";

    // データを作ったコンピュータ
    internal const string Machine = "Machine";

    // このコンピュータの名前
    internal static readonly string cMachine = Environment.MachineName;

    // 一覧の各回数の列に表示する確率表の列 (残り確率の表示文字列)
    internal const string remain_text = "remain_text";
}
