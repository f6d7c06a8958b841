using System;

namespace C1.Win.GaldaZo.Localization
{
	/// <summary>
	/// Summary C1CategoryAttribute implementation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the C1CategoryAttribute.
		/// </summary>
		/// <param name="categoryName">Category name.</param>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}
	}
}
