using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ParametricFunctionSeries.
  /// </summary>
  public class ParametricFunctionSeriesBuilder<T>
		: FunctionSeriesBuilder<T,ParametricFunctionSeries<T>,ParametricFunctionSeriesBuilder<T>>
  	
  {
		/// <summary>
		/// Initializes an instance of the ParametricFunctionSeriesBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ParametricFunctionSeries object.</param>
    public ParametricFunctionSeriesBuilder(ParametricFunctionSeries<T> obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ParametricFunctionSeries.XFunc"/> and returns self instance.
    /// </summary>
    public ParametricFunctionSeriesBuilder<T> XFunc(string value)
    {
      // XFunc and YFunc are strings passed to the client, and together they define the curve over
      // the Min to Max range set on the base builder.
      Object.XFunc = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ParametricFunctionSeries.YFunc"/> and returns self instance.
    /// </summary>
    public ParametricFunctionSeriesBuilder<T> YFunc(string value)
    {
      Object.YFunc = value;
      return this;
    }
  }
}
