/*
 * Turns font data into glyph outlines and advance widths through one abstract base, with an
 * OpenType parser and a CFF parser. The OpenType parser reads the offset table and table records
 * up front. It then loads each table on first use by moving the shared reader to that table's
 * offset. A table that needs values from another table loads that table first and only then seeks
 * to its own data, because all tables share one reader position. CFF outlines come from a separate
 * parser built over a copy of the CFF table bytes.
 */
using System.Collections.Generic;
using C1.Font.Shape;
using C1.Font.OpenType;
using System.Linq;
namespace C1.Font {
	internal abstract class FontSourceParser {
		/// <summary>
		/// Single reader over the whole font data; each table read moves its Offset.
		/// </summary>
		protected FontSourceReader _reader;
		internal abstract C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize);
		internal abstract double GetAdvancedWidth(ushort glyphIndex);

		private FontSourceParser() {
		}

		public FontSourceParser(byte[] data) {
			_reader = new FontSourceReader(data);
		}
	}

	internal class OpenTypeSourceParser : FontSourceParser {
		#region Table
		TableRecord[] TableRecords;
		CFFTypeSourceParser cffTypeSourceParser = null;
		HeadTable head = null;
		CMapTable cmap = null;
		HheaTable hhea = null;
		MaxpTable maxp = null;
		HmtxTable hmtx = null;
		NameTable name = null;
		PostTable post = null;
		GlyfTable glyfTable = null;
		LocaTable loca = null;
		#endregion Table

		#region Table properties
		private OffsetTable OffsetTable { get; set; }

		public bool HasCFFData { get; private set; }

		/// <summary>
		/// Returns null when the offset table reports no CFF data; otherwise builds the CFF parser
		/// once and reuses it.
		/// </summary>
		internal CFFTypeSourceParser CFFTypeSourceParser {
			get {
				if (HasCFFData) {
					if (cffTypeSourceParser == null)
						ReadCFF();
				} else {
					return null;
				}
				return cffTypeSourceParser;
			}
		}
		private void ReadCFF() {
			TableRecord tr = GotoTableOffset(Constant.CFF);
			if (tr != null) { // must have
				// Copies the table body so that the CFF parser's own reader starts at position
				// zero of the table.
				byte[] body = _reader.GetByteArray((int)tr.Length);
				cffTypeSourceParser = new CFFTypeSourceParser(body);
			}
		}
		/// <summary>
		/// Each table getter loads lazily; when the table is missing the field stays null, so every
		/// access searches again and returns null.
		/// </summary>
		internal HeadTable Head {
			get {
				if (head == null)
					ReadHead();
				return head;
			}
		}
		internal CMapTable Cmap {
			get {
				if (cmap == null)
					ReadCMap();
				return cmap;
			}
		}
		internal HheaTable Hhea {
			get {
				if (hhea == null)
					ReadHhea();
				return hhea;
			}
		}
		internal MaxpTable Maxp {
			get {
				if (maxp == null)
					ReadMaxp();
				return maxp;
			}
		}
		internal HmtxTable Hmtx {
			get {
				if (hmtx == null)
					ReadHmtx();
				return hmtx;
			}
		}
		internal NameTable Name {
			get {
				if (name == null)
					ReadName();
				return name;
			}
		}
		internal PostTable Post {
			get {
				if (post == null)
					ReadPost();
				return post;
			}
		}

		internal GlyfTable GlyfTable {
			get {
				if (glyfTable == null)
					ReadGlyf();
				return glyfTable;
			}
		}

		internal LocaTable Loca {
			get {
				if (loca == null)
					ReadLoca();
				return loca;
			}
		}
		#endregion Table properties

		public OpenTypeSourceParser(byte[] data)
			: base(data) {
			OffsetTable = new OffsetTable();
			OffsetTable.Parser(_reader);

			HasCFFData = OffsetTable.HasCFFData;
			TableRecords = new TableRecord[OffsetTable.NumTables];
			for (int i = 0; i < OffsetTable.NumTables; i++) {
				TableRecords[i] = new TableRecord();
				TableRecords[i].Parser(_reader);
			}
		}

		/// <summary>
		///  goto the data position base on the offset
		/// </summary>
		/// <param name="tableTag"></param>
		/// <returns>the table record when a table is found,
		/// null when no table is found.</returns>
		private TableRecord GotoTableOffset(string tableTag) {
			var tr = TableRecords.FirstOrDefault(x => x.TableName == tableTag);
			if (tr != null) {
				_reader.Offset = tr.Offset;
				return tr;
			}
			return null;
		}

		public void ReadHead() {
			if (GotoTableOffset(Constant.HEAD) != null) {
				head = new HeadTable();
				head.Parser(_reader);
			}
		}

		public void ReadCMap() {
			if (GotoTableOffset(Constant.CMAP) != null) {
				var tr = TableRecords.FirstOrDefault(x => x.TableName == Constant.CMAP);
				cmap = new CMapTable(tr);
				cmap.Parser(_reader);
			}
		}

		public void ReadHhea() {
			if (GotoTableOffset(Constant.HHEA) != null) {
				hhea = new HheaTable();
				hhea.Parser(_reader);
			}
		}

		public void ReadMaxp() {
			if (GotoTableOffset(Constant.MAXP) != null) {
				maxp = new MaxpTable();
				maxp.Parser(_reader);
			}
		}

		public void ReadHmtx() {
			// The && order matters: loading Hhea or Maxp moves the reader, so the seek to hmtx
			// must come after them or hmtx would be parsed from the wrong place.
			if (this.Hhea != null && this.Maxp != null
				&& GotoTableOffset(Constant.HMTX) != null) {
				hmtx = new HmtxTable();
				// The hmtx layout depends on the hhea metric count and the maxp glyph count, so
				// both are set before parsing.
				hmtx.NumberOfHMetrics = hhea.NumberOfHMetrics;
				hmtx.NumGlyphs = maxp.NumGlyphs;
				hmtx.Parser(_reader);
			}
		}

		public void ReadName() {
			if (GotoTableOffset(Constant.NAME) != null) {
				name = NameTable.CreateInstance(_reader);
				if (name != null) {
					name.Parser(_reader);
				}
			}
		}

		public void ReadPost() {
			if (GotoTableOffset(Constant.POST) != null) {
				post = PostTable.CreateInstance(_reader);
				if (post != null) {
					post.Parser(_reader);
				}
			}
		}

		public void ReadLoca() {
			if (this.Maxp != null && this.Head != null
				&& GotoTableOffset(Constant.LOCA) != null) {
				loca = new LocaTable();
				loca.NumGlyphs = maxp.NumGlyphs;
				// IndexToLocFormat from head decides the size of each loca entry, so head must be
				// loaded first.
				loca.IndexToLocFormat = head.IndexToLocFormat;
				loca.Parser(_reader);
			}
		}

		public void ReadGlyf() {
			if (this.Loca != null && GotoTableOffset(Constant.GLYF) != null) {
				var tr = TableRecords.FirstOrDefault(x => x.TableName == Constant.GLYF);
				glyfTable = new GlyfTable(Loca, tr, _reader);
			}
		}

		internal override C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize) {
			var gl = GlyfTable.GetGlyf(glyphIndex); ;
			if (gl != null)
				return gl.GetGlyphOutlines(fontsize, head.UnitsPerEm, C1FillRule.Nonzero);

			// A glyph that GetGlyf returns as null yields an empty geometry rather than null.
			return new C1PathGeometry();

		}
		/// <summary>
		/// Rebuilds the glyf table and renders every glyph at size 50; loca has one more offset
		/// than there are glyphs, hence Length - 1. Null glyphs are skipped, so list positions need
		/// not match glyph indices.
		/// </summary>
		internal List<C1PathGeometry> ReadAllGlyf() {
			List<C1PathGeometry> list = new List<C1PathGeometry>();
			if (this.Loca != null && this.Head != null && GotoTableOffset(Constant.GLYF) != null) {
				var tr = TableRecords.FirstOrDefault(x => x.TableName == Constant.GLYF);
				glyfTable = new GlyfTable(loca, tr, _reader);
				for (int i = 0; i < loca.Offsets.Length - 1; i++) {
					var gl = glyfTable.GetGlyf((ushort)i);
					if (gl != null) {
						var data = gl.GetGlyphOutlines(50, head.UnitsPerEm, C1FillRule.Nonzero);
						list.Add(data);
					}
				}
			}
			return list;
		}

		internal override double GetAdvancedWidth(ushort glyphIndex) {
			// Converts the advance width from font units using size 1 and the font's units per em.
			return PathHelper.FUnitsToPixels(Hmtx.GetAdvanceWidth(glyphIndex), 1, Head.UnitsPerEm);
		}
	}

	internal class CFFTypeSourceParser : FontSourceParser {
		CFFTable cffTable = null;

		private void ReadCFF() {
		}
		public CFFTypeSourceParser(byte[] data) : base(data) {
			cffTable = new CFFTable();
			cffTable.Parser(_reader);
		}

		public ushort GetGlyphId(string name) {
			return cffTable.GetGlyphId(name);
		}

		public string GetGlyphName(ushort cid) {
			return cffTable.GetGlyphName(cid);
		}
		internal override C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize) {
			// Outlines come from the top dict's charstring index, read through this parser's
			// reader over the CFF bytes.
			return cffTable.Top.CharStringIndex.GetGlyphOutlines(_reader, glyphIndex).Data;
		}

		public bool UsesCIDFontOperators {
			get {
				return cffTable.UsesCIDFontOperators;
			}
		}
		internal override double GetAdvancedWidth(ushort glyphIndex) {
			// Divides in double by 1000, so an advance of 500 gives 0.5.
			return cffTable.GetAdvancedWidth(glyphIndex) / 1000.0;
		}
	}
}
