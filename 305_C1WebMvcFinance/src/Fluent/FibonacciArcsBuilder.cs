using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.FibonacciArcs{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class FibonacciArcsBuilder<T> : ExtraSeriesBuilder<T, FibonacciArcs<T>, FibonacciArcsBuilder<T>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FibonacciArcsBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.FibonacciArcs{T}" /> object to configure.
		/// </param>
		public FibonacciArcsBuilder(FibonacciArcs<T> obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the start point.
		/// </summary>
		/// <param name="value">
		///  A <see cref="DataPoint"/> object.
		/// </param>
		public FibonacciArcsBuilder<T> Start(DataPoint value)
		{
			// The arcs are drawn from this point toward End; both points are needed to place them.
			Object.Start = value;
			return this;
		}
		/// <summary>
		/// Sets the end point.
		/// </summary>
		/// <param name="value">
		/// A <see cref="DataPoint"/> object.
		/// </param>
		public FibonacciArcsBuilder<T> End(DataPoint value)
		{
			// Pairs with Start; the levels are laid out along the span between the two points.
			Object.End = value;
			return this;
		}

		/// <summary>
		/// Sets the Fibonacci Levels to display.
		/// </summary>
		/// <param name="value">
		/// An array of Fibonacci levels.
		/// </param>
		public FibonacciArcsBuilder<T> Levels(double[] value)
		{
			// Stored as given, with no copy; each value gives one arc.
			Object.Levels = value;
			return this;
		}

		/// <summary>
		/// Sets the alignment of the labels to the AboveCap, HighLevel, LowLevel or BelowBase positions.
		/// </summary>
		/// <param name="value">
		/// A <see cref="LabelPosition"/> value.
		/// </param>
		public FibonacciArcsBuilder<T> LabelPosition(C1.Web.Mvc.Chart.LabelPosition value)
		{
			// Fully qualified to avoid a clash with this method's own name.
			Object.LabelPosition = value;
			return this;
		}
	}
}
