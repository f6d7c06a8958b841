/*
 * Fixed mask position that never holds a value: it outputs the symbol it was parsed from and
 * accepts only that exact symbol.
 */
namespace C1.UWP.Input
{
    internal class LiteralToken : MaskToken
    {
        public LiteralToken(TokenizedMask ownerMask, string symbol)
            : base(ownerMask, symbol)
        {

        }

        public override bool IsLiteral
        {
            get { return true; }
        }

        public override string OutputSymbol
        {
            get { return OriginalSymbol; }
        }

        public override bool MatchSymbol(string symbol)
        {
            return symbol == OutputSymbol;
        }
    }
}
