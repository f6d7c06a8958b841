/*
 * Represents a rectangular cell range, possibly spanning several sheets, as a formula token.
 * CellRefToken holds the first sheet and top-left corner, and this class adds the last sheet and
 * bottom-right corner with their relative flags. Tokens are built either from a sheet name plus
 * range text or by Read from binary data. Write emits an 11-byte record after settling the
 * parameter class. ToFormula turns the stored indexes back into text, and the On...Inserted
 * handlers shift those indexes when sheets, rows or columns are inserted.
 */
namespace C1.ZenraFen.Tokens {
    using System;
    using System.IO;
    using System.Text;

    internal class AreaRefToken : CellRefToken {
        private int lastRow;
        private int lastColumn;
        /// <summary>
        /// Index of the last sheet of a range. It equals the first sheet index for a single-sheet
        /// range and is -1 when no sheet is set.
        /// </summary>
        private int lastSheetIndex;
        private RelativeFlag lastRowRelative;
        private RelativeFlag lastColumnRelative;

        /// <summary>
        /// Starts with no first row, column or last sheet (-1 each) and with both first-corner
        /// flags relative; the last row and column keep their default of 0.
        /// </summary>
        public AreaRefToken(Workbook workbook) : base(workbook) {
            this.SetFirstRow(-1);
            this.SetFirstColumn(-1);
            this.SetLastSheetIndex(-1);
            this.SetRowRelative(RelativeFlag.Relative);
            base.SetColumnRelative(RelativeFlag.Relative);
        }

        public AreaRefToken(Workbook workbook, string sheetName, string cellRef) : base(workbook) {
            // A name such as "Sheet1:Sheet3" splits into a first and a last sheet. A single name
            // sets both indexes to the same sheet, so ToFormula later prints it once.
            string[] sheetNames = sheetName.Split(new char[] { ':' });
            CellRange2 range;
            if (sheetNames.Length == 1) {
                int index;
                this.SetLastSheetIndex(index = workbook.Sheets().IndexOfName(sheetNames[0]));
                this.SetSheetIndex(index);
            }
            else {
                this.SetSheetIndex(workbook.Sheets().IndexOfName(sheetNames[0]));
                this.SetLastSheetIndex(workbook.Sheets().IndexOfName(sheetNames[1]));
            }
            // Cells()[0] is taken as the first corner and Cells()[1] as the last, each with its
            // own relative styles.
            range = new CellRange2(cellRef);
            this.SetFirstRow(range.Cells()[0].Row());
            this.SetFirstColumn(range.Cells()[0].Column());
            this.SetRowRelative(range.Cells()[0].RowStyle());
            base.SetColumnRelative(range.Cells()[0].ColumnStyle());
            this.SetLastRow(range.Cells()[1].Row());
            this.SetLastColumn(range.Cells()[1].Column());
            this.SetLastRowRelative(range.Cells()[1].RowStyle());
            this.SetLastColumnRelative(range.Cells()[1].ColumnStyle());
            // A range of more than one cell whose first corner is fully relative is marked as a
            // Reference operand. For A1:B2 the count is 2 rows times 2 columns, which is 4.
            if ((this.CellCount() > 1) && (this.GetRowRelative() == RelativeFlag.Relative) && (this.GetColumnRelative() == RelativeFlag.Relative)) {
                this.SetParamClass(ParamClass.Reference);
            }
        }

        public int GetLastSheetIndex() {
            return this.lastSheetIndex;
        }

        public void SetLastSheetIndex(int value) {
            this.lastSheetIndex = value;
        }

        public int GetLastRow() {
            return this.lastRow;
        }

        public void SetLastRow(int value) {
            this.lastRow = value;
        }

        public int GetLastColumn() {
            return this.lastColumn;
        }

        public void SetLastColumn(int value) {
            this.lastColumn = value;
        }

        public RelativeFlag GetLastRowRelative() {
            return this.lastRowRelative;
        }

        public void SetLastRowRelative(RelativeFlag value) {
            this.lastRowRelative = value;
        }

        public RelativeFlag GetLastColumnRelative() {
            return this.lastColumnRelative;
        }

        public void SetLastColumnRelative(RelativeFlag value) {
            this.lastColumnRelative = value;
        }

        /// <summary>
        /// Counts rows times columns inclusively: rows 2..4 and columns 0..1 give 3 * 2 = 6.
        /// </summary>
        public int CellCount() {
            return (this.GetLastRow() - this.GetFirstRow() + 1) * (this.GetLastColumn() - this.GetFirstColumn() + 1);
        }

        /// <summary>
        /// Byte length of the record Write emits: a 1-byte token id followed by five 16-bit fields.
        /// </summary>
        public override int Size() {
            return 11;
        }

        public override TokenKind Kind() {
            return TokenKind.Area;
        }

        /// <summary>
        /// Reads the token id byte directly instead of going through base.Read. It then reads a
        /// 16-bit index, which SheetRange.GetAt turns into the first and last sheet.
        /// </summary>
        public override void Read(BinaryReader reader) {
            base.SetTokenId(reader.ReadByte());
            SheetRange range = SheetRange.GetAt(this.GetWorkbook(), (int) reader.ReadUInt16());
            this.SetSheetIndex(range.Start);
            this.SetLastSheetIndex((int) range.End);
            this.SetFirstRow((int) reader.ReadUInt16());
            this.SetLastRow((int) reader.ReadUInt16());
            // Each flag word packs the column in its low 14 bits, row-relative in bit 15 and
            // column-relative in bit 14. For example, 0xC005 gives column 5 with both bits set,
            // and each bit value is cast straight to RelativeFlag.
            ushort firstFlags = reader.ReadUInt16();
            ushort lastFlags = reader.ReadUInt16();
            this.SetFirstColumn(firstFlags & 16383);
            this.SetLastColumn(lastFlags & 16383);
            this.SetRowRelative((RelativeFlag) ((firstFlags & 32768) >> 15));
            base.SetColumnRelative((RelativeFlag) ((firstFlags & 16384) >> 14));
            this.SetLastRowRelative((RelativeFlag) ((lastFlags & 32768) >> 15));
            this.SetLastColumnRelative((RelativeFlag) ((lastFlags & 16384) >> 14));
        }

