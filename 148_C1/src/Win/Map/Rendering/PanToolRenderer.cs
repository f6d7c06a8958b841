/*
 * Draws the pan tool as a filled and outlined circle with four small triangular direction arrows.
 * While a drag is being tracked, it also draws a small marker at the pointer, pulled back onto the
 * circle's edge when the pointer is outside it. The size is the shorter constraint, capped at 60.
 * Drawing turns off the tool's tracker when the circle would be too small, and the arrows are
 * lightened when the map is disabled or does not allow translating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Map.Rendering
{
  internal class PanToolRenderer : MapItemRenderer
  {
    private readonly C1Map _map;
    private readonly MapPanTool _pan;

    public PanToolRenderer(C1Map map, MapPanTool pan) : base(pan)
    {
      _map = map;
      _pan = pan;
    }

    protected override SizeF MeasureContent(RenderingContext context, SizeF constraints)
    {
      // The tool is always square. Example: constraints 100x40 give 40x40, and 200x200 give the
      // 60x60 cap.
      var size = Math.Min(constraints.Width, constraints.Height);
      size = Math.Min(size, 60);
      
      return new SizeF(size, size);
    }

    protected override void DrawContent(RenderingContext context, RectangleF bounds)
    {
      var graphics = context.Graphics;
      var panStyle = _pan.PanStyle;

      // The radius leaves a 5-unit margin. A 60x60 area gives r = 25, and a shorter side below 40
      // gives r < 15. Nothing in this method sets the tracker's Enabled back to true.
      var r = Math.Min(bounds.Width / 2, bounds.Height / 2) - 5;

      if (r < 15)
      {
        // min radius limitation
        _pan.Tracker.Enabled = false;
        return;
      }

      var centerX = bounds.X + bounds.Width / 2;
      var centerY = bounds.Y + bounds.Height / 2;

      var center = new PointF(centerX, centerY);

      var ellipseRect = new RectangleF(bounds.X + bounds.Width / 2 - r, bounds.Y + bounds.Height / 2 - r, 2 * r, 2 * r);

      // The fill and the outline are each skipped when the style makes them transparent.
      if (!RenderingUtils.IsBackgroundTransparent(panStyle))
      {
        using (var brush = RenderingUtils.CreateBrush(panStyle, ellipseRect, 1))
        {
          graphics.FillEllipse(brush, ellipseRect);
        }
      }

      if (!RenderingUtils.IsLineTransparent(panStyle.Stroke))
      {
        using (var pen = RenderingUtils.CreatePen(panStyle, 1))
        {
          graphics.DrawEllipse(pen, ellipseRect);
        }
      }

      // draw an indicators
      DrawIndicators(graphics, panStyle.ForeColor, center, r);

      // draw a marker
      DrawMarker(graphics, center, r);
    }

    /// <summary>
    /// One arrow path is built at the origin pointing right. The transform is moved to the centre
    /// and rotated step by step, so the total rotations are 0, 90, 270 and 180 degrees and the one
    /// path covers all four directions. Save and Restore in finally keep these transforms from
    /// carrying over to later drawing.
    /// </summary>
    private void DrawIndicators(Graphics g, Color color, PointF center, float radius)
    {
      if (!_map.Enabled || !_map.AllowTranslating) color = ControlPaint.LightLight(color);
      var graphicsState = g.Save();
      try
      {
        g.TranslateTransform(center.X, center.Y);
        using (var indicator = CreateIndicatorPath(PointF.Empty, radius))
        {
          using (var brush = new SolidBrush(color))
          {
            // right
            g.FillPath(brush, indicator);

            // down
            g.RotateTransform(90f);
            g.FillPath(brush, indicator);

            // left
            g.RotateTransform(180f);
            g.FillPath(brush, indicator);

            // up
            g.RotateTransform(-90f);
            g.FillPath(brush, indicator);
          }
        }
      }
      finally
      {
        g.Restore(graphicsState);
      }
    }

    /// <summary>
    /// The marker appears only while the tracker is tracking and the pan tracker reports movement;
    /// it is a 10x10 circle centred on the clamped point.
    /// </summary>
    private void DrawMarker(Graphics g, PointF center, float radius)
    {
      if (!_pan.Tracker.IsTracking) return;

      if (!((PanToolTracker)_pan.Tracker).TrackMoving) return;

      var pt = GetMarkerPoint(center, radius, _pan.Tracker.TrackPoint);

      var style = _pan.MarkerStyle;

      var markerRect = new RectangleF(pt.X - 5, pt.Y - 5, 10, 10);

      if (!RenderingUtils.IsBackgroundTransparent(style))
      {
        using (var brush = RenderingUtils.CreateBrush(style, markerRect, 1))
        {
          g.FillEllipse(brush, markerRect);
        }
      }

      if (!RenderingUtils.IsLineTransparent(style.Stroke))
      {
        using (var pen = RenderingUtils.CreatePen(style, 1))
        {
          g.DrawEllipse(pen, markerRect);
        }
      }
    }

    /// <summary>
    /// Points inside the circle are returned as they are. Points outside are scaled along the line
    /// from the centre back onto the circle. Example: centre (50,50), radius 25 and point (110,50)
    /// give dx 60 and ratio 2.4, so dx becomes 25 and the result is (75,50).
    /// </summary>
    private PointF GetMarkerPoint(PointF center, float panRadius, Point pt)
    {
      var dx = pt.X - center.X;
      var dy = pt.Y - center.Y;

      var hypotenuse = (float)Math.Sqrt(dx * dx + dy * dy);

      // if the point is inside the circle, no transform is needed
      var distanceRatio = hypotenuse / panRadius;
      if (distanceRatio <= 1)
        return pt;

      // compute the circle cross point
      dx /= distanceRatio;
      dy /= distanceRatio;

      return new PointF(center.X + dx, center.Y + dy);
    }

    /// <summary>
    /// Builds a triangle whose 8-unit vertical base sits radius/2 from the centre, with its tip 4
    /// units further out. For radius 25 the points are (12.5,-4), (12.5,4) and (16.5,0).
    /// </summary>
    private static System.Drawing.Drawing2D.GraphicsPath CreateIndicatorPath(PointF center, float radius)
    {
      var pt1 = new PointF(center.X + radius / 2, center.Y - 4);
      var pt2 = new PointF(pt1.X, center.Y + 4);
      var pt3 = new PointF(pt1.X + 4, center.Y);

      var path = new System.Drawing.Drawing2D.GraphicsPath();

      path.AddPolygon(new PointF[] {pt1, pt2, pt3});

      return path;
    }
  }
}
