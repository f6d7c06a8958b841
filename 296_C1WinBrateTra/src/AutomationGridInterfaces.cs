/*
 * Exposes a BrateTraBase grid to UI Automation as a table whose children are rows and whose
 * grandchildren are cells. These elements are built on demand from the grid's current Rows and
 * Cols and are not cached. GridUiaElement is the fragment root: it answers table, grid and
 * selection queries, hit-tests points by asking each row, and turns the grid's current Row, Col
 * and Selection into cell providers. GetRow creates a new RowUiaElement on every call, and each
 * row creates new cell providers through GetCell, so an element is identified by its indexes, not
 * by its object reference. The root keeps the last focus position and the last selected cells, and
 * OnFocusChanged and OnSelectionChanged compare the new state against them to raise only the UIA
 * events that describe the change.
 */
using System;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Accessibility;

namespace C1.Win.BrateTra
{
	#region GridUiaElement

	class GridUiaElement : IRawElementProviderFragmentRoot, ITableProvider, IGridProvider, ISelectionProvider
	{
		BrateTraBase _parent;
		/// <summary>
		/// Last focused cell, with the row index in X and the column index in Y; OnFocusChanged
		/// compares against it.
		/// </summary>
		System.Windows.Point _oldFocus;
		/// <summary>
		/// Cells selected at the previous OnSelectionChanged call, used to work out which cells
		/// were added to or removed from the selection.
		/// </summary>
		List<CellUiaElement> _oldSelection = new List<CellUiaElement>();

		public GridUiaElement(BrateTraBase flex)
		{
			_parent = flex;
			// The baseline is taken at construction, so the first change raises events only for
			// what differs from the grid's state when the provider was created.
			_oldSelection = GetSelectedCells();
			_oldFocus = new System.Windows.Point(flex.Row, flex.Col);
		}

		#region IRawElementProviderSimple
		object IRawElementProviderSimple.GetPatternProvider(int patternId)
		{
			// This one object serves the grid, table and selection patterns; any other pattern id
			// gets null, which tells UIA the pattern is not supported.
			if (patternId == GridPatternIdentifiers.Pattern.Id
				|| patternId == TablePatternIdentifiers.Pattern.Id
				|| patternId == SelectionPatternIdentifiers.Pattern.Id)
			{
				return this;
			}
			return null;
		}
		object IRawElementProviderSimple.GetPropertyValue(int propertyId)
		{
			// A property id not matched below falls through to null, meaning this provider does
			// not supply that property.
			if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
			{
				return Name;
			}
			else if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
			{
				var flex = Grid;
				if (flex == null)
				{
					return string.Empty;
				}
				return flex.GetType().ToString();
			}
			else if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			{
				return ControlType.Table.Id;
			}
			else if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
			{
				return true;
			}
			else if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
			{
				var flex = Grid;
				if (flex == null)
				{
					return false;
				}
				return flex.Enabled;
			}
			else if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
			{
				// The table element itself never reports keyboard focus; GetFocus points UIA at
				// the focused cell instead.
				return false;
			}
			else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
			{
				var flex = Grid;
				if (flex == null)
				{
					return false;
				}
				return flex.CanFocus;
			}
			else if (propertyId == AutomationElementIdentifiers.IsGridPatternAvailableProperty.Id
				|| propertyId == AutomationElementIdentifiers.IsTablePatternAvailableProperty.Id
				|| propertyId == AutomationElementIdentifiers.IsSelectionPatternAvailableProperty.Id)
			{
				return true;
			}

			else if (propertyId == SelectionPatternIdentifiers.IsSelectionRequiredProperty.Id)
			{
				return IsSelectionRequired;
			}
			else if (propertyId == SelectionPatternIdentifiers.CanSelectMultipleProperty.Id)
			{
				return CanSelectMultiple;
			}
			return null;
		}
		ProviderOptions IRawElementProviderSimple.ProviderOptions
		{
			get
			{
				return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
			}
		}
		IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
		{
			get
			{
				var flex = Grid;
				if (flex == null)
				{
					return null;
				}
				// Only the root links itself to the control's window handle; row and tree button
				// providers return null here because they sit inside this fragment.
				return AutomationInteropProvider.HostProviderFromHandle(flex.Handle);
			}
		}
		#endregion

