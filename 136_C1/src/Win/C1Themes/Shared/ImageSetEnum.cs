/*
 * Lists seven image set choices, numbered consecutively from zero, with Original last at 6.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ImageSetEnum
	{
		Classic = 0,
		XP = 1,
		XP2 = 2,
		XP3 = 3,
		Adobe = 4,
		OsX = 5,
		Original = 6,
	}
}
