using System.Windows;
using C1.WPF.PdfViewer.Pdf;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// PdfPageElement and PdfPage wrapper
    /// </summary>
    internal class PdfPageWrapper
    {
        public PdfPageElement PageElement { get; set; }

        public PdfPage PdfPage { get; set; }

        public double Width
        {
            get
            {
                // Unlike TorveRexPageContext, this returns the unscaled page rectangle size, and 0
                // when no page is assigned.
                if (this.PdfPage != null)
                {
                    return this.PdfPage.PageRectangle.Width;
                }
                return 0.0;
            }
        }

        public double Height
        {
            get
            {
                if (this.PdfPage != null)
                {
                    return this.PdfPage.PageRectangle.Height;
                }
                return 0.0;
            }
        }

        public PdfPageWrapper()
        {
        }
    }
}
