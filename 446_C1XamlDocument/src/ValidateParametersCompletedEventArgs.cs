/*
 * Completion arguments for parameter validation. Reading Errors throws if validation failed or was
 * cancelled; otherwise it returns the list of failed parameters as given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace C1.Xaml.Document
{
  public class ValidateParametersCompletedEventArgs : AsyncCompletedEventArgs
  {
    private List<ParameterValidationError> _parameterErrors;

    public ValidateParametersCompletedEventArgs(List<ParameterValidationError> errors, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _parameterErrors = errors;
    }

    public List<ParameterValidationError> Errors
    {
      get
      {
        RaiseExceptionIfNecessary();
        return _parameterErrors;
      }
    }
  }
}
