using System;
using System.Collections;
using C1.Util.Localization;
#if WINFX
using System.Windows.Media;
#else
using System.Drawing;
#endif

namespace C1.ZenraFen
{
	#region Column Collection
	internal class ColumnCollection : ICollection
	{
		Sheet owner;							// owner sheet.
		System.Collections.ArrayList columns;	// the list of columns.
		int outlineLevel;						// outline level.

		// ** ctor.
		internal ColumnCollection(Sheet sheet)
		{
			owner = sheet;
			columns = new System.Collections.ArrayList();
		}

		// ** ICollection
		int ICollection.Count { get { return columns.Count; } }
		bool ICollection.IsSynchronized { get { return columns.IsSynchronized; } }
		object ICollection.SyncRoot { get { return columns.SyncRoot; } }
		void ICollection.CopyTo(Array array, int index) { columns.CopyTo(array,index); }
		IEnumerator IEnumerable.GetEnumerator() { return columns.GetEnumerator(); }

		// ** object model.

		// forward.
		public int Count { get { return ColumnCount; } }
		public int ColumnCount
		{
			get { return columns.Count; }
		}
		public Workbook Workbook
		{
			get
			{
				return owner.Workbook;
			}
		}
		public Sheet Sheet
		{
			get
			{
				return owner;
			}
		}

		// collection.
		public void	ClearCells()
		{
			foreach (Row row in owner.Rows)
				row.Cells = null;
			columns.Clear();
			outlineLevel = 0;
		}
		public Column Add()
		{
			return Insert(ColumnCount);	// will take care of gaps.
		}
		public Column Add(Column column)
		{
			return Insert(ColumnCount, column);	// will take care of gaps.
		}
		public Column Insert(int index)
		{
			return Insert(index, new Column());	// will take care of gaps.
		}
		public bool Contains(Column column)
		{
			return columns.Contains(column);
		}
		public int IndexOf(Column column)
		{
			return columns.IndexOf(column);
		}
		public Column RemoveAt(int index)
		{
			if (index < 0 || index >= ColumnCount)
				columns.RemoveAt(index);	// this will generate an exception.
			return Remove(this[index]);
		}
		public Column Insert(int index, Column column)
		{
			// Column index cannot exceed 255
			if (ColumnCount >= 256)
				throw new ArgumentException(Localizer.eok("Maximum number of columns exceeded (256)."));

			// check that this column is not in use.
			if (columns.Contains(column))
				throw new ArgumentException(Localizer.eok("Column is already a member of this sheet."));

			// check that this column does not belong to another sheet.
			if (column.OwnerSheet != null && column.OwnerSheet.Columns.Contains(column))
				throw new ArgumentException(Localizer.eok("Column belongs to another sheet."));

			// preserve cells.
        	System.Collections.ArrayList xlscells;
			foreach (Row xlsrow in owner.Rows)
			{
               xlscells = xlsrow.Cells;
               // must check for null
				if (xlscells != null && index < xlscells.Count)
					xlscells.Insert(index,null);
            }

			// add it in its proper place.
			column.OwnerSheet = owner;
			columns.Insert(index, column);

			// done.
			return column;
		}
		public Column Remove(Column column)
		{
			int xlscol = IndexOf(column);

			// preserve cells
        	System.Collections.ArrayList xlscells;
			foreach (Row xlsrow in owner.Rows)
			{
               xlscells = xlsrow.Cells;
               // must check for null
				if (xlscells != null && xlscol < xlscells.Count)
					xlscells.RemoveAt(xlscol);
            }

			// remove it.
			columns.Remove(column);

			// done.
			return column;
		}

		public Column this[int index]	// default property. (notice that we return the ref to 
		{								// existing column. indexer is autogrowing).
			get
			{
				while (ColumnCount <= index)	// autogrow.
					Add();
				return (Column)columns[index];
			}
		}

