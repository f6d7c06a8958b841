using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="FibonacciTimeZones{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class FibonacciTimeZonesBuilder<T> : ExtraSeriesBuilder<T, FibonacciTimeZones<T>, FibonacciTimeZonesBuilder<T>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FibonacciTimeZonesBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.FibonacciTimeZones{T}" /> object to configure.
		/// </param>
		public FibonacciTimeZonesBuilder(FibonacciTimeZones<T> obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the x coordinate of the vector start point.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Object"/> value.
		/// </param>
		public FibonacciTimeZonesBuilder<T> StartX(object value)
		{
			// Typed object so it can hold a date or a number, matching the X axis.
			Object.StartX = value;
			return this;
		}

		/// <summary>
		/// Sets the x coordinate of the vector end point.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Object"/> value.
		/// </param>
		public FibonacciTimeZonesBuilder<T> EndX(object value)
		{
			// With StartX this gives the unit span from which the zones are laid out.
			Object.EndX = value;
			return this;
		}

		/// <summary>
		/// Sets the Fibonacci Levels to display.
		/// </summary>
		/// <param name="value">
		/// An array of Fibonacci levels.
		/// </param>
		public FibonacciTimeZonesBuilder<T> Levels(double[] value)
		{
			// Stored without a copy; each value gives one time zone line.
			Object.Levels = value;
			return this;
		}

		/// <summary>
		/// Sets the alignment of the labels to the AboveCap, HighLevel, LowLevel or BelowBase positions.
		/// </summary>
		/// <param name="value">
		/// A <see cref="LabelPosition"/> value.
		/// </param>
		public FibonacciTimeZonesBuilder<T> LabelPosition(C1.Web.Mvc.Chart.LabelPosition value)
		{
			// The enum type is fully qualified because this method is named LabelPosition.
			Object.LabelPosition = value;
			return this;
		}
	}
}
