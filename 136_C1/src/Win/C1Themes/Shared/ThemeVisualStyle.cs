/*
 * Lists twenty-one visual style choices, with Custom at zero as the default value and System at
 * one, followed by named styles numbered consecutively up to WindowsXP at 20.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ThemeVisualStyle
	{
		Custom = 0,
		System = 1,
		Office2007Blue = 2,
		Office2007Black = 3,
		Office2007Silver = 4,
		Office2010Blue = 5,
		Office2010Black = 6,
		Office2010Silver = 7,
		Windows7 = 8,
		WinXPBlue = 9,
		WinXPSilver = 10,
		WinXPOlive = 11,
		Royale = 12,
		Yahoo = 13,
		Aero = 14,
		Office2003Blue = 15,
		Office2003Olive = 16,
		Office2003Silver = 17,
		OfficeXP = 18,
		Classic = 19,
		WindowsXP = 20,
	}
}
