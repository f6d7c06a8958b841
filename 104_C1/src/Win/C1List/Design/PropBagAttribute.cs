using System;

using SmartAssembly.Attributes;
namespace C1.Win.C1List.Design
{
	/// <summary>
	/// This marks a public non-collection readonly property as containing exposed design-time properties within an object and causes the inspector to check if the value is non-null and browse into them.
	/// </summary>
	[DoNotObfuscate]
	public class PropBagAttribute : System.Attribute
	{
		public PropBagAttribute()
		{
		}
	}
}
