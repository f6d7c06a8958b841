/*
 * A description attribute that resolves its key through C1Localizer the first time Description is
 * read. The stored text starts as the key or the given description and is replaced when the lookup
 * returns a string. The key is then cleared, so the lookup runs only once.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
		string _key;

		public C1DescriptionAttribute(string key)
		{
			_key = key;
			DescriptionValue = key;
		}

		public C1DescriptionAttribute(string key, string description)
		{
			_key = key;
			DescriptionValue = description;
		}

		public override string Description
		{
			get
			{
				if (_key != null)
				{
					string s = C1Localizer.GetStringDescription(_key);
					if (s != null)
						DescriptionValue = s;
					_key = null;
				}
				return base.Description;
			}
		}
	}
}
