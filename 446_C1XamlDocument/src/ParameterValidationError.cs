namespace C1.Xaml.Document
{
  /// <summary>
  /// Provides information about parameter validation which failed.
  /// </summary>
  public class ParameterValidationError
  {
    // members
    Parameter _parameter;
    object _value;
    string _errorMessage;

    /// <summary>
    /// Gets the Parameter which value failed validation.
    /// </summary>
    public Parameter Parameter
    {
      get { return _parameter; }
    }

    /// <summary>
    /// Gets the value which failed validation.
    /// </summary>
    public object Value
    {
      get { return _value; }
    }

    /// <summary>
    /// Gets the string which explains why validation failed. May be null.
    /// </summary>
    public string ErrorMessage
    {
      get { return _errorMessage; }
    }

    /// <summary>
    /// Creates a new instance of the ParameterValidationError class.
    /// </summary>
    public ParameterValidationError(Parameter parameter, object value, string errorMessage)
    {
      _parameter = parameter;
      _value = value;
      _errorMessage = errorMessage;
    }
  }
}
