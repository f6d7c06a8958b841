/*
 * Maps hardware-keyboard commands to grid actions. A fixed set of UIKeyCommand objects, all bound
 * to one selector, is offered through GetCommands. HandleKeyDown decodes the key and modifiers
 * into navigation, editing or clipboard calls on Grid. Plain arrows and Tab move the cursor
 * through Navigate, which skips merged blocks and hidden rows or columns and then clamps to the
 * data area. Shifted arrows instead shrink the selection at the edge away from the cursor, or grow
 * it by one line on the moving side. Grid must be assigned before any key arrives, because every
 * path dereferences it.
 */
using C1.iOS.Core;
using Foundation;
using ObjCRuntime;
using UIKit;

namespace C1.iOS.Grid
{
	/// <summary>
	/// Handles keyboard messages for FlexGrid.
	/// </summary>
	internal class GridKeyboardHandlerBase
	{
		/// <summary>
		/// Every command below is bound to this one selector. A single responder method therefore
		/// receives them all, and HandleKeyDown tells them apart by key and modifiers.
		/// </summary>
		protected static readonly Selector selector = new Selector("OnKeyDown:");

		/// <summary>
		/// Start and commit share the Enter key and differ only by the Alt modifier. HandleKeyDown
		/// tests alt &amp;&amp; Enter before plain Enter.
		/// </summary>
		protected static readonly UIKeyCommand CommandStartEdit = UIKeyCommand.Create(KeyboardEx.Enter, UIKeyModifierFlags.Alternate, selector, new NSString("Edit"));
		protected static readonly UIKeyCommand CommandCommitEdit = UIKeyCommand.Create(KeyboardEx.Enter, default(UIKeyModifierFlags), selector, new NSString("Commit editing"));
		protected static readonly UIKeyCommand CommandCancelEdit = UIKeyCommand.Create(KeyboardEx.Escape, default(UIKeyModifierFlags), selector, new NSString("Cancel editing"));

		protected static readonly UIKeyCommand CommandLeft = UIKeyCommand.Create(KeyboardEx.Left, default(UIKeyModifierFlags), selector, new NSString("Left"));
		protected static readonly UIKeyCommand CommandRight = UIKeyCommand.Create(KeyboardEx.Right, default(UIKeyModifierFlags), selector, new NSString("Right"));
		protected static readonly UIKeyCommand CommandUp = UIKeyCommand.Create(KeyboardEx.Up, default(UIKeyModifierFlags), selector, new NSString("Up"));
		protected static readonly UIKeyCommand CommandDown = UIKeyCommand.Create(KeyboardEx.Down, default(UIKeyModifierFlags), selector, new NSString("Down"));

		protected static readonly UIKeyCommand CommandShiftLeft = UIKeyCommand.Create(KeyboardEx.Left, UIKeyModifierFlags.Shift, selector, new NSString("Extend selection to the left"));
		protected static readonly UIKeyCommand CommandShiftRight = UIKeyCommand.Create(KeyboardEx.Right, UIKeyModifierFlags.Shift, selector, new NSString("Extend selection to the right"));
		protected static readonly UIKeyCommand CommandShiftUp = UIKeyCommand.Create(KeyboardEx.Up, UIKeyModifierFlags.Shift, selector, new NSString("Extend selection upwards"));
		protected static readonly UIKeyCommand CommandShiftDown = UIKeyCommand.Create(KeyboardEx.Down, UIKeyModifierFlags.Shift, selector, new NSString("Extend selection to downwards"));

		protected static readonly UIKeyCommand CommandSelectAll = UIKeyCommand.Create(KeyboardEx.A, UIKeyModifierFlags.Command, selector, new NSString("Select all"));
		protected static readonly UIKeyCommand CommandCopy = UIKeyCommand.Create(KeyboardEx.C, UIKeyModifierFlags.Command, selector, new NSString("Copy"));
		protected static readonly UIKeyCommand CommandPaste = UIKeyCommand.Create(KeyboardEx.V, UIKeyModifierFlags.Command, selector, new NSString("Paste"));
		protected static readonly UIKeyCommand CommandCut = UIKeyCommand.Create(KeyboardEx.X, UIKeyModifierFlags.Command, selector, new NSString("Cut"));

		public GridBase Grid { get; set; }

