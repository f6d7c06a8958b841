using System;
using System.IO;

#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
    /// <summary>
    /// Single-cell reference. In the file the column word holds the column in its low 14 bits, the
    /// relative-row flag in bit 15 and the relative-column flag in bit 14.
    /// </summary>
    internal class ReferenceToken : OperandToken
    {
        private int _row;
        private int _col;
        private XLReferenceType _refRow;
        private XLReferenceType _refColumn;

        public ReferenceToken(C1XLBook book)
            : base(book)
        {
            Row = -1;
            Column = -1;
            RowRef = XLReferenceType.Relative;
            ColumnRef = XLReferenceType.Relative;
            ParamClass = ParamClassType.Value;
        }

        public ReferenceToken(C1XLBook book, string cellRef)
            : base(book)
        {
            CellReference cell = new CellReference(cellRef, book.ReferenceMode);
            this.Row = cell.Row;
            this.Column = cell.Column;
            this.RowRef = cell.RowRef;
            this.ColumnRef = cell.ColumnRef;
            ParamClass = ParamClassType.Value;
        }

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public int Column
        {
            get { return _col; }
            set { _col = value; }
        }

        public XLReferenceType RowRef
        {
            get { return _refRow; }
            set { _refRow = value; }
        }

        public XLReferenceType ColumnRef
        {
            get { return _refColumn; }
            set { _refColumn = value; }
        }

        public override int Length
        {
            get { return 5; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Ref; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            Row = br.ReadUInt16();
            var col = br.ReadUInt16();
            Column = col & 0x3fff;
            // This cast expects flag value 1 to map to Relative, which Write produces by setting
            // the bit for relative parts.
            RowRef = (XLReferenceType)((col & 0x8000) >> 15);
            ColumnRef = (XLReferenceType)((col & 0x4000) >> 14);
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            // Negative or oversized rows wrap when cast to 16 bits.
            bw.Write((UInt16)Row);
            UInt16 col = (UInt16)Column;
            if (RowRef == XLReferenceType.Relative)
            {
                col |= 0x8000;
            }
            if (ColumnRef == XLReferenceType.Relative)
            {
                col |= 0x4000;
            }
            bw.Write((UInt16)col);
        }

        public override string ToString()
        {
            return new CellReference(Row, Column, RowRef, ColumnRef).ToString();
        }

        /// <summary>
        /// Shifts the row when cells are inserted or deleted at or above it; a row above the change
        /// point stays put.
        /// </summary>
        internal override void RowCorrect(XLSheet sheet, int row, int delta)
        {
            if (sheet == null || row < 0 || delta == 0) return;
            if (row <= _row)
            {
                _row += delta;
            }
        }

        internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            if (sheet == null || col < 0 || delta == 0) return;
            if (col <= _col)
            {
                _col += delta;
            }
        }

        /// <summary>
        /// Converts an absolute position into the offset form used by shared formulas, relative to
        /// the anchor cell (row, col). Negative offsets wrap modulo MaxRows or MaxColumns. For
        /// example, with 65536 rows, Row 3 seen from anchor row 5 becomes 65536 + 3 - 5 = 65534.
        /// </summary>
        public ReferenceToken GetSharedReference(int row, int col)
        {
            ReferenceNToken token = new ReferenceNToken(Book);
            token.Row = this.Row;
            token.Column = this.Column;
            token.RowRef = this.RowRef;
            token.ColumnRef = this.ColumnRef;

            if (token.RowRef == XLReferenceType.Relative)
            {
                int maxrows = this.Book.MaxRows;
                token.Row = Row == row ? 0 : (row > Row && row < (maxrows / 2)) ? maxrows + Row - row : Row - row;
            }
            if (token.ColumnRef == XLReferenceType.Relative)
            {
                int maxcols = this.Book.MaxColumns;
                token.Column = Column == col ? 0 : (col > Column) ? maxcols + Column - col : Column - col;
            }

            token.ParamClass = this.ParamClass;
            return token;
        }


    }

    /// <summary>
    /// Range reference: token byte, first and last row words, then first and last column words
    /// carrying the same flag bits as in ReferenceToken.
    /// </summary>
    internal class AreaToken : ReferenceToken
    {
        private int _rowLast;
        private int _colLast;
        private XLReferenceType _refRowLast;
        private XLReferenceType _refColumnLast;

        public AreaToken(C1XLBook book)
            : base(book)
        {
            RowLast = -1;
            ColumnLast = -1;
            RowLastRef = XLReferenceType.Relative;
            ColumnLastRef = XLReferenceType.Relative;
        }

        public AreaToken(C1XLBook book, string areaRef)
            : base(book)
        {
            AreaReference area = new AreaReference(areaRef, book.ReferenceMode);
            this.Row = area.CellReferences[0].Row;
            this.Column = area.CellReferences[0].Column;
            this.RowRef = area.CellReferences[0].RowRef;
            this.ColumnRef = area.CellReferences[0].ColumnRef;

            this.RowLast = area.CellReferences[1].Row;
            this.ColumnLast = area.CellReferences[1].Column;
            this.RowLastRef = area.CellReferences[1].RowRef;
            this.ColumnLastRef = area.CellReferences[1].ColumnRef;

            // Multi-cell ranges whose first corner is fully relative switch to the reference
            // class; everything else keeps the value class.
            if (this.CellCount > 1 && RowRef == XLReferenceType.Relative && ColumnRef == XLReferenceType.Relative) ParamClass = ParamClassType.Ref;
        }

        public int RowLast
        {
            get { return _rowLast; }
            set { _rowLast = value; }
        }

        public int ColumnLast
        {
            get { return _colLast; }
            set { _colLast = value; }
        }

        public XLReferenceType RowLastRef
        {
            get { return _refRowLast; }
            set { _refRowLast = value; }
        }

        public XLReferenceType ColumnLastRef
        {
            get { return _refColumnLast; }
            set { _refColumnLast = value; }
        }

        /// <summary>
        /// Counts cells from the stored corners; corners in reverse order give zero or a negative
        /// count.
        /// </summary>
        public int CellCount
        {
            get { return (RowLast - Row + 1) * (ColumnLast - Column + 1); }
        }

        public override int Length
        {
            get { return 9; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.Area; }
        }

        public override void Read(BinaryReader br)
        {
            // The token byte is consumed directly here rather than by base.Read.
            br.ReadByte();
            Row = br.ReadUInt16();
            RowLast = br.ReadUInt16();
            var col = br.ReadUInt16();
            var colLast = br.ReadUInt16();
            Column = col & 0x3fff;
            ColumnLast = colLast & 0x3fff;

            RowRef = (XLReferenceType)((col & 0x8000) >> 15);
            ColumnRef = (XLReferenceType)((col & 0x4000) >> 14);
            RowLastRef = (XLReferenceType)((colLast & 0x8000) >> 15);
            ColumnLastRef = (XLReferenceType)((colLast & 0x4000) >> 14);
        }

        public override void Write(BinaryWriter bw)
        {
            // The token byte is written directly, since the base Write would emit a single-cell
            // layout.
            bw.Write(this.RealIdentifier);
            UInt16 col = 0;
            UInt16 colLast = 0;
            if (RowRef == XLReferenceType.Relative)
            {
                col |= 0x8000;
            }
            if (ColumnRef == XLReferenceType.Relative)
            {
                col |= 0x4000;
            }
            if (RowLastRef == XLReferenceType.Relative)
            {
                colLast |= 0x8000;
            }
            if (ColumnLastRef == XLReferenceType.Relative)
            {
                colLast |= 0x4000;
            }

            bw.Write((UInt16)Row);
            bw.Write((UInt16)RowLast);
            col |= (UInt16)Column;
            colLast |= (UInt16)ColumnLast;
            bw.Write(col);
            bw.Write(colLast);
        }

        public override string ToString()
        {
            CellReference first = new CellReference(Row, Column, RowRef, ColumnRef);
            CellReference last = new CellReference(RowLast, ColumnLast, RowLastRef, ColumnLastRef);
            return first.ToString() + ':' + last.ToString();
        }

        internal override void RowCorrect(XLSheet sheet, int row, int delta)
        {
            if (sheet == null || row < 0 || delta == 0) return;
            base.RowCorrect(sheet, row, delta);
            if (row <= _rowLast)
            {
                _rowLast += delta;
            }
        }

        internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            if (sheet == null || col < 0 || delta == 0) return;
            base.ColumnCorrect(sheet, col, delta);
            if (col <= _colLast)
            {
                _colLast += delta;
            }
        }

        /// <summary>
        /// Shared-formula offset form of the range, relative to the anchor (row, col), in the same
        /// way as GetSharedReference for each corner.
        /// </summary>
        public AreaToken GetSharedArea(int row, int col)
        {
            AreaNToken token = new AreaNToken(Book);
            token.Row = this.Row;
            token.Column = this.Column;
            token.RowLast = this.RowLast;
            token.ColumnLast = this.ColumnLast;
            token.RowRef = this.RowRef;
            token.ColumnRef = this.ColumnRef;
            token.RowLastRef = this.RowLastRef;
            token.ColumnLastRef = this.ColumnLastRef;

            if (token.RowRef == XLReferenceType.Relative)
            {
                int maxrows = Book.MaxRows;
                // The wrap test on the first corner is not the same as the one on the last corner,
                // which uses maxrows / 2.
                token.Row = Row == row ? 0 : (row > Row && Row < (maxrows - row)) ? maxrows + Row - row : Row - row;
            }
            if (token.ColumnRef == XLReferenceType.Relative)
            {
                int maxcols = Book.MaxColumns;
                token.Column = Column == col ? 0 : (col > Column) ? maxcols + Column - col : Column - col;
            }
            if (token.RowLastRef == XLReferenceType.Relative)
            {
                int maxrows = Book.MaxRows;
                token.RowLast = RowLast == row ? 0 : (row > RowLast && row < (maxrows / 2)) ? maxrows + RowLast - row : RowLast - row;
            }
            if (token.ColumnLastRef == XLReferenceType.Relative)
            {
                int maxcols = Book.MaxColumns;
                token.ColumnLast = ColumnLast == col ? 0 : (col > ColumnLast) ? maxcols + ColumnLast - col : ColumnLast - col;
            }

            token.ParamClass = this.ParamClass;
            return token;
        }
    }

    /// <summary>
    /// Precedes a subexpression of ExpressionLength bytes. The reserved int is kept from the read
    /// so it is written back unchanged.
    /// </summary>
    internal class MemoryAreaToken : OperandToken
    {
        private int _reserved;
        private int _lengthRef;

        public MemoryAreaToken(C1XLBook book)
            : base(book)
        {
            ParamClass = ParamClassType.Value;
        }

        public int ExpressionLength
        {
            get { return _lengthRef; }
            set { _lengthRef = value; }
        }

        public override int Length
        {
            get { return 7; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.MemArea; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            _reserved = br.ReadInt32();
            _lengthRef = br.ReadInt16();
        }

        public override void Write(BinaryWriter bw)
        {
            bw.Write(this.RealIdentifier);
            bw.Write(_reserved);
            bw.Write((Int16)_lengthRef);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Shared-formula reference; Row and Column hold offsets from the cell that uses the formula.
    /// </summary>
    internal class ReferenceNToken : ReferenceToken
    {
        public ReferenceNToken(C1XLBook book)
            : base(book)
        { 
        }

        public ReferenceNToken(C1XLBook book, string cellRef)
            : base(book, cellRef)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.RefN; }
        }

        public override void Write(BinaryWriter bw)
        {
            int rows = Row;
            int cols = Column;
            // For the older format, offsets above the older row or column limit are reduced by the
            // difference between the two limits, so wrapped negative offsets fit the smaller grid.
            // The fields are restored after writing.
            if ((int)BiffVersion == 0)
            {
                if (Row > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003)) Row -= (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
                if (Column > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003)) Column -= (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
            }

            base.Write(bw);
            Row = rows;
            Column = cols;
        }

        /// <summary>
        /// Turns offsets back into absolute positions for the cell (row, col). Offsets of half the
        /// limit or more are treated as negative. For example, with 65536 rows, 65534 at row 5
        /// gives 5 + 65534 - 65536 = 3.
        /// </summary>
        public ReferenceToken GetRealReference(int row, int col)
        {
            ReferenceToken token = new ReferenceToken(Book);
            token.Row = this.Row;
            token.Column = this.Column;
            token.RowRef = this.RowRef;
            token.ColumnRef = this.ColumnRef;

            if (token.RowRef == XLReferenceType.Relative)
            {
                int maxrows = this.Book.MaxRows;
                token.Row = (Row == 0) ? row : (Row < (maxrows / 2)) ? row + Row : row + Row - maxrows;
            }
            if (token.ColumnRef == XLReferenceType.Relative)
            {
                int maxcols = this.Book.MaxColumns;
                token.Column = (Column == 0) ? col : (Column < (maxcols / 2)) ? col + Column : col + Column - maxcols;
            }
            token.ParamClass = this.ParamClass;
            return token;
        }

    }

    /// <summary>
    /// Shared-formula range; each corner is stored as an offset in the same way as ReferenceNToken.
    /// </summary>
    internal class AreaNToken : AreaToken
    {
        public AreaNToken(C1XLBook book)
            : base(book)
        { 
        }

        public AreaNToken(C1XLBook book, string areaRef)
            : base(book, areaRef)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.AreaN; }
        }

        /// <summary>
        /// Same remapping as ReferenceNToken.Write, applied to all four corners, with the values
        /// restored after the write.
        /// </summary>
        public override void Write(BinaryWriter bw)
        {
            int rows = Row;
            int cols = Column;
            int rowsLast = RowLast;
            int colsLast = ColumnLast;
            if ((int)BiffVersion == 0)
            {
                if (Row > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003)) Row -= (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
                if (Column > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003)) Column -= (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
                if (RowLast > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003)) RowLast -= (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
                if (ColumnLast > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003)) ColumnLast -= (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
            }

            base.Write(bw);
            Row = rows;
            Column = cols;
            RowLast = rowsLast;
            ColumnLast = colsLast;
        }

        /// <summary>
        /// Resolves each relative corner against (row, col) with the half-limit sign rule used by
        /// GetRealReference.
        /// </summary>
        public AreaToken GetRealArea(int row, int col)
        {
            AreaToken token = new AreaToken(Book);
            token.Row = this.Row;
            token.Column = this.Column;
            token.RowLast = this.RowLast;
            token.ColumnLast = this.ColumnLast;
            token.RowRef = this.RowRef;
            token.ColumnRef = this.ColumnRef;
            token.RowLastRef = this.RowLastRef;
            token.ColumnLastRef = this.ColumnLastRef;

            if (token.RowRef == XLReferenceType.Relative)
            {
                int maxrows = this.Book.MaxRows;
                token.Row = (Row == 0) ? row : (Row < (maxrows / 2)) ? row + Row : row + Row - maxrows;
            }
            if (token.ColumnRef == XLReferenceType.Relative)
            {
                int maxcols = this.Book.MaxColumns;
                token.Column = (Column == 0) ? col : (Column < (maxcols / 2)) ? col + Column : col + Column - maxcols;
            }
            if (token.RowLastRef == XLReferenceType.Relative)
            {
                int maxrows = this.Book.MaxRows;
                token.RowLast = (RowLast == 0) ? row : (RowLast < (maxrows / 2)) ? row + RowLast : row + RowLast - maxrows;
            }
            if (token.ColumnLastRef == XLReferenceType.Relative)
            {
                int maxcols = this.Book.MaxColumns;
                token.ColumnLast = (ColumnLast == 0) ? col : (ColumnLast < (maxcols / 2)) ? col + ColumnLast : col + ColumnLast - maxcols;
            }

            token.ParamClass = this.ParamClass;
            return token;
        }

    }

    internal class MemoryAreaNToken : MemoryAreaToken
    {
        public MemoryAreaNToken(C1XLBook book)
            : base(book)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.MemAreaN; }
        }
    }

    /// <summary>
    /// Precedes a subexpression of ExpressionLength bytes: token byte plus a 2-byte length.
    /// </summary>
    internal class MemoryFunctionToken : OperandToken
    {
        private int _lengthRef;

        public MemoryFunctionToken(C1XLBook book)
            : this(book, 0)
        { 
        }

        public MemoryFunctionToken(C1XLBook book, int length)
            : base(book)
        {
            ParamClass = ParamClassType.Value;
            _lengthRef = length;
        }

        public int ExpressionLength
        {
            get { return _lengthRef; }
            set { _lengthRef = value; }
        }

        public override int Length
        {
            get { return 3; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.MemFunc; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            _lengthRef = br.ReadInt16();
        }

        public override void Write(BinaryWriter bw)
        {
            bw.Write(this.RealIdentifier);
            bw.Write((Int16)_lengthRef);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Holds 4 unused bytes and a 2-byte subexpression length. -1 marks a length that was never
    /// read.
    /// </summary>
    internal class MemoryErrorToken : OperandToken
    {
        private int _length;

        public MemoryErrorToken(C1XLBook book)
            : base(book)
        {
            _length = -1;
        }

        public override int Length
        {
            get { return 7; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.MemErr; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            br.BaseStream.Position += 4; //__unused__
            _length = br.ReadInt16();
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((int)0);
            bw.Write((Int16)_length);
        }

        public override string ToString()
        {
            return "ERR#";
        }
    }

    /// <summary>
    /// Deleted cell reference; it is always shown as #REF!, whatever the stored position.
    /// </summary>
    internal class ReferenceErrorToken : ReferenceToken
    {
        public ReferenceErrorToken(C1XLBook book)
            : base(book)
        {
            ColumnRef = XLReferenceType.Absolute;
            RowRef = XLReferenceType.Absolute;
            Column = 0;
            Row = 0;
            ParamClass = ParamClassType.Ref;
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.RefErr;
            }
        }

        public override string ToString()
        {
            return "#REF!";
        }
    }

    internal class AreaErrorToken : AreaToken
    {
        public AreaErrorToken(C1XLBook book)
            : base(book)
        {
        }

        public AreaErrorToken(C1XLBook book, string areaRef)
            : base(book, areaRef)
        {
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.AreaErr;
            }
        }

        public override string ToString()
        {
            return "#REF!";
        }
    }
}
