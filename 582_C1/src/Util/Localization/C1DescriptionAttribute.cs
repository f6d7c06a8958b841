/*
 * Two attributes fetch descriptions and category names from LocalizationManager, keeping the given
 * text when the lookup returns null.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	class C1DescriptionAttribute : DescriptionAttribute
	{
		string _key;

		public C1DescriptionAttribute(string key)
		{
			_key = key;
			// With only a key, the key itself is the fallback description.
			base.DescriptionValue = key;
		}

		public C1DescriptionAttribute(string key, string description)
		{
			_key = key;
			base.DescriptionValue = description;
		}

		public override string Description
		{
			get
			{
				if (_key != null)
				{
					string description = LocalizationManager.GetDescription(_key);
					if (description != null)
						base.DescriptionValue = description;

					// Clearing the key limits the lookup to the first read; later reads return the
					// stored value.
					_key = null;
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string name) : base(name){}
		
		protected override string GetLocalizedString(string value)
		{
			// A null lookup result leaves the category name unchanged.
			return LocalizationManager.GetCategory(value) ?? value;
		}
	}
}
