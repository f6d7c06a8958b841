/*
 * Holds the hits of one find run as a set of per-page result ranges, kept in a keyed list that is
 * read either by position in the list or by page index. The search manager adds a page range each
 * time it scans a page, and rendering calls GetFragmentRange to get the hit ranges on a fragment's
 * page. The base range's text and position queries are not supported here and throw
 * NotSupportedException.
 */
using System;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Range of Text during Find operation.
  /// </summary>
  internal class C1FoundDocumentRange: BeldaTorRange
  {
    #region Properties

    /// <summary>
    /// Number of FindPageRanges in this범위
    /// </summary>
    public int PageCount
    {
      get
      {
        return _pageRangeByIndex.Count;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Empty when no page has been scanned yet, or when every scanned page produced zero positions;
    /// a single page with one hit makes the range non-empty.
    /// </summary>
    public bool IsEmpty()
    {
      if (_pageRangeByIndex.Count == 0)
      {
        return true;
      }
      for (int i = 0; i < _pageRangeByIndex.Count; i++)
      {
        if (_pageRangeByIndex.GetByIndex(i).Positions.Count > 0)
        {
          return false;
        }
      }
      return true;
    }

    public void AddPageRange(C1FoundPageRange findPageRange)
    {
      _pageRangeByIndex.Add(findPageRange);
    }

    public C1FoundPageRange GetPageRangeByIndex(int index)
    {
      return _pageRangeByIndex.GetByIndex(index);
    }

    /// <summary>
    /// Returns null when the page has not been scanned yet; the manager relies on that null to
    /// decide that a page still needs searching.
    /// </summary>
    public C1FoundPageRange GetPageRangeByPageIndex(int pageIndex)
    {
      C1FoundPageRange pageRange;
      _pageRangeByIndex.TryGetValue(pageIndex, out pageRange);
      return pageRange;
    }

    #endregion

    #region BeldaTorRange overrides

    /// <summary>
    /// Delegates to the range of the fragment's page; a page that has not been scanned yields null,
    /// meaning there is nothing to highlight in that fragment.
    /// </summary>
    public override object GetFragmentRange(RenderFragment fragment)
    {
      C1FoundPageRange pageRange;
      if (_pageRangeByIndex.TryGetValue(fragment.Page.PageIndex, out pageRange))
      {
        return pageRange.FindFragmentRange(fragment);
      }
      return null;
    }

    public override string GetText()
    {
      throw new NotSupportedException();
    }

    public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region Fields

    private C1KeyedList<int, C1FoundPageRange> _pageRangeByIndex = new C1KeyedList<int, C1FoundPageRange>();

    #endregion
  }
}
