/*
 * Single-cell operand token holding a row, a column and a relative flag for each. It is read from
 * and written to a five-byte record whose column word carries the two flags in its top bits. It
 * can be built empty or parsed from a cell name, shifted when rows or columns are inserted, and
 * turned by ToRelative into a RelativeCellReferenceToken holding offsets from a formula cell.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Tha class of PtgRef.
    /// </summary>
    internal class CellReferenceToken : RecordTokenBase
    {
        int m_row;
        int m_column;
        RelativeFlag m_rowRefType;
        RelativeFlag m_columnRefType;

        public CellReferenceToken(Workbook doc)
            : base(doc)
        {
            // Defaults are row and column -1, both relative, with the Value parameter class.
            this.Row = -1;
            this.Column = -1;
            this.RowRelative = RelativeFlag.Relative;
            this.ColumnRelative = RelativeFlag.Relative;
            this.SetArrayType(ParamClass.Value);
        }

        public CellReferenceToken(Workbook doc, string cellName)
            : base(doc)
        {
            CellAddress ca = new CellAddress(cellName);
            this.Row = ca.Row;
            this.Column = ca.Column;
            this.RowRelative = ca.RowStyle;
            this.ColumnRelative = ca.ColumnStyle;
            this.SetArrayType(ParamClass.Value);
        }

        public int Row
        {
            get
            {
                return m_row;
            }
            set
            {
                m_row = value;
            }
        }

        public int Column
        {
            get
            {
                return m_column;
            }
            set
            {
                m_column = value;
            }
        }

        public RelativeFlag RowRelative
        {
            get
            {
                return m_rowRefType;
            }
            set
            {
                m_rowRefType = value;
            }
        }

        public RelativeFlag ColumnRelative
        {
            get
            {
                return m_columnRefType;
            }
            set
            {
                m_columnRefType = value;
            }
        }

        public override int TokenSize
        {
            get
            {
                // Header byte, 16-bit row and 16-bit column word.
                return 5;
            }
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.Ref;
            }
        }

		public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            this.Row = (int)reader.ReadUInt16();
            UInt16 cl = reader.ReadUInt16();
            // Column in the low 14 bits, row flag in bit 15 and column flag in bit 14, the same
            // packing the area token uses.
            this.Column = cl & 0x3FFF;
            this.RowRelative = (RelativeFlag)((cl & 0x8000) >> 15);
            this.ColumnRelative = (RelativeFlag)((cl & 0x4000) >> 14);
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write((UInt16)this.Row);
            // The column is cast to 16 bits and ORed under the flags, so values of 0x4000 and
            // above would alter the flag bits.
            UInt16 cl = (UInt16)this.Column;
            if (this.RowRelative == RelativeFlag.Relative)
                cl = (UInt16)(cl | 0x8000);
            if (this.ColumnRelative == RelativeFlag.Relative)
                cl = (UInt16)(cl | 0x4000);
            writer.Write(cl);
        }

        public override string ToString()
        {
            CellAddress ca = new CellAddress(this.Row, this.Column, this.RowRelative, this.ColumnRelative);
            return ca.ToString();
        }

        internal override void ShiftRowsOnInsert(Worksheet sheet, int index, int count)
        {
            // A null sheet, a negative index or a zero count leaves the token unchanged.
            if (sheet == null || index < 0 || count == 0)
                return;
            // Rows at or after the insert index move: inserting 3 rows at index 4 moves row 4 to 7
            // and leaves row 3.
            if (index <= m_row)
            {
                m_row += count;
            }
        }

        internal override void ShiftColumnsOnInsert(Worksheet sheet, int index, int count)
        {
            if (sheet == null || index < 0 || count == 0)
                return;
            if (index <= m_column)
            {
                m_column += count;
            }
        }

        /// <summary>
        /// Each relative part becomes an offset from the formula cell. Unlike the area version,
        /// MaxRows is added only when the formula row is greater than the referenced row and also
        /// below MaxRows/2. With MaxRows 1000: formula row 10 and row 5 give 995, formula row 5 and
        /// row 10 give 5, and formula row 600 and row 598 give -2.
        /// RelativeCellReferenceToken.ToAbsolute maps each of these back.
        /// </summary>
        public CellReferenceToken ToRelative(int row, int column)
        {
            RelativeCellReferenceToken ptgRef2d = new RelativeCellReferenceToken(this.Doc);
            ptgRef2d.Row = this.Row;
            ptgRef2d.Column = this.Column;
            ptgRef2d.RowRelative = this.RowRelative;
            ptgRef2d.ColumnRelative = this.ColumnRelative;
            if (ptgRef2d.RowRelative == RelativeFlag.Relative)
            {
                int rows = this.Doc.MaxRows;
                ptgRef2d.Row = (this.Row == row) ? 0 : ((row > this.Row && row < rows / 2) ? (rows + this.Row - row) : (this.Row - row));
            }
            if (ptgRef2d.ColumnRelative == RelativeFlag.Relative)
            {
                int columns = this.Doc.MaxColumns;
                ptgRef2d.Column = (this.Column == column) ? 0 : ((column > this.Column && column < columns / 2) ? (columns + this.Column - column) : (this.Column - column));
            }
			// The parameter class is copied so the converted token keeps its operand class.
			ptgRef2d.SetArrayType(this.PtgArrayType);
            return ptgRef2d;
        }
    }
}
