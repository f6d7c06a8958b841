namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents a cell area reference that is out of scope ptg.
	/// </summary>
	internal class AreaErrorToken : AreaToken
	{
        public AreaErrorToken(C1XLBook book)
            : base(book)
        {

        }

        public AreaErrorToken(C1XLBook book, string areaRef)
            : base(book, areaRef)
        {

        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.AreaErr;
            }
        }

        /// <summary>
        /// The coordinates are still read and written, but the text is always the error literal.
        /// </summary>
        public override string ToString()
		{
			return "#REF!";
		}
	}
}
