/*
 * Chooses how a Type 1 font's text is measured and drawn. It prefers an embedded CFF program, then
 * a standard font matched by BaseFont, then a fallback font. Each renderer turns a one-byte PDF
 * code into a CharInfo holding text, glyph index, width and bounds. Draw turns a string into glyph
 * and advance arrays, draws them unless the text is invisible, and moves the text matrix by the
 * summed advance.
 */
using System;
using System.Drawing;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using System.Numerics;
using GrapeCity.Documents.Pdf.Text.Encodings;
using GrapeCity.Documents.Text;
using GrapeCity.Documents.Pdf.Renderer;

namespace GrapeCity.Documents.Pdf.Text
{
    // 9.6.2 Type 1 Fonts
    // 9.6.3 Multiple Master Fonts
    internal class FontType1 : FontSimple
    {
        internal FontType1() : base() { }

        /// <summary>
        /// Any failure in the embedded path falls through to the next choice, so a renderer is
        /// always returned.
        /// </summary>
        private protected override Renderer CreateRenderer(GcPdfDocument doc)
        {
            var embeddedFontProgram = m_Descriptor?.EmbeddedFontProgram;
            // Only Type1C programs are tried here; other embedded program types go straight to the
            // standard or fallback renderer.
            if (embeddedFontProgram != null && embeddedFontProgram.Type == EmbeddedFontProgramType.Type1C)
            {
                try
                {
                    var cffTable = embeddedFontProgram.GetCffFontTable();
                    if (cffTable != null)
                        return new EmbeddedCffFontRenderer(this, cffTable);
                }
                catch (Exception ex)
                {
                    // The exception is logged together with the PDF object id rather than
                    // rethrown, and a null table also falls through.
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntryException(Log.LogEntrySeverity.Error, $"Failed to load embedded CFF font, PDF Font Object: {OldObjID}", ex));
                }
            }

            // Matches BaseFont against the standard font names exactly.
            if (StandardFonts.Fonts.TryGetValue(BaseFont, out var fontInfo))
                return new StandardFontRenderer(this, fontInfo);
            return new FallbackFontRenderer(this, GetFallbackFont(doc));
        }

        internal override string Subtype => "Type1";
        // 9.6.2.1 General
        // Table 110 — Entries in a Type 1 font dictionary.
        // BaseFont	Name	(Required) The PostScript name of the font.
        //          PostScript names are defined in Adobe Technical Note #5088, PostScript Language Reference.

        internal override EmbeddedFontProgramBase EmbeddedFontProgram => m_Descriptor?.EmbeddedFontProgram;
        /// <summary>
        /// True whenever a program is attached, of any type, even if CreateRenderer did not use it.
        /// </summary>
        public override bool IsEmbedded
        {
            get
            {
                return m_Descriptor != null && m_Descriptor.EmbeddedFontProgram != null;
            }
        }
        /// <summary>
        /// Null when there is no descriptor or no embedded program.
        /// </summary>
        public override GrapeCity.Documents.Text.Font CreateNativeFont()
        {
            return m_Descriptor?.EmbeddedFontProgram?.GetNativeFont();
        }

        /// <summary>
        /// Draws with the metrics and outlines of a built-in standard font, using the glyph name
        /// the encoding gives for each code.
        /// </summary>
        private protected class StandardFontRenderer : Renderer
        {
            public readonly StandardFonts.FontInfo FontInfo;
            public readonly Encoding Encoding;

