/*
 * Enumerates four sides, numbered 0 to 3, and four corners, numbered 4 to 7.
 */
using System.Drawing.Printing;

namespace C1.Win
{
	internal enum Edge
	{
		Left = 0, Top = 1, Right = 2, Bottom = 3, TopLeft = 4, TopRight = 5, BottomLeft = 6, BottomRight = 7,
	}
}
