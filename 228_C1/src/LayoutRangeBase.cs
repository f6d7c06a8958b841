/*
 * Describes a range by its host control and its top, bottom, left and right bands.
 */
using System.Windows.Forms;

internal interface LayoutRangeBase
{
	Control Host
	{
		get;
	}

	LayoutBand Top
	{
		get;
	}

	LayoutBand Bottom
	{
		get;
	}

	LayoutBand Left
	{
		get;
	}

	LayoutBand Right
	{
		get;
	}
}
