/*
 * Declares a layout surface that extends IClientArea, takes batched initialization through
 * ISupportInitialize, and raises splitter moving and moved events. It owns a Grid, splitter width,
 * autosize mode, a string grid definition, and gradient, border, style and background image
 * settings. Its methods place controls by cell and span, map between cells, rectangles and points,
 * snap, reset and render.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Sizer;

internal interface ILayoutHost : IClientArea, ISupportInitialize
{
	event C1SizerEventHandler SplitterMoving;

	event C1SizerEventHandler SplitterMoved;


	Grid Grid
	{
		get;
	}

	int SplitterWidth
	{
		get;
		set;
	}

	AutoSizeEnum AutoSizeMode
	{
		get;
		set;
	}

	string GridDefinition
	{
		get;
		set;
	}

	Gradient Gradient
	{
		get;
	}

	Border Border
	{
		get;
	}

	Style Style
	{
		get;
		set;
	}

	Image Image
	{
		get;
		set;
	}

	ImageAlignment ImageAlignment
	{
		get;
		set;
	}

	ImageScaling ImageScaling
	{
		get;
		set;
	}


	void AddControl(Control control, int row, int col, int rowSpan, int colSpan);

	void AddControl(Control control, int row, int col);

	Rectangle GetCellBounds(int row, int col, int rowSpan, int colSpan);

	Rectangle GetCellBounds(int row, int col);

	Point GetCellAtPoint(Point p);

	Point GetCellAtPoint(int x, int y);

	Control GetControlAtCell(int row, int col);

	void SnapToGrid();

	void Reset();

	void Render();
}
