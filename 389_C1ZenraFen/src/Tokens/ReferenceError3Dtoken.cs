/*
 * Variant of the single-cell 3-D operand that keeps the inherited 7-byte layout and unknown-sheet
 * check but writes its own identifier code and renders as "?".
 */
namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// ref_err3d
    /// </summary>
    internal class ReferenceError3DToken : Reference3DToken
    {
        public ReferenceError3DToken(C1XLBook book) : base(book)
        {
        }

        public ReferenceError3DToken(C1XLBook book, string sheetName, string cellRef)
            : base(book, sheetName, cellRef)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.RefErr3d; }
        }

        public override string ToString()
        {
            return "?";
        }
    }
}