		/// <summary>
		/// Returns true when the key is consumed and false to let it pass on. GridEditHandler
		/// forwards arrow, Home, End, Page and Enter keys from an active C1TextField here.
		/// </summary>
		protected internal virtual bool HandleKeyDown(UIKeyCommand e)
		{
			bool alt = e.IsAltPressed();
			bool command = e.IsCommandPressed();
			bool ctrl = e.IsCtrlPressed();
			bool shift = e.IsShiftPressed();
			var key = e.GetKey();

			#region Navigation

			// Shift+Tab moves left and Tab moves right. While a full-edit editor is open, arrows
			// are consumed but do nothing, whereas Tab still navigates. Shift+Tab passes
			// shift=true to Navigate, so with a range selection it adjusts the selection.
			if (key == KeyboardEx.Left || (shift && key == KeyboardEx.Tab))
			{
				if (this.Grid.EditorRange == null || !this.Grid.FullEdit || key == KeyboardEx.Tab) Navigate(-1, 0, shift);
				return true;
			}
			else if (key == KeyboardEx.Right || (key == KeyboardEx.Tab))
			{
				if (this.Grid.EditorRange == null || !this.Grid.FullEdit || key == KeyboardEx.Tab) Navigate(+1, 0, shift);
				return true;
			}
			else if (key == KeyboardEx.Up)
			{
				// Up and Down have no Tab form, so full edit always suppresses them.
				if (this.Grid.EditorRange == null || !this.Grid.FullEdit) Navigate(0, -1, shift);
				return true;
			}
			else if (key == KeyboardEx.Down)
			{
				if (this.Grid.EditorRange == null || !this.Grid.FullEdit) Navigate(0, +1, shift);
				return true;
			}

			#endregion

			#region Editing

			// F2 or Alt+Enter starts a full edit at the cursor only when no editor is open and a
			// cursor exists. Otherwise the key falls through and the method returns false.
			if (key == KeyboardEx.F2 || (alt && key == KeyboardEx.Enter))
			{
				if (this.Grid.EditorRange == null && this.Grid.CursorRange != null) return this.Grid.StartEditing(this.Grid.CursorRange.Row, this.Grid.CursorRange.Column, true);
			}
			else if (key == KeyboardEx.Enter)
			{
				// Enter commits and Escape cancels. The result is FinishEditing's answer, which is
				// false when the grid refused to end the edit.
				if (this.Grid.EditorRange != null) return this.Grid.FinishEditing(false);
			}
			else if (key == KeyboardEx.Escape)
			{
				if (this.Grid.EditorRange != null) return this.Grid.FinishEditing(true);
			}

			#endregion

			#region Commands

			if (key == KeyboardEx.A)
			{
				if (ctrl || command)
				{
					this.Grid.SelectAll();
					return true;
				}
			}
			else if (key == KeyboardEx.C || key == KeyboardEx.X)
			{
				if (ctrl || command)
				{
					this.Grid.Copy();
					return true;
				}
			}
			else if (key == KeyboardEx.V)
			{
				if (ctrl || command)
				{
					this.Grid.Paste();
					return true;
				}
			}

			#endregion

			// Keys without a branch here, including Delete from GetCommands, are reported as
			// unhandled.
			return false;
		}

		/// <summary>
		/// deltaX counts column steps and deltaY counts row steps. Callers always pass one of them
		/// as zero.
		/// </summary>
		private void Navigate(int deltaX, int deltaY, bool shift)
		{
			var cursor = this.Grid.CursorRange;
			if (cursor == null)
				return;

			var selection = this.Grid.Selection;

			// Bounds for clamping the new cursor to the data area.
			int maxRow = this.Grid.CellFactory.CellsRowsCount - 1;
			int maxCol = this.Grid.CellFactory.CellsColumnsCount - 1;

			// The selection is adjusted only with Shift, an existing selection and CellRange or
			// RowRange mode. In every other case the shifted key moves the cursor like a plain
			// arrow.
			if (shift && selection != null &&
				(this.Grid.SelectionMode == GridSelectionMode.CellRange ||
				 this.Grid.SelectionMode == GridSelectionMode.RowRange))
			{
				//Expand selection
				var oldRange = this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, selection);
				// The helpers work in global panel coordinates. They compare against
				// CellFactory.RowsCount and ColumnsCount and stop at the header counts, so the
				// selection cannot grow into headers.
				var cursorRange = this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, cursor);

