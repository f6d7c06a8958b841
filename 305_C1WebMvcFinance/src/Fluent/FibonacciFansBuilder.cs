using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.FibonacciFans{T}" />.
	/// </summary>
	public class FibonacciFansBuilder<T> : ExtraSeriesBuilder<T, FibonacciFans<T>, FibonacciFansBuilder<T>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FibonacciFansBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.FibonacciFans{T}" /> object to configure.
		/// </param>
		public FibonacciFansBuilder(FibonacciFans<T> obj)
			: base(obj)
		{
		}
		/// <summary>
		/// Sets the start point.
		/// </summary>
		/// <param name="value">
		/// A <see cref="DataPoint"/> object.
		/// </param>
		public FibonacciFansBuilder<T> Start(DataPoint value)
		{
			// Start point of the fan lines; with End it sets their direction.
			Object.Start = value;
			return this;
		}
		/// <summary>
		/// Sets the end point.
		/// </summary>
		/// <param name="value">
		/// A <see cref="DataPoint"/> object.
		/// </param>
		public FibonacciFansBuilder<T> End(DataPoint value)
		{
			// Together with Start this sets the span the fan levels are measured over.
			Object.End = value;
			return this;
		}

		/// <summary>
		/// Sets the Fibonacci Levels to display.
		/// </summary>
		/// <param name="value">
		/// An array of Fibonacci levels.
		/// </param>
		public FibonacciFansBuilder<T> Levels(double[] value)
		{
			// The array reference is stored; changes made to it afterwards show in the series.
			Object.Levels = value;
			return this;
		}

		/// <summary>
		/// Sets the alignment of the labels to the AboveCap, HighLevel, LowLevel or BelowBase positions.
		/// </summary>
		/// <param name="value">
		/// A <see cref="LabelPosition"/> value.
		/// </param>
		public FibonacciFansBuilder<T> LabelPosition(C1.Web.Mvc.Chart.LabelPosition value)
		{
			// Fully qualified type because the method shares its name.
			Object.LabelPosition = value;
			return this;
		}
	}
}
