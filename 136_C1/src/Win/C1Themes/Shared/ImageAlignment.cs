/*
 * Names nine image positions on a three-by-three grid, numbered row by row, left to right, from
 * the top.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ImageAlignment
	{
		LeftTop = 0,
		CenterTop = 1,
		RightTop = 2,
		LeftCenter = 3,
		CenterCenter = 4,
		RightCenter = 5,
		LeftBottom = 6,
		CenterBottom = 7,
		RightBottom = 8,
	}
}
