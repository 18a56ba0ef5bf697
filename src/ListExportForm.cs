/*
 * Shows one machine's rows from a supplied DataTable in a checkable list: a name column, a pieces
 * column, a minutes column and one column per step that is a multiple of the interval, filled from
 * a schedule built from each row's rate. Step cells beyond the row's target are coloured. The
 * toolbar and context menu run the same actions: copy or save as text, print preview, preview with
 * a chosen font and colour, reload, and check all or none. Callers set the table, interval and
 * total steps, then call ReloadData.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.IO;
using System.Text;
using System.Collections;
using Microsoft.VisualBasic;

/// <summary>
/// Lists rows for one machine, with one column per step of the interval. Checked rows can be
/// copied, saved as Shift-JIS text or print-previewed.
/// </summary>
public sealed class ListExportForm : HideOnCloseForm
{
    /// <summary>
    /// Source table; while it is null nothing is listed. It is read only when the list is rebuilt.
    /// </summary>
    private DataTable dt;
    private int interval;
    private int totalSteps;

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Check boxes decide which rows are exported; see missingSelections.
    /// </summary>
    private CheckableListView listView;

    private ToolStrip toolBar;
    private ToolStripSeparator toolSeparator1;
    private ToolStripButton toolCopy;
    private ToolStripButton toolSave;
    private ToolStripSeparator toolSeparator2;
    private ToolStripButton toolPrint;

    private ContextMenuStrip cMenu;
    private ToolStripMenuItem cMenu_Copy;
    private ToolStripMenuItem cMenu_Save;
    private ToolStripSeparator cMenu_Separator1;
    private ToolStripMenuItem cMenu_Print;
    private ToolStripMenuItem cMenu_PageSetup;

    private ImageList imageList;
    private ToolStripButton toolPageSetup;
    private ToolStripSeparator toolSeparator3;
    private ToolStripButton toolRefresh;
    private ToolStripSeparator cMenu_Separator2;
    private ToolStripMenuItem cMenu_Refresh;
    private ToolStripSeparator cMenu_Separator3;
    private ToolStripMenuItem cMenu_SelectAll;
    private ToolStripMenuItem cMenu_SelectNone;

    /// <summary>
    /// Handlers are wired here rather than in InitializeComponent, and each toolbar button and its
    /// context-menu item call the same private operation.
    /// </summary>
    public ListExportForm()
    {
        InitializeComponent();
        this.Text = frmSales.TextLong;
        this.ShowIcon = false;
        toolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
        cMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
        // Attaching the menu to the list lets a right click anywhere in it open the menu.
        listView.ContextMenuStrip = cMenu;
        listView.Dock = System.Windows.Forms.DockStyle.Fill;
        listView.CheckBoxes = true;
        cMenu_Copy.Click += cMenu_Copy_Click;
        cMenu_Save.Click += cMenu_Save_Click;
        cMenu_Print.Click += cMenu_Print_Click;
        cMenu_PageSetup.Click += cMenu_PageSetup_Click;
        cMenu_Refresh.Click += cMenu_Refresh_Click;
        cMenu_SelectAll.Click += cMenu_SelectAll_Click;
        cMenu_SelectNone.Click += cMenu_SelectNone_Click;
        toolCopy.Click += toolCopy_Click;
        toolSave.Click += toolSave_Click;
        toolPrint.Click += toolPrint_Click;
        toolPageSetup.Click += toolPageSetup_Click;
        toolRefresh.Click += toolRefresh_Click;
        this.Load += ListExportForm_Load;
    }

    /// <summary>
    /// Returns the field itself, so editing that table changes what the next ReloadData lists.
    /// </summary>
    internal DataTable GetDataTable()
    {
        return dt;
    }

    internal void SetDataTable(DataTable value)
    {
        dt = value;
    }

    /// <summary>
    /// The interval must be non-zero before ReloadData, and a change only shows after ReloadData.
    /// </summary>
    internal int GetInterval()
    {
        return interval;
    }

    internal void SetInterval(int value)
    {
        interval = value;
    }

    /// <summary>
    /// Total steps is the number of step positions scanned when the step columns are built.
    /// </summary>
    internal int GetTotalSteps()
    {
        return totalSteps;
    }

    /// <summary>
    /// Steps above this count never get a column, even if they are multiples of the interval.
    /// </summary>
    internal void SetTotalSteps(int value)
    {
        totalSteps = value;
    }

    /// <summary>
    /// Replaces the designer images with imageList entries looked up by key name; the DesignMode
    /// check skips this when the form is hosted in the designer. Page Setup uses the Font image and
    /// Select None the Sep image.
    /// </summary>
    private void ListExportForm_Load(object sender, System.EventArgs e)
    {
        if (this.DesignMode)
        {
            return;
        }
        try
        {

            toolCopy.Image = imageList.Images["Clipboard"];
            toolSave.Image = imageList.Images["Save"];
            toolPrint.Image = imageList.Images["Print"];
            toolPageSetup.Image = imageList.Images["Font"];
            toolRefresh.Image = imageList.Images["Refresh"];
            cMenu_Copy.Image = imageList.Images["Clipboard"];
            cMenu_Save.Image = imageList.Images["Save"];
            cMenu_Print.Image = imageList.Images["Print"];
            cMenu_PageSetup.Image = imageList.Images["Font"];
            cMenu_Refresh.Image = imageList.Images["Refresh"];
            cMenu_SelectAll.Image = imageList.Images["View"];
            cMenu_SelectNone.Image = imageList.Images["Sep"];
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
    }

    /// <summary>
    /// Every toolbar and menu handler follows this pattern: a wait cursor, the operation, any
    /// exception shown in a message box, and the cursor restored in finally even when the operation
    /// throws or returns early.
    /// </summary>
    private void toolCopy_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            clipboard();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void toolSave_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            savefile();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void toolPrint_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            preview();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void toolPageSetup_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            changeFont();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void toolRefresh_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            ReloadData();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Context-menu handlers mirror the toolbar ones one for one.
    /// </summary>
    private void cMenu_Copy_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            clipboard();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void cMenu_Save_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            savefile();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void cMenu_Print_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            preview();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void cMenu_PageSetup_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            changeFont();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void cMenu_Refresh_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            ReloadData();
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Checking or unchecking every row changes what missingSelections reports for the next export.
    /// </summary>
    private void cMenu_SelectAll_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            listView.selectAll(true);
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void cMenu_SelectNone_Click(object sender, System.EventArgs e)
    {
        try
        {
            Cursor = Cursors.WaitCursor;
            listView.selectAll(false);
        }
        catch (Exception ex)
        {
            AppHelper.Show_ExceptionMessageBox(this, ex);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Rebuilds every column and row from scratch between BeginUpdate and EndUpdate so the list
    /// repaints once. Hiding the progress bar and EndUpdate sit in finally, so a failure part-way
    /// through still leaves the list usable.
    /// </summary>
    private void makeList()
    {
        if (dt == null)
        {
            return;
        }
        try
        {
            listView.BeginUpdate();
            listView.Items.Clear();
            listView.Columns.Clear();
            // The three fixed columns take indexes 0 to 2; checkColorItems depends on the step
            // columns starting at index 3.
            listView.Columns.Add("PIECE/LIGHT");
            ColumnHeader colRate = listView.Columns.Add("TOTAL PIECES");
            ColumnHeader colTarget = listView.Columns.Add("TOTAL MINUTES");
            colRate.TextAlign = HorizontalAlignment.Right;
            colTarget.TextAlign = HorizontalAlignment.Right;
            int i, step, addColumn;
            ColumnHeader colStep;
            for (i = 0; i <= totalSteps - 1; i++)
            {
                step = i + 1;
                addColumn = 0;
                // A column is added only for steps that are multiples of interval. For
                // example, totalSteps 12 and interval 4 give columns 4, 8 and 12. An interval
                // of 0 throws DivideByZeroException.
                if ((step) % (interval) == 0)
                {
                    addColumn = 1;
                }
                if (1 == addColumn)
                {
                    // Header text is the step number followed by one space, for example "4 ".
                    colStep = listView.Columns.Add(step + Strings.Space(1));
                    colStep.TextAlign = HorizontalAlignment.Right;
                    // Tag holds the step number as an int. checkColorItems compares it with the
                    // row's target count.
                    colStep.Tag = step;
                }
            }
            // The filter compares the Machine column with ColumnNames.cMachine as a quoted string
            // literal.
            string filter = ColumnNames.Machine + " = '" + ColumnNames.cMachine + "'";
            string sort = ColumnNames.display_index;
            // Only rows for the current machine are listed, sorted by display order.
            DataRow[] rows = dt.Select(filter, sort);
            // The progress bar comes from StatusBarForm. Maximum equals the row count, so when no
            // rows match the loop does not run and the bar stays empty.
            GetProgressBar().Maximum = rows.Length;
            GetProgressBar().Value = 0;
            GetProgressBar().Visible = true;
            int r;
            for (r = 0; r <= rows.Length - 1; r++)
            {
                // The guard keeps Value from going past Maximum, which would throw.
                if (GetProgressBar().Value < GetProgressBar().Maximum)
                    GetProgressBar().Value += 1;
                DataRow row = rows[r];
                string name = Convert.ToString(row[ColumnNames.dataset_name]);
                decimal rate = 0m, target = 0m;
                string rateText = Convert.ToString(row[ColumnNames.rate]);
                string targetText = Convert.ToString(row[ColumnNames.target_count]);
                // A failed parse leaves 0 in rate or target, so an unparsable rate builds the
                // schedule from 0 instead of stopping the load.
                decimal.TryParse(rateText, out rate);
                decimal.TryParse(targetText, out target);
                // A schedule table is built for each row from its rate, the interval and
                // totalSteps. Its remain_text values, filtered and sorted by the two select texts,
                // fill the cells after the three fixed ones, from left to right.
                DataTable schedule = ScheduleBrowser.BuildScheduleTable(rate, interval, totalSteps);
                string scheduleFilter = ScheduleBrowser.scheduleSelectText(1);
                string scheduleSort = ScheduleBrowser.scheduleSelectText(0);
                DataRow[] scheduleRows = schedule.Select(scheduleFilter, scheduleSort);
                ArrayList subitems = new ArrayList();
                subitems.Add(name);
                // The padding spaces are stored in the cell text itself.
                subitems.Add(Strings.Space(1) + rate.ToString(ScheduleBrowser.RateFormat));
                subitems.Add((target.ToString(ScheduleBrowser.AmountFormat)) + Strings.Space(1));
                int c;
                DataRow scheduleRow;
                for (c = 0; c <= scheduleRows.Length - 1; c++)
                {
                    scheduleRow = scheduleRows[c];
                    subitems.Add(scheduleRow[ColumnNames.remain_text].ToString());
                }
                // Casting to string[] works because only strings were added.
                string[] texts = (string[])subitems.ToArray(typeof(string));
                ListViewItem item = listView.ListViewItem_Add(false, texts);
                // Tag keeps the source DataRow; checkColorItems reads the target and highlight
                // values from it.
                item.Tag = row;
            }
            // Colouring and width fitting run after every item exists and are still inside
            // BeginUpdate.
            checkColorItems();
            fitColumnWidths();
        }
        finally
        {
            GetProgressBar().Visible = false;
            listView.EndUpdate();
        }
    }

    /// <summary>
    /// From the first step column whose step number exceeds the row's target count, that column
    /// and every later one are coloured. Red means the highlight flag parses as true, and blue means
    /// otherwise. For example, target 25 with steps 10, 20, 30, 40 colours 30 and 40.
    /// </summary>
    private void checkColorItems()
    {
        // Indexes 0 to 2 are the fixed columns, so the scan starts at the first step column.
        int firstStepColumn = 3;
        int columnCount = listView.Columns.Count;
        int r;
        for (r = 0; r <= listView.Items.Count - 1; r++)
        {
            ListViewItem lvi = listView.Items[r];
            // Needed so that a sub-item's own ForeColor is used; otherwise the item's style
            // applies to every cell.
            lvi.UseItemStyleForSubItems = false;
            DataRow row = (DataRow)lvi.Tag;
            int target = 0;
            string targetText = row[ColumnNames.target_count].ToString();
            // A target that is not a whole-number string leaves 0, so every step column is
            // coloured.
            int.TryParse(targetText, out target);
            bool highlight = false;
            string highlightText = Convert.ToString(row[ColumnNames.highlight_flag]);
            // Only strings bool.TryParse accepts, such as "True" or "false", set highlight;
            // anything else, including DBNull converted to an empty string, leaves false.
            bool.TryParse(highlightText, out highlight);
            // Once set, pastTarget stays true for the rest of the row, so the header test is not
            // repeated.
            bool pastTarget = false;
            int c;
            for (c = firstStepColumn; c <= columnCount - 1; c++)
            {
                if (!pastTarget)
                {
                    ColumnHeader column = listView.Columns[c];
                    // Columns without a Tag are skipped; only step columns carry one.
                    if (column.Tag is object)
                    {
                        int count = Convert.ToInt32(column.Tag);
                        // The comparison is strict: with target 20 the step-20 column is not
                        // coloured, and colouring starts at the first step above 20.
                        if (target < count)
                            pastTarget = true;
                    }
                }
                if (pastTarget)
                {
                    if (highlight)
                    {
                        lvi.SubItems[c].ForeColor = Color.Red;
                    }
                    else
                    {
                        lvi.SubItems[c].ForeColor = Color.Blue;
                    }
                }
            }
        }
    }

    private void fitColumnWidths()
    {
        // The blank column exists only while Set_AutoColumnWidth runs. Removing it keeps the column
        // count used for export and preview to the real columns.
        var column = listView.Columns.Add(string.Empty);
        listView.Set_AutoColumnWidth();
        listView.Columns.Remove(column);
    }

    /// <summary>
    /// Returns false only when nothing is checked and the prompt is cancelled. With checked rows,
    /// all is true. With none checked and the prompt answered Yes or No, the result is true and all
    /// stays false. Callers pass all on to listViewToString, listViewToDataTable and changeFont.
    /// </summary>
    private bool missingSelections(out bool all)
    {
        all = false;
        if (listView.CheckedItems.Count == 0)
        {
            string msg = string.Empty;
            msg = msg + "No selection have been made.";
            msg = msg + "Do you wish to select all the lines?";
            if (DialogResult.Cancel == AppHelper.promptYesNoCancel(this, msg))
            {
                return false;
            }
        }
        else
        {
            all = true;
        }
        return true;
    }

    /// <summary>
    /// Builds the text with the same helper and arguments as savefile, so copy and save produce the
    /// same text.
    /// </summary>
    private void clipboard()
    {
        bool all = false;
        if (missingSelections(out all) == false)
        {
            return;
        }
        string s = AppHelper.listViewToString(listView, true, all);
        Clipboard.SetText(s);
        AppHelper.Show_InformationMessageBox(this, "Copied to clipboard");
    }

    private void savefile()
    {
        bool all = false;
        if (missingSelections(out all) == false)
        {
            return;
        }
        var dialog = new SaveFileDialog();
        dialog.Title = AppResources.save_as_title;
        dialog.Filter = AppResources.save_as_text_file_filter;
        // Only Cancel returns here; any other result goes on with dialog.FileName.
        if (DialogResult.Cancel == dialog.ShowDialog(this))
        {
            return;
        }
        string file = dialog.FileName;
        // The text is built after the dialog closes, so a cancelled save does no formatting.
        string txt = AppHelper.listViewToString(listView, true, all);
        try
        {
            // Code page 932 (Shift-JIS) is used whatever the system locale. Any write error is
            // replaced by a generic message, and the exception detail is not shown.
            File.WriteAllText(file, txt, Encoding.GetEncoding(932));
        }
        catch
        {
            AppHelper.Show_ErrorMessageBox(this, "An error has occurred.");
        }
    }

    /// <summary>
    /// Previews with the form's font and a silver default text colour, without the font dialog.
    /// </summary>
    private void preview()
    {
        bool all = false;
        if (missingSelections(out all) == false)
        {
            return;
        }
        changeFont(all, this.Font, Color.Silver);
    }

    /// <summary>
    /// Seeds the dialog with the form font and silver. The chosen pair replaces them only when the
    /// dialog is not cancelled, and the dialog is disposed before the preview opens.
    /// </summary>
    private void changeFont()
    {
        bool all = false;
        if (missingSelections(out all) == false)
        {
            return;
        }
        Font font = this.Font;
        Color fore = Color.Silver;
        using (var dialog = new FontColorDialog())
        {
            dialog.SetFont(font);
            dialog.SetColor(fore);
            if (DialogResult.Cancel == dialog.ShowDialog(this))
            {
                return;
            }
            font = dialog.GetFont();
            fore = dialog.GetColor();
        }
        changeFont(all, font, fore);
    }

    /// <summary>
    /// Gathers what the preview needs from the list: the data as a table, one alignment per column,
    /// and a colour grid with an extra leading row for the header. Example: with all true, 3
    /// checked rows and 6 columns give a 4 by 6 grid; row 0 keeps default colours and rows 1 to 3
    /// copy the sub-item colours of CheckedItems 0 to 2.
    /// </summary>
    private void changeFont(bool all, Font font, Color fore)
    {
        // This local hides the dt field, so the source table is left unchanged.
        DataTable dt = null;
        if (all)
        {
            dt = AppHelper.listViewToDataTable(listView, true, true);
        }
        else
        {
            dt = AppHelper.listViewToDataTable(listView);
        }
        int cols = listView.Columns.Count;
        // The colours follow the rows that are printed: the checked ones when any are checked.
        int rows = all ? listView.CheckedItems.Count : listView.Items.Count;
        var aligns = new ArrayList();
        int c;
        ColumnAlignment align;
        HorizontalAlignment hAlign;
        ColumnAlignment[] alignments;
        // The mapping is one to one; the default Left applies only if TextAlign held some other
        // value.
        for (c = 0; c <= cols - 1; c++)
        {
            align = ColumnAlignment.Left;
            hAlign = listView.Columns[c].TextAlign;
            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    {
                        align = ColumnAlignment.Left;
                        break;
                    }

                case HorizontalAlignment.Center:
                    {
                        align = ColumnAlignment.Center;
                        break;
                    }

                case HorizontalAlignment.Right:
                    {
                        align = ColumnAlignment.Right;
                        break;
                    }
            }
            aligns.Add(align);
        }
        alignments = (ColumnAlignment[])aligns.ToArray(typeof(ColumnAlignment));

        // listview adds extra row for header
        rows = rows + 1;
        var colors = new Color[rows, cols];
        int r;
        ListViewItem item;
        // Starts at 1 so that grid row r matches list row r - 1, leaving row 0 for the header.
        for (r = 1; r <= rows - 1; r++)
        {
            item = all ? listView.CheckedItems[r - 1] : listView.Items[r - 1];
            // Every item needs a sub-item for every column, or SubItems[c] throws.
            for (c = 0; c <= cols - 1; c++)
            {
                colors[r, c] = item.SubItems[c].ForeColor;
            }
        }
        // The chosen font is used for both the body and the header, and fore becomes the default
        // text colour.
        preview(dt, alignments, colors, font, fore);
    }

    private void preview(DataTable dt, ColumnAlignment[] aligns, Color[,] colors, Font font, Color foreHeader)
    {
        // Printed on landscape A4 with grid lines in dim grey and the window title as heading.
        // foreHeader is the text colour of cells that have no colour of their own.
        using (var dialog = new PrintPreviewForm())
        {
            dialog.Set_PrintHeader(true);
            dialog.Set_DataSource(dt);
            dialog.Set_ColumnAlignments(aligns);
            dialog.Set_CellColors(colors);
            dialog.Set_PaperKind(PaperKind.A4);
            dialog.SetLandscape(true);
            dialog.Set_ForeColor(foreHeader);
            dialog.Set_LineColor(Color.DimGray);
            dialog.Set_ShowSummary(true);
            dialog.Set_Summary(this.Text);
            dialog.Set_HeaderFont(font);
            // The same margin resource applies to all four sides.
            dialog.Set_Margins(new Margins(AppResources.margin_of_printing, AppResources.margin_of_printing, AppResources.margin_of_printing, AppResources.margin_of_printing));
            dialog.Set_Font(font);
            dialog.Set_LineSpacing(2f);
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.ShowDialog(this);
        }
    }

    /// <summary>
    /// Public entry for rebuilding the list; changes to the table or totalSteps made through the
    /// setters also appear only after this call.
    /// </summary>
    internal void ReloadData()
    {
        makeList();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-generated layout. The toolbar images loaded from resources here are replaced on
    /// Load by imageList entries looked up by key name.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(ListExportForm));
        this.listView = new CheckableListView();
        this.toolBar = new System.Windows.Forms.ToolStrip();
        this.toolSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.toolCopy = new System.Windows.Forms.ToolStripButton();
        this.toolSave = new System.Windows.Forms.ToolStripButton();
        this.toolSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.toolPrint = new System.Windows.Forms.ToolStripButton();
        this.toolPageSetup = new System.Windows.Forms.ToolStripButton();
        this.toolSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.toolRefresh = new System.Windows.Forms.ToolStripButton();
        this.cMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.cMenu_Copy = new System.Windows.Forms.ToolStripMenuItem();
        this.cMenu_Save = new System.Windows.Forms.ToolStripMenuItem();
        this.cMenu_Separator1 = new System.Windows.Forms.ToolStripSeparator();
        this.cMenu_Print = new System.Windows.Forms.ToolStripMenuItem();
        this.cMenu_PageSetup = new System.Windows.Forms.ToolStripMenuItem();
        this.cMenu_Separator2 = new System.Windows.Forms.ToolStripSeparator();
        this.cMenu_Refresh = new System.Windows.Forms.ToolStripMenuItem();
        this.cMenu_Separator3 = new System.Windows.Forms.ToolStripSeparator();
        this.cMenu_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
        this.cMenu_SelectNone = new System.Windows.Forms.ToolStripMenuItem();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.toolBar.SuspendLayout();
        this.cMenu.SuspendLayout();
        this.SuspendLayout();
        //
        //listView
        //
        this.listView.FullRowSelect = true;
        this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.listView.HideSelection = false;
        this.listView.Location = new System.Drawing.Point(4, 32);
        this.listView.Set_CheckColumnWidth(70);
        this.listView.MultiSelect = false;
        this.listView.Name = "listView";
        this.listView.Size = new System.Drawing.Size(280, 204);
        this.listView.TabIndex = 1;
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = System.Windows.Forms.View.Details;
        //
        //toolBar
        //
        this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolSeparator1,
			this.toolCopy,
			this.toolSave,
			this.toolSeparator2,
			this.toolPrint,
			this.toolPageSetup,
			this.toolSeparator3,
			this.toolRefresh
		});
        this.toolBar.Location = new System.Drawing.Point(0, 0);
        this.toolBar.Name = "toolBar";
        this.toolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
        this.toolBar.Size = new System.Drawing.Size(292, 25);
        this.toolBar.TabIndex = 11;
        this.toolBar.Text = "ToolStrip1";
        //
        //toolSeparator1
        //
        this.toolSeparator1.Name = "toolSeparator1";
        this.toolSeparator1.Size = new System.Drawing.Size(6, 25);
        //
        //toolCopy
        //
        this.toolCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolCopy.Image = (System.Drawing.Image)resources.GetObject("toolCopy.Image");
        this.toolCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolCopy.Name = "toolCopy";
        this.toolCopy.Size = new System.Drawing.Size(23, 22);
        this.toolCopy.Text = "Copy";
        //
        //toolSave
        //
        this.toolSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolSave.Image = (System.Drawing.Image)resources.GetObject("toolSave.Image");
        this.toolSave.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolSave.Name = "toolSave";
        this.toolSave.Size = new System.Drawing.Size(23, 22);
        this.toolSave.Text = "Save";
        //
        //toolSeparator2
        //
        this.toolSeparator2.Name = "toolSeparator2";
        this.toolSeparator2.Size = new System.Drawing.Size(6, 25);
        //
        //toolPrint
        //
        this.toolPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolPrint.Image = (System.Drawing.Image)resources.GetObject("toolPrint.Image");
        this.toolPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolPrint.Name = "toolPrint";
        this.toolPrint.Size = new System.Drawing.Size(23, 22);
        this.toolPrint.Text = "toolStripButton2";
        //
        //toolPageSetup
        //
        this.toolPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolPageSetup.Image = (System.Drawing.Image)resources.GetObject("toolPageSetup.Image");
        this.toolPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolPageSetup.Name = "toolPageSetup";
        this.toolPageSetup.Size = new System.Drawing.Size(23, 22);
        this.toolPageSetup.Text = "ToolStripButton1";
        //
        //toolSeparator3
        //
        this.toolSeparator3.Name = "toolSeparator3";
        this.toolSeparator3.Size = new System.Drawing.Size(6, 25);
        //
        //toolRefresh
        //
        this.toolRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolRefresh.Image = (System.Drawing.Image)resources.GetObject("toolRefresh.Image");
        this.toolRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolRefresh.Name = "toolRefresh";
        this.toolRefresh.Size = new System.Drawing.Size(23, 22);
        this.toolRefresh.Text = "Refresh";
        //
        //cMenu
        //
        this.cMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cMenu_Copy,
			this.cMenu_Save,
			this.cMenu_Separator1,
			this.cMenu_Print,
			this.cMenu_PageSetup,
			this.cMenu_Separator2,
			this.cMenu_Refresh,
			this.cMenu_Separator3,
			this.cMenu_SelectAll,
			this.cMenu_SelectNone
		});
        this.cMenu.Name = "cMenu";
        this.cMenu.Size = new System.Drawing.Size(197, 176);
        //
        //cMenu_Copy
        //
        this.cMenu_Copy.Name = "cMenu_Copy";
        this.cMenu_Copy.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C);
        this.cMenu_Copy.Size = new System.Drawing.Size(196, 22);
        this.cMenu_Copy.Text = "Copy";
        //
        //cMenu_Save
        //
        this.cMenu_Save.Name = "cMenu_Save";
        this.cMenu_Save.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
        this.cMenu_Save.Size = new System.Drawing.Size(196, 22);
        this.cMenu_Save.Text = "Save";
        //
        //cMenu_Separator1
        //
        this.cMenu_Separator1.Name = "cMenu_Separator1";
        this.cMenu_Separator1.Size = new System.Drawing.Size(193, 6);
        //
        //cMenu_Print
        //
        this.cMenu_Print.Name = "cMenu_Print";
        this.cMenu_Print.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P);
        this.cMenu_Print.Size = new System.Drawing.Size(196, 22);
        this.cMenu_Print.Text = "Print";
        //
        //cMenu_PageSetup
        //
        this.cMenu_PageSetup.Name = "cMenu_PageSetup";
        this.cMenu_PageSetup.Size = new System.Drawing.Size(196, 22);
        this.cMenu_PageSetup.Text = "Page Setup ...";
        //
        //cMenu_Separator2
        //
        this.cMenu_Separator2.Name = "cMenu_Separator2";
        this.cMenu_Separator2.Size = new System.Drawing.Size(193, 6);
        //
        //cMenu_Refresh
        //
        this.cMenu_Refresh.Name = "cMenu_Refresh";
        this.cMenu_Refresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
        this.cMenu_Refresh.Size = new System.Drawing.Size(196, 22);
        this.cMenu_Refresh.Text = "Refresh";
        //
        //cMenu_Separator3
        //
        this.cMenu_Separator3.Name = "cMenu_Separator3";
        this.cMenu_Separator3.Size = new System.Drawing.Size(193, 6);
        //
        //cMenu_SelectAll
        //
        this.cMenu_SelectAll.Name = "cMenu_SelectAll";
        this.cMenu_SelectAll.Size = new System.Drawing.Size(196, 22);
        this.cMenu_SelectAll.Text = "Select All";
        //
        //cMenu_SelectNone
        //
        this.cMenu_SelectNone.Name = "cMenu_SelectNone";
        this.cMenu_SelectNone.Size = new System.Drawing.Size(196, 22);
        this.cMenu_SelectNone.Text = "Select None";
        //
        //imageList
        //
        this.imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList.ImageStream");
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList.Images.SetKeyName(0, "Copy");
        this.imageList.Images.SetKeyName(1, "Clipboard");
        this.imageList.Images.SetKeyName(2, "Save");
        this.imageList.Images.SetKeyName(3, "Print");
        this.imageList.Images.SetKeyName(4, "Sort");
        this.imageList.Images.SetKeyName(5, "Refresh");
        this.imageList.Images.SetKeyName(6, "View");
        this.imageList.Images.SetKeyName(7, "Sep");
        this.imageList.Images.SetKeyName(8, "Font");
        //
        //fSales
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(292, 266);
        this.Controls.Add(this.listView);
        this.Controls.Add(this.toolBar);
        this.Name = "fSales";
        this.Text = "fSales";
        this.Controls.SetChildIndex(this.toolBar, 0);
        this.Controls.SetChildIndex(this.listView, 0);
        this.toolBar.ResumeLayout(false);
        this.toolBar.PerformLayout();
        this.cMenu.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
