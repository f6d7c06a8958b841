using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
		private string _key;

		/// <summary>
		/// Constructor that takes the resource key.
		/// </summary>
		/// <param name="key">The resource key.</param>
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

		/// <summary>
		/// Gets the description stored in this attribute.
		/// </summary>
		public override string Description
		{
			get
			{
				// The resource lookup happens only on the first read, and clearing _key caches the
				// result. If the lookup finds nothing, the constructor's text stays: the key
				// itself, or the given description.
				if (_key != null)
				{
					string s = StringsManager.GetResourceString(_key);
					if (s != null)
					{
						DescriptionValue = s;
					}
					_key = null;
				}
				return base.Description;
			}
		}
	}
}
