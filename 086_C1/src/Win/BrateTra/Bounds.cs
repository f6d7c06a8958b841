/*
 * Exposes the grid to accessibility clients as a tree of objects (grid, rows, cells, and the
 * outline button in a cell), and manages a placeholder "new row" at the bottom of the grid. The
 * row and cell objects hold only indices and reach the grid through their parent chain, so they
 * always read live grid state. Each GetChild call builds a fresh object. NewRowManager appends the
 * placeholder when adding is allowed. Entering the placeholder commits it as a real row, and
 * leaving that row or pressing Escape can cancel the add again. Its flags (Busy, Suppressed,
 * AddPending, RowAdded) carry state between these key, enter and leave handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.BrateTra {
	/// <summary>
	/// Root accessible object for the grid; the control passed to the base constructor becomes
	/// Owner, which GetGrid casts back.
	/// </summary>
	internal class GridAccessible : Control.ControlAccessibleObject {
		public GridAccessible(BrateTraBase grid) : base(grid) {
		}

		internal BrateTraBase GetGrid() {
			// The 'as' cast yields null if the owner is not a BrateTraBase, and every member here
			// dereferences the result.
			return Owner as BrateTraBase;
		}

		public override string Name {
			get {
				string name = this.GetGrid().AccessibleName;
				// Only a null AccessibleName falls back to the fixed name; an empty string is
				// returned as it is.
				if (name == null) {
					return "FlexGrid";
				}
				return name;
			}
			set {
				base.Name = value;
			}
		}

		public override AccessibleRole Role {
			get {
				AccessibleRole role = this.GetGrid().AccessibleRole;
				// An unset role is reported as Table, so clients see the grid as tabular.
				if (role == AccessibleRole.Default) {
					return AccessibleRole.Table;
				}
				return role;
			}
		}

		public override int GetChildCount() {
			// Fixed (header) rows count as children too; columns appear one level down, as
			// children of each row.
			return this.GetGrid().Rows.Count;
		}

		public override AccessibleObject GetChild(int index) {
			// No range check here, and a new object is built on each call; GetRow is the checked
			// entry point.
			return new RowAccessible(this, index);
		}

		internal RowAccessible GetRow(int row) {
			// Out-of-range rows give null rather than an object. For example, with 10 rows, -1 and
			// 10 both return null, which lets row and cell navigation stop at the edges.
			if (row <= -1 || row >= this.GetGrid().Rows.Count) {
				return null;
			}
			return (RowAccessible)GetChild(row);
		}

		internal CellAccessible GetCell(int row, int col) {
			RowAccessible rowAccessible = this.GetRow(row);
			if (rowAccessible == null) {
				return null;
			}
			return rowAccessible.GetCell(col);
		}

		public override AccessibleObject GetFocused() {
			if (!this.GetGrid().Focused) {
				return null;
			}
			// GetCell returns null when the cursor row or column is -1, so the result can be null
			// even while the grid is focused.
			return this.GetCell(this.GetGrid().Row, this.GetGrid().Col);
		}

		public override AccessibleObject GetSelected() {
			// Selection is reported as the single focused cell, so it is also null whenever the
			// grid lacks focus.
			return this.GetFocused();
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir) {
			// Only FirstChild and LastChild are answered; every other direction, and any request
			// on an empty grid, returns null.
			if (this.GetChildCount() > 0) {
				AccessibleNavigation direction = navDir;
				switch (direction) {
				case AccessibleNavigation.FirstChild:
					return this.GetChild(0);
				case AccessibleNavigation.LastChild:
					return this.GetChild(this.GetChildCount() - 1);
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Accessible object for one grid row; RowIndex is fixed at creation, so it names a position
	/// rather than following a particular row.
	/// </summary>
	internal class RowAccessible : AccessibleObject {
		internal GridAccessible ParentAccessible;
		internal int RowIndex;
		internal RowAccessible(GridAccessible parent, int rowIndex) {
			this.ParentAccessible = parent;
			this.RowIndex = rowIndex;
		}

		internal BrateTraBase GetGrid() {
			return this.ParentAccessible.GetGrid();
		}

		public override AccessibleObject Parent {
			get {
				return this.ParentAccessible;
			}
		}

		public override string Name {
			get {
				// Uses the raw index, which counts fixed rows; with one fixed row the first data
				// row is named "Row 1".
				return string.Format("Row {0}", this.RowIndex);
			}
		}

		public override AccessibleRole Role {
			get {
				return AccessibleRole.Row;
			}
		}

		public override AccessibleStates State {
			get {
				AccessibleStates state = AccessibleStates.Default;
				// Fixed rows get neither Focusable, Selectable nor Selected; only the Invisible
				// check below applies to them.
				if (this.RowIndex >= this.GetGrid().Rows.Fixed) {
					state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
					// A row counts as selected if it is flagged itself or if it lies inside the
					// current selection range.
					if (this.GetGrid().Rows[this.RowIndex].Selected || this.GetGrid().Selection.ContainsRow(this.RowIndex)) {
						state |= AccessibleStates.Selected;
					}
				}
				if (!this.GetGrid().Rows[this.RowIndex].Visible) {
					state |= AccessibleStates.Invisible;
				}
				return state;
			}
		}

		public override int GetChildCount() {
			return this.GetGrid().Cols.Count;
		}

		public override AccessibleObject GetChild(int index) {
			return new CellAccessible(this, this.RowIndex, index);
		}

		internal CellAccessible GetCell(int col) {
			if (col <= -1 || col >= this.GetGrid().Cols.Count) {
				return null;
			}
			return (CellAccessible)GetChild(col);
		}

		public override Rectangle Bounds {
			get {
				// Takes the display rectangle of the row's last cell and stretches it back to x =
				// 0. For example, a last cell at X=300 with Width=80 gives Right=380, so the
				// rectangle becomes X=0, Width=380. It is then converted to screen coordinates.
				Rectangle rect = this.GetGrid().GetCellRectDisplay(this.RowIndex, this.GetGrid().Cols.Count - 1);
				rect.Width = rect.Right;
				rect.X = 0;
				return this.GetGrid().RectangleToScreen(rect);
			}
		}

		public override string Value {
			get {
				// The value is the whole row, from column 0 to the last column, joined by the
				// grid's clipboard-text routine in data-only mode.
				CellRange range = new CellRange(this.GetGrid().Core, this.RowIndex, 0, this.RowIndex, this.GetGrid().Cols.Count - 1);
				return this.GetGrid().Core.GetRangeClipboardText(range, ClipboardCopyModeEnum.DataOnly, true);
			}
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir) {
			AccessibleNavigation direction = navDir;
			// Up/Down and Previous/Next move between rows through GetRow, which returns null past
			// either end; rows have no left or right neighbours.
			switch (direction) {
			case AccessibleNavigation.FirstChild:
				if (this.GetChildCount() <= 0) {
					return null;
				}
				return this.GetChild(0);
			case AccessibleNavigation.LastChild:
				if (this.GetChildCount() <= 0) {
					return null;
				}
				return this.GetChild(this.GetChildCount() - 1);
			case AccessibleNavigation.Down:
			case AccessibleNavigation.Next:
				return this.ParentAccessible.GetRow(this.RowIndex + 1);
			case AccessibleNavigation.Up:
			case AccessibleNavigation.Previous:
				return this.ParentAccessible.GetRow(this.RowIndex - 1);
			case AccessibleNavigation.Left:
			case AccessibleNavigation.Right:
				return null;
			default:
				return null;
			}
		}

		public override void Select(AccessibleSelection flags) {
			// In the row-oriented modes (Default, Row, RowRange, ListBox), the flags toggle
			// Row.Selected. In any other mode they move the cursor and the selection range instead
			// (see below).
			if (this.GetGrid().SelectionMode == SelectionModeEnum.Default || this.GetGrid().SelectionMode == SelectionModeEnum.Row || this.GetGrid().SelectionMode == SelectionModeEnum.RowRange || this.GetGrid().SelectionMode == SelectionModeEnum.ListBox) {
				Row row = this.GetGrid().Rows[this.RowIndex];
				if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0) {
					row.Selected = true;
				}
				// In RowRange, ListBox and Default modes, ExtendSelection also marks every row of
				// the range spanning the cursor row and this row. Row mode marks just this row.
				if ((flags & AccessibleSelection.ExtendSelection) != 0 && this.GetGrid().SelectionMode != SelectionModeEnum.Row) {
					CellRange range = this.GetGrid().GetCellRange(this.GetGrid().Row, 0, this.RowIndex, 0);
					for (int r = range.TopRow; r <= range.BottomRow; r++) {
						this.GetGrid().Rows[r].Selected = true;
					}
				}
				// RemoveSelection is applied after Add and Extend, so when both bits are set the
				// row ends unselected, though rows marked by the extend loop stay selected.
				if ((flags & AccessibleSelection.RemoveSelection) != 0) {
					row.Selected = false;
				}
				if ((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0) {
					// Only the cursor row moves; the cursor column is left as it is.
					this.GetGrid().Row = this.RowIndex;
				}
				return;
			}
			// Outside row modes: Add or Take moves the cursor to this row, Extend stretches the
			// range to it through RowSel, and Remove clears the cursor row to -1. Because Remove
			// runs last, it wins over Add.
			if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0) {
				this.GetGrid().Row = this.RowIndex;
			}
			if ((flags & AccessibleSelection.ExtendSelection) != 0) {
				this.GetGrid().RowSel = this.RowIndex;
			}
			if ((flags & AccessibleSelection.RemoveSelection) != 0) {
				this.GetGrid().Row = -1;
			}
		}
	}

	/// <summary>
	/// Accessible object for one cell; like rows, it keeps fixed row and column indices.
	/// </summary>
	internal class CellAccessible : AccessibleObject {
		private RowAccessible parentRow;
		private int rowIndex;
		private int colIndex;
		internal CellAccessible(RowAccessible parent, int row, int col) {
			this.parentRow = parent;
			this.rowIndex = row;
			this.colIndex = col;
		}

		internal BrateTraBase GetGrid() {
			return this.parentRow.GetGrid();
		}

		public override AccessibleObject Parent {
			get {
				return this.parentRow;
			}
		}

		public override string Name {
			get {
				string colName = this.GetGrid().Cols[this.colIndex].Name;
				// A named column gives, for example, "Price Row 4"; an unnamed one gives "Row 4
				// Column 2".
				if (!string.IsNullOrEmpty(colName)) {
					return string.Format("{0} Row {1}", colName, this.rowIndex);
				}
				return string.Format("Row {0} Column {1}", this.rowIndex, this.colIndex);
			}
		}

		public override AccessibleRole Role {
			get {
				try {
					// Cells in fixed rows report as column headers. Any exception from the grid
					// lookup is swallowed, and the cell then reports as Cell.
					if (this.rowIndex < this.GetGrid().Rows.Fixed) {
						return AccessibleRole.ColumnHeader;
					}
				} catch {
				}
				return AccessibleRole.Cell;
			}
		}

		public override AccessibleStates State {
			get {
				AccessibleStates state = AccessibleStates.Default;
				try {
					// Only ordinary cells become focusable and selectable. Focused also requires
					// the grid to have keyboard focus and the cursor to be on this cell.
					if (this.Role == AccessibleRole.Cell) {
						state = AccessibleStates.Focusable | AccessibleStates.Selectable;
						if (this.GetGrid().Focused && this.rowIndex == this.GetGrid().Row && this.colIndex == this.GetGrid().Col) {
							state |= AccessibleStates.Focused;
						}
						// Selected if the cell's row or column is flagged, or if the cell lies in
						// the selection range.
						if (this.GetGrid().Rows[this.rowIndex].Selected || this.GetGrid().Cols[this.colIndex].Selected || this.GetGrid().Selection.Contains(this.rowIndex, this.colIndex)) {
							state |= AccessibleStates.Selected;
						}
					}
					// Hidden rows or columns mark the cell Invisible, header cells included. An
					// exception anywhere returns whatever flags were set so far.
					if (!this.GetGrid().Rows[this.rowIndex].Visible || !this.GetGrid().Cols[this.colIndex].Visible) {
						state |= AccessibleStates.Invisible;
					}
				} catch {
				}
				return state;
			}
		}

		public override Rectangle Bounds {
			get {
				Rectangle rect = this.GetGrid().GetCellRectDisplay(this.rowIndex, this.colIndex);
				return this.GetGrid().RectangleToScreen(rect);
			}
		}

		public override string Value {
			get {
				// Reports the formatted display text, not the raw stored value.
				return this.GetGrid().GetDataDisplay(this.rowIndex, this.colIndex);
			}
		}

		public override string DefaultAction {
			get {
				switch (this.Role) {
				case AccessibleRole.Cell:
					// "Edit" is offered only when the grid, the row and the column all allow
					// editing; otherwise the base action is used.
					if (!this.GetGrid().AllowEditing || !this.GetGrid().Rows[this.rowIndex].AllowEditing || !this.GetGrid().Cols[this.colIndex].AllowEditing) {
						return base.DefaultAction;
					}
					return "Edit";
				case AccessibleRole.ColumnHeader:
					// For headers, the sort action takes priority; the select action is offered
					// only when sorting is unavailable and the selection mode works by column.
					if (this.GetGrid().AllowSorting != AllowSortingEnum.None && this.GetGrid().Cols[this.colIndex].AllowSorting) {
						return "Press to sort the column.";
					}
					if (this.GetGrid().SelectionMode == SelectionModeEnum.Default || this.GetGrid().SelectionMode == SelectionModeEnum.Column || this.GetGrid().SelectionMode == SelectionModeEnum.ColumnRange) {
						return "Press to select the column.";
					}
					break;
				case AccessibleRole.RowHeader:
					if (this.GetGrid().SelectionMode == SelectionModeEnum.Default || this.GetGrid().SelectionMode == SelectionModeEnum.Row || this.GetGrid().SelectionMode == SelectionModeEnum.RowRange || this.GetGrid().SelectionMode == SelectionModeEnum.ListBox) {
						return "Press to select the row.";
					}
					break;
				}
				return base.DefaultAction;
			}
		}

		public override void DoDefaultAction() {
			switch (this.Role) {
			case AccessibleRole.RowHeader:
				if (this.GetGrid().SelectionMode == SelectionModeEnum.Default || this.GetGrid().SelectionMode == SelectionModeEnum.Row || this.GetGrid().SelectionMode == SelectionModeEnum.RowRange || this.GetGrid().SelectionMode == SelectionModeEnum.ListBox) {
					this.GetGrid().Rows[this.rowIndex].Selected = true;
					return;
				}
				break;
			case AccessibleRole.ColumnHeader:
				if (this.GetGrid().AllowSorting != AllowSortingEnum.None && this.GetGrid().Cols[this.colIndex].AllowSorting) {
					this.GetGrid().GetScrollPosition(this.colIndex);
				} else if (this.GetGrid().SelectionMode == SelectionModeEnum.Default || this.GetGrid().SelectionMode == SelectionModeEnum.Column || this.GetGrid().SelectionMode == SelectionModeEnum.ColumnRange) {
					// Column selection on a header applies only in Default, Column and ColumnRange
					// modes.
					this.GetGrid().Cols[this.colIndex].Selected = true;
				}
				break;
			case AccessibleRole.Cell:
				// Editing starts only when CanEditCell2 permits it for this cell; otherwise
				// nothing happens.
				if (this.GetGrid().CanEditCell2(this.rowIndex, this.colIndex)) {
					this.GetGrid().StartEditing(this.rowIndex, this.colIndex);
					return;
				}
				break;
			}
		}

		// A cell has one child, its outline button, and only when the tree shows a button at this cell
		// (joined from the newer version's cell accessible object).
		public override int GetChildCount() {
			return HasTreeButton ? 1 : 0;
		}

		public override AccessibleObject GetChild(int index) {
			// Each call builds a new button object, so results cannot be compared by reference.
			if (index == 0 && HasTreeButton) {
				return new TreeButtonAccessibleObject(this, this.rowIndex, this.colIndex);
			}
			return base.GetChild(index);
		}

		private bool HasTreeButton {
			get {
				// A null Tree means no button, so the cell reports no children.
				GridTree tree = this.GetGrid().Tree;
				return tree != null && tree.HasCellTreeButton(this.rowIndex, this.colIndex);
			}
		}

		public override AccessibleObject GetSelected() {
			// Unlike the Focused state, this ignores whether the grid has focus; only the cursor
			// position matters.
			if (this.GetGrid().Row != this.rowIndex || this.GetGrid().Col != this.colIndex) {
				return null;
			}
			return this;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navDir) {
			// Each move goes through the root's GetCell, which returns null past the grid's edges.
			// Previous and Next stay in the same row, so column 0 with Previous gives null instead
			// of wrapping to the row above.
			AccessibleObject target = null;
			AccessibleNavigation direction = navDir;
			switch (direction) {
			case AccessibleNavigation.Up:
				target = this.parentRow.ParentAccessible.GetCell(this.rowIndex - 1, this.colIndex);
				break;
			case AccessibleNavigation.Down:
				target = this.parentRow.ParentAccessible.GetCell(this.rowIndex + 1, this.colIndex);
				break;
			case AccessibleNavigation.Left:
			case AccessibleNavigation.Previous:
				target = this.parentRow.ParentAccessible.GetCell(this.rowIndex, this.colIndex - 1);
				break;
			case AccessibleNavigation.Right:
			case AccessibleNavigation.Next:
				target = this.parentRow.ParentAccessible.GetCell(this.rowIndex, this.colIndex + 1);
				break;
			}
			return target;
		}

		public override void Select(AccessibleSelection flags) {
			// Headers follow the same flag rules as RowAccessible.Select, except that
			// TakeSelection also marks the header, and only TakeFocus moves the cursor. Ordinary
			// cells move the cursor (Add, Take, Focus), stretch the range (Extend), or clear the
			// cursor row (Remove).
			switch (this.Role) {
			case AccessibleRole.ColumnHeader:
				if (this.GetGrid().SelectionMode != SelectionModeEnum.Default && this.GetGrid().SelectionMode != SelectionModeEnum.Column && this.GetGrid().SelectionMode != SelectionModeEnum.ColumnRange) {
					return;
				}
				if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0) {
					this.GetGrid().Cols[this.colIndex].Selected = true;
				}
				if ((flags & AccessibleSelection.ExtendSelection) != 0 && this.GetGrid().SelectionMode != SelectionModeEnum.Column) {
					// ExtendSelection outside Column mode marks every column of the range spanning
					// the cursor column and this column.
					CellRange colRange = this.GetGrid().GetCellRange(0, this.GetGrid().Col, 0, this.colIndex);
					for (int c = colRange.LeftCol; c <= colRange.RightCol; c++) {
						this.GetGrid().Cols[c].Selected = true;
					}
				}
				if ((flags & AccessibleSelection.RemoveSelection) != 0) {
					this.GetGrid().Cols[this.colIndex].Selected = false;
				}
				if ((flags & AccessibleSelection.TakeFocus) != 0) {
					this.GetGrid().Col = this.colIndex;
					return;
				}
				break;
			case AccessibleRole.RowHeader:
				if (this.GetGrid().SelectionMode != SelectionModeEnum.Default && this.GetGrid().SelectionMode != SelectionModeEnum.Row && this.GetGrid().SelectionMode != SelectionModeEnum.RowRange && this.GetGrid().SelectionMode != SelectionModeEnum.ListBox) {
					return;
				}
				if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0) {
					this.GetGrid().Rows[this.rowIndex].Selected = true;
				}
				if ((flags & AccessibleSelection.ExtendSelection) != 0 && this.GetGrid().SelectionMode != SelectionModeEnum.Row) {
					CellRange rowRange = this.GetGrid().GetCellRange(this.GetGrid().Row, 0, this.rowIndex, 0);
					for (int r = rowRange.TopRow; r <= rowRange.BottomRow; r++) {
						this.GetGrid().Rows[r].Selected = true;
					}
				}
				if ((flags & AccessibleSelection.RemoveSelection) != 0) {
					this.GetGrid().Rows[this.rowIndex].Selected = false;
				}
				if ((flags & AccessibleSelection.TakeFocus) != 0) {
					this.GetGrid().Row = this.rowIndex;
					return;
				}
				break;
			case AccessibleRole.Cell:
				if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0) {
					this.GetGrid().Row = this.rowIndex;
					this.GetGrid().Col = this.colIndex;
				}
				if ((flags & AccessibleSelection.ExtendSelection) != 0) {
					this.GetGrid().RowSel = this.rowIndex;
					this.GetGrid().ColSel = this.colIndex;
				}
				if ((flags & AccessibleSelection.RemoveSelection) != 0) {
					// Only the cursor row is cleared; Col keeps its value.
					this.GetGrid().Row = -1;
				}
				break;
			}
		}
	}

	internal partial class NewRowManager {
		/// <summary>
		/// Owner is the grid core; Owner.Owner is the control that raises the add and delete
		/// events.
		/// </summary>
		internal GridCore Owner;
		internal bool AddAllowed;
		internal bool DeleteAllowed;
		/// <summary>
		/// AddPending and RowAdded are set when a row is committed. Leaving to another row clears
		/// both, and a cancel clears RowAdded.
		/// </summary>
		internal bool AddPending;
		/// <summary>
		/// Busy blocks nested SyncNewRow calls and makes TryAddRow and TryCancelAddRow refuse while
		/// a sync is running.
		/// </summary>
		internal bool Busy;
		/// <summary>
		/// Suppressed is set after the placeholder is committed, so a repeated enter event for the
		/// same row does not commit again.
		/// </summary>
		internal bool Suppressed;
		internal bool Reentrant;
		/// <summary>
		/// NewRowIndex is -1 while no placeholder is recorded; otherwise it is the index of the
		/// last row.
		/// </summary>
		internal int NewRowIndex;
		internal int CurrentRow;
		internal bool RowAdded;
		internal NewRowManager(GridCore owner) {
			this.Owner = owner;
			this.NewRowIndex = -1;
			this.CurrentRow = -1;
		}

		internal bool IsAddAllowed() {
			return this.AddAllowed;
		}

		internal void SetAddAllowed(bool value) {
			this.AddAllowed = value;
			// Changing the add permission adds or removes the placeholder at once.
			this.SyncNewRow();
		}

		internal bool IsDeleteAllowed() {
			return this.DeleteAllowed;
		}

		internal void SetDeleteAllowed(bool value) {
			// Delete permission is only stored; it is checked when Delete is pressed.
			this.DeleteAllowed = value;
		}

		internal bool CanAddRow() {
			// When data-bound, the binding list must also exist and allow new items; an unbound
			// grid needs only the flag.
			if (!this.AddAllowed) {
				return false;
			}
			if (this.Owner.IsDataBound()) {
				System.ComponentModel.IBindingList list = this.Owner.Binding.BindingList;
				if (list == null || !list.AllowNew) {
					return false;
				}
			}
			return true;
		}

		internal bool CanDeleteRow() {
			if (!this.DeleteAllowed) {
				return false;
			}
			if (this.Owner.IsDataBound()) {
				System.ComponentModel.IBindingList list = this.Owner.Binding.BindingList;
				if (list == null || !list.AllowRemove) {
					return false;
				}
			}
			return true;
		}

		internal bool SyncNewRow() {
			// NewRowIndex is cleared first, so every early return below leaves no placeholder
			// recorded.
			this.NewRowIndex = -1;
			RowCollection rows = this.Owner.Rows;
			if (rows == null) {
				return false;
			}
			if (this.Owner.Owner.IsLoading || this.Owner.Owner.InitializingFlag) {
				return false;
			}
			bool canAdd = this.CanAddRow();
			// A nested call, for example one raised while rows are being changed, returns without
			// touching the rows.
			if (this.Busy) {
				return false;
			}
			this.Busy = true;
			bool hasNewRow = false;
			// A placeholder is recognised only as a last row flagged IsNew.
			if (rows.Count > 0) {
				Row lastRow = rows[rows.Count - 1];
				hasNewRow = lastRow.IsNew;
			}
			if (canAdd) {
				// For example, 5 rows with no placeholder: a row is inserted at index 5 with the
				// NewRow style, the count becomes 6, and NewRowIndex becomes 5.
				if (!hasNewRow) {
					Row newRow = rows.InsertRowInternal(rows.Count, false, RowFlags.NewRow, 0);
					newRow.Style = this.Owner.SellaRexs[SellaRexEnum.NewRow];
				}
				this.NewRowIndex = rows.Count - 1;
			}
			// When adding is no longer allowed, an existing placeholder is removed from the end.
			if (hasNewRow && !canAdd) {
				rows.RemoveRowAt(rows.Count - 1, false);
				this.NewRowIndex = -1;
			}
			this.Busy = false;
			return canAdd;
		}

		internal bool HandleKeyDown(BrateTraBase grid, KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape && !e.Handled) {
				// Escape is handled only when it actually cancels a freshly committed row;
				// otherwise false lets other handlers see the key.
				return this.CancelOnEscape(grid);
			}
			if (e.KeyCode == Keys.Delete && this.CanDeleteRow() && !e.Handled) {
				int rowCount = grid.Rows.Count;
				try {
					grid.BeginUpdate();
					if (grid.SelectionMode == SelectionModeEnum.ListBox) {
						RowCollection selected = grid.Rows.Selected;
						// ListBox mode deletes each selected row, and each deletion can be vetoed
						// through BeforeDeleteRow.
						foreach (Row row in selected) {
							RowColEventArgs args = new RowColEventArgs(row.Index, -1);
							grid.OnBeforeDeleteRow(args);
							if (!args.Cancel) {
								grid.Rows.Remove(args.Row);
							}
						}
					} else {
						CellRange selection = grid.Selection;
						// The selection counts as whole rows when it spans from the first
						// scrollable column to the last one, or when the mode is Row or RowRange
						// (&& binds tighter than ||).
						bool wholeRows = selection.c1 == grid.Cols.Fixed && selection.c2 == grid.Cols.Count - 1 || grid.SelectionMode == SelectionModeEnum.Row || grid.SelectionMode == SelectionModeEnum.RowRange;
						if (selection.r1 >= grid.Rows.Fixed && wholeRows) {
							// Walks bottom-up so that removing a row does not shift the rows still
							// to visit. For example, r1=2 and r2=4 removes rows 4, 3 and 2 in that
							// order.
							for (int r = selection.r2; r >= selection.r1; r--) {
								RowColEventArgs rowArgs = new RowColEventArgs(r, -1);
								grid.OnBeforeDeleteRow(rowArgs);
								if (!rowArgs.Cancel) {
									grid.Rows.Remove(rowArgs.Row);
								}
							}
						}
					}
				} finally {
					grid.EndUpdate();
				}
				// AfterDeleteRow is raised once, with -1 indices, and only if the count changed.
				// The key is still reported as handled when every deletion was vetoed.
				if (grid.Rows.Count != rowCount) {
					grid.OnAfterDeleteRow(new RowColEventArgs(-1, -1));
				}
				return true;
			}
			return false;
		}

		internal void ResetState(int row, int col) {
			this.CurrentRow = row;
			this.Suppressed = false;
			this.AddPending = false;
		}

		internal bool HandleRowEnter(int row, int col) {
			bool cancel = false;
			this.CurrentRow = row;
			if (!this.Suppressed) {
				// Entering the placeholder tries to commit it. A false result tells the caller to
				// cancel the row change.
				if (row == this.NewRowIndex) {
					this.Reentrant = true;
					if (this.TryAddRow()) {
						this.Suppressed = true;
						BrateTraBase grid = this.Owner.Owner;
						// Committing can move the cursor, so it is put back on the row and column
						// being entered.
						if (grid.Row != row || grid.Col != col) {
							this.Owner.Owner.Select(row, col);
						}
					} else {
						cancel = true;
					}
					this.Reentrant = false;
				} else {
					// Entering any other row clears Suppressed, so coming back to the placeholder
					// commits again.
					this.Suppressed = false;
				}
			}
			return !cancel;
		}

		internal void ResetEditing(bool value) {
			this.Suppressed = false;
		}

		internal void HandleRowLeave(int row, int col) {
			// Leaving while an add is pending, with a row other than the committed one (just above
			// the placeholder), cancels the add. Because a row was removed, a target at or past
			// NewRowIndex is clamped to it before reselecting.
			if (row != this.NewRowIndex - 1 && this.AddPending) {
				this.Reentrant = true;
				if (this.TryCancelAddRow()) {
					this.Suppressed = false;
					if (row >= this.NewRowIndex) {
						row = this.NewRowIndex;
					}
					this.Owner.Owner.Select(row, col);
				}
				this.Reentrant = false;
			}
			// Once the row differs from the last entered row, the pending add is settled, and
			// Escape can no longer undo it.
			if (row != this.CurrentRow) {
				this.AddPending = false;
				this.RowAdded = false;
			}
		}

		internal bool TryAddRow() {
			BrateTraBase grid = this.Owner.Owner;
			if (!this.CanAddRow() || this.Busy) {
				return false;
			}
			RowCollection rows = grid.Rows;
			if (rows == null) {
				return false;
			}
			int rowCount = rows.Count;
			// Only a new-flagged last row, below the fixed rows and equal to the entered row, can
			// be committed.
			if (rowCount <= 0 || this.CurrentRow < rows.Fixed || this.CurrentRow != rowCount - 1) {
				return false;
			}
			Row row = rows[this.CurrentRow];
			if (!row.IsNew) {
				return false;
			}
			RowColEventArgs args = new RowColEventArgs(this.CurrentRow, -1);
			// Handlers can veto the commit; nothing has changed at this point.
			grid.OnBeforeAddRow(args);
			if (args.Cancel) {
				return false;
			}
			// Unbound: the placeholder is turned into an ordinary row in place, by clearing its
			// selection, style and NewRow flag and then rebuilding the layout.
			if (!this.Owner.IsDataBound()) {
				row.Selected = false;
				row.Style = null;
				row.SetFlag(RowFlags.NewRow, false);
				rows.MarkDirty();
				rows.RebuildLayout(rows.Count - 1);
				grid.SelHandler.ClearRowBounds();
				if (row != null) {
					row.Invalidate();
				}
				// A fresh placeholder is appended below the committed row.
				this.SyncNewRow();
			} else {
				// Bound: the row is added through the core's rows rather than by converting the
				// placeholder.
				this.Owner.Rows.Add();
				grid.SelHandler.ClearRowBounds();
			}
			// An unchanged count is treated as a cancelled add: the cursor is reselected and
			// CancelAddRow is raised, yet true is still returned. For example, unbound with 6
			// rows, the sync appends a placeholder, giving 7, so AfterAddRow fires.
			if (rows.Count == rowCount) {
				grid.Select(grid.Row, grid.Col, true);
				grid.OnCancelAddRow(args);
			} else {
				grid.OnAfterAddRow(args);
				this.AddPending = true;
				this.RowAdded = true;
			}
			return true;
		}

		private bool CancelOnEscape(BrateTraBase grid) {
			// Every condition must hold: adding allowed, the cursor on the committed row just
			// above the placeholder, a row added this visit, and the row below the fixed rows.
			return this.AddAllowed && this.CurrentRow == this.NewRowIndex - 1 && this.RowAdded && grid.Row == this.CurrentRow && grid.Row >= grid.Rows.Fixed && this.TryCancelAddRow();
		}

		internal bool TryCancelAddRow() {
			BrateTraBase grid = this.Owner.Owner;
			if (!this.CanAddRow() || this.Busy) {
				return false;
			}
			RowCollection rows = grid.Rows;
			if (rows == null) {
				return false;
			}
			int rowCount = rows.Count;
			// Only the committed row just above the placeholder can be cancelled; the bounds
			// checks stop an index past the end or inside the fixed rows.
			if (rowCount <= 0 || this.CurrentRow != this.NewRowIndex - 1 || this.CurrentRow > rows.Count - 1 || this.CurrentRow < rows.Fixed) {
				return false;
			}
			Row row = rows[this.CurrentRow];
			if (row.IsNew) {
				return false;
			}
			// The cancel event is raised before removal, so handlers still see the row at
			// CurrentRow.
			grid.OnCancelAddRow(new RowColEventArgs(this.CurrentRow, -1));
			rows.RemoveRowAt(this.CurrentRow, true);
			rows.RebuildLayout(rows.Count - 1);
			// If the removal did not reduce the count, the cursor is reselected. RowAdded is
			// cleared, but AddPending is left as it is.
			if (rows.Count == rowCount) {
				grid.Select(grid.Row, grid.Col, true);
			}
			this.RowAdded = false;
			return true;
		}

		internal void Reset() {
			// Clears both indices and every flag except AddPending, which is set, then rebuilds
			// the placeholder from the current permissions.
			this.NewRowIndex = this.CurrentRow = -1;
			this.AddPending = true;
			this.Busy = this.Suppressed = this.Reentrant = this.RowAdded = false;
			this.SyncNewRow();
		}
	}
}
