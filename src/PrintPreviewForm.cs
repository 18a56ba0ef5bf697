using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

/// <summary>
/// データテーブルを表として印刷プレビューする画面
/// </summary>
internal sealed class PrintPreviewForm : System.Windows.Forms.Form
{
  #region フィールド

  private System.Drawing.Printing.PrintDocument _Document;
  private System.Windows.Forms.PrintPreviewControl _PreviewControl;
  private System.Windows.Forms.ToolStrip _ToolStrip;

  private bool _print_header;
  private DataTable _data_source;
  /// <summary>
  /// Needs one entry per table column; _draw_cell indexes it for every cell.
  /// </summary>
  private ColumnAlignment[] _column_alignments;
  /// <summary>
  /// Sized [Rows.Count + 1, Columns.Count]. An element left as Color.Empty, the array default,
  /// prints in _fore_color.
  /// </summary>
  private Color[,] _cell_colors;
  private Color _fore_color;
  private Color _line_color;
  private bool _show_summary;
  private string _summary;
  private Font _header_font;
  private Font _font;
  private float _line_spacing;
  private float[] _column_widths;
  private int _next_row;

  #endregion

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public PrintPreviewForm() : base()
  {
    this._fore_color = Color.Black;
    this._line_color = Color.Black;
    this._summary = string.Empty;
    // Until set, both fonts are the form's font.
    this._font = this.Font;
    this._header_font = this.Font;

    this._Document = new PrintDocument();
    this._Document.BeginPrint += new PrintEventHandler( this._Document_BeginPrint );
    this._Document.QueryPageSettings += new QueryPageSettingsEventHandler( this._Document_QueryPageSettings );
    this._Document.PrintPage += new PrintPageEventHandler( this._Document_PrintPage );

    this._PreviewControl = new PrintPreviewControl();
    this._PreviewControl.Dock = DockStyle.Fill;
    this._PreviewControl.Document = this._Document;

    // Print, page back and forward, close
    this._ToolStrip = new ToolStrip();
    this._ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
    this._ToolStrip.Items.Add( "Print", null, new EventHandler( this._Print_Click ) );
    this._ToolStrip.Items.Add( "<", null, new EventHandler( this._Previous_Click ) );
    this._ToolStrip.Items.Add( ">", null, new EventHandler( this._Next_Click ) );
    this._ToolStrip.Items.Add( "Close", null, new EventHandler( this._Close_Click ) );

    // The fill-docked preview goes in front of the top-docked tool strip so it takes the rest.
    this.Controls.Add( this._PreviewControl );
    this.Controls.Add( this._ToolStrip );
    this._PreviewControl.BringToFront();

    this.Text = "Print Preview";
    this.ClientSize = new Size( 800, 600 );
    this.ShowInTaskbar = false;
  }

  #region 設定

  /// <summary>列名の見出し行を印刷するかどうか</summary>
  internal void Set_PrintHeader( bool flag ) { this._print_header = flag; }

  /// <summary>印刷するデータテーブル</summary>
  internal void Set_DataSource( DataTable table ) { this._data_source = table; }

  /// <summary>列ごとの配置</summary>
  internal void Set_ColumnAlignments( ColumnAlignment[] alignments ) { this._column_alignments = alignments; }

  /// <summary>セルごとの文字色（行 0 は見出し行、データ行 i は行 i + 1）</summary>
  internal void Set_CellColors( Color[,] colors ) { this._cell_colors = colors; }

  /// <summary>セルの色が空のときの文字色</summary>
  internal void Set_ForeColor( Color color ) { this._fore_color = color; }

  /// <summary>罫線の色</summary>
  internal void Set_LineColor( Color color ) { this._line_color = color; }

  /// <summary>表題を印刷するかどうか</summary>
  internal void Set_ShowSummary( bool flag ) { this._show_summary = flag; }

  /// <summary>表題の文字列</summary>
  internal void Set_Summary( string text ) { this._summary = text; }

  /// <summary>表題のフォント</summary>
  internal void Set_HeaderFont( Font font ) { this._header_font = font; }

  /// <summary>セルのフォント</summary>
  internal void Set_Font( Font font ) { this._font = font; }

  /// <summary>行と行の間に空ける幅</summary>
  internal void Set_LineSpacing( float spacing ) { this._line_spacing = spacing; }

