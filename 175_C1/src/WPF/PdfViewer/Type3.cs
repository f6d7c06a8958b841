/*
 * Type3 fonts report no font program parser; everything else is PdfFont's.
 */
namespace C1.WPF.PdfViewer
{
	internal class Type3:PdfFont
    {
        public Type3(PdfObject fontObject, PdfParser parser)
			: base(fontObject, parser)
		{

		}

        protected override C1.Font.FontSourceParser FontSourceParser
        {
            get { return null; }
        }
    }
}
