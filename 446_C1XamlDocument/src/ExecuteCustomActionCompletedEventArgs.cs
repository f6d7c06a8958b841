/*
 * Completion arguments for an asynchronous custom action, carrying the action and the bookmark
 * position it produced. Position calls RaiseExceptionIfNecessary, so reading it after a failure or
 * cancellation throws, while CustomAction stays readable.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
  internal class ExecuteCustomActionCompletedEventArgs : AsyncCompletedEventArgs
  {
    private C1BookmarkPosition _position;
    private CustomAction _customAction;

    public ExecuteCustomActionCompletedEventArgs(CustomAction customAction, C1BookmarkPosition position,
      Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _position = position;
      _customAction = customAction;
    }

    public C1BookmarkPosition Position
    {
      get
      {
        RaiseExceptionIfNecessary();
        return _position;
      }
    }

    public CustomAction CustomAction
    {
      get { return _customAction; }
    }
  }
}
