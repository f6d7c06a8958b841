/*
 * Description attribute that passes the Strings class, a resource key and a default description to
 * the shared base attribute.
 */
using C1.Win.DataFilter.Localization;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.DataFilter.Localization
{
	[System.AttributeUsage(System.AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
	internal sealed class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(Strings), key, description)
		{
		}
	}
}
