/*
 * Lists two week tab layouts, with Office2007 as the zero default.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum WeekTabStyle
	{
		Office2007 = 0,
		Office2016 = 1,
	}
}
