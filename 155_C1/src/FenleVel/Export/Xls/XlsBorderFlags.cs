/*
 * Byte-sized flags with one bit per side; Box 0x0F sets all four.
 */
using System;

namespace C1.FenleVel.Export.Xls
{
	[Flags]
	internal enum XlsBorderFlags : byte
	{
		Left = 0x01,
		Top = 0x02,
		Right = 0x04,
		Bottom = 0x08,
		Box = 0x0F
	}
}
