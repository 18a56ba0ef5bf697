using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// 例: CalendarView2 で選んだ日付と、チェックリストファイルの項目 (ListViewContextMenu で全選択・全解除)
/// </summary>
public class ExampleForm : Form
{
    private CalendarView2 calendar;
    private Label lblDate;
    private CheckableListView list;
    private ListViewContextMenu menu;

    public ExampleForm()
    {
        this.calendar = new CalendarView2();
        this.lblDate = new Label();
        this.list = new CheckableListView();
        this.menu = new ListViewContextMenu();
        this.SuspendLayout();
        this.calendar.Name = "calendar";
        this.calendar.Location = new System.Drawing.Point(8, 8);
        this.calendar.Size = new System.Drawing.Size(280, 220);
        this.calendar.AddDateSelected(calendar_DateSelected);
        this.lblDate.Name = "lblDate";
        this.lblDate.Location = new System.Drawing.Point(8, 236);
        this.lblDate.Size = new System.Drawing.Size(280, 20);
        this.lblDate.Text = "日付: -";
        this.list.Name = "list";
        this.list.Location = new System.Drawing.Point(296, 8);
        this.list.Size = new System.Drawing.Size(616, 248);
        this.list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.list.CheckBoxes = true;
        this.list.View = View.Details;
        this.list.Columns.Add("パス");
        this.list.Columns.Add("存在");
        this.menu.TargetList(this.list);
        this.list.ContextMenuStrip = this.menu;
        this.Controls.Add(this.calendar);
        this.Controls.Add(this.lblDate);
        this.Controls.Add(this.list);
        this.ClientSize = new System.Drawing.Size(920, 264);
        this.Name = "ExampleForm";
        this.Text = "Example";
        this.ResumeLayout(false);

        LoadCheckList();
    }

    private void LoadCheckList()
    {
        // ファイルがなければ、あるパスとないパスの2行で作る (改行で区切る。ParseText は \r と \n で分ける)
        string file = AppHelper.Get_ProgramFolder() + AppResources.check_list_file_name + AppResources.check_list_file_extension;
        // An existing file is left untouched, so edits to it survive restarts; only a missing file
        // gets the two sample lines.
        if (!File.Exists(file))
        {
            string exe = typeof(ExampleForm).Assembly.Location;
            File.WriteAllText(file, exe + "\r\n" + exe + ".missing\r\n");
        }

        DataTable dt = CheckListStore.ParseText(CheckListStore.LoadText());
        foreach (DataRow row in dt.Rows)
        {
            // Columns 1 and 2 of the parsed table fill the path and existence columns.
            // Convert.ToString turns a DBNull cell into an empty string.
            list.ListViewItem_Add(false, new string[] { Convert.ToString(row[1]), Convert.ToString(row[2]) });
        }
        // Runs after every item is added, so the widths fit the loaded texts rather than only the
        // headers.
        list.Set_AutoColumnWidth();
    }

    private void calendar_DateSelected(object sender, DateChangedEventArgs e)
    {
        // In a custom format the slash stands for the culture's date separator, so the shown
        // separator follows the user's culture.
        lblDate.Text = "日付: " + e.Date.ToString("yyyy/MM/dd");
    }

    [STAThread]
    private static void Main()
    {
        // Both calls must come before the first window is created;
        // SetCompatibleTextRenderingDefault throws once one exists.
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new ExampleForm());
    }
}
