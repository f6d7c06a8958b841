/*
 * Pairs a PDF page with the element that shows it and reports the page rectangle's size in the
 * page's own units.
 */
namespace C1.Silverlight.PdfViewer {
    class PdfPageWrapper {
        public PdfPageElement PageElement {
            get;
            set;
        }

        public PdfPage PdfPage {
            get;
            set;
        }

        public double Width {
            get {
                if(this.PdfPage != null) {
                    return this.PdfPage.PageRectangle.Width;
                }
                // With no page assigned, both dimensions read as zero rather than throwing.
                return 0;
            }
        }

        public double Height {
            get {
                if(this.PdfPage != null) {
                    return this.PdfPage.PageRectangle.Height;
                }
                return 0;
            }
        }
    }
}
