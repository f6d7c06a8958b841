/*
 * Shared base for single-byte PDF fonts: Read loads the Encoding, the FontDescriptor and the
 * FirstChar/LastChar/Widths triple, and the other members answer per-code questions from that
 * state. Glyph widths come from the Widths table, then from the descriptor's MissingWidth. Unicode
 * text comes from ToUnicode, then from the Encoding. FallbackFontRenderer draws such a font with a
 * separate native font: it maps each code's Unicode text to a glyph through that font's cmap,
 * while keeping the PDF widths for positioning.
 */
using System.Drawing;
using System;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text.Encodings;

namespace GrapeCity.Documents.Pdf.Text
{
    internal abstract class FontSimple : Font
    {
        /// <summary>
        /// Both stay null when absent; TryGetGlyphWidth then treats the range as 0..255.
        /// </summary>
        internal int? FirstChar;
        internal int? LastChar;
        internal Single[] Widths; // up to 256 elements, array index is PDF code, 0 for unspecified widths
        internal Encodings.Encoding Encoding;
        internal FontDescriptor m_Descriptor;

        /// <summary>
        /// The descriptor must be read before Widths, because its MissingWidth is the default for
        /// each width entry.
        /// </summary>
        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            this.Encoding = pdh.GetObject<Encodings.Encoding, Encodings.Encoding, object>(doc, "Encoding",
                Encodings.Encoding.Parser.Instance);
            this.m_Descriptor = pdh.GetObject<FontDescriptor, FontDescriptor, IPdfDictHolder>(doc, "FontDescriptor",
                FontDescriptor.Parser.Instance);
            this.FirstChar = pdh.GetInt("FirstChar", null);
            this.LastChar = pdh.GetInt("LastChar", null);
            if (pdh.TryGetArray("Widths", out var widths))
            {
                // The array must hold exactly LastChar - FirstChar + 1 entries; for example,
                // FirstChar 32 and LastChar 126 need 95. Otherwise a warning is logged, Widths
                // stays null and the method returns; Widths is the last thing read, so the other
                // fields are already set.
                if (this.FirstChar == null || this.LastChar == null ||
                    this.LastChar.Value - this.FirstChar.Value + 1 != widths.Value.Count)
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning, "Invalid combination of FirstChar, LastChar and Widths."));
                    return;
                }
                // Always 256 slots indexed by the code itself, so lookups need no FirstChar
                // offset.
                this.Widths = new Single[256];
                int fc = this.FirstChar.Value;
                float missingWidth = this.m_Descriptor == null ? 0 :
                    this.m_Descriptor.MissingWidth.HasValue ? this.m_Descriptor.MissingWidth.Value : 0;
                for (int i = 0; i < widths.Value.Count; i++)
                {
                    // Using long keeps fc + i from overflowing int for a huge FirstChar. Codes
                    // outside 0..255 are dropped, so FirstChar 250 with 10 widths fills only
                    // 250..255.
                    long code = (long)fc + i;
                    if (code >= 0 && code < this.Widths.Length)
                        this.Widths[code] = widths.GetFloat(i, missingWidth);
                }
            }
        }

        /// <summary>
        /// Returns the advance as a fraction of font size: in range and with Widths loaded,
        /// Widths[65] = 722 gives 0.722. Otherwise MissingWidth/1000 is used, and with no
        /// MissingWidth the width is 0 and the result is false.
        /// </summary>
        internal override bool TryGetGlyphWidth(uint pdfCode, out Single width)
        {
            uint first = (uint)(this.FirstChar == null ? 0 : this.FirstChar.Value);
            uint last = (uint)(this.LastChar == null ? 255 : this.LastChar.Value);
            // The code is truncated to a byte for the lookup to match the 256-slot table. A null
            // Widths falls through to MissingWidth even inside the range.
            if (pdfCode >= first && pdfCode <= last && this.Widths != null)
            {
                width = this.Widths[(byte)pdfCode] / 1000f;
                return true;
            }
            else
            {
                var fd = this.GetFontDescriptor();
                if (fd != null && fd.MissingWidth.HasValue)
                {
                    width = fd.MissingWidth.Value / 1000f;
                    return true;
                }
                else
                {
                    width = 0;
                    return false;
                }
            }
        }

        /// <summary>
        /// Each code is one byte; at the end of the string nothing is consumed and false is
        /// returned, so callers can stop.
        /// </summary>
        internal override bool ReadChar(Spec.PdfString str, ref int p, out uint pdfCode, out int pdfCodeLength)
        {
            if (p >= str.Count)
            {
                pdfCode = 0;
                pdfCodeLength = 0;
                return false;
            }
            pdfCode = str[p];
            pdfCodeLength = 1;
            p++;
            return true;
        }

        public FontDescriptor Descriptor => this.m_Descriptor;

        /// <summary>
        /// ToUnicode takes priority over Encoding; only when both fail is the result false with
        /// null text.
        /// </summary>
        public override bool TryGetUnicode(uint pdfCode, out string unicode)
        {
            if (this.ToUnicode != null && this.ToUnicode.TryGetUnicode(pdfCode, out unicode))
                return true;
            if (this.Encoding != null && this.Encoding.TryGetUnicode(pdfCode, out unicode))
                return true;
            unicode = null;
            return false;
        }

        public override FontDescriptor GetFontDescriptor()
        {
            return this.m_Descriptor;
        }

        /// <summary>
        /// Renders a simple font with a separate native font. Glyphs are found from each code's
        /// Unicode text rather than from the code, so text that is not a single code point falls to
        /// glyph 0.
        /// </summary>
        private protected class FallbackFontRenderer : Renderer
        {
            public GrapeCity.Documents.Text.Font NativeFont;
            private readonly GrapeCity.Documents.Text.FontTables _fontTables;

            public FallbackFontRenderer(FontSimple pdfFont, GrapeCity.Documents.Text.Font nativeFont) : base(pdfFont)
            {
                this.NativeFont = nativeFont;
                this._fontTables = nativeFont.CreateFontTables(GrapeCity.Documents.Text.TableTag.hmtx, GrapeCity.Documents.Text.TableTag.vmtx, GrapeCity.Documents.Text.TableTag.cmap, GrapeCity.Documents.Text.TableTag.glyf);
                this.MaxGlyphRect = GetMaxGlyphRect(this._fontTables.Glyf, this.NativeFont.UnitsPerEm);
            }

            /// <summary>
            /// The code is reduced to a byte before the Unicode lookup; when no mapping exists,
            /// PdfCodeToString supplies the text, and that text then also drives the cmap lookup.
            /// </summary>
            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var pdfFont = (FontSimple)this.PdfFont;
                var charInfo = new CharInfo();
                charInfo.PdfCode = pdfCode;
                if (!pdfFont.TryGetUnicode((byte)pdfCode, out charInfo.Text))
                    charInfo.Text = PdfCodeToString((byte)pdfCode);
                // Only a single-character ' ' counts as a space, which is what Draw checks before
                // adding word spacing.
                charInfo.IsSpace = !string.IsNullOrEmpty(charInfo.Text) && charInfo.Text.Length == 1 &&
                                   charInfo.Text[0] == ' ';
                // Text that is not exactly one code point, such as empty or multi-character
                // mappings, maps to glyph 0.
                var cps = Common.Util.Utf16ToUtf32(charInfo.Text);
                if (cps != null && cps.Length == 1)
                    charInfo.GlyphIndex = this._fontTables.MapChar(cps[0]);
                else
                    charInfo.GlyphIndex = 0;
                // Divided by UnitsPerEm so widths become fractions of font size; for example, 1229
                // units at 2048 per em gives about 0.6.
                charInfo.FontGlyphWidth = this._fontTables.GetGlyphWidth(charInfo.GlyphIndex) / (float)this.NativeFont.UnitsPerEm;
                charInfo.FontGlyphHeight = this._fontTables.GetGlyphHeight(charInfo.GlyphIndex) / (float)this.NativeFont.UnitsPerEm;
                if (pdfFont.Widths != null)
                    charInfo.Width = pdfFont.Widths[(byte)pdfCode] / 1000f;
                else
                    charInfo.Width = charInfo.FontGlyphWidth;
                // The scale factor stretches the native glyph to the PDF advance: a PDF width of
                // 0.5 over a font width of 0.6 gives about 0.833.
                charInfo.FontGlyphBounds = GetGlyphRect(this._fontTables.Glyf, charInfo.GlyphIndex, this.NativeFont.UnitsPerEm, charInfo.Width / charInfo.FontGlyphWidth);
                return charInfo;
            }

            public override void GetMapFontMetrics(out float ascent, out float descent, out float avgWidth)
            {
                ascent = this.NativeFont.AscentPdf / 1000f;
                descent = this.NativeFont.DescentPdf / 1000f;
                avgWidth = this.NativeFont.AvgCharWidth / (float)this.NativeFont.UnitsPerEm;
            }

            /// <summary>
            /// Draws one glyph per DrawGlyphs call and moves the text matrix after each one, so
            /// every glyph sits at its PDF advance rather than the native font's.
            /// </summary>
            public override void Draw(GrapeCity.Documents.Pdf.Renderer.ContentStreamRenderer csr, Spec.PdfString str)
            {
                float fontSize = csr.CurrentGraphicsState.FontSize;
                // Tc and Tw are in unscaled text space, so dividing by font size puts them in the
                // same units as the glyph widths.
                float charSpacing = csr.CurrentGraphicsState.TextCharacterSpacing / fontSize;
                float wordSpacing = csr.CurrentGraphicsState.TextWordSpacing / fontSize;
                int cnt = str.Count;
                this.AllocArrays(1);
                // Invisible text is not drawn, but it still advances the text matrix below.
                var draw = csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible;
                for (int i = 0; i < cnt; i++)
                {
                    var ci = this.GetCharInfo(str[i], 1);
                    float cw = ci.Width + charSpacing;
                    if (ci.IsSpace) // spec says this applies to single-byte spaces only
                        cw += wordSpacing;
                    if (draw)
                    {
                        this.m_Glyphs[0] = ci.GlyphIndex;
                        this.m_GlyphAdvances[0] = cw;
                        this.m_GlyphUtf16[0] = ci.Text;
                        this.DrawGlyphs(csr, this.NativeFont, 1);
                    }
                    // Converts back to text space: a width of 0.5 plus Tc 1 at size 10 gives cw
                    // 0.6, and with 100% horizontal scaling the matrix moves by 6.
                    csr.ApplyTxToTm(cw * fontSize * csr.CurrentGraphicsState.TextHorizontalScaling / 100f);
                }
            }
        }
    }
}
