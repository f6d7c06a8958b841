/*
 * Lists three ribbon lightness levels, from DarkGray at zero to White at two.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum Ribbon_ThemeLightness
	{
		DarkGray = 0,
		LightGray = 1,
		White = 2,
	}
}