		// implementation.
		public int OutlineLevel
		{
			get { return outlineLevel; }
			set { outlineLevel = Math.Max(0, value); }
		}
		internal ColumnCollection Copy(Sheet sheet)
		{
			ColumnCollection col = new ColumnCollection(sheet);
			col.OutlineLevel = OutlineLevel;
			for (int i=0; i < ColumnCount; i++)
			{
				Column nc = (Column)this[i].Clone();
				nc.OwnerSheet = sheet;
				col.columns.Add(nc);
			}
			return col;
		}
		internal void ReadColumnInfo(BiffReader reader)
		{
			int fc = reader.ReadUInt16();
			int lc = reader.ReadUInt16();
			int cwidth = reader.ReadUInt16();
			int xf = reader.ReadWord();
			int grbit = reader.ReadUInt16();		// Column option flags

			if (lc > 255)
				return;

			// skip the record that covers all remaining columns with default settings.
			if (lc == 255 && fc < 100 && grbit == 0 && xf == 15)
				return;

			// Cell format.
            SellaRex xfentry = (owner.Workbook.bct[xf] as SellaRex);	// must be loaded in book by now.

			// set columns Width from fc to lc.
			for (int i=fc; i <= lc; i++)
			{
				Column xlscol = owner.Columns[i];
				xlscol.WidthUnits = cwidth;					// Width ( in 1/256th of characters 0-padded, based on 0 width char).
				xlscol.IsHidden = ((grbit &1) != 0);		// Column flags: bit 0 = hidden.
                xlscol.Format = xfentry;					// Cell format.
			}
		}
		internal void WriteColumns(RecordWriter writer)
		{
			for (int i=0; i < ColumnCount; i++)
			{
				Column nc = this[i];
				// Width returns -1 if no custom width was set
				if (nc.Width >= 0 || !nc.Visible || nc.Format != null)
				{
					int w = ((nc.WidthUnits < 0) ? owner.DefaultColumnWidthRaw : nc.WidthUnits);
					if (w > 65535)
						w = 65535;
					int opts = 0;
					if (nc.IsHidden) opts |= 0x0001;
					if (nc.WidthUnits >= 0) opts |= 0x0002;	// custom column

					writer.R6( RecordType.COLINFO );
					writer.RC((ushort)i);					// (in) first column
					writer.RC((ushort)i);					// (in) last column
					writer.RC((ushort)w);					// (in) Width ( in 1/256th of characters 0-padded, based on 0 width char).
					writer.RC((ushort)nc.OutlineLevel);		// (in) Index to XF record for default column formatting
					writer.RC((ushort)(opts));				// (in) Column flags: bit 0 = hidden, bit 1 = custom width.
					writer.RC(0);							// (in) Not used.

					writer.R7();
				}
			}
		}
	}
	#endregion

	#region Row Info
    /// <summary>
    /// Represents a cell row: extended properties plus list of cached cells.
    /// </summary>
	internal class Row
	{
		internal Sheet OwnerSheet = null;		// owner sheet.
		internal int RowHeightRaw = -1;			// row height (-1 for default).
		internal bool IsHidden = false;			// hidden row.
		internal bool IsCollapsed = false;		// collapsed row.
		internal int Spare = 0;
        internal System.Collections.ArrayList Cells;	// the cached cells (for faster retrieval) - reset if columns are added/ removed manually.
        internal SellaRex FormatRef;			// row format.

		public Row()	// ctor.
		{
		}

		//** object model.
		public bool Visible
		{
			get { return !IsHidden; }
			set { IsHidden = !value; }
		}
		public bool Collapsed
		{
			get { return IsCollapsed; }
			set { IsCollapsed = value; }
		}
		public int Height
		{
			get
			{
				return (RowHeightRaw < 0 ? -1 : RowHeightRaw);
			}
			set
			{
				RowHeightRaw = (value < 0 ? -1 : value);
			}
		}
		public SellaRex Format	// xf
		{
			get
			{
				return FormatRef;
			}
			set
			{
				FormatRef = value;
			}
		}

		// internals.
		public Sheet Sheet
		{
			get
			{
				return OwnerSheet;
			}
		}
		public Workbook Workbook
		{
			get
			{
				if (OwnerSheet == null)
					return null;
				return OwnerSheet.Workbook;
			}
		}
		internal Row Clone()
		{
			// copy values.
			Row nr = (Row)this.MemberwiseClone();
			nr.OwnerSheet = null;	// set by the new owner.

			// clone cached cells.
			if (Cells != null)
			{
				nr.Cells = new System.Collections.ArrayList();
				foreach (Cell cel in Cells)
				{
					if ( cel == null )
						nr.Cells.Add(null);
					else
					{
						Cell cn = cel.SA();
						nr.Cells.Add(cn);
					}
				}
			}
			return nr;
		}
	}
	#endregion

	#region Column Info
	internal class Column
	{
		internal Sheet OwnerSheet = null;	// owner sheet.
		internal int WidthUnits = -1;		// Width ( in 1/256th of characters 0-padded, based on 0 width char).
		internal bool IsHidden = false;		// hidden column.
		internal bool IsCollapsed = false;	// collapsed column.
		internal int OutlineLevel = 0;		// index into xf.
		internal SellaRex	FormatRef;		// column format.

		public Column()	// ctor.
		{
		}

		// ** object model.
		public bool Visible
		{
			get { return !IsHidden; }
			set { IsHidden = !value; }
		}
		public bool Collapsed
		{
			get { return IsCollapsed; }
			set { IsCollapsed = value; }
		}
		public int Width
		{
			get
			{
				return (WidthUnits >= 0 && Workbook != null ? 
					(int)Math.Round((float)WidthUnits * (float)Workbook.iuz/(float)256) :
					-1);
			}
			set
			{
				WidthUnits = (value < 0 || Workbook == null ?  -1 :
					(int) Math.Round((float)value * (float)256/(float)Workbook.iuz));
			}
		}
		public SellaRex Format	// xf
		{
			get
			{
				return FormatRef;
			}
			set
			{
				FormatRef = value;
			}
		}

