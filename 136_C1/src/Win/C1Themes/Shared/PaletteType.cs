/*
 * Lists four palette choices whose values skip 0, 1 and 4, so the default value 0 matches no named
 * member.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum PaletteType
	{
		Office2007 = 2,
		Office2010 = 3,
		Office2016 = 5,
		Office2016Dark = 6,
	}
}
