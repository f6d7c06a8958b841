namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents an array of cells that does not exist anywhere in the file in the shared form ptg.
	/// </summary>
	internal class MemoryAreaNToken : MemoryAreaToken
	{
        public MemoryAreaNToken(C1XLBook book)
            : base(book)
        {

        }
        /// <summary>
        /// Same layout as MemoryAreaToken; only the identifier differs.
        /// </summary>
        public override TokenType Identifier
        {
            get
            {
                return TokenType.MemAreaN;
            }
        }
    }
}
