/*
 * Builds an in-memory table of datasets, hands it to a ScheduleBrowser that fills the window, and
 * adds a toolbar button that opens a list window on that same table. The constructor creates the
 * table first, lays out the controls, and then configures the browser with Period and
 * DefaultRowCount before passing it the table. Each button click renumbers the browser's nodes
 * before the list window is fed the table, the interval and the step count, so the list's order
 * matches the tree. The browser and the list window receive the same DataTable instance.
 */
using System;
using System.Data;
using System.Windows.Forms;

/// <summary>
/// メイン画面。データセットの表を作り、ScheduleBrowser で表示し、同じ表の一覧画面を開く。
/// </summary>
public class frmSales : StatusBarForm
{
    // 画面のタイトル (一覧画面も使う)
    internal static readonly string TextLong = MyProject.Application.Info.Title + " - 1/N の残り確率";

    // 一覧画面の回数の間隔
    internal const int Period = 10;

    private ToolStrip toolBar;
    private ToolStripButton toolList;
    private ScheduleBrowser browser;
    /// <summary>
    /// Null until the first click creates it; later clicks reuse it.
    /// </summary>
    private ListExportForm listForm;
    /// <summary>
    /// The one table given both to the browser and to the list window.
    /// </summary>
    private DataTable dt;

    public frmSales()
    {
        // Columns are keyed by the ColumnNames constants, so code that looks them up by those same
        // names finds them.
        dt = new DataTable("datasets");
        dt.Columns.Add(ColumnNames.processing_id, typeof(string));
        dt.Columns.Add(ColumnNames.dataset_name, typeof(string));
        dt.Columns.Add(ColumnNames.display_index, typeof(int));
        dt.Columns.Add(ColumnNames.rate, typeof(decimal));
        dt.Columns.Add(ColumnNames.target_count, typeof(decimal));
        dt.Columns.Add(ColumnNames.highlight_flag, typeof(bool));
        dt.Columns.Add(ColumnNames.auxiliary_info_flag, typeof(bool));
        // Rows created without a Machine value get ColumnNames.cMachine as their default.
        dt.Columns.Add(ColumnNames.Machine, typeof(string)).DefaultValue = ColumnNames.cMachine;

        this.toolBar = new ToolStrip();
        this.toolList = new ToolStripButton();
        this.browser = new ScheduleBrowser();
        // SuspendLayout batches the layout of the control setup below; ResumeLayout(false) skips
        // the pending pass and PerformLayout then runs it once.
        this.SuspendLayout();
        this.toolList.Name = "toolList";
        this.toolList.Text = "一覧表示(&L)";
        this.toolList.Click += toolList_Click;
        this.toolBar.Items.Add(this.toolList);
        this.toolBar.Name = "toolBar";
        this.toolBar.GripStyle = ToolStripGripStyle.Hidden;
        this.browser.Name = "browser";
        this.browser.Dock = DockStyle.Fill;
        this.Controls.Add(this.toolBar);
        this.Controls.Add(this.browser);
        // Docking follows reverse z-order, so bringing the Fill-docked browser to the front makes
        // it dock last and take only the space left under the top toolbar.
        this.browser.BringToFront();
        this.ClientSize = new System.Drawing.Size(900, 560);
        this.Name = "frmSales";
        this.Text = TextLong;
        this.ResumeLayout(false);
        this.PerformLayout();

        this.browser.SetPeriod(Period);
        this.browser.SetStepCount(ScheduleBrowser.DefaultRowCount);
        this.browser.SetSourceTable(dt);
    }

    /// <summary>
    /// Every click re-applies the table and settings, so the reused list window picks up the
    /// current data.
    /// </summary>
    private void toolList_Click(object sender, EventArgs e)
    {
        try
        {
            // 一覧がツリーの並び順になるよう表示順を書き戻す
            browser.RenumberNodes();
            if (listForm == null)
            {
                listForm = new ListExportForm();
                listForm.ClientSize = new System.Drawing.Size(720, 300);
            }
            listForm.SetDataTable(dt);
            listForm.SetInterval(Period);
            listForm.SetTotalSteps(ScheduleBrowser.DefaultRowCount);
            listForm.Show();
            // ReloadData runs after Show, and Activate raises the window if it was already open.
            listForm.ReloadData();
            listForm.Activate();
        }
        catch (Exception ex)
        {
            // Any failure while renumbering or preparing the list is shown in a message box owned
            // by this form and does not leave the click handler.
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
    }
}
