/*
 * Models one sheet of a workbook: its rows, columns, cells, merge ranges, selected ranges, view
 * options and a cache of raw records, and moves that state to and from BIFF record streams, XLSX
 * files (through XlsxReader) and delimited text. A sheet is built either fresh, with a generated
 * unique name, or from a sheet header record, and both paths share Initialize for their defaults.
 * ReadBiff seeks to StreamOffset, checks the leading header record and dispatches each record to
 * the sheet's collections until the end record, keeping the records it does not parse in
 * RecordCache. WriteBiff stores its start position in StreamOffset and writes the same state back
 * in a fixed order, replaying RecordCache near the end. Cells are reached through EnsureCell,
 * which grows rows, columns and a row's cell list on demand, or FindCell, which never creates
 * anything, while the layout helpers turn row heights and column widths into running offsets and
 * back.
 */
namespace C1.ZenraFen
{
    using C1.ZenraFen.Tokens;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;

    /// <summary>
    /// A sheet owned by a Workbook. Its public accessors are methods marked with
    /// SpecialNameAttribute, in get/set overload pairs, and most of its state lives in internal
    /// fields that the readers and writers below fill and emit directly.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    internal class Worksheet : System.ICloneable
    {
        internal const int WidthScale = 256;

        /// <summary>
        /// Characters that the Name setter rejects anywhere in a new name; they are checked with
        /// IndexOfAny together with the 31-character limit.
        /// </summary>
        private static char[] InvalidNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };

        /// <summary>
        /// Set by both constructors and by CloneFor, and set to null on the result of Copy, which
        /// is why many members test it for null before use.
        /// </summary>
        internal C1.ZenraFen.Workbook OwnerWorkbook;

        /// <summary>
        /// The row and column collections are created in Initialize with this sheet as owner;
        /// EnsureCell grows both until their counts exceed the requested indexes.
        /// </summary>
        internal C1.ZenraFen.RowCollection2 RowList;

        internal C1.ZenraFen.ColumnCollection2 ColumnList;

        /// <summary>
        /// Filled from the merge records in ReadBiff and written back in chunks by WriteBiff, which
        /// also widens its dimension counts so that every merge range fits.
        /// </summary>
        internal C1.ZenraFen.RangeCollection MergeRanges;

        /// <summary>
        /// Created lazily by FormatSettings(); WriteBiff tests this field directly so that writing
        /// does not create settings that were never used.
        /// </summary>
        internal C1.ZenraFen.PageSetup FormatSettingsValue;

        /// <summary>
        /// Read from and written as the selection record, together with an active index. Initialize
        /// seeds it with one range at row 0, column 0, and ReadBiff clears it before loading the
        /// stored ranges.
        /// </summary>
        internal C1.ZenraFen.RangeCollection PrintRanges;

        /// <summary>
        /// 0 means visible. Visible() treats any other code as hidden, and the Visible setter only
        /// ever stores 0 or 1.
        /// </summary>
        internal byte VisibilityCode;

        /// <summary>
        /// Zoom in percent, 100 by default; the Zoom setter keeps it between 10 and 400.
        /// </summary>
        internal int ZoomValue;

        /// <summary>
        /// Kind byte from the sheet header; IsWorksheet() is true only when it is 0.
        /// </summary>
        internal byte KindCode;

        internal string SheetNameValue;

        /// <summary>
        /// While this is 0, ColumnLimit() ignores ColumnLimitValue and reports 255; the ColumnLimit
        /// setter turns a 0 here into 13 so that the stored value takes effect. WriteBiff keeps
        /// only its low 12 bits.
        /// </summary>
        internal ushort LastColumnSetting;

        /// <summary>
        /// Returned by ColumnLimit() once LastColumnSetting is nonzero, and used through
        /// ColumnLimit() as the height of any row that has no height of its own in the offset and
        /// unit helpers.
        /// </summary>
        internal ushort ColumnLimitValue = 300;

        /// <summary>
        /// Default column width in the units that DefaultColumnWidth() converts: the width equals
        /// these units times the workbook's DefaultCharWidth, divided by 256.
        /// </summary>
        internal ushort DefaultColumnWidthUnits;

        internal bool SavedFlag;

        internal bool HideColumnHeadersFlag;

        internal bool HideRowHeadersFlag;

        internal bool HideGridlinesFlag;

        /// <summary>
        /// 0 means no tab color, and TabColor() then returns Transparent; Initialize starts it at
        /// 64, and ReadBiff and WriteBiff carry it in the window options record.
        /// </summary>
        internal short TabColorIndex;

        /// <summary>
        /// Color.Empty here reads back as Transparent from CustomTabColor().
        /// </summary>
        internal System.Drawing.Color CustomColorValue;

        /// <summary>
        /// Raw records that ReadBiff keeps instead of parsing, replayed by WriteBiff just before
        /// the end record; it is null when there are none.
        /// </summary>
        internal C1.ZenraFen.BiffRecordCollection RecordCache;

        /// <summary>
        /// Both start values come from one record in ReadBiff and are written back by WriteBiff,
        /// which substitutes 41 for a 0 when the matching outline level is above 0.
        /// </summary>
        internal int PrintTitleRowStart;

        internal int PrintTitleColumnStart;

        /// <summary>
        /// Position of the sheet's BIFF substream in the workbook stream, read from the header or
        /// set by WriteBiff; a value of 0 makes LoadFile and LoadStream read the sheet as XLSX
        /// instead.
        /// </summary>
        internal System.UInt32 StreamOffset;

        internal C1.ZenraFen.CommentCollection ShapeList;

        internal C1.ZenraFen.FindUniqueMatchCollection HyperlinkList;

        internal C1.ZenraFen.FindFirstMatchCollection CommentList;

        internal C1.ZenraFen.ShapeCollection ProtectionValue;

        /// <summary>
        /// Exposed through PageSetup() and assigned only through the private PageSetup(value)
        /// overload.
        /// </summary>
        private C1.ZenraFen.ConditionalFormatCollection conditionalFormats;

        private System.String codeName;

        /// <summary>
        /// Creates an empty sheet for book. The null check has to come first because
        /// GenerateUniqueName reads the workbook's sheet list, and the name is chosen before
        /// Initialize, which leaves SheetNameValue alone.
        /// </summary>
        internal Worksheet(C1.ZenraFen.Workbook book)
        {
            if (book == null) {
                throw new ArgumentException(Strings.BadParamInSheetCtor);
            }
            OwnerWorkbook = book;
            SheetNameValue = GenerateUniqueName(book);
            Initialize();
        }

        /// <summary>
        /// Builds a sheet from a sheet header record: the substream offset, the visibility code,
        /// the kind and the name, read in that order, the same order WriteHeader writes them.
        /// </summary>
        internal Worksheet(C1.ZenraFen.Workbook book, C1.ZenraFen.BiffReader reader)
        {
            if (book == null) {
                throw new ArgumentException(Strings.BadParamInSheetCtor);
            }
            OwnerWorkbook = book;
            StreamOffset = reader.ReadUInt32();
            VisibilityCode = reader.ReadByte();
            KindCode = reader.ReadByte();
            SheetNameValue = reader.ReadStringWithFlag(true);
            // Initialize resets KindCode to 0, so the kind just read is saved here and restored
            // afterwards; without this every loaded sheet would report kind 0.
            byte kind = KindCode;
            Initialize();
            KindCode = kind;
        }

        /// <summary>
        /// Resets the sheet to defaults and gives it fresh, empty collections owned by this sheet.
        /// The default width works out as 8 × 256 × 1.15 = 2355.2, rounded to 2355 units. One range
        /// at row 0, column 0 is added to PrintRanges, so the selection written by WriteBiff starts
        /// non-empty.
        /// </summary>
        private void Initialize()
        {
            DefaultColumnWidthUnits = (System.UInt16)Math.Round(8 * 256 * 1.15f);
            LastColumnSetting = 0;
            ZoomValue = 100;
            KindCode = 0;
            TabColorIndex = 64;
            CustomColorValue = System.Drawing.Color.Empty;
            RowList = new C1.ZenraFen.RowCollection2(this);
            ColumnList = new C1.ZenraFen.ColumnCollection2(this);
            MergeRanges = new C1.ZenraFen.RangeCollection(this);
            PrintRanges = new C1.ZenraFen.RangeCollection(this);
            ShapeList = new C1.ZenraFen.CommentCollection(this);
            HyperlinkList = new C1.ZenraFen.FindUniqueMatchCollection(this);
            CommentList = new C1.ZenraFen.FindFirstMatchCollection(this);
            this.PageSetup(new C1.ZenraFen.ConditionalFormatCollection(this));
            ProtectionValue = new C1.ZenraFen.ShapeCollection(this);
            C1.ZenraFen.CellRange4 selection = new C1.ZenraFen.CellRange4(this, 0, 0, 0, 0);
            PrintRanges.Add(selection);
        }

