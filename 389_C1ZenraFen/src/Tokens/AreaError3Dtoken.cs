/*
 * Variant of the 3-D area operand that keeps the inherited 11-byte read and write layout but
 * writes its own identifier code and renders as "?" in formula text.
 */
namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// area_err3d
    /// </summary>
    internal class AreaError3DToken: Area3DToken
    {
        public AreaError3DToken(C1XLBook book)
            : base(book)
        { 
        }

        public AreaError3DToken(C1XLBook book, string sheetName, string areaRef)
            : base(book, sheetName, areaRef)
        {
        }

        public override TokenType Identifier
        {
            get { return TokenType.AreaErr3d; }
        }

        public override string ToString()
        {
            return "?";
        }
    }
}
