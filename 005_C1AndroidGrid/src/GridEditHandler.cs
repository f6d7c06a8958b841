using Android.Views;
using Android.Widget;
using C1.Android.Core;
using System.Linq;
using Android.Views.InputMethods;

namespace C1.Android.Grid
{
    /// <summary>
    /// Holds at most one active editor per grid and keeps the editing range, editor view and
    /// keyboard state together.
    /// </summary>
    internal class GridEditHandler
    {
        private GridBase Grid { get; set; }

        /// <summary>
        /// FullEdit starts as true and is only changed when an editor is created.
        /// </summary>
        public bool FullEdit { get; private set; } = true;

        public GridEditHandler(GridBase grid)
        {
            this.Grid = grid;
        }

        /// <summary>
        /// Hosts any cell editor, contains other AViews/ViewGroups.
        /// </summary>
        public View ActiveEditor { get; private set; }

        public GridCellRange EditorRange { get; private set; }

        /// <summary>
        /// Start to edit a cell.
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <param name="col">Column index.</param>
        /// <param name="fullEdit">Full editing contains changing the cursor, use false to activate primary-item only.</param>
        /// <returns></returns>
        public bool StartEditing(int row, int col, bool fullEdit)
        {
            // if another cell is already being edited, try to commit it
            if (!FinishEditing(false, false))
            {
                // A pending edit that cannot be committed blocks the new one, so the current
                // editor stays open.
                return false;
            }

            // make a new GridCellRange for the range
            GridCellRange rng = new GridCellRange(row, col);
            // extend a valid range if the range is merged
            rng = Grid.MergeManager.GetMergedRange(GridCellType.Cell, rng);

            // validate rowNew before moving cursor
            if (!Grid.CellFactory.AllowEditing(rng))
                return false;

            // start editing
            if (!Grid.SetCursor(rng.Row, rng.Column))
                return false;

            // notify start editing
            if (!Grid.OnBeginningEdit(rng))
            {
                // A handler of the beginning-edit notification can cancel editing here, after the
                // cursor has already moved.
                return false;
            }

            // make sure editing cell is shown
            Grid.ScrollIntoView(rng, 8, false);

            // create editor
            var edt = Grid.CellFactory.CreateCellEditor(rng);

            // bail on fail
            if (edt != null)
            {
                // notify that editor has been created
                Grid.OnPrepareCellForEdit(rng, edt);

                // activate editor
                this.FullEdit = fullEdit;
                // EditorRange is set before rebinding so that GetEditingState reports the new
                // cells as edited while they are rebound.
                this.EditorRange = rng;
                this.ActiveEditor = edt;

                // re-bind cells in the edit range so they look different when editing
                RebindRange(rng);

                // set focus on editor editor's AView or on one of its children
                var aviewForFocus = ActiveEditor.GetChildren(true, true).OfType<EditText>().FirstOrDefault();
                // The first EditText gets focus, selected text and the keyboard, so typing
                // replaces the whole value at once.
                if (aviewForFocus != null)
                {
                    // set and show focus
                    aviewForFocus.Focus();

                    // pick up value for editing
                    aviewForFocus.SelectAll();

                    // sure keyboard is shown
                    var imm = Grid.Context.GetSystemService(global::Android.Content.Context.InputMethodService) as InputMethodManager;
                    // The forced flag shows the keyboard even when the editor took focus from code
                    // rather than by touch.
                    imm.ShowSoftInput(aviewForFocus, ShowFlags.Forced);
                }
                else
                {
                    // Editors with no text field still receive focus on their first child view,
                    // but get no keyboard or key listener.
                    var firstChild = ActiveEditor.GetChildren(true, true).OfType<View>().FirstOrDefault();
                    firstChild?.Focus();
                }

                // capture some keys that may cause unexpected behavior
                aviewForFocus?.SetOnKeyListener(new KeyListener(OnEntryKeyDown));
            }

            // done
            return ActiveEditor != null;
        }

        /// <summary>
        /// Closes any active editor, committing or canceling the edits.
        /// </summary>
        /// <param name="cancelEdits">true to cancel edits, false to commit them.</param>
        /// <param name="cancellable">true if the event can be canceled.</param>
        /// <returns>false if event was canceled.</returns>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            // no editors active? OK!
            if (this.ActiveEditor == null)
                return true;

            // get active editing range
            GridCellRange rng = this.EditorRange;

            // notify finish editing
            bool e = Grid.OnCellEditEnding(rng, cancelEdits, cancellable);

