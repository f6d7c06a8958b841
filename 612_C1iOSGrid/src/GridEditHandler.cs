using System;
using Foundation;
using System.Linq;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
	/// <summary>
	/// Owns at most one active cell editor at a time; EditorRange and ActiveEditor are set and
	/// cleared together.
	/// </summary>
	internal class GridEditHandler
	{
		private GridBase Grid { get; set; }

		public GridEditHandler(GridBase grid)
		{
			this.Grid = grid;
		}

		#region Active editor

		/// <summary>
		/// Gets the editor control that is active for editing
		/// </summary>
		public UIView ActiveEditor { get; private set; }

		/// <summary>
		/// Gets the range of the cell currently being edited.
		/// </summary>
		/// <value>
		/// The editor range
		/// </value>
		public GridCellRange EditorRange { get; private set; }

		/// <summary>
		/// Gets a value indicating whether in entire edit mode. Entire edit moves cursor horizontally according to the text edit rules
		/// </summary>
		/// <value>
		///   <c>true</c> if [full edit]; otherwise, <c>false</c>.
		/// </value>
		public bool FullEdit { get; private set; } = true;

		/// <summary>
		/// Starts editing the cell specified by indices.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <param name="col">Column index.</param>
		/// <param name="fullEdit">Indicates whether to start full edit or just to position the cursor</param>
		public bool StartEditing(int row, int col, bool fullEdit)
		{
			// Any current edit is committed first, not cancelled; if the grid refuses to end it,
			// the new edit does not start.
			if (!FinishEditing(false, false))
			{
				// not allowed to end current edit
				return false;
			}

			var range = new GridCellRange(row, col);
			// Editing targets the whole merged range, so the cursor and editor always sit on its
			// top-left cell.
			range = this.Grid.MergeManager.GetMergedRange(GridCellType.Cell, range);

			// check if allowed to edit this cell
			if (!this.Grid.CellFactory.AllowEditing(range))
				return false;

			// make cell current
			if (!this.Grid.SetCursor(range.Row, range.Column))
				return false;

			if (!this.Grid.OnBeginningEdit(range))
				return false;

			// The value 8 is a margin passed to ScrollIntoView.
			this.Grid.ScrollIntoView(range, 8, false);

			// create editor
			var editor = this.Grid.CellFactory.CreateCellEditor(range);
			if (editor != null)
			{
				this.Grid.OnPrepareCellForEdit(range, editor);
				// State is set before RebindRange so the rebound cells see this range as being
				// edited and can show the editor.
				this.FullEdit = fullEdit;

				// make cell editor active
				this.EditorRange = range;
				this.ActiveEditor = editor;
				RebindRange(range);

				// try to focus and select text if possible
				var textField = this.ActiveEditor.GetChildren(true).OfType<UITextField>().FirstOrDefault();
				if (textField != null)
				{
					textField.Focus();
					textField.SelectAll();
				}
				else
				{
					var control = this.ActiveEditor.GetChildren(true)
						.OfType<UIView>()
						.FirstOrDefault();
					control?.Focus();
				}

				// handle some keys when entry is focused
				var c1TextField = textField as C1TextField;
				if (c1TextField != null)
				{
					// Must be matched by the unsubscribe in FinishEditing, or key handlers pile up
					// on reused editors.
					c1TextField.KeyDown += OnEntryKeyDown;
				}

				//Handle zoom
				if (this.Grid.ZoomScale != 1)
				{
					var scale = (nfloat)this.Grid.ZoomScale * this.Grid.Window.Screen.Scale;
					editor.SetContentScaleFactor(scale);
				}
			}

			// Returns false when the factory supplies no editor, even though the cursor has
			// already moved.
			return this.ActiveEditor != null;
		}

		/// <summary>
		/// Finishes editing.
		/// </summary>
		/// <param name="cancelEdits">if set to <c>true</c> [cancel edits].</param>
		/// <param name="cancellable">if set to <c>true</c> user is allowed to cancel the operation.</param>
		/// <returns><code>true</code> if the operation is not cancelled.</returns>
		public bool FinishEditing(bool cancelEdits, bool cancellable)
		{
			// Nothing to finish counts as success, so callers can always chain a new edit.
			if (this.ActiveEditor == null)
				return true;

			var range = this.EditorRange;

			bool allowFinish = this.Grid.OnCellEditEnding(range, cancelEdits, cancellable);
			if (allowFinish)
			{
				// let's unsubscribe from KeyDown event
				var c1TextField = this.ActiveEditor.GetChildren(true)
					.OfType<UITextField>()
					.FirstOrDefault() as C1TextField;
				if (c1TextField != null)
				{
					c1TextField.KeyDown -= OnEntryKeyDown;
				}


				// commit changes to the bound data item
				this.Grid.CellFactory.OnEditEnded(range, this.ActiveEditor, cancelEdits);
				// Editor state is cleared before Refresh so redrawn cells no longer render in edit
				// mode.
				this.ActiveEditor = null;
				this.EditorRange = null;

				this.Grid.Refresh(this.Grid.ExpandToMergedRanges(
					this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range)));
				this.Grid.OnCellEditEnded(range, cancelEdits);

				// put the focus on the grid
				this.Grid.Focus();
			}

			return allowFinish;
		}

		#endregion

		#region Rebinding

		/// <summary>
		/// Rebinds a range of cells.
		/// </summary>
		/// <param name="range">The range.</param>
		private void RebindRange(GridCellRange range)
		{
			this.Grid.Rebind(this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));

			// Row headers of the edited rows are rebound too, so they can reflect the editing
			// state.
			for (int c = 0; c < this.Grid.CellFactory.RowHeaderColumnsCount; c++)
			{
				for (int r = range.Row; r <= range.Row2; r++)
				{
					this.Grid.Rebind(this.Grid.CellFactory.ConvertToGlobalRange(GridCellType.RowHeader, new GridCellRange(r, c)));
				}
			}
		}

		#endregion

		internal bool GetEditingState(GridCellRange range)
		{
			if (this.EditorRange == null) return false;

			// virtual entries on the border of cell virtualization panel
			if (range.Row < 0 && EditorRange.ContainsColumn(range.Column) ||
				range.Column < 0 && this.EditorRange.ContainsRow(range.Row))
				return true;

			// The null check comes after range has already been dereferenced above.
			return range != null && this.EditorRange.Intersects(range);
		}

		#region Event handlers

		/// <summary>
		/// Only navigation keys and Enter are forwarded; all other keys stay with the text field
		/// for typing.
		/// </summary>
		private void OnEntryKeyDown(object sender, UIKeyCommand e)
		{
			//We need to processing the keys that doesn't effect entering text, and also all of UIKeyModifierFlags, when TextField is active
			var key = e.GetKey();

			if (key == KeyboardEx.Up ||
				key == KeyboardEx.Down ||
				key == KeyboardEx.Left ||
				key == KeyboardEx.Right ||
				key == KeyboardEx.Home ||
				key == KeyboardEx.End ||
				key == KeyboardEx.PageUp ||
				key == KeyboardEx.PageDown ||
				key == KeyboardEx.Enter)
				this.Grid.HandleKeyDown(e);
		}
		#endregion
	}

}
