using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Line"/> type.
	/// </summary>
	public class LineBuilder : ShapeBuilder<Line, LineBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public LineBuilder(Line obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="Line.Start"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public LineBuilder Start(DataPoint value)
		{
			// The same DataPoint instance is stored rather than a copy, so later changes to it
			// show in the line.
			Object.Start = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Line.End"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public LineBuilder End(DataPoint value)
		{
			Object.End = value;
			return this;
		}
	}
}
