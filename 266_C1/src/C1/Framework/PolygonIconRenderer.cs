namespace C1.Framework
{
  using System.Drawing;
  using System.Drawing.Drawing2D;

  /// <summary>
  /// Renderer for <see cref="C1PolygonIcon"/>.
  /// </summary>
  public class PolygonIconRenderer : VectorIconRenderer
  {
    /// <summary>
    /// Initializes a new instance of a <see cref="PolygonIconRenderer"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1PolygonIcon"/> to work with.</param>
    /// <param name="deviceDpi">The device DPI which the icon should account for.</param>
    public PolygonIconRenderer(C1PolygonIcon icon, int deviceDpi = DefaultDpi)
      : base(icon, deviceDpi)
    {
    }

    private C1PolygonIcon PolygonIcon => this.VectorIcon as C1PolygonIcon;

    /// <summary>
    /// Gets <see cref="PointF"/>s attributed to the polygon, relative to the <see cref="Rectangle"/>
    /// it occurs in.
    /// </summary>
    public PointF[] Points => this.PolygonIcon?.Points;

    /// <summary>
    /// Gets whether the icon is closed.
    /// </summary>
    public bool IsClosed => this.PolygonIcon != null && this.PolygonIcon.IsClosed;

    private protected override PathGeometry CreateRenderer2()
    {
      PointF[] points = this.Points;

      // No points gives null, so nothing is drawn.
      if (points == null || points.Length == 0)
        return null;

      // create the geometry from the renderer's factory
      PathGeometry factory = PathGeometry.Create(this.Factory);

      // open the sink to populate our geometry
      using (GeometrySink triangleSink = factory.Open())
      {
        // The first point starts the figure and the rest are joined with lines; a single point
        // gives an empty figure.
        triangleSink.BeginFigure(new GridCell2(points[0].X, points[0].Y), ValueKind.Filled);

        for (int i = 1; i < points.Length; i++)
          triangleSink.AddLine(new GridCell2(points[i].X, points[i].Y));

        triangleSink.EndFigure(this.IsClosed ? ClipMode.Closed : ClipMode.Open);

        triangleSink.Close();
      }

      return factory;
    }

    /// <summary>
    /// Gets whether the icon should be filled or not.
    /// </summary>
    protected override bool IsFilled => this.IsClosed;

    /// <summary>
    /// Creates a <see cref="GraphicsPath"/> from the polygon points.
    /// </summary>
    /// <returns>The <see cref="GraphicsPath"/>, or <c>null</c> if there are no points.</returns>
    protected override GraphicsPath CreatePath()
    {
      PointF[] points = this.Points;
      if (points == null || points.Length == 0)
        return null;
      GraphicsPath path = new GraphicsPath();
      // Closed polygons need at least three points; fewer are drawn as open lines. Fill follows
      // IsClosed even then.
      if (this.IsClosed && points.Length >= 3)
        path.AddPolygon(this.Points);
      else
        path.AddLines(this.Points);
      return path;
    }
  }
}
