/*
 * Runs in-cell editing for the grid. StartEditing closes any current edit, resolves the merged
 * range, checks with the adapter and raises a cancellable beginning event, then has the adapter
 * build an editor. The editor and its range stay as shared state until FinishEditing raises the
 * ending event, unhooks the key handlers, tells the adapter the edit ended, re-measures the row
 * and refreshes the cell. Navigation, Tab, Escape and Enter keys pressed inside the editor are
 * passed to the grid's own key handling.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.Core;
using System.Linq;

namespace C1.WPF.Grid
{
    internal class GridControlEditHandler
    {
        private C1GridControl Grid { get; set; }

        public bool FullEdit { get; private set; } = true;

        public bool Focus { get; private set; } = true;

        public GridControlEditHandler(C1GridControl grid)
        {
            Grid = grid;
        }

        public FrameworkElement ActiveEditor { get; private set; }

        public GridControlRange EditorRange { get; private set; }
        
        /// <summary>
        /// Returns false when the previous edit refuses to close, editing is not allowed, the
        /// cursor cannot move or a handler cancels; otherwise true only if the adapter produced an
        /// editor.
        /// </summary>
        public bool StartEditing(int row, int col, bool fullEdit, bool focus, bool disableAnimation)
        {
            // Passing cancellable as true lets an ending handler veto closing the previous edit,
            // which aborts this start.
            if (!FinishEditing(false, true))
                return false;

            var editorRange = new GridControlRange(row, col);
            editorRange = Grid.Adapter.GetMergedRange(editorRange);
            if (!Grid.Adapter.AllowEditing(editorRange))
                return false;

            if (!Grid.SetCursor(editorRange.Row, editorRange.Column))
                return false;

            GridControlEditEventArgs e1 = new GridControlEditEventArgs(true, editorRange, null, false);
            Grid.Adapter.OnBeginningEdit(e1);
            if (e1.Cancel)
                return false;

            Grid.ScrollIntoView(editorRange, 8, disableAnimation);
            // These are stored before CreateCellEditor because OnCellEditorCreated reads both
            // EditorRange and Focus.
            FullEdit = fullEdit;
            Focus = focus;
            EditorRange = editorRange;

            //Provide the users a way to intercept the creation of cell editor instead of just directly bind the editor.
            CreateCellEditor(); 

            return ActiveEditor != null;
        }

        private void CreateCellEditor()
        {
            var editor = Grid.Adapter.CreateCellEditor(EditorRange);
            if (editor != null)
                OnCellEditorCreated(editor);
        }

        internal void OnCellEditorCreated(FrameworkElement editor)
        {
            // The prepare event is raised before ActiveEditor is set, and the layout update runs
            // before focusing so the editor is in the visual tree when it takes focus.
            GridControlEditEventArgs e = new GridControlEditEventArgs(false, EditorRange, editor, false);
            Grid.Adapter.OnPrepareCellForEdit(e);

            ActiveEditor = editor;
            RebindRange(EditorRange);

            Grid.UpdateLayout();
            if (Focus)
            {
                FocusEditor();
            }

            ActiveEditor.PreviewKeyDown += OnPreviewEntryKeyDown;
            // Registered with handledEventsToo set to true, so OnEntryKeyDown still runs when the
            // editor has already marked the key as handled.
            ActiveEditor.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnEntryKeyDown), true);
        }

        /// <summary>
        /// Prefers the first TextBox and selects all of its text; otherwise it focuses the first
        /// Control found, if there is one.
        /// </summary>
        private async void FocusEditor()
        {
            var box = ActiveEditor.GetChildren<TextBox>().FirstOrDefault();
            if (box != null)
            {
                box.Focus();
                box.SelectAll();
            }
            else
            {
                var ctrl = ActiveEditor.GetChildren<Control>().FirstOrDefault();
                ctrl?.Focus();
            }
        }

        /// <summary>
        /// Returns true at once when no edit is active; the editor's value is passed on to the
        /// adapter along with cancelEdits.
        /// </summary>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            if (EditorRange == null)
                return true;

            GridControlRange editedRange = EditorRange;

            GridControlEditEventArgs e2 = new GridControlEditEventArgs(cancellable, editedRange, ActiveEditor, cancelEdits);
            Grid.Adapter.OnCellEditEnding(e2);
            if (cancellable && e2.Cancel)
                return false;

            if (ActiveEditor != null)
            {
                ActiveEditor.PreviewKeyDown -= OnPreviewEntryKeyDown;
                ActiveEditor.RemoveHandler(FrameworkElement.KeyDownEvent, new KeyEventHandler(OnEntryKeyDown));
            }


            Grid.Adapter.OnEditEnded(editedRange, ActiveEditor, cancelEdits);
            ActiveEditor = null;
            // From here on, GetEditingState returns false for every range.
            EditorRange = null;

            // Uses the default count of 1, so only the edited row is reported as a size change.
            Grid.Adapter.OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(editedRange.Row));

            Grid.Focus();

            Grid.Refresh(Grid.Adapter.GetMergedRange(editedRange), true);
            Grid.Adapter.OnCellEditEnded(new GridControlEditEventArgs(false, editedRange, null, cancelEdits));
            return true;
        }

        internal void MoveRange(GridControlRange range)
        {
            if (EditorRange != null)
            {
                // Only takes effect while an edit is active; a null range clears EditorRange
                // without raising any ending events.
                EditorRange = range != null ? Grid.Adapter.GetMergedRange(range) : null;
            }
        }

        private void RebindRange(GridControlRange range)
        {
            Grid.Refresh(range, true);
        }

        internal bool GetEditingState(GridControlRange range)
        {
            if (EditorRange == null)
                return false;
            // A negative row matches any range whose column lies in the edited range, and a
            // negative column does the same for rows. For example, with the editor at column 3,
            // the range (-1, 3) returns true.
            if (range.Row < 0 && EditorRange.ContainsColumn(range.Column)
                || range.Column < 0 && EditorRange.ContainsRow(range.Row))
                return true;
            return range != null && EditorRange.Intersects(range);
        }

        private void OnPreviewEntryKeyDown(object sender, KeyEventArgs e)
        {
            
            var box = (sender as FrameworkElement)?.GetChildren<TextBox>().FirstOrDefault();
            if (box is not null)
            {
                // Left at caret position 0 and Right at the end of the text, with nothing
                // selected, are forwarded so the key can leave the cell; any other arrow press
                // only moves the caret inside the TextBox.
                if (e.Key == Key.Left && box.SelectionLength == 0 && box.SelectionStart == 0)
                {
                    OnEntryKeyDown(sender, e);
                }
                else if (e.Key == Key.Right && box.SelectionLength == 0 && box.SelectionStart == box.Text.Length)
                {
                    OnEntryKeyDown(sender, e);
                }
            }
        }

        private void OnEntryKeyDown(object sender, KeyEventArgs e)
        {
            
            var key = KeyboardEx.GetKey(e);

            var handled = e.Handled;

            // Since && binds tighter than ||, Tab, Escape and Enter are forwarded even when the
            // key is already handled, while arrows, Home, End and paging keys are forwarded only
            // when it is not.
            if (!handled && (key is Key.Up or Key.Down || key is Key.Left or Key.Right || 
                key is Key.Home or Key.End or Key.PageDown or Key.PageUp) ||
                key is Key.Tab or Key.Escape or Key.Enter) 
            {
                handled = Grid.HandleKeyDown(e);
                e.Handled = handled;
            }
        }
    }
}
