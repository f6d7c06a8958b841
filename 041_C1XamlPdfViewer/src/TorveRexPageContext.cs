using Windows.UI.Xaml;
using C1.Xaml.PdfViewer;
namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Represents a pdf page context, to be displayed in C1ListView.
    /// </summary>
    public class TorveRexPageContext
    {
        PdfPage _page;
        internal PdfPageElement _pageElement;
        internal Renderer _render;
        
        internal TorveRexPageContext(PdfPage page, Renderer render)
        {
            _page = page;
            _render = render;
        }
      
        /// <summary>
        /// Gets width of current page.
        /// </summary>
        public double Width
        {
            get
            {
                // Size comes from PageSize, while PdfPageWrapper reports PageRectangle.
                return _page.PageSize.Width;
            }
        }

        /// <summary>
        /// Gets height of current page.
        /// </summary>
        public double Height
        {
            get
            {
                return _page.PageSize.Height;
            }
        }
     
        /// <summary>
        /// Gets IsPageLoaded of current page.
        /// </summary>
        public bool IsPageLoaded
        {
            get
            {
                return _pageElement != null;
            }
        }

         /// <summary>
         /// Gets FrameworkElement represent this page.
         /// </summary>
        public FrameworkElement Page
        {
            get
            {
                if (_pageElement == null)
                {
                    // Built on first access and then reused. IsPageLoaded becomes true here and
                    // false again after Close, so the next access builds a new element.
                    _pageElement = new PdfPageElement(_page, _render, _page.PageSize);                    
                }
                return _pageElement;
            }
        }

        /// <summary>
        /// Close current page.
        /// </summary>
        public void Close()
        {
            // Nulling the element makes a repeated Close do nothing.
            if (_pageElement != null)
            {
                _pageElement.Close();
                _pageElement = null;
            }
        }

    }
}