		// ** internals.
		public Sheet Sheet
		{
			get
			{
				return OwnerSheet;
			}
		}
		public Workbook Workbook
		{
			get
			{
				if (OwnerSheet == null)
					return null;
				return OwnerSheet.Workbook;
			}
		}
		internal Column Clone()
		{
			Column ret = (Column)this.MemberwiseClone();
			ret.OwnerSheet = null;	// set by the new owner.
			return ret;
		}
	}
	#endregion

	#region Sheet collection
	/// <summary>
	/// Represents the collection of sheets in a workbook.
	/// </summary>
	internal class SheetCollection : ICollection
	{
		Workbook book;							// owner book.
		System.Collections.ArrayList sheets;	// the list of sheets.
		int activeSheet;						// the current selected sheet.

		// ** ctor.
		internal SheetCollection(Workbook book)
		{
			this.book = book;
			sheets = new System.Collections.ArrayList();
			activeSheet = 0;
		}

		// ** ICollection
		int ICollection.Count { get { return sheets.Count; } }
		bool ICollection.IsSynchronized { get { return sheets.IsSynchronized; } }
		object ICollection.SyncRoot { get { return sheets.SyncRoot; } }
		void ICollection.CopyTo(Array array, int index) { sheets.CopyTo(array,index); }
		IEnumerator IEnumerable.GetEnumerator() { return sheets.GetEnumerator(); }

		// ** object model.

		// forwards.
		public Workbook Workbook
		{
			get { return book; }
		}
		public int SheetCount
		{
			get { return sheets.Count; }
		}

		// collection.
		public Sheet Add()
		{
			return Insert(SheetCount);	// end.
		}
		public Sheet Add(Sheet sheet)
		{
			return Insert(SheetCount, sheet);	// end.
		}
		public Sheet Insert(int index)
		{
			return Insert(index, new Sheet(Workbook));	// new at pos.
		}
		public bool Contains(Sheet sheet)
		{
			return sheets.Contains(sheet);
		}
		public bool Contains(string name)
		{
			return (IndexOf(name) > (-1));
		}
		public int IndexOf(Sheet sheet)
		{
			return sheets.IndexOf(sheet);
		}
		public void Remove(Sheet sheet)
		{
			sheets.Remove(sheet);
			FixIndex();	// fix index.
		}
		public void RemoveAt(int index)
		{
			sheets.RemoveAt(index);
			FixIndex();	// fix index.
		}
		public void Clear()
		{
			sheets.Clear();
			FixIndex();	// fix index.
		}
		public Sheet Add(string name)
		{
			Sheet bs = new Sheet(book);
			bs.Name = name;
			return Add(bs);	// insert at end.
		}
		public void Remove(string name)
		{
			int pos = IndexOf(name);
			if (pos < 0)
			{
				string m = Localizer.eok("Sheet '{0}' not found.");
				throw new IndexOutOfRangeException(string.Format(m, name));
			}
			RemoveAt(pos);
			FixIndex();	// fix index.
		}
		public Sheet Insert(int index, Sheet sheet)
		{
			if (sheet.Workbook != null && sheet.Workbook != Workbook &&
				sheet.Workbook.iuw.Contains(sheet))
			{
				string m = "Sheet belongs to another book.";
				throw new ArgumentException(Localizer.eok(m));
			}
			if (Contains(sheet))
			{
				string m = "Sheet is already a member of this book.";
				throw new ArgumentException(Localizer.eok(m));
			}
			if (Contains(sheet.Name))
			{
				string m = "Sheet names must be unique.";
				throw new ArgumentException(Localizer.eok(m));
			}

			// set it.
			sheet.workbook = Workbook;

			// insert it.
			sheets.Insert(index, sheet);

			// fix index.
			FixIndex();

			// return it.
			return sheet;
		}
		public int IndexOf(string name)
		{
			foreach (Sheet bs in sheets)
			{
				if (string.Compare(bs.Name, name, true) == 0)
					return sheets.IndexOf(bs);
			}
			return -1;
		}

		// selection.
		public int ActiveSheetIndex
		{
			get { return activeSheet; }
			set
			{
				activeSheet = value;
				FixIndex();	// fix.
			}
		}
		private void FixIndex()
		{
			if (activeSheet < 0 || activeSheet > SheetCount - 1)
				activeSheet = 0;
		}

		// ** indexers.
		public Sheet this[int index]	// default property.
		{
			get { return (Sheet)sheets[index]; }
		}
		public Sheet this[string name]
		{
			get
			{
				int pos = IndexOf(name);
				if (pos < 0)
				{
					string m = Localizer.eok("Sheet '{0}' not found.");
					throw new IndexOutOfRangeException(string.Format(m, name));
				}
				return (Sheet)sheets[pos];
			}
		}
	}
	#endregion

	#region Sheet
	/// <summary>
	/// Represents a worksheet (a sheet) in the workbook. A worksheet (a sheet) is
	/// a collection of cells.
	/// </summary>
	internal class Sheet
	{
		internal const int RowHeightUnit = 293;

		internal Workbook workbook;						// owner.
		internal RowCollection RowData;					// rows.
		internal ColumnCollection ColumnData;			// columns.
        internal MergedCellCollection MergedData;       // merged ranges.

