using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for BreakEven.
  /// </summary>
  public class BreakEvenBuilder<T>
		: ExtraSeriesBuilder<T,BreakEven<T>,BreakEvenBuilder<T>>
  	
  {
		/// <summary>
		/// Initializes an instance of the BreakEvenBuilder class.
		/// </summary>
    /// <param name="obj">Underlying BreakEven object.</param>
    public BreakEvenBuilder(BreakEven<T> obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "BreakEven.FixedCost"/> and returns self instance.
    /// </summary>
    public BreakEvenBuilder<T> FixedCost(int value)
    {
      // Costs and price are whole numbers; fractional amounts cannot be given through this
      // builder.
      Object.FixedCost = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEven.VariableCost"/> and returns self instance.
    /// </summary>
    public BreakEvenBuilder<T> VariableCost(int value)
    {
      Object.VariableCost = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEven.SalesPrice"/> and returns self instance.
    /// </summary>
    public BreakEvenBuilder<T> SalesPrice(int value)
    {
      Object.SalesPrice = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEven.Styles"/> and returns self instance.
    /// </summary>
    public BreakEvenBuilder<T> Styles(System.Action<BreakEvenStylesBuilder> build)
    {
      // Styles are edited through the existing styles object, so settings from earlier calls stay
      // unless they are overwritten.
      build(new BreakEvenStylesBuilder(Object.Styles));
      return this;
    }
  }
}
