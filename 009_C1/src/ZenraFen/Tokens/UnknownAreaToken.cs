/*
 * Area reference token that keeps its base class area data but reports its own token kind and
 * always prints as a question mark.
 */
using System.Windows.Forms;

namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Summary description for UnknownAreaToken.
	/// </summary>
	internal class UnknownAreaToken : AreaReferenceToken
	{
		public UnknownAreaToken(C1XLBook book) : base(book)
		{
		}

		public UnknownAreaToken(C1XLBook book, string str) : base(book,str)
		{
		}

		#region Public Methods, Properties

		public override TokenType Kind
		{
			get { return TokenType.ar; }
		}

		public override string Text()
		{
			return "?";
		}

		#endregion
	}
}
