/*
 * Carries the outcome of an asynchronous find action: which action ran, the position it found, and
 * the error and cancelled flags handed to the base class. Reading Position throws through
 * RaiseExceptionIfNecessary when the action failed or was cancelled, while Action can always be
 * read.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Данные, передаваемые событию FindActionCompleted
  /// </summary>
  public class FindActionCompletedEventArgs: AsyncCompletedEventArgs
  {
    public FindActionCompletedEventArgs(C1FindTextAction action, C1FoundPosition position, Exception error, bool cancelled):
      base(error, cancelled, null)
    {
      _action = action;
      _position = position;
    }

    #region Properties

    /// <summary>
    /// Действие, для которого сгенерирован событие
    /// </summary>
    public C1FindTextAction Action
    {
      get
      {
        return _action;
      }
    }

    /// <summary>
    /// Результат 
    /// </summary>
    public C1FoundPosition Position
    {
      get
      {
        RaiseExceptionIfNecessary();
        return _position;
      }
    }

    #endregion

    #region Fields

    private C1FindTextAction _action;
    private C1FoundPosition _position;

    #endregion
  }
}
