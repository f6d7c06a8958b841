namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for CalculatedField.
  /// </summary>
  public class CalculatedFieldBuilder
		: BaseBuilder<CalculatedField,CalculatedFieldBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the CalculatedFieldBuilder class.
		/// </summary>
    /// <param name="obj">Underlying CalculatedField object.</param>
    public CalculatedFieldBuilder(CalculatedField obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "CalculatedField.Name"/> and returns self instance.
    /// </summary>
    public CalculatedFieldBuilder Name(string value)
    {
      // The name and the expression are stored as given; whether the name is unique or the
      // expression is valid is not checked here.
      Object.Name = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "CalculatedField.Expression"/> and returns self instance.
    /// </summary>
    public CalculatedFieldBuilder Expression(string value)
    {
      // The expression is an opaque string that is passed on without parsing.
      Object.Expression = value;
      return this;
    }
  }
}
