// The grid's Split and its views (MultipleLinesView, MultipleLinesFixedView, InvertedView, HierarchicalView,
// GroupByView), which stand in no part: written from their callers (the control, Frame, View, the split
// collection, 131's FormView and 292's DropdownView).
using System;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// A split: one scrolling part of the grid, holding its display columns, its scroll position, its row layout
	/// and its styles (the state is View's).
	/// </summary>
	public partial class Split : View
	{
		internal Split()
		{
		}

		internal Split(Frame frame) : base(frame)
		{
		}

		internal Split(View other) : base(other)
		{
		}
	}

	/// <summary>A split that lays each record out over several lines.</summary>
	internal class MultipleLinesView : Split
	{
		internal MultipleLinesView() { }
		internal MultipleLinesView(Frame frame) : base(frame) { }
		internal MultipleLinesView(View other) : base(other) { }
	}

	/// <summary>A multiple-lines split whose line count is fixed by the grid's LinesPerRow.</summary>
	internal partial class MultipleLinesFixedView : MultipleLinesView
	{
		internal MultipleLinesFixedView() { }
		internal MultipleLinesFixedView(Frame frame) : base(frame) { }
		internal MultipleLinesFixedView(View other) : base(other) { }
	}

	/// <summary>A split that shows records as columns and columns as rows.</summary>
	internal class InvertedView : Split
	{
		/// <summary>The width of the column captions (0: the widest caption).</summary>
		internal int m_colHeaderWidth;
		/// <summary>The width of a record's values (0: what the captions leave).</summary>
		internal int m_rowWidth;

		internal InvertedView() { }
		internal InvertedView(Frame frame) : base(frame) { }
		internal InvertedView(View other) : base(other) { }
	}

	/// <summary>A split that shows a hierarchical (master-detail) data source.</summary>
	internal partial class HierarchicalView : Split
	{
		internal HierarchicalView() { }
		internal HierarchicalView(Frame frame) : base(frame) { }
		internal HierarchicalView(View other) : base(other) { CopyBands(other); }
	}

	/// <summary>A split that groups its rows by the grid's grouped columns.</summary>
	internal partial class GroupByView : Split
	{
		internal GroupByView() { }
		internal GroupByView(Frame frame) : base(frame) { }
		internal GroupByView(View other) : base(other) { }
	}
}