        /// <summary>
        /// ICloneable returns the same detached copy that Copy returns.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Copy();
        }

        /// <summary>
        /// Copies the sheet with each owned collection rebuilt for the copy, then clears the copy's
        /// owner, so the result belongs to no workbook until a caller attaches it.
        /// </summary>
        public C1.ZenraFen.Worksheet Copy()
        {
            C1.ZenraFen.Worksheet copy = CloneFor(OwnerWorkbook);
            copy.OwnerWorkbook = null;
            return copy;
        }

        /// <summary>
        /// MemberwiseClone copies every field, collection references included, so each owned
        /// collection is then replaced with one built for the copy. HyperlinkList and CommentList
        /// are not replaced here and stay shared between the source and the copy.
        /// </summary>
        internal C1.ZenraFen.Worksheet CloneFor(C1.ZenraFen.Workbook book)
        {
            C1.ZenraFen.Worksheet copy = (C1.ZenraFen.Worksheet)this.MemberwiseClone();
            copy.OwnerWorkbook = book;
            copy.RowList = Rows().CopyToSheet(copy);
            copy.ColumnList = Columns().CopyToSheet(copy);
            copy.MergeRanges = Merges().CloneForSheet(copy);
            copy.PrintRanges = PrintAreas().CloneForSheet(copy);
            copy.ShapeList = Shapes().CloneFor(copy);
            // Calling FormatSettings() creates the source's settings if they are absent, so the
            // copy always receives its own PageSetup object.
            if (FormatSettings() != null) copy.FormatSettingsValue = FormatSettings().Copy();
            copy.PageSetup(PageSetup().Clone(copy));
            copy.ProtectionValue = ProtectionValue.CloneToSheet(copy);
            // The record cache is cloned only when present, so a sheet with no cached records
            // gives a copy with no cache.
            if (RecordCache != null) copy.RecordCache = (C1.ZenraFen.BiffRecordCollection)RecordCache.Clone();
            return copy;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.Workbook Book()
        {
            return OwnerWorkbook;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public string Name()
        {
            return SheetNameValue;
        }

        /// <summary>
        /// An unchanged name returns before any check. Otherwise the name must be non-empty, at
        /// most 31 characters and free of InvalidNameChars. With an owner, SheetNameInUse is thrown
        /// when Sheets().d(name) is true and Sheets().b(name) returns some other sheet, so only a
        /// match on another sheet is rejected.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void Name(string name)
        {
            if (SheetNameValue == name) {
                return;
            }
            if (name == null || name.Length == 0) {
                throw new ArgumentException(Strings.InvalidSheetName);
            }
            if (name.Length > 31 || name.IndexOfAny(InvalidNameChars) > -1) {
                throw new ArgumentException(C1.ZenraFen.Strings.InvalidSheetName);
            }
            if ((OwnerWorkbook != null) && (OwnerWorkbook.Sheets().d(name)) && (OwnerWorkbook.Sheets().b(name) != this)) {
                throw new ArgumentException(Strings.SheetNameInUse);
            }
            SheetNameValue = name;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.RowCollection2 Rows()
        {
            return RowList;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.ColumnCollection2 Columns()
        {
            return ColumnList;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.RangeCollection Merges()
        {
            return MergeRanges;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.RangeCollection PrintAreas()
        {
            return PrintRanges;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.CommentCollection Shapes()
        {
            return ShapeList;
        }

        /// <summary>
        /// Reports 255 while LastColumnSetting is 0 or less, and ColumnLimitValue otherwise; the
        /// offset helpers use this result as the default row height.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public int ColumnLimit()
        {
            if (LastColumnSetting <= 0) {
                return 255;
            }
            return this.ColumnLimitValue;
        }

        /// <summary>
        /// Clamps the value to 0..65535 so that it fits the 16-bit field: 70000 becomes 65535 and
        /// -5 becomes 0. Marking LastColumnSetting as 13 when it was 0 makes the getter return the
        /// stored value from then on.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void ColumnLimit(int value)
        {
            if (value < 0) {
                value = 0;
            }
            if (value > 65535) {
                value = 65535;
            }
            if (this.LastColumnSetting == 0) {
                this.LastColumnSetting = 13;
            }
            ColumnLimitValue = (System.UInt16)value;
        }

        /// <summary>
        /// Converts the stored units to the workbook's width scale: with 2355 units and a
        /// DefaultCharWidth of 7, 2355 × 7 / 256 = 64.39, which rounds to 64. It needs an owner,
        /// since Book() is dereferenced.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public int DefaultColumnWidth()
        {
            return (int)Math.Round((double)(this.DefaultColumnWidthUnits * this.Book().DefaultCharWidth() / 256f), 0);
        }

        /// <summary>
        /// Inverse of the getter, clamped to 16 bits: 64 with a char width of 7 gives 64 × 256 / 7
        /// = 2340.57, stored as 2341, so a get followed by a set can shift the stored units
        /// slightly.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void DefaultColumnWidth(int value)
        {
            value = (int)Math.Round((double)(value * 256F / this.Book().DefaultCharWidth()), 0);
            if (value < 0) {
                value = 0;
            }
            if (value > 65535) {
                value = 65535;
            }
            this.DefaultColumnWidthUnits = (System.UInt16)value;
        }

        /// <summary>
        /// Returns the cell at row and column, creating whatever is missing on the way. For an
        /// empty sheet, EnsureCell(2, 3) grows the row list to 3 entries, the column list to 4,
        /// pads the row's cell list with four nulls and puts a new Cell2 at index 3. The owner's
        /// ReadInProgress flag is held true during the growth and restored to its earlier value
        /// before returning.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.Cell2 EnsureCell(int row, int column)
        {
            bool wasReading = false;
            if (this.OwnerWorkbook != null) {
                wasReading = this.OwnerWorkbook.ReadInProgress;
                this.OwnerWorkbook.ReadInProgress = true;
            }
            while (this.RowList.Count() <= row) this.RowList.AddNew();
            while (this.ColumnList.Count() <= column) this.ColumnList.AddNew();
            // A row starts without a cell list; it is created on first use and then padded with
            // nulls up to the column, so the list index equals the column index.
            C1.ZenraFen.Row2 rowObject = this.RowList.b(row);
            if (rowObject.cells == null) {
                rowObject.cells = new System.Collections.Generic.List<C1.ZenraFen.Cell2>();
            }
            System.Collections.Generic.List<C1.ZenraFen.Cell2> cells = rowObject.cells;
            while (cells.Count <= column) cells.Add((C1.ZenraFen.Cell2)null);
            if (cells[column] == null) {
                cells[column] = new C1.ZenraFen.Cell2();
            }
            if (this.OwnerWorkbook != null) {
                this.OwnerWorkbook.ReadInProgress = wasReading;
            }
            return cells[column];
        }

        /// <summary>
        /// Looks up a cell without creating anything: null when the row or column lies beyond the
        /// sheet's counts, when the row has no cell list, or when the list is shorter than the
        /// column.
        /// </summary>
        public C1.ZenraFen.Cell2 FindCell(int row, int column)
        {
            if (row >= this.RowList.Count() || column >= this.ColumnList.Count()) {
                return null;
            }
            C1.ZenraFen.Row2 rowObject = this.RowList.b(row);
            if (rowObject == null || rowObject.cells == null || column >= rowObject.cells.Count) {
                return null;
            }
            return rowObject.cells[column];
        }

        /// <summary>
        /// Renders a cell's value as text using the cell format's number format, converted by
        /// SellaRex2.ToNetFormat. A missing cell or a value of an unhandled type gives an empty
        /// string; numbers and dates go through ToString with the converted format, or with null,
        /// the default format, when the style has none.
        /// </summary>
        public string CellText(int row, int column)
        {
            C1.ZenraFen.Cell2 cell = this.FindCell(row, column);
            if (cell == null) {
                return System.String.Empty;
            }
            C1.ZenraFen.SellaRex2 style = cell.Format();
            System.Object value = cell.Value();
            System.String text = System.String.Empty;
            System.String format = style != null ? style.NumberFormat() : null;
            if (!System.String.IsNullOrEmpty(format)) {
                format = C1.ZenraFen.SellaRex2.ToNetFormat(format);
                // Under a date format a Single or Double is a serial day number, so it is turned
                // into a DateTime using the workbook's 1904 setting, false when the sheet has no
                // owner, and then takes the DateTime branch below.
                if (style.isDateFormat) {
                    if (value is System.Single || value is System.Double) {
                        value = C1.ZenraFen.Cell2.ToDateTime(System.Convert.ToDouble(value), OwnerWorkbook != null ? this.OwnerWorkbook.Uses1904DateSystem : false);
                    }
                }
            }
            // Every numeric type is printed through Double, so Int64, UInt64 and Decimal values
            // with more digits than a double holds are printed rounded.
            if (value is System.Byte || value is System.SByte || value is System.Int16 || value is System.UInt16 || value is System.Int32 || value is System.UInt32 || value is System.Int64 || value is System.UInt64 || value is System.Single || value is System.Double || value is System.Decimal) {
                if (value is System.Single) {
                    // A Single passes through Decimal first; Convert.ToDecimal keeps at most seven
                    // significant digits of a float, so 0.1f prints as 0.1 rather than as the
                    // longer double expansion of the float.
                    value = System.Convert.ToDecimal(value);
                }
                text = System.Convert.ToDouble(value).ToString(format);
            } else if (value is System.DateTime) {
                text = ((System.DateTime)value).ToString(format);
            } else if (value is System.Boolean) {
                text = (bool)value ? "TRUE" : "FALSE";
            } else if (value is System.Exception) {
                // An error value is mapped to its code and back, so the text is the message of the
                // canonical error for that code, not the message of the stored exception.
                text = C1.ZenraFen.Cell2.ErrorFromCode(C1.ZenraFen.Cell2.ErrorToCode((System.Exception)value)).Message;
            } else if (value is System.String) {
                text = value.ToString();
            }
            return text;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public bool IsSaved()
        {
            return SavedFlag;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void IsSaved(bool value)
        {
            this.SavedFlag = value;
        }

        /// <summary>
        /// Any nonzero visibility code, whether written by the setter or read from a header, counts
        /// as hidden.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Boolean Visible()
        {
            return this.VisibilityCode == 0;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void Visible(System.Boolean value)
        {
            this.VisibilityCode = value ? (byte)0 : (byte)1;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Boolean ShowGridlines()
        {
            return !this.HideGridlinesFlag;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void ShowGridlines(System.Boolean value)
        {
            this.HideGridlinesFlag = !value;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Boolean ShowRowHeaders()
        {
            return !this.HideRowHeadersFlag;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void ShowRowHeaders(System.Boolean value)
        {
            this.HideRowHeadersFlag = !value;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Boolean ShowColumnHeaders()
        {
            return !this.HideColumnHeadersFlag;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void ShowColumnHeaders(System.Boolean value)
        {
            this.HideColumnHeadersFlag = !value;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public int Zoom()
        {
            return this.ZoomValue;
        }

        /// <summary>
        /// Clamps to 10..400: 5 becomes 10 and 500 becomes 400.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void Zoom(System.Int32 value)
        {
            this.ZoomValue = System.Math.Max(10, System.Math.Min((System.Int32)value, (System.Int32)400));
        }

        /// <summary>
        /// Index 0 means no tab color and gives Transparent; any other index goes through the
        /// SellaRex2 color table.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Drawing.Color TabColor()
        {
            if (this.TabColorIndex != 0) {
                return C1.ZenraFen.SellaRex2.IndexToColor((System.Int32)this.TabColorIndex);
            }
            return System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// A color that is not fully opaque (alpha other than 255) clears the tab color to index 0.
        /// Otherwise the index comes from the owning workbook's ColorToIndex, or from
        /// SellaRex2.ColorToIndex when the sheet has no owner.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void TabColor(System.Drawing.Color color)
        {
            this.TabColorIndex = (System.Int16)(color.A != 255 ? 0 : this.Book() != null ? this.Book().ColorToIndex(color) : C1.ZenraFen.SellaRex2.ColorToIndex(color));
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Drawing.Color CustomTabColor()
        {
            if (this.CustomColorValue != System.Drawing.Color.Empty) {
                return this.CustomColorValue;
            }
            return System.Drawing.Color.Transparent;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void CustomTabColor(System.Drawing.Color color)
        {
            this.CustomColorValue = color;
        }

        /// <summary>
        /// Creates the settings object on first access, so this getter never returns null; callers
        /// that must not create one read FormatSettingsValue instead.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.PageSetup FormatSettings()
        {
            if (this.FormatSettingsValue == null) {
                this.FormatSettingsValue = new C1.ZenraFen.PageSetup();
            }
            return this.FormatSettingsValue;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void FormatSettings(C1.ZenraFen.PageSetup value)
        {
            this.FormatSettingsValue = value;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.ShapeCollection Protection()
        {
            return this.ProtectionValue;
        }

        /// <summary>
        /// True when LastUsedRow() or LastUsedColumn() exceeds 0; both are maxima over the row and
        /// column collections, so a sheet with no rows or columns returns false.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public bool HasContent()
        {
            return LastUsedRow() > 0 || LastUsedColumn() > 0;
        }

        /// <summary>
        /// Stored in the print-gridlines setting of FormatSettings(), which the getter creates if
        /// it is absent.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public bool HasFilter()
        {
            return this.FormatSettings().PrintGridlines();
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void HasFilter(bool value)
        {
            this.FormatSettings().SetPrintGridlines(value);
        }

        /// <summary>
        /// Stored in the print-headings setting of FormatSettings(), which the getter creates if it
        /// is absent.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Boolean FilterApplied()
        {
            return this.FormatSettings().PrintHeadings();
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public void FilterApplied(System.Boolean value)
        {
            this.FormatSettings().SetPrintHeadings(value);
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Int32 MaxUsedIndex()
        {
            return System.Math.Max(this.LastUsedRow(), this.LastUsedColumn());
        }

        /// <summary>
        /// Returns the largest OutlineLevel over all rows, 0 when there are no rows; WriteBiff uses
        /// it to size the outline record.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Int32 LastUsedRow()
        {
            System.Int32 maxLevel = 0;
            for (System.Int32 index = 0; index < this.RowList.Count(); ++index) {
                maxLevel = System.Math.Max(maxLevel, this.RowList.b(index).OutlineLevel());
            }
            return maxLevel;
        }

        /// <summary>
        /// Returns the largest value of c() over all columns, 0 when there are no columns.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public System.Int32 LastUsedColumn()
        {
            System.Int32 maxLevel = 0;
            for (System.Int32 index = 0; index < this.ColumnList.Count(); ++index) {
                maxLevel = System.Math.Max(maxLevel, this.ColumnList.b(index).c());
            }
            return maxLevel;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        public C1.ZenraFen.ConditionalFormatCollection PageSetup()
        {
            return this.conditionalFormats;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        void PageSetup(C1.ZenraFen.ConditionalFormatCollection value)
        {
            this.conditionalFormats = value;
        }

        /// <summary>
        /// Writes a copy of the source cell's formula into the target cell with its references
        /// shifted by the move distance; the source cell is left as it is. Nothing happens when
        /// source and target are the same cell or when the source holds no formula.
        /// </summary>
        public void MoveRange(System.Int32 fromRow, System.Int32 fromColumn, System.Int32 toRow, System.Int32 toColumn)
        {
            if (fromRow == toRow && fromColumn == toColumn) {
                return;
            }
            C1.ZenraFen.Cell2 cell = this.FindCell(fromRow, fromColumn);
            if (cell == null || cell.FormulaObject == null) {
                return;
            }
            this.Book().Sheets().b(this);
            System.Int32 rowDelta = toRow - fromRow;
            System.Int32 columnDelta = toColumn - fromColumn;
            // The formula is cloned for this workbook, and when the clone lacks an owner or tokens
            // it is rebuilt by parsing the source formula's text, so there is a token array to
            // shift.
            C1.ZenraFen.CellFormula formula = cell.FormulaObject.CloneForOwner(this.Book());
            if (!formula.HasOwnerAndTokens()) {
                formula.SetFormulaText(cell.FormulaObject.ToText());
            }
            // Two token families are shifted the same way. Only parts whose flag equals
            // ReferenceFlag.b move; other parts keep their values. Moving from (2,1) to (5,3)
            // gives deltas of 3 rows and 2 columns, so a reference to row 4, column 0 with both
            // flags equal to b becomes row 7, column 2.
            foreach (System.Object token in formula.GetTokenArray()) {
                if (token is C1.ZenraFen.Tokens.CellRefToken) {
                    // Area tokens also carry a last row and column, shifted here by their own
                    // flags; their first row and column are shifted by the code shared with
                    // single-cell tokens that follows.
                    if (token is C1.ZenraFen.Tokens.AreaRefToken) {
                        if (((C1.ZenraFen.Tokens.AreaRefToken)token).GetLastColumnRelative() == C1.ZenraFen.ReferenceFlag.b) {
                            C1.ZenraFen.Tokens.AreaRefToken area = (C1.ZenraFen.Tokens.AreaRefToken)token;
                            area.SetLastColumn(area.GetLastColumn() + columnDelta);
                        }
                        if (((C1.ZenraFen.Tokens.AreaRefToken)token).GetLastRowRelative() == C1.ZenraFen.ReferenceFlag.b) {
                            C1.ZenraFen.Tokens.AreaRefToken area = (C1.ZenraFen.Tokens.AreaRefToken)token;
                            area.SetLastRow(area.GetLastRow() + rowDelta);
                        }
                    }
                    if (((C1.ZenraFen.Tokens.CellRefToken)token).GetColumnRelative() == C1.ZenraFen.ReferenceFlag.b) {
                        C1.ZenraFen.Tokens.CellRefToken reference = (C1.ZenraFen.Tokens.CellRefToken)token;
                        reference.SetFirstColumn(reference.GetFirstColumn() + columnDelta);
                    }
                    if (((C1.ZenraFen.Tokens.CellRefToken)token).GetRowRelative() == C1.ZenraFen.ReferenceFlag.b) {
                        C1.ZenraFen.Tokens.CellRefToken reference = (C1.ZenraFen.Tokens.CellRefToken)token;
                        reference.SetFirstRow(reference.GetFirstRow() + rowDelta);
                    }
                } else if (token is C1.ZenraFen.Tokens.CellReferenceToken) {
                    if (token is C1.ZenraFen.Tokens.AreaReferenceToken) {
                        if (((C1.ZenraFen.Tokens.AreaReferenceToken)token).LastColumnRelative() == C1.ZenraFen.ReferenceFlag.b) {
                            C1.ZenraFen.Tokens.AreaReferenceToken area = (C1.ZenraFen.Tokens.AreaReferenceToken)token;
                            area.LastColumn(area.LastColumn() + columnDelta);
                        }
                        if (((C1.ZenraFen.Tokens.AreaReferenceToken)token).LastRowRelative() == C1.ZenraFen.ReferenceFlag.b) {
                            C1.ZenraFen.Tokens.AreaReferenceToken area = (C1.ZenraFen.Tokens.AreaReferenceToken)token;
                            area.LastRow(area.LastRow() + rowDelta);
                        }
                    }
                    if (((C1.ZenraFen.Tokens.CellReferenceToken)token).ColumnRelative() == C1.ZenraFen.ReferenceFlag.b) {
                        C1.ZenraFen.Tokens.CellReferenceToken reference = (C1.ZenraFen.Tokens.CellReferenceToken)token;
                        reference.Column(reference.Column() + columnDelta);
                    }
                    if (((C1.ZenraFen.Tokens.CellReferenceToken)token).RowRelative() == C1.ZenraFen.ReferenceFlag.b) {
                        C1.ZenraFen.Tokens.CellReferenceToken reference = (C1.ZenraFen.Tokens.CellReferenceToken)token;
                        reference.Row(reference.Row() + rowDelta);
                    }
                }
            }
            // The target cell is created if needed, and the shifted formula is stored as text.
            this.EnsureCell(toRow, toColumn).Formula(formula.ToText());
        }

        /// <summary>
        /// Loads this sheet's content from a file while the workbook is reading; a FormatException
        /// is thrown when there is no owner or ReadInProgress is false. Passing finish as true
        /// calls EndLoad afterwards, so the last sheet loaded in a batch should pass true.
        /// </summary>
        public void LoadFile(System.String fileName, bool finish)
        {
            if (this.Book() == null || this.Book().ReadInProgress == false) {
                System.String message = Strings.WorkbookMustBeLoaded;
                throw new System.FormatException(message);
            }
            // A nonzero StreamOffset marks a sheet from a BIFF file: its records are read from the
            // "Workbook" stream inside the compound file, and both storage and stream are disposed
            // when reading ends.
            if (this.StreamOffset != 0) {
                using (C1.ZenraFen.CompoundStorage storage = C1.ZenraFen.CompoundStorage.OpenFile(fileName)) using (C1.ZenraFen.StorageStream workbookStream = storage.OpenStream("Workbook"))
                        this.ReadBiff(workbookStream);
            } else {
                C1.ZenraFen.XlsxReader reader = new C1.ZenraFen.XlsxReader(this.Book());
                reader.LoadSheetFromFile(fileName, this.Book().Sheets().b(this));
            }
            if (finish) this.Book().EndLoad();
        }

        /// <summary>
        /// Stream form of LoadFile with the same preconditions; the same stream is handed to the
        /// compound storage or to the XLSX reader, depending on StreamOffset.
        /// </summary>
        public void LoadStream(System.IO.Stream stream, System.Boolean finish)
        {
            if (this.Book() == null || this.Book().ReadInProgress == false) {
                System.String message = Strings.WorkbookMustBeLoaded;
                throw new System.FormatException(message);
            }
            if (this.StreamOffset != 0) {
                using (C1.ZenraFen.CompoundStorage storage = C1.ZenraFen.CompoundStorage.OpenFromStream(stream)) using (C1.ZenraFen.StorageStream workbookStream = storage.OpenStream("Workbook"))
                        this.ReadBiff(workbookStream);
            } else {
                C1.ZenraFen.XlsxReader reader = new C1.ZenraFen.XlsxReader(this.Book());
                reader.LoadSheetFromStream(stream, this.Book().Sheets().b(this));
            }
            if (finish) this.Book().EndLoad();
        }

        /// <summary>
        /// Opens the file read-only while still allowing other writers (FileShare.ReadWrite) and
        /// closes it after parsing.
        /// </summary>
        public void ReadCsvFile(System.String fileName)
        {
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                this.ReadCsvStream(file);
        }

        /// <summary>
        /// Reads delimited text into string cells, one line per row. The StreamReader is disposed
        /// at the end, which also closes the caller's stream. Quoting does not carry from one line
        /// to the next, because inQuotes starts false on every line.
        /// </summary>
        public void ReadCsvStream(System.IO.Stream stream)
        {
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.Default)) {
                System.Int32 row = 0;
                // The culture's list separator is the fallback; only its first character is
                // compared while splitting.
                System.String separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                while (reader.Peek() >= 0) {
                    System.Int32 column = 0;
                    System.Boolean inQuotes = false;
                    System.String line = reader.ReadLine();
                    System.Text.StringBuilder text = new System.Text.StringBuilder();
                    // On the first line, punctuation outside double quotes is counted, leaving out
                    // both quote characters, and the most frequent character becomes the separator
                    // for the whole file. In a,b;c,d the comma counts 2 and the semicolon 1, so
                    // the comma wins; with no punctuation at all, the culture separator stays.
                    if (row == 0 && line.Length > 0) {
                        System.Int32 bestCount = 0;
                        System.Boolean quoted = false;
                        System.Collections.Generic.Dictionary<char, System.Int32> counts = new System.Collections.Generic.Dictionary<char, System.Int32>();
                        foreach (System.Char ch in line) {
                            if (ch == '\"') quoted = !quoted;
                            if (!quoted && ch != '"' && ch != '\'' && char.IsPunctuation(ch)) {
                                if (!counts.ContainsKey(ch))
                                    counts.Add(ch, 1);
                                else
                                    counts[ch]++;
                            }
                        }
                        // Only a strictly higher count replaces the current choice, so on a tie
                        // the key enumerated first is kept.
                        foreach (System.Char candidate in counts.Keys) {
                            if (counts[candidate] > bestCount) {
                                separator = new System.String(candidate, 1);
                                bestCount = counts[candidate];
                            }
                        }
                    }
                    System.Int32 index;
                    System.Char current;
                    // A quote met outside quotes opens a quoted field and is dropped. For the line
                    // "a,b",c the comma inside the quotes is kept as text, the closing quote
                    // followed by the separator ends the field, and the result is "a,b" in column
                    // 0 and c in column 1.
                    for (index = 0; index < line.Length; index++) {
                        current = line[index];
                        if (current == '\"' && !inQuotes) {
                            inQuotes = true;
                            continue;
                        }
                        // Inside quotes, a quote looks at the next character and consumes it: a
                        // separator ends the quoted part and is then handled as a separator, a
                        // second quote is appended as a literal quote, and a quote at the end of
                        // the line closes the field and stops the scan.
                        if (current == '\"') {
                            if (inQuotes) {
                                if (index + 1 < line.Length) {
                                    current = line[index + 1];
                                    if (current == separator[0]) inQuotes = false;
                                    index++;
                                } else {
                                    inQuotes = false;
                                    break;
                                }
                            }
                        }
                        // An empty field still advances the column but creates no cell, so a,,b
                        // puts b in column 2 and leaves column 1 without a cell.
                        if (current == separator[0] && !inQuotes) {
                            if (text.Length > 0) {
                                this.SetCsvCell(row, column, text.ToString());
                                text.Remove(0, text.Length);
                            }
                            column++;
                        } else {
                            text.Append(current);
                        }
                    }
                    // The last field has no separator after it, so it is flushed here.
                    if (text.Length > 0)
                        this.SetCsvCell(row, column, text.ToString());
                    row++;
                }
            }
        }

        /// <summary>
        /// Empty text never creates a cell; other text is stored as a string value, and no number
        /// or date parsing takes place.
        /// </summary>
        private void SetCsvCell(System.Int32 row, System.Int32 column, System.String text)
        {
            if (System.String.IsNullOrEmpty(text)) return;
            this.EnsureCell(row, column).Value((object)text);
        }

        public void WriteCsvFile(System.String fileName)
        {
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
                this.WriteCsvStream(file);
        }

        /// <summary>
        /// Writes every cell within the row and column counts as text from CellText, separated by
        /// the culture's list separator (not a separator detected on reading). Lines are separated
        /// by WriteLine before every row except the first, so the output ends without a newline,
        /// and disposing the writer closes the caller's stream.
        /// </summary>
        public void WriteCsvStream(System.IO.Stream stream)
        {
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream, System.Text.Encoding.Default)) {
                System.String separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                for (System.Int32 row = 0; row < this.Rows().Count(); row++) {
                    if (row > 0) writer.WriteLine();
                    for (System.Int32 column = 0; column < this.Columns().Count(); column++) {
                        if (column > 0) writer.Write(separator);
                        System.String text = this.CellText(row, column);
                        // A field holding the separator, a quote, CR or LF is wrapped in quotes
                        // with inner quotes doubled: say "hi" becomes "say ""hi""".
                        if (text.Contains(separator) || text.Contains("\"") || text.Contains("\n") || text.Contains("\r")) {
                            writer.Write('\"');
                            writer.Write(text.Replace("\"", "\"\""));
                            writer.Write('\"');
                        } else
                            writer.Write(text);
                    }
                }
            }
        }

        /// <summary>
        /// Looks through the workbook's defined names that are formulas with BuiltInId 7 for areas
        /// on this sheet alone. An area covering every column gives the title rows, and one
        /// covering every row gives the title columns; outputs stay -1 when nothing matches, and a
        /// later match overwrites an earlier one.
        /// </summary>
        public System.Boolean TryGetPrintTitles(out System.Int32 firstRow, out System.Int32 lastRow, out System.Int32 firstColumn, out System.Int32 lastColumn)
        {
            System.Boolean found = false;
            C1.ZenraFen.Workbook book = this.Book();
            firstRow = lastRow = firstColumn = lastColumn = -1;
            if (book != null) {
                foreach (C1.ZenraFen.NamedRange name in book.DefinedNames()) {
                    if (name.IsFormula() && name.BuiltInId == 7) {
                        foreach (C1.ZenraFen.CellRange4 range in name.Areas()) {
                            C1.ZenraFen.Worksheet[] sheets = range.Sheets();
                            if (sheets.Length == 1 && object.ReferenceEquals(sheets[0], this)) {
                                // A negative last column is taken to mean the last column of the
                                // workbook, so an open-ended area still counts as covering all
                                // columns.
                                System.Int32 rangeLastColumn = range.LastCol() < 0 ? book.MaxColumns() - 1 : range.LastCol();
                                if (range.FirstCol() == 0 && rangeLastColumn == book.MaxColumns() - 1) {
                                    firstRow = range.FirstRow();
                                    lastRow = range.LastRow();
                                    found = true;
                                }
                                // The same test for rows: an area covering the whole sheet matches
                                // both tests and sets rows and columns alike.
                                System.Int32 rangeLastRow = range.LastRow() < 0 ? book.MaxRows() - 1 : range.LastRow();
                                if (range.FirstRow() == 0 && rangeLastRow == book.MaxRows() - 1) {
                                    firstColumn = range.FirstCol();
                                    lastColumn = range.LastCol();
                                    found = true;
                                }
                            }
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Replaces this sheet's print titles with the given rows and columns; a pair with a
        /// negative bound is left out, so (0, 1, -1, -1) sets rows 0 to 1 as titles with no title
        /// columns. Nothing is done without an owner.
        /// </summary>
        public void SetPrintTitles(System.Int32 firstRow, System.Int32 lastRow, System.Int32 firstColumn, System.Int32 lastColumn)
        {
            C1.ZenraFen.Workbook book = this.Book();
            if (book == null) return;
            // Reversed bounds are swapped, so (3, -1) becomes (-1, 3), which still has a negative
            // bound and leaves out the rows.
            if (lastRow < firstRow) {
                System.Int32 swap = lastRow;
                lastRow = firstRow;
                firstRow = swap;
            }
            if (lastColumn < firstColumn) {
                System.Int32 swap = lastColumn;
                lastColumn = firstColumn;
                firstColumn = swap;
            }
            System.Int32 oldFirstRow, oldLastRow, oldFirstColumn, oldLastColumn;
            // Equal titles return without touching the names; different ones remove the old name
            // first, so passing all -1 just clears existing titles.
            if (this.TryGetPrintTitles(out oldFirstRow, out oldLastRow, out oldFirstColumn, out oldLastColumn)) {
                if (oldFirstRow == firstRow && oldLastRow == lastRow && oldFirstColumn == firstColumn && oldLastColumn == lastColumn) return;
                this.RemovePrintTitles();
            }
            System.Collections.Generic.List<C1.ZenraFen.CellRange4> ranges = new System.Collections.Generic.List<C1.ZenraFen.CellRange4>();
            // Title rows span all columns of the workbook and title columns span all rows, which
            // is the shape TryGetPrintTitles recognizes on the way back.
            if (firstRow >= 0 && lastRow >= 0) ranges.Add(new C1.ZenraFen.CellRange4(this, firstRow, lastRow, 0, book.MaxColumns() - 1));
            if (firstColumn >= 0 && lastColumn >= 0) ranges.Add(new C1.ZenraFen.CellRange4(this, 0, book.MaxRows() - 1, firstColumn, lastColumn));
            if (ranges.Count > 0) {
                C1.ZenraFen.NamedRange titles = new C1.ZenraFen.NamedRange(book, "Print_Titles", ranges.ToArray());
                // The name's sheet index is one more than the value Sheets().b(this) returns.
                titles.SheetIndex(1 + book.Sheets().b(this));
                book.DefinedNames().d(titles);
            }
        }

        /// <summary>
        /// Removes the first defined name that TryGetPrintTitles would match for this sheet;
        /// returning right after the removal also ends the enumeration, so the loop never continues
        /// over a collection it has just changed.
        /// </summary>
        private void RemovePrintTitles()
        {
            C1.ZenraFen.Workbook book = this.Book();
            foreach (C1.ZenraFen.NamedRange name in book.DefinedNames()) {
                if (name.IsFormula() && name.BuiltInId == 7) {
                    foreach (C1.ZenraFen.CellRange4 range in name.Areas()) {
                        C1.ZenraFen.Worksheet[] sheets = range.Sheets();
                        if (sheets.Length == 1 && object.ReferenceEquals(sheets[0], this)) {
                            book.DefinedNames().b(name);
                            return;
                        }
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal bool HasFilters()
        {
            return this.FilterCount() > 0;
        }

        /// <summary>
        /// The count is taken from FormatSettings().CountPictures(), which creates the settings if
        /// they are absent; HasFilters() is true when it exceeds 0.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal int FilterCount()
        {
            System.Int32 count = 0;
            count += this.FormatSettings().CountPictures();
            return count;
        }

        /// <summary>
        /// Tries "Sheet" followed by one more than the number from Sheets().d(), moving up until
        /// Sheets().d(name) is false; if d() returns 2 and "Sheet3" exists, the result is "Sheet4".
        /// The loop ends only through the return.
        /// </summary>
        static internal string GenerateUniqueName(C1.ZenraFen.Workbook book)
        {
            System.Int32 index = book.Sheets().d();
            do {
                System.String name = string.Format("Sheet{0}", index + 1);
                if (!book.Sheets().d(name)) {
                    return name;
                }
                index = index + 1;
            } while (true);
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal bool IsWorksheet()
        {
            return this.KindCode == 0;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal string CodeName()
        {
            return this.codeName;
        }

        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal void CodeName(string value)
        {
            this.codeName = value;
        }

        /// <summary>
        /// Moves the stream to StreamOffset, reads the first record and returns the header's
        /// CodePage() when that record is of type RecordType.a and IsSupportedVersion() holds;
        /// otherwise it returns the enum's default value. The stream is left positioned after that
        /// record.
        /// </summary>
        internal C1.ZenraFen.BiffVersion DetectVersion(System.IO.Stream stream)
        {
            stream.Position = StreamOffset;
            C1.ZenraFen.BiffReader reader = new C1.ZenraFen.BiffReader(stream);
            reader.LoadNextBlock();
            if (reader.Type() == C1.ZenraFen.RecordType.a) {
                C1.ZenraFen.PageSetupRecord header = new C1.ZenraFen.PageSetupRecord(reader);
                if (header.IsSupportedVersion()) return header.CodePage();
            }
            return default(C1.ZenraFen.BiffVersion);
        }

        /// <summary>
        /// Loads the sheet's substream: the first record must be a supported header whose
        /// CodePage() equals BiffVersion.c, and then records are handled one by one until
        /// RecordType.b. Record types without a case here are dropped. RecordCache is reset first,
        /// so a second read does not replay stale records.
        /// </summary>
        internal void ReadBiff(System.IO.Stream stream)
        {
            System.Boolean hasPanes = false;
            RecordCache = null;
            stream.Position = (long)StreamOffset;
            C1.ZenraFen.BiffReader reader = new C1.ZenraFen.BiffReader(stream);
            reader.LoadNextBlock();
            if (reader.Type() != C1.ZenraFen.RecordType.a) C1.ZenraFen.Workbook.ThrowFormatError(Strings.InvalidFileFormat);
            C1.ZenraFen.PageSetupRecord header = new C1.ZenraFen.PageSetupRecord(reader);
            if (!header.IsSupportedVersion() || header.CodePage() != C1.ZenraFen.BiffVersion.c) C1.ZenraFen.Workbook.ThrowFormatError(Strings.InvalidFileFormat);
            while (true) {
                reader.LoadNextBlock();
                // The end record stops the loop before the switch; any record appearing after it
                // is not read.
                if (reader.Type() == C1.ZenraFen.RecordType.b) break;
                switch (reader.Type()) {
                case C1.ZenraFen.RecordType.k:
                    this.LastColumnSetting = reader.ReadUInt16();
                    this.ColumnLimitValue = reader.ReadUInt16();
                    break;
                // When both width records appear, the one read later wins. A stored 8 becomes 8 ×
                // 256 × 1.15 = 2355 units, while the other record carries the units directly.
                case C1.ZenraFen.RecordType.l:
                    this.DefaultColumnWidthUnits = (System.UInt16)Math.Round((double)(reader.ReadUInt16() * 256 * 1.15f));
                    break;
                case C1.ZenraFen.RecordType.m:
                    this.DefaultColumnWidthUnits = reader.ReadUInt16();
                    break;
                case C1.ZenraFen.RecordType.o:
                    this.Columns().ReadColumnRecord(reader);
                    break;
                case C1.ZenraFen.RecordType.n:
                    this.Rows().ReadRowRecord(reader);
                    break;
                case C1.ZenraFen.RecordType.u:
                case C1.ZenraFen.RecordType.s:
                case C1.ZenraFen.RecordType.t:
                case C1.ZenraFen.RecordType.p:
                case C1.ZenraFen.RecordType.y:
                case C1.ZenraFen.RecordType.q:
                case C1.ZenraFen.RecordType.aa:
                case C1.ZenraFen.RecordType.z:
                case C1.ZenraFen.RecordType.r:
                    C1.ZenraFen.Cell2.ReadCellRecord(this, reader);
                    break;
                case C1.ZenraFen.RecordType.am:
                case C1.ZenraFen.RecordType.an:
                case C1.ZenraFen.RecordType.ar:
                case C1.ZenraFen.RecordType.@as:
                case C1.ZenraFen.RecordType.at:
                case C1.ZenraFen.RecordType.au:
                case C1.ZenraFen.RecordType.aj:
                case C1.ZenraFen.RecordType.ak:
                case C1.ZenraFen.RecordType.aq:
                case C1.ZenraFen.RecordType.ao:
                case C1.ZenraFen.RecordType.ap:
                case C1.ZenraFen.RecordType.aw:
                case C1.ZenraFen.RecordType.av:
                    this.FormatSettings().LoadRecord(reader);
                    break;
                // A count, then four 16-bit values per range, in the order WriteBiff writes them:
                // first row, last row, first column, last column.
                case C1.ZenraFen.RecordType.ad: {
                    System.Int32 count = reader.ReadUInt16();
                    for (System.Int32 i = 0; i < count; i++) {
                        C1.ZenraFen.CellRange4 merge = new C1.ZenraFen.CellRange4(reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16());
                        this.MergeRanges.Add(merge);
                    }
                    break;
                }
                // After the skipped fields come the active index and a count of ranges, each with
                // 16-bit rows and 8-bit columns; PrintRanges is cleared first so the default range
                // from Initialize does not remain.
                case C1.ZenraFen.RecordType.a5: {
                    reader.ReadByte();
                    reader.ReadUInt16();
                    reader.ReadUInt16();
                    System.Int32 activeIndex = reader.ReadUInt16();
                    System.Int32 count = reader.ReadUInt16();
                    this.PrintRanges.Clear();
                    for (System.Int32 i = 0; i < count; i++) {
                        C1.ZenraFen.CellRange4 selection = new C1.ZenraFen.CellRange4(this, reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadByte(), reader.ReadByte());
                        this.PrintRanges.Add(selection);
                    }
                    this.PrintRanges.ActiveIndex(activeIndex);
                    break;
                }
                // The link's range is clipped to the sheet's limits, and the address is stored as
                // TextValue in every cell of the range, creating the cells as needed.
                case C1.ZenraFen.RecordType.ae: {
                    C1.ZenraFen.HyperlinkRecord link = new C1.ZenraFen.HyperlinkRecord(reader);
                    System.Int32 linkFirstRow = System.Math.Max(0, (System.Int32)link.firstRow);
                    System.Int32 linkFirstColumn = System.Math.Max(0, (System.Int32)link.firstColumn);
                    System.Int32 linkLastRow = System.Math.Min((System.Int32)link.lastRow, this.Book().MaxRows() - 1);
                    System.Int32 linkLastColumn = System.Math.Min((System.Int32)link.lastColumn, this.Book().MaxColumns() - 1);
                    for (System.Int32 r = linkFirstRow; r <= linkLastRow; r++)
                        for (System.Int32 c = linkFirstColumn; c <= linkLastColumn; c++)
                            this.EnsureCell(r, c).TextValue = link.address;
                    break;
                }
                // A nested record of the header type makes every record up to the next end record
                // be skipped, so the outer loop does not stop at that inner end.
                case C1.ZenraFen.RecordType.a:
                    do reader.LoadNextBlock();
                    while (reader.Type() != C1.ZenraFen.RecordType.b);
                    break;
                case C1.ZenraFen.RecordType.ag:
                    this.IsSaved(reader.ReadInt16() == 0 ? false : true);
                    break;
                // The option bits match SheetOptionFlags. The ActiveSheet bit passes the result of
                // Sheets().b(this) to Sheets().d.
                case C1.ZenraFen.RecordType.a4: {
                    System.Int16 options = reader.ReadInt16();
                    if ((options & 0x0200) != 0) {
                        this.Book().Sheets().d(this.Book().Sheets().b(this));
                    }
                    // Each hide flag is the inverse of its Show bit, so a cleared ShowGridlines
                    // bit means HideGridlinesFlag is true.
                    this.HideGridlinesFlag = (options & 0x0002) == 0;
                    this.HideRowHeadersFlag = (options & 0x0004) == 0;
                    this.HideColumnHeadersFlag = (options & 0x0010) == 0;
                    // The Outlined bit is remembered so that a later pane record is applied only
                    // when this record has announced panes; a pane record met before this record
                    // is ignored.
                    hasPanes = (options & 0x0008) != 0;
                    reader.ReadInt16();
                    reader.ReadInt16();
                    this.TabColorIndex = reader.ReadInt16();
                    break;
                }
                // The zoom is stored as a fraction: 3 over 2 gives 100 × 3 / 2 = 150. A zero
                // denominator is skipped, and the Zoom setter clamps the result.
                case C1.ZenraFen.RecordType.ax: {
                    System.Int32 zoomNumerator = reader.ReadInt16();
                    System.Int32 zoomDenominator = reader.ReadInt16();
                    if (zoomDenominator != 0) this.Zoom(100 * zoomNumerator / zoomDenominator);
                    break;
                }
                // The first two values, frozen columns then frozen rows, match the order WriteBiff
                // writes; the rest of the record is not read.
                case C1.ZenraFen.RecordType.a6:
                    if (!hasPanes) break;
                    this.Columns().a(reader.ReadInt16());
                    this.Rows().a(reader.ReadInt16());
                    break;
                // Only the low seven bits of the color word are used; 127 means transparent, which
                // is the value WriteBiff writes for a transparent custom color.
                case C1.ZenraFen.RecordType.cj: {
                    reader.ReadInt16();
                    reader.ReadInt16();
                    reader.ReadBytes(8);
                    reader.ReadInt32();
                    System.Int16 colorIndex = (System.Int16)(reader.ReadInt32() & 0x0000007f);
                    this.CustomColorValue = colorIndex != 127 ? C1.ZenraFen.SellaRex2.IndexToColor((System.Int32)colorIndex) : System.Drawing.Color.Transparent;
                    break;
                }
                case C1.ZenraFen.RecordType.bz:
                    this.PrintTitleRowStart = reader.ReadUInt16();
                    this.PrintTitleColumnStart = reader.ReadUInt16();
                    reader.ReadUInt16();
                    reader.ReadUInt16();
                    break;
                // The record and what follows up to the limit given by ReadRecordsUpTo are cached.
                // When the next record is of type h, the three records from there on are copied
                // raw, with any type h relabeled as bl before caching.
                case C1.ZenraFen.RecordType.bq: {
                    if (RecordCache == null) RecordCache = new C1.ZenraFen.BiffRecordCollection();
                    RecordCache.ReadRecordsUpTo(reader, 2);
                    if (reader.PeekRecordType() != C1.ZenraFen.RecordType.h) break;
                    for (System.Int32 i = 0; i < 3; i++) {
                        reader.LoadNextBlock();
                        C1.ZenraFen.RecordType recordType = reader.Type();
                        System.Byte[] data = reader.GetRecordBytes();
                        if (recordType == C1.ZenraFen.RecordType.h) recordType = C1.ZenraFen.RecordType.bl;
                        RecordCache.Add(new C1.ZenraFen.BiffRecord(recordType, data));
                    }
                    break;
                }
                case C1.ZenraFen.RecordType.bu:
                case C1.ZenraFen.RecordType.bv:
                    this.PageSetup().Read(reader);
                    break;
                case C1.ZenraFen.RecordType.a8:
                case C1.ZenraFen.RecordType.br:
                case C1.ZenraFen.RecordType.bp:
                case C1.ZenraFen.RecordType.ah:
                case C1.ZenraFen.RecordType.bo:
                case C1.ZenraFen.RecordType.bj:
                case C1.ZenraFen.RecordType.bi:
                case C1.ZenraFen.RecordType.bh:
                case C1.ZenraFen.RecordType.ca:
                case C1.ZenraFen.RecordType.cb:
                case C1.ZenraFen.RecordType.ai:
                case C1.ZenraFen.RecordType.bk:
                case C1.ZenraFen.RecordType.bl:
                case C1.ZenraFen.RecordType.bm:
                case C1.ZenraFen.RecordType.cc:
                case C1.ZenraFen.RecordType.bs:
                case C1.ZenraFen.RecordType.cd:
                case C1.ZenraFen.RecordType.ce:
                case C1.ZenraFen.RecordType.cf:
                case C1.ZenraFen.RecordType.b2:
                case C1.ZenraFen.RecordType.cg:
                case C1.ZenraFen.RecordType.ch:
                case C1.ZenraFen.RecordType.ci:
                case C1.ZenraFen.RecordType.bn:
                case C1.ZenraFen.RecordType.b6:
                case C1.ZenraFen.RecordType.b7:
                case C1.ZenraFen.RecordType.b8:
                case C1.ZenraFen.RecordType.b9:
                case C1.ZenraFen.RecordType.b5:
                case C1.ZenraFen.RecordType.bt:
                    // All of these record types are stored raw in RecordCache and written back
                    // unchanged by WriteBiff.
                    if (RecordCache == null) RecordCache = new C1.ZenraFen.BiffRecordCollection();
                    RecordCache.ReadRecords(reader);
                    break;
                // Each entry holds an index stored one higher than the row, followed by two
                // skipped values. Only a stored value of 2 or more (a row index above 0) is
                // applied, so WriteBiff's entry for row 0, stored as 1, is not restored here.
                case C1.ZenraFen.RecordType.bx: {
                    System.Int32 count = reader.ReadInt16();
                    for (System.Int32 i = 0; i < count; i++) {
                        System.Int32 index = reader.ReadInt16() - 1;
                        reader.ReadInt16();
                        reader.ReadInt16();
                        if (index > 0) {
                            while (this.Rows().Count() <= index) this.Rows().AddNew();
                            this.Rows().b(index).b(true);
                        }
                    }
                    break;
                }
                // The column version of the previous case, with the same one-higher indexes and
                // the same skip of column 0.
                case C1.ZenraFen.RecordType.bw: {
                    System.Int32 count = reader.ReadInt16();
                    for (System.Int32 i = 0; i < count; i++) {
                        System.Int32 index = reader.ReadInt16() - 1;
                        reader.ReadInt16();
                        reader.ReadInt16();
                        if (index > 0) {
                            while (this.Columns().Count() <= index) this.Columns().AddNew();
                            this.Columns().b(index).b(true);
                        }
                    }
                    break;
                }
                }
            }
            // The cached records are processed only after the whole substream has been read, so
            // the parser sees every record of the sheet.
            this.ApplyConditionalFormats();
        }

        /// <summary>
        /// Runs DrawingParser over RecordCache only when the sheet has an owner, the owner's
        /// SuppressCalc() is false and the cache holds at least one record.
        /// </summary>
        internal void ApplyConditionalFormats()
        {
            if (this.OwnerWorkbook != null && OwnerWorkbook.SuppressCalc() == false && this.RecordCache != null && this.RecordCache.Count > 0) {
                C1.ZenraFen.DrawingParser parser = new C1.ZenraFen.DrawingParser(this.RecordCache, this);
                parser.ProcessRecords();
            }
        }

        /// <summary>
        /// Ensures a cache exists and lets DrawingWriter add records to it; an empty cache is then
        /// set back to null so nothing is replayed. Without an owner, or with SuppressCalc() true,
        /// the cache is kept as it is, possibly newly created and empty.
        /// </summary>
        internal void WriteConditionalFormats()
        {
            if (this.RecordCache == null) this.RecordCache = new C1.ZenraFen.BiffRecordCollection();
            if (this.OwnerWorkbook != null && OwnerWorkbook.SuppressCalc() == false) {
                C1.ZenraFen.DrawingWriter drawing = new C1.ZenraFen.DrawingWriter(this.RecordCache, this);
                drawing.WriteRecords();
                if (this.RecordCache.Count == 0) this.RecordCache = null;
            }
        }

        /// <summary>
        /// Writes the sheet header record with the same fields the reading constructor takes, in
        /// the same order. It writes whatever StreamOffset holds at the time; WriteBiff is what
        /// sets it to the start of the substream.
        /// </summary>
        internal void WriteHeader(C1.ZenraFen.BiffWriter writer)
        {
            writer.BeginRecord((C1.ZenraFen.RecordType)(0x85));
            writer.WriteUInt32(this.StreamOffset);
            writer.WriteByte(this.VisibilityCode);
            writer.WriteByte(this.KindCode);
            writer.WriteStringWide(this.SheetNameValue);
            writer.EndRecord();
        }

        /// <summary>
        /// Writes the whole substream: header, settings, breaks, widths, dimensions, rows and
        /// cells, window options, zoom, panes, tab color, selection, merges, outline sizes,
        /// PageSetup() records, cached records and the end record. StreamOffset is recorded first
        /// so that a header written later points here. Owner-only members such as Book() are
        /// called, so the sheet needs an owner.
        /// </summary>
        internal void WriteBiff(System.IO.Stream stream)
        {
            this.StreamOffset = (System.UInt32)stream.Position;
            C1.ZenraFen.BiffWriter writer = new C1.ZenraFen.BiffWriter(stream);
            C1.ZenraFen.PageSetupRecord header = new C1.ZenraFen.PageSetupRecord(C1.ZenraFen.BiffVersion.c);
            header.Write(writer);
            writer.BeginRecord((C1.ZenraFen.RecordType)13);
            writer.WriteInt16((System.Int16)this.Book().CalcMode());
            writer.EndRecord();
            // The settings are checked through the field so that writing never creates a
            // PageSetup; the two flag records are written only when set.
            if (this.FormatSettingsValue != null) {
                if (this.FormatSettings().Draft()) {
                    writer.BeginRecord(C1.ZenraFen.RecordType.aj);
                    writer.WriteInt16((System.Int16)(0x0001));
                    writer.EndRecord();
                }
                if (this.FormatSettings().BlackAndWhite()) {
                    writer.BeginRecord(C1.ZenraFen.RecordType.ak);
                    writer.WriteInt16((System.Int16)(0x0001));
                    writer.EndRecord();
                }
            }
            writer.BeginRecord(C1.ZenraFen.RecordType.k);
            // Only the low 12 bits of LastColumnSetting are written.
            writer.WriteUInt16((System.UInt16)(this.LastColumnSetting & 0x0fff));
            writer.WriteUInt16(this.ColumnLimitValue);
            writer.EndRecord();
            if (this.FormatSettingsValue != null) this.FormatSettings().SaveRecords(writer);
            // Row breaks are counted first because the record starts with the count; each entry
            // stores the row index plus one, then 0 and 0x00ff.
            System.Int32 breakCount = 0;
            for (System.Int32 i = 0; i < this.Rows().Count(); i++) {
                if (this.Rows().b(i).Flagged()) breakCount++;
            }
            if (breakCount > 0) {
                writer.BeginRecord(C1.ZenraFen.RecordType.bx);
                writer.WriteInt16((System.Int16)breakCount);
                for (System.Int32 i = 0; i < this.Rows().Count(); i++) {
                    if (this.Rows().b(i).Flagged()) {
                        writer.WriteInt16((System.Int16)(i + 1));
                        writer.WriteInt16((System.Int16)(0x0000));
                        writer.WriteInt16((System.Int16)(0x00ff));
                    }
                }
                writer.EndRecord();
            }
            breakCount = 0;
            // The same for columns, whose entries end with -1 instead of 0x00ff.
            for (System.Int32 i = 0; i < this.Columns().Count(); i++) {
                if (this.Columns().b(i).f()) breakCount++;
            }
            if (breakCount > 0) {
                writer.BeginRecord(C1.ZenraFen.RecordType.bw);
                writer.WriteInt16((System.Int16)breakCount);
                for (System.Int32 i = 0; i < this.Columns().Count(); i++) {
                    if (this.Columns().b(i).f()) {
                        writer.WriteInt16((System.Int16)(i + 1));
                        writer.WriteInt16((System.Int16)(0x0000));
                        writer.WriteInt16((System.Int16)(-1));
                    }
                }
                writer.EndRecord();
            }
            // A saved sheet writes three records, each holding 1.
            if (this.IsSaved()) {
                writer.BeginRecord(C1.ZenraFen.RecordType.ag);
                writer.WriteInt16((System.Int16)(0x0001));
                writer.EndRecord();
                writer.BeginRecord((C1.ZenraFen.RecordType)99);
                writer.WriteInt16((System.Int16)(0x0001));
                writer.EndRecord();
                writer.BeginRecord((C1.ZenraFen.RecordType)221);
                writer.WriteInt16((System.Int16)(0x0001));
                writer.EndRecord();
            }
            writer.BeginRecord(C1.ZenraFen.RecordType.l);
            // The units are divided by 256 as integers before the float division: 2355 / 256 = 9,
            // and 9 / 1.15 = 7.83, which rounds to 8, matching the 8 that Initialize started from.
            writer.WriteUInt16((System.UInt16)Math.Round((double)(this.DefaultColumnWidthUnits / 256 / 1.15f)));
            writer.EndRecord();
            writer.BeginRecord(C1.ZenraFen.RecordType.m);
            writer.WriteUInt16(this.DefaultColumnWidthUnits);
            writer.EndRecord();
            this.Columns().WriteColumns(writer);
            System.Int32 rowCount = this.Rows().Count();
            System.Int32 columnCount = this.Columns().Count();
            // The dimension counts are widened to cover merge ranges beyond the stored rows and
            // columns: with 10 rows and a merge ending at row 14, rowCount becomes 15.
            foreach (C1.ZenraFen.CellRange4 merge in this.MergeRanges) {
                rowCount = System.Math.Max(rowCount, merge.LastRow() + 1);
                columnCount = Math.Max(columnCount, merge.LastCol() + 1);
            }
            writer.BeginRecord((C1.ZenraFen.RecordType)512);
            writer.WriteInt32((System.Int32)0);
            writer.WriteInt32(rowCount);
            writer.WriteInt16((System.Int16)(0x0000));
            writer.WriteInt16((System.Int16)columnCount);
            writer.WriteInt16((System.Int16)(0x0000));
            writer.EndRecord();
            this.Rows().WriteRows(writer);
            // Cell2.WriteCellRun returns the number of columns it consumed, and the loop advances
            // by that amount, so it must return at least 1 or the loop never ends.
            for (System.Int32 row = 0; row < this.Rows().Count(); row++) {
                System.Int32 column = 0;
                while (column < this.Columns().Count())
                    column = column + C1.ZenraFen.Cell2.WriteCellRun(this, writer, row, column);
            }
            // Starts from DefaultOptions; the sheet is marked active and selected when
            // Sheets().b(this) equals Sheets().c().
            C1.ZenraFen.Worksheet.SheetOptionFlags options = C1.ZenraFen.Worksheet.DefaultOptions;
            if (this.Book().Sheets().b(this) == this.Book().Sheets().c()) {
                options = options | C1.ZenraFen.Worksheet.SheetOptionFlags.ActiveSheet;
                options = options | C1.ZenraFen.Worksheet.SheetOptionFlags.SelectedSheet;
            }
            if (this.HideGridlinesFlag) options = options & ~C1.ZenraFen.Worksheet.SheetOptionFlags.ShowGridlines;
            if (this.HideRowHeadersFlag) options = options & ~C1.ZenraFen.Worksheet.SheetOptionFlags.ShowRowHeaders;
            if (this.HideColumnHeadersFlag) options = options & ~C1.ZenraFen.Worksheet.SheetOptionFlags.ShowColumnHeaders;
            // Any nonzero scroll position sets both the Outlined and HasPanes bits, the first of
            // which is what ReadBiff tests before accepting a pane record.
            if (this.Rows().ScrollPosition() > 0 || this.Columns().ScrollPosition() > 0) {
                options = options | C1.ZenraFen.Worksheet.SheetOptionFlags.Outlined;
                options = options | C1.ZenraFen.Worksheet.SheetOptionFlags.HasPanes;
            }
            // A nonzero tab color index clears the TabColored bit from the defaults.
            if (this.TabColorIndex != 0) options = options & ~C1.ZenraFen.Worksheet.SheetOptionFlags.TabColored;
            System.Int32 frozenRows = this.Rows().ScrollPosition();
            System.Int32 frozenColumns = this.Columns().ScrollPosition();
            System.Int32 rowSplit = this.FrozenRowCount();
            System.Int32 columnSplit = this.FrozenColumnCount();
            writer.BeginRecord(C1.ZenraFen.RecordType.a4);
            writer.WriteInt16((System.Int16)options);
            // FrozenRowCount and FrozenColumnCount exceed the scroll positions only when every row
            // or column before the split is hidden, and only then are the scroll positions
            // written; otherwise two zeros are written.
            if (frozenRows < rowSplit || frozenColumns < columnSplit) {
                writer.WriteInt16((System.Int16)frozenRows);
                writer.WriteInt16((System.Int16)frozenColumns);
            } else {
                writer.WriteInt16((System.Int16)(0x0000));
                writer.WriteInt16((System.Int16)(0x0000));
            }
            writer.WriteInt16(this.TabColorIndex);
            writer.WriteInt16((System.Int16)(0x0000));
            writer.WriteInt16((System.Int16)(0x0000));
            writer.WriteInt16((System.Int16)(0x0000));
            writer.WriteInt32(0);
            writer.EndRecord();
            if (this.ZoomValue != 100) {
                writer.BeginRecord(C1.ZenraFen.RecordType.ax);
                // The zoom is reduced to lowest terms: 150 and 100 share 50, so 3 and 2 are
                // written, and ReadBiff turns them back into 150.
                System.Int32 divisor = C1.ZenraFen.Worksheet.GreatestCommonDivisor(this.ZoomValue, 100);
                writer.WriteInt16((System.Int16)(this.ZoomValue / divisor));
                writer.WriteInt16((System.Int16)(100 / divisor));
                writer.EndRecord();
            }
            // The pane record holds the frozen columns and rows, the computed splits, and the
            // value from PrintTitlesKind() cast to a byte.
            if (this.Rows().ScrollPosition() > 0 || this.Columns().ScrollPosition() > 0) {
                System.Byte activePane = (System.Byte)PrintTitlesKind();
                writer.BeginRecord(C1.ZenraFen.RecordType.a6);
                writer.WriteInt16((System.Int16)frozenColumns);
                writer.WriteInt16((System.Int16)frozenRows);
                writer.WriteInt16((System.Int16)rowSplit);
                writer.WriteInt16((System.Int16)columnSplit);
                writer.WriteByte(activePane);
                writer.WriteByte((System.Byte)0);
                writer.EndRecord();
            }
            // Unless SellaRex2.IsZeroArgb holds for the custom color, the record is written with
            // the color's index, or 127 for a transparent color, which ReadBiff reads back as
            // Transparent.
            if (!C1.ZenraFen.SellaRex2.IsZeroArgb(this.CustomColorValue)) {
                writer.BeginRecord(C1.ZenraFen.RecordType.cj);
                writer.WriteInt16((System.Int16)(0x0862));
                writer.WriteInt16((System.Int16)(0x0000));
                writer.WriteInt32(0);
                writer.WriteInt32(0);
                writer.WriteInt32(20);
                writer.WriteInt32((System.Int32)(!C1.ZenraFen.SellaRex2.IsTransparent(this.CustomColorValue) ? C1.ZenraFen.SellaRex2.ColorToIndex(this.CustomColorValue) : 127));
                writer.EndRecord();
            }
            writer.BeginRecord(C1.ZenraFen.RecordType.a5);
            writer.WriteByte((System.Byte)(0x03));
            System.Int32 activeIndex = this.PrintRanges.ActiveIndex();
            // With no ranges, a single A1 range stands in and the count is 1. The active index is
            // written without checking its range.
            C1.ZenraFen.CellRange4 activeRange = PrintRanges.Count() > 0 ? PrintRanges.Item(activeIndex) : new C1.ZenraFen.CellRange4(this, "A1");
            System.Int32 selectionCount = this.PrintRanges.Count() > 0 ? this.PrintRanges.Count() : 1;
            writer.WriteUInt16((System.UInt16)activeRange.FirstRow());
            writer.WriteUInt16((System.UInt16)activeRange.FirstCol());
            writer.WriteInt16((System.Int16)activeIndex);
            writer.WriteInt16((System.Int16)selectionCount);
            for (System.Int32 i = 0; i < selectionCount; i++) {
                C1.ZenraFen.CellRange4 range = this.PrintRanges.Count() > 0 ? this.PrintRanges.Item(i) : activeRange;
                writer.WriteUInt16((System.UInt16)range.FirstRow());
                writer.WriteUInt16((System.UInt16)range.LastRow());
                // Columns are written as single bytes, so only the low eight bits of a column
                // above 255 are kept.
                writer.WriteByte((System.Byte)range.FirstCol());
                writer.WriteByte((System.Byte)range.LastCol());
            }
            writer.EndRecord();
            // Merge ranges are written at most 1024 per record: 2500 ranges give records of 1024,
            // 1024 and 452.
            if (this.MergeRanges != null && MergeRanges.Count() > 0) {
                System.Int32 start = 0;
                System.Int32 remaining = MergeRanges.Count();
                while (remaining > 0) {
                    System.Int32 chunk = System.Math.Min(remaining, 1024);
                    writer.BeginRecord(C1.ZenraFen.RecordType.ad);
                    writer.WriteInt16((System.Int16)chunk);
                    for (System.Int32 i = start; i < start + chunk; i++) {
                        C1.ZenraFen.CellRange4 merge = MergeRanges.Item(i);
                        writer.WriteInt16((System.Int16)merge.FirstRow());
                        writer.WriteInt16((System.Int16)merge.LastRow());
                        writer.WriteInt16((System.Int16)merge.FirstCol());
                        writer.WriteInt16((System.Int16)merge.LastCol());
                    }
                    writer.EndRecord();
                    remaining -= chunk;
                    start += chunk;
                }
            }
            writer.BeginRecord(C1.ZenraFen.RecordType.bz);
            System.Int32 rowLevels = this.LastUsedRow();
            System.Int32 columnLevels = this.LastUsedColumn();
            // Each dimension with outline levels writes its start value, 41 when it is 0, and its
            // largest level plus one; a maximum level of 2 with PrintTitleRowStart 0 writes 41 and
            // 3, and no levels write 0 and 0.
            writer.WriteUInt16((System.UInt16)(rowLevels > 0 ? PrintTitleRowStart == 0 ? 41 : PrintTitleRowStart : 0));
            writer.WriteUInt16((System.UInt16)(columnLevels > 0 ? this.PrintTitleColumnStart == 0 ? 41 : this.PrintTitleColumnStart : 0));
            writer.WriteUInt16((System.UInt16)(rowLevels > 0 ? rowLevels + 1 : 0));
            writer.WriteUInt16((System.UInt16)(columnLevels > 0 ? columnLevels + 1 : 0));
            writer.EndRecord();
            this.PageSetup().Write(writer);
            // Lets DrawingWriter add its records to the cache before the cache is replayed, so
            // they come before the end record.
            this.WriteConditionalFormats();
            if (this.RecordCache != null)
                this.RecordCache.WriteRecords(writer);
            writer.BeginRecord(C1.ZenraFen.RecordType.b);
            writer.EndRecord();
        }

        /// <summary>
        /// Sums the heights of rows 0 to rowCount - 1. A row beyond the list or with Height() -1
        /// uses ColumnLimit(): heights 300, -1 and 400 with the limit at 255 total 955.
        /// </summary>
        internal System.Int32 RowOffset(System.Int32 rowCount)
        {
            System.Int32 total = 0;
            for (System.Int32 row = 0; row < rowCount; row++) {
                System.Int32 height = row < RowList.Count() ? this.RowList.b(row).Height() : -1;
                if (height == -1)
                    height = this.ColumnLimit();
                total += height;
            }
            return total;
        }

        /// <summary>
        /// Sums column widths from k() the same way, with DefaultColumnWidth() for missing columns
        /// or -1 widths.
        /// </summary>
        internal System.Int32 ColumnOffset(System.Int32 columnCount)
        {
            System.Int32 total = 0;
            for (System.Int32 column = 0; column < columnCount; column++) {
                System.Int32 width = column < ColumnList.Count() ? this.ColumnList.b(column).k() : -1;
                if (width == -1)
                    width = this.DefaultColumnWidth();
                total += width;
            }
            return total;
        }

        /// <summary>
        /// The row containing offset when counting from row 0; the leftover offset inside that row
        /// is discarded.
        /// </summary>
        internal System.Int32 RowAtOffset(System.Int32 offset)
        {
            System.Int32 remainder;
            return RowAtOffsetFromOut(0, offset, out remainder);
        }

        internal System.Int32 RowAtOffsetFrom(System.Int32 start, System.Int32 offset)
        {
            System.Int32 remainder;
            return this.RowAtOffsetFromOut(start, offset, out remainder);
        }

        /// <summary>
        /// Walks rows from start, adding heights until the offset is reached. With rows of 20, an
        /// offset of 50 gives total 60 at row 2, so the result is row 2 with remainder 50 - 60 + 20
        /// = 10. An offset of exactly 40 lands on a boundary and returns row 2 with remainder 0.
        /// </summary>
        internal System.Int32 RowAtOffsetFromOut(System.Int32 start, System.Int32 offset, out System.Int32 remainder)
        {
            System.Int32 total = 0;
            // Without an owner, 32767 is used as the last row.
            System.Int32 lastRow = OwnerWorkbook != null ? OwnerWorkbook.MaxRows() - 1 : 32767;
            for (System.Int32 row = start; ;) {
                System.Int32 height = row < this.RowList.Count() ? this.RowList.b(row).Height() : -1;
                if (height == -1) height = this.ColumnLimit();
                total += height;
                // The last row is checked before the offset, so an offset past the end of the
                // sheet returns that row with remainder 0.
                if (row == lastRow) {
                    remainder = 0;
                    return row;
                }
                if (total >= offset) {
                    if (total == offset) {
                        remainder = 0;
                        return row + 1;
                    } else {
                        // The remainder is the distance from the top of the returned row: the
                        // offset minus the total before this row.
                        remainder = offset - total + height;
                        return row;
                    }
                }
                row++;
            }
        }

        /// <summary>
        /// Column form of RowAtOffset; it also discards the remainder.
        /// </summary>
        internal System.Int32 ColumnAtOffset(System.Int32 offset)
        {
            return this.ColumnAtOffsetFrom(0, offset);
        }

        internal System.Int32 ColumnAtOffsetFrom(System.Int32 start, System.Int32 offset)
        {
            System.Int32 remainder;
            return this.ColumnAtOffsetFromOut(start, offset, out remainder);
        }

        /// <summary>
        /// The column form of RowAtOffsetFromOut: widths from k(), DefaultColumnWidth() for missing
        /// ones, and 32767 as the last column without an owner.
        /// </summary>
        internal System.Int32 ColumnAtOffsetFromOut(System.Int32 start, System.Int32 offset, out System.Int32 remainder)
        {
            System.Int32 total = 0;
            System.Int32 lastColumn = OwnerWorkbook != null ? OwnerWorkbook.MaxColumns() - 1 : 32767;
            for (System.Int32 column = start; ;) {
                System.Int32 width = column < this.ColumnList.Count() ? this.ColumnList.b(column).k() : -1;
                if (width == -1) width = this.DefaultColumnWidth();
                total += width;
                if (column == lastColumn) {
                    remainder = 0;
                    return column;
                }
                if (total >= offset) {
                    if (total == offset) {
                        remainder = 0;
                        return column + 1;
                    } else {
                        remainder = offset - total + width;
                        return column;
                    }
                }
                column++;
            }
        }

        /// <summary>
        /// Scales units, 1024 per full column, to the column's width with half a unit added before
        /// rounding: 300 units of a 64-wide column give 18.75 + 0.5 = 19.25, so 19.
        /// </summary>
        internal System.UInt16 ColumnWidthFor(System.Int32 column, System.Int32 units)
        {
            System.Int32 width = -1;
            if (column < this.Columns().Count())
                width = this.Columns().b(column).k();
            if (width == -1)
                width = this.DefaultColumnWidth();
            return (System.UInt16)(Math.Round((double)((float)units * (float)width / 1024f + 0.5f)));
        }

        /// <summary>
        /// The row form, with 256 units per full row and ColumnLimit() as the height of a row
        /// without its own.
        /// </summary>
        internal System.UInt16 RowHeightFor(System.Int32 row, System.Int32 units)
        {
            System.Int32 height = -1;
            if (row < this.Rows().Count())
                height = this.Rows().b(row).Height();
            if (height == -1)
                height = this.ColumnLimit();
            return (System.UInt16)(Math.Round((double)((float)units * (float)height / 256f + 0.5f)));
        }

        /// <summary>
        /// Inverse of ColumnWidthFor: 19 in a 64-wide column gives (19 - 0.5) × 1024 / 64 = 296, so
        /// converting back and forth need not return the original 300.
        /// </summary>
        internal System.UInt16 ColumnUnitsFromPixels(System.Int32 column, System.Int32 pixels)
        {
            System.Int32 width = -1;
            if (column < this.Columns().Count())
                width = this.Columns().b(column).k();
            if (width == -1)
                width = this.DefaultColumnWidth();
            return (System.UInt16)(Math.Round((double)((pixels - 0.5f) * 1024f / width)));
        }

        /// <summary>
        /// Inverse of RowHeightFor, using 256 units per row.
        /// </summary>
        internal System.UInt16 RowUnitsFromPixels(System.Int32 row, System.Int32 pixels)
        {
            System.Int32 height = -1;
            if (row < this.Rows().Count())
                height = this.Rows().b(row).Height();
            if (height == -1)
                height = this.ColumnLimit();
            return (System.UInt16)(Math.Round((double)((pixels - 0.5f) * 256f / height)));
        }

        /// <summary>
        /// Binary greatest common divisor of the absolute values; when one is 0 the other is
        /// returned. For 150 and 100, the shared factor of 2 is 2, the odd parts 75 and 25 reduce
        /// to 25, and the result is 25 × 2 = 50.
        /// </summary>
        internal static int GreatestCommonDivisor(int first, int second)
        {
            System.Int32 result = 0, firstPower = 0, secondPower = 0, commonPower = 0;
            first = System.Math.Abs(first);
            second = System.Math.Abs(second);
            if (first == 0 || second == 0) {
                result = first + second;
            } else {
                firstPower = 1;
                secondPower = 1;
                commonPower = 0;
                // Strips the factors of two from each input while tracking their powers; the
                // smaller power is the one both share, and it is multiplied back at the end.
                while (2 * (first / 2) == first) {
                    first = first / 2;
                    firstPower *= 2;
                }
                while (2 * (second / 2) == second) {
                    second = second / 2;
                    secondPower *= 2;
                }
                commonPower = secondPower;
                if (commonPower > firstPower) commonPower = firstPower;
                // Both values are odd here. Subtracting the smaller from the larger leaves an even
                // number, which is kept in first (swapping when needed) and halved until odd, so
                // the loop shrinks the pair until they are equal.
                while (first != second) {
                    if (first > second) {
                        first = first - second;
                    } else {
                        second = second - first;
                        result = second;
                        second = first;
                        first = result;
                    }
                    do first = first / 2;
                    while (2 * (first / 2) == first);
                }
                result = first * commonPower;
            }
            return result;
        }

        /// <summary>
        /// Classifies the frozen rows and columns by the rows' and columns' scroll positions;
        /// WriteBiff writes the result as a byte in the pane record.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal C1.ZenraFen.Worksheet.PrintTitlesKind2 PrintTitlesKind()
        {
            System.Int32 frozenRows = this.Rows().ScrollPosition();
            System.Int32 frozenColumns = this.Columns().ScrollPosition();
            if (frozenRows > 0 && frozenColumns == 0) {
                return C1.ZenraFen.Worksheet.PrintTitlesKind2.RowsOnly;
            }
            if (frozenRows == 0 && frozenColumns > 0) {
                return C1.ZenraFen.Worksheet.PrintTitlesKind2.ColumnsOnly;
            }
            if (frozenRows > 0 && frozenColumns > 0) {
                return C1.ZenraFen.Worksheet.PrintTitlesKind2.Both;
            }
            return C1.ZenraFen.Worksheet.PrintTitlesKind2.None;
        }

        /// <summary>
        /// Finds the pane a cell falls in for the splits from FrozenRowCount and FrozenColumnCount.
        /// With a row split only, rows at or below it are BottomLeft; with a column split only,
        /// columns at or past it are TopRight; with both, the quadrant follows both tests; with
        /// none, every cell is TopLeft.
        /// </summary>
        internal C1.ZenraFen.Worksheet.PanePosition GetPanePosition(System.Int32 row, System.Int32 column)
        {
            System.Int32 rowSplit = this.FrozenRowCount();
            System.Int32 columnSplit = this.FrozenColumnCount();
            if (rowSplit > 0 && columnSplit == 0) {
                if (row >= rowSplit) {
                    return C1.ZenraFen.Worksheet.PanePosition.BottomLeft;
                }
                return C1.ZenraFen.Worksheet.PanePosition.TopLeft;
            }
            if (rowSplit == 0 && columnSplit > 0) {
                if (column >= columnSplit) {
                    return C1.ZenraFen.Worksheet.PanePosition.TopRight;
                }
                return C1.ZenraFen.Worksheet.PanePosition.TopLeft;
            }
            if (rowSplit > 0 && columnSplit > 0) {
                if (row < rowSplit && column < columnSplit) {
                    return C1.ZenraFen.Worksheet.PanePosition.TopLeft;
                }
                if (row < rowSplit) {
                    return C1.ZenraFen.Worksheet.PanePosition.TopRight;
                }
                if (column < columnSplit) {
                    return C1.ZenraFen.Worksheet.PanePosition.BottomLeft;
                }
                return C1.ZenraFen.Worksheet.PanePosition.BottomRight;
            }
            return C1.ZenraFen.Worksheet.PanePosition.TopLeft;
        }

        /// <summary>
        /// A range is placed by its last row and last column.
        /// </summary>
        internal C1.ZenraFen.Worksheet.PanePosition GetPanePosition(C1.ZenraFen.CellRange4 range)
        {
            C1.ZenraFen.Worksheet.PanePosition position = this.GetPanePosition(range.LastRow(), range.LastCol());
            return position;
        }

        /// <summary>
        /// Normally the rows' scroll position. When every row before it is hidden, the split moves
        /// one row further: rows 0 and 1 both hidden with a scroll position of 2 give 3.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal int FrozenRowCount()
        {
            System.Int32 hiddenCount = 0;
            System.Int32 split = this.Rows().ScrollPosition();
            for (System.Int32 row = 0; row < this.Rows().ScrollPosition(); ++row) {
                if (this.RowList.b(row) != null && !this.RowList.b(row).Visible())
                    ++hiddenCount;
            }
            if (split > 0 && hiddenCount == split) {
                ++split;
            }
            return split;
        }

        /// <summary>
        /// The column form, testing visibility through i() on each column before the split.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute]
        internal int FrozenColumnCount()
        {
            System.Int32 hiddenCount = 0;
            System.Int32 split = this.Columns().ScrollPosition();
            for (System.Int32 column = 0; column < this.Columns().ScrollPosition(); ++column) {
                if (this.ColumnList.b(column) != null && !this.ColumnList.b(column).i())
                    ++hiddenCount;
            }
            if (split > 0 && hiddenCount == split) {
                ++split;
            }
            return split;
        }

        /// <summary>
        /// Written as the active pane byte of the pane record, so these values are part of the
        /// stored format.
        /// </summary>
        internal enum PrintTitlesKind2 : byte
        {
            Both = 0,
            ColumnsOnly = 1,
            RowsOnly = 2,
            None = 3
        }

        internal enum PanePosition : byte
        {
            TopLeft = 0,
            TopRight = 1,
            BottomLeft = 2,
            BottomRight = 3
        }

        /// <summary>
        /// Bits of the window options word that ReadBiff tests and WriteBiff builds.
        /// </summary>
        [System.Flags]
        internal enum SheetOptionFlags : short
        {
            Protected = 1,
            ShowGridlines = 2,
            ShowRowHeaders = 4,
            Outlined = 8,
            ShowColumnHeaders = 16,
            TabColored = 32,
            Frozen = 64,
            Reserved = 128,
            HasPanes = 256,
            ActiveSheet = 512,
            SelectedSheet = 1024,
            Unused = 2048
        }

        /// <summary>
        /// The bits WriteBiff starts from: 2 + 4 + 16 + 32 + 128 = 182, before active,
        /// hidden-header, pane and tab-color adjustments.
        /// </summary>
        static internal C1.ZenraFen.Worksheet.SheetOptionFlags DefaultOptions = C1.ZenraFen.Worksheet.SheetOptionFlags.ShowGridlines | C1.ZenraFen.Worksheet.SheetOptionFlags.ShowRowHeaders | C1.ZenraFen.Worksheet.SheetOptionFlags.ShowColumnHeaders | C1.ZenraFen.Worksheet.SheetOptionFlags.TabColored | C1.ZenraFen.Worksheet.SheetOptionFlags.Reserved;
    }
}
