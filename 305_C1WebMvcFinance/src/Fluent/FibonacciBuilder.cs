using System;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.Fibonacci{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class FibonacciBuilder<T> : ExtraSeriesBuilder<T, Fibonacci<T>, FibonacciBuilder<T>>
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="FibonacciBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.Fibonacci{T}" /> object to configure.
		/// </param>
		public FibonacciBuilder(Fibonacci<T> obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets <see cref="Fibonacci{T}"/> highest value.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Nullable{Double}"/> value.
		/// </param>
		public FibonacciBuilder<T> High(Double? value) 
		{ 
            // Null is allowed and is passed through as given.
            Object.High = value; 
            return this; 
		}

		/// <summary>
		/// Sets <see cref="Fibonacci{T}"/> lowest value.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Nullable{Double}"/> value.
		/// </param>
		public FibonacciBuilder<T> Low(Double? value) 
		{ 
            // Nullable like High; the two values bound the range the levels are measured across.
            Object.Low = value; 
            return this; 
		}

		/// <summary>
		/// Sets the Fibonacci Levels to display.
		/// </summary>
		/// <param name="value">
		/// An array of Fibonacci levels.
		/// </param>
		public FibonacciBuilder<T> Levels(double[] value)
		{
			// The array is stored as given; later changes by the caller to that array affect the
			// series.
			Object.Levels = value;
			return this;
		}

		/// <summary>
		///  Sets maximum X value for which lines, texts, and areas are shown.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Object"/> object.
		/// </param>
		public FibonacciBuilder<T> MaxX(Object value)
		{
			// Takes any object so the value can match the X axis type, such as a date or a number.
			Object.MaxX = value;
			return this;
		}

		/// <summary>
		///  Sets minimum X value for which lines, texts, and areas are shown.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Object"/> object.
		/// </param>
		public FibonacciBuilder<T> MinX(Object value)
		{
			// Pairs with MaxX; together they limit where lines, texts and areas are drawn.
			Object.MinX = value;
			return this;
		}

		/// <summary>
		///  Sets a value indicating whether expected price movement is up. If false expected price movement is down.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Boolean"/> value.
		/// </param>
		public FibonacciBuilder<T> Uptrend(Boolean value)
		{
			// Per the summary, false means the expected price movement is down.
			Object.Uptrend = value;
			return this;
		}

		/// <summary>
		/// Sets the alignment of the labels to the AboveCap, HighLevel, LowLevel or BelowBase positions.
		/// </summary>
		/// <param name="value">
		/// A <see cref="LabelPosition"/> value.
		/// </param>
		public FibonacciBuilder<T> LabelPosition(C1.Web.Mvc.Chart.LabelPosition value)
		{
			// Fully qualified because this method is also named LabelPosition.
			Object.LabelPosition = value;
			return this;
		}
	}
}
