/*
 * Reads what a CID font dictionary shares across font types: CIDSystemInfo, the font descriptor,
 * horizontal widths from /DW and /W, and vertical metrics from /DW2 and /W2. Both lookups by CID
 * try explicit single entries first, then ranges, then the defaults, and return false whenever
 * they fall back to a default, so the caller still gets a usable value. Subclasses supply the
 * mapping from CID to glyph index. CIDFontDescriptor accepts either a PDF object or an inline
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.TorveRex.Reader.Font
{
    abstract class CIDFontBase : FontBase
    {
        public CIDSystemInfo CIDSystemInfo = new CIDSystemInfo();
        public CIDFontDescriptor Descriptor;

        /// <summary>
        /// Parses /W groups of two forms: "start [w w ...]" gives consecutive CIDs their own
        /// widths, and "start end w" gives a whole range one width. Example: [10 [500 600] 20 30
        /// 250] gives CID 10 width 500, CID 11 width 600, and CIDs 20 to 30 width 250.
        /// </summary>
        class WidthsDef
        {
            public class Range : IComparable<Range>
            {
                public uint Start;
                public uint End;
                public double Width;
                int IComparable<Range>.CompareTo(Range other)
                {
                    return Math.Sign((long)Start - (long)other.Start);
                }
            }

            public double DW = 1000;
            public Dictionary<uint, double> SingleWidths;
            public List<Range> RangeWidths;

            public WidthsDef(PdfObject pdfObject)
            {
                int i;
                if (pdfObject.TryGetInt("/DW", out i))
                    DW = i;

                // Both collections stay null when /W is absent; the lookups check for null before
                // using them.
                List<object> a = pdfObject.GetList("/W");
                if (a != null)
                {
                    SingleWidths = new Dictionary<uint, double>();
                    RangeWidths = new List<Range>();
                    for (int k = 0; k < a.Count; k++)
                    {
                        uint start = (uint)Util.ParseInt(a[k]);
                        ++k;
                        // The second element may be an indirect reference to the array, so it is
                        // resolved first; anything that isn't an array is taken as the range end.
                        List<object> widths = PdfObject.Dereference(a[k]) as List<object>;
                        if (widths == null)
                        {
                            uint end = (uint)Util.ParseInt(a[k]);
                            ++k;
                            double width = Util.ParseDouble(a[k]);
                            RangeWidths.Add(new Range { Start = start, End = end, Width = width });
                        }
                        else
                        {
                            for (int j = 0; j < widths.Count; j++)
                            {
                                // The indexer lets a later entry for the same CID replace an
                                // earlier one.
                                SingleWidths[(uint)(start + j)] = Util.ParseDouble(widths[j]);
                            }
                        }
                    }
                    // Sorted by Start so TryGetCIDWidth can stop at the first range that starts
                    // above the CID.
                    RangeWidths.Sort();
                }
            }
        }

        /// <summary>
        /// Parses /W2, whose values come in triplets of w1, vx, vy: "start [w1 vx vy ...]" covers
        /// consecutive CIDs, and "start end w1 vx vy" covers a range.
        /// </summary>
        class Widths2Def
        {
            public class Range : IComparable<Range>
            {
                public uint Start;
                public uint End;
                public CIDVerticalMetrics Metrics;
                int IComparable<Range>.CompareTo(Range other)
                {
                    return Math.Sign((long)Start - (long)End);
                }
            }

            /// <summary>
            /// Default vertical metrics when /DW2 is absent; for the fallback case
            /// TryGetCIDVerticalMetrics replaces Vx with half the CID's horizontal width.
            /// </summary>
            public CIDVerticalMetrics DW2 = new CIDVerticalMetrics
            {
                Vx = 0,
                Vy = 880,
                W1 = -1000,
            };
            public Dictionary<uint, CIDVerticalMetrics> SingleMetrics;
            public List<Range> RangeMetrics;

            public Widths2Def(PdfObject pdfObject)
            {
                // Used only when /DW2 has exactly two numbers, the first going to Vy and the
                // second to W1.
                List<object> dw2 = pdfObject.GetList("/DW2");
                if (dw2 != null && dw2.Count == 2)
                    DW2 = new CIDVerticalMetrics
                    {
                        Vx = 0,
                        Vy = Util.ParseInt(dw2[0]),
                        W1 = Util.ParseInt(dw2[1]),
                    };

                List<object> a = pdfObject.GetList("/W2");
                if (a != null)
                {
                    SingleMetrics = new Dictionary<uint, CIDVerticalMetrics>();
                    RangeMetrics = new List<Range>();
                    for (int k = 0; k < a.Count; k++)
                    {
                        uint start = (uint)Util.ParseInt(a[k]);
                        ++k;
                        List<object> widths = a[k] as List<object>;
                        if (widths == null)
                        {
                            uint end = (uint)Util.ParseInt(a[k]);
                            ++k;
                            int w1 = Util.ParseInt(a[k]);
                            ++k;
                            int vx = Util.ParseInt(a[k]);
                            ++k;
                            int vy = Util.ParseInt(a[k]);
                            RangeMetrics.Add(new Range
                            {
                                Start = start,
                                End = end,
                                Metrics = new CIDVerticalMetrics
                                {
                                    W1 = w1,
                                    Vx = vx,
                                    Vy = vy,
                                },
                            });
                        }
                        else
                        {
                            // j moves forward three times per CID; Add throws if a CID appears
                            // twice.
                            for (int j = 0; j < widths.Count; j++)
                            {
                                int w1 = Util.ParseInt(widths[j]);
                                ++j;
                                int vx = Util.ParseInt(widths[j]);
                                ++j;
                                int vy = Util.ParseInt(widths[j]);
                                SingleMetrics.Add(start, new CIDVerticalMetrics
                                {
                                    W1 = w1,
                                    Vx = vx,
                                    Vy = vy,
                                });
                                ++start;
                            }
                        }
                    }
                }
            }
        }

        private WidthsDef _widths;
        private Widths2Def _widths2;

        public CIDFontBase(PdfObject pdfObject) : base(pdfObject)
        {
            Dictionary<string, object> d = pdfObject.GetDictionary("/CIDSystemInfo");
            if (d != null)
                CIDSystemInfo.Init(d);

            // Null when /FontDescriptor is missing or is neither an object nor a dictionary.
            Descriptor = CIDFontDescriptor.Create(pdfObject.Parser, pdfObject.GetValue("/FontDescriptor"));

            _widths = new WidthsDef(pdfObject);
            _widths2 = new Widths2Def(pdfObject);
        }

        public override FontAttributes GetAttributes()
        {
            return GetFontAttributes(BaseFont, Descriptor);
        }

        /// <summary>
        /// Returns the default width together with false when no entry matches. Example: with /DW
        /// 1000 and no /W, any CID gives 1000 and false.
        /// </summary>
        public bool TryGetCIDWidth(uint cid, out double width)
        {
            if (_widths.SingleWidths != null && _widths.SingleWidths.TryGetValue(cid, out width))
                return true;
            if (_widths.RangeWidths != null)
            {
                foreach (WidthsDef.Range range in _widths.RangeWidths)
                {
                    if (cid < range.Start)
                        break;
                    if (cid <= range.End)
                    {
                        width = range.Width;
                        return true;
                    }
                }
            }
            width = _widths.DW;
            return false;
        }

        /// <summary>
        /// When nothing matches, returns DW2 with Vx set to half the horizontal width, so a CID of
        /// width 500 gets Vx 250, and returns false.
        /// </summary>
        public bool TryGetCIDVerticalMetrics(uint cid, out CIDVerticalMetrics metrics)
        {
            if (_widths2.SingleMetrics != null && _widths2.SingleMetrics.TryGetValue(cid, out metrics))
                return true;
            if (_widths2.RangeMetrics != null)
            {
                foreach (Widths2Def.Range range in _widths2.RangeMetrics)
                {
                    if (cid < range.Start)
                        break;
                    if (cid <= range.End)
                    {
                        metrics = range.Metrics;
                        return true;
                    }
                }
            }
            metrics = _widths2.DW2;
            TryGetCIDWidth(cid, out double width);
            metrics.Vx = width / 2;
            return false;
        }

        public abstract bool TryCIDToGID(uint cid, out ushort glyphId);
    }

    /// <summary>
    /// Create wraps an inline dictionary in a new PdfObject so both forms reach the same
    /// constructor; any other value gives null.
    /// </summary>
    internal class CIDFontDescriptor : FontDescriptor
    {
        protected CIDFontDescriptor(PdfObject pdfObject) : base(pdfObject)
        {
        }

        public static CIDFontDescriptor Create(PdfParser parser, object obj)
        {
            PdfObject pdfObject1 = obj as PdfObject;
            if (pdfObject1 != null)
                return new CIDFontDescriptor(pdfObject1);

            if (obj is Dictionary<string, object> d)
                return new CIDFontDescriptor(new PdfObject(parser, -1, -1)
                {
                    Content = d,
                });

            return null;
        }
    }
}
