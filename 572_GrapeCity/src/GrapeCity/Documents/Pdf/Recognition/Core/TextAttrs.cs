/*
 * Holds a text font, its sizes, its rendering mode and its colours. It compares two sets of these
 * within a size tolerance and exposes them through ITextAttrs.
 */
using System;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Text;
using System.Drawing;
using GrapeCity.Documents.Pdf.TextMap;
using static GrapeCity.Documents.Pdf.Graphics.ColorSpaces.ColorSpace;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
  internal class TextAttrs : ITextAttrs
  {
    public Font Font;
    public float FontSizeX;
    public float FontSizeY;
    public TextRenderingMode RenderingMode;
    public ColorBase StrokeColor;
    public byte StrokeAlpha;
    public ColorBase NonstrokeColor;
    public byte NonstrokeAlpha;

    public bool Equals(TextAttrs other, float coefPrecision)
    {
      if (Font != other.Font) return false;
      if (RenderingMode != other.RenderingMode) return false;
      // Sizes match when their gap is at most coefPrecision times the smaller size. For example,
      // 10 and 10.4 with 0.05 allow a gap of 0.5, so they match.
      if ((Math.Abs(FontSizeX - other.FontSizeX) > coefPrecision * Math.Min(FontSizeX, other.FontSizeX))) return false;
      if ((Math.Abs(FontSizeY - other.FontSizeY) > coefPrecision * Math.Min(FontSizeY, other.FontSizeY))) return false;
      // Fill colour and alpha matter only for modes that fill, and stroke colour and alpha only
      // for modes that stroke; other modes skip colour entirely.
      if (RenderingMode == TextRenderingMode.Fill || RenderingMode == TextRenderingMode.FillClip || RenderingMode == TextRenderingMode.FillStroke || RenderingMode == TextRenderingMode.FillStrokeClip)
      {
        if (NonstrokeAlpha != other.NonstrokeAlpha) return false;
        if (!NonstrokeColor.Equals(other.NonstrokeColor)) return false;
      }
      if (RenderingMode == TextRenderingMode.Stroke || RenderingMode == TextRenderingMode.StrokeClip || RenderingMode == TextRenderingMode.FillStroke || RenderingMode == TextRenderingMode.FillStrokeClip)
      {
        if (StrokeAlpha != other.StrokeAlpha) return false;
        if (!StrokeColor.Equals(other.StrokeColor)) return false;
      }
      return true;
    }

    Font ITextAttrs.Font => Font;

    /// <summary>
    /// Reports the smaller of the horizontal and vertical sizes.
    /// </summary>
    float ITextAttrs.FontSize => Math.Min(FontSizeX, FontSizeY);

    TextRenderingMode ITextAttrs.RenderingMode => RenderingMode;

    /// <summary>
    /// Returns null when the colour cannot be decoded with the given alpha.
    /// </summary>
    Color? ITextAttrs.StrokeColor => StrokeColor.TryDecodeColor(StrokeAlpha, out var color) ? (Color?)color : null;

    Color? ITextAttrs.NonstrokeColor => NonstrokeColor.TryDecodeColor(NonstrokeAlpha, out Color color) ? (Color?)color : null;
  }
}
