using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.BollingerBands{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class BollingerBandsBuilder<T> : ExtraSeriesBuilder<T, BollingerBands<T>, BollingerBandsBuilder<T>>
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="BollingerBandsBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.BollingerBands{T}" /> object to configure.
		/// </param>
		public BollingerBandsBuilder(BollingerBands<T> obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the number of periods to include in the calculation for <see cref="BollingerBands{T}.MiddleLine"/>.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="BollingerBandsBuilder{T}"/> object.
		/// </returns>
		public BollingerBandsBuilder<T> Period(double value)
		{
			// The period for the middle line; the bands are drawn around that average.
			Object.Period = value; return this;
		}

		/// <summary>
		/// Sets multiplier value for upper and lower band calculation.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="BollingerBandsBuilder{T}"/> object.
		/// </returns>
		public BollingerBandsBuilder<T> Multiplier(double value)
		{
			// Scales the band distance from the middle line; for example 2 puts each band twice
			// that distance away, so larger values widen both bands.
			Object.Multiplier = value; return this;
		}
	}
}
