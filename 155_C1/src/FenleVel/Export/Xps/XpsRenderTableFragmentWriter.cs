/*
 * Writes a table fragment to XPS by letting the table fragment run its own drawing and call back
 * into this writer for each step. WriteContent computes the content draw rectangles at the page's
 * XPS DPI on both axes. It then hands over four callbacks: background fills, cells, grid lines and
 * rectangles. Each cell is written through a writer created for the cell's own fragment type, so
 * nested content reuses the same writers.
 */
using System;
using System.Drawing;
using C1.FenleVel;
using C1.FenleVel.Scripting;
using C1.FenleVel.Util;
using C1.TalleRen;
using C1.FenleVel.Export.Xps;

namespace C1.FenleVel.Export.Xps
{
  internal class XpsRenderTableFragmentWriter : XpsRenderFragmentWriter
  {
    public XpsRenderTableFragmentWriter (RenderFragment rf, XpsC1MarkupWriter xc1mw)
      : base(rf, xc1mw)
    {
    }

    public override void WriteContent (Rectangle draw, Rectangle clip)
    {
      DrawParams dp = _rf.GetContentDrawRects(draw, clip, _xc1mw.XpsC1DocPage.XpsDpi, _xc1mw.XpsC1DocPage.XpsDpi, false, true, IntPtr.Zero);
      (_rf as RenderTableFragment).DrawTableFragment(
        _xc1mw.XpsC1DocPage.XpsDpi,
        _xc1mw.XpsC1DocPage.XpsDpi,
        dp,
        new RenderTableFragment.FillRectangleDelegate(_fillRectangleCallback),
        new RenderTableFragment.DrawCellDelegate(_drawCellCallback),
        new RenderTableFragment.DrawLineDelegate(_drawLineCallback),
        new RenderTableFragment.DrawRectangleDelegate(_drawRectangleCallback),
        null);
    }

    void _fillRectangleCallback(object cookie, Rectangle rc, Style style, IScriptContext context)
    {
      _xc1mw.WriteC1Background(rc, RoundRectangleD.Empty, style, context, null);
    }

    /// <summary>
    /// Each cell is written in the order background, content in the inner rectangle, then borders,
    /// so the borders are drawn over the content. The background clip takes rounded corners from
    /// the cell's own style.
    /// </summary>
    void _drawCellCallback(object cookie, RenderFragment rf, Rectangle drawRc, Rectangle clipRc, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
    {
      FragmentRectangles cellRcs = new FragmentRectangles(rf, _xc1mw.XpsC1DocPage.XpsDpi, drawRc);

      XpsRenderFragmentWriter rfw = CreateFragmentWriter(rf, _xc1mw);
      if (cellRcs.HasBackground)
      {
        rfw.WriteBackground(cellRcs.Background, _xc1mw.XpsC1DocPage.MakeRoundBordersRectangle(cellRcs.BackgroundClip, rf.RenderObject.Style, rf));
      }
      rfw.WriteContent(cellRcs.InnerDraw, clipRc);
      if (cellRcs.HasBorders)
      {
        rfw.WriteBorders(cellRcs.Borders, cellRcs.BordersThickness);
      }
    }

    void _drawLineCallback(object cookie, Point p1, Point p2, LineDef lineDef, float lineWidth)
    {
      _xc1mw.DrawLine(p1, p2, lineDef.Color, lineWidth, XpsMarkupWriter.LineCap.Flat, XpsUtil.GetDashArray(lineDef));
    }

    void _drawRectangleCallback(object cookie, Rectangle rc, LineDef lineDef, float lineWidth)
    {
      _xc1mw.DrawRectangle(rc, lineDef.Color, lineWidth);
    }
  }
}
