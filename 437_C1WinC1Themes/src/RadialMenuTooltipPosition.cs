/*
 * Byte-backed tooltip positions: None as 0, then Left, Top, Right and Bottom as 1 to 4.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RadialMenuTooltipPosition : byte
	{
		None,
		Left,
		Top,
		Right,
		Bottom,
	}
}
