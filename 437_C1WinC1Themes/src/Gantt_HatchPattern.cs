/*
 * Fifteen fill patterns numbered in declaration order, Empty as 0 through ZigZag as 14, hidden
 * from editor member lists.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Gantt_HatchPattern
	{
		Empty,
		SolidBrush,
		Gradient,
		Percent25,
		Percent50,
		Percent70,
		ForwardDiagonal,
		BackwardDiagonal,
		DiagonalCross,
		Vertical,
		Horizontal,
		NarrowVertical,
		NarrowHorizontal,
		Confetti,
		ZigZag,
	}
}
