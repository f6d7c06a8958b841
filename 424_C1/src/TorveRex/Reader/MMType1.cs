/*
 * MMType1 adds nothing to Type1; its constructor only passes the font object and parser on.
 */
using C1.Win.Interop;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader
{
    internal class MMType1 : Type1
    {
        public MMType1(PdfObject fontObject, PdfParser parser)
            : base(fontObject, parser)
        {
        }
        
    }
}
