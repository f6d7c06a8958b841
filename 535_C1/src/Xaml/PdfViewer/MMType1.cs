/*
 * Adds no behavior; all font handling is inherited from Type1.
 */
using C1.Font;

namespace C1.Xaml.PdfViewer
{
    internal class MMType1 : Type1
    {
        public MMType1(PdfObject fontObject, PdfParser parser) : base(fontObject,parser)
        {

        }
    }
}
