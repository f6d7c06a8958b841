using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Envelopes{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class EnvelopesBuilder<T> : ExtraSeriesBuilder<T, Envelopes<T>, EnvelopesBuilder<T>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EnvelopesBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Envelopes{T}" /> object to configure.
		/// </param>
		public EnvelopesBuilder(Envelopes<T> obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the number of periods to include in the calculation for the <see cref="Envelopes{T}.MiddleLine"/>.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="EnvelopesBuilder{T}"/> object.
		/// </returns>
		public EnvelopesBuilder<T> Period(double value)
		{
			// The moving average period for the middle line; the bands follow it.
			Object.Period = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="MovingAverageType"/> value to be used in the calculation of the <see cref="Envelopes{T}.MiddleLine"/>. The default is Sma.
		/// </summary>
		/// <param name="value">
		/// A <see cref="MovingAverageType"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="EnvelopesBuilder{T}"/> object.
		/// </returns>
		public EnvelopesBuilder<T> Type(MovingAverageType value)
		{
			// Picks the average used for the middle line; per the summary the default is Sma.
			Object.Type = value; return this;
		}
		/// <summary>
		/// Sets the percent distance from  the <see cref="Envelopes{T}.MiddleLine"/> used for the upper and lower bands.  .05 indicates 5 percent.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="EnvelopesBuilder{T}"/> object.
		/// </returns>
		public EnvelopesBuilder<T> Size(double value)
		{
			// A fraction, not a percent: 0.05 puts the bands 5% above and below the middle line,
			// so 100 gives 105 and 95.
			this.Object.Size = value; return this;
		}
	}
}
