using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Shape"/> type.
	/// </summary>
	public abstract class ShapeBuilder<TControl, TBuilder> : AnnotationBaseBuilder<TControl, TBuilder>
		where TControl : Shape
		where TBuilder : ShapeBuilder<TControl, TBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		protected ShapeBuilder(TControl obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="Shape.Content"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder Content(string value)
		{
			// Shared by all shapes; the "as" cast returns the concrete shape builder for chaining.
			Object.Content = value;
			return this as TBuilder;
		}
	}
}
