/*
 * Reads an sfnt font file: the constructor parses only the header and table directory, and each
 * table loads on first use through its property. Every load goes through FindTable, which moves
 * the shared reader btv to the table's offset, so the table's Read must follow with no other read
 * in between. Outlines come from glyf through loca, and widths come from hmtx scaled by head's
 * units per em. When the header carries the OTTO signature, the CFF table is copied out into its
 * own CffFont.
 */
using C1.TorveRex.Reader.Font.OpenType;
using C1FillRule = C1.TorveRex.Reader.Font.Shape.C1FillRule;
internal class OpenTypeFont : FontProgram
{
    private SfntHeader header;

    /// <summary>
    /// One directory entry per table, in file order, filled once by the constructor.
    /// </summary>
    private TableRecord[] tables;

    private bool hasCffOutlines;

    private CffFont cffTable = default(CffFont);

    private OpenTypeFotnHeaderTable headTable = default(OpenTypeFotnHeaderTable);

    private SfntFont cmapTable = default(SfntFont);

    private OpenTypeHorizontalHeaderTable hheaTable = default(OpenTypeHorizontalHeaderTable);

    private MaxpTable maxpTable = default(MaxpTable);

    private OpenTypeHoriMetricsTable hmtxTable = default(OpenTypeHoriMetricsTable);

    private NameTable nameTable = default(NameTable);

    private PostTable postTable = default(PostTable);

    private OpenTypeGlyphTable glyfTable = default(OpenTypeGlyphTable);

    private OpenTypeIndexToLocationTable locaTable = default(OpenTypeIndexToLocationTable);

    private SfntHeader Header
    {
        get
        {
            return header;
        }
        set
        {
            header = value;
        }
    }

    public bool HasCffOutlines
    {
        get
        {
            return hasCffOutlines;
        }
        private set
        {
            hasCffOutlines = value;
        }
    }

    /// <summary>
    /// Returns null without reading anything when the header lacked the OTTO signature. Otherwise
    /// it loads once, but a font with no CFF table leaves the field null, so the load is retried on
    /// each access.
    /// </summary>
    internal CffFont CffTable
    {
        get
        {
            if (this.HasCffOutlines)
            {
                if (cffTable == null)
                {
                    this.LoadCff();
                }
            }
            else
            {
                return null;
            }
            return cffTable;
        }
    }

    private void LoadCff()
    {
        TableRecord record = this.FindTable("CFF ");
        if (record != null)
        {
            // FindTable has already moved btv to the table's offset, so this copies exactly the
            // table's bytes into a separate buffer.
            byte[] data = btv.ReadBytes((int)record.Length);
            cffTable = new CffFont(data);
        }
    }

    /// <summary>
    /// Like the other table getters, this loads on first access and caches the result. A missing
    /// table keeps the field null, so the lookup runs again next time.
    /// </summary>
    internal OpenTypeFotnHeaderTable HeadTable
    {
        get
        {
            if (headTable == null)
            {
                this.LoadHead();
            }
            return headTable;
        }
    }

    internal SfntFont CmapTable
    {
        get
        {
            if (cmapTable == null)
            {
                this.LoadCmap();
            }
            return cmapTable;
        }
    }

    internal OpenTypeHorizontalHeaderTable HheaTable
    {
        get
        {
            if (hheaTable == null)
            {
                this.LoadHhea();
            }
            return hheaTable;
        }
    }

    internal MaxpTable MaxpTable
    {
        get
        {
            if (maxpTable == null)
            {
                this.LoadMaxp();
            }
            return maxpTable;
        }
    }

    internal OpenTypeHoriMetricsTable HmtxTable
    {
        get
        {
            if (hmtxTable == null)
            {
                this.LoadHmtx();
            }
            return hmtxTable;
        }
    }

    internal NameTable NameTable
    {
        get
        {
            if (nameTable == null)
            {
                this.LoadName();
            }
            return nameTable;
        }
    }

    internal PostTable PostTable
    {
        get
        {
            if (postTable == null)
            {
                this.LoadPost();
            }
            return postTable;
        }
    }

    internal OpenTypeGlyphTable GlyfTable
    {
        get
        {
            if (glyfTable == null)
            {
                this.LoadGlyf();
            }
            return glyfTable;
        }
    }

    internal OpenTypeIndexToLocationTable LocaTable
    {
        get
        {
            if (locaTable == null)
            {
                this.LoadLoca();
            }
            return locaTable;
        }
    }

    public OpenTypeFont(byte[] data)
        : base(data)
    {
        Header = new SfntHeader();
        Header.Read(btv);
        this.HasCffOutlines = Header.HasOttoSignature;
        // TableCount from the header sizes the directory. Its entries follow the header directly,
        // so reading them in sequence needs no seeking.
        tables = new TableRecord[(int)Header.TableCount];
        for (int index = 0; index < Header.TableCount; index++)
        {
            tables[index] = new TableRecord();
            tables[index].Read(btv);
        }
    }

    /// <summary>
    /// Linear search by exact tag text, so "CFF " must keep its trailing space. Returns null and
    /// leaves btv where it was when no entry matches.
    /// </summary>
    private TableRecord FindTable(string tag)
    {
        string tableTag = tag;
        TableRecord record = System.Linq.Enumerable.FirstOrDefault<TableRecord>(tables, (TableRecord x) => x.Tag == tableTag);
        if (record != null)
        {
            btv.Position = record.Offset;
            return record;
        }
        return null;
    }

