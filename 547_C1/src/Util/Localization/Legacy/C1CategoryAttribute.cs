/*
 * Category attribute whose displayed name comes from the legacy localizer's category table, keyed
 * by the given name, and falls back to that name when the table has no entry.
 */
namespace C1.Util.Localization.Legacy
{
	using System;
	using System.ComponentModel;
	using System.Resources;

	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string name) :
			base(name)
		{
		}
		protected override string GetLocalizedString(string value)
		{
			string key = C1Localizer.GetStringCategory(value);
			if (key == null)
			{
				return value;
			}
			return key;
		}
	}
}
