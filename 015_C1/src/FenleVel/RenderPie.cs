using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace C1.FenleVel
{
  /// <summary>
  /// Pie data description.
  /// </summary>
  public class RenderPie : RenderEllipse
  {
    /// <overload>
    /// Initializes a new instance of the <see cref="RenderPie"/> class.
    /// </overload>
    public RenderPie() : this (null) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified width, height, start angle and sweep angle.
    /// </summary>
    /// <param name="width">Pie bounding rectangle width.</param>
    /// <param name="height">Pie bounding rectangle height.</param>
    /// <param name="startAngle">Pie drawing start angle.</param>
    /// <param name="sweepAngle">Pie arc angle width.</param>
    public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle)
        : this(null, width, height, startAngle, sweepAngle) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified width, height, start angle, sweep angle and the shape line.
    /// </summary>
    public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
        : this(null, width, height, startAngle, sweepAngle, shapeLine) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified width, height, start angle, sweep angle, the shape line and the fill color.
    /// </summary>
    public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
        : this(null, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified width, height, start angle, sweep angle, the shape line and the fill brush.
    /// </summary>
    public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
        : this(null, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified left, top, width, height, start angle, sweep angle.
    /// </summary>
    /// <param name="x">Left coordinate of the pie.</param>
    /// <param name="y">Top coordinate of the pie.</param>
    /// <param name="width">Pie bounding rectangle width.</param>
    /// <param name="height">Pie bounding rectangle height.</param>
    /// <param name="startAngle">Pie drawing start angle.</param>
    /// <param name="sweepAngle">Pie arc angle width.</param>
    public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
        : this(null, x, y, width, height, startAngle, sweepAngle) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified left, top, width, height, start angle, sweep angle  and the shape line.
    /// </summary>
    public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
        : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified left, top, width, height, start angle, sweep angle, the shape line and the fill color.
    /// </summary>
    public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
        : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified left, top, width, height, start angle, sweep angle, 
    /// the shape line and the fill brush.
    /// </summary>
    public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
        : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// for the specified <see cref="C1PrintDocument"/>.
    /// </summary>
    /// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document)
        : base(document)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified width, height, start angle, sweep angle.
    /// </summary>
    /// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
    /// <param name="width">Pie bounding rectangle width.</param>
    /// <param name="height">Pie bounding rectangle height.</param>
    /// <param name="startAngle">Pie drawing start angle.</param>
    /// <param name="sweepAngle">Pie arc angle width.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle)
      : base(document, width, height)
    {
      // Angles are set after the base constructor has run, because the Pie getter reads the
      // properties object the base holds. GDI+ measures them in degrees, clockwise from the
      // positive x axis, so start 0 with sweep 90 gives the lower-right quarter.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified width, height, start angle, sweep angle and the shape line.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
      : base(document, width, height, shapeLine)
    {
      // Set after the base constructor for the same reason as above: the Pie getter needs the base
      // properties object to exist.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified width, height, start angle, sweep angle, the shape line and the fill color.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
      : base(document, width, height, shapeLine, shapeFillColor)
    {
      // Set after the base constructor, since the Pie getter needs the base properties object.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified width, height, start angle, sweep angle, the shape line and the fill brush.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
      : base(document, width, height, shapeLine, shapeFillBrush)
    {
      // Set after the base constructor, since the Pie getter needs the base properties object.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified left, top, width, height, start angle, sweep angle.
    /// </summary>
    /// <param name="document"><see cref="C1PrintDocument"/> to which the style is assigned.</param>
    /// <param name="x">Left coordinate of the pie.</param>
    /// <param name="y">Top coordinate of the pie.</param>
    /// <param name="width">Pie bounding rectangle width.</param>
    /// <param name="height">Pie bounding rectangle height.</param>
    /// <param name="startAngle">Pie drawing start angle.</param>
    /// <param name="sweepAngle">Pie arc angle width.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
      : base(document, x, y, width, height)
    {
      // Set after the base constructor, since the Pie getter needs the base properties object.
      // Position and size come from the base, and only the angles are pie specific.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified left, top, width, height, start angle, sweep angle  and the shape line.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
      : base(document, x, y, width, height, shapeLine)
    {
      // Set after the base constructor, since the Pie getter needs the base properties object.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified left, top, width, height, start angle, sweep angle, the shape line and the fill color.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
      : base(document, x, y, width, height, shapeLine, shapeFillColor)
    {
      // Set after the base constructor, since the Pie getter needs the base properties object.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderPie"/> class
    /// with the specified <see cref="C1PrintDocument"/> and 
    /// the specified left, top, width, height, start angle, sweep angle, the shape line and the fill brush.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
      : base(document, x, y, width, height, shapeLine, shapeFillBrush)
    {
      // Set after the base constructor, since the Pie getter needs the base properties object.
      this.Pie.StartAngle = startAngle;
      this.Pie.SweepAngle = sweepAngle;
    }

    /// <summary>
    /// Creates the object holding all the style properties for the <see cref="RenderPie"/> and returns it.
    /// </summary>
    /// <returns>An instance of the <see cref="EllipsePartProps"/> holding the pie properties.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override ShapeProps CreateProps()
    {
      // The Pie getter casts the ellipse properties to EllipsePartProps. If this returns any other
      // type, that cast throws InvalidCastException.
      return new EllipsePartProps();
    }

    /// <summary>
    /// Gets the object holding all the style properties for the <see cref="RenderPie"/>.
    /// </summary>
    public EllipsePartProps Pie
    {
      // This cast holds only while CreateProps returns an EllipsePartProps or a subclass of it.
      get { return (EllipsePartProps)this.Ellipse; }
    }

    /// <summary>
    /// Renders the pie.
    /// </summary>
    /// <param name="g">The device context.</param>
    /// <param name="rectanglePx">The rectangle to draw the pie in. The value is in pixels and negative if the paint
    /// occurs on the popup screen rather than to the <see cref="RenderObject.Document"/>.</param>
    /// <param name="pen">A combination of <see cref="LineDef"/> properties colors suitable for GDI+.</param>
    /// <param name="penWidth">Pen width in pixels.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void DrawShape(Graphics g, Rectangle rectanglePx, LineDef pen, int penWidth)
    {
      // The fill is drawn first so that the outline drawn below is painted over its edge. With no
      // fill defined, only the outline is drawn.
      if (Style.IsShapeFillDefined())
      {
          using ( GraphicsPath path = new GraphicsPath() )
          {
              // The pie path is used only as a clip. The fill itself covers the whole bounding
              // rectangle and is cut down to the slice.
              path.AddPie(rectanglePx, Pie.StartAngle, Pie.SweepAngle);
              // The Graphics.Clip getter returns a new Region copy, so it can be restored
              // afterwards and must be disposed here.
              Region oldClip = g.Clip;
              try
              {
                  // Intersect keeps any clip the caller already set, so the fill never spills
                  // outside the caller's area or the slice.
                  g.SetClip(path, CombineMode.Intersect);
                  GraphicsUtils.FillRect(g, Style, 55, 54, 
                      rectanglePx.X, rectanglePx.Y, rectanglePx.Width, rectanglePx.Height); 
              }
              finally
              {
                  // This runs in finally so that an exception while filling cannot leave the
                  // caller's Graphics clipped to the slice.
                  g.SetClip(oldClip, CombineMode.Replace);
                  oldClip.Dispose();
              }
          }
      }
      // A null pen means no outline, and the slice is then only filled.
      if (pen != null)
      {
          // The same rectangle and angles as the fill path are used here so the outline follows
          // the filled slice exactly.
          pen.DrawPie(g, penWidth, rectanglePx, Pie.StartAngle, Pie.SweepAngle);
      }
    }
  }
}
