/*
 * A PdfFont with no font source parser, because its getter always returns null.
 */
using C1.Font;

namespace C1.Xaml.PdfViewer
{
    internal class DefaultFont : PdfFont
    {
        public DefaultFont(PdfObject fontObject, PdfParser parser) : base(fontObject, parser)
        {

        }

        protected override FontSourceParser FontSourceParser
        {
            get
            {
                return null;
            }
        }
    }
}
