using System;

namespace C1.Win.C1Ribbon.Localization
{
	/// <summary>
	/// Sets the name of the category in which to display the property or event.
	/// </summary>
	/// <remarks>
    /// Use this attribute to override the default System.ComponentModel.CategoryAttribute
    /// during the localization.
	/// </remarks>
	[AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
        /// <summary>
        /// Without a key, categoryName is passed on by itself to the base, which resolves it
        /// against Strings.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
		{
		}

		/// <summary>
		/// With a key, the lookup in Strings uses key, and categoryName is the default text.
		/// </summary>
		public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName)
		{
		}
	}
}
