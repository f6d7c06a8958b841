/*
 * Cell reference token that reports its own token kind and always prints as the #REF! error
 * instead of an address.
 */
using System.Windows.Forms;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Summary description for ReferenceErrorToken.
	/// </summary>
	internal class ReferenceErrorToken : CellReferenceToken
	{
		public ReferenceErrorToken(C1XLBook book) : base(book)
		{
		}

		public ReferenceErrorToken(C1XLBook book, string str) : base(book,str)
		{
		}

		#region Public Methods, Properties

		public override TokenType Kind
		{
			get { return TokenType.aq; }
		}

		/// <summary>
		/// Text ignores the stored row and column.
		/// </summary>
		public override string Text()
		{
			return "#REF!";
		}

		#endregion
	}
}
