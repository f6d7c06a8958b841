/*
 * Parses font files into glyph outlines and advance widths. OpenTypeSourceParser reads the sfnt
 * header and table directory up front and loads each table lazily the first time its property is
 * read; every Read method seeks the single shared FontDataReader to the table's offset first.
 * Tables that need others (hmtx on hhea and maxp, loca on maxp and head, glyf on loca) fetch those
 * through the properties before seeking, because loading a dependency moves the shared position.
 * For CFF-flavoured fonts the raw CFF table bytes are handed to CFFTypeSourceParser, which parses
 * them with its own FontSourceReader.
 */
using C1.TorveRex.Reader.Font.OpenType;
using C1.TorveRex.Reader.Font.Shape;
using System.Collections.Generic;
using System.Linq;

namespace C1.TorveRex.Reader.Font
{
    internal class Constant
    {
        public const string HEAD = "head";
        public const string CMAP = "cmap";
        public const string HHEA = "hhea";
        public const string HMTX = "hmtx";
        public const string MAXP = "maxp";
        public const string NAME = "name";
        public const string POST = "post";
        public const string GLYF = "glyf";
        public const string LOCA = "loca";
        /// <summary>
        /// Table tags are four characters, so the CFF tag carries a trailing space.
        /// </summary>
        public const string CFF = "CFF ";

        public const string VERSIONONEZERO = "1.0";
        public const string VERSIONTWOZERO = "2.0";
        public const string VERSIONTWOFIVE = "2.5";
        public const string VERSIONTHREEZERO = "3.0";
    }

    internal abstract class FontSourceParser
    {
        protected FontSourceReader _reader;


        /// <summary>
        /// Derived parsers cannot use this constructor, so each must supply the font bytes through
        /// the public one.
        /// </summary>
        private FontSourceParser()
        {
        }
        public FontSourceParser(byte[] data)
        {
            _reader = new FontSourceReader(data);
        }