		#region IRawElementProviderFragment
		IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
		{
			// As the fragment root it has no parent or siblings in this tree, so only first and
			// last child lead anywhere, down to the rows.
			switch (direction)
			{
				case NavigateDirection.FirstChild:
					return GetFirstRow();
				case NavigateDirection.LastChild:
					return GetLastRow();
				default:
					return null;
			}
		}
		int[] IRawElementProviderFragment.GetRuntimeId()
		{
			return null;
		}
		IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
		{
			// Gives one new row provider per grid row, fixed rows included; a grid with no rows
			// gives an empty array.
			var rows = Grid?.Rows;
			if (rows == null)
			{
				return null;
			}
			var c = rows.Count;
			var children = new IRawElementProviderSimple[c];
			for (int i = 0; i < c; i++)
			{
				children[i] = GetRow(i);
			}
			return children;
		}
		void IRawElementProviderFragment.SetFocus()
		{
			var flex = Grid;
			if (flex == null)
			{
				return;
			}
			flex.Focus();
		}
		System.Windows.Rect IRawElementProviderFragment.BoundingRectangle
		{
			get
			{
				var flex = _parent;
				if (flex == null)
				{
					return System.Windows.Rect.Empty;
				}
				var parent = flex.Parent;
				if (parent == null)
				{
					return System.Windows.Rect.Empty;
				}
				// Bounds is given in the parent control's client coordinates, so the parent
				// converts it to screen coordinates; a grid with no parent has no on-screen
				// rectangle.
				var r = parent.RectangleToScreen(flex.Bounds);
				return new System.Windows.Rect(r.X, r.Y, r.Width, r.Height);
			}
		}
		IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
		{
			get
			{
				return this;
			}
		}
		#endregion

		#region IRawElementProviderFragmentRoot
		IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
		{
			var rows = Grid?.Rows;
			if (rows == null)
			{
				return null;
			}
			// Rows are tested in order and the first whose rectangle contains the point wins. That
			// row is then asked for a cell under the point, and the row itself is returned when no
			// cell matches; a point outside every row yields null.
			for (int i = 0; i < rows.Count; i++)
			{
				var row = GetRow(i) as IRawElementProviderFragmentRoot;
				if (row != null)
				{
					if (row.BoundingRectangle.Contains(x, y))
					{
						var r = row.ElementProviderFromPoint(x, y);
						if (r != null)
						{
							return r;
						}
						return row;
					}
				}
			}
			return null;
		}
		IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
		{
			return GetFocusedCell();
		}

		#endregion

		#region IGridProvider
		int IGridProvider.RowCount
		{
			get
			{
				return GetRowCount();
			}
		}
		int IGridProvider.ColumnCount
		{
			get
			{
				return GetColumnCount();
			}
		}
		IRawElementProviderSimple IGridProvider.GetItem(int row, int column)
		{
			return GetCell(row, column);
		}

		#endregion

		#region ITableProvider
		IRawElementProviderSimple[] ITableProvider.GetRowHeaders()
		{
			var rCount = GetRowCount();
			
			if (rCount == 0)
			{
				return null;
			}

			var cols = Grid?.Cols;
			if (cols == null)
			{
				return null;
			}
			var cFixed = cols.Fixed;

			if (cFixed == 0)
			{
				return null;
			}

			// Flattened row by row, with the fixed-column cells of each row kept together at index
			// r * cFixed + c. With 2 fixed columns, row 3, column 1 lands at 3 * 2 + 1 = 7. Every
			// row, fixed rows included, contributes its cells.
			var headers = new IRawElementProviderSimple[rCount * cFixed];
			for (int r = 0; r < rCount; r++)
			{
				for (int c = 0; c < cFixed; c++)
				{
					headers[r * cFixed + c] = GetCell(r, c);
				}
			}

			return headers;
		}
		IRawElementProviderSimple[] ITableProvider.GetColumnHeaders()
		{
			var cCount = GetColumnCount();
			if (cCount == 0)
			{
				return null;
			}
			var rows = Grid?.Rows;
			if (rows == null)
			{
				return null;
			}
			var rFixed = rows.Fixed;

			if (rFixed == 0)
			{
				return null;
			}

			// Grouped by column instead, at index c * rFixed + r. With 2 fixed rows, column 4, row
			// 1 lands at 4 * 2 + 1 = 9. Every column, fixed ones included, contributes its cells.
			var headers = new IRawElementProviderSimple[cCount * rFixed];
			for (int c = 0; c < cCount; c++)
			{
				for (int r = 0; r < rFixed; r++)
				{
					headers[c * rFixed + r] = GetCell(r, c);
				}
			}
			
			return headers;
		}
		RowOrColumnMajor ITableProvider.RowOrColumnMajor
		{
			get
			{
				return RowOrColumnMajor.RowMajor;
			}
		}
		#endregion

