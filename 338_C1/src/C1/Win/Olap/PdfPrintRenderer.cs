/*
 * The PrintDocument is printed through a PreviewPrintController, optionally wrapped in a status
 * dialog, which records each page as an image. The PrintPage and EndPrint handlers share pageIndex
 * to copy finished pages into the PDF in order. The document's own controller and handlers are
 * restored afterwards.
 */
namespace C1.Win.Olap
{
	using C1.TorveRex;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	/// <summary>
	/// Renders a PrintDocument into a TorveRexDocument. Each printed page is captured as an image and
	/// drawn to fill one PDF page.
	/// </summary>
	internal class PdfPrintRenderer
	{
		private PrintDocument document;
		private TorveRexDocument pdf;
		private PreviewPrintController previewController;
		private int pageIndex;
		private bool cancelled;

		public PdfPrintRenderer(TorveRexDocument pdf)
		{
			this.pdf = pdf;
		}

		public bool PrintDocumentToPdf(PrintDocument printDoc, bool showProgress)
		{
			document = printDoc;
			// The PDF is reset before printing because the page size is set again for every
			// rendered page.
			this.pdf.Clear();
			this.pdf.Landscape = false;
			PrintController printController = document.PrintController;
			this.previewController = new PreviewPrintController();
			PrintDocument printDocument = document;
			printDocument.PrintController 
				=((!showProgress)?
					((PrintController)this.previewController) :
					((PrintController)new PrintControllerWithStatusDialog(this.previewController)));
			this.pageIndex = 0;
			this.cancelled = false;
			try
			{
				document.PrintPage += OnPrintPage;
				document.EndPrint += OnEndPrint;
				document.Print();
			}
			finally
			{
				document.PrintPage -= OnPrintPage;
				document.EndPrint -= OnEndPrint;
				// Restored in finally, so the caller's controller comes back even if Print throws.
				document.PrintController = printController;
			}
			// The result is false when either handler saw a cancel request.
			return !this.cancelled;
		}

		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			PreviewPageInfo[] previewPageInfo = this.previewController.GetPreviewPageInfo();
			// The newest preview entry is the page still being drawn, so only earlier pages are
			// rendered here. For example, on the third PrintPage the array has three entries, page
			// 1 is rendered, and pageIndex becomes 2. The last page is rendered in OnEndPrint.
			while (this.pageIndex < previewPageInfo.Length - 1)
			{
				this.RenderPage(previewPageInfo, this.pageIndex++);
			}
			if (e.Cancel)
			{
				this.cancelled = true;
			}
		}

		private void OnEndPrint(object sender, PrintEventArgs e)
		{
			PreviewPageInfo[] previewPageInfo = this.previewController.GetPreviewPageInfo();
			this.RenderPage(previewPageInfo, this.pageIndex);
			if (e.Cancel)
			{
				this.cancelled = true;
			}
		}

		private void RenderPage(PreviewPageInfo[] pages, int index)
		{
			// The first page reuses the page left by Clear, and later pages need a new one.
			if (index > 0)
			{
				this.pdf.NewPage();
			}
			PreviewPageInfo previewPageInfo = pages[index];
			Size physicalSize = previewPageInfo.PhysicalSize;
			// PhysicalSize is in hundredths of an inch and PDF sizes are in points (1/72 inch).
			// For example, 850×1100 becomes 612×792.
			this.pdf.PageSize = new SizeF((float)physicalSize.Width / 100f * 72f, (float)physicalSize.Height / 100f * 72f);
			Image image = previewPageInfo.Image;
			this.pdf.DrawImage(image, this.pdf.PageRectangle);
		}
	}
}
