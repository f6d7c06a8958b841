using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Localization
{
	/// <summary>
	/// Summary C1DescriptionAttribute implementation. 
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the C1DescriptionAttribute.
		/// </summary>
		/// <param name="key">Description key.</param>
		/// <param name="description">Localization description key.</param>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
		/// <summary>
		/// Initializes a new instance of the C1DescriptionAttribute.
		/// </summary>
		/// <param name="key">Description key.</param>
		/// <param name="formatDescription">Format Description key.</param>
		/// <param name="ag0">Parameter as string.</param>
		public C1DescriptionAttribute(string key, string formatDescription, string ag0)
			: base(typeof(DesignStrings), key, string.Format(formatDescription, ag0))
		{
		}
	}
}
