/*
 * Reads the shared parts of a CID-keyed font dictionary: its /CIDSystemInfo, its font descriptor,
 * and the horizontal (/W, /DW) and vertical (/W2, /DW2) metric tables. The constructor parses both
 * tables once into nested helper objects. The two lookup methods then answer per-CID queries from
 * those objects, checking individual entries first, then ranges, then the defaults. The vertical
 * lookup calls the horizontal one when it falls back to its default, so the two tables work
 * together. Subclasses supply the CID-to-glyph mapping and string measuring.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Xaml.Pdf.Reader.Font
{
    internal abstract class CIDFontBase : FontBase
    {
        /// <summary>
        /// Null when /FontDescriptor is neither a PdfObject nor an inline dictionary; GetAttributes
        /// passes it on as is, and GetFontAttributes then starts from empty attributes.
        /// </summary>
        public CIDFontDescriptor Descriptor;
        private WidthsDef _widths;
        private Widths2Def _widths2;

        /// <summary>
        /// Implemented per subtype; CIDFontType0 and CIDFontType2 set the result flag under
        /// different rules.
        /// </summary>
        public abstract bool TryCIDToGID(uint cid, out ushort glyphId);

        /// <summary>
        /// Created by the field initializer, so it is never null; it keeps its default values when
        /// the font has no /CIDSystemInfo dictionary.
        /// </summary>
        public CIDSystemInfo CIDSystemInfo = new CIDSystemInfo();
        public CIDFontBase(PdfObject pdfObject)
            : base(pdfObject)
        {
            var cidSystemInfoDictionary = pdfObject.GetDictionary("/CIDSystemInfo");
            if (cidSystemInfoDictionary != null)
            {
                CIDSystemInfo.Init(cidSystemInfoDictionary);
            }

            // The descriptor may be an indirect object or an inline dictionary; Create handles
            // both and returns null for anything else.
            Descriptor = CIDFontDescriptor.Create(pdfObject.Parser, pdfObject.GetValue("/FontDescriptor"));

            // Both metric tables are parsed here, once, so the lookup methods only read these two
            // fields afterwards.
            _widths = new WidthsDef(pdfObject);
            _widths2 = new Widths2Def(pdfObject);
        }

        public override string GetString(byte[] str)
        {
            throw new NotImplementedException();
        }

        public override FontAttributes GetAttributes()
        {
            return GetFontAttributes(BaseFont, Descriptor);
        }

        /// <summary>
        /// Looks up the horizontal advance of a CID. Individual /W entries win over ranges, and
        /// ranges are scanned in ascending Start order. The scan stops at the first range that
        /// starts above the CID, and anything not found gets /DW with a false result. For example,
        /// /W [1 [500 600] 10 20 300] gives CID 2 a width of 600 and CID 15 a width of 300, while
        /// CID 5 stops at the range starting at 10 and returns the default 1000.
        /// </summary>
        public bool TryGetCIDWidth(uint cid, out double width)
        {
            if (_widths.SingleWidths != null && _widths.SingleWidths.TryGetValue(cid, out width))
            {
                return true;
            }
            if (_widths.RangeWidths != null)
            {
                foreach (var range in _widths.RangeWidths)
                {
                    // RangeWidths is sorted by Start, so no later range can contain this CID.
                    if (cid < range.Start)
                    {
                        break;
                    }
                    if (cid <= range.End)
                    {
                        width = range.Width;
                        return true;
                    }
                }
            }
            // Width is still set on failure, so callers get a usable value without checking the
            // result.
            width = _widths.DW;
            return false;
        }

        /// <summary>
        /// Uses the same three-step lookup as TryGetCIDWidth, against the /W2 data; ranges are
        /// walked in list order, and the walk stops at the first one whose Start is above the CID.
        /// </summary>
        public bool TryGetCIDVerticalMetrics(uint cid, out CIDVerticalMetrics metrics)
        {
            if (_widths2.SingleMetrics != null && _widths2.SingleMetrics.TryGetValue(cid, out metrics))
            {
                return true;
            }
            if (_widths2.RangeMetrics != null)
            {
                foreach (var range in _widths2.RangeMetrics)
                {
                    if (cid < range.Start)
                    {
                        break;
                    }
                    if (cid <= range.End)
                    {
                        metrics = range.Metrics;
                        return true;
                    }
                }
            }
            // On the default path, Vy and W1 come from /DW2 and Vx becomes half the horizontal
            // width, which itself comes from /W or /DW. With no /W and no /DW this gives Vx = 1000
            // / 2 = 500.
            metrics = _widths2.DW2;

            double width;
            TryGetCIDWidth(cid, out width);
            metrics.Vx = width / 2.0;

            return false;
        }

        /// <summary>
        /// Parsed /W and /DW data. Both collections stay null when /W is absent, and TryGetCIDWidth
        /// checks for that before using them.
        /// </summary>
        private class WidthsDef
        {
            public Dictionary<uint, double> SingleWidths;
            public List<Range> RangeWidths;
            /// <summary>
            /// Used when /DW is missing; an integer /DW replaces it.
            /// </summary>
            public double DW = 1000.0;

            public WidthsDef(PdfObject pdfObject)
            {
                int dw;
                if (pdfObject.TryGetInt("/DW", out dw))
                {
                    DW = (double)dw;
                }
                var widthValues = pdfObject.GetList("/W");
                if (widthValues != null)
                {
                    SingleWidths = new Dictionary<uint, double>();
                    RangeWidths = new List<Range>();

                    // Entries are read in groups: a first CID, then either an array of widths for
                    // consecutive CIDs, or a last CID followed by one width for the whole range.
                    // The loop advances i by hand through each group.
                    for (int i = 0; i < widthValues.Count; i++)
                    {
                        var cid = (uint)Util.ParseInt(widthValues[i]);
                        i++;
                        // Dereferenced so that an indirect reference to a width array is followed
                        // before the type test.
                        var rangeOrSingle = PdfObject.Dereference(widthValues[i]) as List<object>;
                        if (rangeOrSingle == null)
                        {
                            var end = (uint)Util.ParseInt(widthValues[i]);
                            i++;
                            double width = Util.ParseDouble(widthValues[i]);
                            RangeWidths.Add(new Range
                            {
                                Start = cid,
                                End = end,
                                Width = width
                            });
                        }
                        else
                        {
                            for (int j = 0; j < rangeOrSingle.Count; j++)
                            {
                                // A later entry for the same CID overwrites an earlier one; for
                                // example, 10 [400 500] sets CIDs 10 and 11.
                                SingleWidths[(uint)(cid + j)] = Util.ParseDouble(rangeOrSingle[j]);
                            }
                        }
                    }
                    // Sorting by Start is what lets TryGetCIDWidth stop scanning early.
                    RangeWidths.Sort();
                }
            }

            public class Range : IComparable<Range>
            {
                public uint Start;
                public uint End;
                public double Width;

                int IComparable<Range>.CompareTo(Range other)
                {
                    // Subtracting as long avoids uint wraparound when the other Start is larger,
                    // and Math.Sign reduces the difference to -1, 0 or 1; for example, 5 versus 10
                    // gives -1.
                    return Math.Sign((long)Start - (long)other.Start);
                }
            }
        }

        /// <summary>
        /// Parsed /W2 and /DW2 data for vertical writing. The collections stay null when /W2 is
        /// absent.
        /// </summary>
        private class Widths2Def
        {
            public CIDVerticalMetrics DW2;
            public Dictionary<uint, CIDVerticalMetrics> SingleMetrics;
            public List<Range> RangeMetrics;

            public Widths2Def(PdfObject pdfObject)
            {
                // Default vertical metrics, kept when /DW2 is missing or does not have exactly two
                // entries.
                DW2 = new CIDVerticalMetrics
                {
                    Vx = 0.0,
                    Vy = 880.0,
                    W1 = -1000.0
                };
                var dw2Values = pdfObject.GetList("/DW2");
                if (dw2Values != null && dw2Values.Count == 2)
                {
                    // /DW2 holds Vy then W1; Vx stays 0 here and is filled in per CID by
                    // TryGetCIDVerticalMetrics.
                    DW2 = new CIDVerticalMetrics
                    {
                        Vx = 0.0,
                        Vy = Util.ParseInt(dw2Values[0]),
                        W1 = Util.ParseInt(dw2Values[1])
                    };
                }
                var widthValues = pdfObject.GetList("/W2");
                if (widthValues != null)
                {
                    SingleMetrics = new Dictionary<uint, CIDVerticalMetrics>();
                    RangeMetrics = new List<Range>();

                    // Each group is a first CID followed either by an array of W1, Vx, Vy triples
                    // for consecutive CIDs, or by a last CID and one W1, Vx, Vy triple for the
                    // whole range.
                    for (int i = 0; i < widthValues.Count; i++)
                    {
                        var cid = (uint)Util.ParseInt(widthValues[i]);
                        i++;
                        var rangeOrSingle = widthValues[i] as List<object>;
                        if (rangeOrSingle == null)
                        {
                            var end = (uint)Util.ParseInt(widthValues[i]);
                            i++;
                            var w1 = Util.ParseInt(widthValues[i]);
                            i++;
                            var vx = Util.ParseInt(widthValues[i]);
                            i++;
                            var vy = Util.ParseInt(widthValues[i]);
                            RangeMetrics.Add(new Range
                            {
                                Start = cid,
                                End = end,
                                Metrics = new CIDVerticalMetrics
                                {
                                    W1 = w1,
                                    Vx = vx,
                                    Vy = vy
                                }
                            });
                        }
                        else
                        {
                            for (int j = 0; j < rangeOrSingle.Count; j++)
                            {
                                var w1 = Util.ParseInt(rangeOrSingle[j]);
                                j++;
                                var vx = Util.ParseInt(rangeOrSingle[j]);
                                j++;
                                var vy = Util.ParseInt(rangeOrSingle[j]);
                                // Dictionary.Add throws ArgumentException if a CID repeats, and
                                // that exception leaves the constructor. The cid is then advanced
                                // so the next triple belongs to the next CID; for example, 5
                                // [-1000 500 880 -900 400 880] fills CIDs 5 and 6.
                                SingleMetrics.Add(cid, new CIDVerticalMetrics
                                {
                                    W1 = w1,
                                    Vx = vx,
                                    Vy = vy
                                });
                                cid++;
                            }
                        }
                    }
                }
            }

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
        }
    }
}