        public abstract C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize);
        internal abstract double GetAdvancedWidth(ushort glyphIndex);
    }

    internal class OpenTypeSourceParser : FontSourceParser
    {
        /// <summary>
        /// Filled in file order by the constructor; lookups by tag take the first record that
        /// matches.
        /// </summary>
        global::TableRecord[] TableRecords;
        CFFTypeSourceParser cffTypeSourceParser;
        SfntHeader OffsetTable { get; set; }
        FontDataReader _data;
        public bool HasCFFData { get; private set; }
        internal CFFTypeSourceParser CFFTypeSourceParser
        {
            get
            {
                // Built once on first access; if the font has no CFF table the field stays null
                // and ReadCFF is tried again on every access.
                if (HasCFFData)
                {
                    if (cffTypeSourceParser == null)
                    {
                        ReadCFF();
                    }
                }
                else
                {
                    return null;
                }

                return cffTypeSourceParser;
            }
        }

        void ReadCFF()
        {
            var table = GotoTableOffset(Constant.CFF);
            if (table != null)
            {
                // The reader was just positioned at the table start by GotoTableOffset, so this
                // copies exactly the table's bytes.
                byte[] data = _data.ReadBytes((int)table.Length);
                cffTypeSourceParser = new CFFTypeSourceParser(data);
            }
        }

        OpenTypeFotnHeaderTable head;
        SfntFont cmap;
        OpenTypeHorizontalHeaderTable hhea;
        MaxpTable maxp;
        OpenTypeHoriMetricsTable hmtx;
        NameTable name;
        PostTable post;
        OpenTypeGlyphTable glyfTable;
        OpenTypeIndexToLocationTable loca;

        internal OpenTypeFotnHeaderTable Head
        {
            get
            {
                // Every table property follows this pattern: an absent or unreadable table leaves
                // the field null, so the property returns null and retries the read on each
                // access.
                if (head == null)
                {
                    ReadHead();
                }
                return head;
            }
        }

        internal SfntFont Cmap
        {
            get
            {
                if (cmap == null)
                {
                    ReadCMap();
                }
                return cmap;
            }
        }

        internal OpenTypeHorizontalHeaderTable Hhea
        {
            get
            {
                if (hhea == null)
                {
                    ReadHhea();
                }
                return hhea;
            }
        }

        internal MaxpTable Maxp
        {
            get
            {
                if (maxp == null)
                {
                    ReadMaxp();
                }
                return maxp;
            }
        }

        internal OpenTypeHoriMetricsTable Hmtx
        {
            get
            {
                if (hmtx == null)
                {
                    ReadHmtx();
                }
                return hmtx;
            }
        }

        internal NameTable Name
        {
            get
            {
                if (name == null)
                {
                    ReadName();
                }
                return name;
            }
        }
        
        internal PostTable Post
        {
            get
            {
                if (post == null)
                {
                    ReadPost();
                }
                return post;
            }
        }
        
        internal OpenTypeGlyphTable GlyfTable
        {
            get
            {
                if (glyfTable == null)
                {
                    ReadGlyf();
                }
                return glyfTable;
            }
        }

        internal OpenTypeIndexToLocationTable Loca
        {
            get
            {
                if (loca == null)
                {
                    ReadLoca();
                }
                return loca;
            }
        }

        public OpenTypeSourceParser(byte[] data) : base(data)
        {
            _data = new FontDataReader(data);
            OffsetTable = new SfntHeader();
            // The header must be read first: it supplies the table count, and the directory
            // records follow it directly in the data.
            OffsetTable.Read(_data);
            HasCFFData = OffsetTable.HasOttoSignature;

            TableRecords = new global::TableRecord[OffsetTable.TableCount];
            for (int i = 0; i < OffsetTable.TableCount; i++)
            {
                TableRecords[i] = new global::TableRecord();
                TableRecords[i].Read(_data);
            }
        }

        private global::TableRecord GotoTableOffset(string tableTag)
        {
            // Seeks only when the tag exists; a missing tag returns null and leaves the position
            // where it was.
            var record = TableRecords.FirstOrDefault(x => x.Tag == tableTag);
            if (record != null)
            {
                _data.Position = record.Offset;
                return record;
            }
            return null;
        }

        public void ReadHead()
        {
            if (GotoTableOffset(Constant.HEAD) != null)
            {
                head = new OpenTypeFotnHeaderTable();
                head.Read(_data);
            }
        }

        public void ReadCMap()
        {
            if (GotoTableOffset(Constant.CMAP) != null)
            {
                var record = TableRecords.FirstOrDefault(x => x.Tag == Constant.CMAP);
                cmap = new SfntFont(record);
                cmap.Read(_data);
            }
        }

        public void ReadHhea()
        {
            if (GotoTableOffset(Constant.HHEA) != null)
            {
                hhea = new OpenTypeHorizontalHeaderTable();
                hhea.Read(_data);
            }
        }

        public void ReadMaxp()
        {
            if (GotoTableOffset(Constant.MAXP) != null)
            {
                maxp = new MaxpTable();
                maxp.Read(_data);
            }
        }

        public void ReadHmtx()
        {
            // The dependencies are loaded before the seek, since reading them moves the shared
            // position away from the hmtx table.
            if (Hhea != null && Maxp != null)
            {
                if (GotoTableOffset(Constant.HMTX) != null)
                {
                    hmtx = new OpenTypeHoriMetricsTable();
                    // The fields are safe to use directly here because the property checks above
                    // have just populated them.
                    hmtx.NumberOfHMetrics = hhea.NumberOfHMetrics;
                    hmtx.NumGlyphs = maxp.NumGlyphs;
                    hmtx.Read(_data);
                }
            }
        }
        public void ReadName()
        {
            if (GotoTableOffset(Constant.NAME) != null)
            {
                // CreateInstance is given the reader at the table start; a null result leaves the
                // table unread and the property null.
                name = NameTable.CreateInstance(_data);
                if (name != null)
                {
                    name.Read(_data);
                }
            }
        }

        public void ReadPost()
        {
            if (GotoTableOffset(Constant.POST) != null)
            {
                post = PostTable.CreateInstance(_data);
                if (post != null)
                {
                    post.Read(_data);
                }
            }
        }

        public void ReadLoca()
        {
            if (Maxp != null && Head != null)
            {
                if (GotoTableOffset(Constant.LOCA) != null)
                {
                    loca = new OpenTypeIndexToLocationTable();
                    loca.GlyphCount = maxp.NumGlyphs;
                    loca.IndexToLocFormat = head.IndexToLocFormat;
                    loca.Read(_data);
                }
            }
        }

        public void ReadGlyf()
        {
            // Loca is resolved before seeking to glyf, because building loca seeks elsewhere.
            if (Loca != null)
            {
                if (GotoTableOffset(Constant.GLYF) != null)
                {
                    var record = TableRecords.FirstOrDefault(x => x.Tag == Constant.GLYF);
                    glyfTable = new OpenTypeGlyphTable(Loca, record, _data);
                }
            }
        }

        public override C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize)
        {
            // GlyfTable must be non-null, which needs loca and glyf tables. The head field is
            // already loaded, since reading Loca went through Head.
            var glyph = GlyfTable.GetGlyph(glyphIndex);
            if (glyph != null)
            {
                return PathHelper.ContoursToPathData(glyph.Contours, fontsize, head.UnitsPerEm, C1FillRule.Nonzero);
            }
            return new C1PathGeometry();
        }

        /// <summary>
        /// Rebuilds glyfTable on each call and converts every glyph at a fixed size of 50. Loca
        /// holds one more offset than there are glyphs, so the loop stops one short. Glyphs that
        /// come back null are skipped, so list positions need not match glyph indices.
        /// </summary>
        internal List<C1PathGeometry> ReadAllGlyf()
        {
            List<C1PathGeometry> pgs = new List<C1PathGeometry>();
            if (Loca != null && Head != null)
            {
                if (GotoTableOffset(Constant.GLYF) != null)
                {
                    var record = TableRecords.FirstOrDefault(x => x.Tag == Constant.GLYF);
                    glyfTable = new OpenTypeGlyphTable(loca, record, _data);

                    for (int i = 0; i < loca.Offsets.Length - 1; i++)
                    {
                        var glyph = glyfTable.GetGlyph((ushort)i);
                        if (glyph != null)
                        {
                            var p = PathHelper.ContoursToPathData(glyph.Contours, 50, head.UnitsPerEm, C1FillRule.Nonzero);
                            pgs.Add(p);
                        }
                    }
                }
            }
            return pgs;
        }
        internal override double GetAdvancedWidth(ushort glyphIndex)
        {
            // A font size of 1 is passed, so the result depends only on the hmtx advance and
            // UnitsPerEm.
            return PathHelper.FUnitsToPixels(Hmtx.GetAdvanceWidth(glyphIndex), 1, Head.UnitsPerEm);
        }
    }

    internal class CFFTypeSourceParser : FontSourceParser
    {
        CFFTable cffTable;

        void ReadCFF()
        {

        }

        /// <summary>
        /// The given bytes are the CFF table alone, so the whole table is parsed eagerly from the
        /// reader's start.
        /// </summary>
        public CFFTypeSourceParser(byte[] data) : base(data)
        {
            // CompactFontFormat
            cffTable = new CFFTable();
            cffTable.Parser(_reader);
        }

        public ushort GetGlyphId(string name)
        {
            return cffTable.GetGlyphId(name);
        }
        public string GetGlyphName(ushort cid)
        {
            return cffTable.GetGlyphName(cid);

        }

        public override C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize)
        {
            // Outlines come from the top DICT's CharString index through this parser's reader;
            // GlyphOutlines has already attached its 1000× transform to the geometry.
            return cffTable.Top.CharStringIndex.GetGlyphOutlines(_reader, glyphIndex).Data;
        }

        public bool UsesCIDFontOperators
        {
            get
            {
                return cffTable.UsesCIDFontOperators;
            }
        }

        internal override double GetAdvancedWidth(ushort glyphIndex)
        {
            // The CFF width is divided by 1000, the scale applied to CFF outlines in
            // GlyphOutlines.
            return (cffTable.GetAdvancedWidth(glyphIndex)) / 1000d;
        }
    }
}
