/*
 * Binds the description attribute to the CommandStrings resource type and passes the key and
 * description on unchanged.
 */
namespace C1.Util.Localization
{
	using System;

	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(C1.Win.CalviNix.CommandStrings), key, description)
		{
		}
	}
}