  /// <summary>余白</summary>
  internal void Set_Margins( Margins margins ) { this._Document.DefaultPageSettings.Margins = margins; }

  /// <summary>横向きに印刷するかどうか</summary>
  internal void SetLandscape( bool flag ) { this._Document.DefaultPageSettings.Landscape = flag; }

  /// <summary>
  /// 用紙の種類（プリンタにその用紙があるとき）
  /// </summary>
  /// <param name="kind">用紙の種類</param>
  internal void Set_PaperKind( PaperKind kind )
  {
    // Searches only the current printer's sizes. Without a match the paper size stays as it was,
    // with no error.
    foreach ( PaperSize size in this._Document.PrinterSettings.PaperSizes )
    {
      if ( size.Kind == kind )
      {
        this._Document.DefaultPageSettings.PaperSize = size;
        return;
      }
    }
  }

  #endregion

  #region 印刷

  /// <summary>
  /// 印刷開始：先頭の行から始め、列幅は最初のページで測る
  /// </summary>
  private void _Document_BeginPrint( object sender, PrintEventArgs e )
  {
    // BeginPrint runs at the start of every preview or print pass. Without this reset a second
    // pass would start after the last row and print no rows. Widths are measured again with the
    // new pass's Graphics.
    this._next_row = 0;
    this._column_widths = null;
  }

  /// <summary>
  /// Mono's preview draws each page on a bitmap of the paper's portrait size while the margin
  /// bounds turn with Landscape; there the preview gets the paper turned on its side instead.
  /// </summary>
  private void _Document_QueryPageSettings( object sender, QueryPageSettingsEventArgs e )
  {
    // Applies only under Mono, in preview, for landscape. Swapping width and height and clearing
    // Landscape keeps the page shape: A4 at 827 x 1169 becomes 1169 x 827 portrait.
    if ( !e.PageSettings.Landscape || !this._Document.PrintController.IsPreview || Type.GetType( "Mono.Runtime" ) == null ) return;
    PaperSize paper = e.PageSettings.PaperSize;
    e.PageSettings.PaperSize = new PaperSize( paper.PaperName, paper.Height, paper.Width );
    e.PageSettings.Landscape = false;
  }

  /// <summary>
  /// 1ページ分の表題・見出し行・データ行を描く
  /// </summary>
  private void _Document_PrintPage( object sender, PrintPageEventArgs e )
  {
    Graphics g = e.Graphics;
    RectangleF bounds = e.MarginBounds;
    // Mono's printer graphics place text in points but lines in Display units; there all is drawn in points.
    if ( Type.GetType( "Mono.Runtime" ) != null && !this._Document.PrintController.IsPreview )
    {
      g.PageUnit = GraphicsUnit.Point;
      // Display units are 1/100 inch and a point is 1/72 inch, so each bound is multiplied by
      // 0.72: a margin of 50 becomes 36 points.
      bounds = new RectangleF( bounds.X * 0.72f, bounds.Y * 0.72f, bounds.Width * 0.72f, bounds.Height * 0.72f );
    }
    DataTable table = this._data_source;
    // Measured on the first page only, so every page uses the same column widths.
    if ( this._column_widths == null ) this._column_widths = this._measure_columns( g, bounds.Width );

    float y = bounds.Top;
    if ( this._show_summary )
    {
      using ( Brush brush = new SolidBrush( this._fore_color ) )
      {
        g.DrawString( this._summary, this._header_font, brush, bounds.Left, y );
      }
      // The summary takes its font height plus twice the line spacing.
      y += this._header_font.GetHeight( g ) + this._line_spacing * 2;
    }

    float row_height = this._font.GetHeight( g ) + this._line_spacing;
    float top = y;
    if ( this._print_header )
    {
      // The header row is repeated on every page and takes its colors from grid row 0.
      for ( int c = 0; c < table.Columns.Count; c++ ) this._draw_cell( g, table.Columns[c].ColumnName, 0, c, bounds.Left, y, row_height );
      y += row_height;
    }

    // At least one row per page, so a page too small for a row still ends.
    int first_row = this._next_row;
    while ( this._next_row < table.Rows.Count && ( this._next_row == first_row || y + row_height <= bounds.Bottom ) )
    {
      DataRow row = table.Rows[this._next_row];
      for ( int c = 0; c < table.Columns.Count; c++ ) this._draw_cell( g, Convert.ToString( row[c] ), this._next_row + 1, c, bounds.Left, y, row_height );
      y += row_height;
      this._next_row++;
    }

    // Grid lines: one across under each row, one down at each column edge.
    using ( Pen pen = new Pen( this._line_color ) )
    {
      float right = bounds.Left;
      foreach ( float width in this._column_widths ) right += width;
      // Draws one line at the top of the header or first row and one under each row; the 0.01
      // keeps the last line despite float error. A header plus 3 rows gives 5 lines.
      for ( float line = top; line <= y + 0.01f; line += row_height ) g.DrawLine( pen, bounds.Left, line, right, line );
      float x = bounds.Left;
      g.DrawLine( pen, x, top, x, y );
      foreach ( float width in this._column_widths )
      {
        x += width;
        g.DrawLine( pen, x, top, x, y );
      }
    }

    // A table with no rows still prints one page, with the header only.
    e.HasMorePages = this._next_row < table.Rows.Count;
  }