            public StandardFontRenderer(FontType1 pdfFont, StandardFonts.FontInfo fontInfo) : base(pdfFont)
            {
                // Only this renderer applies the default encodings below; the CFF renderer reads
                // the font's own Encoding.
                Encoding = pdfFont.Encoding;
                // With no /Encoding entry, ZapfDingbats and Symbol use their own tables and every
                // other standard font uses WinAnsi.
                if (Encoding == null)
                {
                    if (pdfFont.BaseFont == "ZapfDingbats")
                        Encoding = ZapfDingbatsEncoding.Instance;
                    else if (pdfFont.BaseFont == "Symbol")
                        Encoding = SymbolEncoding.Instance;
                    else
                        Encoding = WinAnsiEncoding.Instance;
                }
                FontInfo = fontInfo;
                // Computes the largest glyph box from the glyf table in em units, so bounds are on
                // the same scale as the widths.
                MaxGlyphRect = GetMaxGlyphRect(FontInfo.FontTables.Glyf, FontInfo.Font.UnitsPerEm);
            }

            /// <summary>
            /// Text comes from the font's Unicode mapping when present, and otherwise from
            /// PdfCodeToString.
            /// </summary>
            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var FontType1 = (FontSimple)PdfFont;
                CharInfo ci = new CharInfo();
                ci.PdfCode = pdfCode;

                if (!FontType1.TryGetUnicode((byte)pdfCode, out ci.Text))
                    ci.Text = PdfCodeToString((byte)pdfCode);

                // Only a single U+0020 counts as a space, and only such characters receive word
                // spacing in Draw.
                ci.IsSpace = !string.IsNullOrEmpty(ci.Text) && ci.Text.Length == 1 && ci.Text[0] == ' ';

                // pdfCode indexes the table directly; Draw passes one byte per code, so it stays
                // within 0 to 255.
                string glyphName = Encoding.CodeToGlyphName[(int)pdfCode];
                FontInfo.FontTables.TryGetGlyphIndex(glyphName, out ci.GlyphIndex);
                // Font units are divided by UnitsPerEm; for example 500 units at 1000 per em gives
                // 0.5.
                ci.FontGlyphWidth = (float)FontInfo.FontTables.GetGlyphWidth(ci.GlyphIndex) / FontInfo.Font.UnitsPerEm;
                ci.FontGlyphHeight = (float)FontInfo.FontTables.GetGlyphHeight(ci.GlyphIndex) / FontInfo.Font.UnitsPerEm;
                ci.FontGlyphBounds = GetGlyphRect(FontInfo.FontTables.Glyf, ci.GlyphIndex, FontInfo.Font.UnitsPerEm);

                // PDF /Widths are in thousandths of text space, so 278 becomes 0.278 and overrides
                // the font metrics.
                if (FontType1.Widths != null)
                {
                    ci.Width = FontType1.Widths[(byte)pdfCode] / 1000f;
                }
                else
                {
                    ci.Width = ci.FontGlyphWidth;

                    // Searches every glyph by name and takes the width of the first match,
                    // replacing the width found through the glyph index.
                    if (!string.IsNullOrEmpty(glyphName))
                    {
                        var info = FontInfo;
                        int numGlyphs = info.Font.NumGlyphs;
                        for (int i = 0; i < numGlyphs; i++)
                        {
                            if (info.FontTables.GetGlyphName(i) == glyphName)
                            {
                                ci.Width = (float)info.FontTables.GetGlyphWidth(i) / info.Font.UnitsPerEm;
                                break;
                            }
                        }
                    }
                }

                return ci;
            }

