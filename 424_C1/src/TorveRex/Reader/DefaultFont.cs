/*
 * A PdfFont that only forwards to the base constructor and reports no font-source parser:
 * FontSourceParser always returns null.
 */
using C1.Win.Interop;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader
{
    internal class DefaultFont : PdfFont
    {
        #region ctor
        public DefaultFont(PdfObject fontObject, PdfParser parser)
            : base(fontObject, parser)
        {
        }
        #endregion


        public override FontSourceParser FontSourceParser
        {
            get { return null; }
        }
    }
}
