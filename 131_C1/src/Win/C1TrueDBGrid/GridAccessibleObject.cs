/*
 * Exposes the grid to accessibility clients as a tree of objects built on each query: the grid
 * lists an optional group-by bar plus one pane per split, each split pane lists its header, footer
 * and data rows, and each row lists an optional record-selector cell plus one cell per column.
 * Each object holds only its parent and its indexes (view, row, column) and reads bounds, state
 * and names live from the grid, so nothing is cached between calls. Negative indexes mark special
 * places: row -1 is the column header row, row -2 the footer row, and column -1 the record
 * selector. Hit tests turn screen points into client points and descend one level at a time, and
 * selection calls go back into the grid's views and selection handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Root accessible object for the grid control; its children are the group bar, when shown,
	/// followed by the splits in m_splits order.
	/// </summary>
	internal class GridAccessibleObject :
        Control.ControlAccessibleObject
	{
		public GridAccessibleObject(C1TrueDBGrid grid)
			: base(grid)
		{
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				// The constructor only accepts a grid, so this cast yields that grid.
				return Owner as C1TrueDBGrid;
			}
		}

		internal bool HasGroupBar
		{
			get
			{
				// The group bar exists only in GroupBy view with its area visible; GetChildCount
				// and GetChild both test this, so the count and the index shift stay in step.
				if (Grid.DataView != DataViewEnum.GroupBy) return false;
				if (!Grid.GroupByAreaVisible) return false;
				return true;
			}
		}

		public override int GetChildCount()
		{
			// For example, two splits with a visible group bar give three children.
			return Grid.m_splits.Count +
				(HasGroupBar ? 1 : 0);
		}

		public override AccessibleObject GetChild(int index)
		{
			if (index < 0) return null;
			// The group bar takes index 0 and split indexes move up by one, so index 2 maps to
			// split 1.
			if (HasGroupBar)
			{
				if (index == 0)
					return new GroupBarAccessibleObject(this);
				index--;
			}
			BaseGrid.View view = Grid.m_splits[index];
			return new ViewAccessibleObject(this, view);
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point pt = new Point(x, y);
			// Accessibility coordinates arrive in screen space and GroupRect and the view lookup
			// use client space; the untouched screen x and y go on to the child, which converts
			// them again.
			pt = Grid.PointToClient(pt);
			if (HasGroupBar)
			{
				if (Grid.GroupRect.Contains(pt))
					return new GroupBarAccessibleObject(this);
			}
			BaseGrid.View view = Grid.m_views._viewContaining(pt);
			if (view != null)
				return new ViewAccessibleObject(this, view).HitTest(x, y);
			// A point over neither the group bar nor any view falls back to the control's own hit
			// test.
			return base.HitTest(x, y);
		}

		public override AccessibleObject GetFocused()
		{
			// The current split counts as focused only while the grid itself holds keyboard focus;
			// otherwise no child is reported.
			if (Grid.Focused)
			{
				BaseGrid.View view = Grid.m_views.CurrentView;
				if (view != null)
					return new ViewAccessibleObject(this, view);
			}
			return null;
		}

		public override AccessibleObject GetSelected()
		{
			return GetFocused();
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			// Only FirstChild and LastChild are answered, both from the split list; every other
			// direction, or an empty split list, gives null.
			if (Grid.m_splits.Count > 0)
			{
				switch (navDir)
				{
					case AccessibleNavigation.FirstChild:
						return new ViewAccessibleObject(this, Grid.m_splits[0]);
					case AccessibleNavigation.LastChild:
						return new ViewAccessibleObject(this, Grid.m_splits[Grid.m_splits.Count - 1]);
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Accessible child for the group-by area; it has no children of its own and its bounds come
	/// from the grid's GroupRect.
	/// </summary>
	internal class GroupBarAccessibleObject : AccessibleObject
	{
		internal GridAccessibleObject _parent;

		internal GroupBarAccessibleObject(GridAccessibleObject parent)
		{
			_parent = parent;
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				return _parent.Grid;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return _parent	;
			}
		}

		public override System.Windows.Forms.AccessibleRole Role
		{
			get
			{
				return AccessibleRole.Pane;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				return AccessibleStates.Default;
			}
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				Rectangle r = Grid.GroupRect;
				// GroupRect is in client coordinates, while accessibility bounds must be in screen
				// coordinates.
				return Grid.RectangleToScreen(r);
			}
		}

		public override string Name
		{
			get
			{
				return "Group Bar of " + Grid.Name;
			}
		}
	}

	/// <summary>
	/// Accessible object for one split view; its children are header and footer rows, when shown,
	/// followed by one row object per entry in the view's row list.
	/// </summary>
	internal class ViewAccessibleObject : AccessibleObject
	{
		internal GridAccessibleObject _parent;
		internal BaseGrid.View _view;

		internal ViewAccessibleObject(GridAccessibleObject parent, BaseGrid.View view)
		{ 
			_parent = parent;
			_view = view;
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				// The grid is read from the view's owner, not through the parent object.
				return _view.m_owner as C1TrueDBGrid;
			}
		}

		internal BaseGrid.View View
		{
			get
			{
				return _view;
			}
		}

		/// <summary>The split's filter bar (the row band below its column headers), in screen coordinates.</summary>
		internal System.Drawing.Rectangle GetFilterBarBounds()
		{
			// The band starts at the header's bottom edge and is one row tall; with a header
			// bottom of 40 and a row height of 20 it covers client y 40 to 60, spanning the data
			// area's width.
			System.Drawing.Rectangle r = new System.Drawing.Rectangle(_view.m_dataRect.X, _view.m_headerRect.Bottom, _view.m_dataRect.Width, _view.RowHeight);
			return _view.m_owner.RectangleToScreen(r);
		}

		public override AccessibleObject Parent
		{
			get
			{
				return _parent;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.Pane;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates states = AccessibleStates.Default;
				// Focusable and Selectable depend on the view allowing focus, and Selected marks
				// the grid's current view.
				if (_view.m_allowFocus)
					states |= AccessibleStates.Focusable | AccessibleStates.Selectable;
				if (_view == Grid.m_views.CurrentView)
					states |= AccessibleStates.Selected;
				return states;
			}
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				Rectangle r = _view.ClientRect;
				return Grid.RectangleToScreen(r);
			}
		}

		public override string Name
		{
			get
			{
				// Name falls back from the internal name to the user name and then to the view's
				// position, found by scanning the split grid; the view at row 1, column 0 is named
				// "Split[1,0]", and a view found nowhere gets an empty name.
				if (!string.IsNullOrEmpty(_view.m_internalName))
					return _view.m_internalName;
				if (!string.IsNullOrEmpty(_view.m_name))
					return _view.m_name;
				for (int c = 0; c < Grid.m_splits.m_colCount; c++)
				{
					for (int r = 0; r < Grid.m_splits.m_rowCount; r++)
					{
						if (_view == Grid.m_splits[r, c])
							return string.Format("Split[{0},{1}]", r, c);
					}
				}
				return string.Empty;
			}
		}

		public override string Value
		{
			get
			{
				return Name;
			}
		}

		BaseGrid.View GetNextView()
		{
			// tabNextSplit honours m_tabAcrossSplits, so the flag is forced on for the call and
			// then restored, letting navigation move between splits whatever the user setting is.
			bool _taSplits = Grid.m_tabAcrossSplits;
			Grid.m_tabAcrossSplits = true;
			BaseGrid.View next = Grid.m_views.tabNextSplit(_view);
			Grid.m_tabAcrossSplits = _taSplits;
			// A result equal to this view means no other split was reached, which is reported as
			// null.
			if (next == null || next == _view)
				return null;
			return next;
		}

		BaseGrid.View GetPrevView()
		{
			bool _taSplits = Grid.m_tabAcrossSplits;
			Grid.m_tabAcrossSplits = true;
			BaseGrid.View prev = Grid.m_views.tabPrevSplit(_view);
			Grid.m_tabAcrossSplits = _taSplits;
			if (prev == null || prev == _view)
				return null;
			return prev;
		}

		BaseGrid.View GetUpView()
		{
			// Finds this view's place in the split grid and returns the split directly above in
			// the same column, but only when that split allows focus; a non-focusable split is not
			// skipped over.
			for (int r = 0; r < Grid.m_splits.m_rowCount; r++)
			{
				for (int c = 0; c < Grid.m_splits.m_colCount; c++)
				{
					if (_view == Grid.m_splits[r, c])
					{ 
						if(r == 0)
							return null;
						if(Grid.m_splits[r-1, c].m_allowFocus)
							return Grid.m_splits[r-1, c];
						return null;
					}
				}
			}
			return null;
		}

		BaseGrid.View GetDownView()
		{
			// Same as GetUpView but one split row lower; the bottom row of splits gives null.
			for (int r = 0; r < Grid.m_splits.m_rowCount; r++)
			{
				for (int c = 0; c < Grid.m_splits.m_colCount; c++)
				{
					if (_view == Grid.m_splits[r, c])
					{
						if (r == Grid.m_splits.m_rowCount - 1)
							return null;
						if (Grid.m_splits[r + 1, c].m_allowFocus)
							return Grid.m_splits[r + 1, c];
						return null;
					}
				}
			}
			return null;
		}

		internal RowAccessibleObject GetRow(int row)
		{
			// Header and footer rows are only returned when the view shows them, and data rows
			// must lie inside m_rows; anything else gives null.
			if (row == -1 && View.m_colHeaders)
				return new RowAccessibleObject(this, -1);
			else if (row == -2 && View.m_colFooters)
				return new RowAccessibleObject(this, -2);
			else if (row >= 0 && row < View.m_rows.Count)
				return new RowAccessibleObject(this, row);
			else
				return null;
		}

		internal CellAccessibleObject GetCell(int row, int col)
		{
			RowAccessibleObject ro = GetRow(row);
			if (ro != null)
				return ro.GetCell(col);
			return null;
		}

		bool hasColHeaders
		{
			get
			{
				// Form view exposes no header or footer rows, and neither kind is exposed when the
				// view has no visible columns.
				if (Grid.DataView == DataViewEnum.Form)
					return false;
				return View.m_colHeaders && View.VisibleCols > 0;
			}
		}

		bool hasColFooters
		{
			get
			{
				if (Grid.DataView == DataViewEnum.Form)
					return false;
				return View.m_colFooters && View.VisibleCols > 0;
			}
		}

		public override int GetChildCount()
		{
			// Children run header, footer, then data rows; with both shown and 10 data rows the
			// count is 12 and child 2 is data row 0.
			return (hasColHeaders ? 1 : 0) +
				(hasColFooters ? 1 : 0) +
				View.m_rows.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
			// Index 0 is the header or, without headers, the footer; index 1 is the footer only
			// when both exist. The indexes left over are reduced by the number of special rows, so
			// with both shown index 3 becomes data row 1.
			if (index == 0)
			{
				if (hasColHeaders)
					return new RowAccessibleObject(this, -1);
				else if (hasColFooters)
					return new RowAccessibleObject(this, -2);
			}
			else if (index == 1)
			{
				if (hasColHeaders && hasColFooters)
					return new RowAccessibleObject(this, -2);
			}
			if (hasColHeaders)
				index--;
			if (hasColFooters)
				index--;
			if (index >= 0 && index < View.m_rows.Count)
				return new RowAccessibleObject(this, index);
			else
				return null;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point pt = new Point(x, y);
			pt = Grid.PointToClient(pt);
			AccessibleObject obj = null;
			// c counts the special rows placed before the data rows, turning a data row index into
			// a child index; with headers and footers, data row 4 is child 6.
			int c = 0;
			if (hasColHeaders)
			{
				if (_view.m_headerRect.Contains(pt))
					obj = GetChild(c);
				c++;
			}
			if (hasColFooters)
			{
				if (obj == null && _view.m_footerRect.Contains(pt))
					obj = GetChild(c);
				c++;
			}
			if (obj == null)
			{
				int rowIdx = -1;
				if (_view.RowAt(pt, out rowIdx))
				{
					if (rowIdx >= 0)
						obj = GetChild(rowIdx + c);
				}
			}
			// The row object resolves the cell under the same screen point; if it finds none, the
			// split pane itself is returned.
			if (obj != null)
				obj = obj.HitTest(x, y);
			if (obj != null)
				return obj;
			return this;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			// Up and Down move between stacked splits in the same column, Left, Right, Next and
			// Previous follow tab order across splits, and FirstChild and LastChild go into the
			// rows.
			BaseGrid.View next;
			switch (navDir)
			{
				case AccessibleNavigation.Down:
					next = GetDownView();
					if (next != null)
						return new ViewAccessibleObject(_parent, next);
					break;

				case AccessibleNavigation.Up:
					next = GetUpView();
					if (next != null)
						return new ViewAccessibleObject(_parent, next);
					break;

				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					next = GetNextView();
					if (next != null)
						return new ViewAccessibleObject(_parent, next);
					break;

				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					next = GetPrevView();
					if (next != null)
						return new ViewAccessibleObject(_parent, next);
					break;

				case AccessibleNavigation.FirstChild:
					// GetChild(0) yields null when the view has no children.
					return GetChild(0);

				case AccessibleNavigation.LastChild:
					if (GetChildCount() > 0)
						return GetChild(GetChildCount() - 1);
					break;
			}
			return null;
		}

		public override void Select(AccessibleSelection flags)
		{
			// Flags are applied in order, so the last matching step wins: AddSelection together
			// with RemoveSelection leaves no current view, while adding TakeSelection makes this
			// view current again.
			if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
				Grid.m_views.SetCurrentView(_view);
			if ((flags & AccessibleSelection.RemoveSelection) != 0)
				Grid.m_views.SetCurrentView(null);
			if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
				Grid.m_views.SetCurrentView(_view);
		}
	}

	/// <summary>
	/// Accessible object for one row of a split view; _row is -1 for the header row, -2 for the
	/// footer row, or an index into the view's m_rows.
	/// </summary>
	internal class RowAccessibleObject : AccessibleObject
	{
		internal ViewAccessibleObject _parent;
		internal int _row;

		internal RowAccessibleObject(ViewAccessibleObject parent, int row)
		{
			_parent = parent;
			_row = row;
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				return _parent.Grid;
			}
		}

		internal BaseGrid.View View
		{
			get
			{
				return _parent._view;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return _parent;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.Row;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates states = AccessibleStates.Default;
				// Every row reports Focusable and Selectable; only data rows can add Selected or
				// Invisible from their ViewRow.
				states |= AccessibleStates.Focusable | AccessibleStates.Selectable;
				if (_row >= 0)
				{
					BaseGrid.ViewRow vr = View.m_rows[_row];
					if (vr.Selected)
						states |= AccessibleStates.Selected;
					if (!vr.Visible)
						states |= AccessibleStates.Invisible;
				}
				return states;
			}
		}

		internal CellAccessibleObject GetCell(int col)
		{
			// Any negative column maps to the record selector cell, and only while the selector is
			// visible.
			if (col < 0 && View.m_recordSelectorVisible)
				return new CellAccessibleObject(this, _row, -1);
			else if (col >= 0 && col < View.m_columns.Count)
				return new CellAccessibleObject(this, _row, col);
			else
				return null;
		}

		public override int GetChildCount()
		{
			return (View.m_recordSelectorVisible ? 1 : 0) +
				View.m_columns.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
			// With the record selector visible, index 0 is the selector and index 3 is column 2.
			if (index == 0 && View.m_recordSelectorVisible)
				return new CellAccessibleObject(this, _row, -1);
			if (View.m_recordSelectorVisible)
				index--;
			if (index >= 0 && index < View.m_columns.Count)
				return new CellAccessibleObject(this, _row, index);
			else
				return null;
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				Rectangle r = Rectangle.Empty;
				// Inverted and form views lay each record out as a vertical strip, so header and
				// footer rectangles grow upward by one row height to take in the selector, and
				// data rows take their left edge and width from the view.
				if (Grid.DataView == DataViewEnum.Inverted || Grid.DataView == DataViewEnum.Form)
				{
					if (_row == -1)
					{
						r = View.m_headerRect;
						if (View.m_recordSelectorVisible)
						{
							r.Height += View.RowHeight;
							r.Offset(0, -View.RowHeight);
						}
					}
					else if (_row == -2)
					{
						r = View.m_footerRect;
						if (View.m_recordSelectorVisible)
						{
							r.Height += View.RowHeight;
							r.Offset(0, -View.RowHeight);
						}
					}
					else if (_row >= 0 && _row < View.m_rows.Count)
					{
						InvertedView iview = View as InvertedView;
						FormView fview = View as FormView;
						// When the view is neither of the two typed views, Rectangle.Empty is
						// returned without a screen conversion.
						if (iview == null && fview == null)
							return r;
						if (View.m_rows[_row].Visible)
						{
							r = View.m_dataRect;
							r.X = View.GetRowLeft(_row);
							r.Width = iview != null ? iview.getRowWidth(_row) : fview.getRowWidth(_row);
							r.Y = View.m_clientRect.Top;
							r.Height = View.m_dataRect.Bottom - r.Y;
						}
					}
					// A hidden data row leaves r empty, giving a zero-size rectangle at the grid's
					// client origin on screen.
					return Grid.RectangleToScreen(r);
				}
				else
				{
					if (_row == -1)
					{
						// In the normal layout the selector sits left of the header, so a header
						// at x 30 with a 30-pixel selector becomes x 0 and 30 pixels wider.
						r = View.m_headerRect;
						if (View.m_recordSelectorVisible)
						{
							r.Width += View.m_recordSelectorWidth;
							r.Offset(-View.m_recordSelectorWidth, 0);
						}
					}
					else if (_row == -2)
					{
						r = View.m_footerRect;
						if (View.m_recordSelectorVisible)
						{
							r.Width += View.m_recordSelectorWidth;
							r.Offset(-View.m_recordSelectorWidth, 0);
						}
					}
					else if (_row >= 0 && _row < View.m_rows.Count && View.m_rows[_row].Visible)
					{
						// A visible data row spans from the client left edge, which takes in the
						// record selector, to the right edge of the data area.
						r = View.m_dataRect;
						r.Y = View.GetRowTop(_row);
						r.Height = View.GetRowHeight(_row);
						r.X = View.m_clientRect.Left;
						r.Width = View.m_dataRect.Right - r.X;
					}
					return Grid.RectangleToScreen(r);
				}
			}
		}

		public override string Name
		{
			get
			{
				if (_row == -1)
					return "Column Header Row";
				if (_row == -2)
					return "Column Footer Row";
				// Data rows are named by index, such as "Row3".
				return string.Format("Row{0}", _row);
			}
		}

		public override string Value
		{
			get
			{
				return Name;
			}
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Point pt = new Point(x, y);
			pt = Grid.PointToClient(pt);
			// Column indexes are shifted by one when the selector is visible, since the selector
			// is child 0. In header and footer rows a client x between 0 and the selector width
			// hits the selector.
			if (_row == -1)
			{
				int ci = View.PointInColHeader(pt);
				if (ci >= 0)
					return GetChild(ci + (View.m_recordSelectorVisible ? 1 : 0));
				if (View.m_recordSelectorVisible && pt.X >= 0 && pt.X < View.m_recordSelectorWidth)
					return GetChild(0);
			}
			else if (_row == -2)
			{
				int ci = View.PointInColFooter(pt);
				if (ci >= 0)
					return GetChild(ci + (View.m_recordSelectorVisible ? 1 : 0));
				if (View.m_recordSelectorVisible && pt.X >= 0 && pt.X < View.m_recordSelectorWidth)
					return GetChild(0);
			}
			else if (_row >= 0 && _row < View.m_rows.Count)
			{
				int ci = -1, ri = -1;
				// Only the column from ClickedCell is used; the row it reports is ignored because
				// this object already fixes the row.
				if (View.ClickedCell(pt, out ri, out ci))
					return GetChild(ci + (View.m_recordSelectorVisible ? 1 : 0));
				if (View.GetRecordSelectorRect(_row).Contains(pt))
					return GetChild(0);
			}
			// A null result lets the split pane answer with itself.
			return null;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			int count = GetChildCount();
			if (count <= 0)
				return null;
			// In form and inverted views records run horizontally, so screen directions are turned
			// into logical ones; Down and Up become Right and Left, which the switch below does
			// not handle.
			if (Grid.DataView == DataViewEnum.Form || Grid.DataView == DataViewEnum.Inverted)
			{
				switch (navDir)
				{
					case AccessibleNavigation.Down:
						navDir = AccessibleNavigation.Right;
						break;

					case AccessibleNavigation.Up:
						navDir = AccessibleNavigation.Left;
						break;

					case AccessibleNavigation.Left:
					case AccessibleNavigation.Previous:
						navDir = AccessibleNavigation.Up;
						break;

					case AccessibleNavigation.Right:
					case AccessibleNavigation.Next:
						navDir = AccessibleNavigation.Down;
						break;
				}
			}
			int row = _row;
			switch (navDir)
			{
				case AccessibleNavigation.FirstChild:
					return GetChild(0);

				case AccessibleNavigation.LastChild:
					return GetChild(count - 1);

				// Moving down from the header starts at row 0; when NextVisibleRow reports -1 no
				// visible row is left, so the footer row is returned, or null when footers are
				// off.
				case AccessibleNavigation.Down:
				case AccessibleNavigation.Next:
					if (row == -2)
						return null;
					row++;
					row = View.NextVisibleRow(row);
					if (row == -1)
						return _parent.GetRow(-2);
					return _parent.GetRow(row);

				case AccessibleNavigation.Up:
				case AccessibleNavigation.Previous:
					if (row == -1)
						return null;
					// Moving up from the footer lands on the last visible data row, and moving up
					// from data row 0 gives row -1, the header row when headers are shown.
					if (row == -2)
						row = View.PrevVisibleRow(View.MaxRows - 1);
					else
						row--;
					return _parent.GetRow(row);
			}
			// Directions not handled above, including Left and Right, return this row itself.
			return this;
		}

		public override void Select(AccessibleSelection flags)
		{
			// Header and footer rows cannot be selected. For data rows, RemoveSelection,
			// AddSelection and TakeSelection are applied in that order, and TakeSelection first
			// clears every other selection.
			if (_row == -1 || _row == -2)
				return;
			if ((flags & AccessibleSelection.RemoveSelection) != 0)
				View.m_rowSelectionHandler.deSelectRow(_row);
			if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
				View.m_rowSelectionHandler.selectRow(_row);
			if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
			{
				View.DeselectAll();
				View.m_rowSelectionHandler.selectRow(_row);
			}
			if ((flags & AccessibleSelection.TakeFocus) != 0)
			{
				// TakeFocus also makes this view current and moves to this row, keeping the
				// current column; if the view cannot become current, the row is left selected but
				// not current.
				if (!Grid.m_views.SetCurrentView(View))
					return;
				View.SetCurrentRowAndCol(_row, View.m_currentColumn);
			}

		}
	}

	/// <summary>
	/// Accessible object for one cell; _row uses the row object's codes (-1 header, -2 footer) and
	/// _col is -1 for the record selector.
	/// </summary>
	internal class CellAccessibleObject : AccessibleObject
	{
		internal RowAccessibleObject _parent;
		internal int _row;
		internal int _col;

		internal CellAccessibleObject(RowAccessibleObject parent, int row, int col)
		{
			_parent = parent;
			_row = row;
			_col = col;
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				return _parent.Grid;
			}
		}

		internal BaseGrid.View View
		{
			get
			{
				return _parent.View;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return _parent;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				// Any negative row reports ColumnHeader, which includes the header corner and
				// footer cells.
				if (_row < 0)
					return AccessibleRole.ColumnHeader;
				if (_col < 0)
					return AccessibleRole.RowHeader;
				return AccessibleRole.Cell;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				// Selector cells are Selectable except the header corner; header cells are
				// Selectable, footer cells Default, and data cells in hidden columns are
				// Invisible.
				if (_col < 0)
				{
					if (_row == -1)
						return AccessibleStates.Default;
					return AccessibleStates.Selectable;
				}
				if (_row == -1)
					return AccessibleStates.Selectable;
				if (_row == -2)
					return AccessibleStates.Default;
				AccessibleStates states = AccessibleStates.Default;
				if (!View.m_columns[_col].Visible)
					return states | AccessibleStates.Invisible;
				states |= AccessibleStates.Focusable | AccessibleStates.Selectable;
				// A data cell is Selected only when its view has focus, is the grid's current
				// view, and holds this cell's row and column as current.
				if (View.HasFocus &&
					Grid.m_views.CurrentView == View &&
					_row == View.m_currentRow &&
					_col == View.m_currentColumn)
				{
					states |= AccessibleStates.Selected;
				}
				return states;
			}
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				Rectangle r = Rectangle.Empty;
				// Each kind of cell takes its rectangle from its own view helper, and all are
				// converted to screen space.
				if (_col < 0)
				{
					r = View.GetRecordSelectorRect(_row);
				}
				else if (_row == -1)
				{
					r = View.GetColumnHeadingRect(_col);
				}
				else if (_row == -2)
				{
					r = View.GetColumnFooterRect(_col);
				}
				else
				{
					r = View.CellRect(_row, _col);
				}
				return Grid.RectangleToScreen(r);
			}
		}

		public override string Name
		{
			get
			{
				if (_col < 0)
				{
					if (_row == -1)
						return "Top Left Header Cell";
					if (_row == -2)
						return "Footer Row";
					return string.Format("Row{0}", _row);
				}
				else
				{
					C1DisplayColumn col = View.m_columns[_col];
					if (_row == -1)
						return col.Name + "[Column Header]";
					if (_row == -2)
						return col.Name + "[Column Footer]";
					// For example, a data cell in column "Price" at row 2 is named "Price Row2".
					return col.Name + string.Format(" Row{0}", _row);
				}
			}
		}

		public override string Value
		{
			get
			{
				if (_col < 0)
				{
					if (_row == -1)
						return "Top Left Header Cell";
					if (_row == -2)
						return "Footer Row";
					return string.Format("Row{0}", _row);
				}
				else
				{
					C1DisplayColumn col = View.m_columns[_col];
					if (_row == -1)
						return col.Name + "[Column Header]";
					if (_row == -2)
						return col.Name + "[Column Footer]";
					// Data cells expose their cell data as text through ToString on the value from
					// GetData.
					return View.GetData(_row, col, -1).ToString();
				}
			}
		}

		public override string DefaultAction
		{
			get
			{
				// The texts returned here match the branches DoDefaultAction takes, and null marks
				// cells without an action.
				if (_col < 0)
				{
					if (_row == -1)
						return null;
					if (!View.m_allowRowSelect)
						return null;
					return "Press to select row";
				}
				else
				{
					if (_row == -1)
					{
						if (!Grid.canSort())
							return null;
						return "Press to sort column";
					}
					if (_row == -2)
						return null;
					return "Edit";
				}
			}
		}

		public override void DoDefaultAction()
		{
			if (_col < 0)
			{
				if (_row == -1)
					return;
				if (!View.m_allowRowSelect)
					return;
				// Clicking a row's selector selects the whole row through the row object, which
				// clears other selections first.
				_parent.Select(AccessibleSelection.TakeSelection);
			}
			else
			{
				if (_row == -1)
				{
					if (!Grid.canSort())
						return;
					// Sorting is skipped for columns whose DataField is empty.
					if (View.m_columns[_col].DataColumn.DataField.Length > 0)
						View.SortOn(_col);
					return;
				}
				if (_row == -2)
					return;
				// Editing a data cell clears the selection, makes the cell current and then starts
				// the editor.
				View.DeselectAll();
				View.SetCurrentRowAndCol(_row, _col);
				View.BeginEdit('\0', false, true);
			}
		}

		/// <summary>
		/// Remaps directions for inverted and form views, where rows and columns swap axes (joined from 451's
		/// copy of this class, whose header, filter and footer cells call it).
		/// </summary>
		protected AccessibleNavigation GetNavigation(AccessibleNavigation navDir)
		{
			// Unlike Navigate, this leaves Left and Right in form view remapped rather than
			// rejected.
			if (Grid.DataView == DataViewEnum.Form || Grid.DataView == DataViewEnum.Inverted)
			{
				switch (navDir)
				{
					case AccessibleNavigation.Down:
					case AccessibleNavigation.Next:
						navDir = AccessibleNavigation.Right;
						break;
					case AccessibleNavigation.Up:
					case AccessibleNavigation.Previous:
						navDir = AccessibleNavigation.Left;
						break;
					case AccessibleNavigation.Left:
						navDir = AccessibleNavigation.Up;
						break;
					case AccessibleNavigation.Right:
						navDir = AccessibleNavigation.Down;
						break;
				}
			}
			return navDir;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			// The same axis swap as the row's Navigate applies, except that form view gives no
			// cell for Left or Right.
			if (Grid.DataView == DataViewEnum.Form || Grid.DataView == DataViewEnum.Inverted)
			{
				switch (navDir)
				{
					case AccessibleNavigation.Down:
					case AccessibleNavigation.Next:
						navDir = AccessibleNavigation.Right;
						break;

					case AccessibleNavigation.Up:
					case AccessibleNavigation.Previous:
						navDir = AccessibleNavigation.Left;
						break;

					case AccessibleNavigation.Left:
						if (Grid.DataView == DataViewEnum.Form)
							return null;
						navDir = AccessibleNavigation.Up;
						break;

					case AccessibleNavigation.Right:
						if (Grid.DataView == DataViewEnum.Form)
							return null;
						navDir = AccessibleNavigation.Down;
						break;
				}
			}
			int row = _row;
			int col = _col;
			switch (navDir)
			{
				case AccessibleNavigation.Down:
					if (row == -2)
						return null;
					row++;
					row = View.NextVisibleRow(row);
					// Below the last visible row the footer cell in the same column is returned,
					// or null when footers are off.
					if (row == -1)
						return _parent._parent.GetCell(-2, col);
					return _parent._parent.GetCell(row, col);

				case AccessibleNavigation.Up:
					if (row == -1)
						return null;
					// Up from the footer goes to the last visible data row; up from data row 0
					// reaches the header cell.
					if (row == -2)
						row = View.PrevVisibleRow(View.MaxRows - 1);
					else
						row--;
					return _parent._parent.GetCell(row, col);

				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					if (col == -1)
						return null;
					col--;
					col = View.PrevColumn(col);
					return _parent._parent.GetCell(row, col);

				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					// The search starts after this column, so from the selector (column -1) it
					// starts at column 0; when nextColumn reports -1, the same row's selector cell
					// is returned, or null if it is hidden.
					col++;
					col = View.nextColumn(col);
					if (col == -1)
						return _parent._parent.GetCell(row, -1);
					return _parent._parent.GetCell(row, col);
			}
			return null;
		}


		public override void Select(AccessibleSelection flags)
		{
			// Footer and header cells ignore selection, while the selector cell hands the flags to
			// its row. Extending a selection is wrapped in SaveSelectionState and
			// MaybeRestoreSelectionState, driven by the handler's result.
			if (_row == -2)
				return;
			if (_col < 0)
			{
				_parent.Select(flags);
				return;
			}
			if (_row == -1)
				return;

			if ((flags & AccessibleSelection.RemoveSelection) != 0)
				View.DeselectAll();
			if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
			{
				View.SaveSelectionState(false);
				bool clearselection = Grid.m_rangeSelectionHandler.extendSelection(View, _row, _col);
				View.MaybeRestoreSelectionState(clearselection, false, true);
			}
			if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
			{
				View.DeselectAll();
				View.SetCurrentRowAndCol(_row, _col);
			}
			if ((flags & AccessibleSelection.TakeFocus) != 0)
			{
				// TakeFocus also makes this cell's view the grid's current view.
				Grid.m_views.SetCurrentView(View);
				return;
			}
		}
	}

}
