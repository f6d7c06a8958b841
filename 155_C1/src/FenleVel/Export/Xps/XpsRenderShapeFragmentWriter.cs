/*
 * Base for shape fragment writers: it converts resolved render-unit geometry into XPS pixels and
 * writes polygons using the style's shape line and fill. Coordinates are scaled by the page's
 * render-unit-to-pixel conversion, then shifted by an offset that is not scaled, so callers pass
 * the draw location already in pixels. WritePolygon chooses a fill path for closed shapes and
 * falls back to a plain outline when nothing was filled.
 */
using C1.FenleVel.Util;
using C1.TalleRen;

namespace C1.FenleVel.Export.Xps
{
  internal abstract class XpsRenderShapeFragmentWriter : XpsRenderFragmentWriter
  {
    public XpsRenderShapeFragmentWriter(RenderFragment rf, XpsC1MarkupWriter xc1mw)
      : base (rf, xc1mw)
    { 
    }

    /// <summary>
    /// X and Y are scaled and then offset; width and height are only scaled, because a size does
    /// not move with the origin.
    /// </summary>
    protected RectangleD ResolvedRectangleToXpsPixels(RectangleD resolvedRc, PointD offset)
    {
      return new RectangleD(
                              offset.X + _xc1mw.XpsC1DocPage.RuToXpsPixel(resolvedRc.X),
                              offset.Y + _xc1mw.XpsC1DocPage.RuToXpsPixel(resolvedRc.Y),
                              _xc1mw.XpsC1DocPage.RuToXpsPixel(resolvedRc.Width),
                              _xc1mw.XpsC1DocPage.RuToXpsPixel(resolvedRc.Height));
    }

    protected PointD[] ResolvedPointsToXpsPixels(PointD[] resolvedPoints, PointD offset)
    {
      PointD[] pd = new PointD[resolvedPoints.Length];
      for (int i = 0; i < pd.Length; ++i)
      {
        pd[i].X = offset.X + _xc1mw.XpsC1DocPage.RuToXpsPixel(resolvedPoints[i].X);
        pd[i].Y = offset.Y + _xc1mw.XpsC1DocPage.RuToXpsPixel(resolvedPoints[i].Y);
      }
      return pd;
    }

    protected double ShapeLineWidthToXpsPixel()
    {
      return _xc1mw.XpsC1DocPage.UnitToXpsPixel(_rf.RenderObject.Style.GetShapeLine(_rf).Width);
    }

    /// <summary>
    /// Closed shapes with a non-empty solid colour are filled and outlined in one call. Otherwise a
    /// linear gradient brush is converted to a GDI+ brush, which is disposed after drawing, and any
    /// other brush goes through the fallback painter. Open shapes, and closed shapes with no fill,
    /// are only outlined.
    /// </summary>
    protected void WritePolygon(System.Drawing.Rectangle draw, PointD[] points, bool closed)
    {
      bool filled = false;
      if (closed)
      {
        System.Windows.Media.Color fillColor = _rf.RenderObject.Style.GetShapeFillColor(_rf);
        LineDef line = _rf.RenderObject.Style.GetShapeLine(_rf);
        if (!Utils.IsColorEmpty(fillColor))
        {
          _xc1mw.DrawFilledPolygon(points, line.Color, ShapeLineWidthToXpsPixel(), XpsMarkupWriter.LineCap.Flat, fillColor, XpsUtil.GetDashArray(line));
          filled = true;
        }
        else
        {
          System.Windows.Media.Brush brush = _rf.RenderObject.Style.GetShapeFillBrush(_rf);
          if (brush != null)
          {
            System.Windows.Media.LinearGradientBrush lgb = brush as System.Windows.Media.LinearGradientBrush;
            if (lgb != null)
            {
              using (System.Drawing.Drawing2D.LinearGradientBrush b = Utils.FromWpfBrush(lgb) as System.Drawing.Drawing2D.LinearGradientBrush)
              {
                _xc1mw.DrawFilledPolygon(points, line.Color, ShapeLineWidthToXpsPixel(), XpsMarkupWriter.LineCap.Flat, XpsUtil.GetDashArray(line), b, draw);
              }
              filled = true;
            }
            else
            {
              // Brush kinds other than linear gradients are not written as native markup; the
              // content painter renders the whole draw rectangle through the fallback, without a
              // clip.
              _xc1mw.FallbackWrite(draw, System.Drawing.Rectangle.Empty, ContentPainter, null, null);
              filled = true;
            }
          }
        }
      }
      // Reached when the shape is open, or closed with neither a colour nor a brush. The closed
      // flag is passed on so the outline joins its ends only for closed shapes.
      if (!filled)
      {
        LineDef line = _rf.RenderObject.Style.GetShapeLine(_rf);
        _xc1mw.DrawPolygon(points, closed, line.Color, ShapeLineWidthToXpsPixel(), XpsMarkupWriter.LineCap.Flat, XpsUtil.GetDashArray(line));
      }
    }
  }
}
