/*
 * Single-cell counterpart of the relative area token: Write temporarily adjusts row and column
 * around the base serialization when the compatibility mode value is zero, and Relocate resolves
 * stored offsets against a base cell into a new plain CellReferenceToken.
 */
using System.IO;
using System.Windows.Forms;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Summary description for RelativeCellRefToken.
	/// </summary>
	internal class RelativeCellRefToken : CellReferenceToken
	{
		public RelativeCellRefToken(C1XLBook book) : base(book)
		{
		}

		public RelativeCellRefToken(C1XLBook book, string str) : base(book,str)
		{
		}

		#region Public Methods, Properties

		public override TokenType Kind
		{
			get { return TokenType.@as; }
		}

		public override void Write(System.IO.BinaryWriter writer)
		{
			int row = this.Row;
			int col = this.Col;

#region Excel 2007 Compatibility
			// Values beyond the Excel2003 limits are reduced by the gap to the Excel2007 limits,
			// and the originals saved above are put back after writing.
			if((int)Book.CompatibilityMode == 0)
			{
				if(this.Row > C1XLBook.GetMaxRows(CompatibilityMode.Excel2003))
					this.Row = this.Row - (C1XLBook.GetMaxRows(CompatibilityMode.Excel2007) - C1XLBook.GetMaxRows(CompatibilityMode.Excel2003));
				if(this.Col > C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003))
					this.Col = this.Col - (C1XLBook.GetMaxColumns(CompatibilityMode.Excel2007) - C1XLBook.GetMaxColumns(CompatibilityMode.Excel2003));
			}
#endregion

			base.Write (writer);

			this.Row = row;
			this.Col = col;
		}

		public CellReferenceToken Relocate(int row, int col)
		{
			// A new token is built so this one keeps its stored offsets.
			CellReferenceToken rpn = new CellReferenceToken(Book);

			// bIdx
			rpn.Row = this.Row;
			rpn.Col = this.Col;
			rpn.IsRowRelative = this.IsRowRelative;
			rpn.IsColumnRelative = this.IsColumnRelative;

			// bAdj
			if(rpn.IsRowRelative == XLReferenceType.Relative)
			{
				int maxrows = this.Book.MaxRows;
				rpn.Row = this.Row == 0 ? row : this.Row < maxrows / 2 ? row + this.Row : row + this.Row - maxrows;
			}
			if(rpn.IsColumnRelative == XLReferenceType.Relative)
			{
				int maxcols = this.Book.MaxColumns;
				// With MaxColumns 200 and base column 5, stored 2 yields 7, stored 199 yields 5 +
				// 199 - 200 = 4, and stored 0 yields 5.
				rpn.Col = this.Col == 0 ? col : this.Col < maxcols / 2 ? col + this.Col : col + this.Col - maxcols;
			}

			rpn.SharedSheetIndex = this.SharedSheetIndex;
			return rpn;
		}
		#endregion
	}
}
