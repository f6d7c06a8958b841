/*
 * Lists where a tooltip can sit around a radial menu, or None, stored in one byte.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum RadialMenuTooltipPosition : byte
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 3,
		Bottom = 4,
	}
}
