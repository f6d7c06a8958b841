using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for FunctionSeries.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public class FunctionSeriesBuilder<T,TControl,TBuilder>
		: TrendLineBaseBuilder<T,TControl,TBuilder>
    where TControl : FunctionSeries<T>
    where TBuilder : FunctionSeriesBuilder<T,TControl,TBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the FunctionSeriesBuilder class.
		/// </summary>
    /// <param name="obj">Underlying FunctionSeries object.</param>
    public FunctionSeriesBuilder(TControl obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "FunctionSeries.Min"/> and returns self instance.
    /// </summary>
    public TBuilder Min(double? value)
    {
      // Min and Max are nullable and are not checked against each other; null leaves a bound
      // unset.
      Object.Min = value;
      return this as TBuilder;
    }
    /// <summary>
    /// Sets <see cref = "FunctionSeries.Max"/> and returns self instance.
    /// </summary>
    public TBuilder Max(double? value)
    {
      Object.Max = value;
      return this as TBuilder;
    }
  }
}
