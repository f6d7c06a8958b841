/*
 * Four palette types with non-contiguous values 2, 3, 5 and 6; zero matches no member.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PaletteType
	{
		Office2007 = 2,
		Office2010 = 3,
		Office2016 = 5,
		Office2016Dark = 6
	}
}
