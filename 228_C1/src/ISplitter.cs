/*
 * Describes a splitter by its band, area rectangle, read-only start and settable length.
 */
using System.Drawing;

internal interface ISplitter
{
	LayoutBand Band
	{
		get;
	}

	Rectangle Area
	{
		get;
	}

	int Start
	{
		get;
	}

	int Length
	{
		get;
		set;
	}
}
