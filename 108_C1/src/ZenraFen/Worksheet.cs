/*
 * Represents one worksheet in memory: its rows, columns, cells, merged ranges, page settings,
 * drawing records and window options. It reads these from a BIFF8 substream and writes them back.
 * Load seeks to StreamOffset, dispatches each record by its ColorIndex type until the closing
 * ColorIndex.b record, and then hands the collected drawing records to ObjectLoader. Save sets
 * StreamOffset to where its records start, which is the value WriteBoundSheetRecord emits, and
 * rebuilds the drawing records through BiffSerializer before writing them. The offset helpers turn
 * accumulated row heights and column widths into indexes. SharedStringTable keeps a deduplicated
 * string list that can be loaded and written as a single record.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.ZenraFen
{
	///<summary>
	///Basics for BIFF object model
	///</summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    internal class Worksheet
	{
		#region Internal structures

        /// <summary>
        /// Bit flags for the sheet-options word that Save builds; Load tests the same bits with the
        /// raw masks 512 (SelectedTab), 2 (ShowGridlinesFlag) and 8 (OutlineLevels).
        /// </summary>
        internal enum 
             WorksheetFlags : short
		{
            ShowFormulas=1,
            ShowGridlinesFlag=2,
            RowColumnHeaders=4,
            OutlineLevels=8,
            ShowZeroValues=16,
            Frozen=32,
            RightToLeft=64,
            GutsVisible=128,
            OutlineSymbols=256,
            SelectedTab=512,
            ActiveTab=1024,
            PageBreakPreview=2048,
		}

        #endregion

        #region members


        /// <summary>
        /// Default row height, used by GetRowTop and the offset search for any row whose Height()
        /// is -1 or that lies past RowCount.
        /// </summary>
        internal ushort RowHeight = 255;
        /// <summary>
        /// Default column width in stored units; GetDefaultColumnWidth converts it using
        /// WidthUnitFactor and the workbook's DefaultCharWidth().
        /// </summary>
        internal ushort ColumnWidthRaw = 2344;
        internal bool Selected = false;

        /// <summary>
        /// Scale between the stored width units and the value of the ColorIndex.l record: Load
        /// multiplies by it and Save divides by it.
        /// </summary>
        internal const int WidthUnitFactor = 293;

        internal Workbook Book;
        internal RowCollection Rows;
        internal ColumnCollection Columns;
        internal RangeCollection MergedCells;
        internal PageSettings Format;

        /// <summary>
        /// Position in the stream where this sheet's records begin; set by the reader constructor
        /// or by Save, and used by Load to seek.
        /// </summary>
        internal uint StreamOffset;
        /// <summary>
        /// 0 means visible; any other value, including values loaded from a file, reads as not
        /// visible.
        /// </summary>
        internal byte VisibilityState;
        /// <summary>
        /// Sheet kind byte from the bound-sheet data; only 0 counts as a worksheet in IsWorksheet.
        /// </summary>
        internal byte SheetType;
        internal string Name;
        /// <summary>
        /// Read from the ColorIndex.k record and written back unchanged ahead of RowHeight in the
        /// same record.
        /// </summary>
        internal ushort FirstUsedRow;

        /// <summary>
        /// Stored inverted so that the default false means gridlines are shown.
        /// </summary>
        internal bool GridlinesHidden;

        /// <summary>
        /// Palette index of the tab colour; 0 means no tab colour, and a non-zero value also clears
        /// the Frozen bit when Save builds the options word.
        /// </summary>
        internal short TabColorIndex;

        /// <summary>
        /// Raw drawing-related records; null when the sheet has none, so every user checks for null
        /// before use.
        /// </summary>
        internal RecordList DrawingObjects;
        #endregion

        /// <summary>
        /// Characters rejected by SetName.
        /// </summary>
        private static char[] InvalidNameChars = new char[] { '\\', '/', '?', '*', '[', ']','\'' };

        // highest row and column indexes a BIFF8 worksheet can address
        private const int MaxRowIndex = 65535;
        private const int MaxColumnIndex = 255;

        /// <summary>
        /// Shape collection owned by this sheet; both constructors create it.
        /// </summary>
        internal ShapeCollection Sheets = null;

        /// <summary>
        /// Starting options word for Save, before the per-sheet bits are added or cleared.
        /// </summary>
        internal static WorksheetFlags BaseFlags = WorksheetFlags.Frozen | WorksheetFlags.ShowGridlinesFlag;

		#region Constructors
        /// <summary>
        /// Creates an empty sheet tied to book and names it from the book's current sheet count. A
        /// null book throws ArgumentException before any collection is built.
        /// </summary>
        internal Worksheet(Workbook book)
        {
            if (book == null)
            {
                string msg = "Invalid parameter in XLSheet ctor ('book' must be non-null).";
                throw new ArgumentException(C1Localizer.GetString(msg));
            }
            this.Book = book;
            this.Rows = new RowCollection(this);
            this.Columns = new ColumnCollection(this);
            this.Name = Worksheet.GenerateSheetName(book);
            this.MergedCells = new RangeCollection(this);
            this.Sheets = new ShapeCollection(this);
        }

        /// <summary>
        /// Builds a sheet from bound-sheet data, leaving its cell records for a later Load call.
        /// </summary>
        internal Worksheet(Workbook book, BiffReader reader)
        {
            if (book == null)
            {
                string msg = C1Localizer.GetString("Invalid parameter in XLSheet ctor ('book' must be non-null).");
                throw new ArgumentException(msg);
            }
            this.Book = book;
            this.Rows = new RowCollection(this);
            this.Columns = new ColumnCollection(this);
            // Reads offset, visibility byte, type byte and name, the same field order that
            // WriteBoundSheetRecord writes.
            this.StreamOffset = reader.ReadUInt32();
            this.VisibilityState = reader.ReadByte();
            this.SheetType = reader.ReadByte();
            this.Name = reader.ReadLongString(true);
            this.MergedCells = new RangeCollection(this);

            this.Sheets = new ShapeCollection(this);
        }
        #endregion

        #region Public

        [System.Runtime.CompilerServices.SpecialName]
        public Workbook GetWorkbook()
        {
            return this.Book;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetName()
        {
            return this.Name;
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public void SetName(string value)
        {
            // Setting the current name again returns here, before validation, so it can never
            // throw.
            if (this.Name == value)
                return;
            // A name must be 1 to 31 characters and contain none of InvalidNameChars; for example,
            // "Q1/Q2" is rejected because of the slash.
            if (value == null || value.Length == 0 || value.Length > 31 || value.IndexOfAny(Worksheet.InvalidNameChars) > -1)
                throw new ArgumentException(C1Localizer.GetString("Invalid sheet name."));
            
            // A name already present in the book is rejected unless b(value) yields this very
            // sheet.
            if (this.Book != null && 
                this.Book.Sheets().ContainsName(value))
            {
                if (this.Book.Sheets().b(value) != this)
	                throw new ArgumentException(C1Localizer.GetString("This sheet name is already in use."));
            }

            this.Name = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public RowCollection GetRows()
        {
            return this.Rows;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public ColumnCollection GetColumns()
        {
            return this.Columns;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public RangeCollection GetMergedCells()
        {
            return this.MergedCells;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetDefaultRowHeight()
        {
            return this.RowHeight;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetDefaultRowHeight(int height)
        {
            // Clamps to the ushort range, so -5 is stored as 0 and 70000 as 65535.
            if (height < 0)
                height = 0;
            if (height > 65535)
                height = 65535;
            this.RowHeight = (ushort)height;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetDefaultColumnWidth()
        {
            // Example: with ColumnWidthRaw 2344 and DefaultCharWidth() 7, the result is 2344*7/293
            // = 56.
            return (int)Math.Round(this.ColumnWidthRaw * this.GetWorkbook().DefaultCharWidth() / (float)Worksheet.WidthUnitFactor, 0);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetDefaultColumnWidth(int width)
        {
            // The inverse of GetDefaultColumnWidth: with a char width of 7, 56 becomes 56*293/7 =
            // 2344. The result is clamped to the ushort range afterwards.
            width = (int)Math.Round(width * (float)Worksheet.WidthUnitFactor / this.GetWorkbook().DefaultCharWidth(), 0);

            if (width < 0)
                width = 0;
            if (width > 65535)
                width = 65535;
            this.ColumnWidthRaw = (ushort)width;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Cell GetOrAddCell(int row, int col)
        {
            // Grows both collections until they include the requested indexes; for example, (5, 2)
            // on an empty sheet produces 6 rows and 3 columns.
            while (this.Rows.RowCount() <= row)
                this.Rows.AddRow();
            while (this.Columns.ColumnCount() <= col)
                this.Columns.AddColumn();

            Row sheetRow = Rows.a(row);
            // Each row's cell list is created only when first needed, with capacity for the
            // current column count.
            if (sheetRow.cells == null)
                sheetRow.cells = new ArrayList(Columns.ColumnCount());

            ArrayList cells = sheetRow.cells;
            // Pads the list with nulls so that col is a valid slot, then creates the Cell only if
            // the slot is empty.
            while (cells.Count <= col)
                cells.Add(null);
            if (cells[col] == null)
                cells[col] = new Cell();
            return (Cell)cells[col];
        }

        /// <summary>
        /// Unlike GetOrAddCell, this never grows anything. It returns null for indexes past the row
        /// or column count, for a row without a cell list, for a list shorter than col, or for an
        /// empty slot.
        /// </summary>
        public Cell FindCell(int row, int col)
        {
            if (row >= this.Rows.RowCount() || col >= this.Columns.ColumnCount())
                return null;
            Row sheetRow = Rows.a(row);
            if (sheetRow == null || sheetRow.cells == null || col >= sheetRow.cells.Count)
                return null;
            return (Cell)sheetRow.cells[col];
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsSelected()
        {
            return this.Selected;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetSelected(bool value)
        {
            this.Selected = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsVisible()
        {
            // Only state 0 is visible; SetVisible(false) always writes 1.
            return this.VisibilityState == 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetVisible(bool value)
        {
            if (value)
            {
                this.VisibilityState = 0;
                return;
            }
            this.VisibilityState = 1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool ShowGridlines()
        {
            return !this.GridlinesHidden;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetShowGridlines(bool value)
        {
            this.GridlinesHidden = !value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public System.Drawing.Color GetTabColor()
        {
            // Index 0 maps to Color.Transparent rather than to a palette colour.
            if (this.TabColorIndex != 0)
                return XlStyle.ColorFromIndex(this.TabColorIndex);
            return Color.Transparent;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTabColor(System.Drawing.Color color)
        {
            // Any colour that is not fully opaque, Transparent included, is stored as 0, which
            // removes the tab colour.
            this.TabColorIndex = color.A != 255 ? (short)0 : XlStyle.ColorToIndex(color);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public PageSettings GetFormat()
        {
            // Created on first access, so callers never receive null; Save reads the Format field
            // directly so that it does not create one.
            if (this.Format == null)
                this.Format = new PageSettings();
            return this.Format;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetFormat(PageSettings format)
        {
            this.Format = format;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public ShapeCollection GetSheets()
        {
            return this.Sheets;
        }
	
        #endregion
        #region protected
		
		/// <summary>
		/// Makes a copy whose rows, columns and merged ranges are rebuilt for the clone, and whose
		/// page settings and drawing records are copied when present.
		/// </summary>
		public Worksheet Clone()
		{
            // MemberwiseClone copies every field as-is, so Book, Name, Sheets and the scalar
            // settings are shared or equal until they are replaced below.
            Worksheet clone = (Worksheet)this.MemberwiseClone();
            clone.Rows = this.GetRows().CopyForSheet(clone);
            clone.Columns = this.GetColumns().CopyForSheet(clone);
            clone.MergedCells = this.GetMergedCells().CloneFor(clone);

            // GetFormat() creates a PageSettings on this sheet if none exists, so both sheets end
            // up with one.
            if (this.GetFormat() != null)
                clone.Format = this.GetFormat().Copy();
            if (this.DrawingObjects != null)
                clone.DrawingObjects = (RecordList)this.DrawingObjects.Clone();
            
            return clone;
		}

        #endregion

        #region Internal functions

        /// <summary>
        /// Starts at sheet count + 1 and counts up until it finds an unused name; with three sheets
        /// named Sheet1, Sheet2 and Sheet4 it tries Sheet4, then returns Sheet5.
        /// </summary>
        internal static string GenerateSheetName(Workbook book) 
        {
            int index = book.Sheets().SheetCount();
            while (true)
            {
                string name = string.Format("Sheet{0}", index + 1);
                if (!book.Sheets().ContainsName(name))
                    return name;
                index += 1;
            }
        }

        #endregion

        #region Internal

        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsWorksheet()
        {
            return this.SheetType == 0;
        }

        #endregion

        /// <summary>
        /// Rebuilds the sheet from its substream. The first record must be of type ColorIndex.a and
        /// parse as a BIFF8 BofRecord of kind ContentKind.Option2, otherwise ApplicationException
        /// is thrown.
        /// </summary>
        internal void Load(System.IO.Stream stream)
        {
            bool panesFrozen = false;
            this.DrawingObjects = null;
            // Seeks to the offset taken from the bound-sheet data; the reader starts wherever the
            // stream is positioned.
            stream.Position = (long)this.StreamOffset;
            BiffReader reader = new BiffReader(stream);
            reader.ReadNextRecord();
            if (reader.GetRecordType() != ColorIndex.a)
                throw new ApplicationException(C1Localizer.GetString("Invalid file format."));
            BofRecord bof = new BofRecord(reader);
            if (!bof.IsBiff8() || bof.GetSubstreamType() != ContentKind.Option2)
                throw new ApplicationException(C1Localizer.GetString("Invalid file format."));
            while (true)
            {
                reader.ReadNextRecord();
                // The first ColorIndex.b record at this level ends the sheet.
                if (reader.GetRecordType() == ColorIndex.b)
                    break;
                ColorIndex recordType = reader.GetRecordType();
                switch (recordType)
                {
                    case ColorIndex.k:
                        this.FirstUsedRow = reader.ReadUInt16();
                        this.RowHeight = reader.ReadUInt16();
                        break;
                    case ColorIndex.l:
                        // The two width records overwrite the same field, so whichever comes later
                        // in the stream wins.
                        this.ColumnWidthRaw = (ushort)(reader.ReadUInt16() * Worksheet.WidthUnitFactor);
                        break;
                    case ColorIndex.m:
                        this.ColumnWidthRaw = (ushort)(reader.ReadUInt16());
                        break;
                    case ColorIndex.o:
                        this.GetColumns().ReadColumnRecord(reader);
                        break;
                    case ColorIndex.n:
                        this.GetRows().ReadRowRecord(reader);
                        break;
                    case ColorIndex.r:
                    case ColorIndex.s:
                    case ColorIndex.t:
                    case ColorIndex.u:
                    case ColorIndex.p:
                    case ColorIndex.w:
                    case ColorIndex.x:
                    case ColorIndex.y:
                    case ColorIndex.q:
                        Cell.ReadCellRecord(this, reader);
                        break;
                    case ColorIndex.ak:
                    case ColorIndex.al:
                    case ColorIndex.ap:
                    case ColorIndex.aq:
                    case ColorIndex.ar:
                    case ColorIndex.@as:
                    case ColorIndex.ah:
                    case ColorIndex.ai:
                    case ColorIndex.ao:
                    case ColorIndex.am:
                    case ColorIndex.an:
                    case ColorIndex.at:
                        this.GetFormat().ReadFrom(reader);
                        break;
                    case ColorIndex.ab:
                        // The count is read first, followed by four ushort values per range; a
                        // count of 0 gives -1 here and the loop does not run.
                        int lastRangeIndex = reader.ReadUInt16() - 1;
                        for (int rangeIndex = 0; rangeIndex <= lastRangeIndex; rangeIndex++)
                        {
                            CellRange mergedRange;
                            int rowFirst = reader.ReadUInt16();
                            int rowLast = reader.ReadUInt16();
                            int colFirst = reader.ReadUInt16();
                            int colLast = reader.ReadUInt16();

                            mergedRange = new CellRange(rowFirst, rowLast, colFirst, colLast);

                            this.MergedCells.Add(mergedRange);
                        }
                        break;
                    case ColorIndex.ac:
                        // Copies the link address into the Text of every cell the link covers,
                        // with rows clamped to 0..65535 and columns to 0..255; cells and
                        // collections are created as needed.
                        Hyperlink link = new Hyperlink(reader);
                        int linkFirstRow = Math.Max(link.FirstRow, 0);
                        int linkLastRow = Math.Min(link.LastRow, Worksheet.MaxRowIndex);
                        for (int row = linkFirstRow; row <= linkLastRow; row++)
                        {
                            int linkFirstColumn = Math.Max(link.FirstColumn, 0);
                            int linkLastColumn = Math.Min(link.LastColumn, Worksheet.MaxColumnIndex);
                            for (int col = linkFirstColumn; col <= linkLastColumn; col++)
                                this.GetOrAddCell(row, col).Text = link.Address;
                        }
                        break;
                    // A nested ColorIndex.a record opens an inner substream; every record up to
                    // its ColorIndex.b is skipped, so that inner end record does not end the outer
                    // loop.
                    case ColorIndex.a:
                        while (reader.GetRecordType() != ColorIndex.b)
                            reader.ReadNextRecord();
                        break;
                    case ColorIndex.ae:
                        this.SetSelected(reader.ReadInt16() != 0);
                        break;
                    case ColorIndex.av:
                        // Bit 512 makes this sheet the book's active one, a clear bit 2 hides
                        // gridlines, and bit 8 is remembered for the later ColorIndex.ax record.
                        short windowOptions = reader.ReadInt16();
                        if ((windowOptions & 512) != 0)
                            this.GetWorkbook().Sheets().SetActiveIndex(this.GetWorkbook().Sheets().IndexOf(this));
                        this.GridlinesHidden = (windowOptions & 2) == 0;
                        panesFrozen = (windowOptions & 8) != 0;
                        // Two words are skipped so that the tab colour is read from the same
                        // position where Save writes it.
                        reader.ReadInt16();
                        reader.ReadInt16();
                        this.TabColorIndex = reader.ReadInt16();
                        break;
                    case ColorIndex.ax:
                        // Offsets are applied only if an earlier window record set bit 8, so this
                        // depends on record order; otherwise the record's data is left unread.
                        if (panesFrozen)
                        {
                            this.GetColumns().SetOffset(reader.ReadInt16());
                            this.GetRows().SetOffset(reader.ReadInt16());
                        }
                        break;
                    case ColorIndex.a8:
                    case ColorIndex.a7:
                    case ColorIndex.a6:
                        // All drawing-related record types are collected into one list that is
                        // created on the first such record.
                        if (this.DrawingObjects == null)
                            this.DrawingObjects = new RecordList();
                        this.DrawingObjects.ReadRecords(reader);
                        break;
                    case ColorIndex.bf:
                    case ColorIndex.bh:
                    case ColorIndex.bi:
                    case ColorIndex.be:
                    case ColorIndex.bg:
                    case ColorIndex.bd:
                    case ColorIndex.bc:
                    case ColorIndex.bu:
                    case ColorIndex.bv:
                    case ColorIndex.a9:
                    case ColorIndex.ba:
                    case ColorIndex.bb:
                    case ColorIndex.bw:
                    case ColorIndex.bx:
                    case ColorIndex.by:
                    case ColorIndex.bz:
                    case ColorIndex.b0:
                    case ColorIndex.b1:
                    case ColorIndex.b2:
                    case ColorIndex.bl:
                    case ColorIndex.bq:
                    case ColorIndex.br:
                    case ColorIndex.bs:
                    case ColorIndex.bt:
                        if (this.DrawingObjects == null)
                            this.DrawingObjects = new RecordList();
                        this.DrawingObjects.ReadRecords(reader);
                        break;
                    case ColorIndex.bk:
                        // Each entry holds three Int16 values, and only the first is used. Save
                        // writes row i as i+1, so the -1 here restores the index.
                        int rowBreakCount = reader.ReadInt16();
                        for (int breakIndex = 0; breakIndex < rowBreakCount; breakIndex++)
                        {
                            int breakRow = reader.ReadInt16() - 1;
                            reader.ReadInt16();
                            reader.ReadInt16();
                            // A stored value of 1 or less gives an index of 0 or below and is
                            // skipped, so no break is recorded for row or column 0.
                            if (breakRow > 0)
                            {
                                while (GetRows().RowCount() <= breakRow)
                                    this.GetRows().AddRow();
                                this.GetRows().a(breakRow).SetFlagged(true);
                            }
                        }
                        break;
                    case ColorIndex.bj:
                        int columnBreakCount = reader.ReadInt16();
                        for (int breakIndex = 0; breakIndex < columnBreakCount; breakIndex++)
                        {
                            int breakColumn = reader.ReadInt16() - 1;
                            reader.ReadInt16();
                            reader.ReadInt16();
                            if (breakColumn > 0)
                            {
                                while (this.GetColumns().ColumnCount() <= breakColumn)
                                    this.GetColumns().AddColumn();
                                this.GetColumns().a(breakColumn).b(true);
                            }
                        }
                        break;
                    // Record types not listed here are ignored.
                    default:
                        break;
                }
            }
            // Drawing records are interpreted only after the whole substream has been read.
            this.ApplyDrawingObjects();
        }

        /// <summary>
        /// Runs ObjectLoader over the collected drawing records; nothing happens when the list is
        /// null or empty.
        /// </summary>
        internal void ApplyDrawingObjects()
        {
            if (this.DrawingObjects != null && this.DrawingObjects.Count > 0)
            {
                ObjectLoader loader = new ObjectLoader(this.DrawingObjects, this);
                loader.ProcessRecords();
            }
        }

        /// <summary>
        /// Lets BiffSerializer finalize the drawing record list for this sheet, creating the list
        /// first if necessary.
        /// </summary>
        internal void WriteDrawingObjects()
        {
            if (this.DrawingObjects == null)
                this.DrawingObjects = new RecordList();

            BiffSerializer serializer = new BiffSerializer(this.DrawingObjects, this);
            serializer.FinalizeRecords();
            // An empty result is set to null so that Save writes no drawing records.
            if (this.DrawingObjects.Count == 0)
                this.DrawingObjects = null;//save memory
        }

        /// <summary>
        /// Writes offset, visibility, type and name, the fields the reader constructor reads back;
        /// StreamOffset is current only after Save has run.
        /// </summary>
        internal void WriteBoundSheetRecord(BiffWriter writer)
        {
            writer.BeginRecord(ColorIndex.BoundSheet);
            writer.WriteUInt32(this.StreamOffset);
            writer.WriteByte(this.VisibilityState);
            writer.WriteByte(this.SheetType);
            writer.WriteUnicodeString(this.Name);
            writer.EndRecord();
        }

        /// <summary>
        /// Writes the whole substream in a fixed record order, from the opening BofRecord to the
        /// closing ColorIndex.b record.
        /// </summary>
        internal void Save(System.IO.Stream stream)
        {
            // Recorded before anything is written, so it points at this sheet's first record.
            this.StreamOffset = (uint)stream.Position;

            BiffWriter writer = new BiffWriter(stream);
            BofRecord bof = new BofRecord(ContentKind.Option2);
            bof.WriteTo(writer);

            // Uses the field rather than GetFormat() so that a sheet without settings writes
            // neither flag record.
            if (this.Format != null)
            {
                if (GetFormat().Draft())
                {
                    writer.BeginRecord(ColorIndex.ah);
                    writer.WriteInt16(1);
                    writer.EndRecord();
                }
                if (GetFormat().BlackAndWhite())
                {
                    writer.BeginRecord(ColorIndex.ai);
                    writer.WriteInt16(1);
                    writer.EndRecord();
                }
            }

            writer.BeginRecord(ColorIndex.k);
            writer.WriteUInt16(this.FirstUsedRow);
            writer.WriteUInt16(this.RowHeight);
            writer.EndRecord();

            if (this.Format != null)
                this.GetFormat().WriteTo(writer);

            // A counting pass is needed because the record starts with the number of entries; the
            // second pass writes the entries.
            int num = 0;
            for(int i=0;i<GetRows().RowCount();i++)
            {
                if (GetRows().a(i).IsFlagged())
                {
                    num += 1;
                }
            }
            if (num > 0)
            {
                writer.BeginRecord(ColorIndex.bk);
                writer.WriteInt16((short)num);
                for (int i = 0; i < GetRows().RowCount(); i++)
                {
                    if (GetRows().a(i).IsFlagged())
                    {
                        // Each entry holds the index+1 and then 0 and 255; the column version
                        // below writes 0 and -1 instead.
                        writer.WriteInt16((short)(i + 1));
                        writer.WriteInt16(0);
                        writer.WriteInt16(255);
                    }
                }
                writer.EndRecord();
            }

            num = 0;
            for (int i = 0; i < this.GetColumns().ColumnCount(); i++)
            {
                if (this.GetColumns().a(i).g())
                {
                    num += 1;
                }
            }
            if (num > 0)
            {
                writer.BeginRecord(ColorIndex.bj);
                writer.WriteInt16((short)num);
                for (int i = 0; i < this.GetColumns().ColumnCount(); i++)
                {
                    if (this.GetColumns().a(i).g())
                    {
                        writer.WriteInt16((short)(i + 1));
                        writer.WriteInt16(0);
                        writer.WriteInt16(-1);
                    }
                }
                writer.EndRecord();
            }
            // A selected sheet gets three extra records, each with the value 1.
            if (this.IsSelected())
            {
                writer.BeginRecord(ColorIndex.ae);
                writer.WriteInt16(1);writer.EndRecord();
                writer.BeginRecord(ColorIndex.ObjectProtect);
                writer.WriteInt16(1);writer.EndRecord();
                writer.BeginRecord(ColorIndex.ScenarioProtect);
                writer.WriteInt16(1);writer.EndRecord();
            }

            writer.BeginRecord(ColorIndex.l);
            // Integer division: a raw width of 2344 writes 8, while the exact 2344 is kept in the
            // ColorIndex.m record that follows.
            writer.WriteInt32(ColumnWidthRaw/Worksheet.WidthUnitFactor);writer.EndRecord();

            writer.BeginRecord(ColorIndex.m);
            writer.WriteUInt16(ColumnWidthRaw);writer.EndRecord();

            this.GetColumns().WriteColumns(writer);
            int MyMaxNumRows = GetRows().RowCount();
            int MyMaxNumCols = this.GetColumns().ColumnCount();

            // Extends the bounds to cover merged ranges; 10 rows and a merge ending on row 14 give
            // a row bound of 15.
            foreach (CellRange anor in this.MergedCells)
            {
                MyMaxNumRows = Math.Max(MyMaxNumRows, (int)(anor.LastRow + 1));
                MyMaxNumCols = Math.Max(MyMaxNumCols, (int)(anor.LastColumn + 1));
            }

            writer.BeginRecord(ColorIndex.Dimensions);
            writer.WriteInt32(0);
            writer.WriteInt32(MyMaxNumRows);
            writer.WriteInt16((short)0);
            writer.WriteInt16((short)MyMaxNumCols);
            writer.WriteInt16((short)0);
            writer.EndRecord();

            this.GetRows().WriteRows(writer);

            // WriteValueRun returns how many columns it covered, and that count advances the
            // column position within the row.
            for (int myRawRow = 0; myRawRow < GetRows().RowCount(); myRawRow++)
            {
                int myRawCol = 0;
                while (myRawCol < this.GetColumns().ColumnCount())
                {
                    myRawCol += Cell.WriteValueRun(this, writer, myRawRow, myRawCol);
                }
            }

            // Example: the active sheet with hidden gridlines and no outline offsets gives
            // Frozen|SelectedTab|ActiveTab.
            WorksheetFlags mySheetOptions = Worksheet.BaseFlags;
            
            if (this.GetWorkbook().Sheets().IndexOf(this) == this.GetWorkbook().Sheets().ActiveIndex())
                mySheetOptions |= Worksheet.WorksheetFlags.SelectedTab | Worksheet.WorksheetFlags.ActiveTab;
            if (this.GridlinesHidden)
                mySheetOptions &= ~Worksheet.WorksheetFlags.ShowGridlinesFlag;

            // This is true when either offset is positive, which is the same test the
            // ColorIndex.ax block below uses.
            if (!((this.GetRows().Offset() <= 0) & this.GetColumns().Offset() <= 0))
            {
                mySheetOptions |= Worksheet.WorksheetFlags.OutlineLevels | Worksheet.WorksheetFlags.OutlineSymbols;
            }
            if (this.TabColorIndex != (short)0)
                mySheetOptions &= ~Worksheet.WorksheetFlags.Frozen;
            
            writer.BeginRecord(ColorIndex.av);
            writer.WriteInt16((short)mySheetOptions);
            // Load skips these two words and then reads the tab colour index.
            writer.WriteInt16((short)0); // topRow
            writer.WriteInt16((short)0);  // first col
            writer.WriteInt16(this.TabColorIndex);
            writer.WriteInt16((short)0);
            writer.WriteInt16((short)0);
            writer.WriteInt16((short)0);
            writer.WriteInt32(0);
            writer.EndRecord();

            // Both offsets positive give 0, rows only give 2, columns only give 1; 3 remains only
            // when one offset is positive and the other is negative.
            int outlineMode;
            if (((this.GetRows().Offset() > 0) | (this.GetColumns().Offset() > 0)))
            {
                int rowOffset = this.GetRows().Offset();
                int columnOffset = this.GetColumns().Offset();
                outlineMode = 3;
                if ((rowOffset > 0) & (columnOffset == 0))
                    outlineMode = 2;
                if ((rowOffset == 0) & (columnOffset > 0))
                    outlineMode = 1;
                if ((rowOffset > 0) & (columnOffset > 0))
                    outlineMode = 0;
                writer.BeginRecord(ColorIndex.ax);
                // Column offset comes before row offset, the order Load reads back; the two values
                // are then repeated in reverse order.
                writer.WriteInt16((short)columnOffset);
                writer.WriteInt16((short)rowOffset);
                writer.WriteInt16((short)rowOffset);
                writer.WriteInt16((short)columnOffset);
                writer.WriteByte((byte)outlineMode);
                writer.WriteByte((byte)0);
                writer.EndRecord();
            }

            if (this.MergedCells != null)
            {
                int rangeCount = this.MergedCells.Count;
                if (rangeCount > 0)
                {
                    int start = 0;
                    int remaining = rangeCount;
                    // Writes at most 1024 ranges per record; 2500 ranges produce records of 1024,
                    // 1024 and 452.
                    while (remaining > 0)
                    {
                        num = Math.Min(remaining, 1024);
                        writer.BeginRecord(ColorIndex.ab);
                        writer.WriteInt16((short)num);

                        for (int i = start; i < start + num; i++)
                        {
                            CellRange range = this.MergedCells.a(i);
                            writer.WriteInt16((short)range.FirstRow);
                            writer.WriteInt16((short)range.LastRow);
                            writer.WriteInt16((short)range.FirstColumn);
                            writer.WriteInt16((short)range.LastColumn);
                        }
                        writer.EndRecord();
                        remaining -= num;
                        start += num;
                    }
                }

            }
            // Rebuilds the drawing records first, which may set DrawingObjects to null.
            this.WriteDrawingObjects();
            if (this.DrawingObjects != null)
            {
                this.DrawingObjects.WriteRecords(writer);
            }
            writer.BeginRecord(ColorIndex.b);
            writer.EndRecord();

        }

        /// <summary>
        /// Sums the heights of all rows before row, substituting the default height for -1 heights
        /// and for rows past RowCount; row 0 always gives 0.
        /// </summary>
        internal int GetRowTop(int row)
        {
            int top = 0;
            for (int index = 0; index < row; index++)
            {
                int height = index < this.Rows.RowCount() ? Rows.a(index).Height() : -1;
                if (height == -1)
                    height = this.GetDefaultRowHeight();
                top += height;
            }
            return top;
        }
        /// <summary>
        /// Same summation as GetRowTop, using column widths from e() and the default column width
        /// as the fallback.
        /// </summary>
        internal int GetColumnLeft(int col)
        {
            int left = 0;
            for (int index = 0; index < col; index++)
            {
                int width = index < this.Columns.ColumnCount() ? Columns.a(index).e() : -1;
                if (width == -1)
                    width = this.GetDefaultColumnWidth();
                left += width;
            }
            return left;
        }
        internal int FindRowAtOffset(int offset)
        {
            return this.FindRowFor(0, offset);
        }
        internal int FindRowFor(int start, int offset)
        {
            int remainder;
            return this.FindRowAtOffsetFrom(0, offset, out remainder);
        }
        /// <summary>
        /// Walks rows from start, adding heights until the running total reaches offset. With
        /// 255-high rows, an offset of 300 returns row 1 with remainder 45, and an offset of 255
        /// lands exactly on a boundary and returns 1 with remainder 0.
        /// </summary>
        internal int FindRowAtOffsetFrom(int start, int offset, out int remainder)
        {
            int total = 0;
            int index = start;
            while (true)
            {
                int height = index < Rows.RowCount() ? Rows.a(index).Height() : -1;
                if (height == -1)
                    height = this.GetDefaultRowHeight();
                total += height;
                if (total >= offset)
                {
                    if (total == offset)
                    {
                        remainder = 0;
                        return index + 1;
                    }
                    // The offset measured from the top of the returned row: 300 - 510 + 255 = 45.
                    remainder = offset - total + height;
                    return index;
                }
                index++;
            }
        }
        internal int FindColumnAtOffset(int offset)
        {
            return this.FindColumnFor(0, offset);
        }
        internal int FindColumnFor(int start, int offset)
        {
            int remainder;
            return this.FindColumnAtOffsetFrom(0, offset, out remainder);
        }
        /// <summary>
        /// Column counterpart of FindRowAtOffsetFrom, using e() widths and the default column
        /// width.
        /// </summary>
        internal int FindColumnAtOffsetFrom(int start, int offset, out int remainder)
        {
            int total = 0;
            int index = start;
            while (true)
            {
                int width = index < Columns.ColumnCount() ? Columns.a(index).e() : -1;
                if (width == -1)
                    width = this.GetDefaultColumnWidth();
                total += width;
                if (total >= offset)
                {
                    if (total == offset)
                    {
                        remainder = 0;
                        return index + 1;
                    }
                    remainder = offset - total + width;
                    return index;
                }
                index++;
            }
        }
    }

    /// <summary>
    /// A string list without duplicates, plus a hashtable from each string to its position, giving
    /// lookups that do not scan the list.
    /// </summary>
    internal class SharedStringTable : ArrayList
    {
        public override void  Clear()
        {
            // TotalCount, the list and the hashtable are all reset together so they stay
            // consistent.
            this.TotalCount = 0;
            base.Clear();
            this.indexes.Clear();
        }

        public void AddUnique(string text)
        {
            // Counts every call, duplicates included; adding "a", "b", "a" gives TotalCount 3,
            // Count 2 and IndexOf("a") = 0. A null text makes Hashtable.Contains throw
            // ArgumentNullException.
            this.TotalCount += 1;
            if (!this.indexes.Contains(text))
            {
                this.indexes.Add(text, base.Count);
                base.Add(text);
            }
        }

        public override int IndexOf(object value)
        {
            // A value not in the table makes the lookup return null, and the unboxing cast then
            // throws NullReferenceException.
            int index = (int)this.indexes[value];
            return index;
        }

        /// <summary>
        /// Reads the total count, the unique count and then that many strings, the layout WriteTo
        /// produces.
        /// </summary>
        internal void LoadFrom(BiffReader reader)
        {
            this.Clear();
            this.TotalCount = reader.ReadInt32();
            int count = reader.ReadInt32();
            for (int index = 0; index < count; index += 1)
            {
                string text = reader.ReadString();
                // Assignment overwrites, so a string repeated in the input maps to its last
                // position, whereas AddUnique keeps the first.
                this.indexes[text] = base.Count;
                base.Add(text);
            }
        }

        /// <summary>
        /// Writes TotalCount, the unique count and each string in list order inside a single
        /// ColorIndex.c record.
        /// </summary>
        internal void WriteTo(BiffWriter writer)
        {
            writer.BeginRecord(ColorIndex.c);
            writer.WriteInt32(this.TotalCount);
            writer.WriteInt32(base.Count);
            for (int index = 0; index < base.Count; index++)
            {
                writer.WriteString((string)this[index]);
            }
            writer.EndRecord();
        }

        internal int TotalCount = 0;
        /// <summary>
        /// Maps each stored string to its position in the list; it must change together with the
        /// list.
        /// </summary>
        private Hashtable indexes = new Hashtable();
    }
}
