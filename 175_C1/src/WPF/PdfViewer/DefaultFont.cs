/*
 * A PdfFont with no font program parser; all other behavior comes from PdfFont.
 */
namespace C1.WPF.PdfViewer
{
    internal class DefaultFont : PdfFont
    {
        public DefaultFont(PdfObject fontObject, PdfParser parser)
            : base(fontObject, parser)
        {
        }

        protected override C1.Font.FontSourceParser FontSourceParser
        {
            get { return null; }
        }
    }
}
