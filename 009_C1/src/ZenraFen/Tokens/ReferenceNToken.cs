/*
 * Holds a single-cell reference in shared-formula form, with relative parts stored as offsets from
 * an anchor cell. GetRealReference restores absolute positions for a given anchor. Write narrows
 * the offsets before using the inherited encoding.
 */
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a non-array cell reference in the shared form ptg.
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
            get
            {
                return TokenType.RefN;
            }
        }

        public override void Write(BinaryWriter bw)
		{
			int r = Row, c = Column; //save values before normalization
			// With BiffVersion zero, parts above the Excel2003 limit drop by the gap to the
			// Excel2007 limit, so a backward offset stays backward. The original values are
			// restored after writing.
			if((int) this.BiffVersion == 0)
			{
				if (Row > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003))
					Row = Row - (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
				if (Column > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003))
					Column = Column - (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
			}	
			base.Write(bw);
			Row = r; //restore previous value
			Column = c;
		}

        public ReferenceToken GetRealReference(int row, int col)
        {
            ReferenceToken real = new ReferenceToken(Book);

            // Set initial values
            real.Row = this.Row;
            real.Column = this.Column;
            real.RowRef = this.RowRef;
            real.ColumnRef = this.ColumnRef;

            // Decide absolute position.
            if (real.RowRef == XLReferenceType.Relative)
            {
                int areaRow = Book.MaxRows;
                // An offset of 0 maps to the anchor, values under half MaxRows move forward, and
                // larger ones wrap back. With MaxRows M and row 10, Row 3 gives 13 and Row M − 2
                // gives 8.
                real.Row = Row == 0 ? row : (Row < areaRow/2) ? row + Row : row + Row - areaRow;
            }

            if (real.ColumnRef == XLReferenceType.Relative)
            {
                int areaCol = Book.MaxColumns;
                real.Column = Column == 0 ? col : (Column < areaCol/2) ? col + Column : col + Column - areaCol;
            }
            
            real.ParamClass = ParamClass;

            return real;
        }
    }
}