				GridCellsPanelRange subtracted = null;
				GridCellsPanelRange movingCell = null;
				// The grid first tries to shrink on the side away from the cursor, and grows only
				// if that is not possible. The horizontal block overwrites the outputs, but never
				// runs together with this one.
				if (deltaY != 0)
				{
					//Try to Decrease selection vertically
					if (!ReduceSelectionVertically(oldRange, cursorRange, deltaY, out subtracted, out movingCell))
					{
						//Try to Extend selection vertically
						AugmentSelectionVertically(oldRange, cursorRange, deltaY, out subtracted, out movingCell);
					}
				}
				if (deltaX != 0)
				{
					//Try to Decrease selection horizontally
					if (!ReduceSelectionHorizontally(oldRange, cursorRange, deltaX, out subtracted, out movingCell))
					{
						//Try to Extend selection horizontally
						AugmentSelectionHorizontally(oldRange, cursorRange, deltaX, out subtracted, out movingCell);
					}
				}

				// Changes are applied only when a helper produced a range different from the old
				// one. The cursor stays where it is; only the selection changes. movingCell holds
				// -1 on its unused axis, and the view scrolls to it.
				if (subtracted != null && oldRange != subtracted)
				{
					this.Grid.Select(this.Grid.CellFactory.ConvertToPanelRange(subtracted).Item2, false, true);
					this.Grid.ScrollIntoView(this.Grid.CellFactory.ConvertToPanelRange(movingCell).Item2, 8, true);
				}
				return;
			}

