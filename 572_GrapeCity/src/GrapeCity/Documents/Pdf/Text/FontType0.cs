/*
 * Reads a PDF composite (Type0) font and turns its byte strings into positioned glyphs for drawing
 * and text extraction. The Encoding CMap splits a string into codes and maps each code to a CID,
 * and the first descendant CID font supplies widths, vertical metrics and the font program.
 * CreateRenderer chooses an embedded CFF renderer, an embedded TrueType renderer or a
 * fallback-font renderer. Each renderer builds a CharInfo per code through the shared
 * Renderer.CreateCharInfo, adds a glyph index and glyph bounds, then draws the string and moves
 * the text matrix by the summed advances. Unicode comes from ToUnicode first and otherwise from a
 * predefined Registry-Ordering-UCS2 CMap.
 */
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.FontEmbedding.TrueType;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Security;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Text;
using System;
using System.Text;
using G = GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.FontEmbedding.OpenType;
using GrapeCity.Documents.Pdf.FontEmbedding.Type1;
using System.Linq;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Recognition;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Platform;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Text.CMap;
using GrapeCity.Documents.Pdf.Renderer;

namespace GrapeCity.Documents.Pdf.Text
{
    /// <summary>
    /// Represents a Type0 (composite) font.
    /// </summary>
    internal class FontType0 : Font
    {
        /// <summary>
        /// Encoding CMap read from the font dictionary; ReadChar, GetCharCID and Vertical all
        /// depend on it, and when it is null no code can be read and every CID falls back to 0.
        /// </summary>
        CMapBase _encoding;
        /// <summary>
        /// First entry of DescendantFonts; it supplies the W/DW and W2/DW2 metrics, the CID system
        /// info used for Unicode lookup, and the embedded font program.
        /// </summary>
        CIDFont _descendantFont;

        /// <summary>
        /// Leaves both fields null; they are filled by Read or by the internal setters of Encoding
        /// and DescendantFont.
        /// </summary>
        internal FontType0()
        {
        }

        //Retrieves the CID for the character
        private uint GetCharCID(uint pdfCode)
        {
            //Compute CID from the character code.
            if (_encoding == null || !_encoding.TryGetCID(pdfCode, out var cid))
            {
                //if encoding is not assigned, generates an exception on the following stages.
                //let to pass cid = 0 to the next stage.
                cid = 0;
            }
            // For example, a missing encoding or a code the CMap does not cover both yield CID 0,
            // so callers always get a CID and never an error here.
            return cid;
        }

        /// <summary>
        /// Gets the unicode for the character.
        /// </summary>
        private bool TryGetUnicode(uint pdfCode, uint cid, out String unicode)
        {
            //Compute unicode
            //Compute unicode from the character object ID
            //toUnicode has the highest priority
            if (this.ToUnicode != null)
            {
                // A ToUnicode hit returns at once, so the CID-based lookups below are consulted
                // only for codes that ToUnicode leaves unmapped.
                if (this.ToUnicode.TryGetUnicode(pdfCode, out unicode))
                {
                    return true;
                }
            }

            //Compute unicode from CMap for predefined CJK character collections
            //Name-UCS2
            if (this.Encoding == null ||
                !(this.Encoding is CMap.CMap) ||
                this.Encoding.Name == "Identity-H" ||
                this.Encoding.Name == "Identity-V")
            {
                //Encoding is predefined CMap
                string registry_ordering = this.DescendantFont?.CIDSystemInfo.Registry + "-" + this.DescendantFont?.CIDSystemInfo.Ordering;
                // The collection name is built from the descendant font, e.g. Registry "Adobe" and
                // Ordering "Japan1" give "Adobe-Japan1"; when DescendantFont is null both parts
                // are null and the name is just "-", which fails this test.
                if (registry_ordering != "Adobe-GB1" &&
                    registry_ordering != "Adobe-CNS1" &&
                    registry_ordering != "Adobe-Japan1" &&
                    registry_ordering != "Adobe-Korea1")
                {
                    // Collections outside the four Adobe CJK sets have no predefined UCS2 CMap
                    // here, so no Unicode is reported.
                    unicode = null;
                    return false;
                }

                //find predefined CMap that represents CID -> unicode correspondence
                CMap.CMapBase ucs2;
                // The lookup is keyed by CID, not by the PDF code, so with "Adobe-Japan1" it loads
                // "Adobe-Japan1-UCS2" and asks it for the CID computed earlier.
                ucs2 = CMap.CMap.GetPredefinedCMap(registry_ordering + "-UCS2");
                if (ucs2 != null)
                {
                    // A predefined CMap that is found but has no entry for this CID drops to the
                    // final false result.
                    if (ucs2.TryGetUnicode(cid, out unicode))
                    {
                        return true;
                    }
                }
            }
            else
            {
                //Encoding is CMap embedded into a document
                CMap.CMapBase ucs2;
                // An embedded CMap names its own character collection; without a registry and an
                // ordering there is no UCS2 CMap name to build.
                if (this.Encoding.CIDSystemInfo == null ||
                    String.IsNullOrEmpty(this.Encoding.CIDSystemInfo.Registry) ||
                    String.IsNullOrEmpty(this.Encoding.CIDSystemInfo.Ordering))
                {
                    unicode = null;
                    return false;
                }
                // Same naming scheme as the predefined branch, but it takes Registry and Ordering
                // from the encoding's CIDSystemInfo instead of the descendant font's.
                ucs2 = CMap.CMap.GetPredefinedCMap(
                    string.Format("{0}-{1}-UCS2",
                        this.Encoding.CIDSystemInfo.Registry, this.Encoding.CIDSystemInfo.Ordering));
                if (ucs2 != null)
                {
                    if (ucs2.TryGetUnicode(cid, out unicode))
                    {
                        return true;
                    }
                }
            }

            // Reached when the chosen UCS2 CMap is missing or lacks the CID.
            unicode = null;
            return false;
        }

