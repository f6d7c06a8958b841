/*
 * A description attribute that looks up its text by resource key on the first read of Description,
 * keeping the constructor's text when LocalizationManager returns null.
 */
using System;
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		string resourceKey;
		public LocalizedDescriptionAttribute(string message) : base("")
		{
			resourceKey = message;
			DescriptionValue = message;
		}

		public LocalizedDescriptionAttribute(string message, string description) : base("")
		{
			resourceKey = message;
			DescriptionValue = description;
		}

		public override string Description
		{
			get
			{
				if (resourceKey != null)
				{
					string text = LocalizationManager.GetDescription(resourceKey);
					if (text != null) 
					{ 
						DescriptionValue = text; 
					}
					// Clearing the key means the lookup runs only once, and later reads return the
					// cached DescriptionValue.
					resourceKey = null;
				}
				return base.Description;
			}
		}
	}
}
