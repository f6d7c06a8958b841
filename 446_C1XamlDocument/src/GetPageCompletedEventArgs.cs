/*
 * Completion arguments for loading one page. PageIndex is always readable, while reading Page
 * throws if the load failed or was cancelled.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
  internal class GetPageCompletedEventArgs : AsyncCompletedEventArgs
  {
    private int _pageIndex;
    private C1Page _page;

    public GetPageCompletedEventArgs(int pageIndex, C1Page page, System.Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _pageIndex = pageIndex;
      _page = page;
    }

    public int PageIndex
    {
      get { return _pageIndex; }
    }

    public C1Page Page
    {
      get
      {
        RaiseExceptionIfNecessary();
        return _page;
      }
    }
  }
}
