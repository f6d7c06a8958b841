/*
 * Resolves a category name through LocalizationLookup.GetCategory on first request, falls back to
 * the given name when the lookup returns null, and caches the result.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : CategoryAttribute
	{
		private string localized = null;
		
		public LocalizedCategoryAttribute(string name) : base(name)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			if (localized != null)
				return localized;
			localized = LocalizationLookup.GetCategory(value);
			if (localized == null)
				localized = value;
		
			return localized;
		}
	}
}
