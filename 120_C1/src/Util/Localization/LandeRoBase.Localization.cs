/*
 * Attributes that look up their description and category text through FormLocalizer on first read
 * and cache the result, falling back to the text given to the constructor when the lookup yields
 * null.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private string resourceKey;

		public LocalizedDescriptionAttribute(string arg1)
		{
			resourceKey = arg1;
			// With one argument the key also serves as the fallback description text.
			DescriptionValue = arg1;
		}

		public LocalizedDescriptionAttribute(string arg1, string arg2)
		{
			resourceKey = arg1;
			DescriptionValue = arg2; 
		}

		public override string Description
		{
			get
			{
				if (resourceKey != null)
				{
					string fieldValue = FormLocalizer.GetText(resourceKey);
					if (fieldValue != null)
						DescriptionValue = fieldValue;
					// Clearing the key makes the lookup run only once; later reads return the
					// cached DescriptionValue.
					resourceKey = null;
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : CategoryAttribute
	{
		private string localizedName;

		public LocalizedCategoryAttribute(string category) : base(category) {}

		protected override string GetLocalizedString(string value)
		{
			// The first result, or value itself when GetCategory gives null, is cached and
			// returned on later calls.
			if (this.localizedName != null)
				return this.localizedName;
			this.localizedName = FormLocalizer.GetCategory(value);
			if (this.localizedName == null)
				this.localizedName = value;
			return localizedName;
		}
	}
}
