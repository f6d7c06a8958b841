using System;
using System.Reflection;

namespace C1.FenleVel.Import
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum ColumnLayoutEnum
	{
		Down,
		Accross,
		Labels,
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum KeepTogetherEnum
	{
		KeepNothing,
		KeepWholeGroup,
		KeepFirstDetail,
	}

	/// <summary>
	/// Same values as C1.TalleRen.PageBreakFlags. ForcePage (256) and Post (512) sit above the low
	/// byte, so a byte cannot hold them.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[Flags]
	internal enum PageBreakFlags
	{
		Break = 1,
		ForcePage = 256,
		Post = 512,
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum SortEnum
	{
		NoSort,
		Ascending,
		Descending,
	}
}
