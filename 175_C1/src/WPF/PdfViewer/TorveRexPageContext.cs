using System;
using System.Windows;
using C1.WPF.PdfViewer.Pdf;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Stores information about single page of the document.
    /// </summary>
    public class TorveRexPageContext
    {
        private PdfPage _page;
        private PdfPageLoader _loader;
        internal PdfPageElement _pageElement;

        internal Action<PdfPageElement> AfterPdfPageElementInit { get; set; }

        /// <summary>
        /// The page and loader are used without null checks, so both must be non-null before Width,
        /// Height or Page is read.
        /// </summary>
        internal TorveRexPageContext(PdfPage page, PdfPageLoader loader)
        {
            _page = page;
            _loader = loader;
            _pageElement = null;
        }

        /// <summary>
        /// Gets the width of the page.
        /// </summary>
        public double Width
        {
            // Scales the page rectangle by PlatformIndependent.DPI to give screen units; Height
            // does the same.
            get { return _page.PageRectangle.Width * PlatformIndependent.DPI; }
        }

        /// <summary>
        /// Gets the height of the page.
        /// </summary>
        public double Height
        {
            get { return _page.PageRectangle.Height * PlatformIndependent.DPI; }
        }

        /// <summary>
        /// Gets the value which indicates whether the content of the PDF file was loaded for the page.
        /// </summary>
        public bool IsPageLoaded
        {
            // True as soon as the element exists, which happens on the first read of Page, before
            // the loader has necessarily processed it.
            get { return this._pageElement != null; }
        }

        /// <summary>
        /// Gets the object which visually represents the page.
        /// </summary>
        /// <remarks>
        /// The object is created and passed to the page loader on first access.
        /// </remarks>
        public FrameworkElement Page
        {
            get
            {
                if (_pageElement == null)
                {
                    // Created lazily once per context; later reads return the same element, so the
                    // loader receives each page element at most once.
                    _pageElement = new PdfPageElement(_page);
                    _loader.Add(_pageElement);
                    // The callback runs only on the creating access, after the element is queued,
                    // and a callback set later never sees an already created element.
                    if (AfterPdfPageElementInit != null)
                    {
                        AfterPdfPageElementInit(_pageElement);
                    }
                }
                return _pageElement;
            }
        }
    }
}
