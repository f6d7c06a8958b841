using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="MovingAverage{T}"/> type.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class MovingAverageBuilder<T> : TrendLineBaseBuilder<T, MovingAverage<T>, MovingAverageBuilder<T>>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public MovingAverageBuilder(MovingAverage<T> obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="MovingAverage{T}.Period"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public MovingAverageBuilder<T> Period(int value)
		{
			// The period is not range checked here, so zero or negative values pass through.
			Object.Period = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="MovingAverage{T}.Type"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public MovingAverageBuilder<T> Type(MovingAverageType value)
		{
			Object.Type = value;
			return this;
		}
	}
}
