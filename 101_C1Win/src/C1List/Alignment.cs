/*
 * Horizontal alignment choices: left, right or centered placement.
 */
namespace C1.Win.C1List
{
	internal enum Alignment
	{
		Left,
		Right,
		Center
	}
}