		internal BrateTraBase Grid
		{
			get
			{
				return _parent;
			}
		}

		#region Properties
		private string Name
		{
			get
			{
				var flex = _parent;
				if (flex == null)
				{
					// Also used when the grid has no AccessibleName set, so the table name is
					// never empty.
					return "FlexGrid";
				}
				var name = flex.AccessibleName;
				if (string.IsNullOrEmpty(name))
				{
					return "FlexGrid";
				}
				return name;
			}
		}
		public bool CanSelectMultiple
		{
			get
			{
				return true;
			}
		}
		public bool IsSelectionRequired
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region tree functions

		int GetColumnCount()
		{
			var columns = Grid?.Cols;
			if (columns == null)
			{
				return 0;
			}
			return columns.Count;
		}

		int GetRowCount()
		{
			var rows = Grid?.Rows;
			if (rows == null)
			{
				return 0;
			}
			return rows.Count;
		}

		internal RowUiaElement GetRow(int rowIndex)
		{
			var rows = Grid?.Rows;
			if (rows == null)
			{
				return null;
			}
			// An out-of-range index gives null rather than an exception, which lets GetFirstRow,
			// GetLastRow and sibling navigation run off either end without extra checks.
			if (rowIndex < 0 || rows.Count <= rowIndex)
			{
				return null;
			}
			return new RowUiaElement(this, rowIndex);
		}

		RowUiaElement GetFirstRow()
		{
			return GetRow(0);
		}

		RowUiaElement GetLastRow()
		{
			// On a grid with no rows this asks for row -1 and so gets null.
			return GetRow(GetRowCount() - 1);
		}

		internal CellUiaElement GetCell(int rowIndex, int columnIndex)
		{
			// Null when either index is out of range, since GetRow and the row's GetCell both
			// check their own bounds.
			return GetRow(rowIndex)?.GetCell(columnIndex);
		}
		#endregion

		#region Events
		internal void OnFocusChanged(int row, int column)
		{
			// The focus event is raised only when the position actually moved; the stored position
			// is updated either way.
			if (_oldFocus.X != row || _oldFocus.Y != column)
			{
				GetCell(row, column)?.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
			}
			_oldFocus = new System.Windows.Point(row, column);
		}

		internal void OnSelectionChanged()
		{
			var cells = GetSelectedCells();

			// A single selected cell is announced as a plain selection, and any other count is
			// reported as a diff. Example: an old selection of (1,1) and a new range (1,1)-(1,2)
			// raises added for (1,2) and no removal, because (1,1) is in both lists.
			if (cells.Count == 1)
			{
				cells[0].OnSelectedChanged(SelectionItemPatternIdentifiers.ElementSelectedEvent);
			}
			else
			{
				CheckSelection(cells, _oldSelection, SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent);
				CheckSelection(_oldSelection, cells, SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent);
			}
			_oldSelection = cells;
		}

		void CheckSelection(List<CellUiaElement> selection1, List<CellUiaElement> selection2, AutomationEvent automationEvent)
		{
			foreach (var selItem in selection1)
			{
				// Cells are matched by row and column, not by reference, because GetCell builds
				// new provider objects on every call.
				if (selection2.Where(x =>
					{
						return x.Row == selItem.Row && x.Column == selItem.Column;
					}).Count() == 0)
				{
					selItem.OnSelectedChanged(automationEvent);
				}
			}
		}
		#endregion