    public void LoadHead()
    {
        if (this.FindTable("head") != null)
        {
            headTable = new OpenTypeFotnHeaderTable();
            headTable.Read(btv);
        }
    }

    public void LoadCmap()
    {
        if (this.FindTable("cmap") != null)
        {
            // This second search for the same record does not move btv, so the reader is still at
            // the cmap offset for Read.
            TableRecord record = System.Linq.Enumerable.FirstOrDefault<TableRecord>(tables, (TableRecord x) => x.Tag == "cmap");
            cmapTable = new SfntFont(record);
            cmapTable.Read(btv);
        }
    }

    public void LoadHhea()
    {
        if (this.FindTable("hhea") != null)
        {
            hheaTable = new OpenTypeHorizontalHeaderTable();
            hheaTable.Read(btv);
        }
    }

    public void LoadMaxp()
    {
        if (this.FindTable("maxp") != null)
        {
            maxpTable = new MaxpTable();
            maxpTable.Read(btv);
        }
    }

    public void LoadHmtx()
    {
        // FindTable must come last in the && chain, because HheaTable and MaxpTable may load their
        // own tables and move btv. The metrics count and glyph count are set before Read because
        // the table's layout depends on them.
        if (this.HheaTable != null && this.MaxpTable != null && this.FindTable("hmtx") != null)
        {
            hmtxTable = new OpenTypeHoriMetricsTable();
            hmtxTable.NumberOfHMetrics = hheaTable.NumberOfHMetrics;
            hmtxTable.NumGlyphs = maxpTable.NumGlyphs;
            hmtxTable.Read(btv);
        }
    }

    public void LoadName()
    {
        if (this.FindTable("name") != null)
        {
            // When CreateInstance returns null, nameTable stays null and the table is looked up
            // again on the next access.
            nameTable = NameTable.CreateInstance(btv);
            if (nameTable != null)
            {
                nameTable.Read(btv);
            }
        }
    }

    public void LoadPost()
    {
        if (this.FindTable("post") != null)
        {
            postTable = PostTable.CreateInstance(btv);
            if (postTable != null)
            {
                postTable.Read(btv);
            }
        }
    }

    public void LoadLoca()
    {
        // As in LoadHmtx, the tables it depends on are fetched before FindTable positions btv at
        // loca. Loca needs the glyph count and head's offset format to read its entries.
        if (this.MaxpTable != null && this.HeadTable != null && this.FindTable("loca") != null)
        {
            locaTable = new OpenTypeIndexToLocationTable();
            locaTable.GlyphCount = maxpTable.NumGlyphs;
            locaTable.IndexToLocFormat = headTable.IndexToLocFormat;
            locaTable.Read(btv);
        }
    }

    public void LoadGlyf()
    {
        if (this.LocaTable != null && this.FindTable("glyf") != null)
        {
            TableRecord record = System.Linq.Enumerable.FirstOrDefault<TableRecord>(tables, (TableRecord x) => x.Tag == "glyf");
            // The glyf table is handed the loca offsets, its own record and the shared reader,
            // rather than being read here.
            glyfTable = new OpenTypeGlyphTable(this.LocaTable, record, btv);
        }
    }

    public override GlyphOutline GetGlyphOutline(ushort glyphIndex, double size)
    {
        // Fetching GlyfTable loads loca and, through LoadLoca, head, which is why the headTable
        // field can be used directly below. A glyph with no data yields an empty outline.
        OpenTypeGlyphDataBase glyph = this.GlyfTable.GetGlyph(glyphIndex);
        if (glyph != null)
        {
            return glyph.GetTransformedOutline(size, headTable.UnitsPerEm, C1FillRule.Nonzero);
        }
        return new GlyphOutline();
    }

    internal System.Collections.Generic.List<GlyphOutline> GetAllGlyphs()
    {
        System.Collections.Generic.List<GlyphOutline> outlines = new System.Collections.Generic.List<GlyphOutline>();
        if (this.LocaTable != null && this.HeadTable != null && this.FindTable("glyf") != null)
        {
            TableRecord record = System.Linq.Enumerable.FirstOrDefault<TableRecord>(tables, (TableRecord x) => x.Tag == "glyf");
            // glyfTable is rebuilt on every call, replacing any cached instance.
            glyfTable = new OpenTypeGlyphTable(locaTable, record, btv);
            // Loca holds one more offset than there are glyphs, hence Length - 1. Glyphs with no
            // data are skipped, so list positions need not match glyph ids.
            for (int index = 0; index < this.LocaTable.Offsets.Length - 1; index++)
            {
                OpenTypeGlyphDataBase glyph = glyfTable.GetGlyph((ushort)index);
                if (glyph != null)
                {
                    // Every outline in this list is built at the fixed size of 50.
                    GlyphOutline outline = glyph.GetTransformedOutline(50.0, headTable.UnitsPerEm, C1FillRule.Nonzero);
                    outlines.Add(outline);
                }
            }
        }
        return outlines;
    }

    internal override double GetAdvanceWidth(ushort glyphIndex)
    {
        // Scaling at size 1 gives the advance as a fraction of the em: 1024 units with 2048 per em
        // gives 0.5.
        return GlyphGeometry.ScaleValue(this.HmtxTable.GetAdvanceWidth(glyphIndex), 1.0, this.HeadTable.UnitsPerEm);
    }
}
