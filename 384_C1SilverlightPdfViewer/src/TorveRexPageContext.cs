/*
 * Holds one PDF page and builds its display element lazily. The first read of Page creates the
 * element, registers it with the loader, then runs the optional callback. Close releases the
 * element, so a later read builds a new one. Size is the page rectangle scaled by the platform DPI
 * factor.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace C1.Silverlight.PdfViewer {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TorveRexPageContext {
        PdfPage _page;
        PdfPageLoader _loader;
        internal PdfPageElement _pageElement;

        internal Action<PdfPageElement> AfterPdfPageElementInit { get; set; }

        internal TorveRexPageContext(PdfPage page, PdfPageLoader loader) {
            _page = page;
            _loader = loader;
            this._pageElement = null;
        }

        public double Width {
            get {
                return _page.PageRectangle.Width * PlatformIndependent.DPI;
            }
        }

        public double Height {
            get {
                return _page.PageRectangle.Height * PlatformIndependent.DPI;
            }
        }

        public bool IsPageLoaded {
            get {
                return (this._pageElement != null);
            }
        }

        public FrameworkElement Page {
            get {
                if(this._pageElement == null) {
                    this._pageElement = new PdfPageElement(_page);
                    // The element is registered before the callback runs, so the callback gets an
                    // element the loader already holds.
                    _loader.Add(_pageElement);
                    if(AfterPdfPageElementInit != null) {
                        AfterPdfPageElementInit(_pageElement);
                    }
                }
                return _pageElement;
            }
        }

        public void Close() {
            if(this._pageElement != null) {
                _pageElement.Close();
                // Clearing the field makes IsPageLoaded false and lets Page rebuild on demand.
                this._pageElement = null;
            }
        }
    }
}
