/*
 * Collects per-character-code usage statistics for one font from a content stream. GetFontText
 * builds a reader over the stream and runs this processor. Each shown string is decoded code by
 * code while the target font is current. A code seen for the first time gets a CharStatInfo with
 * its width and Unicode text, and its count grows on every occurrence. The caller owns the
 * dictionary and it is filled in place, so it can collect results across several streams.
 */
using System.Collections.Generic;
using System.IO;

using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Graphics;
using System.Numerics;
using GrapeCity.Documents.Pdf.Fonts;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Util
{
    internal class FontTextBuilder : ContentStreamProcessor
    {
        Font _font;
        Dictionary<uint, CharStatInfo> _fontText;

        public FontTextBuilder(IContentStreamEnumerator enumerator, ResourceDictionary resourceDictionary, Font font, Dictionary<uint, CharStatInfo> fontText)
            : base(enumerator, Matrix3x2.Identity, resourceDictionary, ContentStreamErrorHandlingMode.ThrowException)
        {
            _font = font;
            _fontText = fontText;
        }

        protected override void ShowText(PdfString str)
        {
            base.ShowText(str);
            // Text shown while another font is current is ignored.
            if (m_CurrentGraphicsState.Font == _font)
            {
                int i = 0;
                int width;
                uint cc;
                while (_font.ReadChar(str, ref i, out cc, out width))
                {
                    CharStatInfo csi;
                    // Width and Unicode are looked up only on a code's first occurrence; if a
                    // lookup fails, that field keeps its default.
                    if (!_fontText.TryGetValue(cc, out csi))
                    {
                        csi = new CharStatInfo();
                        csi.PdfCode = cc;
                        float glyphWidth;
                        if (_font.TryGetGlyphWidth(cc, out glyphWidth))
                        {
                            csi.PdfWidth = glyphWidth;
                        }
                        _font.TryGetUnicode(cc, out csi.Text);
                        _fontText.Add(cc, csi);
                    }
                    // Counts every occurrence, including the first, so a code shown twice ends
                    // with Count 2.
                    csi.Count++;
                }
            }
        }

        public static void GetFontText(GcPdfDocument doc, Stream stream, ResourceDictionary resourceDictionary, Font font, Dictionary<uint, CharStatInfo> fontText)
        {
            var er = new ContentStreamReader(doc, stream, false, resourceDictionary);
            var fb = new FontTextBuilder(er, resourceDictionary, font, fontText);
            fb.Do();
        }
    }
}
