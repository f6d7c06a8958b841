using System;

namespace C1.Win.C1TrueDBGrid.Design
{
	/// <summary>
	/// Marks a property bag member.
	/// </summary>
	public class PropBagAttribute : Attribute
	{
		/// <summary>
		/// A marker only; it carries no data.
		/// </summary>
		public PropBagAttribute()
		{
		}
	}

	/// <summary>
	/// Marks a layout member.
	/// </summary>
	public class LayoutAttribute : Attribute
	{
		/// <summary>
		/// A marker only; it carries no data.
		/// </summary>
		public LayoutAttribute()
		{
		}
	}
}
