/*
 * Accessible object for one view row, whose children are its cells. Child 0 is the record selector
 * when it is visible, followed by one cell per display column. The row is the parent of its cells
 * and gets grid and view from its ViewAccessibleObject. Data rows use non-negative indices;
 * negative indices such as -1, -2 and -3 are used for special rows and are handled specially in
 * State and Navigate. Bounds, navigation and child indexing switch between Normal and the
 * Form/Inverted layouts.
 */
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	internal class RowAccessibleObject : AccessibleObject
	{
		internal ViewAccessibleObject _parent;
		/// <summary>
		/// Index into View.m_rows for data rows; negative for non-data rows.
		/// </summary>
		internal int _row;

		internal RowAccessibleObject(ViewAccessibleObject parent, int row)
		{
			this._parent = parent;
			this._row = row;
		}

		internal C1TrueDBGrid Grid
		{
			get
			{
				return this._parent.Grid;
			}
		}

		internal View View
		{
			get
			{
				return this._parent._view;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				return this._parent;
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
				AccessibleStates state = AccessibleStates.Default;

				state |= AccessibleStates.Focusable | 
					AccessibleStates.Selectable;

				// Negative rows skip the per-row checks and report only Focusable and Selectable.
				if (_row >= 0)
				{
					ViewRow row = View.m_rows[_row];
				
					if (row.Selected)
						state |= AccessibleStates.Selected;

					if (!row.Visible)
						state |= AccessibleStates.Invisible;
				}

				return state;
			}
		}

		public override AccessibleObject GetFocused()
		{
			// The focused child is the cell in the view's current column, and only while the grid
			// control has focus; GetSelected returns the same.
			if (Grid.Focused)
				return GetCell(View.m_currentColumn);

			return null;
		}

		public override AccessibleObject GetSelected()
		{
			return GetFocused();
		}

		/// <summary>
		/// A negative column gives the record-selector cell only when it is visible; an
		/// out-of-range column gives null.
		/// </summary>
		internal CellAccessibleObject GetCell(int col)
		{
			if (col < 0 && View.m_recordSelectorVisible)
				return new CellAccessibleObject(this, _row, -1);

			if (col >= 0 && col < View.m_columns.Count)
				return new CellAccessibleObject(this, _row, col);

			return null;
		}

		public override int GetChildCount()
		{
			// For example, 5 columns with a visible selector give 6 children.
			return (View.m_recordSelectorVisible ? 1 : 0) + View.m_columns.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
			if (index == 0 && View.m_recordSelectorVisible)
				return new CellAccessibleObject(this, _row, -1);

			if (View.m_recordSelectorVisible)
				index--;

			if (index >= 0 && index < View.m_columns.Count)
				return new CellAccessibleObject(this, _row, index);

			return null;
		}
		
		public override Rectangle Bounds
		{
			get
			{
				Rectangle bounds = Rectangle.Empty;
				// In Inverted and Form layouts a row is a vertical strip. X comes from GetRowLeft
				// and the width from the concrete view, and the strip runs from the client top to
				// the data area's bottom.
				if (Grid.DataView == DataViewEnum.Inverted || Grid.DataView == DataViewEnum.Form)
				{
					if (this._row >= 0 && this._row < View.m_rows.Count)
					{
						InvertedView iView = View as InvertedView;
						FormView fView = View as FormView;

						// A view of neither concrete type returns the empty rectangle without
						// converting it to screen coordinates.
						if (iView == null && fView == null)
							return bounds;

						if (View.m_rows[_row].Visible)
						{
							bounds = View.m_dataRect;
							bounds.X = View.GetRowLeft(_row);
							bounds.Width = iView != null ? iView.getRowWidth(_row) : fView.getRowWidth(_row);
							bounds.Y = View.m_clientRect.Top;
							bounds.Height = View.m_dataRect.Bottom - bounds.Y;
						}
					}
					return Grid.RectangleToScreen(bounds);
				}

				// In Normal layout a visible row is a horizontal band from the client's left edge
				// to the data area's right edge. Hidden or out-of-range rows yield an empty
				// rectangle.
				if (this._row >= 0 && _row < View.m_rows.Count && View.m_rows[_row].Visible)
				{
					bounds = View.m_dataRect;
					bounds.Y = View.GetRowTop(_row);
					bounds.Height = View.GetRowHeight(_row);
					bounds.X = View.m_clientRect.Left;
					bounds.Width = View.m_dataRect.Right - bounds.X;
				}

				return Grid.RectangleToScreen(bounds);
			}
		}

		public override string Name
		{
			get
			{
				return string.Format("Row{0}", this._row);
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
			Point p = new Point(x, y);
			p = Grid.PointToClient(p);

			// Hit testing applies only to data rows within range; a point in this row's
			// record-selector rectangle maps to child 0.
			if (this._row >= 0 && this._row < View.m_rows.Count)
			{
				int col = -1, row = -1;
				if (View.ClickedCell(p, out col, out row))
				{
					return GetChild(row + (View.m_recordSelectorVisible ? 1 : 0));
				}
				else if (View.GetRecordSelectorRect(_row).Contains(p))
				{
					return GetChild(0);
				}
			}

			return null;
		}


		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			// A row with no children has no navigation targets.
			int count = GetChildCount();
			if (count <= 0)
				return null;

			// This remap differs from the cell's. Up and Down become Left and Right, which the
			// switch below does not handle, so in these layouts they return this row.
			if (Grid.DataView == DataViewEnum.Form || Grid.DataView == DataViewEnum.Inverted)
			{
				switch (navDir)
				{
					case AccessibleNavigation.Up:
						navDir = AccessibleNavigation.Left;
						break;

					case AccessibleNavigation.Down:
						navDir = AccessibleNavigation.Right;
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

			int r = _row;

			switch (navDir)
			{
				case AccessibleNavigation.FirstChild:
					return GetChild(0);

				case AccessibleNavigation.LastChild:
					return GetChild(count - 1);

				case AccessibleNavigation.Next:
				case AccessibleNavigation.Down:
                    {
                        // Row -3 has nothing below it.
                        if (r == -3)
                            return null;

                        r++;
                        r = View.NextVisibleRow(r);

                        // When no visible row follows, NextVisibleRow gives -1 and navigation
                        // moves to row -2.
                        if (r == -1)
                            return _parent.GetRow(-2);

                        return _parent.GetRow(r);
                    }

				case AccessibleNavigation.Previous:
				case AccessibleNavigation.Up:
                    {
                        // Row -1 has nothing above it.
                        if (r == -1)
                            return null;

                        // From row -3, Up goes to the last visible data row, the same target the
                        // footer cells use.
                        if (r == -3)
                            r = View.PrevVisibleRow(View.MaxRows - 1);
                        else
                            r--;

                        return _parent.GetRow(r);
                    }
			}

			// FirstChild and LastChild are handled above; any other direction returns this row.
			return this;
		}


		/// <summary>
		/// Flags are applied in order: remove, add/extend, take, focus. TakeSelection or TakeFocus
		/// clears everything else and selects only this row.
		/// </summary>
		public override void Select(AccessibleSelection flags)
		{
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
				// If the view cannot become current, the current row is left unchanged.
				if (!Grid.m_views.SetCurrentView(View))
					return;

				// TakeFocus moves the current row here and keeps the view's current column.
				View.SetCurrentRowAndCol(_row, View.m_currentColumn);
			}
		}
	}
}
