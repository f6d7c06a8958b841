using System;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Flag structure containing the PropBag with its 
	/// serialization root tag.
	/// </summary>
	public class LayoutAttribute : Attribute
	{
		public LayoutAttribute()
		{}
	}
}
