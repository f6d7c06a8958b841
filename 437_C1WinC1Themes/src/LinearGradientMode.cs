/*
 * Four linear gradient directions numbered from 1, so the type's default value 0 matches no
 * member.
 */
namespace C1.Win.C1Themes
{
	public enum LinearGradientMode
	{
		Horizontal = 1,
		Vertical = 2,
		DiagonalDown = 3,
		DiagonalUp = 4
	}
}
