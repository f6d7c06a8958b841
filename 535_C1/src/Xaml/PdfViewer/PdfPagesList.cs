// Written from its callers: TorveRexDocument.GetPages (all pages, or one page by index, for TorveRexViewer.GetPages and
// GetPage). The document's pages as page elements, each made when first read: from the parser's SystemPages when it
// renders through the system (RenderMode.System), else from its Pages. No part holds the class.
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// A read-only list of a document's pages as <see cref="PdfPageElement"/>s, made on first access and kept.
    /// </summary>
    internal class PdfPagesList : IList<FrameworkElement>
    {
        private readonly PdfParser _parser;
        private readonly FrameworkElement[] _elements;

        public PdfPagesList(PdfParser parser)
        {
            if (parser == null)
                throw new ArgumentNullException(nameof(parser));
            _parser = parser;
            _elements = new FrameworkElement[Count];
        }

        private bool IsSystem
        {
            get { return _parser.RenderMode == RenderMode.System && _parser.SystemPages != null; }
        }

        /// <summary>The number of pages the parser read (0 before a document is opened).</summary>
        public int Count
        {
            get
            {
                if (IsSystem)
                    return _parser.SystemPages.Count;
                return _parser.Pages != null ? _parser.Pages.Count : 0;
            }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public FrameworkElement this[int index]
        {
            get
            {
                if (index < 0 || index >= _elements.Length)
                    throw new ArgumentOutOfRangeException(nameof(index));
                var element = _elements[index];
                if (element == null)
                {
                    element = IsSystem ? new PdfPageElement(_parser.SystemPages[index]) : new PdfPageElement(_parser.Pages[index]);
                    _elements[index] = element;
                }
                return element;
            }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(FrameworkElement item)
        {
            return item == null ? -1 : Array.IndexOf(_elements, item);
        }

        public bool Contains(FrameworkElement item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(FrameworkElement[] array, int arrayIndex)
        {
            for (int i = 0; i < _elements.Length; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<FrameworkElement> GetEnumerator()
        {
            for (int i = 0; i < _elements.Length; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(FrameworkElement item) { throw new NotSupportedException(); }
        public void Insert(int index, FrameworkElement item) { throw new NotSupportedException(); }
        public bool Remove(FrameworkElement item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
    }
}
