/*
 * Area token that reports type AreaErr and always prints as the #REF! error text.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class AreaErrToken : AreaToken
{
	public AreaErrToken(C1XLBook book)
		: base(book)
	{
	}

	public AreaErrToken(C1XLBook book, string text)
		: base(book, text)
	{
	}

	public override TokenType TokenType => TokenType.AreaErr;

	public override string ToString()
	{
		return "#REF!";
	}
}
