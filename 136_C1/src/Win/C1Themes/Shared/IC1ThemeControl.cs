/*
 * Declares one callback, ThemeChanged, which receives the new theme as a plain object.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal interface IC1ThemeControl
	{
		void ThemeChanged(object theme);
	}
}
