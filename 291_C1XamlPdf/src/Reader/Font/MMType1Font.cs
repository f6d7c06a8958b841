namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	/// Represents a Multiple Master Type 1 font.
	/// </summary>
	internal class MMType1Font : SimpleFont
	{
		//No additional entries

		public MMType1Font(PdfObject pdfObject) : base(pdfObject)
		{
		}
	}
}
