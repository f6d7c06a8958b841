using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Provides data for the CheckParameterValuesCompleted event.
  /// </summary>
  public class CheckParameterValuesCompletedEventArgs : AsyncCompletedEventArgs
  {
    private List<ParameterValueError> _parameterErrors;

    /// <summary>
    /// Creates new instance of CheckParameterValuesCompletedEventArgs.
    /// </summary>
    public CheckParameterValuesCompletedEventArgs(List<ParameterValueError> parameterErrors, Exception error, bool cancelled)
      : base(error, cancelled, null)
		{
			_parameterErrors = parameterErrors;
		}

    /// <summary>
    /// Gets the errors encountered during parameters update. Empty list means no errors encountered.
    /// </summary>
    public List<ParameterValueError> ParameterErrors
    {
      get 
      {
        // Throws if the operation failed or was cancelled, so errors can only be read after
        // success.
        RaiseExceptionIfNecessary();
        return _parameterErrors; 
      }
    }
  }
}