		// print settings
		internal PageSettings2 PrintSettings;

        // for sheet restoration (random access, or read seq).
		internal uint StreamOffset;
		internal byte VisibleFlag, SheetType;
        internal string SheetName;

		// flags.
		internal ushort FirstVisibleRow;
		internal bool IsProtected = false;
		internal bool GridlinesHidden;
		internal RecordList Notes;				// records kept as they are.
		internal ShapeCollection OutlineData;
		internal short TabColorIndex;

		internal ushort DefaultRowHeightRaw = 255;
		internal ushort DefaultColumnWidthRaw = 2344;

		private static char[] InvalidNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };
		internal static SheetOptions DefaultOptions = SheetOptions.ShowGridlines | SheetOptions.ShowHeaders |
			SheetOptions.ShowZeros | SheetOptions.UseTabColor | SheetOptions.Frozen;

		internal enum SheetOptions : short
		{
			ShowFormulas = 1,
			ShowGridlines = 2,
			ShowHeaders = 4,
			ShowOutlineSymbols = 8,
			ShowZeros = 16,
			UseTabColor = 32,
			ShowPageBreaks = 64,
			Frozen = 128,
			OutlineVisible = 256,
			Active = 512,
			Selected = 1024,
			ShowComments = 2048,
		}

        /// <summary>
        /// Initializes a new instance of the XLSheet class.
        /// </summary>
        /// <param name="book"></param>
		internal Sheet(Workbook book)	// ctor
		{
			// check.
			if (book == null)
			{
				string m = "Invalid parameter in XLSheet ctor ('book' must be non-null).";
				throw new ArgumentException(Localizer.eok(m));
			}

			// set.
			workbook = book;

			// create.
			RowData = new RowCollection(this);
			ColumnData = new ColumnCollection(this);

			// init.
			SheetName = GetDefaultName(book);	// unique name.

            // create merge collection
            MergedData = new MergedCellCollection(this);

            OutlineData = new ShapeCollection(this);
		}

        /// <summary>
        /// Initializes a sheet from its entry in the workbook stream.
        /// </summary>
        /// <param name="book">The book that contains the sheet</param>
        /// <param name="br">The reader positioned on the sheet entry</param>
		internal Sheet(Workbook book, BiffReader br)
		{
			// check.
			if (book == null)
			{
				string m = Localizer.eok("Invalid parameter in XLSheet ctor ('book' must be non-null).");
				throw new ArgumentException(m);
			}

			// set.
			workbook = book;

			// create.
			RowData = new RowCollection(this);
			ColumnData = new ColumnCollection(this);

			// defaults / not loaded yet.
			StreamOffset = br.ReadUInt32();
			VisibleFlag = br.ReadByte();
			SheetType = br.ReadByte();
			SheetName = br.ReadUnicodeString(true);	// parse the name.

            // create merge collection
            MergedData = new MergedCellCollection(this);

            OutlineData = new ShapeCollection(this); 
		}

		// ** object model.

		// forwards.
		public Workbook Workbook
		{
			get { return workbook; }
		}
		public string Name
		{
			get { return SheetName; }
			set
			{
				if (SheetName == value)
					return;	// do nothing.
				if (value == null || value.Length == 0 || value.Length > 31 ||
					value.IndexOfAny(InvalidNameChars) > (-1))
					throw new ArgumentException(Localizer.eok("Invalid sheet name."));
				if (workbook != null && workbook.iuw.Contains(value) &&
					workbook.iuw[value] != this)
					throw new ArgumentException(Localizer.eok("This sheet name is already in use."));
				SheetName = value;
			}
		}
		public RowCollection Rows
		{
			get { return RowData; }
		}
		public ColumnCollection Columns
		{
			get { return ColumnData; }
		}
        public MergedCellCollection MergedCells
        {
            get { return MergedData; }
        }
		public int DefaultRowHeight
		{
			get { return DefaultRowHeightRaw; }
			set
			{
				if (value < 0) value = 0;
				if (value > 65535) value = 65535;
				DefaultRowHeightRaw = (ushort)value;
			}
		}
		public int DefaultColumnWidth
		{
			get
			{
				return (int)Math.Round((float)DefaultColumnWidthRaw * (float)Workbook.iuz/(float)293);
			}
			set
			{
				value = (int)Math.Round((float)value * (float)293/(float)Workbook.iuz);
				if (value < 0) value = 0;
				if (value > 65535) value = 65535;
				DefaultColumnWidthRaw = (ushort)value;
			}
		}

        // indexers.
        /// <summary>
        /// Cell at the specified position.
        /// </summary>	
        public Cell this[int rowIndex, int columnIndex]
        {
            get
            {
                while (RowData.Count <= rowIndex) // autoincrease.
                    RowData.AddNewRow();
                while (ColumnData.ColumnCount <= columnIndex) // autoincrease.
                    ColumnData.Add();
                // cells cache.
                Row row = RowData[rowIndex];
                if ( row.Cells == null )
                    row.Cells = new System.Collections.ArrayList(ColumnData.ColumnCount);
                System.Collections.ArrayList cels = row.Cells;
                while (cels.Count <= columnIndex)
                    cels.Add(null);
                // fresh?
                if (cels[columnIndex] == null)
                    cels[columnIndex] = new Cell();
                return (Cell)cels[columnIndex];
            }
        }

