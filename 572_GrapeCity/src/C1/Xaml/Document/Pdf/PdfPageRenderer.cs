/*
 * Draws a parsed PDF page onto a C1Graphics surface and builds a hit-test map of the page's
 * annotations. The base parser calls the overrides: ShowText hands glyph bytes to a font renderer,
 * DrawPath and PushClipPath turn a PdfPath into an IPath through CreatePath, and ProcessImage
 * draws images into a unit square. Each drawing override puts GraphicsState.Matrix in front of the
 * graphics transform and restores the previous transform afterwards. Clips are kept as a stack in
 * _currentClipping, so each PopClipPath must follow a matching PushClipPath.
 */
using C1.Xaml.Document.Util;
using C1.Xaml.Pdf;
using C1.Xaml.Pdf.Reader;
using C1.Xaml.Pdf.Reader.Font;
using C1.Xaml.Pdf.Reader.ImageFilter;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Pdf
{
  /// <summary>
  /// One annotation with its device-space corner bounds; Hyperlink stays null unless the annotation
  /// is a link whose target could be created.
  /// </summary>
  internal class PdfPageAnnotationMapItem
  {
    public Reader.PdfAnnotationBase Annotation;
    public C1TextBlockCoords[] Bounds;

    public C1Hyperlink Hyperlink;
  }

  internal class PdfPageAnnotationsMap : List<PdfPageAnnotationMapItem>
  {
    /// <summary>
    /// Items are scanned in list order and those without a hyperlink are skipped, so where link
    /// areas overlap the earlier item wins; null means no link area holds the point.
    /// </summary>
    public C1Hyperlink HitTest(Point pt)
    {
      for (int i = 0, count = Count; i < count; i++)
      {
        var ai= this[i];
        if (ai.Hyperlink != null)
        {
          for (int j = 0, boundsCount = ai.Bounds.Length; j < boundsCount; j++)
          {
            if (FC.Contains(ai.Bounds[j], pt))
              return ai.Hyperlink;
          }
        }
      }

      return null;
    }
  }

  internal class PdfPageRenderer : PdfPageParserBase
  {
    private PdfRenderer _renderer;
    private C1Graphics _graphics;
    /// <summary>
    /// Stack of active clips; the last entry is the most recently pushed and is the one PopClipPath
    /// releases.
    /// </summary>
    private List<C1Graphics.Clip> _currentClipping = new List<C1Graphics.Clip>();

    public PdfPageRenderer(PdfRenderer renderer, C1.Xaml.Pdf.PdfPage page, C1Graphics graphics): base(page, 96, 96)
    {
      _renderer = renderer;
      _graphics = graphics;
    }

    // create path from PdfPath object
    IPath CreatePath(PdfPath pdfPath, PdfFillRule fillRule)
    {
      //create new path 
      var path = _graphics.CreatePath();

      using (var ps = path.Open())
      {
        // EvenOdd becomes Alternate; every other rule becomes Winding.
        ps.SetFillMode(fillRule == PdfFillRule.EvenOdd ? FillMode.Alternate: FillMode.Winding);
        foreach (var sp in pdfPath.SubPaths)
        {
          // Each subpath opens a filled figure at its start point; segments that are neither line
          // nor Bezier segments are skipped.
          ps.BeginFigure(new Point(sp.X, sp.Y), FigureBegin.Filled);

          foreach (var sps in sp.Segments)
          {
            var lsps = sps as PdfLineSubPathSegment;
            if (lsps != null)
            {
              ps.AddLine(new Point(lsps.X, lsps.Y));
            }
            else
            {
              var bsps = sps as PdfBezierSubPathSegment;
              if (bsps != null)
                ps.AddBeizer(new Point(bsps.X1, bsps.Y1), new Point(bsps.X2, bsps.Y2), new Point(bsps.X3, bsps.Y3));
            }
          }
          ps.EndFigure(sp.Closed ? FigureEnd.Closed : FigureEnd.Open);
        }
        ps.Close();
      }

      return path;
    }

    // show text
    protected override void ShowText(byte[] str)
    {
      // The renderer is looked up from _renderer for the font selected in the current text state.
      var tr = _renderer.GetFontRenderer(GraphicsState.TextState.Tf);
      tr.Draw(_graphics, this, str);
    }

    // create image suitable for rendering
    protected override IPdfImage CreateImage(int width, int height, Windows.UI.Color? maskColor)
    {
      return _graphics.CreatePdfImage(width, height, maskColor);
    }

    // show image
    protected override void ProcessImage(PdfObject imageObject)
    {
      var image = CreateImage(imageObject);

      // A null image means the object could not be turned into a drawable image, so nothing is
      // drawn.
      if (image == null)
        return;

      using (image)
      {
        // Flips y inside the unit square: (0.5, 0.25) maps to (0.5, 0.75), so image rows are drawn
        // top-down once the current matrix is applied.
        var im = new Matrix(1, 0, 0, -1, 0, 1);
        im = im.Multiply(GraphicsState.Matrix);

        var backTransform = _graphics.Transform;
        _graphics.Transform = im.Multiply(_graphics.Transform);

        _graphics.DrawPdfImage(image, new Rect(0, 0, 1, 1));

        // Restored so that later drawing is not affected by this image's transform.
        _graphics.Transform = backTransform;
      }
    }

    static Util.CapStyle ToCapStyle(C1.Xaml.Pdf.Reader.PdfLineCapStyle cs)
    {
      switch(cs)
      {
        case Reader.PdfLineCapStyle.Butt:
          return CapStyle.Flat;
        case Reader.PdfLineCapStyle.Square:
          return CapStyle.Square;
        case Reader.PdfLineCapStyle.Round:
          return CapStyle.Round;
      }

      // Any other cap style falls back to Flat.
      return CapStyle.Flat;
    }

    static Util.LineJoin ToLineJoin(C1.Xaml.Pdf.Reader.PdfLineJoinStyle lj)
    {
      switch (lj)
      {
        case C1.Xaml.Pdf.Reader.PdfLineJoinStyle.Bevel:
          return LineJoin.Bevel;
        case Reader.PdfLineJoinStyle.Miter:
          return LineJoin.Miter;
        case C1.Xaml.Pdf.Reader.PdfLineJoinStyle.Round:
          return LineJoin.Round;
      }

      // Any other join style falls back to Miter.
      return LineJoin.Miter;
    }

    /// <summary>
    /// A null fillRule means stroke only, and the path is then built with NonZeroWinding; when both
    /// are set the fill is drawn first so the stroke lies on top.
    /// </summary>
    protected override void DrawPath(PdfPath path, bool stroke, PdfFillRule? fillRule)
    {
      var im = new Matrix(1, 0, 0, 1, 0, 0);
      im = im.Multiply(GraphicsState.Matrix);
      var backTransform = _graphics.Transform;
      _graphics.Transform = im.Multiply(_graphics.Transform);

      using (var p = CreatePath(path, fillRule.HasValue ? fillRule.Value : PdfFillRule.NonZeroWinding))
      {
        if (fillRule.HasValue)
        {
          var fl = GraphicsState.FillColor;
          _graphics.FillPath(fl.Color, p);
        }

        if (stroke)
        {
          var sl = GraphicsState.StrokeColor;
          var ps = new PenStyle();
          ps.StartCap = ToCapStyle(GraphicsState.LineCapStyle);
          ps.EndCap = ps.StartCap;
          ps.DashCap = ps.StartCap;
          ps.LineJoin = ToLineJoin(GraphicsState.LineJoinStyle);

          if (ps.StartCap == CapStyle.Flat && path.SubPaths.Count == 1 && path.SubPaths[0].Segments.Count == 1)
          {
            // With a Miter LineJoin the graphics class draws the path at the wrong size if the single subpath 
            // is flat and contains a single line segment.
            ps.LineJoin = LineJoin.Bevel;
          }

          ps.MiterLimit = (float)(GraphicsState.MiterLimit);
          ps.DashOffset = (float)GraphicsState.LineDashPhase;
          if (GraphicsState.LineDashPattern != null && GraphicsState.LineDashPattern.Length > 0)
          {
            var dasharr = new float[GraphicsState.LineDashPattern.Length];
            // Dash lengths are divided by the line width, with a floor of 1: pattern [6, 3] at
            // width 3 becomes [2, 1], while at width 0.5 it stays [6, 3].
            var lw = Math.Max(1, GraphicsState.LineWidth);
            for (int i = 0; i < dasharr.Length; i++)
            {
              dasharr[i] = (float)(GraphicsState.LineDashPattern[i] / lw);
            }
            ps.DashPattern = dasharr;
          }
          else
            ps.DashStyle = DashStyle.Solid;

          _graphics.DrawPath(p, sl.Color, GraphicsState.LineWidth, ps);
        }
      }

      _graphics.Transform = backTransform;
    }

    protected override void PushClipPath(PdfPath path, PdfFillRule fillRule)
    {
      // clip path is already converted to device coordinates
      // so convert clipping path in advance
      var im = new Matrix(1, 0, 0, 1, 0, 0);
      im = im.Multiply(GraphicsState.Matrix);

      var backTransform = _graphics.Transform;
      _graphics.Transform = im.Multiply(_graphics.Transform);

      // The region is created while the current matrix is applied, so it keeps that placement
      // after the transform is restored below.
      var reg = _graphics.CreateClipRegion(CreatePath(path, fillRule));

      _currentClipping.Add(_graphics.SetClip(reg));

      _graphics.Transform = backTransform;
    }

    protected override void PopClipPath()
    {
      // Disposes the most recent clip before removing it; calling this with an empty stack indexes
      // -1 and throws.
      _currentClipping[_currentClipping.Count - 1].Dispose();
      _currentClipping.RemoveAt(_currentClipping.Count - 1);
    }

    public PdfPageAnnotationsMap BuildAnnotationsMap()
    {
      var map = new PdfPageAnnotationsMap();
      var annots = LoadAnnotations();
      // A page with no annotations yields an empty map, not null.
      if (annots == null || annots.Count <= 0)
        return map;

      var ctm = m_UserToDeviceMatrix;
      // calculate annotations coordinate
      foreach (var anot in annots)
      {
        var mi = new PdfPageAnnotationMapItem();
        mi.Annotation = anot;

        var b = new C1TextBlockCoords();
        // The annotation rectangle's X,Y and Right,Bottom corners go to device space, and TR and
        // BL are rebuilt from them, so the bounds form an axis-aligned box in device coordinates.
        b.TL = ctm.Transform(anot.Rect.X, anot.Rect.Y);
        b.BR = ctm.Transform(anot.Rect.Right, anot.Rect.Bottom);
        b.TR = new Point(b.BR.X, b.TL.Y);
        b.BL = new Point(b.TL.X, b.BR.Y);

        mi.Bounds = new[]{ b };

        var linkAnnot = anot as Reader.PdfLink;
        if (linkAnnot != null)
        {
          // When no target comes from the action or destination, Hyperlink stays null and HitTest
          // ignores this item.
          var target = TorveRexDocumentSource.CreateLinkTarget(linkAnnot.Action, linkAnnot.Dest);
          if (target != null)
            mi.Hyperlink = new C1Hyperlink(target, anot.Contents);
        }

        map.Add(mi);
      }
     

      return map;
    }

  }
}
