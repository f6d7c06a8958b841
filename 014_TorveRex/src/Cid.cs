/*
 * Loads a CIDFont dictionary and answers per-CID metric and glyph lookups for it. The constructor
 * reads the CID system info, the font descriptor, the horizontal metrics (/DW, /W) and the
 * vertical metrics (/DW2, /W2), and the lookups use only what it stored. TryGetWidth and
 * TryGetVerticalMetrics check single-CID entries first, then the ranges, then the defaults, and
 * return false whenever the default is used. Subclasses decide how a CID becomes a glyph index:
 * IdentityCidFont casts it, and CidToGidFont consults /CIDToGIDMap. Decoding and measuring strings
 * throw, since those go through the parent Type 0 font.
 */
using System.Collections.Generic;

internal abstract class CidFont : PdfFontBase
{
    /// <summary>
    /// Never null: if /CIDSystemInfo is absent it keeps its default fields.
    /// </summary>
    public readonly CidSystemInfo SystemInfo = new CidSystemInfo();
    /// <summary>
    /// Null when /FontDescriptor is neither a PdfObject nor an inline dictionary, because Create2
    /// then returns null; CidToGidFont.MapCidToGid tests for that.
    /// </summary>
    public FontDescriptor Descriptor;
    /// <summary>
    /// Both metric sets are built once in the constructor and only read afterwards by the Try*
    /// lookups.
    /// </summary>
    HorizontalMetrics horizontal;
    VerticalMetrics vertical;
    class HorizontalMetrics
    {
        /// <summary>
        /// Used when /DW is absent, and returned by TryGetWidth for any CID without an entry. It is
        /// in the thousandths of a text space unit that PDF glyph widths use.
        /// </summary>
        public double DefaultWidth = 1000;
        /// <summary>
        /// Widths and WidthRanges stay null when /W is absent, so both lookups test for null before
        /// use.
        /// </summary>
        public Dictionary<uint, double> Widths;
        public List<WidthRange> WidthRanges;

        /// <summary>
        /// /W mixes two entry forms: "c [w1 w2 ...]" gives consecutive CIDs from c their own
        /// widths, and "cFirst cLast w" gives one width to a whole span. For example, [10 [500 600]
        /// 20 30 700] stores Widths[10]=500 and Widths[11]=600 plus a range 20..30 of width 700.
        /// </summary>
        public HorizontalMetrics(PdfObject dictionary)
        {
            int dw;
            if (dictionary.TryGetInt("/DW", out dw))
                DefaultWidth = dw;
            
            List<object> w = dictionary.GetList("/W");
            if (w != null)
            {
                Widths = new Dictionary<uint, double>();
                WidthRanges = new List<WidthRange>();
                // The body advances i itself, so each entry consumes two items (list form) or
                // three items (range form).
                for (int i = 0; i < w.Count; i++)
                {
                    uint n1 = (uint)ObjectConverter.AsInt(w[i]);
                    i++;
                    // Unwrap lets the inner width list be found even when it is given as an object
                    // wrapper rather than as a bare list.
                    List<object> l = PdfObject.Unwrap(w[i]) as List<object>;
                    if (l != null)
                    {
                        for (int j = 0; j < l.Count; j++)
                            Widths[(uint)(n1 + j)] = ObjectConverter.AsDouble(l[j]);
                    }
                    else
                    {
                        uint n2 = (uint)ObjectConverter.AsInt(w[i]);
                        i++;
                        double d = ObjectConverter.AsDouble(w[i]);
                        WidthRanges.Add(new WidthRange() { StartCid = n1, EndCid = n2, Width = d });
                    }
                }

                // Sorting by StartCid lets TryGetWidth stop at the first range that starts above
                // the CID.
                WidthRanges.Sort();
            }
        }

        public class WidthRange : System.IComparable<WidthRange>
        {
            public uint StartCid;

            public uint EndCid;
            public double Width;

            int System.IComparable<WidthRange>.CompareTo(WidthRange other)
            {
                // Subtracting as long avoids unsigned wraparound. For example, 3 − 5 is −2, so
                // Sign gives −1, whereas as uint it would become a huge positive number.
                return System.Math.Sign((long)StartCid - (long)other.StartCid);
            }
        }
    }

    class VerticalMetrics
    {
        /// <summary>
        /// Under the PDF standard's /DW2 and /W2 layout, c is the vertical displacement and a and b
        /// are the x and y of the position vector. TryGetVerticalMetrics overwrites a with half the
        /// glyph width when it falls back to this default.
        /// </summary>
        public GlyphMetrics DefaultVertical = new GlyphMetrics() { a = 0, b = 880, c = -1000 };
        public Dictionary<uint, GlyphMetrics> VerticalByCid;
        public List<VerticalWidthRange> VerticalRanges;

