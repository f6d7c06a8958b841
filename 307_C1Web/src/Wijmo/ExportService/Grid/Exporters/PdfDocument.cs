/*
 * Draws grid export output into a PDF, mapping every caller coordinate into page space first. One
 * matrix, rebuilt whenever Margins or Scale changes, shifts points by the left and top margins
 * after scaling them. Sizes, corner radii and font sizes are only scaled, never shifted.
 * GetRectangle runs the inverse matrix so callers can lay out content in unscaled units that fit
 * inside the margins.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Web;
using C1.TorveRex;
using C1.Web.Wijmo.ExportService.Models;
using C1.Web.Wijmo.ExportService.Models.Excels;

namespace C1.Web.Wijmo.ExportService.Grid.Exporters
{
  /// <summary>
  /// Wraps TorveRexDocument so every coordinate, size and font is shifted by the margins and scaled
  /// before it is drawn.
  /// </summary>
  internal class PdfDocument
  {
    private readonly TorveRexDocument _pdf;
    private Margins _margins;
    private float _scale = 1;
    private Matrix _matrix = new Matrix();
    private Matrix _invertMatrix = new Matrix();

    public PdfDocument(PdfSetting setting)
    {
      _pdf = new TorveRexDocument();
      PdfSetting.ApplySettings(_pdf, setting);

      Margins = setting.Margins;
    }

    public float Scale
    {
      get { return _scale; }
      set
      {
        // Skips rebuilding the matrices when the value is effectively unchanged.
        if (Math.Abs(_scale - value) < float.Epsilon) return;
        _scale = value;
        SetTransforms();
      }
    }

    public Margins Margins
    {
      get { return _margins; }
      set
      {
        _margins = value;
        SetTransforms();
      }
    }

    /// <summary>
    /// The constructor sets Margins, which calls this, so the matrices match the settings before
    /// anything is drawn.
    /// </summary>
    private void SetTransforms()
    {
      _matrix = new Matrix();
      _matrix.Translate(Margins.Left, Margins.Top);
      // Prepending the scale makes a point scale first and shift second; with left margin 36 and
      // scale 0.5, x=100 maps to 36+50=86.
      _matrix.Scale(_scale, _scale, MatrixOrder.Prepend);
      // The inverse is computed once here and reused by GetRectangle.
      _invertMatrix = _matrix.Clone();
      _invertMatrix.Invert();
    }

    /// <summary>
    /// Takes the page area inside the margins and undoes the transform; at scale 0.5 the returned
    /// width is twice the page-space width, so content laid out to it fills the area once scaled.
    /// </summary>
    public RectangleF GetRectangle()
    {
      var pageRect = _pdf.PageRectangle;
      return InvertTransformRect(new RectangleF(pageRect.Left + Margins.Left, pageRect.Top + Margins.Top, pageRect.Width - Margins.Width, pageRect.Height - Margins.Height));
    }

    private void TransformPoints(PointF[] points)
    {
      _matrix.TransformPoints(points);
    }

    private void TransformStartEnd(ref PointF start, ref PointF end)
    {
      Utils.TransformStartEnd(_matrix, ref start, ref end);
    }

    private RectangleF TransformRect(RectangleF rect)
    {
      rect = Utils.TransformRectangle(_matrix, rect);
      return rect;
    }

    private RectangleF InvertTransformRect(RectangleF rect)
    {
      rect = Utils.TransformRectangle(_invertMatrix, rect);
      return rect;
    }

    private SizeF TransformSize(SizeF size)
    {
      return new SizeF(TransformLength(size.Width), TransformLength(size.Height));
    }

    /// <summary>
    /// Scales without translating, which suits widths, heights and font sizes rather than
    /// positions.
    /// </summary>
    internal float TransformLength(float length)
    {
      return length*_scale;
    }

    /// <summary>
    /// Builds a new font in points at the scaled size; callers dispose it after drawing.
    /// </summary>
    private Font CreateTransformedFont(Font font)
    {
      float transformedSize = TransformLength(font.SizeInPoints);
      return new Font(font.FontFamily, transformedSize, font.Style, GraphicsUnit.Point);
    }

    public void Save(Stream outputStream)
    {
      _pdf.Save(outputStream);
    }

    public void NewPage()
    {
      _pdf.NewPage();
    }

    public void DrawLine(Pen pen, PointF start, PointF end)
    {
      TransformStartEnd(ref start, ref end);
      _pdf.DrawLine(pen, start, end);
    }

    public void AddLink(string link, RectangleF rect)
    {
      rect = TransformRect(rect);
      _pdf.AddLink(link, rect);
    }

    public void DrawImage(Image image, RectangleF rect, RectangleF clip)
    {
      rect = TransformRect(rect);
      clip = TransformRect(clip);
      _pdf.DrawImage(image, rect, clip);
    }

    public void FillRectangle(SolidBrush brush, RectangleF area, SizeF corner = default(SizeF))
    {
      area = TransformRect(area);
      corner = TransformSize(corner);
      _pdf.FillRectangle(brush, area, corner);
    }

    public int DrawString(string text, Font font, Brush brush, RectangleF rect, StringFormat stringFormat, int offset = 0)
    {
      rect = TransformRect(rect);
      using (var transformedFont = CreateTransformedFont(font))
        return _pdf.DrawString(text, transformedFont, brush, rect, offset, stringFormat);
    }

    public void DrawRectangle(Pen pen, RectangleF area, SizeF corner)
    {
      area = TransformRect(area);
      corner = TransformSize(corner);
      _pdf.DrawRectangle(pen, area, corner);
    }

    public void DrawLines(Pen pen, PointF[] lines)
    {
      // Copies the array first because TransformPoints changes it in place, which would otherwise
      // alter the caller's points.
      lines = lines.ToArray();
      TransformPoints(lines);
      _pdf.DrawLines(pen, lines);
    }

    public int DrawStringHtml(string html, Font font, SolidBrush brush, RectangleF rectangleF, int offset)
    {
      rectangleF = TransformRect(rectangleF);
      using(var transformFont = CreateTransformedFont(font))
      return _pdf.DrawStringHtml(html, transformFont, brush, rectangleF, offset);
    }
  }
}
