/*
 * Formula token for a single cell reference. It holds the sheet index, row and column and whether
 * the row and column are relative, and AreaRefToken extends it with a second corner. It is built
 * from a sheet name plus address text, or by Read from binary data, and Write serializes it after
 * ResolveKind has settled its parameter class. ToFormula renders an optional quoted sheet name and
 * the address, and the On...Inserted handlers shift the stored sheet, row and column when sheets,
 * rows or columns are inserted.
 */
namespace C1.ZenraFen.Tokens {
    using System;
    using System.IO;
    using System.Text;

    internal class CellRefToken : HeaderTokenBase {
        /// <summary>
        /// A value of -1 means no sheet, and ToFormula then omits the sheet prefix.
        /// </summary>
        private int sheetIndex;
        private int firstRow;
        private int firstColumn;
        private RelativeFlag rowRelative;
        private RelativeFlag columnRelative;
        /// <summary>
        /// Written back as the 16-bit field that follows the base header in Write; Read never sets
        /// it.
        /// </summary>
        private short reserved;

        /// <summary>
        /// This constructor fixes the parameter class to Reference, so ResolveKind does nothing for
        /// these tokens unless the class is reset to Missing.
        /// </summary>
        public CellRefToken(Workbook workbook) : base(workbook) {
            this.SetSheetIndex(-1);
            this.SetFirstRow(-1);
            this.SetFirstColumn(-1);
            this.SetRowRelative(RelativeFlag.Relative);
            this.SetColumnRelative(RelativeFlag.Relative);
            base.SetParamClass(ParamClass.Reference);
        }

        /// <summary>
        /// Parses the address with CellAddress. ResolveKind then picks a parameter class only if
        /// the base left it Missing.
        /// </summary>
        public CellRefToken(Workbook workbook, string sheetName, string cellRef) : base(workbook) {
            this.SetSheetIndex(workbook.Sheets().IndexOfName(sheetName));
            CellAddress address = new CellAddress(cellRef);
            this.SetFirstRow(address.Row());
            this.SetFirstColumn(address.Column());
            this.SetRowRelative(address.RowStyle());
            this.SetColumnRelative(address.ColumnStyle());
            this.ResolveKind();
        }

        public int GetSheetIndex() {
            return this.sheetIndex;
        }

        public void SetSheetIndex(int value) {
            this.sheetIndex = value;
        }

        public int GetFirstRow() {
            return this.firstRow;
        }

        public void SetFirstRow(int value) {
            this.firstRow = value;
        }

        public int GetFirstColumn() {
            return this.firstColumn;
        }

        public void SetFirstColumn(int value) {
            this.firstColumn = value;
        }

        public RelativeFlag GetRowRelative() {
            return this.rowRelative;
        }

        public void SetRowRelative(RelativeFlag value) {
            this.rowRelative = value;
        }

        public RelativeFlag GetColumnRelative() {
            return this.columnRelative;
        }

        public void SetColumnRelative(RelativeFlag value) {
            this.columnRelative = value;
        }

        internal short GetReserved() {
            return this.reserved;
        }

        internal void SetReserved(short value) {
            this.reserved = value;
        }

        /// <summary>
        /// Reported length of the record; the fields written after base.Write take 6 bytes of it.
        /// </summary>
        public override int Size() {
            return 7;
        }

        public override TokenKind Kind() {
            return TokenKind.Ref;
        }

        /// <summary>
        /// After the base header come a 16-bit sheet-range index (only its start sheet is kept),
        /// the row, and a flag word. The flag word holds the column in bits 0-13, row-relative in
        /// bit 15 and column-relative in bit 14.
        /// </summary>
        public override void Read(BinaryReader reader) {
            base.Read(reader);
            this.SetSheetIndex(SheetRange.GetAt(this.GetWorkbook(), (int) reader.ReadUInt16()).Start);
            this.SetFirstRow((int) reader.ReadUInt16());
            ushort flags = reader.ReadUInt16();
            this.SetFirstColumn(flags & 16383);
            this.SetRowRelative((RelativeFlag) ((flags & 32768) >> 15));
            this.SetColumnRelative((RelativeFlag) ((flags & 16384) >> 14));
        }

        public override void Write(BinaryWriter writer) {
            this.ResolveKind();
            base.Write(writer);
            writer.Write(this.GetReserved());
            ushort flags = 0;
            if (this.GetRowRelative() == RelativeFlag.Relative) {
                flags = (ushort) (flags | 32768);
            }
            if (this.GetColumnRelative() == RelativeFlag.Relative) {
                flags = (ushort) (flags | 16384);
            }
            writer.Write((ushort) this.GetFirstRow());
            // The column is ORed into the flag word, so it must stay within 0..16383. For column 3
            // with both flags relative, the word is 0xC003.
            flags = (ushort) (flags | ((ushort) this.GetFirstColumn()));
            writer.Write(flags);
        }

