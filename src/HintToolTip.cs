using System.Windows.Forms;

/// <summary>
/// 画面のヒントを表示するツールチップ
/// </summary>
internal sealed class HintToolTip : ToolTip
{
}
