/*
 * Completion arguments for resolving a link target to a bookmark position. LinkTarget is always
 * readable, while Position calls RaiseExceptionIfNecessary and so throws when the operation failed
 * or was cancelled.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
  internal class GetLinkTargetPositionCompletedEventArgs : AsyncCompletedEventArgs
  {
    private C1LinkTargetBase _linkTarget;
    private C1BookmarkPosition _position;

    public GetLinkTargetPositionCompletedEventArgs(C1LinkTargetBase linkTarget, C1BookmarkPosition position, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _linkTarget = linkTarget;
      _position = position;
    }

    public C1LinkTargetBase LinkTarget
    {
      get { return _linkTarget; }
    }

    public C1BookmarkPosition Position
    {
      get
      {
        RaiseExceptionIfNecessary();
        return _position;
      }
    }
  }
}
