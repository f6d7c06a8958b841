/*
 * Stands for a single-cell reference that points nowhere. It is fixed at absolute row and column 0
 * with the Ref class and always prints as #REF!.
 */
namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Represents a cell reference that is out of scope ptg.
    /// </summary>
    internal class ReferenceErrorToken : ReferenceToken
    {
        public ReferenceErrorToken(C1XLBook book)
            : base(book)
        {
            this.ColumnRef = this.RowRef = XLReferenceType.Absolute;
            this.Column = this.Row = 0;
            this.ParamClass = ParamClassType.Ref;
        }

        public override TokenType Identifier
        {
            get
            {
                return TokenType.RefErr;
            }
        }

        public override string ToString()
        {
            return "#REF!";
        }
    }
}
