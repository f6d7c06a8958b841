/*
 * Six progress line styles, None as 0 through DashDotDot as 5.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Gantt_ProgressLineStyle
	{
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
	}
}
