/*
 * Deleted-area token: it keeps the coordinates, constructors and nine-byte layout inherited from
 * AreaReferenceToken, but reports the DeletedArea kind and renders as "#REF!" whatever range it
 * holds.
 */
namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Class of PtgDeletedArea.
    /// </summary>
    internal class AreaReferenceErrorToken : AreaReferenceToken
    {
        public AreaReferenceErrorToken(Workbook doc)
            : base(doc)
        {
        }

        public AreaReferenceErrorToken(Workbook doc, string strRow)
            : base(doc, strRow)
        {
        }

        public override TokenKind Kind
        {
            get
            {
                return TokenKind.DeletedArea;
            }
        }

        public override string ToString()
        {
            return "#REF!";
        }
    }
}
