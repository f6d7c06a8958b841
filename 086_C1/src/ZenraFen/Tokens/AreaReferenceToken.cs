/*
 * Area operand token holding a start corner (Row, Column and their flags, inherited from
 * CellReferenceToken) and an end corner (LastRow, LastColumn and their flags). It is built empty,
 * parsed from range text, or read from a nine-byte record, and it is written back in that same
 * layout with the relative flags packed into the top two bits of each column word. Insert shifts
 * move both corners. ToRelative2 turns the relative parts into offsets from a formula cell and
 * produces a RelativeAreaReferenceToken, which that class's ToAbsolute reverses.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Class of PtgArea.
    /// </summary>
    internal class AreaReferenceToken : CellReferenceToken
    {
        /// <summary>
        /// Backing field of LastRow, the end corner's row; the start row lives in the base class.
        /// </summary>
        int m_firstRow;
        int m_firstColumn;
        RelativeFlag m_firstRowRefType;
        RelativeFlag m_firstColumnRefType;

        /// <summary>
        /// The end corner starts at -1, like the start corner set by the base, so an empty area
        /// counts as one cell until its coordinates are filled in.
        /// </summary>
        public AreaReferenceToken(Workbook doc)
            : base(doc)
        {
            LastRow = -1;
            LastColumn = -1;
            LastRowRelative = RelativeFlag.Relative;
            LastColumnRelative = RelativeFlag.Relative;
        }

        public AreaReferenceToken(Workbook doc, string strRow)
            : base(doc)
        {
            // Cells[0] of the parsed range supplies the start corner and Cells[1] the end corner.
            CellRange2 ara = new CellRange2(strRow);

            Row = ara.Cells[0].Row;
            Column = ara.Cells[0].Column;
            RowRelative = ara.Cells[0].RowStyle;
            ColumnRelative = ara.Cells[0].ColumnStyle;

            LastRow = ara.Cells[1].Row;
            LastColumn = ara.Cells[1].Column;
            LastRowRelative = ara.Cells[1].RowStyle;
            LastColumnRelative = ara.Cells[1].ColumnStyle;

            // A range of more than one cell whose start row and column are both relative switches
            // to the reference parameter class. A single cell, or a range with an absolute start
            // part, keeps the Value class set by the base.
            if (CellCount > 1 && RowRelative == RelativeFlag.Relative && ColumnRelative == RelativeFlag.Relative)
            {
                SetArrayType(ParamClass.Reference);
            }
        }

        public int LastRow
        {
            get
            {
                return m_firstRow;
            }
            set
            {
                m_firstRow = value;
            }
        }

        public int LastColumn
        {
            get
            {
                return m_firstColumn;
            }
            set
            {
                m_firstColumn = value;
            }
        }

        public RelativeFlag LastRowRelative
        {
            get
            {
                return m_firstRowRefType;
            }
            set
            {
                m_firstRowRefType = value;
            }
        }

        public RelativeFlag LastColumnRelative
        {
            get
            {
                return m_firstColumnRefType;
            }
            set
            {
                m_firstColumnRefType = value;
            }
        }

        public int CellCount
        {
            get
            {
                // Product of the inclusive spans: rows 2 to 4 and column 1 give (4-2+1)*(1-1+1) =
                // 3.
                return (LastRow - Row + 1) * (LastColumn - Column + 1);
            }
        }

        public override int TokenSize
        {
            get
            {
                // One header byte plus four 16-bit words (two rows, two column words) make 9
                // bytes, matching what Read consumes and Write emits.
                return 9;
            }
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.Area;
            }
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            byte ARGV = reader.ReadByte();
            Row = (int)reader.ReadUInt16();
            LastRow = (int)reader.ReadUInt16();
            UInt16 cl = reader.ReadUInt16();
            UInt16 cl2 = reader.ReadUInt16();
            // Each column word packs the column into its low 14 bits, the row flag into bit 15 and
            // the column flag into bit 14, so 0xC003 gives column 3 with both flag bits set.
            Column = cl & 0x3FFF;
            LastColumn = cl2 & 0x3FFF;
            RowRelative = (RelativeFlag)((cl & 0x8000) >> 15);
            ColumnRelative = (RelativeFlag)((cl & 0x4000) >> 14);
            LastRowRelative = (RelativeFlag)((cl2 & 0x8000) >> 15);
            LastColumnRelative = (RelativeFlag)((cl2 & 0x4000) >> 14);
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            // The header byte comes first, then both rows, then both column words, in the order
            // Read expects.
            writer.Write(ArrayType);
            UInt16 cl = 0;
            UInt16 cl2 = 0;
            if (RowRelative == RelativeFlag.Relative)
                cl |= 0x8000;
            if (ColumnRelative == RelativeFlag.Relative)
                cl |= 0x4000;
            if (LastRowRelative == RelativeFlag.Relative)
                cl2 |= 0x8000;
            if (LastColumnRelative == RelativeFlag.Relative)
                cl2 |= 0x4000;
            writer.Write((UInt16)Row);
            writer.Write((UInt16)LastRow);
            // The column is ORed under the flag bits, so it must stay below 0x4000 or it would
            // change the flags; rows above 65535 wrap in the cast.
            cl |= (UInt16)Column;
            cl2 |= (UInt16)LastColumn;
            writer.Write(cl);
            writer.Write(cl2);
        }

        public override string ToString()
        {
            CellAddress ca = new CellAddress(Row, Column, RowRelative, ColumnRelative);
            CellAddress ca2 = new CellAddress(LastRow, LastColumn, LastRowRelative, LastColumnRelative);
            // Both corners are rendered with their absolute markers and joined by a colon.
            return ca + ":" + ca2;
        }

        internal override void ShiftRowsOnInsert(Worksheet sheet, int index, int count)
        {
            if (sheet == null || index < 0 || count == 0)
                return;
            // The base call moves the start row, and this method then moves the end row on its own
            // test. Inserting 2 rows at index 7 into rows 5 to 9 leaves the start at 5 and moves
            // the end to 11.
            base.ShiftRowsOnInsert(sheet, index, count);
            if (index <= m_firstRow)
            {
                m_firstRow += count;
            }
        }

        internal override void ShiftColumnsOnInsert(Worksheet sheet, int index, int count)
        {
            if (sheet == null || index < 0 || count == 0)
                return;
            // As with rows, the base shifts the start column and this block shifts the end column.
            base.ShiftColumnsOnInsert(sheet, index, count);
            if (index <= m_firstColumn)
            {
                m_firstColumn += count;
            }
        }

        /// <summary>
        /// Each relative coordinate becomes an offset from the formula cell (row, column); absolute
        /// parts and the parameter class are copied unchanged. When the formula row is below
        /// MaxRows/2, MaxRows is added to the difference; otherwise the plain difference is kept.
        /// With MaxRows 1000 and formula row 10, row 5 becomes 995 and row 15 becomes 1005; with
        /// formula row 600, row 598 becomes -2.
        /// </summary>
        public AreaReferenceToken ToRelative2(int row, int column)
        {
            RelativeAreaReferenceToken area3d = new RelativeAreaReferenceToken(this.Doc);
            area3d.Row = this.Row;
            area3d.Column = this.Column;
            area3d.LastRow = this.LastRow;
            area3d.LastColumn = this.LastColumn;
            area3d.RowRelative = this.RowRelative;
            area3d.ColumnRelative = this.ColumnRelative;
            area3d.LastRowRelative = this.LastRowRelative;
            area3d.LastColumnRelative = this.LastColumnRelative;
            if (area3d.RowRelative == RelativeFlag.Relative)
            {
                int rows = this.Doc.MaxRows;
                area3d.Row = (this.Row == row) ? 0 : ((row < rows / 2) ? (rows + this.Row - row) : (this.Row - row));
            }
            if (area3d.ColumnRelative == RelativeFlag.Relative)
            {
                int columns = this.Doc.MaxColumns;
                area3d.Column = (this.Column == column) ? 0 : ((column < columns / 2) ? (columns + this.Column - column) : (this.Column - column));
            }
            if (area3d.LastRowRelative == RelativeFlag.Relative)
            {
                int rows = this.Doc.MaxRows;
                area3d.LastRow = (this.LastRow == row) ? 0 : ((row < rows / 2) ? (rows + this.LastRow - row) : (this.LastRow - row));
            }
            if (area3d.LastColumnRelative == RelativeFlag.Relative)
            {
                int columns = this.Doc.MaxColumns;
                area3d.LastColumn = (this.LastColumn == column) ? 0 : ((column < columns / 2) ? (columns + this.LastColumn - column) : (this.LastColumn - column));
            }
			area3d.SetArrayType(this.PtgArrayType);
            return area3d;
        }
    }
}
