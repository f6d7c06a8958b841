// A Type 0 font's descendant, the CIDFont (ISO 32000-1, 9.7.4): its character collection, font descriptor, the
// horizontal widths (W, DW) and vertical metrics (W2, DW2) by CID, and for a CIDFontType2 the CID to glyph map.
// Written from its caller (FontType0).
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text.CMap;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Text
{
    internal abstract class CIDFont : PdfIndirectSerializableObject
    {
        /// <summary>
        /// A glyph's vertical metrics in thousandths of text space: the vertical advance W1 and the position
        /// vector (Vx, Vy) from the horizontal to the vertical origin.
        /// </summary>
        internal struct GlyphVerticalMetrics
        {
            public float W1;
            public float Vx;
            public float Vy;

            public GlyphVerticalMetrics(float w1, float vx, float vy)
            {
                W1 = w1;
                Vx = vx;
                Vy = vy;
            }
        }

        /// <summary>
        /// DW2: the default position vector's y and the default vertical advance.
        /// </summary>
        internal struct DefaultVerticalMetrics
        {
            public float Vy;
            public float W1;
        }

        public string BaseFont { get; private set; }

        public CIDSystemInfo CIDSystemInfo { get; private set; }

        public FontDescriptor Descriptor { get; private set; }

        /// <summary>
        /// The default width, 1000 when DW is absent.
        /// </summary>
        public float DW { get; private set; } = 1000;

        /// <summary>
        /// The widths by CID; null when W is absent.
        /// </summary>
        public Dictionary<uint, float> W { get; private set; }

        /// <summary>
        /// The default vertical metrics, [880 -1000] when DW2 is absent.
        /// </summary>
        public DefaultVerticalMetrics DW2 { get; private set; } = new DefaultVerticalMetrics { Vy = 880, W1 = -1000 };

        /// <summary>
        /// The vertical metrics by CID; null when W2 is absent.
        /// </summary>
        public Dictionary<uint, GlyphVerticalMetrics> W2 { get; private set; }

        internal EmbeddedFontProgramBase EmbeddedFontProgram => Descriptor?.EmbeddedFontProgram;

        public bool IsEmbedded => EmbeddedFontProgram != null;

        public FontDescriptor GetFontDescriptor() => Descriptor;

        public GrapeCity.Documents.Text.Font GetNativeFont() => EmbeddedFontProgram?.GetNativeFont();

        internal virtual void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            BaseFont = pdh.GetName("BaseFont", null);
            if (pdh.TryGetDict("CIDSystemInfo", out var csi, false))
                CIDSystemInfo = CIDSystemInfo.Read(csi);
            Descriptor = pdh.GetObject<FontDescriptor, IPdfDictHolder>(doc, "FontDescriptor", FontDescriptor.Parser.Instance);
            DW = pdh.GetFloat("DW", 1000f);
            if (pdh.TryGetArray("W", out var w, false))
                W = ReadWidths(w.Value);
            if (pdh.TryGetFloatArray("DW2", out var dw2, false) && dw2.Length >= 2)
                DW2 = new DefaultVerticalMetrics { Vy = dw2[0], W1 = dw2[1] };
            if (pdh.TryGetArray("W2", out var w2, false))
                W2 = ReadVerticalMetrics(w2.Value);
        }

        /// <summary>
        /// W: "c [w1 w2 ...]" gives consecutive CIDs from c their widths; "cfirst clast w" gives a range one width.
        /// </summary>
        private static Dictionary<uint, float> ReadWidths(PdfArray arr)
        {
            var result = new Dictionary<uint, float>();
            int i = 0;
            while (i + 1 < arr.Count)
            {
                if (!arr.TryGetInt(i, out int first, false))
                    break;
                if (arr.TryGetFloatArray(i + 1, out var widths))
                {
                    for (int k = 0; k < widths.Length; k++)
                        result[(uint)(first + k)] = widths[k];
                    i += 2;
                }
                else if (i + 2 < arr.Count && arr.TryGetInt(i + 1, out int last, false) && arr.TryGetFloat(i + 2, out float width, false))
                {
                    for (long c = first; c <= last; c++)
                        result[(uint)c] = width;
                    i += 3;
                }
                else
                    break;
            }
            return result;
        }

        /// <summary>
        /// W2: "c [w1y vx vy ...]" gives consecutive CIDs their metrics; "cfirst clast w1y vx vy" gives a range one.
        /// </summary>
        private static Dictionary<uint, GlyphVerticalMetrics> ReadVerticalMetrics(PdfArray arr)
        {
            var result = new Dictionary<uint, GlyphVerticalMetrics>();
            int i = 0;
            while (i + 1 < arr.Count)
            {
                if (!arr.TryGetInt(i, out int first, false))
                    break;
                if (arr.TryGetFloatArray(i + 1, out var m))
                {
                    for (int k = 0; k + 2 < m.Length; k += 3)
                        result[(uint)(first + k / 3)] = new GlyphVerticalMetrics(m[k], m[k + 1], m[k + 2]);
                    i += 2;
                }
                else if (i + 4 < arr.Count && arr.TryGetInt(i + 1, out int last, false)
                    && arr.TryGetFloat(i + 2, out float w1, false) && arr.TryGetFloat(i + 3, out float vx, false)
                    && arr.TryGetFloat(i + 4, out float vy, false))
                {
                    for (long c = first; c <= last; c++)
                        result[(uint)c] = new GlyphVerticalMetrics(w1, vx, vy);
                    i += 5;
                }
                else
                    break;
            }
            return result;
        }

        internal class Parser : PdfObjParser<CIDFont, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out CIDFont obj)
            {
                obj = null;
                if (!value.TryGetName("Subtype", out var subtype, true))
                    return false;
                switch (subtype)
                {
                    case "CIDFontType0":
                        obj = new CIDFontType0();
                        break;
                    case "CIDFontType2":
                        obj = new CIDFontType2();
                        break;
                    default:
                        return false;
                }
                obj.Read(parser.Doc, value);
                return true;
            }
        }
    }

    /// <summary>
    /// A CIDFont whose glyphs are a CFF (Type 1 derived) program, selected by CID.
    /// </summary>
    internal class CIDFontType0 : CIDFont
    {
    }

    /// <summary>
    /// A CIDFont whose glyphs are a TrueType program; CIDToGIDMap maps CIDs to glyph indices.
    /// </summary>
    internal class CIDFontType2 : CIDFont
    {
        internal abstract class CIDToGIDMapBase
        {
        }

        /// <summary>
        /// /Identity: the glyph index is the CID.
        /// </summary>
        internal class PdfIdentityMap : CIDToGIDMapBase
        {
            public static readonly PdfIdentityMap Instance = new PdfIdentityMap();
        }

        /// <summary>
        /// A stream of two-byte big-endian glyph indices, one per CID.
        /// </summary>
        internal class PdfCIDToGIDMap : CIDToGIDMapBase
        {
            public ushort[] Mapping;
        }

        public CIDToGIDMapBase CIDToGIDMap { get; private set; } = PdfIdentityMap.Instance;

        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            if (pdh.TryGetPdfStreamObject("CIDToGIDMap", out var pso))
            {
                using (var s = pso.GetStream())
                {
                    var data = s.ToArray();
                    var mapping = new ushort[data.Length / 2];
                    for (int i = 0; i < mapping.Length; i++)
                        mapping[i] = (ushort)((data[2 * i] << 8) | data[2 * i + 1]);
                    CIDToGIDMap = new PdfCIDToGIDMap { Mapping = mapping };
                }
            }
        }
    }
}
