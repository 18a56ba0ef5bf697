/*
 * Tests the list window that frmSales opens from its toolbar: rows built from the datasets in tree
 * order, refresh, select all and none, and copy, save, print and page setup acting on the checked
 * rows. Each test builds a main window through Modal, opens the list with the toolList button and
 * reaches the form's controls by field name. Dialogs opened by the menu items are answered by
 * Modal.Run steps in order, so an unexpected or missing dialog fails the test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The list window as frmSales opens it from its toolbar (period 10, 400 steps: 40 step columns
/// after name, rate and target). Remaining chance at try 10: 90.438208% for rate 100,
/// 5.631351% for rate 4.
/// </summary>
public class ListExportFormTests
{
    /// <summary>
    /// Header of the first copied line: three fixed titles, then each step column's try count
    /// followed by a space, all tab-separated.
    /// </summary>
    private const string Header = "PIECE/LIGHT\tTOTAL PIECES\tTOTAL MINUTES\t10 \t20 \t30 \t";

    /// <summary>The main window with A (rate 100, target 50, highlight) and 乙 (rate 4, target 25), 乙 moved up.</summary>
    private static frmSales MainWithTwo()
    {
        frmSales main = Modal.Main();
        Modal.Add(main, "A", 100, 50, true, false);
        Modal.Add(main, "乙", 4, 25, false, false);
        // 乙 is selected after being added, so MoveUp puts it above A and it becomes the first list
        // row.
        Modal.Field<ToolStripMenuItem>(Modal.Browser(main), "_CMN_MoveUp").PerformClick();
        return main;
    }

    private static ListExportForm Open(frmSales main)
    {
        Modal.Field<ToolStripButton>(main, "toolList").PerformClick();
        // The form is read from the main window's field, so the test holds the instance that the
        // button showed.
        return Modal.Field<ListExportForm>(main, "listForm");
    }

    private static ListView List(ListExportForm form) { return Modal.Field<ListView>(form, "listView"); }

    private static string Cells(ListViewItem item, params int[] columns) { return string.Join("|", Array.ConvertAll(columns, c => item.SubItems[c].Text)); }

    private static void Click(ListExportForm form, string item) { Modal.Field<ToolStripMenuItem>(form, item).PerformClick(); }

    // per step column: R red, B blue, . plain
    private static string Colours(Func<int, Color> color, int columns)
    {
        string s = "";
        // Starts at column 3 to skip name, rate and target; only red and blue are told apart, any
        // other colour counts as plain.
        for (int c = 3; c < columns; c++) s += color(c) == Color.Red ? "R" : color(c) == Color.Blue ? "B" : ".";
        return s;
    }

    /// <summary>
    /// Blue25 leaves tries 10 and 20 plain and marks 30 to 400 blue, the tries past target 25;
    /// Red50 leaves 10 to 50 plain and marks 60 onward red, since try 50 equals the target and is
    /// not past it.
    /// </summary>
    private static readonly string Blue25 = "..".PadRight(40, 'B'), Red50 = ".....".PadRight(40, 'R');

    [Fact]
    public void ListShowsTheDatasetsInTreeOrderWithAColumnPerPeriodColouredPastTheTarget()
    {
        using (frmSales main = MainWithTwo())
        using (ListExportForm form = Open(main))
        {
            ListView list = List(form);
            Assert.Equal(43, list.Columns.Count);
            // Each step column's Tag is its try count: column 3 holds 10, column 42 holds (42 - 2)
            // * 10 = 400.
            for (int c = 3; c < 43; c++) Assert.Equal((c - 2) * 10, list.Columns[c].Tag);
            Assert.Equal(2, list.Items.Count);
            ListViewItem first = list.Items[0], second = list.Items[1];
            // At rate 4, try 10 leaves 0.75^10 = 5.631351% and try 20 leaves 0.317121%; rate and
            // target texts carry a leading or trailing space.
            Assert.Equal("乙| 4|25 |5.631351%|0.317121%", Cells(first, 0, 1, 2, 3, 4));
            // At rate 100, try 10 leaves 0.99^10 = 90.438208% and column 42, try 400, leaves
            // 0.99^400 = 1.795055%.
            Assert.Equal("A| 100|50 |90.438208%|1.795055%", Cells(second, 0, 1, 2, 3, 42));
            // 乙 is not highlighted, so its cells past the target are blue, while A's highlight
            // turns them red.
            Assert.Equal(Blue25, Colours(c => first.SubItems[c].ForeColor, 43));
            Assert.Equal(Red50, Colours(c => second.SubItems[c].ForeColor, 43));
        }
    }

    [Fact]
    public void RefreshShowsDatasetsAddedSince()
    {
        using (frmSales main = Modal.Main())
        {
            Modal.Add(main, "A", 4, 2, true, false);
            using (ListExportForm form = Open(main))
            {
                Modal.Add(main, "B", 4, 2, true, false);
                // The list is filled when opened and does not follow later additions until Refresh
                // is clicked.
                Assert.Single(List(form).Items);
                Click(form, "cMenu_Refresh");
                Assert.Equal("A B", List(form).Items[0].Text + " " + List(form).Items[1].Text);
            }
        }
    }

    [Fact]
    public void SelectAllAndSelectNoneCheckAndUncheckEveryRow()
    {
        using (frmSales main = MainWithTwo())
        using (ListExportForm form = Open(main))
        {
            ListView list = List(form);
            // One row is checked beforehand to show that select all sets every row rather than
            // toggling them.
            list.Items[0].Checked = true;
            Click(form, "cMenu_SelectAll");
            Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.True(i.Checked));
            Click(form, "cMenu_SelectNone");
            Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.False(i.Checked));
        }
    }

    [Fact]
    public void CopySaveAndPrintTakeTheCheckedRows()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
        try
        {
            using (frmSales main = MainWithTwo())
            using (ListExportForm form = Open(main))
            {
                ListView list = List(form);
                list.Items[0].Checked = true;                            // 乙 only
                List<string> info = new List<string>();
                // Copying ends with a message box, answered OK here.
                Modal.Run(() => Click(form, "cMenu_Copy"), Modal.Box(DialogResult.OK, info));
                string text = Clipboard.GetText();
                // One header line and one data line: only the checked 乙 row is copied.
                string[] lines = text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, lines.Length);
                Assert.StartsWith(Header, lines[0]);
                Assert.StartsWith("乙\t 4\t25 \t5.631351%\t", lines[1]);

                Modal.Run(() => Click(form, "cMenu_Save"), Modal.SaveAs(path));
                // The saved file equals the clipboard text encoded in code page 932, byte for
                // byte.
                Assert.Equal(Encoding.GetEncoding(932).GetBytes(text), File.ReadAllBytes(path));

                list.Items[0].Checked = false;
                list.Items[1].Checked = true;                            // A only
                DataTable data = null;
                Color[,] colors = null;
                bool landscape = false;
                string summary = null;
                // The preview's fields are read, then it is closed so that the print click can
                // return.
                Modal.Run(() => Click(form, "cMenu_Print"), Modal.Closing<PrintPreviewForm>(p =>
                {
                    data = Modal.Field<DataTable>(p, "_data_source");
                    colors = Modal.Field<Color[,]>(p, "_cell_colors");
                    summary = Modal.Field<string>(p, "_summary");
                    landscape = Modal.Field<System.Drawing.Printing.PrintDocument>(p, "_Document").DefaultPageSettings.Landscape;
                }));
                // Only A is printed, and the page is set to landscape.
                Assert.Equal("1 A True", data.Rows.Count + " " + data.Rows[0][0] + " " + landscape);
                Assert.Equal(frmSales.TextLong, summary);
                // Colour row 1 holds A's cells, red from try 60 on as in the list.
                Assert.Equal(Red50, Colours(c => colors[1, c], 43));
            }
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void WithNoneCheckedTheyAskFirstAndCancelDoesNothing()
    {
        using (frmSales main = MainWithTwo())
        using (ListExportForm form = Open(main))
        {
            Clipboard.SetText("before");
            List<string> asked = new List<string>();
            // a copy message, a save dialog or a preview after Cancel would be an unhandled window
            foreach (string item in new[] { "cMenu_Copy", "cMenu_Save", "cMenu_Print" })
            {
                // Each command first asks a Yes/No/Cancel question, and the step also checks those
                // buttons.
                Modal.Run(() => Click(form, item), Modal.Box(DialogResult.Cancel, asked, MessageBoxButtons.YesNoCancel));
            }
            Assert.Equal("before", Clipboard.GetText());
            // Answering Yes copies every row, so the clipboard gets a header and two data lines,
            // followed by the usual OK message.
            Modal.Run(() => Click(form, "cMenu_Copy"), Modal.Box(DialogResult.Yes, asked, MessageBoxButtons.YesNoCancel), Modal.Box(DialogResult.OK, asked));
            Assert.Equal(3, Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
            // Three cancelled questions, one Yes question and one copy message.
            Assert.Equal(5, asked.Count);
        }
    }

    [Fact]
    public void PageSetupAsksForAFontAndColourThenPreviewsWithThem()
    {
        using (frmSales main = MainWithTwo())
        using (ListExportForm form = Open(main))
        {
            List(form).Items[0].Checked = true;
            List<string> seen = new List<string>();
            // The font dialog's size and colour reach the preview's font and text colour.
            Modal.Run(() => Click(form, "cMenu_PageSetup"), Modal.FontAndColour(20f, Color.Green), Modal.PreviewFont(seen));
            Assert.Equal(new[] { "20 Green" }, seen);
        }
    }

    [Fact]
    public void TheWindowHidesWhenClosedAndTheSameOneShowsAgain()
    {
        using (frmSales main = MainWithTwo())
        using (ListExportForm form = Open(main))
        {
            form.Close();
            // Close only hides the window; it is neither shown nor disposed afterwards.
            Assert.False(form.Visible || form.IsDisposed);
            // The toolbar button shows the same instance again.
            Assert.Same(form, Open(main));
            Assert.True(form.Visible);
        }
    }
}
