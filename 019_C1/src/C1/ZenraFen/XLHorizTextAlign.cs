/*
 * Horizontal text alignment stored as a short and numbered from 1, not 0.
 */
namespace C1.ZenraFen
{
	internal enum XLHorizTextAlign : short
	{
		Left = 1,
		Center = 2,
		Right = 3,
		Justify = 4,
	}
}
