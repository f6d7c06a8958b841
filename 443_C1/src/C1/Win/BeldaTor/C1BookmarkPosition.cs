// Written from its caller (443's GetBookmarkPositionCompletedEventArgs hands it to the handler of a bookmark lookup):
// where a bookmark is, the index of its page and its bounds there.
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    public class C1BookmarkPosition
    {
        public C1BookmarkPosition(int pageIndex, Rect pageBounds)
        {
            PageIndex = pageIndex;
            PageBounds = pageBounds;
        }

        public int PageIndex { get; }

        /// <summary>The bookmark's bounds on its page, in the document's units.</summary>
        public Rect PageBounds { get; }
    }
}
