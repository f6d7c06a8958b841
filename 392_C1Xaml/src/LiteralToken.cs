/*
 * Mask token that stands for fixed text: it is always a literal, shows its original symbol and
 * matches only that exact symbol.
 */
namespace C1.Xaml
{
	internal class LiteralToken : MaskToken
	{
		#region Ctor
		public LiteralToken(TokenizedMask ownerMask, string symbol) : base(ownerMask, symbol)
		{
		}
		#endregion Ctor

		#region Overriden Members

		public override bool IsLiteral
		{
			get { return true; }
		}
		#endregion Overriden Members

		#region Public Methods

		public override bool MatchSymbol(string symbol)
		{
			return symbol == OutputSymbol;
		}

		public override string OutputSymbol
		{
			get { return OriginalSymbol; }
		}
		#endregion Public Methods
	}
}