        public override void Write(BinaryWriter writer) {
            // ResolveKind settles a still-Missing parameter class before the token id is written.
            this.ResolveKind();
            writer.Write(this.GetTokenId());
            // The 16-bit slot after the id comes from GetReserved, while Read treats the same
            // position as a sheet-range index.
            writer.Write((ushort) this.GetReserved());
            ushort firstFlags = 0;
            ushort lastFlags = 0;
            // The flag bits are set first and the column is ORed in afterwards, so columns must
            // stay within 0..16383 to keep clear of bits 14 and 15.
            if (this.GetRowRelative() == RelativeFlag.Relative) {
                firstFlags = (ushort) (firstFlags | 32768);
            }
            if (this.GetColumnRelative() == RelativeFlag.Relative) {
                firstFlags = (ushort) (firstFlags | 16384);
            }
            if (this.GetLastRowRelative() == RelativeFlag.Relative) {
                lastFlags = (ushort) (lastFlags | 32768);
            }
            if (this.GetLastColumnRelative() == RelativeFlag.Relative) {
                lastFlags = (ushort) (lastFlags | 16384);
            }
            writer.Write((ushort) this.GetFirstRow());
            writer.Write((ushort) this.GetLastRow());
            firstFlags |= (ushort) this.GetFirstColumn();
            lastFlags |= (ushort) this.GetLastColumn();
            writer.Write(firstFlags);
            writer.Write(lastFlags);
        }

        public override string ToFormula() {
            StringBuilder builder = new StringBuilder();
            // A sheet prefix appears only when a first sheet is set. A different last sheet gives
            // the form "First:Last!", with each name passed through CellRange4.QuoteIfNeeded.
            if (this.GetSheetIndex() != -1) {
                builder.Append(CellRange4.QuoteIfNeeded(this.GetWorkbook().Sheets().GetAt(this.GetSheetIndex()).Name()));
                if (this.GetLastSheetIndex() != this.GetSheetIndex()) {
                    builder.Append(':');
                    builder.Append(CellRange4.QuoteIfNeeded(this.GetWorkbook().Sheets().GetAt(this.GetLastSheetIndex()).Name()));
                }
                builder.Append('!');
            }
            // Both corners are formatted by CellAddress with their own relative flags and joined
            // by a colon, even when they are the same cell.
            CellAddress address = new CellAddress(this.GetFirstRow(), this.GetFirstColumn(), this.GetRowRelative(), this.GetColumnRelative());
            builder.Append(address.ToString());
            builder.Append(":");
            address = new CellAddress(this.GetLastRow(), this.GetLastColumn(), this.GetLastRowRelative(), this.GetLastColumnRelative());
            builder.Append(address.ToString());
            return builder.ToString();
        }

        /// <summary>
        /// Shifts the last sheet when the inserted sheet's current index is at or before it, then
        /// lets CellRefToken shift the first sheet by the same rule. With sheets 2..4 and an
        /// inserted sheet found at index 3, delta 1 makes the range 2..5.
        /// </summary>
        internal override void OnSheetInserted(Worksheet sheet, int delta) {
            if (sheet == null || delta == 0) {
                return;
            }
            int index = this.GetWorkbook().Sheets().IndexOf(sheet);
            if (index <= this.GetLastSheetIndex()) {
                this.SetLastSheetIndex(this.GetLastSheetIndex() + delta);
            }
            base.OnSheetInserted(sheet, delta);
        }

        internal override void OnRowsInserted(Worksheet sheet, int row, int delta) {
            if (sheet == null || row < 0 || delta == 0) {
                return;
            }
            // Only insertions on a sheet inside the first..last sheet span affect the range. Both
            // corners are adjusted here, without calling the base handler.
            int index = this.GetWorkbook().Sheets().IndexOf(sheet);
            if (index < this.GetSheetIndex() || index > this.GetLastSheetIndex()) {
                return;
            }
            // Each edge moves when the insertion row is at or above it. For range rows 2..4 with 2
            // rows inserted at row 3, the first row stays 2 and the last becomes 6, so the range
            // grows.
            if (row <= this.GetFirstRow()) {
                this.SetFirstRow(this.GetFirstRow() + delta);
            }
            if (row <= this.lastRow) {
                this.lastRow += delta;
            }
        }

        internal override void OnColumnsInserted(Worksheet sheet, int column, int delta) {
            if (sheet == null || column < 0 || delta == 0) {
                return;
            }
            int index = this.GetWorkbook().Sheets().IndexOf(sheet);
            if (index < this.GetSheetIndex() || index > this.GetLastSheetIndex()) {
                return;
            }
            // Columns follow the same rule as rows: inserting at or before an edge shifts that
            // edge by delta.
            if (column <= this.GetFirstColumn()) {
                this.SetFirstColumn(this.GetFirstColumn() + delta);
            }
            if (column <= this.lastColumn) {
                this.lastColumn += delta;
            }
        }
    }
}
