/*
 * NoSort is zero and so the default; Ascending is 1 and Descending 2.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVel.Import
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal enum SortEnum
	{
		NoSort,
		Ascending,
		Descending
	}
}
