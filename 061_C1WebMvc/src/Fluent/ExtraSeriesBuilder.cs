using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ExtraSeries{T}"/> type.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class ExtraSeriesBuilder<T, TControl, TBuilder> : ChartSeriesBaseBuilder<T, TControl, TBuilder>
		where TControl : ExtraSeries<T>
		where TBuilder : ExtraSeriesBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		protected ExtraSeriesBuilder(TControl obj) : base(obj)
		{
		}
	}
}
