/*
 * Ten bar shapes numbered in declaration order, so None is 0 and HalfFrame is 9.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Gantt_BarShape
	{
		None,
		ThickBar,
		TopBar,
		MiddleBar,
		BottomBar,
		TopLine,
		MiddleLine,
		BottomLine,
		Frame,
		HalfFrame
	}

}
