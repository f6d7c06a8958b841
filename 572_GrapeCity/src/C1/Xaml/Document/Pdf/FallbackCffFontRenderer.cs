/*
 * Renders composite (Type0) PDF text with a system font, on top of the shared per-character cache
 * and DrawChar from the base classes. The GetCharInfo override resolves each code through
 * Font.GetPdfCodeInfo to a CID, width, vertical metrics and Unicode text. MapReadChar and Draw
 * split byte strings into codes with the font's encoding. Draw renders each code on its own,
 * horizontally through DrawChar or vertically through DrawCharVertical, and restores the caller's
 * transform at the end.
 */
using System;
using System.Collections.Generic;
using C1.Xaml.Document.Util;
using C1.Xaml.Pdf.Reader;
using C1.Xaml.Pdf.Reader.Font;
using C1.Util.DX;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Pdf
{
    internal class FallbackCffFontRenderer : FallbackType0FontRenderer
    {
        /// <summary>
        /// Set only when the descendant font is a CIDFontType0 whose descriptor parser is a
        /// CFFTypeSourceParser.
        /// </summary>
        private CFFTypeSourceParser _parser;

        public FallbackCffFontRenderer(PdfRenderer pdfRenderer, Type0Font font)
            : base(pdfRenderer, font)
        {
            var desc = Font.DescendantFont;
            var cidFont = desc as CIDFontType0;
            if (cidFont != null)
            {
                _parser = cidFont.Descriptor.Parser as CFFTypeSourceParser;
            }
        }

        private void DrawCharVertical(C1Graphics graphics, PdfPageParserBase pageParser, CharInfo ci, Matrix currentTransform)
        {
            var glyphs = new short[] { ci.Glyph };

            var position = Matrix.Identity;
            // The vertical origin offsets Vx and Vy are in thousandths of an em; Vx is negated and
            // both are scaled to text space.
            position.OffsetX = -ci.CIDVerticalMetrics.Vx / 1000;
            position.OffsetY = ci.CIDVerticalMetrics.Vy / 1000;

            var scaler = Matrix.Identity;
            scaler.M11 = (ci.PdfCharWidth / 1000) / (ci.GlyphWidth / ci.FontInfo.DesignUnitsPerEm);
            scaler.M22 = -1;

            // The origin shift is composed before the width scale and flip, so it passes through
            // them as well.
            scaler = position.Multiply(scaler);
            graphics.Transform = scaler.Multiply(pageParser.GetTextRenderingMatrix()).Multiply(currentTransform);
            graphics.DrawPdfGlyphs(glyphs, null, null, C1.Xaml.Pdf.Reader.Util.ZeroPoint, ci.FontInfo.FontFace, 1, pageParser.GraphicsState.FillColor.Color, false, null /* fill */, new PdfCharInfo[] { ci }, this);

            // Vertical text advances along y by the W1 metric rather than by the PDF width.
            pageParser.GraphicsState.TextState.ApplyTyToTm(ci.CIDVerticalMetrics.W1, 1, ci.IsSpace ? 1 : 0);
        }

        protected override void GetCharInfo(UInt32 pdfCode, out double pdfCharWidth, out CIDVerticalMetrics cidVerticalMetrics, out IList<int> utf32, out string utf16)
        {
            pdfCharWidth = 0;
            cidVerticalMetrics = new CIDVerticalMetrics();
            UInt32 cid;
            UInt16 gid;
            Font.GetPdfCodeInfo(pdfCode, out cid, out pdfCharWidth, out cidVerticalMetrics, out gid);
            // The Unicode lookup gets both the original code and its CID.
            utf16 = Font.GetUnicode(pdfCode, cid);
            // A missing Unicode mapping gives a null utf32, which the base class turns into glyph
            // 0.
            if (utf16 == null)
            {
                utf32 = null;
            }
            else
            {
                utf32 = C1.Xaml.Pdf.Reader.Util.ToUTF32(utf16);
            }
        }

        protected override bool MapReadChar(byte[] str, ref int p, out MapCharInfo mci)
        {
            mci = new MapCharInfo();
            if (p >= str.Length)
            {
                return false;
            }
            UInt32 pdfCode;
            CharInfo ci;
            var encoding = Font.Encoding;
            // If there is no encoding or it cannot read a code, the current byte is used as the
            // code and p is moved past it.
            if (encoding != null && encoding.ReadPdfCode(str, ref p, out pdfCode))
            {
                // A length of 1 is passed whatever number of bytes the encoding consumed, so here
                // a multi-byte code mapping to a space still counts as one.
                ci = GetCharInfo(pdfCode, 1);
                // This result is discarded, and the parser may be null.
                if (_parser != null)
                {
                    _parser.GetGlyphName((ushort)pdfCode);
                }
            }
            else
            {
                ci = GetCharInfo(str[p], 1);
                p++;
            }

            mci.Text = ci.Unicode;
            mci.Width = ci.PdfCharWidth;
            mci.IsSpace = ci.IsSpace;
            return true;
        }

        public override void Draw(C1Graphics graphics, PdfPageParserBase pageParser, byte[] str)
        {
            var baseTransform = graphics.Transform;

            var encoding = Font.Encoding;

            int p = 0;
            int prev = 0;
            UInt32 pdfCode;
            while (encoding.ReadPdfCode(str, ref p, out pdfCode))
            {
                // p - prev is the number of bytes in the code just read; for example, a two-byte
                // code gives 2, so it never counts as a space.
                var ci = GetCharInfo(pdfCode, p - prev);

                if (pageParser.GraphicsState.TextState.Tr != PdfTextRenderingMode.Invisible)
                {
                    if (Font.Vertical)
                    {
                        DrawCharVertical(graphics, pageParser, ci, baseTransform);
                    }
                    else
                    {
                        DrawChar(graphics, pageParser, ci, baseTransform);
                    }
                }
                prev = p;
            }

            // DrawChar and DrawCharVertical leave their last per-glyph transform set, so the
            // caller's transform is put back once drawing has happened.
            if (pageParser.GraphicsState.TextState.Tr != PdfTextRenderingMode.Invisible)
            {
                graphics.Transform = baseTransform;
            }            
        }
    }
}
