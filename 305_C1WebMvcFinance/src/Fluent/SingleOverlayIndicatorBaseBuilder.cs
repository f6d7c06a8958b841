using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides a base class for indicators wrappers witn one <see cref="SeriesBase{T,TSeries,TSeriesBuilder}.ChartType"/>.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="SeriesBuilderBase{T}.Object"/>.</typeparam>
	/// <typeparam name="TControl">Type of <see cref="SeriesBuilderBase{T}.Object"/>.</typeparam>
	/// <typeparam name="TBuilder">Type of the current wrapper class.</typeparam>
	public abstract class SingleOverlayIndicatorBaseBuilder<T, TControl, TBuilder> : ExtraSeriesBuilder<T, TControl, TBuilder>
		where TControl : SingleOverlayIndicatorBase<T>
		where TBuilder : SingleOverlayIndicatorBaseBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SingleOverlayIndicatorBaseBuilder{T,TControl,TBuilder}" /> class.
		/// </summary>
		/// <param name="obj">SeriesBase object to configure.</param>
		protected SingleOverlayIndicatorBaseBuilder(TControl obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the number of periods to include in the calculation for the series.
		/// </summary>
		/// <param name="value">A <see cref="double"/> value.</param>
		/// <returns>The current builder object.</returns>
		public TBuilder Period(double value)
		{
			// Shared by RSI, Williams %R, ATR and CCI; the cast returns the derived builder so
			// chained calls keep its own methods.
			Object.Period = value; return this as TBuilder;
		}
	}
}
