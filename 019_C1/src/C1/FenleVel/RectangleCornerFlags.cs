/*
 * One bit per rectangle corner; each side combines its two corners, and All sets all four bits,
 * giving 0x000F.
 */
using System;

namespace C1.FenleVel
{
	[Flags]
	internal enum RectangleCornerFlags
	{
		None = 0,

		TopLeft = 0x0001,
		TopRight = 0x0002,
		BottomRight = 0x0004,
		BottomLeft = 0x0008,

		Top = TopLeft | TopRight,
		Bottom = BottomLeft | BottomRight,
		Left = TopLeft | BottomLeft,
		Right = TopRight | BottomRight,

		All = Top | Bottom
	}
}
