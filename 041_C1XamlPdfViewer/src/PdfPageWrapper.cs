/*
 * Pairs a PdfPage with its PdfPageElement and exposes the page rectangle's width and height.
 */
using C1.Xaml.PdfViewer;
using Windows.Foundation;
using Point = Windows.Foundation.Point;

namespace C1.Xaml.PdfViewer
{
    class PdfPageWrapper
    {
        public PdfPageElement PageElement { get; set; }
        public PdfPage PdfPage { get; set; }
        public double Width
        {
            get
            {
                // Close in TorveRexDocument sets PdfPage to null, so the size reads 0 after that.
                if (this.PdfPage != null)
                    return this.PdfPage.PageRectangle.Width;
                return 0;
            }
        }
        public double Height
        {
            get
            {
                if (this.PdfPage != null)
                    return this.PdfPage.PageRectangle.Height;
                return 0;
            }
        }

    }
}
