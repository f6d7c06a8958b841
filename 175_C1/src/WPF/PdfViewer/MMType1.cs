/*
 * Treats MMType1 fonts exactly as Type1 fonts, adding no behavior.
 */
namespace C1.WPF.PdfViewer
{
	internal class MMType1:Type1
    {
        public MMType1(PdfObject fontObject, PdfParser parser)
			: base(fontObject, parser)
		{
		}
	}
}
