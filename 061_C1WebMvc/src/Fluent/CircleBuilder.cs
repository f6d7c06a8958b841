using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Circle"/> type.
	/// </summary>
	public class CircleBuilder : ShapeBuilder<Circle, CircleBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public CircleBuilder(Circle obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="Circle.Radius"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public CircleBuilder Radius(float value)
		{
			// The radius is stored without validation; a zero or negative value passes through to
			// the shape.
			Object.Radius = value;
			return this;
		}
	}
}
