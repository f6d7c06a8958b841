internal class OpenTypeFont : FontProgram
{
    private SfntHeader header;

    private TableRecord[] tables;

    private bool hasCffOutlines;

    private CffFont cffTable = default(CffFont);

    private iu headTable = default(iu);

    private SfntFont cmapTable = default(SfntFont);

    private iv hheaTable = default(iv);

    private iz maxpTable = default(iz);

    private iw hmtxTable = default(iw);

    private je nameTable = default(je);

    private jg postTable = default(jg);

    private ir glyfTable = default(ir);

    private iy locaTable = default(iy);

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
            byte[] data = btv.ReadBytes((int)record.Length);
            cffTable = new CffFont(data);
        }
    }

    internal iu HeadTable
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

    internal iv HheaTable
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

    internal iz MaxpTable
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

    internal iw HmtxTable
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

    internal je NameTable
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

    internal jg PostTable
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

    internal ir GlyfTable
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

    internal iy LocaTable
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
        tables = new TableRecord[(int)Header.TableCount];
        for (int index = 0; index < Header.TableCount; index++)
        {
            tables[index] = new TableRecord();
            tables[index].Read(btv);
        }
    }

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
            headTable = new iu();
            headTable.Read(btv);
        }
    }

    public void LoadCmap()
    {
        if (this.FindTable("cmap") != null)
        {
            TableRecord record = System.Linq.Enumerable.FirstOrDefault<TableRecord>(tables, (TableRecord x) => x.Tag == "cmap");
            cmapTable = new SfntFont(record);
            cmapTable.Read(btv);
        }
    }

    public void LoadHhea()
    {
        if (this.FindTable("hhea") != null)
        {
            hheaTable = new iv();
            hheaTable.Read(btv);
        }
    }

    public void LoadMaxp()
    {
        if (this.FindTable("maxp") != null)
        {
            maxpTable = new iz();
            maxpTable.Read(btv);
        }
    }

    public void LoadHmtx()
    {
        if (this.HheaTable != null && this.MaxpTable != null && this.FindTable("hmtx") != null)
        {
            hmtxTable = new iw();
            hmtxTable.NumberOfHMetrics = hheaTable.NumberOfHMetrics;
            hmtxTable.NumGlyphs = maxpTable.b;
            hmtxTable.Read(btv);
        }
    }

    public void LoadName()
    {
        if (this.FindTable("name") != null)
        {
            nameTable = je.a(btv);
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
            postTable = jg.b(btv);
            if (postTable != null)
            {
                postTable.Read(btv);
            }
        }
    }

    public void LoadLoca()
    {
        if (this.MaxpTable != null && this.HeadTable != null && this.FindTable("loca") != null)
        {
            locaTable = new iy();
            locaTable.GlyphCount = maxpTable.b;
            locaTable.IndexToLocFormat = headTable.IndexToLocFormat;
            locaTable.Read(btv);
        }
    }

    public void LoadGlyf()
    {
        if (this.LocaTable != null && this.FindTable("glyf") != null)
        {
            TableRecord record = System.Linq.Enumerable.FirstOrDefault<TableRecord>(tables, (TableRecord x) => x.Tag == "glyf");
            glyfTable = new ir(this.LocaTable, record, btv);
        }
    }

    public override GlyphOutline GetGlyphOutline(ushort glyphIndex, double size)
    {
        ip glyph = this.GlyfTable.GetGlyph(glyphIndex);
        if (glyph != null)
        {
            return glyph.GetTransformedOutline(size, headTable.UnitsPerEm, gd.b);
        }
        return new GlyphOutline();
    }

    internal System.Collections.Generic.List<GlyphOutline> GetAllGlyphs()
    {
        System.Collections.Generic.List<GlyphOutline> outlines = new System.Collections.Generic.List<GlyphOutline>();
        if (this.LocaTable != null && this.HeadTable != null && this.FindTable("glyf") != null)
        {
            TableRecord record = System.Linq.Enumerable.FirstOrDefault<TableRecord>(tables, (TableRecord x) => x.Tag == "glyf");
            glyfTable = new ir(locaTable, record, btv);
            for (int index = 0; index < this.LocaTable.Offsets.Length - 1; index++)
            {
                ip glyph = glyfTable.GetGlyph((ushort)index);
                if (glyph != null)
                {
                    GlyphOutline outline = glyph.GetTransformedOutline(50.0, headTable.UnitsPerEm, gd.b);
                    outlines.Add(outline);
                }
            }
        }
        return outlines;
    }

    internal override double GetAdvanceWidth(ushort glyphIndex)
    {
        return GlyphGeometry.ScaleValue(this.HmtxTable.GetAdvanceWidth(glyphIndex), 1.0, this.HeadTable.UnitsPerEm);
    }
}