            // A false result from the ending notification leaves the editor, keyboard and range
            // unchanged, and the false result is passed back to the caller.
            if (e)
            {
                // restore focus: hide keyboard as well
                var edt = this.ActiveEditor.GetChildren(true, true).OfType<EditText>().FirstOrDefault();
                if (edt != null)
                {
                    var imm = Grid.Context.GetSystemService(global::Android.Content.Context.InputMethodService) as InputMethodManager;
                    // The keyboard is hidden with the editor's window token before the editor is
                    // detached.
                    imm.HideSoftInputFromWindow(edt.WindowToken, 0);
                }

                // immediately clear key listener
                if (edt != null)
                {
                    // The key listener is removed before the factory is notified, so navigation
                    // keys can no longer reach the grid through this editor.
                    edt.SetOnKeyListener(null);
                }

                // notify the factory that editor is gone
                Grid.CellFactory.OnEditEnded(rng, this.ActiveEditor, cancelEdits);

                // hide the editor
                this.ActiveEditor = null;
                // The range is cleared before refreshing, so the rebound cells lose their editing
                // look.
                this.EditorRange = null;

                // re-bind cell if it was created from the editor
                GridCellsPanelRange globalRange = Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, rng);
                // Auto-height rows are invalidated so the new value can change the row height.
                if (Grid.CellFactory.IsRowAutoHeight(rng.Row))
                {
                    Grid.CellFactory.InvalidateRows(globalRange.Row, 1);
                }
                // The refresh is widened to the merged ranges so spanned cells redraw as a whole.
                Grid.Refresh(Grid.ExpandToMergedRanges(globalRange));

                // notify finished editing
                Grid.OnCellEditEnded(rng, cancelEdits);

                // shifting focus from editor to the grid
                Grid.Focus();
            }

            // done
            return e;
        }

        /// <summary>
        /// Moves the editor range to new range.
        /// </summary>
        /// <param name="range">The new range where editor should be positioned.</param>
        internal void MoveRange(GridCellRange range)
        {
            if (this.EditorRange != null)
            {
                // The range only follows moves while an edit is active; a null range clears it,
                // otherwise it is widened to the merged cell.
                this.EditorRange = range != null ? Grid.MergeManager.GetMergedRange(GridCellType.Cell, range) : null;
            }
        }

        // re-bind cell, including row and column headers
        private void RebindRange(GridCellRange range)
        {
            // rebind cell content
            Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));

            // rebind row header content
            for (var col = 0; col < Grid.CellFactory.RowHeaderColumnsCount; col++)
            {
                // Row headers for every row in the edit range are rebound so they can show the
                // editing state.
                for (var row = range.Row; row <= range.Row2; row++)
                {
                    Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.RowHeader,
                        new GridCellRange(row, col)));
                }
            }
        }

        /// <summary>
        /// Returns True if the specified cell or header is currently being edited.
        /// </summary>
        /// <param name="range">The specified cell.</param>
        /// <returns>True if the cell is in edit mode.</returns>
        internal bool GetEditingState(GridCellRange range)
        {
            // Without an active edit or a range, nothing counts as being edited.
            if (this.EditorRange == null || range == null)
            {
                return false;
            }

            // A negative row or column marks a header; it counts as edited when its column or row
            // lies in the edit range.
            if (((range.Row < 0) && this.EditorRange.ContainsColumn(range.Column)) ||
                ((range.Column < 0) && this.EditorRange.ContainsRow(range.Row)))
            {
                return true;
            }

            return range != null && this.EditorRange.Intersects(range);
        }

        private bool OnEntryKeyDown(View v, Keycode keyCode, KeyEvent e2)
        {
            // handle key down events only
            if (e2.Action != KeyEventActions.Down)
                return false;

            // let the editor move the caret inside its text
            var edt = v as EditText;
            if (keyCode == Keycode.DpadLeft)
            {
                // Left stays in the text field while a selection exists or the caret is not at the
                // start.
                if (edt.HasSelection || edt.SelectionStart != 0)
                {
                    return false;
                }
            }

            if (keyCode == Keycode.DpadRight)
            {
                // Right is passed on only when nothing is selected and the caret is at the end of
                // the text.
                if (edt.HasSelection || edt.SelectionEnd != edt.Text.Length)
                {
                    return false;
                }
            }

            View.KeyEventArgs args = new View.KeyEventArgs(false, keyCode, e2);
            var normalized = args.GetKey();
            // Navigation, Enter and Tab keys go to the grid and are marked handled, so the text
            // field never receives them.
            if (normalized == Keycode.DpadUp ||
                normalized == Keycode.DpadDown ||
                normalized == Keycode.DpadLeft ||
                normalized == Keycode.DpadRight ||
                normalized == Keycode.Home ||
                normalized == Keycode.MoveEnd ||
                normalized == Keycode.PageUp ||
                normalized == Keycode.PageDown ||
                normalized == Keycode.Enter ||
                normalized == Keycode.Tab)
            {
                Grid.HandleKeyDown(args);
                return true;
            }
            
            // Other keys are left to the editor for normal typing.
            return false;
        }
    }
}
