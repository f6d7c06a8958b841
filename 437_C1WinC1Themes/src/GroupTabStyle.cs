/*
 * Three group tab styles with explicit values 0 to 2.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum GroupTabStyle
	{
		FullWidth = 0,
		Office2007 = 1,
		Office2016 = 2,
	}
}
