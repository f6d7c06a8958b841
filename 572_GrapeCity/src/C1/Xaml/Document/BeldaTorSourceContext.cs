using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Provides data for the <see cref="BeldaTorSource.GetPageCompleted"/> event.
  /// </summary>
  public class GetPageCompletedEventArgs : AsyncCompletedEventArgs
  {
    private int _pageIndex;
    private C1Page _page;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1.Xaml.Document.GetPageCompletedEventArgs"/> class.
    /// Use this constructor when derived class overrides <see cref="BeldaTorSource.GetPage"/> method.
    /// </summary>
    /// <param name="pageIndex">Index of the <see cref="C1.Xaml.Document.C1Page"/> object that was set synchronously.</param>
    /// <param name="page"><see cref="C1.Xaml.Document.C1Page"/> object to set.</param>
    /// <param name="error">Any error that occurred during the asynchronous operation.</param>
    /// <param name="cancelled">A value indicating whether the asynchronous operation was canceled.</param>
    public GetPageCompletedEventArgs(int pageIndex, C1Page page, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      // The constructor does no validation; a negative index or null page is stored as given.
      _pageIndex = pageIndex;
      _page = page;
    }

    /// <summary>
    /// Gets the index of the page to get.
    /// </summary>
    public int PageIndex
    {
      get
      {
        // PageIndex skips the guard, so handlers can still tell which page failed or was
        // cancelled.
        return _pageIndex;
      }
    }

    /// <summary>
    /// Gets the result of an asynchronous <see cref="BeldaTorSource.GetPageAsync"/> operation. 
    /// </summary>
    public C1Page Page
    {
      get
      {
        // RaiseExceptionIfNecessary throws when Error is set or the operation was cancelled, so a
        // failed or cancelled load never hands out a page; read Error and Cancelled first instead
        // of catching here.
        RaiseExceptionIfNecessary();
        return _page;
      }
    }
  }

  /// <summary>
  /// Provides data for the <see cref="BeldaTorSource.GetLinkTargetPositionCompleted"/> event.
  /// </summary>
  public class GetLinkTargetPositionCompletedEventArgs : AsyncCompletedEventArgs
  {
    private C1LinkTargetBase _linkTarget;
    private C1BookmarkPosition _position;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1.Xaml.Document.GetLinkTargetPositionCompletedEventArgs"/> class.
    /// Use this constructor when derived class overrides <see cref="C1.Xaml.Document.BeldaTorSource.GetLinkTargetPosition"/> method.
    /// </summary>
    /// <param name="linkTarget"><see cref="C1.Xaml.Document.C1LinkTargetBase"/> object that was set synchronously.</param>
    /// <param name="position"><see cref="C1.Xaml.Document.C1BookmarkPosition"/> object to set.</param>
    /// <param name="error">Any error that occurred during the asynchronous operation.</param>
    /// <param name="cancelled">A value indicating whether the asynchronous operation was canceled.</param>
    public GetLinkTargetPositionCompletedEventArgs(C1LinkTargetBase linkTarget, C1BookmarkPosition position, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _linkTarget = linkTarget;
      _position = position;
    }

    /// <summary>
    /// Gets the <see cref="C1.Xaml.Document.C1LinkTargetBase"/> object to get the position of.
    /// </summary>
    public C1LinkTargetBase LinkTarget
    {
      get
      {
        // LinkTarget skips the guard, so the requested target stays readable even when resolving
        // it failed.
        return _linkTarget;
      }
    }

    /// <summary>
    /// Gets the result of an asynchronous <see cref="BeldaTorSource.GetLinkTargetPositionAsync"/> operation. 
    /// </summary>
    public C1BookmarkPosition Position
    {
      get
      {
        // Same guard as for pages: reading Position after an error or cancellation throws rather
        // than returning a possibly null position.
        RaiseExceptionIfNecessary();
        return _position;
      }
    }
  }

  /// <summary>
  /// Provides data for the <see cref="BeldaTorSource.ExportCompleted"/> event.
  /// </summary>
  public class ExportCompletedEventArgs : AsyncCompletedEventArgs
  {
    private Export.ExportFilter _exporter;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1.Xaml.Document.ExportCompletedEventArgs"/> class.
    /// </summary>
    /// <param name="exporter"><see cref="C1.Xaml.Document.Export.ExportFilter"/> exported synchronously.</param>
    /// <param name="error">Any error that occurred during the asynchronous operation.</param>
    /// <param name="cancelled">A value indicating whether the asynchronous operation was canceled.</param>
    public ExportCompletedEventArgs(Export.ExportFilter exporter, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _exporter = exporter;
    }

    /// <summary>
    /// Gets the exported <see cref="C1.Xaml.Document.Export.ExportFilter"/> object.
    /// </summary>
    public Export.ExportFilter Exporter
    {
      get
      {
        // Unlike the other two result types, Exporter is returned without checking Error or
        // Cancelled, so handlers must check those themselves before trusting the export.
        return _exporter;
      }
    }
  }

  /// <summary>
  /// Abstract with only a protected constructor, so it can never be created directly, only through
  /// a derived type.
  /// </summary>
  public abstract class BeldaTorSourceContext
  {
    protected BeldaTorSourceContext() { }
  }
}
