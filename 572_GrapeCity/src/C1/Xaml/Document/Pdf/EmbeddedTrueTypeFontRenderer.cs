/*
 * Draws single-byte PDF strings with a font embedded in the document. GetCharInfo caches, per byte
 * code, the width from Font.Widths, the glyph id, the glyph's design metrics and the Unicode text.
 * MapReadChar consumes one byte per character for text mapping. Draw turns a whole string into
 * glyph, scale and offset arrays and issues one DrawPdfGlyphs call, then advances the text matrix
 * by the summed widths. Dispose releases the embedded font.
 */
using System.Collections.Generic;
using C1.Xaml.Document.Util;
using C1.Xaml.Pdf.Reader;
using C1.Xaml.Pdf.Reader.Font;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using Windows.UI.Text;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Pdf
{
    internal class EmbeddedTrueTypeFontRenderer : FontRenderer
    {
        private class CharInfo : PdfCharInfo
        {
            public double PdfCharWidth;
            public short Glyph;
            public GlyphMetrics GlyphMetrics;
        }

        private EmbeddedTrueTypeFont _embeddedFont;
        private MapFontInfo _mapFontInfo;
        /// <summary>
        /// The key is a single byte, so at most 256 entries are ever cached.
        /// </summary>
        private Dictionary<byte, CharInfo> _chars = new Dictionary<byte, CharInfo>();

        public EmbeddedTrueTypeFontRenderer(PdfRenderer pdfRenderer, TrueTypeFont font, EmbeddedTrueTypeFont embeddedFont)
            : base(pdfRenderer, font)
        {
            _embeddedFont = embeddedFont;

            _mapFontInfo = new MapFontInfo();
            _mapFontInfo.Ascent = (_embeddedFont.Ascent * 1000) / _embeddedFont.DesignUnitsPerEm;
            _mapFontInfo.Descent = (_embeddedFont.Descent * 1000) / _embeddedFont.DesignUnitsPerEm;
            _mapFontInfo.SpaceWidth = (_embeddedFont.SpaceWidth * 1000) / _embeddedFont.DesignUnitsPerEm;
        }

        private CharInfo GetCharInfo(byte c)
        {
            CharInfo charInfo;
            if (_chars.TryGetValue(c, out charInfo))
            {
                return charInfo;
            }

            charInfo = new CharInfo();
            charInfo.PdfCode = c;
            // Font.Widths is indexed directly by the byte code; a NaN entry makes the width come
            // from the glyph's advance below.
            charInfo.PdfCharWidth = Font.Widths[c];
            charInfo.Glyph = Font.GetGlyphId(c);
            short[] glyphs = new short[] { charInfo.Glyph };
            var metrics = _embeddedFont.FontFace.GetDesignGlyphMetrics(glyphs, false);
            charInfo.GlyphMetrics = metrics[0];

            charInfo.Unicode = Font.GetUnicode(c);

            if (double.IsNaN(charInfo.PdfCharWidth))
            {
                // The cast keeps the division in floating point; for example, an advance of 1229
                // at 2048 units per em gives about 600.
                charInfo.PdfCharWidth = ((double)charInfo.GlyphMetrics.AdvanceWidth / _embeddedFont.DesignUnitsPerEm) * 1000;
            }
            _chars.Add(c, charInfo);
            return charInfo;
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing the field makes a second Dispose call skip the release.
            if (disposing && _embeddedFont != null)
            {
                _embeddedFont.Dispose();
                _embeddedFont = null;
            }

            base.Dispose(disposing);
        }

        protected override bool MapReadChar(byte[] str, ref int p, out MapCharInfo mci)
        {
            mci = new MapCharInfo();
            // Returning false at the end of the buffer tells the caller to stop reading
            // characters.
            if (p >= str.Length)
            {
                return false;
            }

            var ci = GetCharInfo(str[p]);
            p++;

            mci.Text = ci.Unicode;
            mci.Width = ci.PdfCharWidth;
            // The space test uses the raw code 32, not the mapped Unicode text.
            mci.IsSpace = ci.PdfCode == 32;
            return true;
        }

        protected override MapFontInfo GetMapFontInfo()
        {
            return _mapFontInfo;
        }

        public override void Draw(C1Graphics graphics, PdfPageParserBase pageParser, byte[] str)
        {
            // Tc, Tw and Tfs are the PDF text state's character spacing, word spacing and font
            // size.
            var sectionKey = pageParser.GraphicsState.TextState.Tc;
            var spaceKey = pageParser.GraphicsState.TextState.Tw;
            var textSize = pageParser.GraphicsState.TextState.Tfs;

            var glyphs = new short[str.Length];
            var charInfos = new PdfCharInfo[str.Length];
            var glyphOffsets = new GlyphOffset[str.Length];
            var scales = new float[str.Length];
            var totalW = 0.0;
            var spaceCount = 0;
            float offset = 0;

            for (int i = 0; i < str.Length; i++)
            {
                var ci = GetCharInfo(str[i]);

                charInfos[i] = ci;
                glyphs[i] = ci.Glyph;

                totalW += ci.PdfCharWidth;

                // Expresses the width as a fraction of the 1000-unit em; for example, 500 becomes
                // 0.5.
                scales[i] = (float)(ci.PdfCharWidth / 1000);

                // Each glyph gets the offset gathered from all earlier characters, so the first
                // glyph is at 0. For example, with Tc 2 and Tfs 10, each later glyph shifts a
                // further 0.2. A space with Tw 5 adds another 0.5 to every glyph after it.
                glyphOffsets[i].AdvanceOffset = offset;
                offset = offset + (float)(sectionKey / textSize);

                if (ci.PdfCode == 32)
                {
                    offset = offset + (float)(spaceKey / textSize);
                    spaceCount++;
                }
            }

            // Invisible text is not drawn, but the text matrix is still advanced below so later
            // text lands in the right place.
            if (pageParser.GraphicsState.TextState.Tr != PdfTextRenderingMode.Invisible)
            {
                var baseTransform = graphics.Transform;

                Matrix scaler = Matrix.Identity;
                // No horizontal stretch is applied here, since per-glyph widths travel in the
                // scales array.
                scaler.M11 = 1;
                scaler.M22 = -1;
                graphics.Transform = scaler.Multiply(pageParser.GetTextRenderingMatrix()).Multiply(baseTransform);
                graphics.DrawPdfGlyphs(glyphs, scales, glyphOffsets, C1.Xaml.Pdf.Reader.Util.ZeroPoint, _embeddedFont.FontFace, 1, pageParser.GraphicsState.FillColor.Color, false, _embeddedFont, charInfos, this);
                // The caller's transform is restored, so drawing leaves the graphics state
                // unchanged.
                graphics.Transform = baseTransform;
            }
            // Advances by the total width of all characters, with the character and space counts.
            pageParser.GraphicsState.TextState.ApplyTxToTm(totalW, str.Length, spaceCount);
        }

        /// <summary>
        /// Hides the base property to expose the font as a TrueTypeFont; the cast throws if the
        /// base font is some other type.
        /// </summary>
        public new TrueTypeFont Font
        {
            get { return (TrueTypeFont)base.Font; }
        }
    }
}
