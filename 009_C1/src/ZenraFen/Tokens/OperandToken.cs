namespace C1.ZenraFen.Tokens
{
	/// <summary>
	/// Represents the base type for operand tokens.
	/// </summary>
	internal abstract class OperandToken : Token
	{
		/// <summary>
		/// Shared base for tokens that push a value; it adds nothing of its own.
		/// </summary>
		public OperandToken(C1XLBook book)
            : base(book)
        {

        }
    }
}
