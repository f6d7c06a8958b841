/*
 * Category attribute whose text is looked up through LocalizationManager.GetCategory.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization {
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category)
			: base(category)
		{
		}

		/// <summary>
		/// Called by the base class when Category is first read; falls back to the given name.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			string localizedString = LocalizationManager.GetCategory(value);

			if (localizedString == null)
			{
				return value;
			}

			return localizedString;
		}
	}
}
