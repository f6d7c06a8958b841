/*
 * Lists the horizontal alignment options: left, center, right and justify.
 */
namespace C1.FenleVelClient
{
	internal enum AlignHorzEnum
	{
		Left,
		Center,
		Right,
		Justify
	}
}
