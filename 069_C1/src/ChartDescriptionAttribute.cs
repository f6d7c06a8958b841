/*
 * Description attribute whose text is replaced, on the first read of Description, by a
 * LocalizationManager lookup of the stored key, keeping the given text when the lookup returns
 * null; after that single try the key is cleared and the stored text is returned directly.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal class ChartDescriptionAttribute : System.ComponentModel.DescriptionAttribute
{
	private string undescribed;

	public ChartDescriptionAttribute(string description) : base(description)
	{
		undescribed = description;
		DescriptionValue = description;
	}

	/// <summary>
	/// With two arguments, name is the localization key and description is the fallback text shown
	/// when no translation exists.
	/// </summary>
	public ChartDescriptionAttribute(string name, string description) : base(name)
	{
		undescribed = name;
		DescriptionValue = description;
	}

	public override string Description 
	{	
		get 
		{
			if (undescribed != null)
			{
				string localized = LocalizationManager.GetString(undescribed);
				if (localized != null)
				{
					DescriptionValue = localized;
				}
				// reset members to show no further attempts will be made to localize
				undescribed = null;
			}
			return base.Description;
		}

	}
}
