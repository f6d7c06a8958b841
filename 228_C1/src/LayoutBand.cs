/*
 * Describes one band in an IBandCollection: its index, bounds, offset, position, size in pixels or
 * percent, and fixed-size and splitter flags.
 */
using System;
using System.Drawing;

internal interface LayoutBand
{
	bool IsFixedSize
	{
		get;
		set;
	}

	bool IsSplitter
	{
		get;
		set;
	}

	int Index
	{
		get;
	}

	Rectangle Bounds
	{
		get;
	}

	int Size
	{
		get;
		set;
	}

	int Offset
	{
		get;
		set;
	}

	IBandCollection Owner
	{
		get;
	}

	int Position
	{
		get;
		set;
	}

	double SizePercent
	{
		get;
		set;
	}


	void SetSize(int size, bool isPercents);
}
