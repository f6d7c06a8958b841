using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Rectangle"/> type.
	/// </summary>
	public class RectangleBuilder : ShapeBuilder<Rectangle, RectangleBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public RectangleBuilder(Rectangle obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="Rectangle.Height"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RectangleBuilder Height(float value)
		{
			// Height and width are separate and unchecked.
			Object.Height = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Rectangle.Width"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RectangleBuilder Width(float value)
		{
			// A zero width is stored as given.
			Object.Width = value;
			return this;
		}
	}
}
