/*
 * Byte flags for forward and backward diagonals; 0x03 sets both.
 */
using System;

namespace C1.ZenraFen
{
	[Flags]
	internal enum XLDiagonalFlags : byte
	{
		None = 0x00,
		Forward = 0x01,
		Backward = 0x02,
	}
}