  /// <summary>
  /// 列幅を見出しと内容から測り、ページ幅を超えるときは縮める
  /// </summary>
  private float[] _measure_columns( Graphics g, float page_width )
  {
    DataTable table = this._data_source;
    float[] widths = new float[table.Columns.Count];
    // Each column gets the width of one "0" as spacing.
    float padding = g.MeasureString( "0", this._font ).Width;
    float total = 0f;
    for ( int c = 0; c < widths.Length; c++ )
    {
      float width = this._print_header ? g.MeasureString( table.Columns[c].ColumnName, this._font ).Width : 0f;
      foreach ( DataRow row in table.Rows ) width = Math.Max( width, g.MeasureString( Convert.ToString( row[c] ), this._font ).Width );
      widths[c] = width + padding;
      total += widths[c];
    }
    if ( total > page_width )
    {
      // Only shrinks, and proportionally: 300 and 500 on a page 600 wide scale by 0.75 to 225 and
      // 375.
      for ( int c = 0; c < widths.Length; c++ ) widths[c] *= page_width / total;
    }
    return widths;
  }

  /// <summary>
  /// 1セルの文字を列の配置とセルの色で描く
  /// </summary>
  private void _draw_cell( Graphics g, string text, int grid_row, int column, float left, float y, float height )
  {
    float x = left;
    for ( int c = 0; c < column; c++ ) x += this._column_widths[c];
    // Text sits 2 units inside each edge, does not wrap, and is cut with an ellipsis.
    float pad = 2f;
    RectangleF cell = new RectangleF( x + pad, y, this._column_widths[column] - pad * 2, height );

    ColumnAlignment alignment = this._column_alignments[column];
    Color color = this._cell_colors[grid_row, column];
    if ( color.IsEmpty ) color = this._fore_color;

    using ( StringFormat format = new StringFormat( StringFormatFlags.NoWrap ) )
    using ( Brush brush = new SolidBrush( color ) )
    {
      // Any alignment other than Right or Center draws left-aligned.
      format.Alignment = alignment == ColumnAlignment.Right ? StringAlignment.Far : alignment == ColumnAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
      format.LineAlignment = StringAlignment.Center;
      format.Trimming = StringTrimming.EllipsisCharacter;
      g.DrawString( text, this._font, brush, cell, format );
    }
  }

  #endregion

  #region イベント

  /// <summary>
  /// 印刷ダイアログでプリンタを選んで印刷する
  /// </summary>
  private void _Print_Click( object sender, EventArgs e )
  {
    using ( PrintDialog dialog = new PrintDialog() )
    {
      dialog.Document = this._Document;
      // Cancel prints nothing and leaves the preview as it was.
      if ( DialogResult.OK != dialog.ShowDialog( this ) ) return;
      // Mono's preview leaves its own controller on the document, which would print into the preview.
      this._Document.PrintController = new StandardPrintController();
      this._Document.Print();
    }
  }

  /// <summary>前のページ</summary>
  private void _Previous_Click( object sender, EventArgs e ) { this._PreviewControl.StartPage = Math.Max( 0, this._PreviewControl.StartPage - 1 ); }

  /// <summary>次のページ</summary>
  private void _Next_Click( object sender, EventArgs e ) { this._PreviewControl.StartPage = this._PreviewControl.StartPage + 1; }

  /// <summary>閉じる</summary>
  private void _Close_Click( object sender, EventArgs e ) { this.Close(); }

  #endregion
}
