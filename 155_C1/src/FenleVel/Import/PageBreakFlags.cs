/*
 * Flags: Break combined with ForcePage gives 0x0101, the value of ForcePageBreakEnum.PageBefore.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVel.Import
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[Flags]
	internal enum PageBreakFlags
	{
		Break = 0x0001,
		ForcePage = 0x0100,
		Post = 0x0200
	}
}
