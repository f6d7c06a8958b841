/*
 * Runs the lifecycle of one in-place cell editor for a grid. StartEditing closes any open editor,
 * resolves the merged range, passes the grid's veto checks and asks the cell factory for an
 * editor. OnCellEditorCreated then stores that editor, rebinds the affected cells and hooks its
 * keys. While an edit is open, navigation keys typed into the editor are forwarded to the grid.
 * FinishEditing tears everything down in a fixed order and gives focus back to the grid.
 */
using C1.WPF.Core;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.Grid
{
    internal class GridEditHandler
    {
        private GridBase Grid
        {
            get;
            set;
        }

        /// <summary>
        /// FullEdit and Focus hold the flags passed to the latest StartEditing call; Focus is read
        /// when the editor is created.
        /// </summary>
        public bool FullEdit { get; private set; } = true;
        public bool Focus { get; private set; } = true;

        public GridEditHandler(GridBase grid)
        {
            Grid = grid;
        }

        public FrameworkElement ActiveEditor { get; private set; } = null;
        public GridCellRange EditorRange { get; private set; } = null;

        public bool StartEditing(int row, int col, bool fullEdit, bool focus)
        {
            // An open editor must end first; if ending it is refused, the new edit does not start.
            if (!FinishEditing(false, false))
                return false;

            GridCellRange range = new GridCellRange(row, col);
            
            // Editing a cell inside a merged block edits the whole block, so the later checks and
            // the stored range use the merged range.
            range = Grid.MergeManager.GetMergedRange(GridCellType.Cell, range);
            // Each check below can veto the edit; the cursor is moved before the beginning-edit
            // event is raised.
            if (!Grid.CellFactory.AllowEditing(range))
                return false;
            if (!Grid.SetCursor(range.Row, range.Column))
                return false;
            if (!Grid.OnBeginningEdit(range))
                return false;

            Grid.ScrollIntoView(range, 8, false);

            // The flags and EditorRange are stored before the editor is created because
            // OnCellEditorCreated reads both EditorRange and Focus.
            FullEdit = fullEdit;
            Focus = focus;

            EditorRange = range;
            CreateCellEditor();

            // True only when the factory produced an editor.
            return ActiveEditor != null;
        }

        private void CreateCellEditor()
        {
            var editor = Grid.CellFactory.CreateCellEditor(EditorRange);
            if (editor != null)
                OnCellEditorCreated(editor);
        }

        internal void OnCellEditorCreated(FrameworkElement editor)
        {
            Grid.OnPrepareCellForEdit(EditorRange, editor);
            ActiveEditor = editor;

            // Rebinds the edited cells and their row headers so they are redrawn now that an
            // editor is attached.
            RebindRange(EditorRange);

            // Forces a layout pass so the editor's visual children exist before FocusEditor
            // searches them.
            Grid.UpdateLayout();

            if (Focus)
            {
                FocusEditor();
            }
            ActiveEditor.PreviewKeyDown += OnEntryKeyDown;
        }

        private async void FocusEditor()
        {
            // Prefers the first TextBox inside the editor and selects all of its text, so typing
            // replaces it; otherwise focuses the first Control found.
            var entry = ActiveEditor.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
            if (entry != null)
            {
                bool focused = entry.Focus();
                entry.SelectAll();
            }
            else
            {
                var control = ActiveEditor.GetChildren(true, true).OfType<Control>().FirstOrDefault();
                if (control != null)
                {
                    bool focus = control.Focus();
                }
            }
        }

        /// <summary>
        /// Returns true when no edit is open or when the grid accepts the ending; on false the
        /// editor stays open and no state changes.
        /// </summary>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            if (EditorRange == null)
                return true;

            GridCellRange range = EditorRange;
            bool canceled = Grid.OnCellEditEnding(range, cancelEdits, cancellable);

            if (canceled)
            {
                var entry = ActiveEditor?.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
                if (entry != null)
                {
                }

                // Teardown order: unhook keys, let the factory end the edit, clear the state,
                // remeasure and redraw, raise the ended event, then return focus to the grid.
                if (ActiveEditor != null)
                    ActiveEditor.PreviewKeyDown -= OnEntryKeyDown;

                Grid.CellFactory.OnEditEnded(range, ActiveEditor, cancelEdits);

                ActiveEditor = null;
                EditorRange = null;

                // The edited row is reported as changed so its height can be remeasured, and the
                // merged global range is redrawn without the editor.
                Grid.CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(false, range.Row));
                Grid.Refresh(Grid.ExpandToMergedRanges(
                    Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range)));

                Grid.OnCellEditEnded(range, cancelEdits);

                Grid.Focus();
            }

            return canceled;
        }

        // Move to new range
        internal void MoveRange(GridCellRange range)
        {
            // Only an open edit is moved; a null range clears EditorRange but leaves ActiveEditor
            // set.
            if (EditorRange != null)
            {
                // Keep the same CellType
                EditorRange = range != null ? Grid.MergeManager.GetMergedRange(GridCellType.Cell, range) : null;
            }
        }

        /// <summary>
        /// Covers the cell range itself plus, for every row header column, the header cell of each
        /// row in the range.
        /// </summary>
        private void RebindRange(GridCellRange range)
        {
            Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));
            for (int i = 0; i < Grid.CellFactory.RowHeaderColumnsCount; i++)
                for (int r = range.Row; r <= range.Row2; r++)
                    Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.RowHeader, new GridCellRange(r, i)));
        }

        internal bool GetEditingState(GridCellRange range)
        {
            if (EditorRange == null)
                return false;
            // Header ranges use a negative index: a column header (Row < 0) counts as editing when
            // its column lies in the editor range, a row header when its row does.
            if (range.Row < 0 && EditorRange.ContainsColumn(range.Column) ||
                range.Column < 0 && EditorRange.ContainsRow(range.Row))
            {
                return true;
            }
            return range != null && EditorRange.Intersects(range);
        }

        private void OnEntryKeyDown(object sender, KeyEventArgs e)
        {
            var textbox = (sender as FrameworkElement)?.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
            if (textbox != null)
            {
                // Left and Right stay in the text box unless the caret sits at the matching edge
                // with nothing selected; for example, text "abc" with the caret at 3 passes Right
                // to the grid.
                if (e.Key == Key.Left && (textbox.SelectionLength > 0 || textbox.SelectionStart != 0))
                {
                    return;
                }
                if (e.Key == Key.Right && (textbox.SelectionLength > 0 || textbox.SelectionStart != textbox.Text.Length))
                {
                    return;
                }
            }

            var key = e.GetKey();
            // handle navigation keys and key down and directional keys events here to make new row work in accordance.
            bool handle = key == Key.Left || key == Key.Right || key == Key.Up || key == Key.Down || key == Key.PageDown || key == Key.PageUp
                || key == Key.Tab || key == Key.Enter || key == Key.Home || key == Key.End;// handle from editor.  
            // Handled mirrors the grid's answer, so keys the grid declines still reach the editor.
            if (handle)
            {
                var result = Grid.HandleKeyDown(e);
                e.Handled = result;
            }
        }
    }
}
