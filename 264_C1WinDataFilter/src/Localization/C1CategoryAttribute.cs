/*
 * Category attribute that passes the Strings class to the shared base, so category names are
 * looked up through Strings; the second constructor also gives an explicit key.
 */
using C1.Win.DataFilter.Localization;
using System.Reflection;
using SmartAssembly.Attributes;
namespace C1.Win.DataFilter.Localization
{
	[System.AttributeUsage(System.AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
	internal sealed class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(Strings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(Strings), key, categoryName)
		{
		}
	}
}
