using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Provides data for the ApplyParameterValuesCompleted event.
  /// </summary>
  public class ApplyParameterValuesCompletedEventArgs : AsyncCompletedEventArgs
  {
    /// <summary>
    /// Unlike the other completion args, this getter does not call RaiseExceptionIfNecessary.
    /// </summary>
    private List<ParameterValueError> _errors;

    /// <summary>
    /// Creates new instance of ApplyParameterValuesCompletedEventArgs.
    /// </summary>
    public ApplyParameterValuesCompletedEventArgs(List<ParameterValueError> errors, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      // The list is kept as passed; the summary says an empty list means there were no errors.
      _errors = errors;
    }

    /// <summary>
    /// Gets the errors encountered during parameters update. Empty list means there were no errors.
    /// </summary>
    public List<ParameterValueError> Errors
    {
      get { return _errors; }
    }
  }
}
