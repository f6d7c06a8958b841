using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Square"/> type.
	/// </summary>
	public class SquareBuilder : ShapeBuilder<Square, SquareBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public SquareBuilder(Square obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="Square.Length"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public SquareBuilder Length(float value)
		{
			// The length is stored without validation.
			Object.Length = value;
			return this;
		}
	}
}
