using System;
using System.Windows.Forms;

/// <summary>
/// チェックボックス付きの一覧。列幅を内容に合わせ、全項目のチェックを切り替えられる。
/// </summary>
internal sealed class CheckableListView : ListView
{
    // 先頭列が保つ幅
    private int m_checkColumnWidth;

    /// <summary>
    /// 一覧の描画を止めない。Mono の ListView は更新中に列を追加すると、更新中に追加した項目の
    /// 位置を持たないまま並べ直して例外になるため、項目は追加の度に並べる。
    /// </summary>
    internal new void BeginUpdate()
    {
    }

    /// <summary>
    /// Sets a lower bound for the first column only, applied by Set_AutoColumnWidth. The default 0
    /// sets no bound.
    /// </summary>
    internal void Set_CheckColumnWidth(int value)
    {
        m_checkColumnWidth = value;
    }

    /// <summary>
    /// 項目を追加する
    /// </summary>
    /// <param name="check">チェック状態</param>
    /// <param name="texts">各列の文字列</param>
    /// <returns>追加した項目</returns>
    internal ListViewItem ListViewItem_Add(bool check, string[] texts)
    {
        ListViewItem item = new ListViewItem(texts);
        item.Checked = check;
        return this.Items.Add(item);
    }

    /// <summary>
    /// 各列の幅を見出しと内容に合わせる。先頭列はチェック列の幅より狭くしない。
    /// </summary>
    internal void Set_AutoColumnWidth()
    {
        for (int c = 0; c < this.Columns.Count; c++)
        {
            // Widths are measured once with the list's font, so call this again after the texts or
            // the font change.
            int width = TextRenderer.MeasureText(this.Columns[c].Text, this.Font).Width;
            foreach (ListViewItem item in this.Items)
            {
                if (c < item.SubItems.Count)
                {
                    width = Math.Max(width, TextRenderer.MeasureText(item.SubItems[c].Text, this.Font).Width);
                }
            }
            // Each column gets 12 pixels of padding. For the first column with text 100 wide,
            // check boxes and 16-pixel images: 100 + 12 + 18 + 18 = 148.
            width += 12;
            if (c == 0)
            {
                // チェックボックスとアイコンの分
                if (this.CheckBoxes)
                {
                    width += 18;
                }
                if (this.SmallImageList != null)
                {
                    width += this.SmallImageList.ImageSize.Width + 2;
                }
                width = Math.Max(width, m_checkColumnWidth);
            }
            this.Columns[c].Width = width;
        }
    }

    /// <summary>
    /// 全項目のチェックを設定する
    /// </summary>
    internal void selectAll(bool check)
    {
        foreach (ListViewItem item in this.Items)
        {
            // Each change raises the list's ItemCheck and ItemChecked events for that item.
            item.Checked = check;
        }
    }
}
