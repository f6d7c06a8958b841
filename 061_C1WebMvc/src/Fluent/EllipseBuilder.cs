using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Ellipse"/> type.
	/// </summary>
	public class EllipseBuilder : ShapeBuilder<Ellipse, EllipseBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public EllipseBuilder(Ellipse obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="Ellipse.Height"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public EllipseBuilder Height(float value)
		{
			// Height and width are set separately and neither is validated.
			Object.Height = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Ellipse.Width"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public EllipseBuilder Width(float value)
		{
			// A zero width is stored as given.
			Object.Width = value;
			return this;
		}
	}
}
