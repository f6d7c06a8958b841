/*
 * Draws PDF characters with a system font obtained from GetOSFont. The constructor scales that
 * font's ascent, descent and space width into 1000-unit PDF glyph space. GetCharInfo(UInt32, int)
 * builds and caches one CharInfo per character code. It gets the width, vertical metrics and
 * Unicode text from the abstract overload that subclasses implement, then reads the glyph index
 * and design advance from the font face. DrawChar stretches that glyph horizontally so its advance
 * matches the PDF width, draws it and advances the text matrix.
 */
using System;
using System.Collections.Generic;
using C1.Xaml.Pdf.Reader;
using C1.Xaml.Pdf.Reader.Graphics;
using C1.Xaml.Document.Util;
using C1.Xaml.Pdf.Reader.Font;
using C1.Util.DX;
using Windows.UI.Text;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Pdf
{
    internal abstract class DefaultFontRenderer : FontRenderer
    {
        protected class CharInfo : PdfCharInfo
        {
            public double PdfCharWidth;
            public short Glyph;
            public double GlyphWidth;
            public PdfRenderer.FontInfo FontInfo;
            public bool IsSpace;
            public CIDVerticalMetrics CIDVerticalMetrics;
        }

        protected PdfRenderer.FontInfo m_FontInfo;
        private MapFontInfo _mapFontInfo;
        private Dictionary<uint, CharInfo> _chars = new Dictionary<uint, CharInfo>();

        public DefaultFontRenderer(PdfRenderer pdfRenderer, FontBase font)
            : base(pdfRenderer, font)
        {
            m_FontInfo = GetOSFont();

            _mapFontInfo = new MapFontInfo();
            // Design units are converted to thousandths of an em; for example, an ascent of 1536
            // with 2048 units per em becomes 750.
            _mapFontInfo.Ascent = (m_FontInfo.Ascent * 1000) / m_FontInfo.DesignUnitsPerEm;
            _mapFontInfo.Descent = (m_FontInfo.Descent * 1000) / m_FontInfo.DesignUnitsPerEm;
            _mapFontInfo.SpaceWidth = (m_FontInfo.SpaceWidth * 1000) / m_FontInfo.DesignUnitsPerEm;
        }

        /// <summary>
        /// Subclasses return NaN in pdfCharWidth to ask for the glyph's own advance, and a null
        /// utf32 when the code has no Unicode mapping.
        /// </summary>
        protected abstract void GetCharInfo(UInt32 pdfCode, out double pdfCharWidth, out CIDVerticalMetrics cidVerticalMetrics, out IList<int> utf32, out string utf16);

		protected CharInfo GetCharInfo(UInt32 c, int charLength)
        {
            CharInfo charInfo;
            // The cache key is the code alone, so the charLength given on the first call fixes
            // IsSpace for every later lookup of that code.
            if (_chars.TryGetValue(c, out charInfo))
            {
                return charInfo;
            }
            charInfo = new CharInfo();
            charInfo.PdfCode = c;
            charInfo.FontInfo = m_FontInfo;
            IList<int> utf32;
            GetCharInfo(c, out charInfo.PdfCharWidth, out charInfo.CIDVerticalMetrics, out utf32, out charInfo.Unicode);

            // Just avoid error
            short[] glyphs;
            // Without a Unicode value, glyph index 0 is drawn instead.
            if (utf32 == null)
            {
                glyphs = new short[1] { 0 };
                charInfo.IsSpace = false;
            }
            else
            {
                glyphs = m_FontInfo.FontFace.GetGlyphIndices(new int[] { utf32[0] });
                // Only a one-byte code that maps to the single code point 32 counts as a space.
                charInfo.IsSpace = charLength == 1 && utf32.Count == 1 && utf32[0] == 32;
            }
			
			charInfo.Glyph = glyphs[0];
            var metrics = m_FontInfo.FontFace.GetDesignGlyphMetrics(glyphs, false);
            charInfo.GlyphWidth = metrics[0].AdvanceWidth;

            if (double.IsNaN(charInfo.PdfCharWidth))
            {
                // For example, an advance of 1024 design units at 2048 units per em gives a width
                // of 500.
                charInfo.PdfCharWidth = (charInfo.GlyphWidth / m_FontInfo.DesignUnitsPerEm) * 1000;
            }
            _chars.Add(c, charInfo);
            return charInfo;
        }

        protected void DrawChar(C1Graphics graphics, PdfPageParserBase pageParser, CharInfo ci, Matrix currentTransform)
        {
            var glyphs = new short[] { ci.Glyph };

            Matrix scaler = Matrix.Identity;
            // Stretches the glyph so its drawn advance equals the PDF width; for example, a PDF
            // width of 600 and an advance of 1000 out of 2000 units gives (0.6 / 0.5) = 1.2.
            scaler.M11 = (ci.PdfCharWidth / 1000) / (ci.GlyphWidth / ci.FontInfo.DesignUnitsPerEm);
            scaler.M22 = -1;
            // The glyph scale and flip come first, then the text rendering matrix, then the
            // caller's transform. The transform is left changed, so the caller restores it after
            // its last character.
            graphics.Transform = scaler.Multiply(pageParser.GetTextRenderingMatrix()).Multiply(currentTransform);
            graphics.DrawPdfGlyphs(glyphs, null, null, C1.Xaml.Pdf.Reader.Util.ZeroPoint, ci.FontInfo.FontFace, 1, pageParser.GraphicsState.FillColor.Color, false, null /* fill */, new PdfCharInfo[] { ci }, this);

            // Moves the text matrix past this one character, counting it as a space only when
            // IsSpace is set.
            pageParser.GraphicsState.TextState.ApplyTxToTm(ci.PdfCharWidth, 1, ci.IsSpace ? 1 : 0);
        }

		protected override MapFontInfo GetMapFontInfo()
        {
            return _mapFontInfo;
        }
    }
}
