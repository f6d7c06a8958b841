/*
 * Lists eight ribbon color choices, alphabetically ordered and numbered from zero, so Azure is the
 * default value.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum Ribbon_ThemeColor
	{
		Azure = 0,
		Blue = 1,
		Green = 2,
		Orange = 3,
		Orchid = 4,
		Red = 5,
		Teal = 6,
		Violet = 7,
	}
}
