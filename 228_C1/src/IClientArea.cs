/*
 * Exposes a client region's padding, size, bounds and child controls, plus a Relayout call.
 */
using System.Drawing;
using System.Windows.Forms;

internal interface IClientArea
{
	Padding Padding
	{
		get;
	}

	Size Size
	{
		get;
	}

	Rectangle Bounds
	{
		get;
	}

	Control.ControlCollection Controls
	{
		get;
	}


	void Relayout();
}
