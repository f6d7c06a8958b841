/*
 * Seven image sets with explicit values 0 to 6, hidden from editor member lists.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ImageSetEnum
	{
		Classic = 0,
		XP = 1,
		XP2 = 2,
		XP3 = 3,
		Adobe = 4,
		OsX = 5,
		Original = 6,
	}
}
