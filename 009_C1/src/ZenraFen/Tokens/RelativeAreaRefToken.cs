/*
 * Area reference token whose corners can be stored as offsets from a base cell. Write shifts
 * out-of-range coordinates only while the base class serializes them, then restores them, so
 * writing leaves the token unchanged. Relocate resolves the offsets against a given base cell into
 * a new plain AreaReferenceToken without touching this one.
 */
using System.IO;
using System.Windows.Forms;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Summary description for RelativeAreaRefToken.
	/// </summary>
	internal class RelativeAreaRefToken : AreaReferenceToken
	{
		public RelativeAreaRefToken(C1XLBook book) : base(book)
		{
		}

		public RelativeAreaRefToken(C1XLBook book, string str) : base(book,str)
		{
		}

		#region Public Methods, Properties

		public override TokenType Kind
		{
			get { return TokenType.at; }
		}

		public override void Write(System.IO.BinaryWriter writer)
		{
			// Saved so the adjustments below change only what is written.
			int row = this.Row;
			int col = this.Col;
			int row2 = this.Row2;
			int col2 = this.Col2;

#region Excel 2007 Compatibility
			// When the compatibility mode value is zero, any coordinate past the Excel2003 limit
			// drops by the gap between the Excel2007 and Excel2003 limits, so a value near the top
			// of the larger grid lands near the top of the smaller one.
			if((int)Book.CompatibilityMode == 0)
			{
				if(this.Row > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003))
					this.Row = this.Row - (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
				if(this.Col > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003))
					this.Col = this.Col - (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
				if(this.Row2 > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003))
					this.Row2 = this.Row2 - (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
				if(this.Col2 > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003))
					this.Col2 = this.Col2 - (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
			}
#endregion

			base.Write (writer);

			this.Row = row;
			this.Col = col;
			this.Row2 = row2;
			this.Col2 = col2;
		}

		public AreaReferenceToken Relocate(int row, int col)
		{
			AreaReferenceToken rpn = new AreaReferenceToken(Book);

			// bIdx
			rpn.Row = this.Row;
			rpn.Col = this.Col;
			rpn.Row2 = this.Row2;
			rpn.Col2 = this.Col2;
			rpn.IsRowRelative = this.IsRowRelative;
			rpn.IsColumnRelative = this.IsColumnRelative;
			rpn.IsRowRelative2 = this.IsRowRelative2;
			rpn.IsColumnRelative2 = this.IsColumnRelative2;

			// bAdj
			if(rpn.IsRowRelative == XLReferenceType.Relative)
			{
				int maxrows = this.Book.MaxRows;
				// Zero maps to the base row, values under half of MaxRows are forward offsets, and
				// larger ones wrap as backward offsets: with MaxRows 100 and base row 10, stored 3
				// gives 13 and stored 98 gives 8.
				rpn.Row = this.Row == 0 ? row : this.Row < maxrows / 2 ? row + this.Row : row + this.Row - maxrows;
			}
			if(rpn.IsColumnRelative == XLReferenceType.Relative)
			{
				int maxcols = this.Book.MaxColumns;
				rpn.Col = this.Col == 0 ? col : this.Col < maxcols / 2 ? col + this.Col : col + this.Col - maxcols;
			}

			if(rpn.IsRowRelative2 == XLReferenceType.Relative)
			{
				int maxrows = this.Book.MaxRows;
				rpn.Row2 = this.Row2 == 0 ? row : this.Row2 < maxrows / 2 ? row + this.Row2 : row + this.Row2 - maxrows;
			}
			if(rpn.IsColumnRelative2 == XLReferenceType.Relative)
			{
				int maxcols = this.Book.MaxColumns;
				rpn.Col2 = this.Col2 == 0 ? col : this.Col2 < maxcols / 2 ? col + this.Col2 : col + this.Col2 - maxcols;
			}

			rpn.SharedSheetIndex = this.SharedSheetIndex;

			return rpn;
		}

		#endregion
	}
}
