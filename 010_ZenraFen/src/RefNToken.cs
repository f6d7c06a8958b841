/*
 * Single-cell counterpart of the area version. WriteBody temporarily rebases row and column values
 * above the Excel2003 limits around the base write. CopyShifted resolves them against a given cell
 * and returns a new CellRefToken.
 */
using System.IO;
using C1.ZenraFen;

class RefNToken : CellRefToken
{
	public RefNToken(C1XLBook book)
		: base(book)
	{
	}

	public RefNToken(C1XLBook book, string text)
		: base(book, text)
	{
	}

	public override C1.ZenraFen.Tokens.TokenType TokenType
	{
		get
		{
			return C1.ZenraFen.Tokens.TokenType.RefN;
		}
	}

	public override void WriteBody(BinaryWriter writer)
	{
		int savedRow = Row;
		int savedColumn = Column;
		if (((Token)this).MinimumFormat == 0)
		{
			int oldRowLimit = C1XLBook.GetMaxRows(CompatibilityMode.Excel2003);
			int newRowLimit = C1XLBook.GetMaxRows(CompatibilityMode.Excel2007);
			if (Row > oldRowLimit)
			{
				Row -= newRowLimit - oldRowLimit;
			}
			int oldColumnLimit = C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003);
			int newColumnLimit = C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007);
			if (Column > oldColumnLimit)
			{
				Column -= newColumnLimit - oldColumnLimit;
			}
		}
		// The rebased values exist only for this write. Restoring them afterwards leaves the
		// token's stored offsets unchanged.
		base.WriteBody(writer);
		Row = savedRow;
		Column = savedColumn;
	}

	public CellRefToken CopyShifted(int row, int column)
	{
		CellRefToken copy = new CellRefToken(Book);
		copy.Row = Row;
		copy.Column = Column;
		copy.EncodedHeader = EncodedHeader;
		copy.MinimumFormat = MinimumFormat;
		if (copy.EncodedHeader == XLReferenceType.Relative)
		{
			int maxRows = Book.MaxRowCount;
			// Same wrap rule as the area version: with MaxRowCount 100 and row 5, Row 0 gives 5,
			// Row 4 gives 9, and Row 99 gives 4.
			copy.Row = ((Row == 0) ? row : ((Row < maxRows / 2) ? (row + Row) : (row + Row - maxRows)));
		}
		if (copy.MinimumFormat == XLReferenceType.Relative)
		{
			int maxColumns = Book.MaxColumnCount;
			copy.Column = ((Column == 0) ? column : ((Column < maxColumns / 2) ? (column + Column) : (column + Column - maxColumns)));
		}
		copy.TokenClass = TokenClass;
		return copy;
	}
}
