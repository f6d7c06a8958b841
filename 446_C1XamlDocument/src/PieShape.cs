using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Represents a pie shape: a part of an ellipse closed by two lines to its center.
  /// </summary>
  public class PieShape : EllipsePartShape
  {
    /// <summary>
    /// Gets the type of this shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Pie; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PieShape"/> class.
    /// </summary>
    public PieShape() : base() { }

    internal override ShapeBase CreateSame() { return new PieShape(); }
    internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      var center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
      var start = GetPointsByAngle(bounds, StartAngle);
      if (SweepAngle >= 360 || SweepAngle <= -360)
      {
        g.FillEllipse(background, bounds);
        if (lineStyle != DashStyle.None)
        {
          g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
          g.DrawLine(start.X, start.Y, center.X, center.Y, lineColor, lineWidthPx, lineStyle);
        }
        return;
      }

      using (var path = g.CreatePath())
      {
        var transparent = IsBackgroundTransparent(background);
        using (var sink = path.Open())
        {
          sink.BeginFigure(start, transparent ? FigureBegin.Hollow : FigureBegin.Filled);
          sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
          sink.AddLine(center);
          sink.EndFigure(FigureEnd.Closed);
          sink.Close();
        }
        if (lineStyle != DashStyle.None)
          g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
        if (!transparent)
        {
          using (g.SetClip(g.CreateClipRegion(path)))
          {
            g.FillRectangle(background, bounds);
          }
        }
      }
    }
  }
}
