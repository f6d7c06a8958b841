/*
 * Describes a layout node wrapping a Control, with scale, bounds, content bounds, a settable area
 * and a property table.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

internal interface LayoutNodeBase
{
	Control Control
	{
		get;
	}

	float Scale
	{
		get;
	}

	Rectangle Bounds
	{
		get;
	}

	Rectangle ContentBounds
	{
		get;
	}

	Rectangle Area
	{
		get;
		set;
	}

	Hashtable Properties
	{
		get;
	}
}
