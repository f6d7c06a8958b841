namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for DataPoint.
  /// </summary>
  public class DataPointBuilder
		: BaseBuilder<DataPoint,DataPointBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the DataPointBuilder class.
		/// </summary>
    /// <param name="obj">Underlying DataPoint object.</param>
    public DataPointBuilder(DataPoint obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "DataPoint.X"/> and returns self instance.
    /// </summary>
    public DataPointBuilder X(object value)
    {
      // X and Y accept any object, so their type and format are interpreted by the control and not
      // by this builder.
      Object.X = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "DataPoint.Y"/> and returns self instance.
    /// </summary>
    public DataPointBuilder Y(object value)
    {
      Object.Y = value;
      return this;
    }
  }
}
