using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ParametricFunctionSeries{T}"/> type.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ParametricFunctionSeriesBuilder<T> : FunctionSeriesBuilder<T, ParametricFunctionSeries<T>, ParametricFunctionSeriesBuilder<T>>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ParametricFunctionSeriesBuilder(ParametricFunctionSeries<T> obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="ParametricFunctionSeries{T}.XFunc"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ParametricFunctionSeriesBuilder<T> XFunc(string value)
		{
			// The function is kept as a string; nothing here parses or checks it.
			Object.XFunc = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="ParametricFunctionSeries{T}.YFunc"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ParametricFunctionSeriesBuilder<T> YFunc(string value)
		{
			// YFunc is set independently of XFunc, so either may be left unset.
			Object.YFunc = value;
			return this;
		}
	}
}
