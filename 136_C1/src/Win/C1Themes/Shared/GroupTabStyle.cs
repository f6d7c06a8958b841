/*
 * Lists the three tab layouts a group can use, numbered from zero upward.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum GroupTabStyle
	{
		FullWidth = 0,
		Office2007 = 1,
		Office2016 = 2,
	}
}
