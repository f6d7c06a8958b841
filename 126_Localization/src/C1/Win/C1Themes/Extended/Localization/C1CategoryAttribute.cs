using System;
using System.ComponentModel;

namespace C1.Win.C1Themes.Extended.Localization
{
	#region ** C1DescriptionAttribute
	/// <summary>
	/// Editor-only, localizable description attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Get a localized description.
		/// </summary>
		/// <param name="key">Key value for panel.</param>
		/// <param name="description">String to be localized.</param>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
	}
	#endregion

	#region ** C1CategoryAttribute
	/// <summary>
	/// Editor-only, localizable category attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Get a category value that is localized.
		/// </summary>
		/// <param name="categoryName">String to be localized.</param>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}

		/// <summary>
		/// Get a category value that is localized.
		/// </summary>
		/// <param name="key">Key value for panel.</param>
		/// <param name="categoryName">String to be localized.</param>
		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}
	#endregion
}
