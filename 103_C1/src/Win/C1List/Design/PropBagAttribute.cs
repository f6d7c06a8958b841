using System;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// PropBag are flagged as such to control the root tag name
	/// used for serialization.
	/// </summary>
	public class PropBagAttribute : Attribute
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PropBagAttribute()
		{
		}
	}
}
