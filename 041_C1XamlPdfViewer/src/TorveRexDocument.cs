using System;
using C1.Xaml.PdfViewer;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using Windows.Foundation;
using Windows.UI.Xaml;
namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Represents a collection of PdfPageContext. Can be used as ListView.ItemsSource.
    /// </summary>
    class TorveRexDocument : IList<TorveRexPageContext>
    {
        /// <summary>
        /// Set only by the constructor and nulled by Close; Count treats null as an empty document.
        /// </summary>
        internal PdfParser _pdfParser;
      
        /// <summary>
        /// Page contexts keyed by page index, created on the first read through the indexer.
        /// </summary>
        internal Dictionary<int, TorveRexPageContext> _cache = new Dictionary<int, TorveRexPageContext>();

        internal List<PdfPageWrapper> _PageWrappers = new List<PdfPageWrapper>();

        Rect _startHighlightArea = Rect.Empty;
        Rect _endHighlightArea = Rect.Empty;
        Rect _startArea = Rect.Empty;

        internal bool _contextMenuIsCompleted = true;
    
        /// <summary>
        /// Creates a new instance of PdfDocument.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="password"></param>
        /// <param name="isPageInViewport"></param>
        /// <param name="goToDestinationAction"></param>
        /// <param name="pdfParser"></param>
        public TorveRexDocument(Stream stream, string password, PdfParser pdfParser, Func<int, bool> isPageInViewport = null, Action<int, double, bool, ViewMode?> goToDestinationAction = null)
        {
            _pdfParser = pdfParser;
        }

#region IList Implementation

        /// <summary>
        /// Gets or sets the background brush of selection highlight rects.
        /// </summary>
        public Windows.UI.Xaml.Media.Brush SelectionBackground { get; set; }

        /// <summary>
        /// Gets total number of pages.
        /// </summary>
        public int Count
        {
            get
            {
                // Returns zero once Close has nulled the parser, so both enumerators then yield
                // nothing.
                return _pdfParser == null ? 0 : _pdfParser.Pages.Count;
            }
        }

        /// <summary>
        /// Gets whether this collection is readonly.
        /// </summary>
        public bool IsReadOnly => true;

        /// <summary>
        /// Gets PdfPageContext from specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TorveRexPageContext this[int index]
        {
            get
            {
                TorveRexPageContext pg;
                // Reading the same index again returns the cached instance rather than a new
                // context.
                if (!_cache.TryGetValue(index, out pg))
                {
                    pg = new TorveRexPageContext(_pdfParser.Pages[index], _pdfParser.render);
                    _cache[index] = pg;
                }
                return pg;
            }
            // Only Count, this getter and enumeration work; the other IList members throw
            // NotImplementedException.
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Get pages based on inputed pagenumber.
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        public IList<FrameworkElement> GetPages(int? pageNumber)
        {
            // A null page number returns all pages as one PdfPagesList; otherwise the result is a
            // one-element list holding only the requested page.
            if (!pageNumber.HasValue)
            {
                return new PdfPagesList(_pdfParser);
            }
            var page_list = new List<FrameworkElement>();
            page_list.Add(new PdfPagesList(_pdfParser)[pageNumber.Value]);
            return page_list;
        }

        /// <summary>
        /// Get pages based on inputed pagenumber and pagesize.
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="papersize"></param>
        /// <returns></returns>
        public IList<FrameworkElement> GetPages(int? pageNumber, Size papersize)
        {
            // Same as the overload above, with papersize passed on to PdfPagesList.
            if (!pageNumber.HasValue)
            {
                return new PdfPagesList(_pdfParser, papersize);
            }
            var page_list = new List<FrameworkElement>();
            page_list.Add(new PdfPagesList(_pdfParser, papersize)[pageNumber.Value]);
            return page_list;
        }
    
        /// <summary>
        /// Search index by item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public void Add(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public bool Contains(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(TorveRexPageContext[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public bool Remove(TorveRexPageContext item)
        {
            throw new NotImplementedException();
        }

        IEnumerator<TorveRexPageContext> IEnumerable<TorveRexPageContext>.GetEnumerator()
        {
            // Creates and caches a context for every page before returning, so even reading the
            // first element costs as much as visiting the whole document.
            var items = new List<TorveRexPageContext>();
            for (int i = 0; i < Count; i++)
            {
                items.Add(this[i]);
            }
            return items.GetEnumerator();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Unlike the generic enumerator, this creates contexts one at a time as the caller
            // advances.
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
#endregion

        /// <summary>
        /// Close current document object.
        /// </summary>
        public void Close()
        {
            // The parser is dereferenced here, so Close must run only once per document.
            if (_pdfParser._pages != null)
            {
                _pdfParser._pages.Clear();
                _pdfParser._pageCount = 0;
            }

            foreach (var item in _PageWrappers)
            {

                if (item.PdfPage != null)
                {
                    item.PdfPage.Close();
                    item.PdfPage = null;
                }
                if (item.PageElement != null)
                {
                    item.PageElement.Close();
                    item.PageElement.Children.Clear();
                    item.PageElement = null;
                }
            }

            _PageWrappers.Clear();

            // Closes every page context that was created through the indexer and cached.
            foreach (TorveRexPageContext item in _cache.Values)
            {
                item.Close();
            }
            _cache.Clear();

            // The parser is disposed only after the wrappers and contexts built from its pages
            // have been closed.
            _pdfParser.Dispose();
            _pdfParser = null;
        }
    
    }
}
