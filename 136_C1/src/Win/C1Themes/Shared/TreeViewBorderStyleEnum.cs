/*
 * Lists four tree view border options; the default value 0 is ColumnsHeaderOnly, not None, which
 * is 1.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum TreeViewBorderStyleEnum
	{
		ColumnsHeaderOnly = 0,
		None = 1,
		ColumnsLineOnly = 2,
		Full = 3,
	}
}