        /// <summary>
        /// Cell at the specified position only if it exists
        /// </summary>	
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public Cell FindCell(int rowIndex, int columnIndex)
        {
            // don't grow if doesn't exist
            if (rowIndex >= RowData.Count || columnIndex >= ColumnData.ColumnCount)
                return null;

            // the cell references cache
            Row row = RowData[rowIndex];
            if (row == null || row.Cells == null || columnIndex >= row.Cells.Count)
                return null;
            else
                return (Cell)row.Cells[columnIndex];
        }

		// flags.
		public bool Protected
		{
			get { return IsProtected; }
			set { IsProtected = value; }
		}

        public bool Visible
        {
            get { return (VisibleFlag == 0); }
            set { VisibleFlag = (value ? (byte)0 : (byte)1); }
        }
		public bool ShowGridlines
		{
			get { return !GridlinesHidden; }
			set { GridlinesHidden = !value; }
		}

        public System.Drawing.Color TabColor
        {
            get
            {
                if ( TabColorIndex != 0 )
                    return SellaRex.ColorFromIndex(this.TabColorIndex);
                return System.Drawing.Color.Transparent;
            }
            set
            {
                TabColorIndex = ( value.A != 255 ) ? (short)0 : SellaRex.ColorToIndex(value);
            }
        }

		#region ** Print Settings
		// object model.
		public PageSettings2 PrintOptions
        {
            get
            {
                if (PrintSettings == null)
                    PrintSettings = new PageSettings2();
                return PrintSettings;
            }
            set
            {
                PrintSettings = value;
            }
        }
		#endregion

		#region ** Outline
		public ShapeCollection Outline
		{
			get
			{
				return OutlineData;
			}
		}
		#endregion

