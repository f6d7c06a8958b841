/*
 * Draws a string for a Type0 font one code at a time: each PDF code is read from the bytes through
 * the font's encoding CMap, its character info is looked up, and the glyph is drawn horizontally
 * or vertically. Nothing is drawn when the text rendering mode is Invisible. Draw keeps the
 * starting transform so every glyph is placed relative to it, and restores it at the end.
 * MapReadChar decodes the same way but returns text, width and metrics instead of drawing.
 */
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document.Pdf
{
    internal class FallbackType0FontRenderer : DefaultFontRenderer
    {
        public FallbackType0FontRenderer(PdfRenderer pdfRenderer, C1.Xaml.Pdf.Reader.Font.Type0Font font)
            : base(pdfRenderer, font)
        {
        }

        private void DrawCharVertical(C1Graphics graphics, C1.Xaml.Pdf.Reader.PdfPageParserBase pageParser, CharInfo ci, Windows.UI.Xaml.Media.Matrix currentTransform)
        {
            short[] glyphs = new short[] { ci.Glyph };
            var p = Windows.UI.Xaml.Media.Matrix.Identity;
            // The vertical-metrics offsets are in thousandths of a text-space unit, so dividing by
            // 1000 converts them; p is multiplied in before the scale below.
            p.OffsetX = -ci.CIDVerticalMetrics.Vx / 1000.0;
            p.OffsetY = ci.CIDVerticalMetrics.Vy / 1000.0;

            var t = Windows.UI.Xaml.Media.Matrix.Identity;
            // Stretches the glyph to its PDF-declared width. For example, PdfCharWidth 500 gives
            // 0.5, and a glyph 1024 wide in a 2048-unit em gives 0.5, so M11 is 1. M22 = -1 flips
            // the y axis.
            t.M11 = ci.PdfCharWidth / 1000 / ((double)ci.GlyphWidth / (double)ci.FontInfo.DesignUnitsPerEm);
            t.M22 = -1;
            t = p.Multiply(t);

            graphics.Transform = t.Multiply(pageParser.GetTextRenderingMatrix()).Multiply(currentTransform);

            graphics.DrawPdfGlyphs(glyphs, null, null, C1.Xaml.Pdf.Reader.Util.ZeroPoint,
            ci.FontInfo.FontFace, 1, pageParser.GraphicsState.FillColor.Color, false, null, new PdfCharInfo[] { ci }, this);

            // Moves the text matrix by W1 after drawing, passing 1 as the last argument only for
            // space characters.
            pageParser.GraphicsState.TextState.ApplyTyToTm(ci.CIDVerticalMetrics.W1, 1, ci.IsSpace ? 1 : 0);
        }

        protected override void GetCharInfo(uint pdfCode, out double pdfCharWidth, out C1.Xaml.Pdf.Reader.Font.CIDVerticalMetrics cidVerticalMetrics, out System.Collections.Generic.IList<int> utf32, out string utf16)
        {
            uint cid;
            ushort metricsIndex;
            Font.GetPdfCodeInfo(pdfCode, out cid, out pdfCharWidth, out cidVerticalMetrics, out metricsIndex);
            
            utf16 = Font.GetUnicode(pdfCode, cid);
            if (utf16 != null)
            {
                utf32 = C1.Xaml.Pdf.Reader.Util.ToUTF32(utf16);
                if(utf32 != null)
                    return;
            }

            // When there is no Unicode mapping, or it cannot be converted to UTF-32, the CID
            // itself stands in as the code point.
            utf32 = new int[] { (int)cid };
        }

        protected override bool MapReadChar(byte[] str, ref int p, out FontRenderer.MapCharInfo mci)
        {
            mci = new FontRenderer.MapCharInfo();

            uint cid;
            if (!Font.Encoding.ReadPdfCode(str, ref p, out cid))
                return false;

            var ci = GetCharInfo(cid, 1);
            mci.Text = ci.Unicode;
            mci.Width = ci.PdfCharWidth;
            mci.IsSpace = ci.IsSpace;
            mci.CIDVerticalMetrics = ci.CIDVerticalMetrics;
            return true;
        }

        public override void Draw(C1Graphics graphics, C1.Xaml.Pdf.Reader.PdfPageParserBase pageParser, byte[] str)
        {
            var t = graphics.Transform;

            var cMap = Font.Encoding;

            int p = 0;
            int prev = 0;
            uint pdfCode = 0;
            while (cMap.ReadPdfCode(str, ref p, out pdfCode))
            {
                // p - prev is the number of bytes this code used, for example 2 for a two-byte
                // CMap code.
                var ci = GetCharInfo(pdfCode, p - prev);

                if (pageParser.GraphicsState.TextState.Tr != C1.Xaml.Pdf.Reader.PdfTextRenderingMode.Invisible)
                {
                    if (Font.Vertical)
                        DrawCharVertical(graphics, pageParser, ci, t);
                    else
                        DrawChar(graphics, pageParser, ci, t);
                }

                prev = p;
            }

            // Only the drawing paths change Transform, so it is restored only when drawing could
            // have happened.
            if (pageParser.GraphicsState.TextState.Tr != C1.Xaml.Pdf.Reader.PdfTextRenderingMode.Invisible)
                graphics.Transform = t;
        }

        /// <summary>
        /// Hides the base Font with a typed view; the constructor only accepts a Type0Font, so the
        /// cast holds.
        /// </summary>
        public new C1.Xaml.Pdf.Reader.Font.Type0Font Font
        {
            get
            {
                return (C1.Xaml.Pdf.Reader.Font.Type0Font)base.Font;
            }
        }
    }
}
