/*
 * Two week tab styles with explicit values, Office2007 as 0 and Office2016 as 1.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum WeekTabStyle
	{
		Office2007 = 0,
		Office2016 = 1,
	}
}