        /// <summary>
        /// Populates the font from its dictionary; CreateRenderer, ReadChar and the metric lookups
        /// rely on the fields set here.
        /// </summary>
        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            // Base fields, including ToUnicode, are read first so the Type0-specific parsing below
            // builds on them.
            base.Read(doc, pdh);
            var encodingParser = CMapBase.Parser.Instance;
            // Encoding may be a name of a predefined CMap or an embedded CMap stream; the CMap
            // parser resolves either into a CMapBase.
            _encoding = pdh.GetObject<CMapBase, CMapBase, object>(doc, "Encoding", encodingParser);
            IPdfArrayHolder arr;
            if (pdh.TryGetArray("DescendantFonts", out arr))
            {
                // Only the first element of DescendantFonts is parsed; a Type0 font takes its
                // glyphs from that single CID font.
                _descendantFont = CIDFont.Parser.Instance.Parse<CIDFont>(doc.Parser, arr.Value[0]);
            }
        }

        /// <summary>
        /// Chooses the renderer in this order: CFF renderer for a CIDFontType0 with a CIDFontType0C
        /// program, TrueType renderer for a CIDFontType2 with any embedded program, otherwise a
        /// fallback system font.
        /// </summary>
        private protected override Font.Renderer CreateRenderer(GcPdfDocument doc)
        {
            if (_descendantFont != null &&
                _descendantFont.Descriptor != null)
            {
                // Both cases below need a descriptor, which the outer test has already checked.
                switch (_descendantFont)
                {
                    case CIDFontType0 font:
                        var fp = font.Descriptor.EmbeddedFontProgram;
                        // Other program types for a CIDFontType0 break out of the switch and use
                        // the fallback renderer.
                        if (fp != null && fp.Type == EmbeddedFontProgramType.CIDFontType0C)
                        {
                            try
                            {
                                var nfont = fp.GetCffFontTable();
                                if (nfont != null)
                                {
                                    // WMode 1 in the encoding selects the vertical renderer;
                                    // otherwise glyphs are laid out horizontally.
                                    return Vertical ? (Renderer)new EmbeddedCffTableRendererV(this, nfont) :
                                        new EmbeddedCffTableRendererH(this, nfont);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed CFF parse is logged with the font's object id and
                                // control continues to the fallback renderer, so one damaged font
                                // does not abort page rendering.
                                GcPdfDocument.ParserLog?.AddItem(
                                    new LogEntryException(LogEntrySeverity.Error, $"Failed to load embedded CFF font, PDF Font Object: {this.OldObjID}", ex));
                            }
                        }
                        break;

                    case CIDFontType2 font:
                        if (font.Descriptor.EmbeddedFontProgram != null)
                        {
                            try
                            {
                                var ff = font.Descriptor.EmbeddedFontProgram.GetNativeFont();
                                ff.Tag = new RendererFontInfo() { PdfFontBaseFont = font.BaseFont };

                                if (ff != null)
                                {
                                    // The native font goes to the renderer, which creates its own
                                    // hmtx, vmtx, cmap, glyf and CFF tables from it.
                                    return Vertical ? (Renderer)new EmbeddedTrueTypeFontRendererV(this, ff) :
                                        new EmbeddedTrueTypeFontRendererH(this, ff);
                                }
                            }
                            catch (Exception ex)
                            {
                                // As with CFF, a failure to load the program is logged and drawing
                                // falls back to a substitute font.
                                GcPdfDocument.ParserLog?.AddItem(
                                    new LogEntryException(LogEntrySeverity.Error, $"Failed to load embedded TTF font, PDF Font Object: {this.OldObjID}", ex));
                            }
                        }
                        break;
                }
            }
            // Reached for a missing descendant or descriptor, a missing or unsupported program, or
            // a load failure logged above.
            return new FallbackFontRender(
                this, GetFallbackFont(doc));
        }

        /// <summary>
        /// Shared base for every Type0 renderer: its CreateCharInfo fills the CID, PDF widths,
        /// vertical metrics and Unicode, and the subclasses then add glyph index and bounds from
        /// their own font data.
        /// </summary>
        private protected abstract class Renderer : Font.Renderer
        {
            public Renderer(Font pdfFont) : base(pdfFont)
            {
            }

            /// <summary>
            /// Builds the per-code record that ReadChar hands to Draw; widths and vertical values
            /// are divided by 1000 to turn glyph space into text space units.
            /// </summary>
            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var font = (FontType0)PdfFont;
                var rt = new CharInfo();
                rt.PdfCode = pdfCode;
                // The CID drives every lookup below: widths, vertical metrics, Unicode and, in the
                // subclasses, the glyph index.
                rt.CID = font.GetCharCID(pdfCode);

                var descendant = font._descendantFont;
                if (descendant != null)
                {
                    //horizontal metrics
                    if (descendant.W == null || !descendant.W.TryGetValue(rt.CID, out rt.Width))
                    {
                        // A CID absent from W gets the default width DW, e.g. DW 1000 gives 1.0; a
                        // W entry of 500 gives 0.5 through the division below.
                        rt.Width = descendant.DW / 1000.0f;
                    }
                    else
                    {
                        rt.Width /= 1000.0f;
                    }

                    //vertical metrics
                    CIDFont.GlyphVerticalMetrics vm;
                    // Same pattern as widths: a W2 entry for the CID wins, otherwise the default
                    // is built from DW2.
                    if (descendant.W2 == null || !descendant.W2.TryGetValue(rt.CID, out vm))
                    {
                        // The default is built from DW2's W1 and Vy with a fixed 500 as the middle
                        // argument, then scaled by 1000 like an explicit entry.
                        vm = new CIDFont.GlyphVerticalMetrics(descendant.DW2.W1, 500f, descendant.DW2.Vy);
                    }
                    // For example, W1 of -1000 becomes -1.0, which the vertical Draw methods
                    // negate into a positive advance of 1.0.
                    rt.W1 = vm.W1 / 1000.0f;
                    rt.Vx = vm.Vx / 1000.0f;
                    rt.Vy = vm.Vy / 1000.0f;
                }

                if (font.TryGetUnicode(pdfCode, rt.CID, out rt.Text))
                {
                    // Word spacing is applied only to characters flagged here, which means a
                    // one-byte code whose Unicode text is exactly one space; a two-byte code that
                    // maps to a space is not flagged.
                    rt.IsSpace = pdfCodeLength == 1 &&
                        !String.IsNullOrEmpty(rt.Text) &&
                        rt.Text.Length == 1 &&
                        rt.Text[0] == ' ';
                }
                else
                {
                    // Codes with no Unicode keep null text, and the fallback renderer then draws
                    // glyph 0 for them.
                    rt.Text = null;
                }
                return rt;
            }
        }

