/*
 * Declares a border's settable corners, per-side thickness as Padding, and color.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Sizer;

internal interface BorderBase
{
	Corners Corners
	{
		get;
		set;
	}

	Padding Thickness
	{
		get;
		set;
	}

	Color Color
	{
		get;
		set;
	}
}
