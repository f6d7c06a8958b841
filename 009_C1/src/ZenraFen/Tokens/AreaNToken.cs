/*
 * Holds an area reference in shared-formula form, where each relative part is an offset from an
 * anchor cell instead of an absolute index. GetRealArea turns the offsets back into an absolute
 * AreaToken for a given anchor, which reverses AreaToken.GetSharedArea. Write narrows the offsets
 * and then uses the inherited area encoding.
 */
using System.IO;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a non-array cell area reference in the shared form ptg.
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
            get
            {
                return TokenType.AreaN;
            }
        }

        /// <summary>
        /// When BiffVersion casts to zero, any part above the Excel2003 limit drops by the gap
        /// between the Excel2007 and Excel2003 limits, so a wrapped backward offset keeps its
        /// meaning in the smaller grid: a Row of (Excel2007 rows − 1), one row back, becomes
        /// (Excel2003 rows − 1).
        /// </summary>
        public override void Write(BinaryWriter bw)
		{
			int r1 = Row, c1 = Column, r2 = RowLast, c2 =ColumnLast;//save values before normalization
			if((int) this.BiffVersion == 0)
			{
				if (Row > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003))
					Row = Row - (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
				if (Column > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003))
					Column = Column - (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
				if (RowLast > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003))
					RowLast = RowLast - (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
				if (ColumnLast > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003))
					ColumnLast = ColumnLast - (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
			}
			base.Write(bw);
			// The saved values are put back, so writing leaves the token's offsets as they were.
			Row = r1; Column = c1; RowLast = r2; ColumnLast = c2; //restore previous values
		}

        /// <summary>
        /// Each relative part decodes this way: 0 is the anchor itself, a value under half the
        /// book's limit is a forward offset, and a larger value wraps to a backward one. With
        /// MaxRows M and row 10, Row 3 gives 13 and Row M − 2 gives 10 + M − 2 − M = 8. Absolute
        /// parts are copied unchanged.
        /// </summary>
        public AreaToken GetRealArea(int row, int col)
        {
            AreaToken real = new AreaToken(Book);

            // Set initial values
            real.Row = this.Row;
            real.Column = this.Column;
            real.RowLast = this.RowLast;
            real.ColumnLast = this.ColumnLast;
            real.RowRef = this.RowRef;
            real.ColumnRef = this.ColumnRef;
            real.RowLastRef = this.RowLastRef;
            real.ColumnLastRef = this.ColumnLastRef;

            // Decide absolute position.
            if (real.RowRef == XLReferenceType.Relative)
            {
                int areaRow = Book.MaxRows;
                real.Row = Row == 0 ? row : (Row < areaRow/2) ? row + Row : row + Row - areaRow;
            }

            if (real.ColumnRef == XLReferenceType.Relative)
            {
                int areaCol = Book.MaxColumns;
                real.Column = Column == 0 ? col : (Column < areaCol/2) ? col + Column : col + Column - areaCol;
            }

            if (real.RowLastRef == XLReferenceType.Relative)
            {
                int areaRow = Book.MaxRows;
                real.RowLast = RowLast == 0 ? row : (RowLast < areaRow/2) ? row + RowLast : row + RowLast - areaRow;
            }

            if (real.ColumnLastRef == XLReferenceType.Relative)
            {
                int areaCol = Book.MaxColumns;
                real.ColumnLast = ColumnLast == 0 ? col : (ColumnLast < areaCol/2) ? col + ColumnLast : col + ColumnLast - areaCol;
            }
            
            real.ParamClass = ParamClass;

            return real;
        }
    }
}
