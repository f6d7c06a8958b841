/*
 * Description attribute that looks its text up lazily in the legacy localizer's description table
 * on first read, and keeps the text set by the constructor when no entry exists.
 */
namespace C1.Util.Localization.Legacy
{
	using System;
	using System.ComponentModel;
	using System.Resources;

	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
		string _key;

		#region ** Constructors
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
		#endregion

		public override string Description
		{
			get
			{
				if (_key != null)
				{
					string value = C1Localizer.GetStringDescription(_key);
					if (value != null)
					{
						this.DescriptionValue = value;
					}

					// Clearing the key makes every later read skip the lookup and return the
					// cached text, even after the UI culture changes.
					_key = null;
				}
				return base.Description;
			}
		}

	}
}
