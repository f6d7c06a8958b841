/*
 * A category attribute whose name is looked up through C1Localizer, keeping the given name when
 * the lookup returns null.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string name) : base(name)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			string s = C1Localizer.GetStringCategory(value);
			return (s != null) ? s : value;
		}
	}
}
