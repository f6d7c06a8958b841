using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides a base class for MACD indicators wrappers.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="SeriesBuilderBase{T}.Object"/>.</typeparam>
	/// <typeparam name="TControl">Type of <see cref="SeriesBuilderBase{T}.Object"/>.</typeparam>
	/// <typeparam name="TBuilder">Type of the current wrapper class.</typeparam>
	public abstract class MacdBaseBuilder<T, TControl, TBuilder> : ExtraSeriesBuilder<T, TControl, TBuilder>
		where TControl : MacdBase<T>
		where TBuilder : MacdBaseBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MacdBaseBuilder{T,TControl,TBuilder}" /> class.
		/// </summary>
		/// <param name="obj">SeriesBase object to configure.</param>
		protected MacdBaseBuilder(TControl obj) : base(obj)
		{
		}


		/// <summary>
		/// Sets the number of periods to include in the calculation for the <see cref="MacdBase{T}.FastMA"/>.
		/// </summary>
		/// <param name="value">A <see cref="double"/> value.</param>
		/// <returns>The current builder object.</returns>
		public TBuilder FastPeriod(double value)
		{
			// The fast moving average period; it is usually kept shorter than SlowPeriod, but
			// nothing here enforces that.
			Object.FastPeriod = value; return this as TBuilder;
		}

		/// <summary>
		/// Sets the number of periods to include in the calculation for the <see cref="MacdBase{T}.SlowMA"/>.
		/// </summary>
		/// <param name="value">A <see cref="double"/> value.</param>
		/// <returns>The current builder object.</returns>
		public TBuilder SlowPeriod(double value)
		{
			// The slow moving average period; the MACD line is the gap between the fast and slow
			// averages.
			Object.SlowPeriod = value; return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="MacdBase{T}.FastMA"/> and <see cref="MacdBase{T}.SlowMA"/> values are smoothed using the configured moving average 
		/// type before being used to calculate the SignalLine and MacdLine values.
		/// </summary>
		/// <param name="value">A <see cref="double"/> value.</param>
		/// <returns>The current builder object.</returns>
		public TBuilder SmoothingPeriod(double value)
		{
			// Sets the smoothing period that produces the signal line from the MACD line.
			Object.SmoothingPeriod = value; return this as TBuilder;
		}
	}
}