		CellUiaElement GetSelectedCell()
		{
			var flex = Grid;
			if (flex == null)
			{
				return null;
			}
			// Uses the grid's current Row and Col; if either lies outside the grid, the result is
			// null.
			return GetCell(flex.Row, flex.Col);
		}

		CellUiaElement GetFocusedCell()
		{
			var flex = Grid;
			if (flex == null)
			{
				return null;
			}
			// Focus is reported only while the grid control itself has focus; otherwise null.
			if (!flex.Focused)
			{
				return null;
			}
			return GetSelectedCell();
		}

		public IRawElementProviderSimple[] GetSelection()
		{
			var flex = Grid;
			if (flex == null)
			{
				return null;
			}
			// Selection queries on a disabled grid throw ElementNotEnabledException instead of
			// returning cells.
			if (!flex.Enabled)
			{
				throw new ElementNotEnabledException();
			}
			var cells = GetSelectedCells().ToArray();
			return cells;
		}

		List<CellUiaElement> GetSelectedCells()
		{
			var flex = Grid;
			if (flex == null)
			{
				return null;
			}
			var res = new List<CellUiaElement>();
			var selection = flex.Selection;	// this version has one selection range
			// Normalize is called before the loops, which only count upward from r1 to r2 and from
			// c1 to c2.
			selection.Normalize();
			var selections = new[] { selection };
			foreach (var sel in selections)
			{
				// An invalid range contributes nothing, so the list comes back empty rather than
				// null.
				if (!sel.IsValid)
				{
					continue;
				}
				// Cells are added row by row. A range over rows 2 to 4 and columns 1 to 2 yields
				// six cells: (2,1), (2,2), (3,1) and so on.
				for (int r = sel.r1; r <= sel.r2; r++)
				{
					for (int c = sel.c1; c <= sel.c2; c++)
					{
						res.Add(GetCell(r, c));
					}
				}
			}
			return res;
		}
	}
	#endregion

	#region RowUiaElement
	/// <summary>
	/// Fragment for one grid row, held only by its index, so every query reads the grid's current
	/// Rows and Cols.
	/// </summary>
	class RowUiaElement : IRawElementProviderFragmentRoot
	{
		GridUiaElement _parent;
		int _rowIndex;

		internal RowUiaElement(GridUiaElement parent, int rowIndex)
		{
			_parent = parent;
			_rowIndex = rowIndex;
		}

		#region IRawElementProviderSimple
		object IRawElementProviderSimple.GetPatternProvider(int patternId)
		{
			return null;
		}
		object IRawElementProviderSimple.GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
			{
				return Name;
			}
			else if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
			{
				var rows = Grid?.Rows;
				if (rows == null)
				{
					return string.Empty;
				}
				// Reports the type name of the row object at this index.
				return rows[_rowIndex].GetType().ToString();
			}
			else if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			{
				return ControlType.Custom.Id;
			}
			else if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
			{
				var flex = Grid;
				if (flex == null)
				{
					return false;
				}
				return flex.Enabled;
			}
			return null;
		}
		ProviderOptions IRawElementProviderSimple.ProviderOptions
		{
			get
			{
				return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
			}
		}
		IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region IRawElementProviderFragment
		IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
		{
			switch (direction)
			{
				case NavigateDirection.Parent:
					// The grid provider supplies the parent and siblings, and returns null past
					// the first or last row.
					return _parent;
				case NavigateDirection.PreviousSibling:
					return GetPreviousRow();
				case NavigateDirection.NextSibling:
					return GetNextRow();
				case NavigateDirection.FirstChild:
					return GetFirstCell();
				case NavigateDirection.LastChild:
					return GetLastCell();
				default:
					return null;
			}
		}
		int[] IRawElementProviderFragment.GetRuntimeId()
		{
			// Same marker scheme as the tree button, but it carries only the row index, so a row's
			// id has two entries where the button's has three.
			return new[] { 3, _rowIndex };
		}
		IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
		{
			var cols = Grid?.Cols;
			if (cols == null)
			{
				return null;
			}
			var c = cols.Count;
			var children = new IRawElementProviderSimple[c];
			for (int i = 0; i < c; i++)
			{
				// One new cell provider per column, fixed columns included.
				children[i] = GetCell(i);
			}
			return children;
		}

