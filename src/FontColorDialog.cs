using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// 印刷に使うフォントと文字色を選ぶダイアログ
/// </summary>
internal sealed class FontColorDialog : FontDialog
{
    internal Font GetFont()
    {
        return this.Font;
    }

    internal void SetFont(Font value)
    {
        this.Font = value;
    }

    internal Color GetColor()
    {
        return this.Color;
    }

    /// <summary>
    /// 文字色を設定し、色の選択も表示する
    /// </summary>
    internal void SetColor(Color value)
    {
        // Without ShowColor the dialog offers no color choice, so the set color could not be
        // changed.
        this.ShowColor = true;
        this.Color = value;
    }
}
