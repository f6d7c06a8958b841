/*
 * Design-time description and category attributes that bind the base localization attributes to
 * DesignStrings, so each key and its default text are looked up against this assembly's strings.
 */
using System;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.C1SuperTooltip.Localization
{
	/// <summary>
	/// DescriptionAttribute for VS design-time.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
	}

	/// <summary>
	/// CategoryAttribute for design-time.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// The one-argument form passes only the category name; the two-argument form also supplies
		/// a lookup key.
		/// </summary>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
}
