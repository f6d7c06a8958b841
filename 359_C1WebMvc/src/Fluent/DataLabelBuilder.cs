using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for DataLabel.
  /// </summary>
  public class DataLabelBuilder
		: DataLabelBaseBuilder<DataLabel,DataLabelBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the DataLabelBuilder class.
		/// </summary>
    /// <param name="obj">Underlying DataLabel object.</param>
    public DataLabelBuilder(DataLabel obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "DataLabel.Position"/> and returns self instance.
    /// </summary>
    public DataLabelBuilder Position(LabelPosition value)
    {
      // This Position hides no base member; pie labels use their own position enum in a separate
      // builder.
      Object.Position = value;
      return this;
    }
  }

  /// <summary>
  /// Provides a builder class for DataLabelBase.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public class DataLabelBaseBuilder<TControl,TBuilder>
		: BaseBuilder<TControl,TBuilder>
    where TControl : DataLabelBase
    where TBuilder : DataLabelBaseBuilder<TControl,TBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the DataLabelBaseBuilder class.
		/// </summary>
    /// <param name="obj">Underlying DataLabelBase object.</param>
    public DataLabelBaseBuilder(TControl obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "DataLabelBase.Content"/> and returns self instance.
    /// </summary>
    public TBuilder Content(string value)
    {
      // Setters here return TBuilder so that chained calls keep the concrete label builder's own
      // methods, such as Position.
      Object.Content = value;
      return this as TBuilder;
    }
    /// <summary>
    /// Sets <see cref = "DataLabelBase.Border"/> and returns self instance.
    /// </summary>
    public TBuilder Border(bool value)
    {
      Object.Border = value;
      return this as TBuilder;
    }
    /// <summary>
    /// Sets <see cref = "DataLabelBase.OnClientRendering"/> and returns self instance.
    /// </summary>
    public TBuilder OnClientRendering(string value)
    {
      // The client rendering handler is a string naming script code, and it is stored without any
      // check.
      Object.OnClientRendering = value;
      return this as TBuilder;
    }
    /// <summary>
    /// Sets <see cref = "DataLabelBase.ConnectingLine"/> and returns self instance.
    /// </summary>
    public TBuilder ConnectingLine(bool value)
    {
      Object.ConnectingLine = value;
      return this as TBuilder;
    }
    /// <summary>
    /// Sets <see cref = "DataLabelBase.Offset"/> and returns self instance.
    /// </summary>
    public TBuilder Offset(double value)
    {
      // The offset is a double and has no range check here.
      Object.Offset = value;
      return this as TBuilder;
    }
  }
}
