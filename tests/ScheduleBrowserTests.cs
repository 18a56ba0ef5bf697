/*
 * Tests the schedule browser inside frmSales: adding, editing, renaming, deleting and reordering
 * datasets through the tree's menu and keys, the list, labels and chart shown for the selected
 * dataset, and copying, saving and printing that list, then the static table builder, the numeric
 * box and the dialog's checks. The helpers reach the browser's private controls by field name
 * through Modal, and dialogs are answered by Modal.Run steps in the order they open. The remaining
 * chance after n tries is (1 - 1/rate)^n, so for rate 100 try 68 leaves 50.49% and try 69 leaves
 * 49.98%.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The schedule browser as frmSales places it: jobs from the tree's and the list's
/// menus, then the rules they rest on. Chances for rate 100: under 50% from try 69 (49.983703%),
/// 36.603234% left at try 100, under 10% from try 230; 332 of 400 tries are under 50%.
/// </summary>
public class ScheduleBrowserTests
{
    /// <summary>
    /// Reads a browser field by name; a renamed field shows up as MissingFieldException.
    /// </summary>
    private static T F<T>(frmSales main, string field) { return Modal.Field<T>(Modal.Browser(main), field); }

    private static void Click(frmSales main, string item) { F<ToolStripMenuItem>(main, item).PerformClick(); }

    private static ListView List(frmSales main) { return F<ListView>(main, "_DataListView"); }

    private static string[] Texts(ListViewItem item)
    {
        List<string> texts = new List<string>();
        foreach (ListViewItem.ListViewSubItem sub in item.SubItems) texts.Add(sub.Text);
        return texts.ToArray();
    }

    private static DataRow Row(TreeNode node) { return (DataRow)node.Tag; }

    // rate, target, highlight, pin
    private static string Values(TreeNode node) { return string.Join(" ", Array.ConvertAll(Row(node).ItemArray, Convert.ToString), 3, 4); }

    [Fact]
    public void AddRefusesAnEmptyNameThenSelectsTheNewNode()
    {
        using (frmSales main = Modal.Main())
        {
            List<string> warnings = new List<string>();
            bool nameFocused = false;
            // OK on the empty dialog brings a warning, after which the dialog is shown again with
            // focus on the name box.
            Modal.Run(() => Click(main, "_CMN_ADD"),
                Modal.On<NumericInputForm>(Modal.Ok),
                Modal.Box(DialogResult.OK, warnings),
                Modal.On<NumericInputForm>(f =>
                {
                    nameFocused = f.ActiveControl == Modal.Field<TextBox>(f, "tbxName");
                    Modal.Fill(f, "A", 100, 50, true, false);
                    Modal.Ok(f);
                }));
            Assert.Equal(new[] { StringTable.cdr(-1902544821) }, warnings);
            Assert.True(nameFocused);
            TreeNode node = Modal.Tree(main).SelectedNode;
            // The new node is selected, shows the table icon as it has no pin, and its rate keeps
            // two decimal places.
            Assert.Equal("A 100.00 50 True False data_table_img.ico", node.Text + " " + Values(node) + " " + node.ImageKey);
            Assert.Equal("A", F<Label>(main, "_TitleNameLabel").Text);
        }
    }

    [Fact]
    public void SelectingADatasetShowsItsHeaderListBoxesAndChart()
    {
        using (frmSales main = Modal.Main())
        {
            Modal.Add(main, "A", 100, 100, true, false);
            Modal.Add(main, "B", 100, 100, false, false);
            foreach (bool highlight in new[] { true, false })
            {
                // A is highlighted and B is not; both have rate 100 and target 100, so only the
                // colours and the target text differ.
                Modal.Tree(main).SelectedNode = Modal.Tree(main).Nodes[highlight ? 0 : 1];
                Assert.Equal((highlight ? "A" : "B") + "|T = 100|100回", F<Label>(main, "_TitleNameLabel").Text + "|" + F<Label>(main, "_TitleRateLabel").Text + "|" + F<Label>(main, "_TitleCountLabel").Text);
                ListView list = List(main);
                // The list starts at try 69, the first under 50%, and ends at 400: 400 - 68 = 332
                // rows.
                Assert.Equal(332, list.Items.Count);
                Assert.Equal(new[] { "", "69回", "50.016297%", "49.983703%" }, Texts(list.Items[0]));
                Assert.Equal("400回", list.Items[331].SubItems[1].Text);
                // the mark on try 100, the 32nd row; the rows after it coloured, none before
                for (int i = 0; i < list.Items.Count; i++)
                {
                    ListViewItem item = list.Items[i];
                    // Try 100 is the 32nd row counting from try 69, so index 31 carries the mark;
                    // every other row holds one space and no image.
                    Assert.Equal(i == 31 ? "50%=> mark_img.ico" : " ", item.Text + " " + item.ImageKey);
                    // Rows after the marked one take red for a highlighted dataset and blue
                    // otherwise; rows up to the mark keep the list's colour.
                    Assert.Equal(i <= 31 ? list.ForeColor : highlight ? Color.Red : Color.Blue, item.ForeColor);
                }
                // The remaining chance at the target, 0.99^100 = 36.603234%, is shown only for a
                // highlighted dataset.
                Assert.Equal(highlight ? "36.603234" : "", F<TextBox>(main, "_TargetRemainTextBox").Text);
                // The half and tenth boxes give the first tries under 50% and under 10%.
                Assert.Equal("69 230", F<TextBox>(main, "_HalfCountTextBox").Text + " " + F<TextBox>(main, "_TenthCountTextBox").Text);
                DataTable chart = (DataTable)F<System.Windows.Forms.DataVisualization.Charting.Chart>(main, "_PlotChart").DataSource;
                // The chart's source has the same 332 rows as the list, with the same try texts.
                Assert.Equal("332 69回 400回", chart.Rows.Count + " " + chart.Rows[0]["count_text"] + " " + chart.Rows[331]["count_text"]);
            }
        }
    }

    [Fact]
    public void EditShowsTheValuesAndSavesTheChangesEnterCancelKeepsThem()
    {
        using (frmSales main = Modal.Main())
        {
            Modal.Add(main, "A", 100, 50, true, false);
            TreeView tree = Modal.Tree(main);
            string shown = null;
            // Enter on the tree opens the edit dialog; Cancel there must leave the dataset as it
            // was.
            Modal.Run(() => Modal.Call(tree, typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.Return)),
                Modal.On<NumericInputForm>(f => { Modal.Fill(f, "X", 7, 7, false, true); Modal.Field<Button>(f, "btnCancel").PerformClick(); }));
            Modal.Run(() => Click(main, "_CMN_MODIFY"),
                Modal.On<NumericInputForm>(f =>
                {
                    shown = f.Name() + " " + f.FirstValue() + " " + f.SecondValue() + " " + f.SecondChecked() + " " + f.FirstChecked();
                    Modal.Fill(f, "B", 4, 3, false, true);
                    Modal.Ok(f);
                }));
            // The next edit dialog still shows the stored values, so the cancelled changes were
            // dropped.
            Assert.Equal("A 100.00 50 True False", shown);
            TreeNode node = tree.Nodes[0];
            // The pin switches both image keys to the pin icon.
            Assert.Equal("B 4.00 3 False True pin_img.ico pin_img.ico", node.Text + " " + Values(node) + " " + node.ImageKey + " " + node.SelectedImageKey);
            // The title labels follow the edit, with rate 4.00 shown as T = 4.
            Assert.Equal("B T = 4 3回", F<Label>(main, "_TitleNameLabel").Text + " " + F<Label>(main, "_TitleRateLabel").Text + " " + F<Label>(main, "_TitleCountLabel").Text);
        }
    }

    [Fact]
    public void RenameTakesTheNewLabelAndRefusesAnEmptyOne()
    {
        using (frmSales main = Modal.Main())
        {
            Modal.Add(main, "A", 4, 2, true, false);
            TreeView tree = Modal.Tree(main);
            TreeNode node = tree.SelectedNode;
            NodeLabelEditEventArgs empty = new NodeLabelEditEventArgs(node, "");
            // OnAfterLabelEdit is called directly to stand for the end of an in-place edit.
            Modal.Call(tree, typeof(TreeView), "OnAfterLabelEdit", new NodeLabelEditEventArgs(node, "Renamed"));
            Modal.Call(tree, typeof(TreeView), "OnAfterLabelEdit", empty);
            // An empty label sets CancelEdit, so the earlier rename stays.
            Assert.True(empty.CancelEdit);
            // The new name reaches the node, its data row and the title label.
            Assert.Equal("Renamed Renamed Renamed", node.Text + " " + Row(node)[ColumnNames.dataset_name] + " " + F<Label>(main, "_TitleNameLabel").Text);
        }
    }

    [Fact]
    public void DeleteAsksFirstAndCancelKeepsTheDataset()
    {
        using (frmSales main = Modal.Main())
        {
            Modal.Add(main, "A", 4, 2, true, false);
            Modal.Add(main, "B", 4, 2, true, false);
            TreeView tree = Modal.Tree(main);
            tree.SelectedNode = tree.Nodes[0];
            List<string> questions = new List<string>();
            // Cancelling the question keeps both nodes and both table rows.
            Modal.Run(() => Click(main, "_CMN_Delete"), Modal.Box(DialogResult.Cancel, questions));
            DataTable dt = Modal.Browser(main).GetSourceTable();
            Assert.Equal("AB 2", tree.Nodes[0].Text + tree.Nodes[1].Text + " " + dt.Rows.Count);
            // The Delete key asks the same question; OK removes A from the tree and from the
            // source table.
            Modal.Run(() => Modal.Call(tree, typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.Delete)), Modal.Box(DialogResult.OK, questions));
            Assert.All(questions, q => Assert.Contains("A", q));
            Assert.Equal(2, questions.Count);
            Assert.Equal("B 1 B 1", tree.Nodes[0].Text + " " + tree.Nodes.Count + " " + dt.Rows[0][ColumnNames.dataset_name] + " " + dt.Rows.Count);

            // The last one deleted: nothing of it stays on show.
            Modal.Run(() => Click(main, "_CMN_Delete"), Modal.Box(DialogResult.OK, questions));
            // After the last dataset goes, the tree and the list are empty and the title label is
            // cleared.
            Assert.Equal("0 0 ", tree.Nodes.Count + " " + List(main).Items.Count + " " + F<Label>(main, "_TitleNameLabel").Text);
        }
    }

    [Fact]
    public void MoveUpAndDownChangeTheTreeOrderThatRenumberWritesBack()
    {
        using (frmSales main = Modal.Main())
        {
            // Each add selects the new node, so C is selected afterwards.
            foreach (string name in new[] { "A", "B", "C" }) Modal.Add(main, name, 4, 2, true, false);
            TreeView tree = Modal.Tree(main);
            Click(main, "_CMN_MoveUp");                                  // C over B
            tree.SelectedNode = tree.Nodes[0];
            Click(main, "_CMN_MoveDown");                                // A under C
            Click(main, "_CMN_MoveDown");                                // A under B
            Click(main, "_CMN_MoveDown");                                // at the end: stays
            string order = "";
            foreach (TreeNode node in tree.Nodes) order += node.Text;
            Assert.Equal("CBA A", order + " " + tree.SelectedNode.Text);
            // Renumbering writes each node's position into its row's display_index, so the table
            // follows the tree order.
            Modal.Browser(main).RenumberNodes();
            foreach (TreeNode node in tree.Nodes) Assert.Equal(node.Index, Row(node)[ColumnNames.display_index]);
        }
    }

    // rate 4, target 2: tries 3..400 are listed, try 3 (42.1875% left) is marked
    private const string Head = "目安\t回数\t出現率\t残り確率\r\n50%=>\t3回\t57.8125%\t42.1875%\r\n\t4回\t68.359375%\t31.640625%\r\n";

    [Fact]
    public void CopyPutsTheListWithItsHeaderOnTheClipboard()
    {
        using (frmSales main = Modal.Main())
        {
            Modal.Add(main, "A", 4, 2, true, false);
            Clipboard.SetText("before");
            List<string> info = new List<string>();
            // Copying ends with exactly one information box.
            Modal.Run(() => Click(main, "_CMN_ListCopy"), Modal.Box(DialogResult.OK, info));
            string text = Clipboard.GetText();
            Assert.StartsWith(Head, text);
            // One header line and 398 rows for tries 3 to 400.
            Assert.Equal(1 + 398, text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Single(info);
        }
    }

    [Fact]
    public void SaveAsWritesTheListInShiftJis()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
        try
        {
            using (frmSales main = Modal.Main())
            {
                Modal.Add(main, "A", 4, 2, true, false);
                Modal.Run(() => Click(main, "_CMN_ListSaveAs"), Modal.SaveAs(path));
            }
            byte[] bytes = File.ReadAllBytes(path);
            Encoding sjis = Encoding.GetEncoding(932);
            // The file starts with the header and the first two rows encoded in code page 932.
            Assert.Equal(sjis.GetBytes(Head), new List<byte>(bytes).GetRange(0, sjis.GetByteCount(Head)));
            Assert.Equal(1 + 398, sjis.GetString(bytes).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void PrintPreviewsTheListWithTheNameAsHeadingAndTheRowColoursWithAChosenFont()
    {
        using (frmSales main = Modal.Main())
        {
            Modal.Add(main, "A", 4, 2, true, false);
            string summary = null;
            DataTable data = null;
            Color[,] colors = null;
            Modal.Run(() => Click(main, "_CMN_ListPrint"), Modal.Closing<PrintPreviewForm>(p =>
            {
                summary = Modal.Field<string>(p, "_summary");
                data = Modal.Field<DataTable>(p, "_data_source");
                colors = Modal.Field<Color[,]>(p, "_cell_colors");
            }));
            // The summary is the dataset's name, the data holds the 398 listed tries starting at
            // try 3, and the first column is the mark column.
            Assert.Equal("A 398 3回 目安", summary + " " + data.Rows.Count + " " + data.Rows[0][1] + " " + data.Columns[0].ColumnName);
            // 399 colour rows: row 0 for the header, with no colour, and one for each listed try.
            Assert.Equal(399, colors.GetLength(0));
            Assert.Equal(Color.Empty, colors[0, 1]);
            // Try 3 carries the mark and is not red, while try 4, after it, is.
            Assert.NotEqual(Color.Red, colors[1, 1]);
            Assert.Equal(Color.Red, colors[2, 1]);
            List<string> seen = new List<string>();
            // Changing the font asks for a font and colour, then previews with them.
            Modal.Run(() => Click(main, "_CMN_ListFontChange"), Modal.FontAndColour(20f, Color.Green), Modal.PreviewFont(seen));
            Assert.Equal(new[] { "20 Green" }, seen);
        }
    }

    // ---- the rules ----

    [Fact]
    public void BuildScheduleTableGivesTheRemainingChanceAndThePeriodFlags()
    {
        // Rate 4, target 2, three tries: 0.75, 0.5625 and 0.421875 remain, and only try 2, the
        // target, has period_flag 1.
        DataTable t = ScheduleBrowser.BuildScheduleTable(4, 2, 3);
        Assert.Equal(3, t.Rows.Count);
        string[] expected = { "1回 75 25% 75% 0", "2回 56.25 43.75% 56.25% 1", "3回 42.1875 57.8125% 42.1875% 0" };
        for (int i = 0; i < 3; i++)
        {
            DataRow r = t.Rows[i];
            Assert.Equal(expected[i], r["count_text"] + " " + ((decimal)r["remain_rate"]).ToString("0.######") + " " + r["hit_text"] + " " + r[ColumnNames.remain_text] + " " + r["period_flag"]);
        }
        // Far past the odds the texts stop short of certainty.
        DataRow last = ScheduleBrowser.BuildScheduleTable(4, 1, 100).Rows[99];
        // 0.75^100 is about 3.2e-13, yet the texts stop at 99.999999% and 0.000001%.
        Assert.Equal("99.999999% 0.000001%", last["hit_text"] + " " + last[ColumnNames.remain_text]);
    }

    [Fact]
    public void NumericBoxValueAndItsRangeOnLeave()
    {
        using (NumericInputForm f = new NumericInputForm())
        {
            // rate: 2 places, 1.01..999.99, shown with its places, may stay empty; target: 0..999
            NumericBox rate = Modal.Field<NumericBox>(f, "txtFirstValue"), target = Modal.Field<NumericBox>(f, "txtSecondValue");
            // Gives the value read before leaving and the text after it, so the rounding and
            // limits applied on leave show up.
            Func<NumericBox, string, string> leave = (box, text) =>
            {
                box.Text = text;
                decimal? before = box.GetValue();
                Modal.Call(box, typeof(NumericBox), "OnLeave", EventArgs.Empty);
                return (before.HasValue ? before.ToString() : "null") + ">" + box.Text;
            };
            // Rate: empty stays empty, 7 gains two places, 5000 is capped at 999.99, 0.5 is raised
            // to 1.01 and 12.346 rounds to 12.35; target: 12.6 rounds to 13 with no places.
            Assert.Equal(new[] { "null>", "7>7.00", "5000>999.99", "0.5>1.01", "12.346>12.35", "7>7", "12.6>13" },
                new[] { leave(rate, ""), leave(rate, "7"), leave(rate, "5000"), leave(rate, "0.5"), leave(rate, "12.346"),
                        leave(target, "7"), leave(target, "12.6") });
        }
    }

    [Fact]
    public void TheDialogChecksTheNameThenTheRateThenTheTarget()
    {
        using (NumericInputForm dialog = new NumericInputForm())
        {
            List<string> warnings = new List<string>();
            List<string> focus = new List<string>();
            DialogResult result = DialogResult.None;
            // The first OK goes with a blank-space name and no values; each refused OK brings one
            // warning and shows the dialog again, where the focused control's name is recorded
            // before the next value is filled.
            Modal.Run(() => result = dialog.ShowDialog(),
                Modal.On<NumericInputForm>(f => { Modal.Fill(f, " ", null, null, false, false); Modal.Ok(f); }),
                Modal.Box(DialogResult.OK, warnings),
                Modal.On<NumericInputForm>(f => { focus.Add(f.ActiveControl.Name); f.FirstValue(100); Modal.Ok(f); }),
                Modal.Box(DialogResult.OK, warnings),
                Modal.On<NumericInputForm>(f => { focus.Add(f.ActiveControl.Name); f.SecondValue(50); Modal.Ok(f); }));
            // Two warnings come before OK is accepted, in the order the dialog checks them.
            Assert.Equal(new[] { StringTable.cdr(-1902544726), StringTable.cdr(-1902544761) }, warnings);
            Assert.Equal(new[] { StringTable.cdr(-1902544096), StringTable.cdr(-1902544001) }, focus);
            // Once rate and target hold values, the dialog closes with OK.
            Assert.Equal(DialogResult.OK, result);
        }
    }
}
