/*
 * Lists three text directions, stored in one byte, with Normal as the default.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum TextDirection : byte
	{
		Normal = 0,
		Up = 1,
		Down = 2,
	}
}