        /// <summary>
        /// Draws with a substitute system font, so glyphs are found by Unicode through the font's
        /// cmap rather than by CID, while advances still come from the PDF widths.
        /// </summary>
        private protected class FallbackFontRender : Renderer
        {
            public readonly GrapeCity.Documents.Text.Font NativeFont;
            FontTables _fontTables;
            public FallbackFontRender(Font pdfFont, GrapeCity.Documents.Text.Font nativeFont) : base(pdfFont)
            {
                NativeFont = nativeFont;
                // Only the tables this renderer reads are created: metrics for glyph size, cmap
                // for Unicode lookup and glyf for outlines and bounds.
                _fontTables = nativeFont.CreateFontTables(
                    TableTag.hmtx,
                    TableTag.vmtx,
                    TableTag.cmap,
                    TableTag.glyf);
                MaxGlyphRect = GetMaxGlyphRect(_fontTables.Glyf, NativeFont.UnitsPerEm);
            }

            /// <summary>
            /// Adds a glyph index found by Unicode and glyph metrics from the substitute font to
            /// the shared CharInfo.
            /// </summary>
            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var rt = base.CreateCharInfo(pdfCode, pdfCodeLength);

                //compute glyph index.
                if (String.IsNullOrEmpty(rt.Text))
                {
                    rt.GlyphIndex = 0;
                }
                else
                {
                    // Only text that is exactly one code point gets a real glyph; a surrogate pair
                    // counts as one code point, but multi-character text such as a ligature's two
                    // letters gets glyph 0.
                    var utf32 = Common.Util.Utf16ToUtf32(rt.Text);
                    if (utf32 != null && utf32.Length == 1)
                    {
                        rt.GlyphIndex = _fontTables.MapChar(utf32[0]);
                    }
                    else
                    {
                        rt.GlyphIndex = 0;
                    }
                }