        public override string ToFormula() {
            StringBuilder builder = new StringBuilder();
            Worksheet sheet;
            // A negative sheet index means the reference has no sheet, so only the address text is
            // written.
            if (this.GetSheetIndex() >= 0) {
                sheet = this.GetWorkbook().Sheets().GetAt(this.GetSheetIndex());
                builder.Append(CellRange4.QuoteIfNeeded(sheet.Name()));
                builder.Append('!');
            }
            CellAddress address = new CellAddress(this.GetFirstRow(), this.GetFirstColumn(), this.GetRowRelative(), this.GetColumnRelative());
            builder.Append(address.ToString());
            return builder.ToString();
        }

        /// <summary>
        /// Moves the sheet index up by delta when the inserted sheet now sits at or before it. For
        /// a reference on sheet 2, an inserted sheet found at index 1 with delta 1 moves the
        /// reference to sheet 3.
        /// </summary>
        internal override void OnSheetInserted(Worksheet sheet, int delta) {
            if (sheet == null || delta == 0) {
                return;
            }
            int index = this.GetWorkbook().Sheets().IndexOf(sheet);
            if (index <= this.GetSheetIndex()) {
                this.SetSheetIndex(this.GetSheetIndex() + delta);
            }
        }

        internal override void OnRowsInserted(Worksheet sheet, int row, int delta) {
            if (sheet == null || row < 0 || delta == 0) {
                return;
            }
            // Only insertions on the referenced sheet matter. A row inserted at or above the
            // referenced row pushes it down by delta, and rows inserted below it leave it
            // unchanged.
            int index = this.GetWorkbook().Sheets().IndexOf(sheet);
            if (index != this.GetSheetIndex()) {
                return;
            }
            if (row <= this.firstRow) {
                this.firstRow += delta;
            }
        }

        internal override void OnColumnsInserted(Worksheet sheet, int column, int delta) {
            if (sheet == null || column < 0 || delta == 0) {
                return;
            }
            // Columns follow the same rule as rows, on the referenced sheet only.
            int index = this.GetWorkbook().Sheets().IndexOf(sheet);
            if (index != this.GetSheetIndex()) {
                return;
            }
            if (column <= this.firstColumn) {
                this.firstColumn += delta;
            }
        }

        /// <summary>
        /// Chooses a parameter class only while it is still Missing. Reference is set before
        /// anything else, so every exit leaves a class in place.
        /// </summary>
        protected void ResolveKind() {
            if (this.GetParamClass() != ParamClass.Missing) {
                return;
            }
            base.SetParamClass(ParamClass.Reference);
            // Looks up the referenced cell on its sheet. With no sheet there is no cell, and the
            // class stays Reference.
            Worksheet sheet = this.GetWorkbook().Sheets().GetAt(this.GetSheetIndex());
            Cell2 cell = sheet != null ? sheet.FindCell(this.GetFirstRow(), this.GetFirstColumn()) : null;
            if (cell != null && cell.FormulaObject != null) {
                // Scans the cell's formula tokens. The first class that differs from the current
                // kind is adopted and GetSkipCount further tokens are skipped, and a second
                // differing class stops the scan with Reference. A SharedToken whose class equals
                // the current kind sets the kind to Array. A formula that yields no class falls
                // back to Reference.
                ParamClass kind = ParamClass.Missing;
                FormulaToken[] tokens = cell.FormulaObject.Tokens();
                for (int i = 0; i < tokens.Length; i++) {
                    if (tokens[i].GetParamClass() == kind) {
                        if (tokens[i] is SharedToken) {
                            kind = ParamClass.Array;
                        }
                    }
                    else {
                        if (kind != ParamClass.Missing) {
                            kind = ParamClass.Reference;
                            break;
                        }
                        kind = tokens[i].GetParamClass();
                        i += tokens[i].GetSkipCount();
                    }
                }
                base.SetParamClass(kind != ParamClass.Missing ? kind : ParamClass.Reference);
                return;
            }
            // A cell with a stored value but no formula gets Array, as does a sheet with no cell
            // at that position. A cell with neither a formula nor a stored value keeps Reference.
            if (cell != null && cell.StoredValue != null) {
                base.SetParamClass(ParamClass.Array);
                return;
            }
            if (sheet != null && cell == null) {
                base.SetParamClass(ParamClass.Array);
            }
        }
    }
}
