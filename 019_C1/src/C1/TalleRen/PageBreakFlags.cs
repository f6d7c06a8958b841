/*
 * Flags: Break is 1, ForcePage is 0x100 and Post is 0x200 (512); they combine bitwise.
 */
using System;

namespace C1.TalleRen
{
	[Flags]
	internal enum PageBreakFlags
	{
		Break = 1,
		ForcePage	= 0x100,
		Post = 512,
	}
}
