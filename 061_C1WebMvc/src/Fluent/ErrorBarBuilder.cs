using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ErrorBar{T}"/> type.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ErrorBarBuilder<T> : ExtraSeriesBuilder<T, ErrorBar<T>, ErrorBarBuilder<T>>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ErrorBarBuilder(ErrorBar<T> obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="ErrorBar{T}.Direction"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ErrorBarBuilder<T> Direction(ErrorBarDirection value)
		{
			// All ErrorBar setters return this builder so further series settings can follow.
			Object.Direction = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="ErrorBar{T}.ErrorAmount"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ErrorBarBuilder<T> ErrorAmount(ErrorAmount value)
		{
			// The amount is stored as given; Value below is set independently of it.
			Object.ErrorAmount = value;
			return this;
		}
		/// <summary>
		/// Configures the <see cref="ErrorBar{T}.ErrorBarStyle"></see> property.
		/// </summary>
		/// <param name="build"></param>
		public ErrorBarBuilder<T> ErrorBarStyle(Action<SVGStyleBuilder> build)
		{
			// The callback changes the existing style object in place rather than assigning a new
			// one.
			build(new SVGStyleBuilder(Object.ErrorBarStyle));
			return this;
		}
		/// <summary>
		/// Sets the <see cref="ErrorBar{T}.Value"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ErrorBarBuilder<T> Value(object value)
		{
			// Value is typed object, so any value type is accepted without conversion here.
			Object.Value = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="ErrorBar{T}.EndStyle"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ErrorBarBuilder<T> EndStyle(ErrorBarEndStyle value)
		{
			Object.EndStyle = value;
			return this;
		}
	}
}