                // Font units are scaled by UnitsPerEm, e.g. an advance of 1024 in a 2048-unit font
                // gives 0.5.
                rt.FontGlyphWidth = _fontTables.GetGlyphWidth(rt.GlyphIndex) / (float)NativeFont.UnitsPerEm;
                rt.FontGlyphHeight = _fontTables.GetGlyphHeight(rt.GlyphIndex) / (float)NativeFont.UnitsPerEm;

                // Bounds are stretched horizontally by PDF width over substitute glyph width, e.g.
                // 0.6 / 0.5 = 1.2, so the shape fills the space the PDF reserves for it.
                rt.FontGlyphBounds = GetGlyphRect(_fontTables.Glyf, rt.GlyphIndex, NativeFont.UnitsPerEm, rt.Width / rt.FontGlyphWidth);
                return rt;
            }

            public override void Draw(ContentStreamRenderer csr, G.Spec.PdfString str)
            {
                // Character and word spacing are divided by font size because the summed advances
                // are multiplied by font size again when the text matrix moves; Tc 1.2 at size 12
                // becomes 0.1.
                float fontSize = csr.CurrentGraphicsState.FontSize;
                float cs = csr.CurrentGraphicsState.TextCharacterSpacing / fontSize;
                float ws = csr.CurrentGraphicsState.TextWordSpacing / fontSize;
                if (PdfFont.Vertical)
                {
                    var count = str.Count;
                    // Arrays are sized by the string's byte count, which is enough whenever each
                    // code takes at least one byte.
                    AllocArrays(count);
                    int ix = 0;
                    int k = 0;
                    float dx = 0;
                    while (PdfFont.ReadChar(str, ref k, out var cinfo))
                    {
                        m_Glyphs[ix] = cinfo.GlyphIndex;

                        // W1 is normally negative in vertical writing, so negating it gives a
                        // positive advance down the column.
                        float adv = -cinfo.W1 + cs;
                        if (cinfo.IsSpace)
                        {
                            adv += ws;
                        }
                        m_GlyphAdvances[ix] = adv;
                        m_GlyphUtf16[ix] = cinfo.Text;
                        m_GlyphVx[ix] = cinfo.Vx;
                        m_GlyphVy[ix] = cinfo.Vy;
                        dx += adv;
                        ix++;
                    }

                    // Invisible text is not drawn, but the text matrix below still moves so later
                    // text stays in place.
                    if (csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible)
                    {
                        DrawVertGlyphs(csr, NativeFont, ix);
                    }

                    //update text matrix
                    float Ti = -dx * fontSize;
                    csr.ApplyTyToTm(Ti);
                }
                else
                {
                    // Horizontal text is drawn one glyph at a time, so only one slot is needed and
                    // the text matrix moves after each glyph by its own PDF advance.
                    AllocArrays(1);
                    int ix = 0;

                    while (PdfFont.ReadChar(str, ref ix, out var cinfo))
                    {
                        float adv = cinfo.Width + cs;
                        if (cinfo.IsSpace)
                        {
                            adv += ws;
                        }

                        if (csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible)
                        {
                            m_Glyphs[0] = cinfo.GlyphIndex;
                            m_GlyphAdvances[0] = adv;
                            m_GlyphUtf16[0] = cinfo.Text;

                            DrawGlyphs(csr, NativeFont, 1, 1.0f);
                        }

                        //update text matrix
                        float Tj = (adv) * fontSize * csr.CurrentGraphicsState.TextHorizontalScaling / 100;
                        csr.ApplyTxToTm(Tj);
                    }
                }
            }
        }

        /// <summary>
        /// Base for renderers that draw from the embedded CIDFontType2 program; glyph indices come
        /// from the CIDToGIDMap and outlines come from glyf or, when glyf is absent, from the CFF
        /// table.
        /// </summary>
        private protected abstract class EmbeddedTrueTypeFontRenderer : Renderer
        {
            public readonly GrapeCity.Documents.Text.Font NativeFont;
            protected FontTables m_FontTables;

            public EmbeddedTrueTypeFontRenderer(Font pdfFont, GrapeCity.Documents.Text.Font nativeFont) : base(pdfFont)
            {
                NativeFont = nativeFont;
                // CFF is requested alongside glyf so a program with CFF outlines can still supply
                // bounds and outlines.
                m_FontTables = nativeFont.CreateFontTables(
                    TableTag.hmtx,
                    TableTag.vmtx,
                    TableTag.cmap,
                    TableTag.glyf,
                    TableTag.CFF);

                if (m_FontTables.Glyf != null)
                {
                    MaxGlyphRect = GetMaxGlyphRect(m_FontTables.Glyf, NativeFont.UnitsPerEm);
                }
                else
                {
                    // Without glyf the maximum glyph rectangle is taken from the CFF table
                    // instead.
                    MaxGlyphRect = GetMaxGlyphRect(m_FontTables.Cff);
                }
            }

            //gets the index of the glyph in the embedded font.
            protected ushort GetGlyphIndex(CharInfo charInfo)
            {
                if (PdfFont is FontType0 fontType0)
                {
                    if (fontType0.DescendantFont is CIDFontType2 font)
                    {
                        switch (font.CIDToGIDMap)
                        {
                            case CIDFontType2.PdfIdentityMap map:
                                return (ushort)charInfo.CID;

                            case CIDFontType2.PdfCIDToGIDMap map:
                                // CIDs beyond the end of the mapping array fall back to the CID,
                                // e.g. CID 150 with a 100-entry mapping gives glyph 150.
                                if (charInfo.CID < map.Mapping.Length)
                                {
                                    return map.Mapping[charInfo.CID];
                                }
                                else
                                {
                                    return (ushort)charInfo.CID;
                                }

                            default:
                                return (ushort)charInfo.CID;
                        }
                    }
                    else
                    {
                        //CIDFontType0
                        return (ushort)charInfo.CID;
                    }
                }
                return (ushort)charInfo.CID;
            }

            /// <summary>
            /// Unlike the fallback renderer, the glyph comes from the CID rather than from Unicode,
            /// so codes without Unicode still draw their real glyph.
            /// </summary>
            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var rt = base.CreateCharInfo(pdfCode, pdfCodeLength);
                rt.GlyphIndex = GetGlyphIndex(rt);

                rt.FontGlyphWidth = m_FontTables.GetGlyphWidth(rt.GlyphIndex) / (float)NativeFont.UnitsPerEm;
                rt.FontGlyphHeight = m_FontTables.GetGlyphHeight(rt.GlyphIndex) / (float)NativeFont.UnitsPerEm;

                if (m_FontTables.Glyf != null)
                {
                    // glyf bounds are used unscaled, since the embedded glyph is expected to match
                    // the PDF width.
                    rt.FontGlyphBounds = GetGlyphRect(m_FontTables.Glyf, rt.GlyphIndex,
                        NativeFont.UnitsPerEm, 1.0f);
                }
                else
                {
                    rt.FontGlyphBounds = GetGlyphRect(m_FontTables.Cff, rt.GlyphIndex);
                }
                return rt;
            }

            /// <summary>
            /// Gets the metrics used to fit a text into a rectangle.
            /// </summary>
            /// <param name="ascent"></param>
            /// <param name="descent"></param>
            /// <param name="avgWidth"></param>
            public override void GetMapFontMetrics(out float ascent, out float descent, out float avgWidth)
            {
                ascent = NativeFont.AscentPdf / 1000.0f;
                descent = NativeFont.DescentPdf / 1000.0f;
                avgWidth = (float)NativeFont.AvgCharWidth / (float)NativeFont.UnitsPerEm;
            }
        }

        private protected class EmbeddedTrueTypeFontRendererV : EmbeddedTrueTypeFontRenderer
        {
            public EmbeddedTrueTypeFontRendererV(Font pdfFont, GrapeCity.Documents.Text.Font nativeFont) : base(pdfFont, nativeFont) { }
            /// <summary>
            /// Fills all glyph arrays first and then draws the whole run in one call, with the same
            /// advance rule as the fallback vertical path: -W1 plus spacing.
            /// </summary>
            public override void Draw(ContentStreamRenderer csr, G.Spec.PdfString str)
            {
                float fontSize = csr.CurrentGraphicsState.FontSize;
                float cs = csr.CurrentGraphicsState.TextCharacterSpacing / fontSize;
                float ws = csr.CurrentGraphicsState.TextWordSpacing / fontSize;

                var count = str.Count;
                AllocArrays(count);
                int ix = 0;
                int k = 0;
                float dx = 0;
                while (PdfFont.ReadChar(str, ref k, out var cinfo))
                {
                    m_Glyphs[ix] = cinfo.GlyphIndex;

                    float adv = -cinfo.W1 + cs;
                    if (cinfo.IsSpace)
                    {
                        adv += ws;
                    }
                    m_GlyphAdvances[ix] = adv;
                    m_GlyphUtf16[ix] = cinfo.Text;
                    m_GlyphVx[ix] = cinfo.Vx;
                    m_GlyphVy[ix] = cinfo.Vy;
                    dx += adv;
                    ix++;
                }

                if (csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible
                    )
                {
                    // TrueType outlines are drawn from the native font; CFF outlines are drawn
                    // from the CFF table.
                    if (m_FontTables.Glyf != null)
                    {
                        DrawVertGlyphs(csr, NativeFont, ix);
                    }
                    else
                    {
                        DrawVertGlyphs(csr, m_FontTables.Cff, ix);
                    }
                }

                //update text matrix
                float Ti = -dx * fontSize;
                csr.ApplyTyToTm(Ti);
            }
        }

        private protected class EmbeddedTrueTypeFontRendererH : EmbeddedTrueTypeFontRenderer
        {
            public EmbeddedTrueTypeFontRendererH(Font pdfFont, GrapeCity.Documents.Text.Font nativeFont) : base(pdfFont, nativeFont) { }
            /// <summary>
            /// Collects the whole run and draws it in one call; the text matrix then moves by the
            /// summed advances, not glyph by glyph.
            /// </summary>
            public override void Draw(ContentStreamRenderer csr, G.Spec.PdfString str)
            {
                float fontSize = csr.CurrentGraphicsState.FontSize;
                float cs = csr.CurrentGraphicsState.TextCharacterSpacing / fontSize;
                float ws = csr.CurrentGraphicsState.TextWordSpacing / fontSize;

                var count = str.Count;
                AllocArrays(count);
                int ix = 0;
                int k = 0;
                float dx = 0;
                while (PdfFont.ReadChar(str, ref k, out var cinfo))
                {
                    m_Glyphs[ix] = cinfo.GlyphIndex;

                    float adv = cinfo.Width + cs;
                    if (cinfo.IsSpace)
                    {
                        adv += ws;
                    }
                    m_GlyphAdvances[ix] = adv;
                    m_GlyphUtf16[ix] = cinfo.Text;
                    dx += adv;
                    ix++;
                }

                if (csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible)
                {
                    if (m_FontTables.Glyf != null)
                    {
                        DrawGlyphs(csr, NativeFont, ix, 1.0f);
                    }
                    else
                    {
                        DrawGlyphs(csr, m_FontTables.Cff, ix);
                    }
                }

                //update text matrix
                float Tj = dx * fontSize * csr.CurrentGraphicsState.TextHorizontalScaling / 100;
                csr.ApplyTxToTm(Tj);
            }
        }

        /// <summary>
        /// Base for renderers that draw straight from a parsed CFF table taken from a CIDFontType0C
        /// program.
        /// </summary>
        private protected abstract class EmbeddedCffTableRenderer : Renderer
        {
            public readonly CffTable NativeFont;

            public EmbeddedCffTableRenderer(Font pdfFont, CffTable nativeFont) : base(pdfFont)
            {
                NativeFont = nativeFont;
                MaxGlyphRect = GetMaxGlyphRect(NativeFont);
            }

            //gets the index of the glyph in the embedded font.
            protected ushort GetGlyphIndex(CharInfo charInfo)
            {
                // A CID-keyed CFF maps CIDs through its own charset; the return value of TryGetGID
                // is not checked, so the result is whatever it writes to gid.
                if (NativeFont.IsCIDFont)
                {
                    NativeFont.TryGetGID((uint)charInfo.CID, out var gid);
                    return gid;
                }
                // A CFF that is not CID-keyed uses the CID as the glyph index.
                return (ushort)charInfo.CID;
            }

            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var rt = base.CreateCharInfo(pdfCode, pdfCodeLength);
                rt.GlyphIndex = GetGlyphIndex(rt);

                // Glyph width and height are set to zero here; only the bounds come from the CFF
                // table.
                rt.FontGlyphWidth = 0f;
                rt.FontGlyphHeight = 0f;
                rt.FontGlyphBounds = GetGlyphRect(NativeFont, rt.GlyphIndex);
                return rt;
            }
        }

        private protected class EmbeddedCffTableRendererV : EmbeddedCffTableRenderer
        {
            public EmbeddedCffTableRendererV(Font pdfFont, CffTable nativeFont) : base(pdfFont, nativeFont) { }
            /// <summary>
            /// Same vertical layout as the other renderers, with outlines drawn from the CFF table.
            /// </summary>
            public override void Draw(ContentStreamRenderer csr, G.Spec.PdfString str)
            {
                float fontSize = csr.CurrentGraphicsState.FontSize;
                float cs = csr.CurrentGraphicsState.TextCharacterSpacing / fontSize;
                float ws = csr.CurrentGraphicsState.TextWordSpacing / fontSize;

                var count = str.Count;
                AllocArrays(count);
                int ix = 0;
                int k = 0;
                float dx = 0;
                while (PdfFont.ReadChar(str, ref k, out var cinfo))
                {
                    m_Glyphs[ix] = cinfo.GlyphIndex;

                    float adv = -cinfo.W1 + cs;
                    if (cinfo.IsSpace)
                    {
                        adv += ws;
                    }
                    m_GlyphAdvances[ix] = adv;
                    m_GlyphUtf16[ix] = cinfo.Text;
                    m_GlyphVx[ix] = cinfo.Vx;
                    m_GlyphVy[ix] = cinfo.Vy;
                    dx += adv;
                    ix++;
                }

                if (csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible)
                {
                    DrawVertGlyphs(csr, NativeFont, ix);
                }

                //update text matrix
                float Ti = -dx * fontSize;
                csr.ApplyTyToTm(Ti);
            }
        }

        private protected class EmbeddedCffTableRendererH : EmbeddedCffTableRenderer
        {
            public EmbeddedCffTableRendererH(Font pdfFont, CffTable nativeFont) : base(pdfFont, nativeFont) { }
            /// <summary>
            /// Same horizontal layout as the TrueType renderer, with outlines drawn from the CFF
            /// table.
            /// </summary>
            public override void Draw(ContentStreamRenderer csr, G.Spec.PdfString str)
            {
                float fontSize = csr.CurrentGraphicsState.FontSize;
                float cs = csr.CurrentGraphicsState.TextCharacterSpacing / fontSize;
                float ws = csr.CurrentGraphicsState.TextWordSpacing / fontSize;

                var count = str.Count;
                AllocArrays(count);
                int ix = 0;
                int k = 0;
                float dx = 0;
                while (PdfFont.ReadChar(str, ref k, out var cinfo))
                {
                    m_Glyphs[ix] = cinfo.GlyphIndex;

                    float adv = cinfo.Width + cs;
                    if (cinfo.IsSpace)
                    {
                        adv += ws;
                    }
                    m_GlyphAdvances[ix] = adv;
                    m_GlyphUtf16[ix] = cinfo.Text;
                    dx += adv;
                    ix++;
                }

                if (csr.CurrentGraphicsState.TextRenderingMode != TextRenderingMode.Invisible)
                {
                    DrawGlyphs(csr, NativeFont, ix);
                }

                //update text matrix
                float Tj = dx * fontSize * csr.CurrentGraphicsState.TextHorizontalScaling / 100;
                csr.ApplyTxToTm(Tj);
            }
        }

        /// <summary>
        /// Uses the same W/DW rule as CreateCharInfo without building a renderer; it reports false
        /// only when there is no descendant font, because unknown CIDs still get DW.
        /// </summary>
        internal override Boolean TryGetGlyphWidth(uint pdfCode, out float width)
        {
            if (_descendantFont == null)
            {
                width = 0;
                return false;
            }

            var cid = GetCharCID(pdfCode);
            if (_descendantFont.W == null || !_descendantFont.W.TryGetValue(cid, out width))
            {
                width = this._descendantFont.DW / 1000.0f;
            }
            else
            {
                width = width / 1000.0f;
            }
            return true;
        }

        //get the character.
        /// <summary>
        /// Reads a character code from the PDF string.
        /// </summary>
        /// <param name="str">The PDF string</param>
        /// <param name="p">The start position. Will be set to the position after the code has been read.</param>
        /// <param name="pdfCode">The code of the character.</param>
        /// <param name="pdfCodeLength">The count of bytes consumed by the code.</param>
        /// <returns>true on success</returns>
        internal override bool ReadChar(G.Spec.PdfString str, ref Int32 p, out uint pdfCode, out int pdfCodeLength)
        {
            // Without an encoding no code can be split out, so reading stops at once and consumes
            // nothing.
            if (_encoding == null)
            {
                pdfCode = 0;
                pdfCodeLength = 0;
                return false;
            }
            var oldPos = p;
            var rt = _encoding.ReadPdfCode(str, ref p, out pdfCode);
            // The length is the number of bytes consumed, e.g. a two-byte code read from position
            // 4 leaves p at 6 and gives length 2.
            pdfCodeLength = p - oldPos;
            return rt;
        }

        internal override string Subtype { get { return "Type0"; } }

        internal override bool Vertical
        {
            get
            {
                // Writing mode comes only from the encoding CMap; WMode 1 selects the vertical
                // renderers and any other or missing value means horizontal.
                return _encoding != null &&
                    _encoding.WMode.HasValue &&
                    _encoding.WMode.Value == 1; //Vertical writing mode
            }
        }

        internal override EmbeddedFontProgramBase EmbeddedFontProgram
        {
            get
            {
                // Each property and method below delegates to the descendant font and yields null
                // or false when it is missing.
                return _descendantFont?.EmbeddedFontProgram;
            }
        }

        /// <summary>
        /// Gets or sets the descendant font descriptor.
        /// </summary>
        public CIDFont DescendantFont
        {
            get { return this._descendantFont; }
            internal set { this._descendantFont = value; }
        }

        /// <summary>
        /// Gets or sets the encoding or CMap. Optional. If the encoding is not set, Identity-H encoding will be applied.
        /// </summary>
        public CMapBase Encoding
        {
            get { return this._encoding; }
            internal set { this._encoding = value; }
        }

        /// <summary>
        /// True if the font data are embedded into the document, false if they are not embedded.
        /// </summary>
        public override bool IsEmbedded
        {
            get
            {
                return _descendantFont != null && _descendantFont.IsEmbedded;
            }
        }

        /// <summary>
        /// Gets the native font instance from the font.
        /// </summary>
        /// <returns></returns>
        public override GrapeCity.Documents.Text.Font CreateNativeFont()
        {
            return _descendantFont?.GetNativeFont();
        }

        /// <summary>
        /// Gets the font descriptor that corresponds to the Font.
        /// </summary>
        /// <returns>FontDescriptor</returns>
        public override FontDescriptor GetFontDescriptor()
        {
            return _descendantFont?.GetFontDescriptor();
        }

        /// <summary>
        /// Gets the unicode for the character.
        /// </summary>
        public override bool TryGetUnicode(uint pdfCode, out String unicode)
        {
            var cid = GetCharCID(pdfCode);
            // The CID is computed first because both the ToUnicode miss path and the UCS2 lookup
            // need it.
            return TryGetUnicode(pdfCode, cid, out unicode);
        }
    }
}
