/*
 * Handles TrueType simple fonts: it chooses between drawing with the embedded font program and
 * drawing with a fallback font, and for the embedded case maps single-byte PDF codes to glyph
 * indices. CreateRenderer loads the program from the FontDescriptor and, if its tables include
 * glyf or CFF data, hands them to EmbeddedFontRenderer. Otherwise, or after a load failure, it
 * uses FallbackFontRenderer from FontSimple. EmbeddedFontRenderer resolves each code by trying
 * cmap subtables in a fixed order. It draws a whole string in one call and moves the text matrix
 * once by the summed advances.
 */
using System.Drawing;
using System.Collections.Generic;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text.Encodings;

namespace GrapeCity.Documents.Pdf.Text
{
    internal class FontTrueType : FontSimple
    {
        internal FontTrueType()
        {
        }

        /// <summary>
        /// A failure while loading the embedded program is logged with the PDF object id and
        /// treated like having no program at all.
        /// </summary>
        private protected override Renderer CreateRenderer(GcPdfDocument doc)
        {
            GrapeCity.Documents.Text.Font font = null;
            if (font == null && this.m_Descriptor != null && this.m_Descriptor.EmbeddedFontProgram != null)
            {
                try
                {
                    font = this.m_Descriptor.EmbeddedFontProgram.GetNativeFont();
                    // The tag records the PDF BaseFont name on the native font.
                    font.Tag = new Font.RendererFontInfo() { PdfFontBaseFont = this.BaseFont };
                }
                catch (System.Exception ex)
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntryException(Log.LogEntrySeverity.Error,
                        $"Failed to load embedded TTF font, PDF Font Object: {this.OldObjID}", ex));
                }
            }
            if (font != null)
            {
                var fontTables = font.CreateFontTables(GrapeCity.Documents.Text.TableTag.hmtx, GrapeCity.Documents.Text.TableTag.vmtx, GrapeCity.Documents.Text.TableTag.cmap,
                    GrapeCity.Documents.Text.TableTag.post, GrapeCity.Documents.Text.TableTag.glyf, GrapeCity.Documents.Text.TableTag.CFF);
                // A program without glyf or CFF tables has no outlines to draw, so it goes to the
                // fallback path as well.
                if (fontTables.Glyf != null || fontTables.Cff != null)
                    return new EmbeddedFontRenderer(this, font, fontTables);
            }
            return new FallbackFontRenderer(this, this.GetFallbackFont(doc));
        }

        internal override string Subtype => "TrueType";

        /// <summary>
        /// Both members report only what the FontDescriptor holds, so a font without a descriptor
        /// is never treated as embedded.
        /// </summary>
        internal override EmbeddedFontProgramBase EmbeddedFontProgram =>
            this.m_Descriptor?.EmbeddedFontProgram;

        public override bool IsEmbedded => this.m_Descriptor?.EmbeddedFontProgram != null;

        /// <summary>
        /// Returns null when there is no descriptor or no program; unlike CreateRenderer, this
        /// method does not catch load errors.
        /// </summary>
        public override GrapeCity.Documents.Text.Font CreateNativeFont()
        {
            return this.m_Descriptor?.EmbeddedFontProgram?.GetNativeFont();
        }

        private protected class EmbeddedFontRenderer : Renderer
        {
            public readonly GrapeCity.Documents.Text.Font NativeFont;
            private GrapeCity.Documents.Text.FontTables _fontTables;

            public EmbeddedFontRenderer(FontTrueType pdfFont, GrapeCity.Documents.Text.Font nativeFont, GrapeCity.Documents.Text.FontTables fontTables) : base(pdfFont)
            {
                this.NativeFont = nativeFont;
                this._fontTables = fontTables;
                // The largest glyph box comes from TrueType outlines when present, otherwise from
                // the CFF data.
                if (this._fontTables.Glyf != null)
                    this.MaxGlyphRect = GetMaxGlyphRect(this._fontTables.Glyf, this.NativeFont.UnitsPerEm);
                else
                    this.MaxGlyphRect = GetMaxGlyphRect(this._fontTables.Cff);
            }

            /// <summary>
            /// Glyph names checked before MacRomanEncoding's name table when mapping through the
            /// (1,0) Macintosh cmap; a name found here wins over that table.
            /// </summary>
            static readonly Dictionary<string, byte> s_MacOSRomanEncoding = new Dictionary<string, byte>
            {
                ["notequal"] = 0xAD,
                ["infinity"] = 0xB0,
                ["lessequal"] = 0xB2,
                ["greaterequal"] = 0xB3,
                ["partialdiff"] = 0xB6,
                ["summation"] = 0xB7,
                ["product"] = 0xB8,
                ["pi"] = 0xB9,
                ["Omega"] = 0xBD,
                ["approxequal"] = 0xC5,
                ["Delta"] = 0xC6,
                ["lozenge"] = 0xD7,
                ["Euro"] = 0xDB,
                ["apple"] = 0xF0,
            };

            /// <summary>
            /// Tries cmap subtables in a fixed order and returns 0 when none gives a match. A
            /// non-symbolic font with an Encoding uses the (3,1) Unicode table by text; without
            /// (3,1), it uses the (1,0) table by glyph name, with the post table as the last
            /// resort. All other cases, including fonts having neither of those subtables, continue
            /// to the (3,0) table, then (1,0) by raw code, then the first subtable that gives a
            /// non-zero glyph.
            /// </summary>
            private ushort GetGlyphIndex(byte pdfCode)
            {
                GrapeCity.Documents.Text.CharacterMappingTable.CmapSubtable t;
                var pdfFont = (FontTrueType)this.PdfFont;
                var cmap = this._fontTables.Cmap;
                if (pdfFont.Encoding != null)
                {
                    // Non-symbolic means no descriptor, no Flags, or the Symbolic bit clear;
                    // symbolic fonts skip straight to the code-based lookups below.
                    if (pdfFont.Descriptor == null || !pdfFont.Descriptor.Flags.HasValue || (pdfFont.Descriptor.Flags.Value & FontDescriptorFlags.Symbolic) == FontDescriptorFlags.None)
                    {
                        // Pick the unicode CMAP
                        t = cmap.FindSubtable(3, 1);
                        if (t != null)
                        {
                            // Only text of one UTF-16 unit can be mapped; anything else gives
                            // glyph 0 without trying other subtables.
                            if (pdfFont.Encoding.TryGetUnicode(pdfCode, out var text) && text.Length == 1)
                                return t.Map(text[0]);
                            else
                                return 0;
                        }
                        else
                        {
                            // Pick the Macintosh CMAP.
                            t = cmap.FindSubtable(1, 0);
                            if (t != null)
                            {
                                // The code's glyph name is turned back into a Macintosh code,
                                // because this subtable is indexed by those codes rather than by
                                // Unicode.
                                var gl = pdfFont.Encoding.CodeToGlyphName[pdfCode];
                                if (s_MacOSRomanEncoding.TryGetValue(gl, out var code) || MacRomanEncoding.Instance.GlyphNameToCode.TryGetValue(gl, out code))
                                    return t.Map((ushort)code);
                                else
                                {

                                    // Without a post table there is no name-to-glyph list, so the
                                    // result is 0.
                                    if (_fontTables.Post == null)
                                        return 0;
                                    else
                                    {
                                        if (_fontTables.Post.TryGetGlyphIndex(gl, out var index))
                                            return index;
                                        return 0;
                                    }
                                }

                            }
                        }
                    }
                }
                // Reached by symbolic fonts, by fonts without an Encoding, and by non-symbolic
                // fonts that have neither a (3,1) nor a (1,0) subtable.
                t = cmap.FindSubtable(3, 0);
                if (t != null)
                {
                    var rv = t.Map(pdfCode);
                    if (rv == 0) // try symbolic
                    {
                        // If the raw code is unmapped, the same byte is retried in higher ranges:
                        // code 0x41 is tried as 0xF041, then 0xF141, then 0xF241. The last result
                        // is returned even if it is still 0.
                        var cmapped = 0xF000 | pdfCode;
                        rv = t.Map((ushort)cmapped);
                        if (rv == 0)
                        {
                            cmapped = 0xF100 | pdfCode;
                            rv = t.Map((ushort)cmapped);
                            if (rv == 0)
                            {
                                cmapped = 0xF200 | pdfCode;
                                rv = t.Map((ushort)cmapped);
                            }
                        }
                    }
                    return rv;
                }
                // Used only when no (3,0) table exists; the code is passed unchanged.
                t = cmap.FindSubtable(1, 0);
                if (t != null)
                    return t.Map((ushort)pdfCode);

                // Last resort when none of the preferred subtables exists: the first subtable that
                // maps the raw code to a non-zero glyph wins.
                foreach (var tt in cmap.Subtables)
                {
                    var rv = tt.Map(pdfCode);
                    if (rv != 0)
                        return (ushort)rv;
                }

                return 0;
            }

            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var pdfFont = (FontTrueType)this.PdfFont;
                var charInfo = new CharInfo();
                charInfo.PdfCode = pdfCode;
                if (!pdfFont.TryGetUnicode((byte)pdfCode, out charInfo.Text))
                    charInfo.Text = PdfCodeToString((byte)pdfCode);
                charInfo.IsSpace = !string.IsNullOrEmpty(charInfo.Text) && charInfo.Text.Length == 1 &&
                                   charInfo.Text[0] == ' ';
                // Unlike the fallback renderer, the glyph comes from the code through the font's
                // own cmap, not from the Unicode text.
                charInfo.GlyphIndex = GetGlyphIndex((byte)pdfCode);
                charInfo.FontGlyphWidth = this._fontTables.GetGlyphWidth(charInfo.GlyphIndex) / (float)this.NativeFont.UnitsPerEm;
                charInfo.FontGlyphHeight =
                    this._fontTables.GetGlyphHeight(charInfo.GlyphIndex) / (float)this.NativeFont.UnitsPerEm;
                if (pdfFont.Widths != null)
                    charInfo.Width = pdfFont.Widths[(byte)pdfCode] / 1000f;
                else
                    charInfo.Width = charInfo.FontGlyphWidth;
                // Bounds are not scaled here (factor 1), even when the PDF width differs from the
                // font's own width.
                if (this._fontTables.Glyf != null)
                    charInfo.FontGlyphBounds = GetGlyphRect(this._fontTables.Glyf, charInfo.GlyphIndex, this.NativeFont.UnitsPerEm, 1f);
                else
                    charInfo.FontGlyphBounds = GetGlyphRect(this._fontTables.Cff, charInfo.GlyphIndex);
                return charInfo;
            }

            /// <summary>
            /// Ascent and descent are treated as thousandths, while the average width is in font
            /// units and divided by UnitsPerEm; all three end up as fractions of font size.
            /// </summary>
            public override void GetMapFontMetrics(out float ascent, out float descent, out float avgWidth)
            {
                ascent = this.NativeFont.AscentPdf / 1000f;
                descent = this.NativeFont.DescentPdf / 1000f;
                avgWidth =  this.NativeFont.AvgCharWidth / (float)this.NativeFont.UnitsPerEm;
            }

            /// <summary>
            /// Fills per-glyph arrays for the whole string, draws them in a single DrawGlyphs call,
            /// and then moves the text matrix once by the summed advance.
            /// </summary>
            public override void Draw(GrapeCity.Documents.Pdf.Renderer.ContentStreamRenderer csr, Spec.PdfString str)
            {
                float fontSize = csr.CurrentGraphicsState.FontSize;
                float charSpacing = csr.CurrentGraphicsState.TextCharacterSpacing / fontSize;
                float wordSpacing = csr.CurrentGraphicsState.TextWordSpacing / fontSize;
                int cnt = str.Count;
                this.AllocArrays(cnt);
                var tdx = 0f;
                for (int i = 0; i < cnt; i++)
                {
                    var ci = this.GetCharInfo(str[i], 1);
                    this.m_Glyphs[i] = ci.GlyphIndex;
                    float cw = ci.Width + charSpacing;
                    if (ci.IsSpace) // spec says this applies to single-byte spaces only
                        cw += wordSpacing;
                    this.m_GlyphAdvances[i] = cw;
                    this.m_GlyphUtf16[i] = ci.Text;
                    // tdx is the total advance in units of font size; for example, two glyphs with
                    // advances 0.5 and 0.6 give 1.1.
                    tdx += cw;
                }
                // Invisible text is skipped here but still moves the text matrix below.
                if (csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible)
                {
                    // Without glyf outlines, the CFF data is drawn instead of the native font.
                    if (this._fontTables.Glyf != null)
                        this.DrawGlyphs(csr, this.NativeFont, cnt);
                    else
                        this.DrawGlyphs(csr, this._fontTables.Cff, cnt);
                }
                // Scales the total into text space: 1.1 at size 10 with 100% horizontal scaling
                // moves the matrix by 11.
                csr.ApplyTxToTm(tdx * fontSize * csr.CurrentGraphicsState.TextHorizontalScaling / 100f);
            }
        }
    }
}
