/*
 * Holds a single cell reference on the current sheet as a row and a column, each with a
 * relative-or-absolute flag. It is read and written as a 5-byte record, formatted through
 * CellReference, and shifted by RowCorrect and ColumnCorrect. GetSharedReference converts it into
 * the offset-based ReferenceNToken, which GetRealReference turns back.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a non-array cell reference in current sheet ptg.
	/// </summary>
	internal class ReferenceToken : OperandToken
	{
        private int _row;
        private int _col;
        private XLReferenceType _rowRef;
        private XLReferenceType _colRef;

        public ReferenceToken(C1XLBook book)
            : base(book)
        {
            this.Row = -1;
            // -1 marks a reference with no cell yet, and both parts default to relative.
            this.Column = -1;
            this.RowRef = this.ColumnRef = XLReferenceType.Relative;
            this.ParamClass = ParamClassType.Value;
        }

        public ReferenceToken(C1XLBook book, string cellRef)
            : base(book)
        {
            CellReference cr = new CellReference(cellRef);
            this.Row = cr.Row;
            this.Column = cr.Column;
            this.RowRef = cr.RowRef;
            this.ColumnRef = cr.ColumnRef;
            this.ParamClass = ParamClassType.Value;
        }

        public int Row
		{
			get
			{
				return this._row;
			}
			set
			{
				this._row = value;
			}
		}


		public int Column
		{
			get
			{
				return this._col;
			}
			set
			{
				this._col = value;
			}
		}


		public XLReferenceType RowRef
		{
			get
			{
				return this._rowRef;
			}
			set
			{
				this._rowRef = value;
			}
		}


		public XLReferenceType ColumnRef
		{
			get
			{
				return this._colRef;
			}
			set
			{
				this._colRef = value;
			}
		}

        public override int Length
        {
			get
			{
				// The record is an identifier byte, a 16-bit row and a 16-bit word that packs the
				// column with both flags.
				return 5;
			}
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.Ref;
            }
        }


        public override void Read(BinaryReader br)
		{
			base.Read (br);
			this.Row = br.ReadUInt16();
			UInt16 val = br.ReadUInt16();
			// The low 14 bits hold the column, bit 15 holds the row reference kind and bit 14
			// holds the column kind. Write must keep the column below 0x4000 to leave those bits
			// free.
			this.Column = (val & 0x3FFF);
			this.RowRef = (XLReferenceType) ((val & 0x8000) >> 15);
			this.ColumnRef = (XLReferenceType) ((val & 0x4000) >> 14);
		}


        public override void Write(BinaryWriter bw)
        {
			base.Write (bw);
			bw.Write ((UInt16) this.Row);
			UInt16 val = (ushort) this.Column;
			if (this.RowRef == XLReferenceType.Relative)
				val |= (ushort) 0x8000;
			if (this.ColumnRef == XLReferenceType.Relative)
				val |= 0x4000;
			bw.Write (val);
		}

		public override string ToString()
		{
			return (new CellReference(this._row, this._col, this._rowRef, this._colRef)).ToString ();
		}

		internal override void RowCorrect(XLSheet sheet, int row, int delta)
		{
			if (sheet == null || row < 0 || delta == 0)
				return;
			// A reference at or after the given row moves by delta. Inserting 1 row at row 5 moves
			// a reference on row 5 to row 6, while one on row 4 stays put.
			if (row <= this._row)
				this._row += delta;
		}


        internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
			if (sheet == null || col < 0 || delta == 0)
				return;
			if (col <= this._col)
				this._col += delta;
		}

        public ReferenceToken GetSharedReference(int row, int col)
        {
            ReferenceNToken shared = new ReferenceNToken(Book);

            // Set initial values
            shared.Row = Row;
            shared.Column = Column;
            shared.RowRef = RowRef;
            shared.ColumnRef = ColumnRef;

            // Decide relative offsets.
            if (shared.RowRef == XLReferenceType.Relative)
            {
                int areaRow = Book.MaxRows;
                shared.Row = Row == row ? 0 : (row > Row && row < areaRow / 2) ? areaRow + Row - row : Row - row;
            }

            if (shared.ColumnRef == XLReferenceType.Relative)
            {
                int areaCol = Book.MaxColumns;
                // A relative part equal to the anchor becomes 0, a part before the anchor wraps by
                // adding the limit, and other parts keep their difference. With MaxColumns 256,
                // col 5 and Column 3, the offset is 254, which GetRealReference turns back into 5
                // + 254 − 256 = 3.
                shared.Column = Column == col ? 0 : (col > Column) ? areaCol + Column - col : Column - col;
            }

            shared.ParamClass = ParamClass;

            return shared;
        }
    }
}
