using System.Collections.Generic;
using Windows.UI.Xaml.Documents;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Defines the logical structure of an outline document content.
    /// </summary>
    public class Bookmark
    {
        internal PdfOutlineNode Node;

        /// <summary>
        /// Gets the document caption.
        /// </summary>
        public string Title
        {
            get { return Node.Title; }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the collection of document captions.
        /// </summary>
        public IEnumerable<Bookmark> Children
        {
            get
            {
                foreach (var item in Node.Children)
                {
                    // A new wrapper is created on every enumeration, so two enumerations of
                    // Children never yield the same Bookmark instances and reference equality
                    // between them does not hold.
                    Bookmark bookmark = new Bookmark { Node = item };
                    yield return bookmark;
                }
            }
        }

        /// <summary>
        /// Gets the index of a page associated with a bookmark.
        /// </summary>
        public int Page
        {
            // TargetPage.PageIndex is zero-based while Page is one-based, so a target index of 0
            // is reported as page 1.
            get { return Node.TargetPage.PageIndex + 1; }
        }
    }
}
