namespace C1.Xaml.PdfViewer
{
	internal class PdfPageWrapper
	{
		public PdfPageElement PageElement { get; set; }
		public PdfPage PdfPage { get; set;}
		public double Width {
			// A missing PdfPage gives 0, and the size is returned unscaled, unlike
			// TorveRexPageContext.
			get { return PdfPage != null ? PdfPage.PageRectangle.Width : 0; }
		}

		public double Height
		{
			get {   return PdfPage != null ? PdfPage.PageRectangle.Height : 0; }
		}
	}
}
