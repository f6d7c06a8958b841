/*
 * Attributes that look up localized description and category text through C1Localizer, falling
 * back to the key or name when the lookup returns null.
 */
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Util.Localization
{
	[System.AttributeUsage(System.AttributeTargets.All)]
	class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		private string _key;

		public C1DescriptionAttribute(string key)
		{
			_key = key;
			// Until it is localized, the key itself serves as the description text.
			this.DescriptionValue = key;
		}

		public C1DescriptionAttribute(string key, string description)
		{
			_key = key;
			this.DescriptionValue = description;
		}

		public override string Description
		{
			get
			{
				// The lookup runs at most once: clearing the key means later reads return the
				// stored value, even when the lookup returned null.
				if (_key != null)
				{
					var s = C1Localizer.GetStringDescription(_key);
					if (s != null)
					{
						this.DescriptionValue = s;
					}
					_key = null;        //  mark as processed
				}
				return base.Description;
			}
		}
	}

	[System.AttributeUsage(System.AttributeTargets.All)]
	class C1CategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		public C1CategoryAttribute(string name)
			: base(name)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			var s = C1Localizer.GetStringCategory(value);
			return s == null ? value : s;
		}
	}
}
