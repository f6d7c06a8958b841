/*
 * Two attributes that get designer text from C1Localizer. The description is looked up by its key
 * on first read, and the category name is translated on request. Each falls back to the text given
 * at construction when the lookup returns null.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : DescriptionAttribute
	{
		string _key;
		
		public C1DescriptionAttribute(string key)
			:base(key)
		{
			_key = key;
		}

		public C1DescriptionAttribute(string key, string description)
			:base(description)
		{
			_key = key;
		}

		public override string Description
		{
			get
			{
				// Clearing _key after the first read makes the lookup run only once, and later
				// reads return the cached DescriptionValue.
				if (_key != null)
				{
					string val = C1Localizer.GetStringDescription(_key);
					if (val != null)
						DescriptionValue = val;

					_key = null;
				}

				return base.Description;
			}
		}
	}


	[AttributeUsage(AttributeTargets.All)]
	internal sealed class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string name)
			: base(name)
		{}

		protected override string GetLocalizedString(string value)
		{
			string res = C1Localizer.GetStringCategory(value);

			if(res == null)
				return value;

			return res;
		}
	}
}
