/*
 * Holds a two-corner cell area on the current sheet. It adds a last row and last column, each with
 * its own relative flag, to the first corner inherited from ReferenceToken. Read and Write use a
 * fixed 9-byte record, and ToString joins the two corners with a colon. RowCorrect and
 * ColumnCorrect shift both corners, and GetSharedArea turns the area into the offset-based
 * AreaNToken form.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a non-array area reference in current sheet ptg.
	/// </summary>
	internal class AreaToken : ReferenceToken
	{
        private int _lastRow;
        private int _lastCol;
        private XLReferenceType _lastRowRef;
        private XLReferenceType _lastColRef;

        public AreaToken(C1XLBook book)
            : base(book)
        {
            // -1 marks the last corner as not yet set, and both last-corner parts default to
            // relative.
            this.RowLast = -1;
            this.ColumnLast = -1;
            this.RowLastRef = this.ColumnLastRef = XLReferenceType.Relative;
        }

        public AreaToken(C1XLBook book, string areaRef)
            : base(book)
        {
            AreaReference area = new AreaReference(areaRef);

            this.Row = area.CellReferences[0].Row;
            this.Column = area.CellReferences[0].Column;
            this.RowRef = area.CellReferences[0].RowRef;
            this.ColumnRef = area.CellReferences[0].ColumnRef;

            this.RowLast = area.CellReferences[1].Row;
            this.ColumnLast = area.CellReferences[1].Column;
            this.RowLastRef = area.CellReferences[1].RowRef;
            this.ColumnLastRef = area.CellReferences[1].ColumnRef;
            // CellCount uses the corners just set. A multi-cell area whose first corner is fully
            // relative gets the Ref class instead of the inherited default.
            if (CellCount > 1 && RowRef == XLReferenceType.Relative && ColumnRef == XLReferenceType.Relative)
            {
                this.ParamClass = ParamClassType.Ref;
            }
        }

		public int RowLast
		{
			get
			{
				return this._lastRow;
			}
			set
			{
				this._lastRow = value;
			}
		}


		public int ColumnLast
		{
			get
			{
				return this._lastCol;
			}
			set
			{
				this._lastCol = value;
			}
		}


		public XLReferenceType RowLastRef
		{
			get
			{
				return this._lastRowRef;
			}
			set
			{
				this._lastRowRef = value;
			}
		}


		public XLReferenceType ColumnLastRef
		{
			get
			{
				return this._lastColRef;
			}
			set
			{
				this._lastColRef = value;
			}
		}

		public int CellCount
		{
			get
			{
				// Both corners are inclusive, so A1:B3 (rows 0 to 2, columns 0 to 1) gives 3 × 2 =
				// 6.
				return (RowLast - Row + 1) * (ColumnLast - Column + 1);
			}
		}

        public override int Length
        {
			get
			{
				// One identifier byte plus four 16-bit words: the first row, the last row and two
				// column words.
				return 9;
			}
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.Area;
            }
        }


        public override void Read(BinaryReader br)
		{
			// The leading identifier byte is skipped.
			br.ReadByte();
			this.Row = br.ReadUInt16 ();
			this.RowLast = br.ReadUInt16 ();
			UInt16 val = br.ReadUInt16();
			UInt16 val2 = br.ReadUInt16();
			// Each column word keeps the column in its low 14 bits, the row reference kind in bit
			// 15 and the column reference kind in bit 14. Write builds the same layout.
			this.Column = (val & 0x3FFF);
			this.ColumnLast = (val2 & 0x3FFF);
			this.RowRef = (XLReferenceType) ((val & 0x8000) >> 15);
			this.ColumnRef = (XLReferenceType) ((val & 0x4000) >> 14);
			this.RowLastRef = (XLReferenceType) ((val2 & 0x8000) >> 15);
			this.ColumnLastRef = (XLReferenceType) ((val2 & 0x4000) >> 14);
		}

        public override void Write(BinaryWriter bw)
        {
			bw.Write (this.RealIdentifier);
			UInt16 val = 0;
			UInt16 val2 = 0;
			if (this.RowRef == XLReferenceType.Relative)
				val |= (ushort) 0x8000;
			if (this.ColumnRef == XLReferenceType.Relative)
				val |= 0x4000;
			if (this.RowLastRef == XLReferenceType.Relative)
				val2 |= (ushort) 0x8000;
			if (this.ColumnLastRef == XLReferenceType.Relative)
				val2 |= 0x4000;
			bw.Write ((UInt16) this.Row);
			bw.Write ((UInt16) this.RowLast);
			// The columns are OR-ed in after the flag bits, so each column must stay below 0x4000
			// to leave bits 14 and 15 untouched.
			val |= (ushort) this.Column;
			val2 |= (ushort) this.ColumnLast;
			bw.Write (val);
			bw.Write (val2);
		}

        public override string ToString()
		{
			CellReference startRef = new CellReference(Row, Column, RowRef, ColumnRef);
			CellReference endRef = new CellReference(RowLast, ColumnLast, RowLastRef, ColumnLastRef);
			return startRef.ToString() + ":" + endRef.ToString();
		}

		internal override void RowCorrect(XLSheet sheet, int row, int delta)
		{
			if (sheet == null || row < 0 || delta == 0)
				return;
			base.RowCorrect(sheet, row, delta);
			// The base call shifts the first row, and the last row is shifted by its own test.
			// Inserting 2 rows at row 3 therefore turns rows 1 to 5 into rows 1 to 7.
			if (row <= this._lastRow)
				this._lastRow += delta;
		}

		internal override void ColumnCorrect(XLSheet sheet, int col, int delta)
		{
			if (sheet == null || col < 0 || delta == 0)
				return;
			base.ColumnCorrect(sheet, col, delta);
			if (col <= this._lastCol)
				this._lastCol += delta;
		}

        /// <summary>
        /// Builds the AreaNToken counterpart anchored at (row, col). Absolute parts are copied. A
        /// relative part equal to its anchor becomes 0, and any other relative part becomes its
        /// difference from the anchor, with MaxRows or MaxColumns added when that line's test
        /// selects it. This is the offset form that GetRealArea reads.
        /// </summary>
        public AreaToken GetSharedArea(int row, int col)
        {
            AreaNToken shared = new AreaNToken(Book);

            // Set initial values
            shared.Row = Row;
            shared.Column = Column;
            shared.RowLast = RowLast;
            shared.ColumnLast = ColumnLast;
            shared.RowRef = RowRef;
            shared.ColumnRef = ColumnRef;
            shared.RowLastRef = RowLastRef;
            shared.ColumnLastRef = ColumnLastRef;

            // Decide relative offsets.
            if (shared.RowRef == XLReferenceType.Relative)
            {
                int areaRow = Book.MaxRows;
                shared.Row = Row == row ? 0 : (Row < areaRow - row) ? areaRow + Row - row : Row - row;
            }

            if (shared.ColumnRef == XLReferenceType.Relative)
            {
              int areaCol = Book.MaxColumns;
                shared.Column = Column == col ? 0 : (Column < areaCol - col) ? areaCol + Column - col : Column - col;
            }

            if (shared.RowLastRef == XLReferenceType.Relative)
            {
                int areaRow = Book.MaxRows;
                shared.RowLast = RowLast == row ? 0 : (row < areaRow/2) ? areaRow + RowLast - row : RowLast - row;
            }

            if (shared.ColumnLastRef == XLReferenceType.Relative)
            {
                int areaCol = Book.MaxColumns;
                shared.ColumnLast = ColumnLast == col ? 0 : (col < areaCol/2) ? areaCol + ColumnLast - col : ColumnLast - col;
            }

            shared.ParamClass = ParamClass;

            return shared;
        }
    }
}
