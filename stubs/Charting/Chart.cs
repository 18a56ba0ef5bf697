// Stand-in for System.Windows.Forms.DataVisualization.Charting. Mono's copy of that assembly throws
// NotImplementedException as soon as a ChartArea is added, so ScheduleBrowser's chart uses this instead.
// It has only the types and members that src/ScheduleBrowser.cs calls, and paints a plain line chart:
// the DataSource (a DataTable) is bound through each series' XValueMember / YValueMembers when painting.
// The assembly has a name of its own (ChartStandIn), so Mono does not remap it to its broken GAC copy.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
  public enum GradientStyle { None, TopBottom }
  /// <summary>
  /// Line is the only chart type in this stub, and every series is drawn as a line; the real
  /// SeriesChartType has many more types.
  /// </summary>
  public enum SeriesChartType { Line }
  public enum MarkerStyle { None, Circle }
  public enum ChartDashStyle { NotSet, Dot, Solid }
  public enum ChartValueType { Auto, String }

  /// <summary>Something a chart holds; a change to it repaints the chart.</summary>
  public abstract class ChartElement
  {
    internal Chart Owner;
    protected void Changed() { if ( Owner != null ) Owner.Invalidate(); }
    public string Name { get; set; }
  }

  /// <summary>The chart's lists of areas, legends, series and titles.</summary>
  public class ChartElementCollection<T> : Collection<T> where T : ChartElement
  {
    private readonly Chart _owner;
    internal ChartElementCollection( Chart owner ) { _owner = owner; }
    protected override void InsertItem( int index, T item )
    {
      item.Owner = _owner;
      base.InsertItem( index, item );
      _owner.Invalidate();
    }
  }

  public class Grid
  {
    public Color LineColor { get; set; } = Color.Black;
    public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
  }

  public class LabelStyle
  {
    public string Format { get; set; } = string.Empty;
  }

  public class Axis
  {
    /// <summary>Step between grid lines (Y) or labels (X).</summary>
    public double Interval { get; set; }
    public Grid MajorGrid { get; } = new Grid();
    /// <summary>Kept but not drawn (a minor grid is off unless enabled).</summary>
    public Grid MinorGrid { get; } = new Grid { LineDashStyle = ChartDashStyle.Dot };
    public LabelStyle LabelStyle { get; } = new LabelStyle();
  }

  public class ChartArea : ChartElement
  {
    private GradientStyle _gradient;
    private Color _secondary = Color.Empty;
    public GradientStyle BackGradientStyle { get { return _gradient; } set { _gradient = value; Changed(); } }
    public Color BackSecondaryColor { get { return _secondary; } set { _secondary = value; Changed(); } }
    public Axis AxisX { get; } = new Axis();
    public Axis AxisY { get; } = new Axis();
  }

  /// <summary>Kept but not drawn: the program's only series is not shown in a legend.</summary>
  public class Legend : ChartElement
  {
    public Color BorderColor { get; set; }
    public int ShadowOffset { get; set; }
  }

  public class DataPointCustomProperties
  {
    /// <summary>Kept but not drawn: the program's Y values are never missing.</summary>
    public Color Color { get; set; } = Color.Silver;
  }

  public class Series : ChartElement
  {
    private Color _color = Color.Empty;
    private int _borderWidth = 1;
    private MarkerStyle _marker;
    public string ChartArea { get; set; }
    public string Legend { get; set; }
    public GradientStyle BackGradientStyle { get; set; }
    public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
    public int ShadowOffset { get; set; }
    public bool IsVisibleInLegend { get; set; } = true;
    public ChartValueType XValueType { get; set; }
    public DataPointCustomProperties EmptyPointStyle { get; } = new DataPointCustomProperties();
    public Color Color { get { return _color; } set { _color = value; Changed(); } }
    public int BorderWidth { get { return _borderWidth; } set { _borderWidth = value; Changed(); } }
    public MarkerStyle MarkerStyle { get { return _marker; } set { _marker = value; Changed(); } }
    public string XValueMember { get; set; }
    public string YValueMembers { get; set; }
  }

  /// <summary>
  /// Titles are stored, but OnPaint never draws them, unlike the real chart, which shows its
  /// visible titles.
  /// </summary>
  public class Title : ChartElement
  {
    private string _text = string.Empty;
    private bool _visible = true;
    public string Text { get { return _text; } set { _text = value ?? string.Empty; Changed(); } }
    public bool Visible { get { return _visible; } set { _visible = value; Changed(); } }
  }

  public class Chart : Control, ISupportInitialize
  {
    private object _dataSource;
    private GradientStyle _gradient;
    private Color _secondary = Color.Empty;

    public Chart()
    {
      SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true );
      BackColor = Color.White;
      ChartAreas = new ChartElementCollection<ChartArea>( this );
      Legends = new ChartElementCollection<Legend>( this );
      Series = new ChartElementCollection<Series>( this );
      Titles = new ChartElementCollection<Title>( this );
    }

    public ChartElementCollection<ChartArea> ChartAreas { get; }
    public ChartElementCollection<Legend> Legends { get; }
    public ChartElementCollection<Series> Series { get; }
    public ChartElementCollection<Title> Titles { get; }

    public GradientStyle BackGradientStyle { get { return _gradient; } set { _gradient = value; Invalidate(); } }
    public Color BackSecondaryColor { get { return _secondary; } set { _secondary = value; Invalidate(); } }
    /// <summary>A DataTable; its rows become the series' points when the chart is painted.</summary>
    public object DataSource { get { return _dataSource; } set { _dataSource = value; Invalidate(); } }

    public void BeginInit() { }
    public void EndInit() { Invalidate(); }

    private static void FillBack( Graphics g, Rectangle r, Color top, GradientStyle style, Color bottom )
    {
      if ( r.Width <= 0 || r.Height <= 0 ) return;
      if ( style == GradientStyle.TopBottom && !bottom.IsEmpty )
        using ( var b = new LinearGradientBrush( new Rectangle( r.X, r.Y - 1, r.Width, r.Height + 2 ), top, bottom, LinearGradientMode.Vertical ) )
          g.FillRectangle( b, r );
      else
        using ( var b = new SolidBrush( top ) ) g.FillRectangle( b, r );
    }

    /// <summary>The series' points from DataSource: X texts and Y values (null when missing).</summary>
    private List<KeyValuePair<string, double?>> BindPoints( Series s )
    {
      var points = new List<KeyValuePair<string, double?>>();
      var table = _dataSource as DataTable;
      // Only the first comma-separated name in YValueMembers is read; the real chart binds each
      // listed name as a further Y value of the point.
      string yName = ( s.YValueMembers ?? string.Empty ).Split( ',' )[0].Trim();
      if ( table == null || !table.Columns.Contains( yName ) ) return points;
      bool hasX = !string.IsNullOrEmpty( s.XValueMember ) && table.Columns.Contains( s.XValueMember );
      for ( int i = 0; i < table.Rows.Count; i++ )
      {
        DataRow row = table.Rows[i];
        string x = hasX ? Convert.ToString( row[s.XValueMember], CultureInfo.CurrentCulture ) : ( i + 1 ).ToString();
        double? y = null;
        if ( row[yName] != DBNull.Value )
          y = Convert.ToDouble( row[yName], CultureInfo.InvariantCulture );
        points.Add( new KeyValuePair<string, double?>( x, y ) );
      }
      return points;
    }

    protected override void OnPaint( PaintEventArgs e )
    {
      Graphics g = e.Graphics;
      Rectangle client = ClientRectangle;
      FillBack( g, client, BackColor, _gradient, _secondary );
      if ( ChartAreas.Count == 0 ) return;
      // Only the first ChartArea is drawn, and the series goes into it whatever its ChartArea name
      // says; the real chart lays out every area and places series by that name.
      ChartArea area = ChartAreas[0];

      int top = 6;

      // Only the first series is plotted, unlike the real chart, which draws all of them.
      Series s = Series.Count > 0 ? Series[0] : null;
      var points = s != null ? BindPoints( s ) : new List<KeyValuePair<string, double?>>();
      var values = new List<double>();
      foreach ( var p in points ) if ( p.Value.HasValue ) values.Add( p.Value.Value );

      // Y range: from 0 (or the lowest value when below 0) to the top value, whole steps.
      double min = 0, max = 0, step = area.AxisY.Interval;
      var yLabels = new List<KeyValuePair<double, string>>();
      // With AxisY.Interval left at 0, no grid, Y labels or line are drawn here, whereas the real
      // chart treats an interval of 0 as one it computes itself.
      if ( values.Count > 0 && step > 0 )
      {
        double lo = Math.Min( 0, values.Min() ), hi = values.Max();
        min = Math.Floor( lo / step ) * step;
        max = Math.Ceiling( hi / step ) * step;
        if ( max <= min ) max = min + step;
        string format = area.AxisY.LabelStyle.Format;
        for ( int k = 0; min + k * step <= max + step * 1e-9; k++ )
        {
          double v = min + k * step;
          yLabels.Add( new KeyValuePair<double, string>( v, string.IsNullOrEmpty( format ) ? v.ToString() : v.ToString( format ) ) );
        }
      }

      int labelW = 0, lineH = TextRenderer.MeasureText( g, "0", Font ).Height;
      foreach ( var l in yLabels ) labelW = Math.Max( labelW, TextRenderer.MeasureText( g, l.Value, Font ).Width );
      var plot = Rectangle.FromLTRB( client.Left + 6 + labelW + 4, top + lineH / 2,
                                     client.Right - 10, client.Bottom - 6 - lineH - 4 );
      if ( plot.Width <= 2 || plot.Height <= 2 ) return;
      FillBack( g, plot, Color.White, area.BackGradientStyle, area.BackSecondaryColor );

      if ( yLabels.Count > 0 )
      {
        Func<double, float> yPos = v => (float)( plot.Bottom - ( v - min ) / ( max - min ) * plot.Height );
        float slot = plot.Width / (float)points.Count;
        Func<int, float> xPos = i => plot.Left + ( i + 0.5f ) * slot;

        // Y grid and labels.
        using ( var gridPen = new Pen( area.AxisY.MajorGrid.LineColor ) )
        {
          if ( area.AxisY.MajorGrid.LineDashStyle == ChartDashStyle.Dot ) gridPen.DashStyle = DashStyle.Dot;
          foreach ( var l in yLabels )
          {
            float y = yPos( l.Key );
            g.DrawLine( gridPen, plot.Left, y, plot.Right, y );
            Size ls = TextRenderer.MeasureText( g, l.Value, Font );
            TextRenderer.DrawText( g, l.Value, Font, new Point( plot.Left - 4 - ls.Width, (int)y - ls.Height / 2 ), ForeColor, TextFormatFlags.NoPrefix );
          }
        }

        // X labels: every AxisX.Interval-th text, fewer when they would overlap.
        int widest = 0;
        foreach ( var p in points ) widest = Math.Max( widest, TextRenderer.MeasureText( g, p.Key, Font ).Width );
        int every = Math.Max( 1, (int)Math.Round( area.AxisX.Interval ) );
        while ( every * slot < widest + 4 && every < points.Count ) every++;
        for ( int i = 0; i < points.Count; i += every )
        {
          Size ls = TextRenderer.MeasureText( g, points[i].Key, Font );
          TextRenderer.DrawText( g, points[i].Key, Font, new Point( (int)( xPos( i ) - ls.Width / 2f ), plot.Bottom + 4 ), ForeColor, TextFormatFlags.NoPrefix );
        }

        // The line.
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // An empty series Color becomes SteelBlue in this stub, whereas the real chart takes a
        // colour from its palette.
        Color lineColor = s.Color.IsEmpty ? Color.SteelBlue : s.Color;
        using ( var pen = new Pen( lineColor, Math.Max( 1, s.BorderWidth ) ) )
        using ( var brush = new SolidBrush( lineColor ) )
        {
          for ( int i = 1; i < points.Count; i++ )
            if ( points[i - 1].Value.HasValue && points[i].Value.HasValue )
              g.DrawLine( pen, xPos( i - 1 ), yPos( points[i - 1].Value.Value ), xPos( i ), yPos( points[i].Value.Value ) );
          if ( s.MarkerStyle == MarkerStyle.Circle )
          {
            float d = Math.Max( 6, s.BorderWidth * 3 );
            for ( int i = 0; i < points.Count; i++ )
              if ( points[i].Value.HasValue )
                g.FillEllipse( brush, xPos( i ) - d / 2, yPos( points[i].Value.Value ) - d / 2, d, d );
          }
        }
        g.SmoothingMode = SmoothingMode.Default;
      }

      // Axis lines.
      using ( var axisPen = new Pen( Color.Black ) )
      {
        g.DrawLine( axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom );
        g.DrawLine( axisPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom );
      }
    }
  }
}
