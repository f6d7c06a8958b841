/*
 * Deleted-reference token: it keeps the five-byte cell layout, but reports the DeletedRef kind and
 * renders as "#REF!".
 */
namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Tha class of PtgDeleted-Ref.
    /// </summary>
    internal class ReferenceErrorToken : CellReferenceToken
    {
        public ReferenceErrorToken(Workbook doc)
            : base(doc)
        {
            // Replaces the base defaults of -1 and relative with an absolute cell at 0,0 in the
            // reference class.
            this.ColumnRelative = RelativeFlag.Absolute;
            this.RowRelative = RelativeFlag.Absolute;
            this.Column = 0;
            this.Row = 0;
            this.SetArrayType(ParamClass.Reference);
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.DeletedRef;
            }
        }

        public override string ToString()
        {
            return "#REF!";
        }
    }
}
