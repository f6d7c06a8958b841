using C1.WPF.Core;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides handling of editing in the <see cref="C1GridControl"/>.
    /// </summary>
    internal class GridControlEditHandler
    {
        private C1GridControl Grid { get; set; }

        public bool FullEdit { get; private set; } = true;
        public bool Focus { get; private set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlEditHandler"/> class.
        /// </summary>
        public GridControlEditHandler(C1GridControl grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Gets the editor that is currently active.
        /// </summary>
        public FrameworkElement ActiveEditor { get; private set; }

        /// <summary>
        /// Gets the <see cref="GridControlRange"/> that represents the range where <see cref="ActiveEditor"/> is currently located in.
        /// </summary>
        public GridControlRange EditorRange { get; private set; }

        /// <summary>
        /// Requests editing state.
        /// </summary>
        /// <param name="row">The row index of the cell that should be edited.</param>
        /// <param name="col">The column index  of the cell that should be edited.</param>
        public bool StartEditing(int row, int col, bool fullEdit, bool focus)
        {
            // Any editor that is already open must close first, and that close cannot be
            // cancelled. If the current edit does not end, no new edit starts.
            if (!FinishEditing(false, false))
                return false;

            var range = new GridControlRange(row, col);
            // Editing works on the whole merged range. The cursor and editor are placed at the
            // merged range's top-left cell, not at the row and column that were passed in.
            range = Grid.Adapter.GetMergedRange(range);
            if (!(Grid.Adapter.AllowEditing(range)))
                return false;

            // A failure to move the cursor there stops the edit before any event is raised.
            if (!Grid.SetCursor(range.Row, range.Column))
                return false;

            var e = new GridControlEditEventArgs(true, range, null, false);
            Grid.Adapter.OnBeginningEdit(e);
            if (e.Cancel)
                return false;

            // Scrolling happens before the editor exists, so the cell is realized when the editor
            // is created.
            Grid.ScrollIntoView(range, 8d, false);

            // These values are stored before CreateCellEditor because OnCellEditorCreated reads
            // Focus and EditorRange.
            FullEdit = fullEdit;
            Focus = focus;
            EditorRange = range;
            CreateCellEditor();

            // If the adapter supplies no editor, the result is false, but EditorRange stays set.
            return ActiveEditor != null;
        }

        private void CreateCellEditor()
        {
            var editor = Grid.Adapter.CreateCellEditor(EditorRange);
            if(editor != null)
            {
                OnCellEditorCreated(editor);
            }
        }

        internal void OnCellEditorCreated(FrameworkElement editor)
        {
            // OnPrepareCellForEdit
            var e = new GridControlEditEventArgs(false, EditorRange, editor, false);
            Grid.Adapter.OnPrepareCellForEdit(e);

            ActiveEditor = editor;
            // ActiveEditor is set before the refresh, so the redrawn cells can find the editor
            // through ActiveEditor.
            RebindRange(EditorRange);
            // The layout update puts the editor into the visual tree before focusing it, because
            // focusing an element that is not yet laid out may not take.
            Grid.UpdateLayout();

            if (Focus)
                FocusEditor();

            // This handler is removed in FinishEditing. Without that, key presses on a reused
            // editor would reach the grid again.
            ActiveEditor.PreviewKeyDown += OnEntryKeyDown;
        }

        private async void FocusEditor()
        {
            // A TextBox is preferred, and its whole text is selected so that typing replaces the
            // value. Otherwise the first Control found gets focus.
            var textBox = ActiveEditor.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
            if (textBox != null)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
            else
            {
                var control = ActiveEditor.GetChildren(true, true).OfType<Control>().FirstOrDefault();
                if (control != null)
                    control.Focus();
            }
        }

        /// <summary>
        /// Requests to end editing.
        /// </summary>
        /// <param name="cancelEdits">Indicates whether the value in <see cref="ActiveEditor"/> should be commited to the source the data.</param>
        /// <param name="cancellable">Indicates whether the ending event can be cancelled.</param>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            // When nothing is being edited, there is nothing to end, and the call counts as
            // success.
            if (EditorRange == null)
                return true;

            var range = EditorRange;

            var e = new GridControlEditEventArgs(cancellable, range, ActiveEditor, cancelEdits);
            Grid.Adapter.OnCellEditEnding(e);

            // A non-cancellable end ignores e.Cancel, so the edit always closes in that case.
            bool acceptEditing = !cancellable || !e.Cancel;
            if (acceptEditing)
            {
                // The editor is copied before ActiveEditor is cleared, because OnEditEnded needs
                // it.
                var activeEditor = ActiveEditor;

                var textBox = ActiveEditor?.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();

                if (ActiveEditor != null)
                    ActiveEditor.PreviewKeyDown -= OnEntryKeyDown;

                Grid.Adapter.OnEditEnded(range, activeEditor, cancelEdits);

                // The state is cleared before the refresh and the ended event, so GetEditingState
                // returns false for the range while it is redrawn.
                ActiveEditor = null;
                EditorRange = null;

                // now accomodate the values that were speculatively written to the model's source
                // represent and normalize these adjustments the GridControlAdapterNotifyChange class
                Grid.Adapter.OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(range.Row));

                // The refresh covers the whole merged area, so cells that share the edited range
                // are redrawn too.
                Grid.Refresh(Grid.ExpandToMergedRanges(range));

                Grid.Adapter.OnCellEditEnded(new GridControlEditEventArgs(false, range, null, cancelEdits));

                // Focus goes back to the grid from the editor that is being removed.
                Grid.Focus();
            }

            return acceptEditing;
        }

        /// <summary>
        /// Requests a move of the editor if any.
        /// </summary>
        /// <param name="range"></param>
        internal void MoveRange(GridControlRange range)
        {
            // This only applies while an edit is open. A null range drops EditorRange, but
            // ActiveEditor stays set.
            if (EditorRange != null)
                EditorRange = range != null ? Grid.Adapter.GetMergedRange(range) : null;
        }

        private void RebindRange(GridControlRange range)
        {
            Grid.Refresh(range);
        }

        /// <summary>
        /// Determines whether a given range is within the current editor's range.
        /// </summary>
        /// <param name="range"></param>
        internal bool GetEditingState(GridControlRange range)
        {
            if (EditorRange == null)
                return false;

            // A negative row or column means a header. A column header counts as editing when the
            // editor covers that column, and a row header counts when the editor covers that row.
            if (range.Row < 0 && EditorRange.ContainsColumn(range.Column) || range.Column < 0 && EditorRange.ContainsRow(range.Row))
                return true;

            return range != null && EditorRange.Intersects(range);
        }

        private void OnEntryKeyDown(object sender, KeyEventArgs e)
        {
            var entry = sender as FrameworkElement;
            var textBox = (sender is FrameworkElement element ? element.GetChildren(true, true).OfType<TextBox>().FirstOrDefault() : null);

            if (textBox != null)
            {
                // Left reaches the grid only when the caret sits at the start with no selection.
                // Otherwise the TextBox moves the caret.
                if (e.Key == Key.Left)
                {
                    if (textBox.SelectionLength > 0 || textBox.SelectionStart != 0)
                    {
                        return;
                    }
                }

                // Right reaches the grid only when the caret is at the end of the text with no
                // selection.
                if (e.Key == Key.Right)
                {
                    if (textBox.SelectionLength > 0 || textBox.SelectionStart != textBox.Text.Length)
                    {
                        return;
                    }
                }
            }

            // Only navigation, commit and cancel keys go to the grid. All other keys stay with the
            // editor.
            switch (e.GetKey())
            {
                // these arrow keys have implications to some editor types
                // avoid their interception until evaulation for any of these editors is absent..
                case Key.Left:
                case Key.Right:
                case Key.Up:
                case Key.Down:
                case Key.PageDown:
                case Key.PageUp:
                case Key.Home:
                case Key.End:
                case Key.Enter:
                case Key.Escape:
                case Key.Tab:
                    break;
                default:
                    return;
            }

            var result = Grid.HandleKeyDown(e);
            // The key is marked handled only when the grid actually acted on it.
            e.Handled = result;
        }
    }
}
