/*
 * Description and category attributes that look up their text through LocalizationManager on first
 * use, fall back to the constructor text when the lookup returns null, and cache the outcome.
 */
using System;
using System.ComponentModel;

[AttributeUsage(AttributeTargets.All)]
internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute 
{
	private string nm;
	public LocalizedDescriptionAttribute(string description) 
	{
		nm = description;
		DescriptionValue = description;
	}
	/// <summary>
	/// The first string is the lookup key; the second is the text kept if the lookup finds nothing.
	/// </summary>
	public LocalizedDescriptionAttribute(string description, string description2) 
	{
		nm = description;
		DescriptionValue = description2;
	}
	public override string Description
	{
		// This is so we can lazily retrieve the value only
		// when this is requested.
		get 
		{ 
			if (nm != null) 
			{
				string s = LocalizationManager.GetDescription(nm);
				if (s != null) 
				{
					DescriptionValue = s;
				} 
				// Clearing the key makes later reads skip the lookup, even when it found nothing.
				nm = null;
			}
			return base.Description; 
		}
	}
}

[AttributeUsage(AttributeTargets.All)]
internal class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute 
{
	private string val;
	public LocalizedCategoryAttribute(string category) : base(category) {}
	/// <summary>
	/// Caches the first answer in val, ignoring the value passed on later calls.
	/// </summary>
	protected override string GetLocalizedString(string value) 
	{
		if (val != null) 
		{
			return val;
		}
		val = LocalizationManager.GetCategory(value);
		if (val == null) 
		{
			val = value;
		}
		return val;
	}
}
