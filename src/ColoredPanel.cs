using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// 1ピクセルの枠線を指定した色で描くパネル
/// </summary>
internal sealed class ColoredPanel : Panel
{
    private Color m_borderColor = SystemColors.ControlDark;

    internal void Set_BorderColor(Color value)
    {
        m_borderColor = value;
        // Repaints so the new color shows at once.
        this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        using (Pen pen = new Pen(m_borderColor))
        {
            // Minus 1 because a one-pixel rectangle covers width + 1 pixels; otherwise the right
            // and bottom edges are clipped.
            e.Graphics.DrawRectangle(pen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
        }
    }
}