		#region ** implementation.
		public Sheet Clone()
		{
			Sheet ret = (Sheet) this.MemberwiseClone();

			// clone.
			ret.RowData = Rows.Copy(ret);
			ret.ColumnData = Columns.Copy(ret);
            ret.MergedData = MergedCells.SW(ret);

			// clone print settings
			if (PrintOptions != null)
				ret.PrintSettings = PrintOptions.Copy();

			// clone kept records
			if (Notes != null)
				ret.Notes = (RecordList) Notes.Clone();

			return ret;
		}
		internal static string GetDefaultName(Workbook book)
		{
			int no = book.iuw.SheetCount;
			while (true)
			{
				string ne = string.Format("Sheet{0}", no+1);
				if (!book.iuw.Contains(ne))
					return ne;
				no++;	// get the next one.
			}
		}
		internal bool IsWorksheet
		{
			get { return (SheetType == 0); }
		}
		internal void Load(System.IO.Stream stream)
		{
			bool frozen = false;	// panes are frozen.
            Notes = null;

			// set reader.
			stream.Position = StreamOffset;
			BiffReader reader = new BiffReader(stream);

			// read bof.
			reader.ReadRecordHeader();
			if (reader.RecordType != RecordType.BOF)
				throw new ApplicationException(Localizer.eok("Invalid file format."));
			BofRecord bofsheet = new BofRecord(reader);
			if (bofsheet.iuv == false || bofsheet.iuu != BofType.WORKSHEET)
				throw new ApplicationException(Localizer.eok("Invalid file format."));

			// loop til eof.
			while (true)
			{
				// read record.
				reader.ReadRecordHeader();

				// watch out for end.
				if (reader.RecordType == RecordType.EOF)
					break;

				switch (reader.RecordType)
				{
					// cells.
					case RecordType.FORMULA:
					case RecordType.MULRK:
					case RecordType.MULBLANK:
					case RecordType.LABELSST:
					case RecordType.BLANK:
					case RecordType.NUMBER:
					case RecordType.LABEL:
					case RecordType.BOOLERR:
					case RecordType.RK:
					{
						Cell.SB(this, reader);
						break;
					}

					// print settings.
					case RecordType.HEADER:
					case RecordType.FOOTER:
					case RecordType.LEFTMARGIN:
					case RecordType.RIGHTMARGIN:
					case RecordType.TOPMARGIN:
					case RecordType.BOTTOMMARGIN:
					case RecordType.PRINTHEADERS:
					case RecordType.PRINTGRIDLINES:
					case RecordType.WSBOOL:
					case RecordType.HCENTER:
					case RecordType.VCENTER:
					case RecordType.SETUP:
					{
						PrintOptions.ReadRecord(reader);
						break;
					}

					// autofilter.
					case RecordType.FILTERMODE:
					case RecordType.AUTOFILTERINFO:
					case RecordType.AUTOFILTER:
					{
						if (Notes == null) Notes = new RecordList();
						Notes.ReadRecords(reader);
						break;
					}

					// cell comments and conditional formats.
					case RecordType.NOTE:
					case RecordType.CONDFMT:
					case RecordType.CF:
					case RecordType.TXO:
					case RecordType.HLINKTOOLTIP:
					{
						if (Notes == null) Notes = new RecordList();
						Notes.ReadRecords(reader);
						break;
					}

					// drawing objects and other sheet records.
					case RecordType.OBJ:
					case RecordType.IMDATA:
					case RecordType.SXSTRING:
					case RecordType.PARAMQRY:
					case RecordType.MSODRAWINGGROUP:
					case RecordType.MSODRAWING:
					case RecordType.MSODRAWINGSELECTION:
					case RecordType.QSI:
					case RecordType.QSISXTAG:
					case RecordType.DBQUERYEXT:
					case RecordType.EXTSTRING:
					case RecordType.TXTQUERY:
					case RecordType.QSIR:
					case RecordType.QSIF:
					case RecordType.FEATHDR:
					case RecordType.FEATHDR11:
					case RecordType.FEAT11:
					case RecordType.DROPDOWNOBJIDS:
					case RecordType.CONTINUEFRT11:
					{
						if (Notes == null) Notes = new RecordList();
						Notes.ReadRecords(reader);
						break;
					}

					// embedded substream: skip to its end.
					case RecordType.BOF:
					{
						while (reader.RecordType != RecordType.EOF)
							reader.ReadRecordHeader();
						break;
					}

					case RecordType.COLBREAK:
					{
						// column page breaks.
						int num = reader.ReadInt16();
						for (int i=0; i < num; i++)
						{
							int col = reader.ReadInt16()-1;
							reader.ReadInt16();
							reader.ReadInt16();
							if (col > 0)
							{
								while (Columns.ColumnCount <= col)	// verify number of columns.
									Columns.Add();
								Columns[col].Collapsed = true;
							}
						}
						break;
					}
					case RecordType.ROWBREAK:
					{
						// row page breaks.
						int num = reader.ReadInt16();
						for (int i=0; i < num; i++)
						{
							int row = reader.ReadInt16()-1;
							reader.ReadInt16();
							reader.ReadInt16();
							if (row > 0)
							{
								while (Rows.Count <= row)	// verify number of rows.
									Rows.AddNewRow();
								Rows[row].Collapsed = true;
							}
						}
						break;
					}
                    case RecordType.MERGECELLS:
                    {
                        // read each merged area
                        int num = reader.ReadUInt16();
                        for ( int i = 0; i < num; i++ )
                        {
                            CellRange newarea = new CellRange(reader.ReadUInt16(), reader.ReadUInt16(),
                                reader.ReadUInt16(), reader.ReadUInt16());
                            MergedData.ST(newarea);
                        }
                        break;
                    }
					case RecordType.HLINK:
					{
						HyperlinkRecord link = new HyperlinkRecord(reader);
						int firstRow = Math.Max(0, (int)link.RowFrom);
						int lastRow = Math.Min((int)link.RowTo, 65535);
						int firstCol = Math.Max(0, (int)link.ColumnFrom);
						int lastCol = Math.Min((int)link.ColumnTo, 255);
						for (int row = firstRow; row <= lastRow; row++)
						{
							for (int col = firstCol; col <= lastCol; col++)
								this[row, col].ivc = link.Address;
						}
						break;
					}
					case RecordType.DEFAULTROWHEIGHT:
					{
						FirstVisibleRow = reader.ReadUInt16();
						DefaultRowHeightRaw = reader.ReadUInt16();
						break;
					}
					case RecordType.DEFCOLWIDTH:
					{
						DefaultColumnWidthRaw = (ushort)(reader.ReadUInt16() * RowHeightUnit);
						break;
					}
					case RecordType.STANDARDWIDTH:
					{
						DefaultColumnWidthRaw = reader.ReadUInt16();
						break;
					}
					case RecordType.COLINFO:
					{
						Columns.ReadColumnInfo(reader);
						break;
					}
					case RecordType.ROW:
					{
						Rows.ReadRowRecord(reader);
						break;
					}
					case RecordType.PROTECT:
					{
						Protected = (reader.ReadInt16() != 0);
						break;
					}
					case RecordType.WINDOW2_BIFF8:
					{
						// display flags.
						short flags = reader.ReadInt16();
						if ((flags & 0x200) != 0)
							Workbook.iuw.ActiveSheetIndex = Workbook.iuw.IndexOf(this);
						GridlinesHidden = ((flags & 2) == 0);
						frozen = ((flags & 8) != 0);
						reader.ReadInt16();
						reader.ReadInt16();
						TabColorIndex = reader.ReadInt16();
						break;
					}
					case RecordType.PANE:
					{
						// frozen panes.
						if (!frozen)
							break;
						Columns.OutlineLevel = reader.ReadInt16();
						Rows.DefaultRowHeightValue = reader.ReadInt16();
						break;
					}
					// end.
					default:
						break;
				}
			}

            // kept records.
            this.ProcessNotes();
		}

