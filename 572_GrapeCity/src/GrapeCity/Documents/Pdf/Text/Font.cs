/*
 * Models a PDF font object: it parses the font dictionary, turns string bytes into cached
 * character records, draws glyph runs and builds text blocks with geometry for the text-extraction
 * code. Parser.TryParse picks a subclass from the Subtype name, then calls Read to load BaseFont
 * and ToUnicode. Per-code work goes through m_Renderer, which Draw, GetMapFontMetrics and
 * BuildVTextBlock create lazily from the document. ReadChar with a CharInfo uses that renderer, so
 * one of those calls must come first. Fallback system fonts are picked from the descriptor
 * attributes and then from style suffixes parsed out of the font names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Text;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Text.CMap;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Text;
using static System.Math;

namespace GrapeCity.Documents.Pdf.Text
{
  internal abstract class Font : PdfIndirectSerializableObject
  {
    /// <summary>
    /// Suffix table used by ParseBaseFont. The list is walked in order and a style part may match
    /// several entries, but each attribute is only filled while still unset. For "-Narrow-Bold",
    /// "Bold" sets the weight first, the "-Narrow-Bold" entry then sets the stretch to Condensed,
    /// and "-Narrow" changes nothing.
    /// </summary>
    private static readonly List<FontStyleAbbreviation> s_RenderStyleAbbreviations =
      new List<FontStyleAbbreviation>()
      {
    new FontStyleAbbreviation("Bold", FontWeight.Bold),
    new FontStyleAbbreviation("Gras", FontWeight.Bold),
    new FontStyleAbbreviation("-Bd", FontWeight.Bold),
    new FontStyleAbbreviation("It", null, null, true),
    new FontStyleAbbreviation("Ob", null, null, true),
    new FontStyleAbbreviation("-Narrow-Bold", FontWeight.Bold, FontStretch.Condensed),
    new FontStyleAbbreviation("-Narrow", null, FontStretch.Condensed),
      };

    /// <summary>
    /// A null Weight, Stretch or Italic means the abbreviation says nothing about that attribute.
    /// </summary>
    class FontStyleAbbreviation
    {
      public string Name;
      public FontWeight? Weight;
      public FontStretch? Stretch;
      public bool? Italic;

      public FontStyleAbbreviation(string name, FontWeight? weight, FontStretch? stretch = null, bool? italic = null)
      {
        Name = name;
        Weight = weight;
        Stretch = stretch;
        Italic = italic;
      }
    }

    /// <summary>
    /// Candidate set passed to the default provider when the document's system font provider finds
    /// no match.
    /// </summary>
    private static readonly List<GrapeCity.Documents.Text.Font>
      s_RenderHelveticaFonts =
        new List<GrapeCity.Documents.Text.Font>()
        {
          StandardFonts.Helvetica,
          StandardFonts.HelveticaBold,
          StandardFonts.HelveticaBoldItalic,
          StandardFonts.HelveticaItalic
        };

    /// <summary>
    /// Raw BaseFont name as read from the dictionary, or null when absent.
    /// </summary>
    private string _baseFont;

    private CMapBase _toUnicode;

    internal abstract bool TryGetGlyphWidth(uint pdfCode, out float width);

    /// <summary>
    /// Callers loop until this returns false, so it must advance p past each code it reads and
    /// return false once no further code can be read.
    /// </summary>
    internal abstract bool ReadChar(PdfString str, ref int p, out uint pdfCode, out int pdfCodeLength);

    internal abstract string Subtype { get; }

    internal abstract EmbeddedFontProgramBase EmbeddedFontProgram { get; }

    public abstract bool IsEmbedded { get; }

    public abstract FontDescriptor GetFontDescriptor();

    public abstract GrapeCity.Documents.Text.Font CreateNativeFont();

    public abstract bool TryGetUnicode(uint pdfCode, out string unicode);

    /// <summary>
    /// Created on first use and then reused, so its CharInfo cache persists for the life of this
    /// font.
    /// </summary>
    private protected Renderer m_Renderer;
    private protected abstract Renderer CreateRenderer(GcPdfDocument doc);

    /// <summary>
    /// Fills only those outputs still empty or null; values already set are kept. For
    /// "ABCDEF+Arial-BoldItalic", the prefix is dropped and the family becomes "Arial". The style
    /// "-BoldItalic" matches "Bold" and "It", giving Bold and italic true, while the stretch stays
    /// null.
    /// </summary>
    internal static void ParseBaseFont(
      string baseFont,
      ref string fontFamily,
      ref FontWeight? fontWeight,
      ref FontStretch? fontStretch,
      ref bool? fontItalic)
    {
      if (string.IsNullOrEmpty(baseFont))
        return;
      // Nothing can be added when all four attributes are already known.
      if (!string.IsNullOrEmpty(fontFamily) && fontWeight.HasValue && fontStretch.HasValue && fontItalic.HasValue)
        return;
      // Everything up to and including the first '+' is removed; a leading '/' is stripped only
      // when there is no '+'.
      int idx = baseFont.IndexOf('+');
      if (idx >= 0)
        baseFont = baseFont.Substring(idx + 1);
      else if (baseFont.StartsWith("/"))
        baseFont = baseFont.Substring(1);
      // The family part is the leading run of letters and digits; the first other character starts
      // the style part.
      idx = 0;
      while (idx < baseFont.Length && char.IsLetterOrDigit(baseFont[idx]))
        ++idx;
      if (idx < baseFont.Length)
      {
        if (string.IsNullOrEmpty(fontFamily))
          fontFamily = baseFont.Substring(0, idx);
        string style = baseFont.Substring(idx);
        foreach (FontStyleAbbreviation styleAbbreviation in Font.s_RenderStyleAbbreviations)
        {
          if (style.Contains(styleAbbreviation.Name))
          {
            if (styleAbbreviation.Italic.HasValue && !fontItalic.HasValue)
              fontItalic = styleAbbreviation.Italic;
            if (styleAbbreviation.Stretch.HasValue && !fontStretch.HasValue)
              fontStretch = styleAbbreviation.Stretch;
            if (styleAbbreviation.Weight.HasValue && !fontWeight.HasValue)
              fontWeight = styleAbbreviation.Weight;
          }
        }
      }
      else
      {
        // A name made only of letters and digits has no style part, so at most the family is set.
        if (!string.IsNullOrEmpty(fontFamily))
          return;
        fontFamily = baseFont;
      }
    }

    /// <summary>
    /// Subclasses override this to read their own entries. A missing BaseFont leaves the name null.
    /// </summary>
    internal virtual void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      _baseFont = pdh.GetName("BaseFont", null);
      _toUnicode = pdh.GetObject<CMapBase, CMapBase, object>(doc, "ToUnicode", CMapBase.Parser.Instance);
    }

    /// <summary>
    /// Relies on m_Renderer already existing; the resulting CharInfo comes from its per-code cache.
    /// </summary>
    internal bool ReadChar(PdfString str, ref int p, out CharInfo ci)
    {
      uint pdfCode;
      int pdfCodeLength;
      if (!ReadChar(str, ref p, out pdfCode, out pdfCodeLength))
      {
        ci = null;
        return false;
      }
      ci = m_Renderer.GetCharInfo(pdfCode, pdfCodeLength);
      return true;
    }

    /// <summary>
    /// Unknown attributes default to normal weight, normal stretch and upright. The text drawn with
    /// this font and its descriptor are also passed, so the provider can take them into account.
    /// </summary>
    internal virtual GrapeCity.Documents.Text.Font GetFallbackFont(GcPdfDocument doc)
    {
      var stat = doc.GetFontText(this);
      var descriptor = GetFontDescriptor();
      string fontFamily;
      FontWeight? fontWeight;
      FontStretch? fontStretch;
      bool? fontItalic;
      GetFontAttributes(out fontFamily, out fontWeight, out fontStretch, out fontItalic);
      FontWeight w = fontWeight.HasValue ? fontWeight.Value : FontWeight.Normal;
      FontStretch s = fontStretch.HasValue ? fontStretch.Value : FontStretch.Normal;
      bool i = fontItalic.HasValue ? fontItalic.Value : false;
      // Searches the document's own font collection when set, else the system fonts.
      var font = doc.SystemFontProvider.GetSystemFont(doc.FontCollection ?? FontCollection.SystemFonts, fontFamily, w, s, i, stat, descriptor);
      // When nothing is found, one of the standard Helvetica faces is chosen by the same
      // attributes.
      if(font == null)
        font = DefaultSystemFontProvider.Instance.GetSystemFont(Font.s_RenderHelveticaFonts, fontFamily, w, s, i, stat, descriptor);
      return font;
    }

    internal RectangleF MaxGlyphRect => m_Renderer.MaxGlyphRect;

    internal CMapBase ToUnicode
    {
      get { return _toUnicode; }
      set { _toUnicode = value; }
    }

    internal class RendererFontInfo
    {
      public string PdfFontBaseFont;
    }


    /// <summary>
    /// Per-font-type drawing helper: it caches one CharInfo per PDF code and keeps scratch arrays
    /// that subclasses fill before calling the DrawGlyphs helpers.
    /// </summary>
    internal abstract class Renderer
    {
      /// <summary>
      /// Parallel arrays indexed by glyph position in the current run. Only the first length
      /// entries passed to the draw calls are meaningful.
      /// </summary>
      protected ushort[] m_Glyphs = new ushort[c_DefLength];
      protected string[] m_GlyphUtf16 = new string[c_DefLength];
      protected float[] m_GlyphAdvances = new float[c_DefLength];
      protected float[] m_GlyphVx = new float[c_DefLength];
      protected float[] m_GlyphVy = new float[c_DefLength];

      private const int c_DefLength = 100;
      public readonly Font PdfFont;
      /// <summary>
      /// The cache is keyed by code alone, so the first code length seen for a code is the one
      /// kept.
      /// </summary>
      private Dictionary<uint, CharInfo> _chars = new Dictionary<uint, CharInfo>();
      public RectangleF MaxGlyphRect;

      public Renderer(Font pdfFont)
      {
        PdfFont = pdfFont;
      }

      /// <summary>
      /// Unions the bounds of all non-null glyphs and converts them to em units, with Y set to the
      /// top edge. With unitsPerEm 1000 and bounds x -100..900 and y -200..800, the result is
      /// (-0.1, 0.8, 1.0, 1.0).
      /// </summary>
      protected static RectangleF GetMaxGlyphRect(GlyphTable tbl, int unitsPerEm)
      {
        short xMin = short.MaxValue;
        short xMax = short.MinValue;
        short yMin = short.MaxValue;
        short yMax = short.MinValue;
        foreach (GlyphTable.Glyph glyph in tbl.Glyphs)
        {
          if (glyph != null)
          {
            xMin = Min(xMin, glyph.XMin);
            xMax = Max(xMax, glyph.XMax);
            yMin = Min(yMin, glyph.YMin);
            yMax = Max(yMax, glyph.YMax);
          }
        }
        return new RectangleF((float)xMin / unitsPerEm, (float)yMax / unitsPerEm,
              (float)(xMax - xMin) / unitsPerEm, (float)(yMax - yMin) / unitsPerEm);
      }

      /// <summary>
      /// Same union for CFF outlines, scaled by CharSpaceToEm. Each charstring's commands are
      /// fetched before its bounds are read.
      /// </summary>
      protected static RectangleF GetMaxGlyphRect(CffTable tbl)
      {
        float xMin = float.MaxValue;
        float xMax = float.MinValue;
        float yMin = float.MaxValue;
        float yMax = float.MinValue;
        foreach (CffTable.CharString charString in tbl.CharStrings)
        {
          if (charString != null)
          {
            charString.GetCommands(tbl);
            xMin = Min(xMin, charString.XMin);
            xMax = Max(xMax, charString.XMax);
            yMin = Min(yMin, charString.YMin);
            yMax = Max(yMax, charString.YMax);
          }
        }
        return new RectangleF(xMin * tbl.CharSpaceToEm, yMax * tbl.CharSpaceToEm,
              (xMax - xMin) * tbl.CharSpaceToEm, (yMax - yMin) * tbl.CharSpaceToEm);
      }

      /// <summary>
      /// A missing glyph gives RectangleF.Empty. xScale stretches only X and Width, so a scale of
      /// 0.5 halves the left edge and the width and leaves the vertical values as they are.
      /// </summary>
      protected static RectangleF GetGlyphRect(GlyphTable tbl, ushort glyphIndex, int unitsPerEm, float xScale = 1)
      {
        GlyphTable.Glyph glyph = tbl.Glyphs[glyphIndex];
        if (glyph == null)
          return RectangleF.Empty;

        var rc = new RectangleF(
              (float)glyph.XMin / unitsPerEm, (float)glyph.YMax / unitsPerEm,
              (float)(glyph.XMax - glyph.XMin) / unitsPerEm, (float)(glyph.YMax - glyph.YMin) / unitsPerEm);
        rc.X *= xScale;
        rc.Width *= xScale;

        return rc;
      }

      protected static RectangleF GetGlyphRect(CffTable tbl, ushort glyphIndex)
      {
        CffTable.CharString charString = tbl.CharStrings[glyphIndex];
        if (charString == null)
          return RectangleF.Empty;
        charString.GetCommands(tbl);
        return new RectangleF(
              charString.XMin * tbl.CharSpaceToEm, charString.YMax * tbl.CharSpaceToEm,
              (charString.XMax - charString.XMin) * tbl.CharSpaceToEm, (charString.YMax - charString.YMin) * tbl.CharSpaceToEm);
      }

      /// <summary>
      /// Codes below the space character have no text: 0x41 gives "A" and 0x0A gives null.
      /// </summary>
      protected static string PdfCodeToString(byte pdfCode)
      {
        return pdfCode >= ' ' ? new string((char)pdfCode, 1) : null;
      }

      /// <summary>
      /// The arrays only grow. Growing replaces all five arrays together with new empty ones, so
      /// earlier contents are lost and callers must fill them after this call.
      /// </summary>
      protected void AllocArrays(int length)
      {
        if (m_Glyphs.Length >= length)
          return;
        m_Glyphs = new ushort[length];
        m_GlyphUtf16 = new string[length];
        m_GlyphAdvances = new float[length];
        m_GlyphVx = new float[length];
        m_GlyphVy = new float[length];
      }

      /// <summary>
      /// In Fill or FillClip mode with a fill color that can be resolved, the glyphs are drawn
      /// directly using the text rendering matrix combined with the graphics transform. Every other
      /// case builds an outline path and hands it to DrawGlyphPath. That call reports whether the
      /// path is still needed, and the path is disposed only when it is not.
      /// </summary>
      protected void DrawVertGlyphs(ContentStreamRenderer csr, GrapeCity.Documents.Text.Font font, int length)
      {
        ContentStreamProcessor.GraphicsState gs = csr.CurrentGraphicsState;
        if (gs.TextRenderingMode == TextRenderingMode.Fill || gs.TextRenderingMode == TextRenderingMode.FillClip)
        {
          Color fillColor;
          if (gs.TryGetNonstrokeColor(out fillColor))
          {
            var m = Matrix3x2.Multiply(csr.GetTextRenderingMatrix(), csr.ActiveGraphics.GetTransform());
            csr.ActiveGraphics.DrawVertGlyphs(
              font, m_Glyphs, m_GlyphAdvances, m_GlyphVx, m_GlyphVy, m_GlyphUtf16, length, fillColor, m);
            return;
          }
        }
        PathEx path = csr.ActiveGraphics.CreateVertGlyphsPath(font, m_Glyphs, m_GlyphAdvances, m_GlyphVx, m_GlyphVy, length);
        bool needDisposePath;
        csr.DrawGlyphPath(path, out needDisposePath);
        if (needDisposePath)
          path.Dispose();
      }

      /// <summary>
      /// Same two-branch logic as the other vertical overload, but the outlines come from a CFF
      /// table.
      /// </summary>
      protected void DrawVertGlyphs(ContentStreamRenderer csr, CffTable font, int length)
      {
        ContentStreamProcessor.GraphicsState gs = csr.CurrentGraphicsState;
        if (gs.TextRenderingMode == TextRenderingMode.Fill || gs.TextRenderingMode == TextRenderingMode.FillClip)
        {
          Color fillColor;
          if (gs.TryGetNonstrokeColor(out fillColor))
          {
            var m = Matrix3x2.Multiply(csr.GetTextRenderingMatrix(), csr.ActiveGraphics.GetTransform());
            csr.ActiveGraphics.DrawVertGlyphs(
              font, m_Glyphs, m_GlyphAdvances, m_GlyphVx, m_GlyphVy, m_GlyphUtf16, length, fillColor, m);
            return;
          }
        }
        PathEx path = csr.ActiveGraphics.CreateVertGlyphsPath(font, m_Glyphs, m_GlyphAdvances, m_GlyphVx, m_GlyphVy, length);
        bool needDisposePath;
        csr.DrawGlyphPath(path, out needDisposePath);
        if (needDisposePath)
          path.Dispose();
      }

      /// <summary>
      /// horzScale is added as an x scale ahead of the text matrix only when it differs from 1 by
      /// more than 0.05: 0.9 is applied, 0.97 is not. The path branch builds the outline without
      /// it.
      /// </summary>
      protected void DrawGlyphs(ContentStreamRenderer csr, GrapeCity.Documents.Text.Font font, int length, float horzScale = 1)
      {
        ContentStreamProcessor.GraphicsState gs = csr.CurrentGraphicsState;
        if (gs.TextRenderingMode == TextRenderingMode.Fill || gs.TextRenderingMode == TextRenderingMode.FillClip)
        {
          Color fillColor;
          if (gs.TryGetNonstrokeColor(out fillColor))
          {
            Matrix3x2 m;
            if (Abs(1.0f - horzScale) > 0.05f)
            {
              m = Matrix3x2.Identity;
              m.M11 = horzScale;
              m = Matrix3x2.Multiply(Matrix3x2.Multiply(m, csr.GetTextRenderingMatrix()), csr.ActiveGraphics.GetTransform());
            }
            else
              m = Matrix3x2.Multiply(csr.GetTextRenderingMatrix(), csr.ActiveGraphics.GetTransform());

            csr.ActiveGraphics.DrawGlyphs(
              font, m_Glyphs, m_GlyphAdvances, m_GlyphUtf16, length, fillColor, m);
            return;
          }
        }
        PathEx path = csr.ActiveGraphics.CreateGlyphsPath(font, m_Glyphs, m_GlyphAdvances, length);
        bool needDisposePath;
        csr.DrawGlyphPath(path, out needDisposePath);
        if (needDisposePath)
          path.Dispose();
      }

      /// <summary>
      /// Same as the other horizontal overload for CFF outlines, with no horizontal scaling.
      /// </summary>
      protected void DrawGlyphs(ContentStreamRenderer csr, CffTable font, int length)
      {
        ContentStreamProcessor.GraphicsState gs = csr.CurrentGraphicsState;
        if (gs.TextRenderingMode == TextRenderingMode.Fill || gs.TextRenderingMode == TextRenderingMode.FillClip)
        {
          Color fillColor;
          if (gs.TryGetNonstrokeColor(out fillColor))
          {
            var m = Matrix3x2.Multiply(csr.GetTextRenderingMatrix(), csr.ActiveGraphics.GetTransform());
            csr.ActiveGraphics.DrawGlyphs(
              font, m_Glyphs, m_GlyphAdvances, m_GlyphUtf16, length, fillColor, m);
            return;
          }
        }
        PathEx path = csr.ActiveGraphics.CreateGlyphsPath(font, m_Glyphs, m_GlyphAdvances, length);
        bool needDisposePath;
        csr.DrawGlyphPath(path, out needDisposePath);
        if (needDisposePath)
          path.Dispose();
      }

      /// <summary>
      /// PdfCodeLength is set here after creation, so CreateCharInfo need not set it. Later calls
      /// with the same code return the cached object unchanged.
      /// </summary>
      public CharInfo GetCharInfo(uint pdfCode, int pdfCodeLength)
      {
        CharInfo charInfo;
        if (_chars.TryGetValue(pdfCode, out charInfo))
          return charInfo;
        charInfo = CreateCharInfo(pdfCode, pdfCodeLength);
        charInfo.PdfCodeLength = pdfCodeLength;
        _chars.Add(pdfCode, charInfo);
        return charInfo;
      }

      protected abstract CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength);

      public abstract void Draw(ContentStreamRenderer csr, PdfString str);

      /// <summary>
      /// Returns zeros when there is no descriptor. Font.GetMapFontMetrics replaces zero results
      /// with defaults.
      /// </summary>
      public virtual void GetMapFontMetrics(out float ascent, out float descent, out float avgWidth)
      {
        ascent = 0;
        descent = 0;
        avgWidth = 0;
        var descriptor = PdfFont.GetFontDescriptor();
        if (descriptor != null)
          descriptor.GetMapFontMetrics(out ascent, out descent, out avgWidth);
      }
    }

    /// <summary>
    /// Per-code record built by the renderer. Width is the horizontal advance, W1 the vertical
    /// advance, and Vx and Vy the vertical-mode origin offset; BuildVTextBlock places the glyph at
    /// -Vx.
    /// </summary>
    internal class CharInfo
    {
      public uint PdfCode;
      public int PdfCodeLength;
      public string Text;
      public float Width;
      public bool IsSpace;
      public float W1;
      public float Vx;
      public float Vy;

      public uint CID;
      public ushort GlyphIndex;
      public float FontGlyphWidth;
      public float FontGlyphHeight;
      public RectangleF FontGlyphBounds;
    }

    /// <summary>
    /// Either a glyph, with CharInfo set and Spacing holding character and word spacing, or a TJ
    /// position adjustment, with only Dimension set.
    /// </summary>
    internal class TextBlockItem
    {
      public float Dimension;
      public float Spacing;
      public CharInfo CharInfo;
    }

    /// <summary>
    /// A run of items along the writing direction, all in units of the font size. Matrix maps these
    /// text-space positions into the space where bounds are reported.
    /// </summary>
    internal abstract class TextBlock : List<TextBlockItem>
    {
      public Matrix3x2 Matrix;
      public Renderer Renderer;

      public float GetSize()
      {
        float size = 0;
        for (int i = 0; i < Count; i++)
          size += this[i].Dimension + this[i].Spacing;
        return size;
      }

      /// <summary>
      /// Sums items from startIndex through startIndex + count - 1; count 0 gives 0.
      /// </summary>
      public float GetSize(int startIndex, int count)
      {
        float size = 0;
        for (int i = startIndex; i < startIndex + count; i++)
          size += this[i].Dimension + this[i].Spacing;
        return size;
      }

      /// <summary>
      /// Adjustment items add nothing, and glyphs with no mapped text appear as "?".
      /// </summary>
      public string GetText()
      {
        var sb = new StringBuilder();
        foreach (var ti in this)
        {
          if (ti.CharInfo != null)
          {
            if (string.IsNullOrEmpty(ti.CharInfo.Text))
              sb.Append("?");
            else
              sb.Append(ti.CharInfo.Text);
          }
        }
        return sb.ToString();
      }

      public abstract Quadrilateral GetBounds();

      public abstract TextBlock CreateSame();

      public abstract Quadrilateral GetItemBounds(int i);
    }

    internal class HTextBlock : TextBlock
    {
      public float FontAscent;
      public float FontDescent;

      /// <summary>
      /// The box spans from -FontDescent to FontAscent vertically and from 0 to the run length. Its
      /// corners are passed bottom-left, top-left, top-right, bottom-right.
      /// </summary>
      public override Quadrilateral GetBounds()
      {
        var p0 = new PointF(0, FontAscent);
        var p1 = new PointF(0, -FontDescent);
        var p2 = new PointF(GetSize(), FontAscent);
        var p3 = new PointF(p2.X, -FontDescent);
        return new Quadrilateral(Matrix.Transform(p1), Matrix.Transform(p0), Matrix.Transform(p2), Matrix.Transform(p3));
      }

      public override TextBlock CreateSame()
      {
        return new HTextBlock() { FontAscent = FontAscent, FontDescent = FontDescent };
      }

      /// <summary>
      /// The item starts after the sum of all earlier items. With earlier items of 0.5+0.1 and
      /// 0.3+0.1 and this item 0.4+0.1, it spans x 1.0 to 1.5.
      /// </summary>
      public override Quadrilateral GetItemBounds(int i)
      {
        float size = GetSize(0, i);
        var p0 = new PointF(size, FontAscent);
        var p1 = new PointF(size, -FontDescent);
        var p2 = new PointF(size + this[i].Dimension + this[i].Spacing, FontAscent);
        var p3 = new PointF(p2.X, -FontDescent);
        return new Quadrilateral(Matrix.Transform(p1), Matrix.Transform(p0), Matrix.Transform(p2), Matrix.Transform(p3));
      }
    }

    internal class VTextBlock : TextBlock
    {
      public float LeftOffset;
      public float RightOffset;

      /// <summary>
      /// Horizontal extent comes from LeftOffset and RightOffset, and the length runs downward
      /// along y from 0 to the total size.
      /// </summary>
      public override Quadrilateral GetBounds()
      {
        var p0 = new PointF(LeftOffset, 0);
        var p1 = new PointF(RightOffset, 0);
        var p2 = new PointF(RightOffset, GetSize());
        var p3 = new PointF(LeftOffset, p2.Y);
        return new Quadrilateral(Matrix.Transform(p3), Matrix.Transform(p0), Matrix.Transform(p1), Matrix.Transform(p2));
      }

      public override TextBlock CreateSame()
      {
        return new VTextBlock() { LeftOffset = LeftOffset, RightOffset = RightOffset };
      }

      public override Quadrilateral GetItemBounds(int i)
      {
        float size = GetSize(0, i);
        var p0 = new PointF(LeftOffset, size);
        var p1 = new PointF(RightOffset, size);
        var p2 = new PointF(RightOffset, size + this[i].Dimension + this[i].Spacing);
        var p3 = new PointF(LeftOffset, p2.Y);
        return new Quadrilateral(Matrix.Transform(p3), Matrix.Transform(p0), Matrix.Transform(p1), Matrix.Transform(p2));
      }
    }


    /// <summary>
    /// Default metrics as fractions of an em, used when the font reports none.
    /// </summary>
    internal const float c_DefAvgWidth = 0.5f;
    internal const float c_DefAscent = 0.8f;
    internal const float c_DefDescent = 0.2f;

    /// <summary>
    /// Descriptor values are taken first, with a nonzero ItalicAngle meaning italic. Gaps are then
    /// filled from the descriptor's FontName and, if anything is still missing, from BaseFont.
    /// </summary>
    public void GetFontAttributes(out string fontFamily, out FontWeight? fontWeight, out FontStretch? fontStretch, out bool? fontItalic)
    {
      fontFamily = null;
      fontWeight = null;
      fontStretch = null;
      fontItalic = null;
      var descriptor = GetFontDescriptor();
      if (descriptor != null)
      {
        fontFamily = descriptor.FontFamily;
        fontWeight = descriptor.FontWeight;
        fontStretch = (FontStretch?)descriptor.FontStretch;
        fontItalic = descriptor.ItalicAngle.HasValue ? (descriptor.ItalicAngle.Value != 0) : (bool?)null;
        string fileName = descriptor.FontName;
        ParseBaseFont(fileName, ref fontFamily, ref fontWeight, ref fontStretch, ref fontItalic);
      }

      if (string.IsNullOrEmpty(fontFamily) || !fontWeight.HasValue || !fontStretch.HasValue || !fontItalic.HasValue)
        ParseBaseFont(BaseFont, ref fontFamily, ref fontWeight, ref fontStretch, ref fontItalic);
    }

    internal virtual bool Vertical => false;

    public string BaseFont
    {
      get { return _baseFont; }
      set { _baseFont = value; }
    }

    /// <summary>
    /// Creates the renderer on first use from the renderer's document.
    /// </summary>
    internal void Draw(ContentStreamRenderer csr, PdfString str)
    {
      if (m_Renderer == null)
        m_Renderer = CreateRenderer(csr.Doc);
      m_Renderer.Draw(csr, str);
    }

    /// <summary>
    /// The metrics call also ensures m_Renderer exists before ReadChar needs it. Spacing is divided
    /// by font size into em units, so Tc 2 at size 10 gives 0.2. A TJ number n becomes -n/1000, so
    /// 250 moves the position back by 0.25.
    /// </summary>
    private HTextBlock BuildHTextBlock(ContentStreamProcessor csp, PdfArray str, bool updateTextMatrix)
    {
      float ascent;
      float descent;
      float size;
      GetMapFontMetrics(csp.Doc, out ascent, out descent, out size);

      var tb = new HTextBlock();
      tb.Matrix = csp.GetTextRenderingMatrix();
      tb.FontAscent = ascent;
      tb.FontDescent = descent;
      tb.Renderer = m_Renderer;

      float fontSize = csp.CurrentGraphicsState.FontSize;
      float tc = csp.CurrentGraphicsState.TextCharacterSpacing / fontSize;
      float tw = csp.CurrentGraphicsState.TextWordSpacing / fontSize;

      int chars = 0;
      int spaces = 0;
      float width = 0;
      for (int i = 0; i < str.Count; i++)
      {
        PdfString pdfString;
        if (IPdfArrayHolderExt.TryGetString(str, i, out pdfString, false))
        {
          int pos = 0;
          CharInfo charInfo;
          while (ReadChar(pdfString, ref pos, out charInfo))
          {
            tb.Add(new TextBlockItem()
            {
              Dimension = charInfo.Width,
              Spacing = tc + (charInfo.IsSpace ? tw : 0),
              CharInfo = charInfo
            });
            width += charInfo.Width;
            chars++;
            if (charInfo.IsSpace)
              ++spaces;
          }
        }
        else
        {
          float tj;
          if (!((IPdfArrayHolder)str).TryGetFloat(i, out tj, true))
            tj = 0;
          tj = -tj / 1000;
          tb.Add(new TextBlockItem()
          {
            Dimension = tj
          });
          width += tj;
        }
      }

      // The text matrix gets the summed widths and adjustments without spacing, plus the character
      // and space counts.
      if (updateTextMatrix)
        csp.ApplyTxToTm(width, chars, spaces);

      return tb;
    }

    /// <summary>
    /// Items advance by W1 along the vertical axis. The block width spans each glyph from -Vx to
    /// -Vx + Width.
    /// </summary>
    private VTextBlock BuildVTextBlock(ContentStreamProcessor csp, PdfArray str, bool updateTextMatrix)
    {
      if (m_Renderer == null)
        m_Renderer = CreateRenderer(csp.Doc);

      var tb = new VTextBlock();
      tb.Matrix = csp.GetTextRenderingMatrix();
      tb.Renderer = m_Renderer;

      float fontSize = csp.CurrentGraphicsState.FontSize;
      float tc = csp.CurrentGraphicsState.TextCharacterSpacing / fontSize;
      float tw = csp.CurrentGraphicsState.TextWordSpacing / fontSize;

      int chars = 0;
      int spaces = 0;
      float advance = 0;
      float xmin = float.MaxValue;
      float xmax = float.MinValue;
      for (int i = 0; i < str.Count; i++)
      {
        PdfString pdfString;
        if (IPdfArrayHolderExt.TryGetString(str, i, out pdfString, false))
        {
          int pos = 0;
          CharInfo charInfo;
          while (ReadChar(pdfString, ref pos, out charInfo))
          {
            xmin = Min(xmin, -charInfo.Vx);
            xmax = Max(xmax, -charInfo.Vx + charInfo.Width);
            tb.Add(new TextBlockItem()
            {
              Dimension = charInfo.W1,
              Spacing = tc + (charInfo.IsSpace ? tw : 0),
              CharInfo = charInfo
            });
            advance += charInfo.W1;
            chars++;
            if (charInfo.IsSpace)
              ++spaces;
          }
        }
        else
        {
          float ty;
          if (!((IPdfArrayHolder)str).TryGetFloat(i, out ty, true))
            ty = 0;
          ty = -ty / 1000;
          tb.Add(new TextBlockItem()
          {
            Dimension = ty,
          });
          advance += ty;
        }
      }

      // With no characters in the array, these stay at float.MaxValue and float.MinValue.
      tb.LeftOffset = xmin;
      tb.RightOffset = xmax;

      if (updateTextMatrix)
        csp.ApplyTyToTm(advance, chars, spaces);

      return tb;
    }

    /// <summary>
    /// When both ascent and descent are zero, 0.8 and 0.2 are used. Descent is returned as a
    /// positive distance, so -0.25 becomes 0.25, and a zero average width becomes 0.5.
    /// </summary>
    internal void GetMapFontMetrics(GcPdfDocument doc, out float ascent, out float descent, out float avgWidth)
    {
      if (m_Renderer == null)
        m_Renderer = CreateRenderer(doc);
      m_Renderer.GetMapFontMetrics(out ascent, out descent, out avgWidth);
      if (FC.EQ(ascent, 0) && FC.EQ(descent, 0))
      {
        ascent = c_DefAscent;
        descent = c_DefDescent;
      }
      descent = System.Math.Abs(descent);
      if (FC.EQ(avgWidth,0))
      {
        avgWidth = c_DefAvgWidth;
      }
    }

    /// <summary>
    /// Vertical fonts build blocks along y using W1; all others build them along x using Width.
    /// </summary>
    internal TextBlock BuildTextBlock(ContentStreamProcessor csp, PdfArray str, bool updateTextMatrix)
    {
      if (Vertical)
        return BuildVTextBlock(csp, str, updateTextMatrix);
      return BuildHTextBlock(csp, str, updateTextMatrix);
    }

    /// <summary>
    /// Unknown or missing Subtype values yield no font, and parsing fails.
    /// </summary>
    internal class Parser : PdfObjParser<Font, IPdfDictHolder>
    {
      public static readonly Parser Instance = new Parser();

      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out Font obj)
      {
        obj = null;
        string subtype;
        if (!value.TryGetName("Subtype", out subtype, true))
          return false;
        switch (subtype)
        {
          case "Type1":
            obj = new FontType1();
            break;
          case "TrueType":
            obj = new FontTrueType();
            break;
          case "Type0":
            obj = new FontType0();
            break;
          case "Type3":
            obj = new FontType3();
            break;
          case "MMType1":
            obj = new FontMMType1();
            break;
          default:
            return false;
        }
        // Read is called only after the subclass is chosen, so its overrides run.
        obj.Read(parser.Doc, value);
        return true;
      }
    }
  }
}
