using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="FunctionSeries{T}"/> type.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <typeparam name="TControl"></typeparam>
	/// <typeparam name="TBuilder"></typeparam>
	public class FunctionSeriesBuilder<T, TControl, TBuilder> : TrendLineBaseBuilder<T, TControl, TBuilder>
		where TControl : FunctionSeries<T>
		where TBuilder : FunctionSeriesBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public FunctionSeriesBuilder(TControl obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="FunctionSeries{T}.Min"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder Min(double? value)
		{
			// Min and Max are nullable and never compared here, so null clears a bound and an
			// inverted pair is stored as given.
			Object.Min = value;
			return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="FunctionSeries{T}.Max"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder Max(double? value)
		{
			// The cast with "as" returns the derived builder so the chain can keep its own
			// methods.
			Object.Max = value;
			return this as TBuilder;
		}
	}
}
