/*
 * Renders text shown with a composite (Type0) PDF font whose glyphs come from an embedded TrueType
 * font. Each byte string is split into PDF codes by the font's CMap encoding. Each code is
 * resolved once into CID, width, vertical metrics, glyph id and Unicode, and then cached. Draw
 * either emits glyphs one at a time with their own transform (vertical fonts) or emits one run
 * with advances and offsets (horizontal fonts), and then advances the text matrix. MapReadChar and
 * GetMapFontInfo give the same per-code data and the font metrics, in thousandths of an em, to the
 * base class's text mapping.
 */
using C1.Xaml.Document.Util;
using C1.Xaml.Pdf.Reader;
using C1.Xaml.Pdf.Reader.Font;
using C1.Util.DX.DirectWrite;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Pdf
{
    internal class EmbeddedType0TrueTypeFontRenderer : FontRenderer
    {
        private EmbeddedTrueTypeFont _embeddedFont;
        private MapFontInfo _mapFontInfo;

        private class CharInfo : PdfCharInfo
        {
            public uint CID;
            public double CIDWidth;
            public CIDVerticalMetrics CIDVerticalMetrics;
            public ushort GlyphID;
        }

        private Dictionary<uint, CharInfo> _chars = new Dictionary<uint, CharInfo>();

        public EmbeddedType0TrueTypeFontRenderer(PdfRenderer pdfRenderer,
                Type0Font font,
                EmbeddedTrueTypeFont embeddedFont) : base(pdfRenderer, font)
        {
            _embeddedFont = embeddedFont;
            _mapFontInfo = new MapFontInfo();
            // Design-unit metrics are scaled to 1000 units per em; for example, an ascent of 1854
            // with 2048 units per em becomes about 905.3.
            _mapFontInfo.Ascent = (double)_embeddedFont.Ascent / _embeddedFont.DesignUnitsPerEm * 1000;
            _mapFontInfo.Descent = (double)_embeddedFont.Descent / _embeddedFont.DesignUnitsPerEm * 1000;
            _mapFontInfo.SpaceWidth = (double)_embeddedFont.SpaceWidth / _embeddedFont.DesignUnitsPerEm * 1000;
        }
        /// <summary>
        /// The first request for a code asks the Type0 font for its data, and later requests return
        /// the same cached object, so the entries passed to DrawPdfGlyphs are shared between calls.
        /// </summary>
        private CharInfo GetCharInfo(uint pdfCode)
        {
            CharInfo ci;
            if (_chars.TryGetValue(pdfCode, out ci))
                return ci;
            ci = new CharInfo();
            ci.PdfCode = pdfCode;
            Font.GetPdfCodeInfo(pdfCode, out ci.CID, out ci.CIDWidth, out ci.CIDVerticalMetrics, out ci.GlyphID);
            ci.Unicode = Font.GetUnicode(pdfCode, ci.CID);
            _chars.Add(pdfCode, ci);
            return ci;
        }
        public new Type0Font Font
        {
            get
            {
                return (Type0Font)base.Font;
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The field is cleared after disposal so that a second Dispose call does not dispose
            // the embedded font again.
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
            uint pdfCode;
            int p0 = p;
            // Returns false when no further code can be read at p; otherwise p now sits past the
            // bytes of this code.
            if (!Font.Encoding.ReadPdfCode(str, ref p, out pdfCode))
                return false;
            CharInfo ci = GetCharInfo(pdfCode);
            mci.Text = ci.Unicode;
            mci.Width = ci.CIDWidth;
            // Only the one-byte code 32 counts as a space for word spacing, whatever its CID; a
            // multi-byte code does not.
            mci.IsSpace = pdfCode == 32 && p - p0 == 1;
            mci.CIDVerticalMetrics = ci.CIDVerticalMetrics;
            return true;
        }
        protected override MapFontInfo GetMapFontInfo()
        {
            return _mapFontInfo;
        }
        public override void Draw(C1Graphics graphics, PdfPageParserBase pageParser, byte[] str)
        {
            AdobeCMap cmap = Font.Encoding;
            int p = 0;
            int p0 = 0;
            uint c;
            if (Font.Vertical)
            {
                // The transform is replaced for each glyph and restored after the loop, but only
                // when the mode is not Clip, because only then was it changed.
                Matrix oldTransform = graphics.Transform;
                var gids = new short[1];
                var ci = new PdfCharInfo[1];
                while (cmap.ReadPdfCode(str, ref p, out c))
                {
                    CharInfo charInfo = GetCharInfo(c);
                    if (pageParser.GraphicsState.TextState.Tr != PdfTextRenderingMode.Clip)
                    {
                        ci[0] = charInfo;
                        gids[0] = (short)charInfo.GlyphID;
                        //draw 
                        Matrix transform = Matrix.Identity;
                        // Vx and Vy are in thousandths of an em and the glyph is drawn at size 1,
                        // so they are divided by 1000 to shift the glyph's vertical origin onto
                        // the current point.
                        transform.OffsetX = -charInfo.CIDVerticalMetrics.Vx / 1000;
                        transform.OffsetY = charInfo.CIDVerticalMetrics.Vy / 1000;                     
                        // Negates the y axis before the text rendering matrix is applied, as in
                        // the horizontal branch.
                        Matrix flip = Matrix.Identity;
                        flip.M11 = 1;
                        flip.M22 = -1;
                        transform = transform.Multiply(flip);                        
                        graphics.Transform = transform.Multiply(
                                pageParser.GetTextRenderingMatrix()).Multiply(oldTransform);
                        graphics.DrawPdfGlyphs(gids, null, null, C1.Xaml.Pdf.Reader.Util.ZeroPoint, _embeddedFont.FontFace, 1,
                            pageParser.GraphicsState.FillColor.Color, false, _embeddedFont, ci, this);
                    }
                    // Advances by the vertical displacement W1 for one glyph, and counts one word
                    // space only for a one-byte code 32.
                    pageParser.GraphicsState.TextState.ApplyTyToTm(charInfo.CIDVerticalMetrics.W1, 1,
                        c == 32 && p - p0 == 1 ? 1 : 0);
                    p0 = p;
                }
                if (pageParser.GraphicsState.TextState.Tr != PdfTextRenderingMode.Clip)
                    graphics.Transform = oldTransform;
            }
            else
            {
                // In horizontal mode the whole string is gathered into one glyph run and drawn
                // with a single call.
                double Tc = pageParser.GraphicsState.TextState.Tc;
                double Tw = pageParser.GraphicsState.TextState.Tw;
                double Tfs = pageParser.GraphicsState.TextState.Tfs;
                List<short> gids = new List<short>(str.Length);
                List<GlyphOffset> offsets = new List<GlyphOffset>(str.Length);
                List<PdfCharInfo> ci = new List<PdfCharInfo>();
                var advances = new List<float>();
                int spaceAmount = 0;
                int cnt = 0;
                double newX = 0;
                float offset = 0;
                while (cmap.ReadPdfCode(str, ref p, out c))
                {
                    CharInfo charInfo = GetCharInfo(c);
                    ci.Add(charInfo);
                    gids.Add((short)charInfo.GlyphID);
                    offsets.Add(new GlyphOffset() { AdvanceOffset = offset, });
                    cnt++;
                    advances.Add((float)(charInfo.CIDWidth / 1000));
                    newX += charInfo.CIDWidth;
                    // Character spacing is added in em units because the run is drawn at size 1;
                    // with Tc=2 and Tfs=10, each glyph after the first is shifted by 0.2 more, so
                    // the third glyph's offset is 0.4.
                    offset += (float)(Tc / Tfs);
                    // Word spacing applies only after a one-byte code 32, and it shifts the glyphs
                    // that follow it.
                    if (c == 32 && p - p0 == 1)
                    {
                        offset += (float)(Tw / Tfs);
                        spaceAmount++;
                    }
                    p0 = p;
                }

                // In Clip mode nothing is drawn, but the text matrix is still advanced below.
                if (pageParser.GraphicsState.TextState.Tr != PdfTextRenderingMode.Clip)
                {
                    Matrix oldT = graphics.Transform;
                    Matrix flip = Matrix.Identity;
                    flip.M11 = 1;
                    flip.M22 = -1;
                    graphics.Transform = flip.Multiply(
                            pageParser.GetTextRenderingMatrix()).Multiply(oldT);
                    graphics.DrawPdfGlyphs(gids.ToArray(), advances.ToArray(), offsets.ToArray(), C1.Xaml.Pdf.Reader.Util.ZeroPoint, _embeddedFont.FontFace, 1,
                        pageParser.GraphicsState.FillColor.Color, false, _embeddedFont, ci.ToArray(), this);
                    graphics.Transform = oldT;
                }
                // newX is the sum of the widths in thousandths; the glyph count and space count
                // are passed along with it.
                pageParser.GraphicsState.TextState.ApplyTxToTm(newX, cnt, spaceAmount);
            }
        }
    }
    /// <summary>
    /// Holds a PDF code and its Unicode text, and is passed with the glyphs to DrawPdfGlyphs.
    /// </summary>
    abstract class PdfCharInfo
    {
        public uint PdfCode;
        public string Unicode;
    }
}
