/*
 * Flag members naming every combination of bits 0x1, 0x2 and 0x4.
 */
namespace C1.Win.NormeRel.ToolStrips
{
	using System;
	using C1.Win.NormeRel.Internal.HTML;

	[Flags]
	internal enum CommandFlags
	{
		V0 = 0x0,
		V1 = 0x1,
		V2 = 0x2,
		V3 = 0x3,
		V4 = 0x4,
		V5 = 0x5,
		V6 = 0x6,
		V7 = 0x7,
	}
}
