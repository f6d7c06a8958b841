/*
 * A PdfFont for Type3 fonts that only forwards to the base constructor and reports no font-source
 * parser: FontSourceParser always returns null.
 */
using C1.Win.Interop;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader
{
    internal class Type3 : PdfFont
    {
        #region ctor
        public Type3(PdfObject fontObject, PdfParser parser)
            : base(fontObject, parser)
        {
        }
        #endregion


        public override C1.TorveRex.Reader.Font.FontSourceParser FontSourceParser
        {
            get { return null; }
        }
    }
}
