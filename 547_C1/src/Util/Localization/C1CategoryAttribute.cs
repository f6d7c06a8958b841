/*
 * Binds the category attribute to the CommandStrings resource type, so callers pass only the
 * category name.
 */
namespace C1.Util.Localization
{
	using System;

	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string name)
			: base(typeof(C1.Win.CalviNix.CommandStrings), name)
		{
		}
	}
}
