/*
 * Area token of type AreaN whose row and column values are kept as wrapped offsets. WriteBody
 * rebases values above the Excel2003 limits only for the duration of the write and then restores
 * them. CopyShifted resolves the offsets against a given cell and returns a new AreaToken.
 */
using System.IO;
using C1.ZenraFen;

class AreaNToken : AreaToken
{
	public AreaNToken(C1XLBook book)
		: base(book)
	{
	}

	public AreaNToken(C1XLBook book, string text)
		: base(book, text)
	{
	}

	public override C1.ZenraFen.Tokens.TokenType TokenType
	{
		get
		{
			return C1.ZenraFen.Tokens.TokenType.AreaN;
		}
	}

	public override void WriteBody(BinaryWriter writer)
	{
		// These are saved so the rebasing below affects only the bytes written. The fields are
		// restored after base.WriteBody, so later calls such as CopyShifted still see the original
		// values.
		int savedRow = Row;
		int savedColumn = ((CellRefToken)this).Column;
		int savedLastRow = LastRow;
		int savedLastColumn = LastColumn;
		if (((Token)this).MinimumFormat == 0)
		{
			int oldRowLimit = C1XLBook.GetMaxRows(CompatibilityMode.Excel2003);
			int newRowLimit = C1XLBook.GetMaxRows(CompatibilityMode.Excel2007);
			// A value above the Excel2003 limit is moved down by the difference between the two
			// limits, so the Excel2007 limit minus 2 becomes the Excel2003 limit minus 2.
			if (Row > oldRowLimit)
			{
				Row -= newRowLimit - oldRowLimit;
			}
			int oldColumnLimit = C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003);
			int newColumnLimit = C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007);
			if (((CellRefToken)this).Column > oldColumnLimit)
			{
				((CellRefToken)this).Column -= newColumnLimit - oldColumnLimit;
			}
			int oldLastRowLimit = C1XLBook.GetMaxRows(CompatibilityMode.Excel2003);
			int newLastRowLimit = C1XLBook.GetMaxRows(CompatibilityMode.Excel2007);
			if (LastRow > oldLastRowLimit)
			{
				LastRow -= newLastRowLimit - oldLastRowLimit;
			}
			int oldLastColumnLimit = C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003);
			int newLastColumnLimit = C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007);
			if (LastColumn > oldLastColumnLimit)
			{
				LastColumn -= newLastColumnLimit - oldLastColumnLimit;
			}
		}
		base.WriteBody(writer);
		Row = savedRow;
		((CellRefToken)this).Column = savedColumn;
		LastRow = savedLastRow;
		LastColumn = savedLastColumn;
	}

	public AreaToken CopyShifted(int row, int column)
	{
		AreaToken copy = new AreaToken(Book);
		copy.Row = Row;
		((CellRefToken)copy).Column = ((CellRefToken)this).Column;
		copy.LastRow = LastRow;
		copy.LastColumn = LastColumn;
		((CellRefToken)copy).EncodedHeader = ((CellRefToken)this).EncodedHeader;
		copy.MinimumFormat = MinimumFormat;
		copy.LastRowReferenceType = LastRowReferenceType;
		copy.Column = Column;
		if (((CellRefToken)copy).EncodedHeader == XLReferenceType.Relative)
		{
			int maxRows = Book.MaxRowCount;
			// Zero resolves to the given row. Values under half of MaxRowCount are added to it,
			// and larger values wrap round as negative offsets. If MaxRowCount were 100 and row
			// were 10, Row 3 gives 13 and Row 98 gives 8.
			copy.Row = ((Row == 0) ? row : ((Row < maxRows / 2) ? (row + Row) : (row + Row - maxRows)));
		}
		if (copy.MinimumFormat == XLReferenceType.Relative)
		{
			int maxColumns = Book.MaxColumnCount;
			int firstColumn = ((CellRefToken)this).Column;
			((CellRefToken)copy).Column = ((firstColumn == 0) ? column : ((firstColumn < maxColumns / 2) ? (column + firstColumn) : (column + firstColumn - maxColumns)));
		}
		if (copy.LastRowReferenceType == XLReferenceType.Relative)
		{
			int maxLastRows = Book.MaxRowCount;
			copy.LastRow = ((LastRow == 0) ? row : ((LastRow < maxLastRows / 2) ? (row + LastRow) : (row + LastRow - maxLastRows)));
		}
		if (copy.Column == XLReferenceType.Relative)
		{
			int maxLastColumns = Book.MaxColumnCount;
			copy.LastColumn = ((LastColumn == 0) ? column : ((LastColumn < maxLastColumns / 2) ? (column + LastColumn) : (column + LastColumn - maxLastColumns)));
		}
		// The copy keeps this token's class.
		copy.TokenClass = TokenClass;
		return copy;
	}
}
