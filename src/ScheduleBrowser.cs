/*
 * Shows a list of saved records, each a DataRow with a name, a rate denominator and a target
 * count, as a tree. For the selected record it builds a per-try probability table and shows it as
 * a list, three summary text boxes and a line chart. SetSourceTable builds the tree from the
 * shared DataTable and stores each node's row in its Tag. A selection then runs through
 * _MainTreeView_AfterSelect into _create_plot_table, _set_plot_textbox and _create_plot_view. Add,
 * edit, rename, delete and move commands change rows and nodes in place and rebuild the display.
 * SetStepCount must supply a positive row count and SetPeriod a nonzero period before a selection
 * can fill the list. RenumberNodes writes the tree order back into the rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

/// <summary>
/// 確率一覧・グラフ表示画面
/// </summary>
public sealed class ScheduleBrowser : System.Windows.Forms.UserControl
{
  #region 定数

  // 一覧を何行まで作成するか
  internal static readonly int DefaultRowCount = 400;

  // 確率の表示に利用するフォーマット
  internal static readonly string RateFormat = "###0.######";

  // 回数の表示に利用するフォーマット
  internal static readonly string AmountFormat = "0.#####";

  #endregion

  #region フィールド

  /// <summary>
  /// Owns the image list and both context menus, which InitializeComponent creates with this
  /// container; Dispose releases it.
  /// </summary>
  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.Splitter _MainSplitter;
  /// <summary>
  /// Every node's Tag holds the DataRow it shows; selection, edit, delete and renumbering all cast
  /// Tag back to DataRow.
  /// </summary>
  private RightClickTreeView _MainTreeView;
  private System.Windows.Forms.Panel _MainPanel;
  private System.Windows.Forms.Panel _DataViewTitlePanel;
  private System.Windows.Forms.Splitter _ListSplitter;
  /// <summary>
  /// Filled only by _create_plot_table, one item per filtered probability row, with the four
  /// columns mark, count, hit rate and remaining rate.
  /// </summary>
  private CheckableListView _DataListView;
  private System.Windows.Forms.Panel _HeaderPanel;
  private ColoredPanel _DataViewPanel;
  /// <summary>
  /// Bound to the filtered copy of the probability table, with count_text on the X axis and
  /// remain_rate on the Y axis.
  /// </summary>
  private System.Windows.Forms.DataVisualization.Charting.Chart _PlotChart;
  private System.Windows.Forms.ColumnHeader _MarkColumnHeader;
  private System.Windows.Forms.ColumnHeader _CountColumnHeader;
  private System.Windows.Forms.ColumnHeader _RateColumnHeader;
  private System.Windows.Forms.ImageList _ImageList;
  private System.Windows.Forms.ColumnHeader _RemainColumnHeader;
  private System.Windows.Forms.Label _CaptionLabel1;
  private System.Windows.Forms.Label _CaptionLabel3;
  private System.Windows.Forms.Label _CaptionLabel2;
  /// <summary>
  /// Shows the first count whose remaining chance is below 10; like its two siblings it is
  /// read-only and styled as a label by the constructor.
  /// </summary>
  private System.Windows.Forms.TextBox _TenthCountTextBox;
  private System.Windows.Forms.TextBox _HalfCountTextBox;
  private System.Windows.Forms.TextBox _TargetRemainTextBox;
  private System.Windows.Forms.Label _UnitLabel3;
  private System.Windows.Forms.Label _UnitLabel2;
  private System.Windows.Forms.Label _UnitLabel1;
  private System.Windows.Forms.Label _TitleCountLabel;
  private System.Windows.Forms.Label _TitleCountCaptionLabel;
  private System.Windows.Forms.Label _TitleRateLabel;
  private System.Windows.Forms.Label _TitleRateCaptionLabel;
  private System.Windows.Forms.Label _TitleNameLabel;
  private System.Windows.Forms.Label _TitleNameCaptionLabel;
  private System.Windows.Forms.ContextMenuStrip _MainTreeContextMenuStrip;
  private System.Windows.Forms.ToolStripMenuItem _CMN_ADD;
  private System.Windows.Forms.ToolStripMenuItem _CMN_MODIFY;
  private System.Windows.Forms.ToolStripMenuItem _CMN_Delete;
  private System.Windows.Forms.ToolStripSeparator _CMN_Separator1;
  private System.Windows.Forms.ToolStripMenuItem _CMN_MoveUp;
  private System.Windows.Forms.ToolStripMenuItem _CMN_MoveDown;
  private System.Windows.Forms.ContextMenuStrip _ListContextMenuStrip;
  private System.Windows.Forms.ToolStripMenuItem _CMN_ListCopy;
  private System.Windows.Forms.ToolStripMenuItem _CMN_ListSaveAs;
  private System.Windows.Forms.ToolStripSeparator _CMN_ListSeparator1;
  private System.Windows.Forms.ToolStripMenuItem _CMN_ListPrint;
  private System.Windows.Forms.ToolStripMenuItem _CMN_ListFontChange;
  private HintToolTip ToolTips;

  /// <summary>
  /// Cached width, refreshed from the control by GetTreeWidth, so it follows splitter drags.
  /// </summary>
  private int _tree_width;
  private int _list_width;
  /// <summary>
  /// Divisor used to set period_flag in BuildScheduleTable; it starts at zero until SetPeriod is
  /// called.
  /// </summary>
  private int _period;
  /// <summary>
  /// Number of probability rows built per selection; at its default of zero the list and chart stay
  /// empty.
  /// </summary>
  private int _step_count;
  private Color _chart_backcolor;
  private Color _chart_plotareacolor;
  private Color _chart_plotpointcolor;
  /// <summary>
  /// The caller's record table; nodes hold its rows directly, so edits, renames and deletes change
  /// that table, not a copy.
  /// </summary>
  private DataTable _DataTable;
  /// <summary>
  /// processing_id kept across a SetSourceTable rebuild; null skips reselection, while an empty
  /// string matches only a row whose id text is empty.
  /// </summary>
  private string _SelectedKey;
  /// <summary>
  /// Invoked by _raise_selection_event when a node is selected; changed only through the
  /// compare-exchange loops in AddNodeSelected and RemoveNodeSelected.
  /// </summary>
  private System.EventHandler _mainTreeview_after_select;
  private System.EventHandler _mainTreeview_after_deselect;
  /// <summary>
  /// True while a node is removed and reinserted, so the selection changes during a move do not
  /// rebuild the display.
  /// </summary>
  private bool _moving_node;
  /// <summary>
  /// Read only by the tree menu's Opening handler, which uses it to enable the edit item.
  /// </summary>
  private bool _editable;

  #endregion

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public ScheduleBrowser() : base()
  {
    // 編集可能状態で開始
    this._editable = true;

    // 初期化
    this.InitializeComponent();

    // パネルのドッキングスタイルを設定
    this._MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
    // Both panels fill their parents here, overriding the positions and sizes that
    // InitializeComponent gave them.
    this._DataViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

    // データビュータイトルパネルとチャートの重なりを調整
    this._DataViewTitlePanel.BringToFront();
    // WinForms lays out docked controls from the back of the z-order forward, so the chart comes
    // to the front last; the Fill chart then takes only the space that the Top title panel leaves.
    this._PlotChart.BringToFront();

    // コンポーネントのドッキングスタイルを設定
    this._DataViewTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
    this._PlotChart.Dock = System.Windows.Forms.DockStyle.Fill;

    // コンテキストメニューを設定
    this._MainTreeContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
    // The right-click menu is attached here rather than in InitializeComponent, with system
    // rendering set for both menus.
    this._MainTreeView.ContextMenuStrip = this._MainTreeContextMenuStrip;

    this._ListContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
    this._DataListView.ContextMenuStrip = this._ListContextMenuStrip;

    // ツリービューのノードにイメージリストを設定
    this._MainTreeView.ImageList = this._ImageList;

    // リストにイメージリストを設定
    this._DataListView.SmallImageList = this._ImageList;

    // ヘッダーパネルのフォントや色を設定
    this._HeaderPanel.ForeColor = System.Drawing.Color.White;
    // A bold copy of the header panel's current font is made once and shared by the panel and its
    // three value labels.
    System.Drawing.Font defont = this._HeaderPanel.Font;
    System.Drawing.Font bfont = new System.Drawing.Font( defont.Name, defont.Size, System.Drawing.FontStyle.Bold );
    this._HeaderPanel.Font = bfont;
    this._TitleNameLabel.Font = bfont;
    this._TitleRateLabel.Font = bfont;
    this._TitleCountLabel.Font = bfont;
    // Read back after ForeColor was set to White above, so the three value labels draw white on
    // the header background image.
    System.Drawing.Color wcolor = this._HeaderPanel.ForeColor;
    this._TitleNameLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleRateLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleCountLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleNameLabel.ForeColor = wcolor;
    this._TitleRateLabel.ForeColor = wcolor;
    this._TitleCountLabel.ForeColor = wcolor;
    this._TitleNameLabel.TabStop = false;
    this._TitleRateLabel.TabStop = false;
    this._TitleCountLabel.TabStop = false;

    // データビュータイトルパネルのフォントや色を設定
    this._DataViewTitlePanel.BackColor = System.Drawing.SystemColors.Window;
    this._DataViewTitlePanel.ForeColor = System.Drawing.SystemColors.WindowText;

    // データビュータイトル用のテキストボックスの設定
    this._TargetRemainTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
    this._TenthCountTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
    this._HalfCountTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

    // The text boxes take the title panel's window colours and are read-only with no tab stop, so
    // they look like labels but their text can still be selected and copied.
    Color tbackcolor = this._DataViewTitlePanel.BackColor;
    Color tforecolor = this._DataViewTitlePanel.ForeColor;
    this._TargetRemainTextBox.ReadOnly = true;
    this._TenthCountTextBox.ReadOnly = true;
    this._HalfCountTextBox.ReadOnly = true;
    this._TargetRemainTextBox.BackColor = tbackcolor;
    this._TenthCountTextBox.BackColor = tbackcolor;
    this._HalfCountTextBox.BackColor = tbackcolor;
    this._TargetRemainTextBox.ForeColor = tforecolor;
    this._TenthCountTextBox.ForeColor = tforecolor;
    this._HalfCountTextBox.ForeColor = tforecolor;
    this._TargetRemainTextBox.TabStop = false;
    this._TenthCountTextBox.TabStop = false;
    this._HalfCountTextBox.TabStop = false;

    // チャートの設定
    this._PlotChart.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
    // Both the chart and its plot area use a top-to-bottom gradient; SetChartBackColor and
    // SetAreaBackColor set only the secondary colour of each gradient.
    this._PlotChart.ChartAreas[0].BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
    this._PlotChart.Legends[0].BorderColor = System.Drawing.Color.SlateGray;
    this._PlotChart.Legends[0].ShadowOffset = 4;
    this._PlotChart.Series[0].BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
    this._PlotChart.Series[0].BorderWidth = 2;
    this._PlotChart.Series[0].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
    this._PlotChart.Series[0].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
    // The series is renamed and hidden from the legend; _create_plot_view binds its X and Y
    // members later.
    this._PlotChart.Series[0].Name = "資料";
    this._PlotChart.Series[0].ShadowOffset = 1;
    this._PlotChart.Series[0].IsVisibleInLegend = false;
    // The title is hidden, so the text cleared in _create_plot_view never shows.
    this._PlotChart.Titles[0].Visible = false;

    // データの初期化｡
    this._DataTable = null;
    // Null here means nothing is shown and no key is remembered until SetSourceTable or
    // SetSelectedKey is called.
    this._SelectedKey = null;

    // プロパティの初期化
    this.SetChartBackColor( AppResources.LayoutDefaults.chart_backcolor );
    // Runs after the gradient styles above, so the layout default colours appear as the gradient's
    // second colour.
    this.SetAreaBackColor( AppResources.LayoutDefaults.chart_plotareacolor );
    this.SetSeriesColor( AppResources.LayoutDefaults.chart_plotpointcolor );

    // イベントハンドラ追加
    this._MainTreeContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler( this._MainTreeContextMenuStrip_Opening );
    // Every command handler below runs under a wait cursor and shows any exception through
    // AppHelper instead of letting it escape the event.
    this._CMN_ADD.Click += new System.EventHandler( this._CMN_ADD_Click );
    this._CMN_MODIFY.Click += new System.EventHandler( this._CMN_MODIFY_Click );
    this._CMN_Delete.Click += new System.EventHandler( this._CMN_Delete_Click );
    this._CMN_MoveUp.Click += new System.EventHandler( this._CMN_MoveUp_Click );
    this._CMN_MoveDown.Click += new System.EventHandler( this._CMN_MoveDown_Click );
    this._CMN_ListCopy.Click += new System.EventHandler( this._CMN_ListCopy_Click );
    this._CMN_ListSaveAs.Click += new System.EventHandler( this._CMN_ListSaveAs_Click );
    this._CMN_ListPrint.Click += new System.EventHandler( this._CMN_ListPrint_Click );
    this._CMN_ListFontChange.Click += new System.EventHandler( this._CMN_ListFontChange_Click );
    // Fires for user clicks and for code that sets SelectedNode, as AddRecord, the move methods
    // and _select_treeview_node_from_key do, so all of them refresh the display.
    this._MainTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler( this._MainTreeView_AfterSelect );
    this._MainTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler( this._MainTreeView_AfterLabelEdit );
    this._MainTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler( this._MainTreeView_KeyDown );
    this._MainTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler( this._MainTreeView_NodeMouseDoubleClick );
    this._MainTreeView.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this._MainTreeView_KeyPress );
    // Menu icons and column widths are set on Load, when the image list already holds its keyed
    // images.
    this.Load += new System.EventHandler( this._ScheduleBrowser_Load );

    // ツールチップの内容指定
    string tool_tips_text = string.Empty;
    // The tooltip text is built from two lines and attached to the chart only.
    tool_tips_text += "散布図作成機では横の軸は1/r（アベマタ）で縦の軸が均一値確率（Pat）となります｡\n";
    tool_tips_text += "均一値確率が10~50%の範囲を比較的正確に検討することが出来ます｡";
    this.ToolTips.SetToolTip( this._PlotChart, tool_tips_text );
  }

  /// <summary>
  /// 破棄処理
  /// </summary>
  /// <param name="disposing">管理リソースは true。それ以外は false</param>
  protected override void Dispose( bool disposing )
  {
    // Child controls are released by the base class through its Controls collection; only the
    // components container is disposed here.
    if ( disposing && ( components != null ) )
    {
      components.Dispose();
    }

    // 基底処理
    base.Dispose( disposing );
  }

  #region コンポーネント デザイナーで生成されたコード

  /// <summary>
  /// デザイナー サポートに必要なメソッドです。
  /// </summary>
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
    System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
    System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
    System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ScheduleBrowser ) );
    this._MainSplitter = new System.Windows.Forms.Splitter();
    this._MainPanel = new System.Windows.Forms.Panel();
    this._DataViewPanel = new ColoredPanel();
    this._PlotChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
    this._DataViewTitlePanel = new System.Windows.Forms.Panel();
    this._UnitLabel3 = new System.Windows.Forms.Label();
    this._UnitLabel2 = new System.Windows.Forms.Label();
    this._UnitLabel1 = new System.Windows.Forms.Label();
    this._TenthCountTextBox = new System.Windows.Forms.TextBox();
    this._HalfCountTextBox = new System.Windows.Forms.TextBox();
    this._TargetRemainTextBox = new System.Windows.Forms.TextBox();
    this._CaptionLabel3 = new System.Windows.Forms.Label();
    this._CaptionLabel2 = new System.Windows.Forms.Label();
    this._CaptionLabel1 = new System.Windows.Forms.Label();
    this._ListSplitter = new System.Windows.Forms.Splitter();
    this._DataListView = new CheckableListView();
    this._MarkColumnHeader = new System.Windows.Forms.ColumnHeader();
    this._CountColumnHeader = new System.Windows.Forms.ColumnHeader();
    this._RateColumnHeader = new System.Windows.Forms.ColumnHeader();
    this._RemainColumnHeader = new System.Windows.Forms.ColumnHeader();
    this._ImageList = new System.Windows.Forms.ImageList( this.components );
    this._MainTreeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
    this._CMN_ADD = new System.Windows.Forms.ToolStripMenuItem();
    this._CMN_MODIFY = new System.Windows.Forms.ToolStripMenuItem();
    this._CMN_Delete = new System.Windows.Forms.ToolStripMenuItem();
    this._CMN_Separator1 = new System.Windows.Forms.ToolStripSeparator();
    this._CMN_MoveUp = new System.Windows.Forms.ToolStripMenuItem();
    this._CMN_MoveDown = new System.Windows.Forms.ToolStripMenuItem();
    this._HeaderPanel = new System.Windows.Forms.Panel();
    this._TitleCountCaptionLabel = new System.Windows.Forms.Label();
    this._TitleRateLabel = new System.Windows.Forms.Label();
    this._TitleRateCaptionLabel = new System.Windows.Forms.Label();
    this._TitleNameLabel = new System.Windows.Forms.Label();
    this._TitleCountLabel = new System.Windows.Forms.Label();
    this._TitleNameCaptionLabel = new System.Windows.Forms.Label();
    this._ListContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
    this._CMN_ListCopy = new System.Windows.Forms.ToolStripMenuItem();
    this._CMN_ListSaveAs = new System.Windows.Forms.ToolStripMenuItem();
    this._CMN_ListSeparator1 = new System.Windows.Forms.ToolStripSeparator();
    this._CMN_ListPrint = new System.Windows.Forms.ToolStripMenuItem();
    this._CMN_ListFontChange = new System.Windows.Forms.ToolStripMenuItem();
    this._MainTreeView = new RightClickTreeView();
    this.ToolTips = new HintToolTip();
    this._MainPanel.SuspendLayout();
    this._DataViewPanel.SuspendLayout();
    ( ( System.ComponentModel.ISupportInitialize )( this._PlotChart ) ).BeginInit();
    this._DataViewTitlePanel.SuspendLayout();
    this._MainTreeContextMenuStrip.SuspendLayout();
    this._HeaderPanel.SuspendLayout();
    this._ListContextMenuStrip.SuspendLayout();
    this.SuspendLayout();
    //
    // _MainSplitter
    //
    this._MainSplitter.Location = new System.Drawing.Point( 172, 0 );
    this._MainSplitter.Name = "_MainSplitter";
    this._MainSplitter.Size = new System.Drawing.Size( 3, 430 );
    this._MainSplitter.TabIndex = 1;
    this._MainSplitter.TabStop = false;
    //
    // _MainPanel
    //
    this._MainPanel.Controls.Add( this._DataViewPanel );
    this._MainPanel.Controls.Add( this._ListSplitter );
    this._MainPanel.Controls.Add( this._DataListView );
    this._MainPanel.Location = new System.Drawing.Point( 180, 60 );
    this._MainPanel.Name = "_MainPanel";
    this._MainPanel.Size = new System.Drawing.Size( 500, 364 );
    this._MainPanel.TabIndex = 3;
    //
    // _DataViewPanel
    //
    this._DataViewPanel.Set_BorderColor( System.Drawing.Color.LightSlateGray );
    this._DataViewPanel.Controls.Add( this._PlotChart );
    this._DataViewPanel.Controls.Add( this._DataViewTitlePanel );
    this._DataViewPanel.Location = new System.Drawing.Point( 176, 8 );
    this._DataViewPanel.Name = "_DataViewPanel";
    this._DataViewPanel.Size = new System.Drawing.Size( 320, 336 );
    this._DataViewPanel.TabIndex = 2;
    //
    // _PlotChart
    //
    chartArea1.Name = "ChartArea1";
    this._PlotChart.ChartAreas.Add( chartArea1 );
    legend1.Name = "Legend1";
    this._PlotChart.Legends.Add( legend1 );
    this._PlotChart.Location = new System.Drawing.Point( 12, 96 );
    this._PlotChart.Name = "_PlotChart";
    series1.ChartArea = "ChartArea1";
    series1.Legend = "Legend1";
    series1.Name = "Series1";
    this._PlotChart.Series.Add( series1 );
    this._PlotChart.Size = new System.Drawing.Size( 220, 212 );
    this._PlotChart.TabIndex = 1;
    this._PlotChart.TabStop = false;
    this._PlotChart.Text = "chart1";
    title1.Name = "Title1";
    this._PlotChart.Titles.Add( title1 );
    //
    // _DataViewTitlePanel
    //
    this._DataViewTitlePanel.Controls.Add( this._UnitLabel3 );
    this._DataViewTitlePanel.Controls.Add( this._UnitLabel2 );
    this._DataViewTitlePanel.Controls.Add( this._UnitLabel1 );
    this._DataViewTitlePanel.Controls.Add( this._TenthCountTextBox );
    this._DataViewTitlePanel.Controls.Add( this._HalfCountTextBox );
    this._DataViewTitlePanel.Controls.Add( this._TargetRemainTextBox );
    this._DataViewTitlePanel.Controls.Add( this._CaptionLabel3 );
    this._DataViewTitlePanel.Controls.Add( this._CaptionLabel2 );
    this._DataViewTitlePanel.Controls.Add( this._CaptionLabel1 );
    this._DataViewTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
    this._DataViewTitlePanel.Location = new System.Drawing.Point( 0, 0 );
    this._DataViewTitlePanel.Name = "_DataViewTitlePanel";
    this._DataViewTitlePanel.Size = new System.Drawing.Size( 320, 84 );
    this._DataViewTitlePanel.TabIndex = 0;
    //
    // _UnitLabel3
    //
    this._UnitLabel3.Location = new System.Drawing.Point( 284, 56 );
    this._UnitLabel3.Name = "_UnitLabel3";
    this._UnitLabel3.Size = new System.Drawing.Size( 24, 19 );
    this._UnitLabel3.TabIndex = 8;
    this._UnitLabel3.Text = "回目";
    this._UnitLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _UnitLabel2
    //
    this._UnitLabel2.Location = new System.Drawing.Point( 284, 32 );
    this._UnitLabel2.Name = "_UnitLabel2";
    this._UnitLabel2.Size = new System.Drawing.Size( 24, 19 );
    this._UnitLabel2.TabIndex = 5;
    this._UnitLabel2.Text = "回目";
    this._UnitLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _UnitLabel1
    //
    this._UnitLabel1.Location = new System.Drawing.Point( 284, 8 );
    this._UnitLabel1.Name = "_UnitLabel1";
    this._UnitLabel1.Size = new System.Drawing.Size( 24, 19 );
    this._UnitLabel1.TabIndex = 2;
    this._UnitLabel1.Text = "%";
    this._UnitLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _TenthCountTextBox
    //
    this._TenthCountTextBox.Location = new System.Drawing.Point( 224, 56 );
    this._TenthCountTextBox.Name = "_TenthCountTextBox";
    this._TenthCountTextBox.Size = new System.Drawing.Size( 56, 19 );
    this._TenthCountTextBox.TabIndex = 7;
    //
    // _HalfCountTextBox
    //
    this._HalfCountTextBox.Location = new System.Drawing.Point( 224, 32 );
    this._HalfCountTextBox.Name = "_HalfCountTextBox";
    this._HalfCountTextBox.Size = new System.Drawing.Size( 56, 19 );
    this._HalfCountTextBox.TabIndex = 4;
    //
    // _TargetRemainTextBox
    //
    this._TargetRemainTextBox.Location = new System.Drawing.Point( 224, 8 );
    this._TargetRemainTextBox.Name = "_TargetRemainTextBox";
    this._TargetRemainTextBox.Size = new System.Drawing.Size( 56, 19 );
    this._TargetRemainTextBox.TabIndex = 1;
    //
    // _CaptionLabel3
    //
    this._CaptionLabel3.Location = new System.Drawing.Point( 8, 56 );
    this._CaptionLabel3.Name = "_CaptionLabel3";
    this._CaptionLabel3.Size = new System.Drawing.Size( 212, 19 );
    this._CaptionLabel3.TabIndex = 6;
    this._CaptionLabel3.Text = "残り確率が10%未満となる回数";
    this._CaptionLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _CaptionLabel2
    //
    this._CaptionLabel2.Location = new System.Drawing.Point( 8, 32 );
    this._CaptionLabel2.Name = "_CaptionLabel2";
    this._CaptionLabel2.Size = new System.Drawing.Size( 212, 19 );
    this._CaptionLabel2.TabIndex = 3;
    this._CaptionLabel2.Text = "残り確率が50%未満となる回数";
    this._CaptionLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _CaptionLabel1
    //
    this._CaptionLabel1.Location = new System.Drawing.Point( 8, 8 );
    this._CaptionLabel1.Name = "_CaptionLabel1";
    this._CaptionLabel1.Size = new System.Drawing.Size( 212, 19 );
    this._CaptionLabel1.TabIndex = 0;
    this._CaptionLabel1.Text = "目標回数での残り確率";
    this._CaptionLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _ListSplitter
    //
    this._ListSplitter.Location = new System.Drawing.Point( 168, 0 );
    this._ListSplitter.Name = "_ListSplitter";
    this._ListSplitter.Size = new System.Drawing.Size( 3, 364 );
    this._ListSplitter.TabIndex = 1;
    this._ListSplitter.TabStop = false;
    //
    // _DataListView
    //
    this._DataListView.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
      this._MarkColumnHeader,
      this._CountColumnHeader,
      this._RateColumnHeader,
      this._RemainColumnHeader } );
    this._DataListView.Dock = System.Windows.Forms.DockStyle.Left;
    this._DataListView.FullRowSelect = true;
    this._DataListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
    this._DataListView.HideSelection = false;
    this._DataListView.Location = new System.Drawing.Point( 0, 0 );
    this._DataListView.Set_CheckColumnWidth( 70 );
    this._DataListView.MultiSelect = false;
    this._DataListView.Name = "_DataListView";
    this._DataListView.Size = new System.Drawing.Size( 168, 364 );
    this._DataListView.TabIndex = 0;
    this._DataListView.UseCompatibleStateImageBehavior = false;
    this._DataListView.View = System.Windows.Forms.View.Details;
    //
    // _MarkColumnHeader
    //
    this._MarkColumnHeader.Text = "目安";
    //
    // _CountColumnHeader
    //
    this._CountColumnHeader.Text = "回数";
    this._CountColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
    //
    // _RateColumnHeader
    //
    this._RateColumnHeader.Text = "出現率";
    this._RateColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
    //
    // _RemainColumnHeader
    //
    this._RemainColumnHeader.Text = "残り確率";
    this._RemainColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
    //
    // _ImageList
    //
    this._ImageList.ImageStream = ( ( System.Windows.Forms.ImageListStreamer )( resources.GetObject( "_ImageList.ImageStream" ) ) );
    this._ImageList.TransparentColor = System.Drawing.Color.Transparent;
    this._ImageList.Images.SetKeyName( 0, "mark_img.ico" );
    this._ImageList.Images.SetKeyName( 1, "data_table_img.ico" );
    this._ImageList.Images.SetKeyName( 2, "pin_img.ico" );
    this._ImageList.Images.SetKeyName( 3, "modify_img.ico" );
    this._ImageList.Images.SetKeyName( 4, "add_img.ico" );
    this._ImageList.Images.SetKeyName( 5, "delete_img.ico" );
    this._ImageList.Images.SetKeyName( 6, "down.ico" );
    this._ImageList.Images.SetKeyName( 7, "up.ico" );
    this._ImageList.Images.SetKeyName( 8, "save_as.ico" );
    this._ImageList.Images.SetKeyName( 9, "copy.ico" );
    this._ImageList.Images.SetKeyName( 10, "print.ico" );
    this._ImageList.Images.SetKeyName( 11, "font_change.ico" );
    //
    // _MainTreeContextMenuStrip
    //
    this._MainTreeContextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
      this._CMN_ADD,
      this._CMN_MODIFY,
      this._CMN_Delete,
      this._CMN_Separator1,
      this._CMN_MoveUp,
      this._CMN_MoveDown } );
    this._MainTreeContextMenuStrip.Name = "_ContextMenuStrip";
    this._MainTreeContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
    this._MainTreeContextMenuStrip.Size = new System.Drawing.Size( 252, 120 );
    //
    // _CMN_ADD
    //
    this._CMN_ADD.Name = "_CMN_ADD";
    this._CMN_ADD.ShortcutKeys = ( ( System.Windows.Forms.Keys )( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N ) ) );
    this._CMN_ADD.Size = new System.Drawing.Size( 251, 22 );
    this._CMN_ADD.Text = "新規追加(&N)";
    //
    // _CMN_MODIFY
    //
    this._CMN_MODIFY.Name = "_CMN_MODIFY";
    this._CMN_MODIFY.ShortcutKeys = ( ( System.Windows.Forms.Keys )( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R ) ) );
    this._CMN_MODIFY.Size = new System.Drawing.Size( 251, 22 );
    this._CMN_MODIFY.Text = "編集(&E)";
    //
    // _CMN_Delete
    //
    this._CMN_Delete.Name = "_CMN_Delete";
    this._CMN_Delete.ShortcutKeyDisplayString = "Del";
    this._CMN_Delete.Size = new System.Drawing.Size( 251, 22 );
    this._CMN_Delete.Text = "削除(&D)";
    //
    // _CMN_Separator1
    //
    this._CMN_Separator1.Name = "_CMN_Separator1";
    this._CMN_Separator1.Size = new System.Drawing.Size( 248, 6 );
    //
    // _CMN_MoveUp
    //
    this._CMN_MoveUp.Name = "_CMN_MoveUp";
    this._CMN_MoveUp.ShortcutKeys = ( ( System.Windows.Forms.Keys )( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up ) ) );
    this._CMN_MoveUp.Size = new System.Drawing.Size( 251, 22 );
    this._CMN_MoveUp.Text = "上へ移動(&U)";
    //
    // _CMN_MoveDown
    //
    this._CMN_MoveDown.Name = "_CMN_MoveDown";
    this._CMN_MoveDown.ShortcutKeys = ( ( System.Windows.Forms.Keys )( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down ) ) );
    this._CMN_MoveDown.Size = new System.Drawing.Size( 251, 22 );
    this._CMN_MoveDown.Text = "下へ移動(&W)";
    //
    // _HeaderPanel
    //
    this._HeaderPanel.BackgroundImage = ( ( System.Drawing.Image )( resources.GetObject( "_HeaderPanel.BackgroundImage" ) ) );
    this._HeaderPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
    this._HeaderPanel.Controls.Add( this._TitleCountCaptionLabel );
    this._HeaderPanel.Controls.Add( this._TitleRateLabel );
    this._HeaderPanel.Controls.Add( this._TitleRateCaptionLabel );
    this._HeaderPanel.Controls.Add( this._TitleNameLabel );
    this._HeaderPanel.Controls.Add( this._TitleCountLabel );
    this._HeaderPanel.Controls.Add( this._TitleNameCaptionLabel );
    this._HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
    this._HeaderPanel.ForeColor = System.Drawing.SystemColors.WindowText;
    this._HeaderPanel.Location = new System.Drawing.Point( 175, 0 );
    this._HeaderPanel.Name = "_HeaderPanel";
    this._HeaderPanel.Size = new System.Drawing.Size( 509, 44 );
    this._HeaderPanel.TabIndex = 2;
    //
    // _TitleCountCaptionLabel
    //
    this._TitleCountCaptionLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleCountCaptionLabel.Location = new System.Drawing.Point( 213, 24 );
    this._TitleCountCaptionLabel.Name = "_TitleCountCaptionLabel";
    this._TitleCountCaptionLabel.Size = new System.Drawing.Size( 72, 19 );
    this._TitleCountCaptionLabel.TabIndex = 4;
    this._TitleCountCaptionLabel.Text = "目標回数：";
    this._TitleCountCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _TitleRateLabel
    //
    this._TitleRateLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleRateLabel.Location = new System.Drawing.Point( 132, 24 );
    this._TitleRateLabel.Name = "_TitleRateLabel";
    this._TitleRateLabel.Size = new System.Drawing.Size( 72, 19 );
    this._TitleRateLabel.TabIndex = 3;
    this._TitleRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _TitleRateCaptionLabel
    //
    this._TitleRateCaptionLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleRateCaptionLabel.Location = new System.Drawing.Point( 4, 24 );
    this._TitleRateCaptionLabel.Name = "_TitleRateCaptionLabel";
    this._TitleRateCaptionLabel.Size = new System.Drawing.Size( 128, 19 );
    this._TitleRateCaptionLabel.TabIndex = 2;
    this._TitleRateCaptionLabel.Text = "出現率 (1/r)：";
    this._TitleRateCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _TitleNameLabel
    //
    this._TitleNameLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleNameLabel.Location = new System.Drawing.Point( 68, 4 );
    this._TitleNameLabel.Name = "_TitleNameLabel";
    this._TitleNameLabel.Size = new System.Drawing.Size( 436, 19 );
    this._TitleNameLabel.TabIndex = 1;
    this._TitleNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _TitleCountLabel
    //
    this._TitleCountLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleCountLabel.Location = new System.Drawing.Point( 284, 24 );
    this._TitleCountLabel.Name = "_TitleCountLabel";
    this._TitleCountLabel.Size = new System.Drawing.Size( 72, 19 );
    this._TitleCountLabel.TabIndex = 5;
    this._TitleCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _TitleNameCaptionLabel
    //
    this._TitleNameCaptionLabel.BackColor = System.Drawing.Color.Transparent;
    this._TitleNameCaptionLabel.Location = new System.Drawing.Point( 4, 4 );
    this._TitleNameCaptionLabel.Name = "_TitleNameCaptionLabel";
    this._TitleNameCaptionLabel.Size = new System.Drawing.Size( 64, 19 );
    this._TitleNameCaptionLabel.TabIndex = 0;
    this._TitleNameCaptionLabel.Text = "データ名：";
    this._TitleNameCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    //
    // _ListContextMenuStrip
    //
    this._ListContextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
      this._CMN_ListCopy,
      this._CMN_ListSaveAs,
      this._CMN_ListSeparator1,
      this._CMN_ListPrint,
      this._CMN_ListFontChange } );
    this._ListContextMenuStrip.Name = "_ContextMenuStrip";
    this._ListContextMenuStrip.Size = new System.Drawing.Size( 236, 98 );
    //
    // _CMN_ListCopy
    //
    this._CMN_ListCopy.Name = "_CMN_ListCopy";
    this._CMN_ListCopy.ShortcutKeys = ( ( System.Windows.Forms.Keys )( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C ) ) );
    this._CMN_ListCopy.Size = new System.Drawing.Size( 235, 22 );
    this._CMN_ListCopy.Text = "コピー(&C)";
    //
    // _CMN_ListSaveAs
    //
    this._CMN_ListSaveAs.Name = "_CMN_ListSaveAs";
    this._CMN_ListSaveAs.ShortcutKeys = ( ( System.Windows.Forms.Keys )( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S ) ) );
    this._CMN_ListSaveAs.Size = new System.Drawing.Size( 235, 22 );
    this._CMN_ListSaveAs.Text = "名前を付けて保存(&S)...";
    //
    // _CMN_ListSeparator1
    //
    this._CMN_ListSeparator1.Name = "_CMN_ListSeparator1";
    this._CMN_ListSeparator1.Size = new System.Drawing.Size( 232, 6 );
    //
    // _CMN_ListPrint
    //
    this._CMN_ListPrint.Name = "_CMN_ListPrint";
    this._CMN_ListPrint.ShortcutKeys = ( ( System.Windows.Forms.Keys )( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P ) ) );
    this._CMN_ListPrint.Size = new System.Drawing.Size( 235, 22 );
    this._CMN_ListPrint.Text = "印刷(&P)...";
    //
    // _CMN_ListFontChange
    //
    this._CMN_ListFontChange.Name = "_CMN_ListFontChange";
    this._CMN_ListFontChange.Size = new System.Drawing.Size( 235, 22 );
    this._CMN_ListFontChange.Text = "フォントを指定して印刷(&F)...";
    //
    // _MainTreeView
    //
    this._MainTreeView.Dock = System.Windows.Forms.DockStyle.Left;
    this._MainTreeView.HideSelection = false;
    this._MainTreeView.LabelEdit = true;
    this._MainTreeView.Location = new System.Drawing.Point( 0, 0 );
    this._MainTreeView.Name = "_MainTreeView";
    this._MainTreeView.ShowLines = false;
    this._MainTreeView.ShowRootLines = false;
    this._MainTreeView.Size = new System.Drawing.Size( 172, 430 );
    this._MainTreeView.TabIndex = 0;
    //
    // ToolTips
    //
    this.ToolTips.AutoPopDelay = 5000;
    this.ToolTips.InitialDelay = 500;
    this.ToolTips.ReshowDelay = 100;
    //
    // ScheduleBrowser
    //
    this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add( this._MainPanel );
    this.Controls.Add( this._HeaderPanel );
    this.Controls.Add( this._MainSplitter );
    this.Controls.Add( this._MainTreeView );
    this.Name = "ScheduleBrowser";
    this.Size = new System.Drawing.Size( 684, 430 );
    this._MainPanel.ResumeLayout( false );
    this._DataViewPanel.ResumeLayout( false );
    ( ( System.ComponentModel.ISupportInitialize )( this._PlotChart ) ).EndInit();
    this._DataViewTitlePanel.ResumeLayout( false );
    this._DataViewTitlePanel.PerformLayout();
    this._MainTreeContextMenuStrip.ResumeLayout( false );
    this._HeaderPanel.ResumeLayout( false );
    this._ListContextMenuStrip.ResumeLayout( false );
    this.ResumeLayout( false );
  }

  #endregion

  #region プロパティ

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// ツリービューの幅を取得します
  /// </summary>
  /// <returns>ツリービューの幅</returns>
  internal int GetTreeWidth()
  {
    // Reads the live width first, so the returned value includes any splitter drag since the last
    // call.
    this._tree_width = this._MainTreeView.Width;
    return this._tree_width;
  }

  /// <summary>
  /// ツリービューの幅を設定します
  /// </summary>
  /// <param name="width">ツリービューの幅</param>
  internal void SetTreeWidth( int width )
  {
    // Stores the width and applies it at once; the tree is docked Left, so the splitter and panels
    // reflow around it.
    this._tree_width = width;
    this._MainTreeView.Width = this._tree_width;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 一覧の幅を取得します
  /// </summary>
  /// <returns>一覧の幅</returns>
  internal int GetListWidth()
  {
    // Same pattern as GetTreeWidth: the cached field is refreshed from the list's current width.
    this._list_width = this._DataListView.Width;
    return this._list_width;
  }

  /// <summary>
  /// 一覧の幅を設定します
  /// </summary>
  /// <param name="width">一覧の幅</param>
  internal void SetListWidth( int width )
  {
    this._list_width = width;
    this._DataListView.Width = this._list_width;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 抽出する回数の間隔を取得します
  /// </summary>
  /// <returns>抽出する回数の間隔</returns>
  internal int GetPeriod()
  {
    return this._period;
  }

  /// <summary>
  /// 抽出する回数の間隔を設定します
  /// </summary>
  /// <param name="period">抽出する回数の間隔</param>
  internal void SetPeriod( int period )
  {
    // Only stores the value; the list and chart use it at the next selection or RefreshDisplay.
    this._period = period;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 計算する回数を取得します
  /// </summary>
  /// <returns>計算する回数</returns>
  internal int GetStepCount()
  {
    return this._step_count;
  }

  /// <summary>
  /// 計算する回数を設定します
  /// </summary>
  /// <param name="step_count">計算する回数</param>
  internal void SetStepCount( int step_count )
  {
    // Only stores the value; zero yields an empty table at the next refresh.
    this._step_count = step_count;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// グラフの背景色を取得します
  /// </summary>
  /// <returns>グラフの背景色</returns>
  internal Color GetChartBackColor()
  {
    return this._chart_backcolor;
  }

  /// <summary>
  /// グラフの背景色を設定します
  /// </summary>
  /// <param name="color">グラフの背景色</param>
  internal void SetChartBackColor( Color color )
  {
    this._chart_backcolor = color;
    // Sets the secondary colour of the chart background's TopBottom gradient; the primary back
    // colour is left unchanged.
    this._PlotChart.BackSecondaryColor = this._chart_backcolor;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// グラフのプロットエリアの色を取得します
  /// </summary>
  /// <returns>グラフのプロットエリアの色</returns>
  internal Color GetAreaBackColor()
  {
    return this._chart_plotareacolor;
  }

  /// <summary>
  /// グラフのプロットエリアの色を設定します
  /// </summary>
  /// <param name="color">グラフのプロットエリアの色</param>
  internal void SetAreaBackColor( Color color )
  {
    this._chart_plotareacolor = color;
    // Same as SetChartBackColor, but for the first chart area's gradient.
    this._PlotChart.ChartAreas[0].BackSecondaryColor = this._chart_plotareacolor;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// グラフの線の色を取得します
  /// </summary>
  /// <returns>グラフの線の色</returns>
  internal Color GetSeriesColor()
  {
    return this._chart_plotpointcolor;
  }

  /// <summary>
  /// グラフの線の色を設定します
  /// </summary>
  /// <param name="color">グラフの線の色</param>
  internal void SetSeriesColor( Color color )
  {
    this._chart_plotpointcolor = color;
    // Sets the line colour of the only series.
    this._PlotChart.Series[0].Color = this._chart_plotpointcolor;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// データテーブルを取得
  /// </summary>
  /// <returns>データテーブル</returns>
  internal DataTable GetSourceTable()
  {
    // Returns the same table object that was passed in, including any edits made through this
    // control.
    return this._DataTable;
  }

  /// <summary>
  /// データテーブルを設定
  /// </summary>
  /// <param name="data_table">データテーブル</param>
  internal void SetSourceTable( DataTable data_table )
  {
    // データテーブルを設定
    this._DataTable = data_table;
    // A null table is stored but the tree keeps its current nodes, and no reselection is
    // attempted.
    if ( this._DataTable != null )
    {
      // ツリービューを作成
      this._create_tree_view();

      // 保存しておいたキーで再度選択
      if ( this._SelectedKey != null )
      {
        // Setting SelectedNode inside this call raises AfterSelect, so a remembered key also
        // rebuilds the list and chart.
        this._select_treeview_node_from_key( this._SelectedKey );
      }
    }
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択されているデータのキーを取得
  /// </summary>
  /// <returns>選択されているデータのキー</returns>
  internal string GetSelectedKey()
  {
    // Refreshes the remembered key from the current node. It is an empty string when nothing is
    // selected, and SetSourceTable then finds no match and clears the selection.
    this._SelectedKey = this._get_selected_key();
    return this._SelectedKey;
  }

  /// <summary>
  /// キーを指定してデータを選択
  /// </summary>
  /// <param name="key">選択するデータのキー</param>
  internal void SetSelectedKey( string key )
  {
    this._SelectedKey = key;
    // Stores the key before searching, so a later SetSourceTable selects the same record again.
    this._select_treeview_node_from_key( this._SelectedKey );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択されているツリーノードを取得
  /// </summary>
  /// <returns>選択されているツリーのノード</returns>
  internal TreeNode GetSelectedNode()
  {
    return this._MainTreeView.SelectedNode;
  }

  // ----------------------------------------------------------------------------------

  #endregion

  #region パブリックメソッド

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// ノード選択時のイベント追加
  /// </summary>
  /// <param name="value">設定するイベント</param>
  internal void AddNodeSelected( System.EventHandler value )
  {
    // 渡されてきたハンドラを排他処理して設定
    System.EventHandler current = this._mainTreeview_after_select;
    System.EventHandler previous;
    do
    {
      previous = current;
      // Lock-free add: Combine builds a new delegate from the value read, and CompareExchange
      // stores it only if the field still holds that value; otherwise the returned value is
      // retried. With an empty field, Combine returns the value itself.
      current = System.Threading.Interlocked.CompareExchange<EventHandler>( ref this._mainTreeview_after_select, ( System.EventHandler )Delegate.Combine( previous, value ), previous );
    } while ( current != previous );
  }

  /// <summary>
  /// ノード選択時のイベント削除
  /// </summary>
  /// <param name="value">設定されているイベント</param>
  internal void RemoveNodeSelected( System.EventHandler value )
  {
    // 渡されてきたハンドラを排他処理して削除
    System.EventHandler current = this._mainTreeview_after_select;
    System.EventHandler previous;
    do
    {
      previous = current;
      // Same retry loop for removal; removing a handler that is not in the list leaves the
      // delegate unchanged, so the first exchange succeeds.
      current = System.Threading.Interlocked.CompareExchange<EventHandler>( ref this._mainTreeview_after_select, ( System.EventHandler )Delegate.Remove( previous, value ), previous );
    } while ( current != previous );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択解除時のイベント追加
  /// </summary>
  /// <param name="value">設定するイベント</param>
  internal void AddSelectionCleared( System.EventHandler value )
  {
    // 渡されてきたハンドラを排他処理して設定
    System.EventHandler current = this._mainTreeview_after_deselect;
    System.EventHandler previous;
    do
    {
      previous = current;
      // Same compare-exchange pattern as AddNodeSelected, applied to the deselect handlers.
      current = System.Threading.Interlocked.CompareExchange<EventHandler>( ref this._mainTreeview_after_deselect, ( System.EventHandler )Delegate.Combine( previous, value ), previous );
    } while ( current != previous );
  }

  /// <summary>
  /// 選択解除時のイベント削除
  /// </summary>
  /// <param name="value">設定されているイベント</param>
  internal void RemoveSelectionCleared( System.EventHandler value )
  {
    // 渡されてきたハンドラを排他処理して削除
    System.EventHandler current = this._mainTreeview_after_deselect;
    System.EventHandler previous;
    do
    {
      previous = current;
      // Same compare-exchange pattern as RemoveNodeSelected, applied to the deselect handlers.
      current = System.Threading.Interlocked.CompareExchange<EventHandler>( ref this._mainTreeview_after_deselect, ( System.EventHandler )Delegate.Remove( previous, value ), previous );
    } while ( current != previous );
  }

  #endregion

  #region プライベートイベント

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// ロード完了時
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">イベントのデータ</param>
  private void _ScheduleBrowser_Load( object sender, System.EventArgs e )
  {
    // メニューアイコン設定
    this._CMN_ADD.Image = this._ImageList.Images["add_img.ico"];
    // Images are looked up by the key names set in InitializeComponent; an unknown key would leave
    // the menu item without an icon.
    this._CMN_MODIFY.Image = this._ImageList.Images["modify_img.ico"];
    this._CMN_Delete.Image = this._ImageList.Images["delete_img.ico"];
    this._CMN_MoveUp.Image = this._ImageList.Images["up.ico"];
    this._CMN_MoveDown.Image = this._ImageList.Images["down.ico"];
    this._CMN_ListCopy.Image = this._ImageList.Images["copy.ico"];
    this._CMN_ListSaveAs.Image = this._ImageList.Images["save_as.ico"];
    this._CMN_ListPrint.Image = this._ImageList.Images["print.ico"];
    this._CMN_ListFontChange.Image = this._ImageList.Images["font_change.ico"];

    // 一覧の列幅を調整
    this._fit_list_columns();
  }

  // ----------------------------------------------------------------------------------
  /// <summary>
  /// ツリービュー、ノード選択後処理
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">イベントのデータ</param>
  private void _MainTreeView_AfterSelect( object sender, System.Windows.Forms.TreeViewEventArgs e )
  {
    try
    {
      // 現在のカーソルを砂時計アイコンに変更
      this.Cursor = Cursors.WaitCursor;
      // The node overload does the work; this wrapper only adds the wait cursor and the error box.
      this._MainTreeView_AfterSelect( e.Node );
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      // カーソルを通常アイコンに戻す
      this.Cursor = Cursors.Default;
    }
  }

  // ----------------------------------------------------------------------------------
  /// <summary>
  /// ツリービュー、ラベル編集後処理
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">イベントのデータ</param>
  private void _MainTreeView_AfterLabelEdit( object sender, System.Windows.Forms.NodeLabelEditEventArgs e )
  {
    // The remaining lines are wrapped so that a failed cast or row write leaves the edit in place
    // without a message.
    try
    {
      // ラベル情報がなければ終了
      if ( e.Label == null ) return;

      // ノードがないのでなにもしない
      if ( e.Node == null ) return;

      // ラベルの中身がないのであれば編集をキャンセル
      if ( e.Label.Length == 0 )
      {
        // NodeLabelEdit gives a null Label when the text was left unchanged, and that case returns
        // above; here an empty name is refused and the old text is restored.
        e.CancelEdit = true;
        return;
      }

      // 変更されたラベル情報を取得
      string name = e.Label;
      TreeNode sel_node = e.Node;
      // The new name is written to both the row and the node, then the display is rebuilt so the
      // header's data name label shows it.
      DataRow row = ( DataRow )e.Node.Tag;

      // データ名列に新しい値を上書き
      row[ColumnNames.dataset_name] = name;

      // 選択したノードにも新しいラベルを付ける
      sel_node.Text = name;

      // 表示を更新
      this._MainTreeView_AfterSelect( sel_node );
    }
    catch
    {
      // 例外が発生しても何もしない
    }
  }

  // ----------------------------------------------------------------------------------
  /// <summary>
  /// キーダウンイベント処理
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">イベントのデータ</param>
  private void _MainTreeView_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
  {
    // F2キーを押した場合ラベルを編集可にする
    if ( e.KeyCode == System.Windows.Forms.Keys.F2 )
    {
      // With LabelEdit enabled on the tree, BeginEdit opens the in-place editor whose result
      // reaches _MainTreeView_AfterLabelEdit.
      System.Windows.Forms.TreeNode node = this._MainTreeView.SelectedNode;
      if ( node != null )
      {
        node.BeginEdit();
      }
      return;
    }

    // リターンキーで選択項目を編集
    if ( e.KeyCode == System.Windows.Forms.Keys.Return )
    {
      // Enter opens the edit dialog; the KeyPress handler then swallows the matching character.
      this.EditSelected();
      return;
    }

    // Deleteキーで選択項目を削除
    if ( e.KeyCode == System.Windows.Forms.Keys.Delete )
    {
      // Delete still asks for confirmation inside DeleteSelected before anything is removed.
      this.DeleteSelected();
    }
  }

  // ----------------------------------------------------------------------------------
  /// <summary>
  /// キープレスイベント処理
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">イベントのデータ</param>
  private void _MainTreeView_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
  {
    // Keys.Return and the carriage-return character share the value 13, so this cast detects Enter
    // from KeyPress.
    Keys key = ( Keys )e.KeyChar;
    switch ( key )
    {
      // リターンは処理済みにする
      case Keys.Return:
        // Handled stops further processing of the Enter character that KeyDown has already acted
        // on.
        e.Handled = true;
        break;
    }
  }

  // ----------------------------------------------------------------------------------
  /// <summary>
  /// ツリービューのダブルクリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _MainTreeView_NodeMouseDoubleClick( object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e )
  {
    // 左クリック以外の場合は処理しない
    if ( e.Button != MouseButtons.Left ) return;

    // 選択項目を編集
    this.EditSelected();
  }

  /// <summary>
  /// ツリービューのメニュー表示時イベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">イベントのデータ</param>
  private void _MainTreeContextMenuStrip_Opening( object sender, System.ComponentModel.CancelEventArgs e )
  {
    try
    {
      // 選択項目がない場合は選択項目向けのメニューを無効にする
      if ( this._MainTreeView.SelectedNode == null )
      {
        // With no selection, every item that needs a node is disabled; add keeps whatever
        // SetEditable set.
        this._CMN_MODIFY.Enabled = false;
        this._CMN_Delete.Enabled = false;
        this._CMN_MoveUp.Enabled = false;
        this._CMN_MoveDown.Enabled = false;
      }
      else
      {
        // Edit follows the editable flag, while delete and the move items stay enabled even when
        // editing is off.
        this._CMN_MODIFY.Enabled = this._editable;
        this._CMN_Delete.Enabled = true;
        this._CMN_MoveUp.Enabled = true;
        this._CMN_MoveDown.Enabled = true;
      }
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
  }

  /// <summary>
  /// ツリービューのメニュー追加クリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_ADD_Click( object sender, System.EventArgs e )
  {
    // The add, edit, delete and move handlers below share this shape: wait cursor, one call, error
    // box and cursor restore.
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this.AddRecord();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// ツリービューのメニュー編集クリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_MODIFY_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this.EditSelected();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// ツリービューのメニュー削除クリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_Delete_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this.DeleteSelected();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// ツリービューのメニュー上へ移動クリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_MoveUp_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this.MoveSelectedUp();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// ツリービューのメニュー下へ移動クリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_MoveDown_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this.MoveSelectedDown();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// リストコピークリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_ListCopy_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      // The copy, save, print and font-print handlers below wrap the list helpers the same way.
      this._list_view_copy();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// リスト保存クリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_ListSaveAs_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this._list_view_save_as();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// リスト印刷クリックイベント
  /// </summary>
  /// <param name="sender">イベントの送信元</param>
  /// <param name="e">発生したイベントのデータ</param>
  private void _CMN_ListPrint_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this._list_view_print();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  /// <summary>
  /// フォントを指定して印刷クリックイベント
  /// </summary>
  /// <param name="sender">送信元</param>
  /// <param name="e">送信データ</param>
  private void _CMN_ListFontChange_Click( object sender, System.EventArgs e )
  {
    try
    {
      this.Cursor = Cursors.WaitCursor;
      this._list_view_set_print_font();
    }
    catch ( System.Exception ex )
    {
      AppHelper.Show_ExceptionMessageBox( this, ex );
    }
    finally
    {
      this.Cursor = Cursors.Default;
    }
  }

  // ----------------------------------------------------------------------------------
  #endregion

  #region プライベートメソッド

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択状態に応じたイベントを発生させる
  /// </summary>
  private void _raise_selection_event()
  {
    // Exactly one of the two handler lists runs, chosen by whether a node is selected now; if that
    // list has no subscribers, nothing is raised.
    System.EventArgs args = new System.EventArgs();
    if ( this._MainTreeView.SelectedNode == null )
    {
      if ( this._mainTreeview_after_deselect != null )
      {
        this._mainTreeview_after_deselect( this, args );
        return;
      }
    }
    else if ( this._mainTreeview_after_select != null )
    {
      this._mainTreeview_after_select( this, args );
    }
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// ツリービュー作成
  /// </summary>
  private void _create_tree_view()
  {
    try
    {
      // ビュー表示項目を初期化しておく
      this._MainTreeView.BeginUpdate();
      // The tree is cleared before the null check, so a rebuild without a table still leaves an
      // empty tree and raises the deselect event from finally.
      this._MainTreeView.Nodes.Clear();

      // データテーブルがない場合は除外しておく
      if ( this._DataTable == null ) return;

      // 表示順で並べる
      string sort = ColumnNames.display_index;
      // The empty filter keeps every row, and sorting on display_index sets the order of the tree
      // nodes.
      DataRow[] rows = this._DataTable.Select( string.Empty, sort );

      // ツリービュー作成
      for ( int index = 0; index < rows.Length; index++ )
      {
        DataRow row = rows[index];
        string processing_name = row[ColumnNames.dataset_name].ToString();              // 画面に表示する名前を取得
        string auxiliary_info_flag = row[ColumnNames.auxiliary_info_flag].ToString();   // 付箋情報を取得
        bool flag = false;
        // TryParse accepts True or False in any case and yields false otherwise; DBNull gives an
        // empty string, so such rows get the plain icon.
        bool.TryParse( auxiliary_info_flag, out flag );
        string key = "data_table_img.ico";           // 付箋がない時のアイコンを設定
        if ( flag )
        {
          key = "pin_img.ico";  // 付箋がある時のアイコンを設定
        }

        TreeNode node = this._MainTreeView.Nodes.Add( processing_name );    // 画面に表示項目を追加
        // The row itself is stored, so later edits through the node change the source table
        // directly.
        node.Tag = row;
        node.ImageKey = key;
        node.SelectedImageKey = key;
      }
    } // end of try
    finally
    {
      // 表示項目を再表示
      this._MainTreeView.EndUpdate();

      // 選択状態のイベントを発生させる
      this._raise_selection_event();
    }
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 既定の回数で確率表を作成する
  /// </summary>
  /// <param name="rate">出現率の分母</param>
  /// <returns>確率表</returns>
  internal DataTable BuildDefaultSchedule( decimal rate )
  {
    // Period 1 flags every row, since every count divides by 1.
    return BuildScheduleTable( rate, 1, DefaultRowCount );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 回数ごとの出現確率と残り確率の表を作成する
  /// </summary>
  /// <param name="rate">出現率の分母</param>
  /// <param name="period">抽出する回数の間隔</param>
  /// <param name="row_count">作成する行数</param>
  /// <returns>確率表</returns>
  internal static DataTable BuildScheduleTable( decimal rate, int period, int row_count )
  {
    // The full table is returned with all columns; callers filter it on remain_rate or
    // period_flag.
    System.Data.DataTable tbl = new System.Data.DataTable( "probability" );
    tbl.Columns.Add( "number_of_repetitions", typeof( int ) );  // 回数
    tbl.Columns.Add( "count_text", typeof( string ) );          // 回数の表示文字列
    tbl.Columns.Add( "hit_rate", typeof( decimal ) );           // 出現確率
    tbl.Columns.Add( "remain_rate", typeof( decimal ) );        // 残り確率
    tbl.Columns.Add( "hit_text", typeof( string ) );            // 出現確率の表示文字列
    tbl.Columns.Add( "remain_text", typeof( string ) );         // 残り確率の表示文字列
    tbl.Columns.Add( "period_flag", typeof( int ) );            // 抽出対象の行かどうか

    // Chance of a miss per try is (rate-1)/rate. For rate 4 that is 0.75, and rate 0 makes the
    // first division throw.
    decimal misses = rate - 1;
    decimal miss_rate = new decimal( 0 );

    for ( int index = 0; index < row_count; index++ )
    {
      int count = index + 1;
      int period_flag = 0;
      // Flags counts that are multiples of period, so period 5 flags 5, 10, 15 and so on. A zero
      // period throws DivideByZeroException as soon as row_count is above zero.
      if ( count % period == 0 )
      {
        period_flag = 1;
      }

      // 1回も出ない確率を累積
      if ( index == 0 )
      {
        // After this branch and the one below, miss_rate equals ((rate-1)/rate) to the power of
        // count. For rate 4: 0.75, then 0.5625, then 0.421875.
        miss_rate = misses / rate;
      }
      else
      {
        miss_rate *= misses / rate;
      }

      // Converts to percent: for rate 4, count 3 gives a hit chance of 57.8125 and a remaining
      // chance of 42.1875. Decimal rounding can drive miss_rate to zero after many tries, which
      // makes hit_rate exactly 100.
      decimal hit_rate = ( new decimal( 1 ) - miss_rate ) * new decimal( 100 );
      decimal remain_rate = new decimal( 100 ) - hit_rate;

      string hit_text = hit_rate.ToString( RateFormat );
      // A hit chance just below 100 rounds to "100" under RateFormat, so the text is pinned to
      // 99.999999, and one just above 0 to 0.000001, and the list never shows certainty. Only the
      // text changes; hit_rate keeps the exact value.
      if ( hit_text == "100" || hit_text == "100.000000" )
      {
        hit_text = "99.999999";
      }
      if ( hit_text == "0" || hit_text == "0.000000" )
      {
        hit_text = "0.000001";
      }
      // RateFormat shows up to six decimals with no group separator, so 42.1875 prints as 42.1875
      // and 10.0112915 prints as 10.011292.
      string remain_text = remain_rate.ToString( RateFormat );
      if ( remain_text == "100" || remain_text == "100.000000" )
      {
        remain_text = "99.999999";
      }
      if ( remain_text == "0" || remain_text == "0.000000" )
      {
        remain_text = "0.000001";
      }

      DataRow nrow = tbl.NewRow();
      nrow["number_of_repetitions"] = count;
      // count_text is also the chart's X label, so each point is labelled like the list, with the
      // count followed by 回.
      nrow["count_text"] = count.ToString() + "回";
      nrow["hit_rate"] = hit_rate;
      nrow["remain_rate"] = remain_rate;
      nrow["hit_text"] = hit_text + "%";
      nrow["remain_text"] = remain_text + "%";
      nrow["period_flag"] = period_flag;
      tbl.Rows.Add( nrow );
    }
    return tbl;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 確率表から抽出する時の条件と並び順
  /// </summary>
  /// <param name="kind">1:抽出対象の行の条件、0:回数の並び順</param>
  /// <returns>Select に渡す文字列</returns>
  internal static string scheduleSelectText( int kind )
  {
    // 1 returns a Select filter for the flagged rows; any other value returns the ascending sort
    // on the count column.
    if ( kind == 1 )
    {
      return "period_flag = 1";
    }
    return "number_of_repetitions";
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 確率表を作成して一覧に表示
  /// </summary>
  /// <param name="key">処理対象のキー</param>
  /// <param name="plot_name">表示する対象の名前</param>
  /// <param name="rate">出現率の分母</param>
  /// <param name="period">抽出する回数の間隔</param>
  /// <param name="row_count">作成する行数</param>
  /// <param name="target_count">目標回数</param>
  /// <param name="highlight_flag">目標回数以降を赤で表示するかどうか</param>
  /// <param name="out_sorted_all_plot_data_table">作成した全データのテーブル</param>
  /// <param name="out_plot_data_table_for_chart">グラフに利用するデータテーブル</param>
  /// <returns>処理の成否</returns>
  private bool _create_plot_table( string key, string plot_name, decimal rate, int period, int row_count, int target_count, bool highlight_flag, out DataTable out_sorted_all_plot_data_table, out DataTable out_plot_data_table_for_chart )
  {
    // The outputs are set first, so every early return and every exception leaves both tables
    // null.
    out_sorted_all_plot_data_table = null;
    out_plot_data_table_for_chart = null;

    try
    {
      // ビューのリストをクリアしておく
      this._DataListView.BeginUpdate();
      // The list is cleared before the key check, which is how ClearDisplay empties it with an
      // empty key without building a table.
      this._DataListView.Items.Clear();

      // キーが設定されていない場合は除外
      if ( key.Length == 0 ) return false;

      // 確率表を作成
      DataTable dt = ScheduleBrowser.BuildScheduleTable( rate, period, row_count );
      // The decimal remaining chance is held in remain_rate. Only rows where it is below 50 reach
      // the list and the chart, sorted by try count. The same
      // filter and sort strings are reused for the chart view below, so both uses change together.
      string filter = "remain_rate" + "<'50'";
      string sort = "number_of_repetitions";
      // For rate 4 the first row returned is count 3, whose remaining chance of 42.1875 is the
      // first below 50.
      DataRow[] rows = dt.Select( filter, sort );
      bool target_found = false;
      bool after_target = false;

      for ( int index = 0; index < rows.Length; index++ )
      {
        bool selectFlag = false;
        DataRow row = rows[index];
        int repeat = Convert.ToInt32( row["number_of_repetitions"] );
        string over_point = string.Empty;

        // 目標回数に達した最初の行に印を付ける
        if ( !target_found && target_count <= repeat )
        {
          // Marks the first listed row at or past the target. With rate 4 and target 5, rows 3 and
          // 4 stay plain and row 5 gets the mark. A target below the first listed count marks that
          // first row.
          over_point = "50%=>";
          selectFlag = true;
          target_found = true;
        }
        string count_text = row["count_text"].ToString();
        string hit_text = row["hit_text"].ToString();
        string remain_text = row["remain_text"].ToString();
        string[] columns = new string[4] { over_point, count_text, hit_text, remain_text };

        // 一覧用データの作成
        ListViewItem plot_item = this._DataListView.ListViewItem_Add( false, columns );

        // 目標回数の行はアイコンで表示
        if ( selectFlag )
        {
          plot_item.ImageKey = "mark_img.ico";
        }

        // 目標回数より後の行は色を変えて表示
        if ( after_target )
        {
          // Rows after the marked one are red when the record's highlight flag is set, otherwise
          // blue; rows before it keep the default colour.
          if ( highlight_flag )
          {
            plot_item.ForeColor = System.Drawing.Color.Red;
          }
          else
          {
            plot_item.ForeColor = System.Drawing.Color.Blue;
          }
        }

        // after_target is set after the colour check, so colouring starts on the row after the
        // marked one, never on the marked row itself.
        if ( target_found )
        {
          after_target = true;
        }
      }

      // Column widths are refitted after every fill, so a long mark text or rate text is never
      // clipped.
      this._fit_list_columns();

      // データコピー
      DataView view = dt.Copy().DefaultView;
      // The view runs over a copy, so the chart table made by ToTable is independent of dt and
      // holds the same rows in the same order as the list.
      view.RowFilter = filter;
      view.Sort = sort;

      // 全データとグラフ用データを戻り値に設定
      out_sorted_all_plot_data_table = dt;
      // dt goes back unfiltered, so _set_plot_textbox can also find counts that do not appear in
      // the list, such as a target whose remaining chance is still 50 or more.
      out_plot_data_table_for_chart = view.ToTable();
      return true;
    } // end of try
    finally
    {
      // 例外が発生しても更新を終了する
      this._DataListView.EndUpdate();
    } // end of finally
  }

  //-----------------------------------------------------------------------------------

  /// <summary>
  /// 一覧の列幅を調整する
  /// </summary>
  private void _fit_list_columns()
  {
    // 最終列の幅が広がらないよう一時的に列を追加して調整します
    ColumnHeader dummy_data_column_header = this._DataListView.Columns.Add( string.Empty );
    // The helper sizes the columns while a temporary empty column sits last, and removing it
    // afterwards keeps the list at four columns, which _list_view_print depends on.
    this._DataListView.Set_AutoColumnWidth();
    this._DataListView.Columns.Remove( dummy_data_column_header );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 目標回数での残り確率、残り確率が50%・10%未満となる回数を表示する
  /// </summary>
  /// <param name="dt">検索対象のデータテーブル</param>
  /// <param name="target">目標回数</param>
  /// <param name="show_target_rate">目標回数での残り確率を表示する時にはTrue</param>
  private void _set_plot_textbox( System.Data.DataTable dt, System.Nullable<decimal> target, bool show_target_rate )
  {
    // A null table clears all three boxes, which is the path ClearDisplay takes.
    if ( dt == null )
    {
      this._TargetRemainTextBox.Text = string.Empty;
      this._HalfCountTextBox.Text = string.Empty;
      this._TenthCountTextBox.Text = string.Empty;
      return;
    }

    // When target has no value, the match can only happen at a count this large, so the target
    // text normally stays empty.
    int target_find_condition = 999999999;
    if ( target.HasValue )
    {
      // Convert.ToInt32 rounds a decimal to the nearest integer with halves going to the even
      // value, so 2.5 becomes 2 and 3.5 becomes 4.
      target_find_condition = Convert.ToInt32( target );
    }

    string text_target_rate = string.Empty;
    string text_half_count = string.Empty;
    string text_tenth_count = string.Empty;

    bool target_find = false;
    bool half_find = false;
    bool tenth_find = false;

    // Rows are read in the order BuildScheduleTable added them, which is by ascending count, so
    // the first match for each condition is the earliest count.
    for ( int index = 0; index < dt.Rows.Count; index++ )
    {
      DataRow row = dt.Rows[index];
      int n = Convert.ToInt32( row["number_of_repetitions"] );
      decimal remain_rate = Convert.ToDecimal( row["remain_rate"] );

      // 目標回数に達した時の残り確率を取得
      if ( !target_find && target_find_condition <= n )
      {
        // With rate 4 and target 3 this shows 42.1875, the remaining chance at the third try.
        text_target_rate = remain_rate.ToString( RateFormat );
        target_find = true;
      }

      // 残り確率が50%未満となる回数を取得
      if ( !half_find && remain_rate < new decimal( 50 ) )
      {
        text_half_count = n.ToString();
        half_find = true;
      }

      // 残り確率が10%未満となる回数を取得
      if ( !tenth_find && remain_rate < new decimal( 10 ) )
      {
        // With rate 4, 0.75 to the eighth power is still just over 0.1, so the tenth count is 9. A
        // table with too few rows leaves this text empty.
        text_tenth_count = n.ToString();
        tenth_find = true;
      }

      // それぞれ探し出せていたらループを終了
      if ( target_find )
      {
        // Stops scanning only once all three values have been found; otherwise every row is read.
        if ( half_find )
        {
          if ( tenth_find ) break;
        }
      }
    } // end of for

    // The caller passes the record's highlight flag here, so the target's remaining chance is
    // shown only for highlighted records.
    if ( show_target_rate )
    {
      this._TargetRemainTextBox.Text = text_target_rate;
    }
    else
    {
      this._TargetRemainTextBox.Text = string.Empty;
    }

    this._HalfCountTextBox.Text = text_half_count;
    this._TenthCountTextBox.Text = text_tenth_count;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// グラフを作成
  /// </summary>
  /// <param name="dt">グラフ作成対象のデータテーブル</param>
  private void _create_plot_view( System.Data.DataTable dt )
  {
    // データテーブルがない時は空のデータテーブルを設定
    if ( dt == null )
    {
      // Binding an empty table rather than null clears the plotted points.
      this._PlotChart.DataSource = new System.Data.DataTable();
      this._PlotChart.Titles[0].Text = string.Empty;
      return;
    }

    this._PlotChart.DataSource = dt;

    // Y軸の罫線やラベルに関する設定
    this._PlotChart.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.Gray;
    this._PlotChart.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
    this._PlotChart.ChartAreas[0].AxisY.MinorGrid.LineColor = System.Drawing.Color.Gray;
    this._PlotChart.ChartAreas[0].AxisY.MinorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
    this._PlotChart.ChartAreas[0].AxisY.LabelStyle.Format = RateFormat;
    this._PlotChart.Series[0].EmptyPointStyle.Color = System.Drawing.Color.Silver;
    // X values are strings, so points are spaced by position rather than by count value; this
    // matters when the table has gaps.
    this._PlotChart.Series[0].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.String;
    this._PlotChart.Series[0].XValueMember = "count_text";
    this._PlotChart.Series[0].YValueMembers = "remain_rate";
    this._PlotChart.Series[0].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
    this._PlotChart.Series[0].IsVisibleInLegend = false;

    // 軸表示の際の間隔の設定
    this._PlotChart.ChartAreas[0].AxisX.Interval = 1;
    // The X interval of 1 labels every point; the Y interval of 10 puts gridlines every ten
    // percent on the remaining-rate axis.
    this._PlotChart.ChartAreas[0].AxisY.Interval = 10;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 表示しているデータを一旦クリアする
  /// </summary>
  internal void ClearDisplay()
  {
    // タイトル欄にあるデータをクリア
    this._TitleNameLabel.Text = string.Empty;
    this._TitleRateLabel.Text = string.Empty;
    this._TitleCountLabel.Text = string.Empty;

    this._TargetRemainTextBox.Text = string.Empty;
    this._TenthCountTextBox.Text = string.Empty;
    this._HalfCountTextBox.Text = string.Empty;

    // 一覧をクリア
    System.Data.DataTable dt;
    System.Data.DataTable dt2;
    // The empty key makes _create_plot_table clear the list and return before using the zero rate
    // and period, so no division runs.
    this._create_plot_table( string.Empty, string.Empty, new decimal( 0 ), 0, 0, 0, false, out dt, out dt2 );

    // 結果欄をクリア
    this._set_plot_textbox( null, new System.Nullable<decimal>( new decimal( 0 ) ), false );

    // グラフをクリア
    this._create_plot_view( null );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択中データのキーの取得
  /// </summary>
  /// <returns>選択中データのキー</returns>
  private string _get_selected_key()
  {
    // Returns an empty string, not null, when no node is selected.
    string ret = string.Empty;
    if ( this._MainTreeView.SelectedNode != null )
    {
      DataRow selected_node_row = ( DataRow )this._MainTreeView.SelectedNode.Tag;
      // processing_id is the key used by _select_treeview_node_from_key and GetSelectedKey.
      ret = selected_node_row[ColumnNames.processing_id].ToString();
    }
    return ret;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// キーが一致するノードを選択する
  /// </summary>
  /// <param name="key">選択するデータのキー</param>
  private void _select_treeview_node_from_key( string key )
  {
    // A linear search over the top-level nodes that stops at the first row whose processing_id
    // text equals the key.
    for ( int index = 0; index < this._MainTreeView.Nodes.Count; index++ )
    {
      TreeNode node = this._MainTreeView.Nodes[index];

      DataRow node_row = ( DataRow )node.Tag;

      if ( key == node_row[ColumnNames.processing_id].ToString() )
      {
        // Setting the node raises AfterSelect, which rebuilds the display; EnsureVisible then
        // scrolls it into view.
        this._MainTreeView.SelectedNode = node;
        node.EnsureVisible();
        return;
      }
    }

    // 見つからない場合、未選択状態にする｡
    this._MainTreeView.SelectedNode = null;
  }

  // ----------------------------------------------------------------------------------
  /// <summary>
  /// 選択されたノードのデータを表示する
  /// </summary>
  /// <param name="selected_node">選択されたノード情報</param>
  private void _MainTreeView_AfterSelect( System.Windows.Forms.TreeNode selected_node )
  {
    // Returns before the try, so during a move neither the display is rebuilt nor the selection
    // event raised.
    if ( this._moving_node ) return;

    try
    {
      // The inner catch turns any failure, such as a DBNull rate or a zero period, into a cleared
      // display; the outer finally still raises the selection event.
      try
      {
        // ノードがない場合には表示をクリアする
        if ( selected_node == null )
        {
          this.ClearDisplay();
          return;
        }

        DataRow row = ( DataRow )selected_node.Tag;
        string key = row[ColumnNames.processing_id].ToString();
        string node_name = row[ColumnNames.dataset_name].ToString();
        // Convert.ToDecimal always returns a value here or throws, so the HasValue checks below
        // pass whenever the row converts.
        decimal? rate = Convert.ToDecimal( row[ColumnNames.rate] );
        decimal? target = Convert.ToDecimal( row[ColumnNames.target_count] );
        bool highlight_flag = false;
        string highlight_flag_string = Convert.ToString( row[ColumnNames.highlight_flag] );
        bool.TryParse( highlight_flag_string, out highlight_flag );

        this._TitleNameLabel.Text = node_name;
        this._TitleRateLabel.Text = string.Empty;
        if ( rate.HasValue )
        {
          // The header reads like T = 4 for rate 4, and like T = 12.5 for a fractional
          // denominator.
          this._TitleRateLabel.Text = "T = " + rate.Value.ToString( ScheduleBrowser.RateFormat );
        }
        this._TitleCountLabel.Text = string.Empty;
        if ( target.HasValue )
        {
          // AmountFormat keeps up to five decimals, so a target of 10 shows as 10 followed by 回.
          this._TitleCountLabel.Text = target.Value.ToString( ScheduleBrowser.AmountFormat ) + "回";
        }

        // 確率表を作成して表示する
        DataTable dt;
        DataTable dt_chart;
        // The list length comes from _step_count and the period flag from _period; the target is
        // rounded to an int for the row marking.
        this._create_plot_table
        (
          key,
          node_name,
          rate.Value,
          this._period,
          this._step_count,
          Convert.ToInt32( target ),
          highlight_flag,
          out dt,
          out dt_chart
        );
        // The full unfiltered table feeds the text boxes, and only the filtered copy feeds the
        // chart.
        this._set_plot_textbox( dt, target, highlight_flag );
        this._create_plot_view( dt_chart );
      } // end of try
      catch
      {
        // エラーが発生したら初期化
        this.ClearDisplay();
        return;
      } // end of catch
    }
    finally
    {
      // Runs on success, on the null-node path and after the catch, so listeners always see the
      // final selection state.
      this._raise_selection_event();
    } // end of finally
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 新しい項目を追加
  /// </summary>
  internal void AddRecord()
  {
    string dataset_name = string.Empty;
    System.Nullable<decimal> rate = null;
    System.Nullable<decimal> target = null;
    bool highlight_flag = false;
    bool pin_flag = false;

    // 編集フォーム作成
    NumericInputForm dialog = new NumericInputForm();
    // Cancel returns from inside try, and finally still disposes the dialog; any other result is
    // taken as accepted.
    try
    {
      // 表示する項目を編集フォームに設定する
      dialog.Name( dataset_name );
      dialog.FirstValue( rate );
      dialog.SecondValue( target );
      dialog.SecondChecked( highlight_flag );
      dialog.FirstChecked( pin_flag );

      // ダイアログを開始
      if ( System.Windows.Forms.DialogResult.Cancel == dialog.ShowDialog( this ) ) return;

      // 入力値を取得
      dataset_name = dialog.Name();
      rate = dialog.FirstValue();
      target = dialog.SecondValue();
      highlight_flag = dialog.SecondChecked();
      pin_flag = dialog.FirstChecked();
    }
    finally
    {
      // 編集フォーム破棄
      dialog.Dispose();
    }

    // データテーブルに項目を書き込む
    string processing_id = AppHelper.Get_ColumnValue_String( this._DataTable, ColumnNames.processing_id );
    // The id and display index come from AppHelper helpers that read _DataTable, so SetSourceTable
    // must have supplied a table before a record is added.
    int display_index = AppHelper.Get_ColumnValue_NextInt( this._DataTable, ColumnNames.display_index );
    string key = "data_table_img.ico";
    if ( pin_flag )
    {
      key = "pin_img.ico";
    }

    // The new row is built with the source table's schema and added before the node exists, so the
    // node's Tag never points to a detached row.
    DataRow row = this._DataTable.NewRow();
    row[ColumnNames.processing_id] = processing_id;
    row[ColumnNames.dataset_name] = dataset_name;
    row[ColumnNames.display_index] = display_index;
    row[ColumnNames.rate] = rate;
    row[ColumnNames.target_count] = target;
    row[ColumnNames.highlight_flag] = highlight_flag;
    row[ColumnNames.auxiliary_info_flag] = pin_flag;
    // The node is appended last, which matches a display_index taken as the next value after those
    // in the table.
    this._DataTable.Rows.Add( row );

    // ツリービューに項目を追加する
    TreeNode node = this._MainTreeView.Nodes.Add( dataset_name );
    node.Tag = ( row );
    node.ImageKey = key;
    node.SelectedImageKey = key;

    // 追加した項目を選択状態にする
    this._MainTreeView.SelectedNode = node;
    // Setting SelectedNode on the line above raises AfterSelect, which shows the new record's
    // table.
    node.EnsureVisible();
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択されたアイテムの修正
  /// </summary>
  internal void EditSelected()
  {
    TreeNode sel_node = this._MainTreeView.SelectedNode;
    if ( sel_node == null ) return;
    DataRow sel_row = ( DataRow )sel_node.Tag;

    // 選択している項目の値を取得
    string dataset_name = System.Convert.ToString( sel_row[ColumnNames.dataset_name] );
    System.Nullable<decimal> rate = null;
    System.Nullable<decimal> target = null;
    // Each conversion has its own try, so a rate that cannot be converted, such as DBNull, leaves
    // only that field null in the dialog.
    try
    {
      rate = new System.Nullable<decimal>( System.Convert.ToDecimal( sel_row[ColumnNames.rate] ) );
    }
    catch
    {
      // 例外が発生しても何もしない
    }
    try
    {
      target = new System.Nullable<decimal>( System.Convert.ToDecimal( sel_row[ColumnNames.target_count] ) );
    }
    catch
    {
      // 例外が発生しても何もしない
    }
    bool highlight_flag = true;
    string highlight_flag_string = System.Convert.ToString( sel_row[ColumnNames.highlight_flag] );
    // TryParse sets its out value even on failure, so an unparsable flag reaches the dialog as
    // false.
    bool.TryParse( highlight_flag_string, out highlight_flag );
    bool pin_flag = false;
    string pin_flag_string = System.Convert.ToString( sel_row[ColumnNames.auxiliary_info_flag] );
    bool.TryParse( pin_flag_string, out pin_flag );

    // 編集画面を開始
    NumericInputForm dialog = new NumericInputForm();
    try
    {
      dialog.Name( dataset_name );
      dialog.FirstValue( rate );
      dialog.SecondValue( target );
      dialog.SecondChecked( highlight_flag );
      dialog.FirstChecked( pin_flag );

      // ダイアログ開始
      if ( DialogResult.Cancel == dialog.ShowDialog( this ) ) return;

      // 結果を取得
      dataset_name = dialog.Name();
      rate = dialog.FirstValue();
      target = dialog.SecondValue();
      highlight_flag = dialog.SecondChecked();
      pin_flag = dialog.FirstChecked();
    }
    finally
    {
      // 編集フォーム破棄
      dialog.Dispose();
    }

    // アイコンを決定
    string key = "data_table_img.ico";
    if ( pin_flag )
    {
      key = "pin_img.ico";
    }

    // ノードに持たせているデータに新しい値を設定する
    sel_row[ColumnNames.dataset_name] = dataset_name;
    // The dialog's nullable values are written straight back into the row.
    sel_row[ColumnNames.rate] = rate;
    sel_row[ColumnNames.target_count] = target;
    sel_row[ColumnNames.highlight_flag] = highlight_flag;
    sel_row[ColumnNames.auxiliary_info_flag] = pin_flag;

    sel_node.Text = dataset_name;
    sel_node.ImageKey = key;
    // The icon switches between the pin and the plain image to match the edited flag.
    sel_node.SelectedImageKey = key;

    // 表示を更新する
    this._MainTreeView_AfterSelect( sel_node );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択されたアイテムを削除
  /// </summary>
  internal void DeleteSelected()
  {
    TreeNode sel_node = this._MainTreeView.SelectedNode;
    if ( sel_node == null ) return;

    // メッセージボックスに渡す内容
    DataRow input_row = ( DataRow )sel_node.Tag;
    string dataset_name = input_row[ColumnNames.dataset_name].ToString();
    string message = string.Empty;
    message = message + "保存している" + dataset_name + "を削除しますか？";
    // The name is placed in the confirmation text, followed by a blank line and a warning that the
    // step cannot be undone.
    message += "\r\n" + "\r\n" + "※この操作は取り消せません";

    // メッセージボックス開始
    if ( DialogResult.Cancel == AppHelper.Show_OkCancelMessageBox( this, message ) ) return;

    // データテーブルとツリービューから削除
    this._DataTable.Rows.Remove( input_row );
    // DataRowCollection.Remove takes the row out of the table entirely rather than marking it
    // deleted. The node is removed afterwards, and the tree picks any new selection.
    this._MainTreeView.Nodes.Remove( sel_node );

    // 表示を更新
    this._MainTreeView_AfterSelect( this._MainTreeView.SelectedNode );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択したノードを上へ上げる
  /// </summary>
  internal void MoveSelectedUp()
  {
    TreeNode sel_node = this._MainTreeView.SelectedNode;

    if ( sel_node == null ) return;

    // Index is the node's position among the top-level nodes, the same order RenumberNodes later
    // stores.
    int current_pos = sel_node.Index;
    // 最上項目の場合は移動しない
    if ( current_pos == 0 ) return;

    // Example: a node at index 2 is removed and reinserted at index 1, above its former neighbour.
    current_pos--;

    try
    {
      // Set before the removal, because removing the selected node and selecting it again both
      // raise AfterSelect.
      this._moving_node = true;
      this._MainTreeView.BeginUpdate();

      this._MainTreeView.Nodes.Remove( sel_node );
      this._MainTreeView.Nodes.Insert( current_pos, sel_node );
      // Reselects the moved node; the display is unchanged because the same row stays selected.
      this._MainTreeView.SelectedNode = sel_node;
      sel_node.EnsureVisible();
    }
    finally
    {
      // Cleared in finally, so a failed move cannot leave later selections ignored. display_index
      // is unchanged until RenumberNodes runs.
      this._moving_node = false;
      this._MainTreeView.EndUpdate();
    }
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 選択したノードを下へ下げる
  /// </summary>
  internal void MoveSelectedDown()
  {
    TreeNode sel_node = this._MainTreeView.SelectedNode;

    if ( sel_node == null ) return;

    // The last node stays in place; any other node moves down by one.
    int current_pos = sel_node.Index;
    // 最終項目の場合は移動しない
    if ( ( this._MainTreeView.Nodes.Count - 1 ) == current_pos ) return;

    // Removing the node shifts the nodes after it back by one, so inserting at the old index plus
    // one puts it just below its former next neighbour: with A B C and B selected, the result is A
    // C B.
    current_pos++;

    try
    {
      // 移動中は表示更新しない
      this._moving_node = true;
      this._MainTreeView.BeginUpdate();

      this._MainTreeView.Nodes.Remove( sel_node );
      this._MainTreeView.Nodes.Insert( current_pos, sel_node );
      this._MainTreeView.SelectedNode = sel_node;
      sel_node.EnsureVisible();
    }
    finally
    {
      this._moving_node = false;
      this._MainTreeView.EndUpdate();
    }
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// リスト情報をクリップボードにコピーする場合の処理
  /// </summary>
  private void _list_view_copy()
  {
    string data = AppHelper.listViewToString( this._DataListView, true, false );
    // Clipboard.SetText rejects a null or empty string, so an empty result from the helper would
    // throw, and the click handler would show the error.
    Clipboard.SetText( data );

    // データコピー完了メッセージボックスを表示
    AppHelper.Show_InformationMessageBox( this, "データがクリップボードにコピーされました。貼り付けたいところに貼り付けてください" );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// リスト情報を名前を付けて指定ファイルに出力する場合の処理
  /// </summary>
  private void _list_view_save_as()
  {
    SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
    dialog.Title = AppResources.save_as_title;
    dialog.Filter = AppResources.save_as_text_file_filter;

    // Cancel stops before any text is built; any other result writes to the chosen path,
    // overwriting an existing file.
    if ( System.Windows.Forms.DialogResult.Cancel == dialog.ShowDialog( this ) ) return;

    string path = dialog.FileName;
    string data = AppHelper.listViewToString( this._DataListView, true, false );

    // テキストを指定したファイル名で保存
    try
    {
      // Writes the text with the code page 932 encoding rather than WriteAllText's default
      // encoding.
      File.WriteAllText( path, data, System.Text.Encoding.GetEncoding( 932 ) );
    }
    catch
    {
      // Any write failure becomes an error message instead of propagating to the click handler.
      AppHelper.Show_ErrorMessageBox( this, "指定したファイルを作成できませんでした" );
    }
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 既定のフォントで印刷する場合の処理
  /// </summary>
  private void _list_view_print()
  {
    // The plain print uses the control's own font and a silver text colour.
    this._list_view_print( this.Font, System.Drawing.Color.Silver );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// フォントを指定して印刷する場合の処理
  /// </summary>
  private void _list_view_set_print_font()
  {
    Font font = this.Font;
    Color forecolor = System.Drawing.Color.Silver;

    // The dialog starts from those same defaults; Cancel returns without printing.
    FontColorDialog dialog = new FontColorDialog();
    try
    {
      dialog.SetFont( font );
      dialog.SetColor( forecolor );

      // ダイアログ開始
      if ( DialogResult.Cancel == dialog.ShowDialog( this ) ) return;

      // 結果を取得
      font = dialog.GetFont();
      forecolor = dialog.GetColor();
    }
    finally
    {
      dialog.Dispose();
    }

    // 印刷実行
    this._list_view_print( font, forecolor );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// リスト情報を印刷する場合の処理
  /// </summary>
  /// <param name="font">リストのフォント</param>
  /// <param name="forecolor">リストの文字色</param>
  private void _list_view_print( Font font, Color forecolor )
  {
    // The printed table is built from the list's items, so it holds only the filtered rows
    // currently shown.
    DataTable dt = AppHelper.listViewToDataTable( this._DataListView );

    // 列の配置
    ColumnAlignment[] columns_style = new ColumnAlignment[4];
    // Index 0 is the mark column and keeps the enum's default value; the count and both rate
    // columns are right-aligned like the list headers.
    columns_style[1] = ColumnAlignment.Right;
    columns_style[2] = ColumnAlignment.Right;
    columns_style[3] = ColumnAlignment.Right;

    // 列数
    int columns_count = this._DataListView.Columns.Count;

    // 行数（ヘッダー行を含む）
    int lines_count = this._DataListView.Items.Count;
    // Row 0 of the colour grid is the header line, so the grid has one row more than the list has
    // items.
    lines_count += 1;

    // 行ごとの文字色を設定
    Color[,] line_colors = new Color[lines_count, columns_count];
    // Starts at 1, leaving header colours at their default Color value; item lines-1 supplies the
    // colour of grid row lines.
    for ( int lines = 1; lines < lines_count; lines++ )
    {
      ListViewItem lvi = this._DataListView.Items[lines - 1];
      Color fore_color = lvi.ForeColor;

      for ( int columns = 0; columns < columns_count; columns++ )
      {
        // Every cell in a row takes the item's colour, so the red or blue rows after the target
        // print in the same colour.
        line_colors[lines, columns] = fore_color;
      }
    }

    this._print_custom( dt, columns_style, line_colors, font, forecolor );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 印刷プレビューを表示する
  /// </summary>
  /// <param name="dt">印刷対象のデータテーブル</param>
  /// <param name="columns_style">列の配置</param>
  /// <param name="line_colors">行ごとの色</param>
  /// <param name="font">フォント</param>
  /// <param name="forecolor">文字色</param>
  private void _print_custom( DataTable dt, ColumnAlignment[] columns_style, Color[,] line_colors, Font font, Color forecolor )
  {
    // The preview form receives every setting before ShowDialog and is disposed afterwards, even
    // if setup throws.
    PrintPreviewForm dialog = new PrintPreviewForm();
    try
    {
      dialog.Set_PrintHeader( true );
      dialog.Set_DataSource( dt );
      dialog.Set_ColumnAlignments( columns_style );
      dialog.Set_CellColors( line_colors );
      dialog.Set_PaperKind( System.Drawing.Printing.PaperKind.A4 );

      // 文字色
      dialog.Set_ForeColor( forecolor );
      dialog.Set_LineColor( Color.DimGray );

      // 見出し文字の有無、文字列
      dialog.Set_ShowSummary( true );
      // The summary line printed above the table is the record name shown in the header.
      dialog.Set_Summary( this._TitleNameLabel.Text );

      // フォント、余白、行間
      dialog.Set_HeaderFont( font );
      // The same margin value from the resources is used for all four sides.
      dialog.Set_Margins( new System.Drawing.Printing.Margins( AppResources.margin_of_printing, AppResources.margin_of_printing, AppResources.margin_of_printing, AppResources.margin_of_printing ) );
      dialog.Set_Font( font );
      dialog.Set_LineSpacing( 2f );

      // 画面中央に表示
      dialog.StartPosition = FormStartPosition.CenterScreen;
      dialog.ShowDialog( this );
    }
    finally
    {
      // Form破棄
      dialog.Dispose();
    }
  }

  // ----------------------------------------------------------------------------------
  /// <summary>
  /// 表示の更新
  /// </summary>
  internal void RefreshDisplay()
  {
    // Rebuilds the list, text boxes and chart for the current node, for example after SetPeriod or
    // SetStepCount has changed the values only stored so far.
    this._MainTreeView_AfterSelect( this._MainTreeView.SelectedNode );
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// 追加・編集の可否を設定
  /// </summary>
  /// <param name="flag">追加・編集を許可するかどうか</param>
  internal void SetEditable( bool flag )
  {
    // Add and edit are disabled immediately; the Opening handler recomputes edit from the flag
    // each time the menu opens, while add keeps the value set here.
    this._editable = flag;
    this._CMN_ADD.Enabled = flag;
    this._CMN_MODIFY.Enabled = flag;
  }

  // ----------------------------------------------------------------------------------

  /// <summary>
  /// ノードの並び順を表示順としてデータに書き戻す
  /// </summary>
  internal void RenumberNodes()
  {
    for ( int index = 0; index < this._MainTreeView.Nodes.Count; index++ )
    {
      TreeNode node = this._MainTreeView.Nodes[index];
      DataRow row = ( DataRow )node.Tag;
      // The loop index and node.Index are equal, so the rows end up numbered 0, 1, 2 in tree
      // order; sorting on display_index in _create_tree_view then rebuilds the same order.
      row[ColumnNames.display_index] = node.Index;
    }
  }

  // ----------------------------------------------------------------------------------

  #endregion
}
