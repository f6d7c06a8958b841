using System;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Provides data for the GetBookmarkPositionCompleted event.
  /// </summary>
  public class GetBookmarkPositionCompletedEventArgs : AsyncCompletedEventArgs
  {
    private string _bookmark;
    private C1BookmarkPosition _position;

    /// <summary>
    /// Creates new instance of GetBookmarkPositionCompletedEventArgs.
    /// </summary>
    public GetBookmarkPositionCompletedEventArgs(string bookmark, C1BookmarkPosition position, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _bookmark = bookmark;
      _position = position;
    }

    /// <summary>
    /// Gets the bookmark name.
    /// </summary>
    public string Bookmark
    {
      // The bookmark name stays readable after failure or cancellation; only Position checks the
      // outcome.
      get { return _bookmark; }
    }

    /// <summary>
    /// Gets the position of the bookmark. May be null if the bookmark is not found.
    /// </summary>
    public C1BookmarkPosition Position
    {
      get 
      {
        // Throws on failure or cancellation; after success a null result means the bookmark was
        // not found.
        RaiseExceptionIfNecessary();
        return _position; 
      }
    }
  }
}
