using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Util.Localization
{
	/// <summary>
	/// Represents the category in which the property or event is displayed in a visual designer.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string name) : base(name)
		{
		}

		/// <summary>
		/// Falls back to the category name itself when no localized text is found.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			var localizedString = LocalizedStrings.GetCategory(value);
			return localizedString != null ? localizedString : value;
		}
	}
}
