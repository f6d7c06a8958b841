/*
 * Category attribute whose display text is looked up through LocalizationManager on first request,
 * falling back to the raw category name, and then kept for later calls.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal class ChartCategoryAttribute : System.ComponentModel.CategoryAttribute
{
	private string localized = null;

	public ChartCategoryAttribute(string category) : base (category)
	{
	}

	protected override string GetLocalizedString(string val)
	{
		if(localized != null)
			return localized;

		localized = LocalizationManager.GetString(val);

		if(localized == null) localized = val;

		return localized;
	}
}