            /// <summary>
            /// Tc and Tw are divided by the font size so they can be added to em-based widths. For
            /// example, at size 10 with Tc 1, a 0.5 glyph advances 0.6, which becomes 6 units
            /// before horizontal scaling.
            /// </summary>
            public override void Draw(ContentStreamRenderer csr, PdfString str)
            {
                var gi = csr.CurrentGraphicsState;
                float font_size = gi.FontSize;
                float tc = gi.TextCharacterSpacing / font_size;
                float tw = gi.TextWordSpacing / font_size;

                int count = str.Count;
                // Sizes the shared glyph, advance and text arrays that DrawGlyphs reads for the
                // first count entries.
                AllocArrays(count);

                float advance = 0f;
                for (int i = 0; i < count; i++)
                {
                    CharInfo ci = GetCharInfo(str[i], 1);
                    m_Glyphs[i] = ci.GlyphIndex;

                    float adv = ci.Width + tc;
                    if (ci.IsSpace)
                        adv += tw;

                    m_GlyphAdvances[i] = adv;
                    m_GlyphUtf16[i] = ci.Text;
                    advance += adv;
                }

                // Invisible text is not drawn, but the text matrix still advances.
                if (gi.TextRenderingMode != TextRenderingMode.Invisible)
                    DrawGlyphs(csr, FontInfo.Font, count);

                // Converts the summed advance back to text space and applies Th; 6 units at 150%
                // scaling moves 9.
                csr.ApplyTxToTm((advance * font_size) * gi.TextHorizontalScaling / 100f);
            }
        }

        /// <summary>
        /// Draws with the embedded CFF program, looking glyphs up by name or by the program's own
        /// code mapping.
        /// </summary>
        private protected class EmbeddedCffFontRenderer : Renderer
        {
            public readonly CffTable NativeFont;

            public EmbeddedCffFontRenderer(FontType1 pdfFont, CffTable nativeFont) : base(pdfFont)
            {
                this.NativeFont = nativeFont;
                MaxGlyphRect = GetMaxGlyphRect(NativeFont);
            }

            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var FontType1 = (FontSimple)PdfFont;
                CharInfo ci = new CharInfo();
                ci.PdfCode = pdfCode;

                if (!FontType1.TryGetUnicode((byte)pdfCode, out ci.Text))
                    ci.Text = PdfCodeToString((byte)pdfCode);
                ci.IsSpace = !string.IsNullOrEmpty(ci.Text) && ci.Text.Length == 1 && ci.Text[0] == ' ';

                if (FontType1.Widths != null)
                    ci.Width = FontType1.Widths[(byte)pdfCode] / 1000f;

                string glyphName = null;
                // With a font Encoding, a code is resolved by glyph name; a code without a name
                // maps to .notdef.
                if (FontType1.Encoding != null)
                {
                    glyphName = FontType1.Encoding.CodeToGlyphName[(int)pdfCode];
                    if (!string.IsNullOrEmpty(glyphName))
                        NativeFont.TryGetGID(glyphName, out ci.GlyphIndex);
                    else
                        NativeFont.TryGetGID(".notdef", out ci.GlyphIndex);
                }
                else
                {
                    // Without an Encoding, the CFF program's built-in code-to-glyph mapping
                    // decides.
                    ci.GlyphIndex = NativeFont.GetGid((byte)pdfCode);
                }

                // Only bounds are taken from the CFF program; Width comes only from /Widths.
                ci.FontGlyphWidth = 0;
                ci.FontGlyphHeight = 0;
                ci.FontGlyphBounds = GetGlyphRect(NativeFont, ci.GlyphIndex);

                return ci;
            }

            /// <summary>
            /// Same advance arithmetic as the standard renderer, but draws from the CFF table.
            /// </summary>
            public override void Draw(ContentStreamRenderer csr, PdfString str)
            {
                var gi = csr.CurrentGraphicsState;
                float font_size = gi.FontSize;
                float tc = gi.TextCharacterSpacing / font_size;
                float tw = gi.TextWordSpacing / font_size;

                int count = str.Count;
                AllocArrays(count);

                float advance = 0f;
                for (int i = 0; i < count; i++)
                {
                    CharInfo ci = GetCharInfo(str[i], 1);
                    m_Glyphs[i] = ci.GlyphIndex;

                    float adv = ci.Width + tc;
                    if (ci.IsSpace)
                        adv += tw;

                    m_GlyphAdvances[i] = adv;
                    m_GlyphUtf16[i] = ci.Text;
                    advance += adv;
                }

                if (gi.TextRenderingMode != TextRenderingMode.Invisible)
                    DrawGlyphs(csr, NativeFont, count);

                csr.ApplyTxToTm((advance * font_size) * gi.TextHorizontalScaling / 100f);
            }
        }
    }
}
