/*
 * Draws a line fragment as one XPS line. Its resolved points are converted to page pixels, offset
 * by the draw location, and only the first two are stroked with the style's shape line; the
 * children follow.
 */
using System.Drawing;
using C1.FenleVel.Util;
using C1.TalleRen;

namespace C1.FenleVel.Export.Xps
{
  internal class XpsRenderLineFragmentWriter : XpsRenderShapeFragmentWriter
  {
    public XpsRenderLineFragmentWriter(RenderFragment rf, XpsC1MarkupWriter xc1mw)
      : base(rf, xc1mw)
    {
    }

    public override void WriteContent(Rectangle draw)
    {
      RenderLineFragment rlf = _rf as RenderLineFragment;

      PointD[] pd = ResolvedPointsToXpsPixels(rlf.Line.ResolvedPoints, draw.Location);
      LineDef line = rlf.RenderObject.Style.GetShapeLine(_rf);
      _xc1mw.DrawLine(pd[0], pd[1], line.Color, ShapeLineWidthToXpsPixel(), XpsMarkupWriter.LineCap.Flat, XpsUtil.GetDashArray(line));
      WriteChildren(draw);
    }
  }
}
