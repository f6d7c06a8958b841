using System.Collections.Generic;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Represents an item in the document outline: a bookmark.
    /// </summary>
    public class Bookmark
    {
        /// <summary>
        /// Gets a value indicating a title of the bookmark.
        /// </summary>
        public string Title
        {
            get
            {
                return Node.Title;
            }
        }
        /// <summary>
        /// Gets a collection of all bookmarks which are defined as children of this bookmark.
        /// </summary>
        public IEnumerable<Bookmark> Children
        {
            get
            {
                // Each enumeration builds new Bookmark wrappers, so two passes over Children never
                // give the same instances.
                foreach (var node in Node.Children)
                {
                    yield return new Bookmark
                    {
                        Node = node,
                    };
                }
            }
        }
        /// <summary>
        /// Gets a page number in document that this bookmark points to.
        /// </summary>
        public int Page
        {
            get
            {
                // PageIndex is zero-based, so one is added; a target at index 0 reports page 1.
                return (Node.TargetPage.PageIndex + 1);
            }
        }
        /// <summary>
        /// Must be set before any property is read; every getter dereferences it without a null
        /// check.
        /// </summary>
        internal PdfOutlineNode Node;
    }
}