		void IRawElementProviderFragment.SetFocus()
		{
			var flex = Grid;
			if (flex == null)
			{
				return;
			}
			// The grid gets focus first; the current row then moves here only if it differs, and
			// the current column stays as it was.
			flex.Focus();
			if (flex.Row != _rowIndex)
			{
				flex.Row = _rowIndex;
			}
		}

		System.Windows.Rect IRawElementProviderFragment.BoundingRectangle
		{
			get
			{
				var flex = Grid;
				if (flex == null)
				{
					return System.Windows.Rect.Empty;
				}
				var cols = flex.Cols;
				if (cols == null)
				{
					return System.Windows.Rect.Empty;
				}

				// The last column's displayed cell supplies the row's vertical extent and right
				// edge. Setting Width to the old Right before zeroing X stretches the rect to the
				// control's left edge: a last cell at X 300 with width 80 becomes X 0, width 380.
				var r = flex.GetCellRectDisplay(_rowIndex, cols.Count - 1);

				// include the row header cells into the row UIA element
				r.Width = r.Right;
				r.X = 0;

				// The rect is in grid client coordinates, so the grid converts it to screen
				// coordinates.
				var r2 = flex.RectangleToScreen(r);

				return new System.Windows.Rect(r2.X, r2.Y, r2.Width, r2.Height);
			}
		}

		IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
		{
			get
			{
				return _parent;
			}
		}
		#endregion

		#region IRawElementProviderFragmentRoot
		IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
		{
			var cols = Grid?.Cols;
			if (cols == null)
			{
				return null;
			}
			for (int i = 0; i < cols.Count; i++)
			{
				// Only cell providers that are also fragment roots are hit-tested. The first cell
				// containing the point is asked for a deeper element, and the cell itself is
				// returned when there is none.
				var cell = GetCell(i) as IRawElementProviderFragmentRoot;
				if (cell != null)
				{
					if (cell.BoundingRectangle.Contains(x, y))
					{
						var r = cell.ElementProviderFromPoint(x, y);
						if (r != null)
						{
							return r;
						}
						return cell;
					}
				}
			}
			return null;
		}

		IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
		{
			return GetFocusedCell();
		}
		#endregion

		internal BrateTraBase Grid
		{
			get
			{
				return _parent?.Grid;
			}
		}
		internal GridUiaElement Parent
		{
			get
			{
				return _parent;
			}
		}

		#region Properties
		private string Name
		{
			get
			{
				return string.Format("Row {0}", _rowIndex);
			}
		}
		#endregion

		#region tree functions
		RowUiaElement GetPreviousRow()
		{
			return _parent?.GetRow(_rowIndex - 1);
		}

		RowUiaElement GetNextRow()
		{
			return _parent?.GetRow(_rowIndex + 1);
		}

		int GetCellCount()
		{
			var cols = Grid?.Cols;
			if (cols == null)
			{
				return 0;
			}
			return cols.Count;
		}

		internal CellUiaElement GetCell(int columnIndex)
		{
			var columns = Grid?.Cols;
			if (columns == null)
			{
				return null;
			}
			if (columnIndex < 0 || columns.Count <= columnIndex)
			{
				return null;
			}
			return new CellUiaElement(this, _rowIndex, columnIndex);
		}

		CellUiaElement GetFirstCell()
		{
			return GetCell(0);
		}

		CellUiaElement GetLastCell()
		{
			return GetCell(GetCellCount() - 1);
		}
		#endregion

		CellUiaElement GetSelectedCell()
		{
			var flex = Grid;
			if (flex == null)
			{
				return null;
			}
			// Null unless the grid's current row is this row and some column is current.
			if (flex.Row != _rowIndex)
			{
				return null;
			}
			if (flex.Col < 0)
			{
				return null;
			}
			return GetCell(flex.Col);
		}

		CellUiaElement GetFocusedCell()
		{
			var flex = Grid;
			if (flex == null)
			{
				return null;
			}
			// A cell is reported as focused only while the grid control holds focus.
			if (!flex.Focused)
			{
				return null;
			}
			return GetSelectedCell();
		}
	}
	#endregion

}
