/*
 * Immutable pair of a page index and a rectangle on that page. Both are fixed at construction and
 * exposed read-only.
 */
using Windows.Foundation;

namespace C1.Xaml.Document
{
public class C1BookmarkPosition
  {
    private int _pageIndex;
    private Rect _pageBounds;

    public C1BookmarkPosition(int pageIndex, Rect pageBounds)
    {
      _pageIndex = pageIndex;
      _pageBounds = pageBounds;
    }

    public int PageIndex
    {
      get { return _pageIndex; }
    }

    public Rect PageBounds
    {
      get { return _pageBounds; }
    }
  }
}
