namespace C1.FenleVel
{
  using System;
  using System.Windows;

  /// <summary>
  /// Event arguments for the MultiDocument pages events.
  /// </summary>
  public class PagesEventArgs : EventArgs
  {
    private int _firstPageIndex;
    private int _pageCount;

    /// <summary>
    /// Only created inside the library, so handlers read the values and never set them.
    /// </summary>
    internal PagesEventArgs(int firstPageIndex, int pageCount)
    {
      // The values are kept as given; this constructor does not check them for range or sign.
      _firstPageIndex = firstPageIndex;
      _pageCount = pageCount;
    }

    /// <summary>
    /// Gets an index of the first page of the range of pages.
    /// </summary>
    public int FirstPageIndex { get { return _firstPageIndex; } }

    /// <summary>
    /// Gets the number of pages to load.
    /// </summary>
    public int PageCount { get { return _pageCount; } }
  }

  /// <summary>
  /// Provides arguments for MultiDocument item events.
  /// </summary>
  public class MultiDocumentItemEventArgs : EventArgs
  {
    private C1MultiDocumentItem _item;

    /// <summary>
    /// The item is stored as given, and the constructor does not check it for null.
    /// </summary>
    internal MultiDocumentItemEventArgs(C1MultiDocumentItem item)
    {
      _item = item;
    }

    /// <summary>
    /// Gets the MultiDocument item.
    /// </summary>
    public C1MultiDocumentItem Item { get { return _item; } }
  }

  /// <summary>
  /// Provides arguments for the MultiDocument LoadComplete event.
  /// </summary>
  public class MultiDocumentItemLoadedEventArgs : MultiDocumentItemEventArgs
  {
    /// <summary>
    /// Typed as object so that any kind of loaded document can be passed.
    /// </summary>
    private object _document;

    internal MultiDocumentItemLoadedEventArgs(C1MultiDocumentItem item, object document)
      : base(item)
    {
      _document = document;
    }

    /// <summary>
    /// Gets the loaded document.
    /// </summary>
    public object Document { get { return _document; } }
  }
}