        public class VerticalWidthRange : System.IComparable<VerticalWidthRange>
        {
            public uint StartCid;
            public uint EndCid;
            public GlyphMetrics Metrics;
            int System.IComparable<VerticalWidthRange>.CompareTo(VerticalWidthRange other)
            {
                return System.Math.Sign((long)StartCid - (long)this.EndCid);
            }
        }

        public VerticalMetrics(PdfObject dictionary)
        {
            List<object> dw2 = dictionary.GetList("/DW2");
            // /DW2 is honoured only when it has exactly two entries, the position vector's y and
            // the displacement; otherwise the built-in default stays.
            if (dw2 != null && dw2.Count == 2)
            {
                DefaultVertical = new GlyphMetrics()
                {
                    a = 0,
                    b = ObjectConverter.AsInt(dw2[0]),
                    c = ObjectConverter.AsInt(dw2[1])
                };
            }

            // /W2 entries are either "cFirst cLast w1y vx vy" or "c [w1y vx vy w1y vx vy ...]".
            // For example, [120 [-1000 250 772]] stores CID 120 with c=-1000, a=250, b=772.
            List<object> w2 = dictionary.GetList("/W2");
            if (w2 != null)
            {
                VerticalByCid = new Dictionary<uint, GlyphMetrics>();
                VerticalRanges = new List<VerticalWidthRange>();
                for (int i = 0; i < w2.Count; i++)
                {
                    uint n1 = (uint)ObjectConverter.AsInt(w2[i]);
                    i++;
                    List<object> l = w2[i] as List<object>;
                    if (l == null)
                    {
                        uint n2 = (uint)ObjectConverter.AsInt(w2[i]);
                        i++;
                        int n3 = ObjectConverter.AsInt(w2[i]);
                        i++;
                        int n4 = ObjectConverter.AsInt(w2[i]);
                        i++;
                        int n5 = ObjectConverter.AsInt(w2[i]);
                        VerticalRanges.Add(new VerticalWidthRange() { StartCid = n1, EndCid = n2, Metrics = new GlyphMetrics() { c = n3, a = n4, b = n5 } });
                    }
                    else
                    {
                        // The inner list is consumed in triples, one triple per consecutive CID
                        // starting at n1.
                        for (int j = 0; j < l.Count; j++)
                        {
                            int n3 = ObjectConverter.AsInt(l[j]);
                            j++;
                            int n4 = ObjectConverter.AsInt(l[j]);
                            j++;
                            int n5 = ObjectConverter.AsInt(l[j]);
                            // Unlike the /W indexer, Dictionary.Add throws if a CID is already
                            // present.
                            VerticalByCid.Add(n1, new GlyphMetrics() { c = n3, a = n4, b = n5 });
                            n1++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The base constructor runs first. Then the system info, descriptor and both metric sets are
    /// read from the same dictionary d.
    /// </summary>
    public CidFont(PdfObject d) : base(d)
    {
        Dictionary<string, object> systemInfo = d.GetDictionary("/CIDSystemInfo");
        if (systemInfo != null)
            SystemInfo.Load(systemInfo);

        Descriptor = FontDescriptor.Create2(d.Reader, d.GetObject("/FontDescriptor"));
        horizontal = new HorizontalMetrics(d);
        this.vertical = new VerticalMetrics(d);
    }

    /// <summary>
    /// The font is resolved from the base font name together with the descriptor, which may be
    /// null.
    /// </summary>
    public override FontInfo GetFontInfo()
    {
        return PdfFontBase.ResolveFont(BaseFontName, Descriptor);
    }

    /// <summary>
    /// Returns true only when /W covers the CID; otherwise the width is DefaultWidth and the result
    /// is false. For example, with /DW 1000 and a range 20..30 of width 700, CID 25 gives 700 and
    /// true, while CID 40 gives 1000 and false.
    /// </summary>
    public bool TryGetWidth(uint cid, out double width)
    {
        if (horizontal.Widths != null && horizontal.Widths.TryGetValue(cid, out width))
            return true;

        if (horizontal.WidthRanges != null)
        {
            foreach (var v in horizontal.WidthRanges)
            {
                // Because the ranges were sorted by StartCid, no later range can contain a CID
                // below this start.
                if (cid < v.StartCid)
                    break;
                else if (cid <= v.EndCid)
                {
                    width = v.Width;
                    return true;
                }
            }
        }

        width = horizontal.DefaultWidth;
        return false;
    }

    /// <summary>
    /// Uses the same order as TryGetWidth: single-CID entries, then ranges, then the default. When
    /// nothing matches, the default's a is set from the CID's width. For example, with default
    /// width 1000 the result is a=500, b=880, c=-1000, and the method returns false.
    /// </summary>
    public bool TryGetVerticalMetrics(uint cid, out GlyphMetrics metrics)
    {
        if (vertical.VerticalByCid != null && vertical.VerticalByCid.TryGetValue(cid, out metrics))
            return true;

        if (vertical.VerticalRanges != null)
        {
            foreach (var v in vertical.VerticalRanges)
            {
                if (cid < v.StartCid)
                    break;
                else if (cid <= v.EndCid)
                {
                    metrics = v.Metrics;
                    return true;
                }
            }
        }

        metrics = vertical.DefaultVertical;
        // The boolean is ignored because width is filled either way, with /DW if no /W entry
        // exists.
        this.TryGetWidth(cid, out double width);
        metrics.a = width / 2;
        return false;
    }

    /// <summary>
    /// Supplies the glyph index for a CID; true means the font-specific mapping produced it.
    /// </summary>
    public abstract bool MapCidToGid(uint cid, out ushort gid);

    // a CIDFont shows no strings of its own: only as the descendant of a Type 0 font (CompositeFont), which decodes
    // and measures them through its CMap and this font's widths
    public override string DecodeBytes(byte[] source)
    {
        throw new System.NotSupportedException("A CIDFont is shown through its Type 0 font.");
    }

    public override void MeasureText(byte[] source, out double effectiveMeasurement, out int bytesCouldMeasured, out int bytesCouldBlank)
    {
        throw new System.NotSupportedException("A CIDFont is shown through its Type 0 font.");
    }
}

/// <summary>
/// Gives CID fonts a factory that accepts a descriptor either as a PdfObject or as an inline
/// dictionary.
/// </summary>
internal class FontDescriptor
    : FontDescriptor2
{
    protected FontDescriptor(PdfObject obj)
        : base(obj)
    {
    }

    /// <summary>
    /// A PdfObject is wrapped directly. A bare dictionary becomes the Value of a new PdfObject
    /// built with -1, -1 for the document. Any other value, null included, yields null.
    /// </summary>
    public static FontDescriptor Create2(PdfDocument document, object value)
    {
        var obj = value as PdfObject;
        if (obj != null)
            return new FontDescriptor(obj);

        var attributes = value as System.Collections.Generic.Dictionary<string, object>;
        if (attributes != null)
            return new FontDescriptor(new PdfObject(document, -1, -1) { Value = attributes });

        return null;
    }
}

internal class IdentityCidFont : CidFont
{
    public IdentityCidFont(PdfObject d) : base(d)
    {
    }

    public override bool MapCidToGid(uint cid, out ushort gid)
    {
        // The cast keeps only the low 16 bits, so CID 65536 would map to glyph 0.
        gid = (ushort)cid;
        return true;
    }
}

internal class CidToGidFont : CidFont
{
    /// <summary>
    /// Filled only from a non-empty, even-length /CIDToGIDMap stream; it stays null otherwise.
    /// </summary>
    ushort[] cidToGid;
    /// <summary>
    /// Set when /CIDToGIDMap is a name; any name is treated as identity.
    /// </summary>
    bool identityMap;

    public CidToGidFont(PdfObject d)
        : base(d)
    {
        // If the dictionary itself lacks /CIDToGIDMap and its value is a list whose first item is
        // a PdfObject, the entry is looked up on that first item instead.
        object o = d.GetObject("/CIDToGIDMap");
        if (o == null)
        {
            var v = d.Value as System.Collections.Generic.List<object>;
            if (v != null && v[0] is PdfObject)
                o = (v[0] as PdfObject).GetObject("/CIDToGIDMap");
        }

        if (o is string)
        {
            identityMap = true;
            return;
        }

        byte[] bytes = o as byte[];
        if (bytes == null)
        {
            var r = o as PdfObject;
            if (r != null)
                bytes = r.GetDecodedBytes();
        }

        // A map that is missing, empty or of odd length leaves cidToGid null, and MapCidToGid then
        // falls back to the plain cast.
        if (bytes != null && bytes.Length > 0 && bytes.Length % 2 == 0)
        {
            cidToGid = new ushort[bytes.Length / 2];
            for (int i = 0; i < cidToGid.Length; i++)
                cidToGid[i] = ObjectConverter.ToUInt16(bytes, i * 2);
        }
    }

    public override bool MapCidToGid(uint cid, out ushort gid)
    {
        // The identity map and the table are used only when the descriptor reports a TrueType or
        // OpenType font file; any other case takes the fallback below.
        if (Descriptor != null && (Descriptor.FileKind == FontFileKind.TrueType || Descriptor.FileKind == FontFileKind.OpenType))
        {
            if (identityMap)
            {
                gid = (ushort)cid;
                return true;
            }

            // For example, with a table of 3 entries, CID 2 gives cidToGid[2] and true, while CID
            // 5 skips to the fallback.
            if (cidToGid != null && cidToGid.Length > 0 && cid < cidToGid.Length)
            {
                gid = cidToGid[cid];
                return true;
            }
        }

        // Even on false the caller receives the truncated CID as a usable glyph index.
        gid = (ushort)cid;
        return false;
    }
}
