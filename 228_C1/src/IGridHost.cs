/*
 * Declares a grid owner exposing its layout host, row and column collections, current dragging
 * splitter and selected objects, with mouse down, up and move handlers and layout calls.
 */
using System.Windows.Forms;
using C1.Win.C1Sizer;
using Splitter = C1.Win.C1Sizer.Splitter;

internal interface IGridHost
{
	ILayoutHost Host
	{
		get;
	}

	RowCollection Rows
	{
		get;
	}

	ColumnCollection Columns
	{
		get;
	}

	void Clear();

	void AutoGenerate();

	Splitter DraggingSplitter
	{
		get;
	}

	object[] SelectedObjects
	{
		get;
		set;
	}

	void HandleMouseDown(MouseEventArgs e);

	void HandleMouseUp(MouseEventArgs e);

	void HandleMouseMove(MouseEventArgs e);

	void UpdateLayout();

	void Initialize();
}
