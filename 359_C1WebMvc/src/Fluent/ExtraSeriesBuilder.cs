using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ExtraSeries.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public abstract class ExtraSeriesBuilder<T,TControl,TBuilder>
		: ChartSeriesBaseBuilder<T,TControl,TBuilder>
    where TControl : ExtraSeries<T>
    where TBuilder : ExtraSeriesBuilder<T,TControl,TBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ExtraSeriesBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ExtraSeries object.</param>
    protected ExtraSeriesBuilder(TControl obj) : base(obj)
    {
    }

  }
}
