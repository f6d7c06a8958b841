/*
 * Advances Type 3 text without drawing glyphs. Draw sums the width of each byte's glyph and moves
 * the text matrix by that total, and metrics come from the font's bounding box or descriptor with
 * fixed fallbacks.
 */
using C1.Xaml.Pdf.Internal;
using C1.Xaml.Pdf.Reader.Font;

namespace C1.Xaml.Document.Pdf
{
  internal class Type3FontRenderer : FontRenderer
  {
    MapFontInfo _mapFontInfo;
    public Type3FontRenderer(PdfRenderer pdfRenderer, Reader.Font.Type3Font font) : base(pdfRenderer, font)
    {
      _mapFontInfo = new MapFontInfo();
      // The bounding box height gives the ascent and its width gives the space width; otherwise
      // the descriptor's ascent is used, and zero values default to 1000 and 500.
      if (!FC.EQ(font.FontBBox, Utils.ZeroRect))
      {
        _mapFontInfo.Ascent = font.FontBBox.Height;
        _mapFontInfo.SpaceWidth = font.FontBBox.Width;
      }
      else if (font.Descriptor != null && font.Descriptor.Ascent != null)
      {
        _mapFontInfo.Ascent = font.Descriptor.Ascent.Value;
      }

      if (FC.EQ(_mapFontInfo.Ascent, 0))
        _mapFontInfo.Ascent = 1000;

      if (FC.EQ(_mapFontInfo.SpaceWidth, 0))
        _mapFontInfo.SpaceWidth = 500;

    }

    protected override bool MapReadChar(byte[] str, ref int p, out MapCharInfo mci)
    {
      // Reads no character and returns false, with an empty info.
      mci = new MapCharInfo();

      return false;
    }

    protected override MapFontInfo GetMapFontInfo() { return _mapFontInfo; }


    public override void Draw(Util.C1Graphics graphics, Reader.PdfPageParserBase pageParser, byte[] str)
    {
      double w0 = 0;

      for (int i = 0; i < str.Length; i++)
      {
        // Each byte indexes Font.Widths directly.
        w0 += Font.Widths[str[i]];
      }

      pageParser.GraphicsState.TextState.ApplyTxToTm(w0, str.Length, 0);
    }

    /// <summary>
    /// Gets type3 font object
    /// </summary>
    public Type3Font Font { get { return (Type3Font)base.Font; } }
  }
}
