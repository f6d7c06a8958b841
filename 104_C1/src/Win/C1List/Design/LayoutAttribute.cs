using System;
using SmartAssembly.Attributes;
namespace C1.Win.C1List.Design
{
	/// <summary>
	/// This marks a public non-collection readonly property as containing exposed layout properties for display in grouped toolstrip menu items at runtime.
	/// </summary>
	[DoNotObfuscate]
	public class LayoutAttribute : System.Attribute
	{
		public LayoutAttribute()
		{
		}
	}
}