			// Example: cursor (3,2), Down, row 4 hidden. SumRows returns 5, and Between keeps the
			// result within 0..maxRow.
			var r = new GridCellRange(MathEx.Between(0, maxRow, SumRows(cursor.Row, cursor.Column, deltaY)),
									  MathEx.Between(0, maxCol, SumColumns(cursor.Row, cursor.Column, deltaX)));
			// SetCursor may refuse the move. In that case nothing is scrolled or selected.
			if (this.Grid.SetCursor(r.Row, r.Column))
			{
				// The target is widened to its merged block, so the whole block is scrolled into
				// view and selected.
				var newRange = this.Grid.MergeManager.GetMergedRange(GridCellType.Cell, r);
				this.Grid.ScrollIntoView(newRange, 8, true);
				if (this.Grid.SelectionMode != GridSelectionMode.None)
					this.Grid.Select(newRange, false, true);
			}
		}

		/// <summary>
		/// The edge is the row opposite the direction of travel. Example: selection rows 2–5,
		/// pressing Down. If the cursor is at row 5, row 2 is dropped, leaving rows 3–5 with
		/// movingCell at row 3. If the cursor is at row 2, the edge holds it, so this returns false
		/// and the caller grows the selection instead.
		/// </summary>
		private bool ReduceSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
		{
			//[====|]
			//get top(or bottom) line
			var edge = new GridCellsPanelRange(deltaY > 0 ? selection.Row : selection.Row + selection.RowsCount - 1, selection.Column, 1, selection.ColumnsCount);
			//Expand to merged range
			edge = this.Grid.ExpandToMergedRanges(edge);

			// The edge was widened to merged ranges, so removing it never splits a merged block.
			// The cursor's own line is never removed.
			if (!edge.Intersects(cursor))
			{
				//Remove the top(or bottom) line from the selection
				newSelection = selection.SubstractRows(edge);
				//Delta cell is now only the top(or bottom) line
				movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
				return true;
			}

			newSelection = null;
			movingCell = null;
			return false;
		}

		private bool AugmentSelectionVertically(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaY, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
		{
			// Growing down is allowed while the bottom stays below RowsCount. Growing up stops at
			// ColumnHeaderRowsCount. Example: rows 4–5, Down, 10 rows in total: 6 < 10, so the new
			// range is rows 4–6 and movingCell is row 6.
			if ((deltaY > 0 && selection.Row + selection.RowsCount < this.Grid.CellFactory.RowsCount) ||
				(deltaY < 0 && selection.Row > this.Grid.CellFactory.ColumnHeaderRowsCount))
			{
				// Growing up starts the range one row earlier. Growing down keeps the start row
				// and adds one to the count.
				var r = new GridCellsPanelRange(deltaY > 0 ? selection.Row : selection.Row - 1, selection.Column, selection.RowsCount + 1, selection.ColumnsCount);
				newSelection = this.Grid.ExpandToMergedRanges(r);
				// Math.Max keeps the index at newSelection.Row if the merged range reports zero
				// rows.
				movingCell = new GridCellsPanelRange(deltaY > 0 ? newSelection.Row + System.Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);
				return true;
			}

			newSelection = null;
			movingCell = null;
			return false;
		}

		/// <summary>
		/// Horizontal mirror of ReduceSelectionVertically: it drops the left column for Right and
		/// the right column for Left.
		/// </summary>
		private bool ReduceSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
		{
			//[====/]
			//get left(or right) line
			int line = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
			var edge = new GridCellsPanelRange(selection.Row, line, selection.RowsCount, 1); ;
			//Expand to merged range
			edge = this.Grid.ExpandToMergedRanges(edge);

			if (!edge.Intersects(cursor))
			{
				//Remove the left(or right) line from the selection
				newSelection = selection.SubstractColumns(edge);
				//Delta cell is now only the left(or right) line
				movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
				return true;
			}

			newSelection = null;
			movingCell = null;
			return false;
		}

		private bool AugmentSelectionHorizontally(GridCellsPanelRange selection, GridCellsPanelRange cursor, int deltaX, out GridCellsPanelRange newSelection, out GridCellsPanelRange movingCell)
		{
			// Horizontal growth stops at the right edge and at RowHeaderColumnsCount, so
			// row-header columns are never added.
			if ((deltaX > 0 && selection.Column + selection.ColumnsCount < this.Grid.CellFactory.ColumnsCount) ||
				(deltaX < 0 && selection.Column > this.Grid.CellFactory.RowHeaderColumnsCount))
			{
				int line = deltaX > 0 ? selection.Column : selection.Column - 1;
				var r = new GridCellsPanelRange(selection.Row, line, selection.RowsCount, selection.ColumnsCount + 1);
				newSelection = this.Grid.ExpandToMergedRanges(r);
				movingCell = new GridCellsPanelRange(-1, deltaX > 0 ? newSelection.Column + System.Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
				return true;
			}

			newSelection = null;
			movingCell = null;
			return false;
		}


		/// <summary>
		/// Walks from row toward the sign of delta, jumping past the merged block that holds cur,
		/// and only visible rows use up a step. Example: row 3, +1, row 4 hidden, row 5 visible:
		/// the result is 5. If no visible row lies ahead, the starting row is returned.
		/// </summary>
		private int SumRows(int row, int column, int delta)
		{
			int result = row;
			int cur = row;
			while (System.Math.Abs(delta) > 0)
			{
				var mergedRange = this.Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(cur, column));

				cur = System.Math.Sign(delta) > 0 ? mergedRange.Row2 + 1 : mergedRange.Row - 1;
				// The bounds check comes before GetRowInfo, so no out-of-range index is ever
				// looked up.
				if (cur < 0 || cur >= this.Grid.CellFactory.CellsRowsCount)
					break;

				if (this.Grid.CellFactory.GetRowInfo(false, cur).IsVisible)
				{
					delta -= System.Math.Sign(delta);
					result = cur;
				}
			}

			return result;
		}

		/// <summary>
		/// Column version of SumRows. The fixed row is used for the merged-range lookups.
		/// </summary>
		private int SumColumns(int row, int column, int delta)
		{
			int result = column;
			int cur = column;

			while (System.Math.Abs(delta) > 0)
			{
				var mergedRange = this.Grid.MergeManager.GetMergedRange(GridCellType.Cell, new GridCellRange(row, cur));

				cur = System.Math.Sign(delta) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
				if (cur < 0 || cur >= this.Grid.CellFactory.CellsColumnsCount)
					break;

				if (this.Grid.CellFactory.GetColumnInfo(false, cur).IsVisible)
				{
					delta -= System.Math.Sign(delta);
					result = cur;
				}
			}

			return result;
		}

		#region Keyboard handling support

		/// <summary>
		/// While editing, only Commit and Cancel are offered. Arrows still reach HandleKeyDown
		/// through GridEditHandler's KeyDown hook.
		/// </summary>
		protected internal virtual UIKeyCommand[] GetCommands(bool isEditing)
		{
			if (isEditing)
			{
				return new[] { CommandCommitEdit, CommandCancelEdit };
			}

			return new[] { CommandStartEdit, CommandCommitEdit, CommandLeft, CommandRight, CommandUp, CommandDown, CommandShiftLeft, CommandShiftRight, CommandShiftUp, CommandShiftDown, CommandSelectAll, CommandCopy, CommandPaste, CommandCut, CommandDelete };
		}

		/// <summary>
		/// Static initializers run in textual order, so this one runs after selector has been set.
		/// </summary>
		protected static readonly UIKeyCommand CommandDelete = UIKeyCommand.Create(KeyboardEx.Delete, default(UIKeyModifierFlags), selector, new NSString("Delete"));

		#endregion
	}
}
