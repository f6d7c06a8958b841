namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Represents an error found in a parameter value.
  /// </summary>
  public class ParameterValueError
  {
    /// <summary>
    /// The parameter, the rejected value and the message, stored as given.
    /// </summary>
    private Parameter _parameter;
    private object _value;
    private string _errorMessage;

    /// <summary>
    /// Creates new instance of ParameterValueError.
    /// </summary>
    public ParameterValueError(Parameter parameter, object value, string errorMessage)
    {
      _parameter = parameter;
      _value = value;
      _errorMessage = errorMessage;
    }

    /// <summary>
    /// Gets the parameter definition.
    /// </summary>
    public Parameter Parameter
    {
      get { return _parameter; }
    }

    /// <summary>
    /// Gets the parameter value.
    /// </summary>
    public object Value
    {
      get { return _value; }
    }

    /// <summary>
    /// Gets the error message.
    /// </summary>
    public string ErrorMessage
    {
      get { return _errorMessage; }
    }
  }
}
