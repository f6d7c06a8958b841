using System;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Provides data for the FindTextStartCompleted event.
  /// </summary>
  public class FindTextStartCompletedEventArgs : AsyncCompletedEventArgs
  {
    /// <summary>
    /// Start page and scope describe the request, so they are readable whatever the outcome.
    /// </summary>
    private int _startPageIndex;
    private bool _wholeDocument;
    private C1FoundPosition _position;

    /// <summary>
    /// Creates new instance of FindTextStartCompletedEventArgs.
    /// </summary>
    public FindTextStartCompletedEventArgs(int startPageIndex, bool wholeDocument, C1FoundPosition position, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _startPageIndex = startPageIndex;
      _wholeDocument = wholeDocument;
      _position = position;
    }

    /// <summary>
    /// Gets the zero-based index of the page from which the search started.
    /// </summary>
    public int StartPageIndex
    {
      get { return _startPageIndex; }
    }

    /// <summary>
    /// <b>true</b> to search the whole document; <b>false</b> to search forward from the current page.
    /// </summary>
    public bool WholeDocument
    {
      get { return _wholeDocument; }
    }

    /// <summary>
    /// Gets the found position. May be <b>null</b>.
    /// </summary>
    public C1FoundPosition Position
    {
      get 
      {
        // Throws on failure or cancellation; after success null means no match was found.
        RaiseExceptionIfNecessary();
        return _position; 
      }
    }
  }

  /// <summary>
  /// Provides data for the FindTextNextCompleted event.
  /// </summary>
  public class FindTextNextCompletedEventArgs : AsyncCompletedEventArgs
  {
    private C1FoundPosition _position;

    /// <summary>
    /// Creates new instance of FindTextNextCompletedEventArgs.
    /// </summary>
    public FindTextNextCompletedEventArgs(C1FoundPosition position, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _position = position;
    }

    /// <summary>
    /// Gets the found position. May be <b>null</b>.
    /// </summary>
    public C1FoundPosition Position
    {
      get 
      {
        // Throws on failure or cancellation; after success null means no further match.
        RaiseExceptionIfNecessary();
        return _position; 
      }
    }
  }

  /// <summary>
  /// Provides data for the FindTextPreviousCompleted event.
  /// </summary>
  public class FindTextPreviousCompletedEventArgs : AsyncCompletedEventArgs
  {
    private C1FoundPosition _position;

    /// <summary>
    /// Creates new instance of FindTextPreviousCompletedEventArgs.
    /// </summary>
    public FindTextPreviousCompletedEventArgs(C1FoundPosition position, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _position = position;
    }

    /// <summary>
    /// Gets the found position. May be <b>null</b>.
    /// </summary>
    public C1FoundPosition Position
    {
      get 
      {
        // Throws on failure or cancellation; after success null means no earlier match.
        RaiseExceptionIfNecessary();
        return _position; 
      }
    }
  }
}