        // processes the records kept in Notes
        internal void ProcessNotes()
        {
            if (Notes != null
                && Notes.Count > 0)
            {
                ObjectCursor cursor = new ObjectCursor(Notes, this);
                cursor.ProcessRecords();
            }
        }

        /// <summary>
        /// Collects the sheet records to be kept in Notes.
        /// </summary>
		internal void CollectNotes()
        {
            if (Notes == null)
				Notes = new RecordList();
            SheetRecordWriter recordWriter = new SheetRecordWriter(Notes, this);
            recordWriter.WriteRecords();
            if (Notes.Count == 0)
                Notes = null;
        }
		internal void WriteBoundSheet(RecordWriter writer)
		{
			// save name and relative position and type.
			writer.R6(RecordType.BOUNDSHEET8);
			writer.RD( StreamOffset );
			writer.R8( VisibleFlag );
			writer.R8( SheetType );
			writer.RG(SheetName);
			writer.R7();
		}
		internal void Save(System.IO.Stream stream)
		{
			// save start of sheet.
			StreamOffset = (uint)stream.Position;

			// set writer.
			RecordWriter writer = new RecordWriter( stream );

			BofRecord bof = new BofRecord( BofType.WORKSHEET );
			bof.RI(writer);

			// print flags.
			if (PrintSettings != null)
			{
				if (PrintOptions.CenterHorizontally)
				{
					writer.R6( RecordType.PRINTHEADERS );
					writer.RA( 1 );
					writer.R7();
				}
				if (PrintOptions.CenterVertically)
				{
					writer.R6( RecordType.PRINTGRIDLINES );
					writer.RA( 1 );
					writer.R7();
				}
			}

			writer.R6( RecordType.DEFAULTROWHEIGHT );
			writer.RC( FirstVisibleRow );
			writer.RC( DefaultRowHeightRaw );
			writer.R7();

			// print settings.
			if (PrintSettings != null)
				PrintOptions.WriteRecords(writer);

			// row page breaks.
			int count = 0;
			for (int i = 0; i < Rows.Count; i++)
			{
				if (Rows[i].Collapsed)
					count++;
			}
			if (count > 0)
			{
				writer.R6( RecordType.ROWBREAK );
				writer.RA( (short)count );
				for (int i = 0; i < Rows.Count; i++)
				{
					if (Rows[i].Collapsed)
					{
						writer.RA( (short)(i + 1) );
						writer.RA( 0 );
						writer.RA( 255 );
					}
				}
				writer.R7();
			}

			// column page breaks.
			count = 0;
			for (int i = 0; i < Columns.ColumnCount; i++)
			{
				if (Columns[i].Collapsed)
					count++;
			}
			if (count > 0)
			{
				writer.R6( RecordType.COLBREAK );
				writer.RA( (short)count );
				for (int i = 0; i < Columns.ColumnCount; i++)
				{
					if (Columns[i].Collapsed)
					{
						writer.RA( (short)(i + 1) );
						writer.RA( 0 );
						writer.RA( -1 );
					}
				}
				writer.R7();
			}

			// protection.
			if (Protected)
			{
				writer.R6( RecordType.PROTECT );
				writer.RA( 1 );
				writer.R7();
				writer.R6( RecordType.OBJPROTECT );
				writer.RA( 1 );
				writer.R7();
				writer.R6( RecordType.SCENPROTECT );
				writer.RA( 1 );
				writer.R7();
			}

			writer.R6( RecordType.DEFCOLWIDTH );
			writer.RC( (ushort)(DefaultColumnWidthRaw/RowHeightUnit) );
			writer.R7();
			writer.R6( RecordType.STANDARDWIDTH );
			writer.RC( DefaultColumnWidthRaw );
			writer.R7();

			// columns save.
			Columns.WriteColumns(writer);

			// collect rows info.
			int mrn = Rows.Count;
			int mcn = Columns.ColumnCount;
			foreach (CellRange bt in MergedData)
			{
				mrn = Math.Max(mrn, bt.LastRow + 1);
				mcn = Math.Max(mcn, bt.LastColumn + 1);
			}

			// save dims.
			writer.R6( RecordType.DIMENSIONS );
			writer.RB( 0 );						// first row. (4bytes)
			writer.RB( mrn );					// last row. (4bytes)
			writer.RA( 0 );						// first column. (2bytes)
			writer.RA( (short)mcn );			// last column. (2bytes)
			writer.RA( 0 );						// reserved.
			writer.R7();

			// save rows.
			Rows.WriteRows(writer);

			// save cells.
			for (int i=0; i < Rows.Count; i++)
			{
				int j=0;
				while (j < Columns.ColumnCount)
					j += Cell.SC(this, writer, i, j);
			}

			// window2.
			SheetOptions flags = DefaultOptions;
			if (Workbook.iuw.IndexOf(this) == Workbook.iuw.ActiveSheetIndex)
			{
				flags |= SheetOptions.Active;
				flags |= SheetOptions.Selected;
			}
			if (GridlinesHidden)
				flags &= ~SheetOptions.ShowGridlines;

			if (Rows.DefaultRowHeightValue > 0 || Columns.OutlineLevel > 0)
			{
				flags |= SheetOptions.ShowOutlineSymbols;
				flags |= SheetOptions.OutlineVisible;
			}
			if (TabColorIndex != 0)
				flags &= ~SheetOptions.UseTabColor;

			writer.R6( RecordType.WINDOW2_BIFF8 );
			writer.RA( (short)flags );
			writer.RA( 0 );
			writer.RA( 0 );
			writer.RA( TabColorIndex );
			writer.RA( 0 );
			writer.RA( 0 );
			writer.RA( 0 );
			writer.RB( 0 );
			writer.R7();

			// pane.
			if (Rows.DefaultRowHeightValue > 0 || Columns.OutlineLevel > 0)
			{
				int rows = Rows.DefaultRowHeightValue;
				int cols = Columns.OutlineLevel;
				int pane = 3;
				if (rows > 0 && cols == 0)
					pane = 2;
				if (rows == 0 && cols > 0)
					pane = 1;
				if (rows > 0 && cols > 0)
					pane = 0;
				writer.R6( RecordType.PANE );
				writer.RA( (short)cols );
				writer.RA( (short)rows );
				writer.RA( (short)rows );
				writer.RA( (short)cols );
				writer.R8( (byte)pane );
				writer.R8( 0 );
				writer.R7();
			}

            // save merged ranges.
            if (MergedData != null
                && MergedData.ivh>0)
            {
                // write all the areas in groups of 1024
                int offset = 0;
                int cells = MergedData.ivh;
                while (cells > 0)
                {
                    int areascount = Math.Min(cells, 1024);

                    // add merged ranges
                    writer.R6(RecordType.MERGECELLS);
                    writer.RA((short)areascount);

                    for (int i = offset; i < offset + areascount; i++)
                    {
                        CellRange area = (CellRange) MergedData[i];
                        writer.RA((short)area.FirstRow);
                        writer.RA((short)area.LastRow);
                        writer.RA((short)area.FirstColumn);
                        writer.RA((short)area.LastColumn);
                    }

                    writer.R7();
                    cells -= areascount;
                    offset += areascount;
                }
            }

            // kept records.
            CollectNotes();
            if (Notes != null)
                Notes.WriteRecords(writer);
            
            // done.
			writer.R6( RecordType.EOF );
			writer.R7();
		}
		internal int GetRowPosition(int index)	// zero based - start of row
		{
			int ret = 0;
			for (int i=0; i < index; i++)
			{
				int rowsize = (i < RowData.Count ? RowData[i].Height : -1);
				if (rowsize == -1)
					rowsize = this.DefaultRowHeight;
				ret += rowsize;
			}
			return ret;
		}
		internal int GetColumnPosition(int index)	// zero based - start of column
		{
			int ret = 0;
			for (int i=0; i < index; i++)
			{
				int colsize = (i < ColumnData.ColumnCount ? ColumnData[i].Width : -1);
				if (colsize == -1)
					colsize = this.DefaultColumnWidth;
				ret += colsize;
			}
			return ret;
		}
		internal int GetRowCount(int height)
		{
			return GetRowCount(0, height);	// 0 based.
		}
		internal int GetRowCount(int start, int height)	// zero based - rows that fit in some space.
		{
			int remainder;
			return GetRowCount(start, height, out remainder);	// 0 based.
		}
        internal int GetRowCount(int start, int height, out int remainder)
		{
			int bz = 0;	// the height of all selected rows.
			int cq = start;	// the row working number.
			while (true)
			{
				int dd = (cq < RowData.Count ? RowData[cq].Height : -1);
				if (dd == -1)
					dd = this.DefaultRowHeight;
				bz += dd;
				if (bz >= height)
				{
					if (bz == height)
					{
						// total height was exactly equal to height.
						remainder = 0;
						return cq+1; // number of rows that are drawable.
					}
					else
					{
						// present height is greater than the available height.
						remainder = height-bz+dd;
						return cq; // index of the partially visible row.
					}
				}
				cq++;	// next row.
			}
		}
		internal int GetColumnCount(int width)
		{
			return GetColumnCount(0, width);	// 0 based.
		}
		internal int GetColumnCount(int start, int width)	// zero based - columns that fit in some space.
		{
			int remainder;
			return GetColumnCount(start, width, out remainder);	// 0 based.
		}
        internal int GetColumnCount(int start, int width, out int remainder)
		{
			int bz = 0;	// the width of all selected columns.
			int cq = start;	// the column working number.
			while (true)
			{
				int dd = (cq < ColumnData.ColumnCount ? ColumnData[cq].Width : -1);
				if (dd == -1)
					dd = this.DefaultColumnWidth;
				bz += dd;
				if (bz >= width)
				{
					if (bz == width)
					{
						// total width was exactly equal to width.
						remainder = 0;
						return cq+1; // number of columns that are drawable.
					}
					else
					{
						// present width is greater than the available width.
						remainder = width-bz+dd;
						return cq; // index of the partially visible column.
					}
				}
				cq++;	// next column.
			}
		}
		#endregion
	}
	#endregion
}
