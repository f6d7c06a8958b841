using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Util;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.FlexGrid
{
    internal partial class EditHandler
    {
        /// <summary>
        /// Owning grid; every editing decision reads its selection, rows, columns and collection
        /// view.
        /// </summary>
        private BrateTra _grid;
        private FrameworkElement _editor;
        /// <summary>
        /// Cell value captured just after the editor is activated, so it reflects any changes made
        /// by the BeginningEdit handlers.
        /// </summary>
        private object _editCellOriginalValue;

        public FrameworkElement ActiveEditor
        {
            get
            {
                return _editor;
            }
        }

        private CellRange _editRange;
        public CellRange EditorRange
        {
            get
            {
                return _editRange;
            }
        }

        /// <summary>
        /// No code shown here sets this, so it stays false unless the other part of the class
        /// assigns it.
        /// </summary>
        internal bool ActivatingEditor
        {
            get;
            private set;
        }

        /// <summary>
        /// Checks run cheapest first: grid, then bounds, then column and row, then binding mode;
        /// any failure returns false.
        /// </summary>
        public bool AllowEditing(int row, int col)
        {
            // can't edit if read only
            if (_grid.IsReadOnly)
            {
                return false;
            }

            // check if row/col are valid
            if (row < 0 || col < 0 || row > _grid.Rows.Count - 1 || col > _grid.Columns.Count - 1)
            {
                return false;
            }

            // can't edit if column or row are read only
            if (_grid.Columns[col].IsReadOnly ||
                _grid.Rows[row].IsReadOnly)
            {
                return false;
            }

            // can't edit if binding mode is OneWay or OneTime
            var binding = _grid.Columns[col].Binding;
            if (binding != null)
            {
                if (binding.Mode == BindingMode.OneWay || binding.Mode == BindingMode.OneTime)
                {
                    return false;
                }
            }

            // if we got this far, must be OK!
            return true;
        }

        /// <summary>
        /// Returns true only when an editor was created and shown; a false return leaves no new
        /// editor active.
        /// </summary>
        public bool StartEditing(bool fullEdit, int row, int col)
        {
            // finish any current editing

            if (!FinishEditing(false))
            {
                return false;
            }
            // check that row & col are valid
            CellRange rng = new CellRange(row, col);
            if (!_grid.IsRangeValid(rng))
            {
                return false;
            }

            // expand selection to merged range
            CellRange merged = _grid.GetMergedRange(_grid.Cells, rng);
            row = merged.Row;
            col = merged.Column;

            // make sure we can edit this cell
            if (!AllowEditing(row, col))
            {
                return false;
            }

            // remember which row we're editing
            Row rowEdit = _grid.Rows[row];

            // raise BeginningEdit event
            _grid.EditCanceled = false;
            CellEditEventArgs e = new CellEditEventArgs(_grid.Cells, merged, null, false);
            _grid.OnBeginningEdit(e);
            if (e.Cancel)
            {
                _grid.EditCanceled = true;
                return false;
            }

            // apply selection (in case user changed it during BeginningEdit)
            CellRange sel = _grid.Selection;
            if (sel.Row != row || sel.Column != col)
            {
                _grid.Select(row, col, false);
            }

            // make sure current cell is visible (user could have scrolled during BeginningEdit)
            _grid.ScrollIntoView(row, col);

            // also make sure we can still edit this cell!
            if (!AllowEditing(row, col))
            {
                return false;
            }

            // but only if the row has not been moved (sort, etc.)
            // we shouldn't start editor in this case
            if (rowEdit != _grid.Rows[row])
            {
                IEditableCollectionView cv = _grid.CollectionView as IEditableCollectionView;
                if (cv == null || _grid.Rows[row].DataItem != cv.CurrentAddItem)
                {
                    return false;
                }
            }

            // if row has an item source, we need to "edit" the item
            // (so the backing data knows we're editing)
            object item = _grid.Rows[row].DataItem;
            // Merged ranges skip EditItem, so the data source is told of row edits only for single
            // cells.
            if (item != null && merged.IsSingleCell)
            {
                IEditableCollectionView cv = _grid.CollectionView as IEditableCollectionView;
                if (cv != null && cv.CurrentEditItem != item)
                {
                    cv.EditItem(item);

                    // now also check if we can still edit this cell!
                    if (!AllowEditing(row, col))
                    {
                        return false;
                    }
                }
            }

            // get the cell's editor
            var factory = _grid.GetCellFactory();
            _editor = factory.CreateCellEditor(_grid, CellType.Cell, merged);

            // Suggestions are added only when the combo has no items of its own, leaving
            // factory-supplied lists untouched.
            if (_grid.AutoComplete)
            {
                C1FlexComboBox combo = _editor.GetFirstChildOfType<C1FlexComboBox>();
                if (combo != null && !combo.HasItems())
                {
                    AddAutoCompleteItems(row, col, combo);
                }
            }

            if (_editor != null)
            {
                // prepare editor
                e = new CellEditEventArgs(_grid.Cells, merged, _editor, false);
                _grid.OnPrepareCellForEdit(e);
                // activate editor
                _editRange = merged;
                _fullEdit = fullEdit;
                // With frozen rows or columns the editor must go in the panel that owns the cell,
                // with the range mapped to that panel.
                if (!_grid.HasFrozen)
                {
                    _grid.Cells.ActivateEditor(_editor, _editRange);
                }
                else
                {
                    GridPanel panel = _grid.GetGridPanel(_editRange);
                    var range = panel.GetSpecialCellRange(_editRange);
                    panel.ActivateEditor(_editor, range);
                }
                // Hooked before focusing so the first key reaching the editor is already handled.
                _editor.KeyDown += _editor_KeyDown;
                ActivateEditor();
            }

            // remember the value before editing
            _editCellOriginalValue = _grid.Rows[row][col];

            // return true if we got an editor
            return _editor != null;
        }

        // fill the combo's drop-down with values already present in the column
        private void AddAutoCompleteItems(int row, int col, C1FlexComboBox cmb)
        {
            // Suggestions are built only for string, enum, object or unknown column types; typed
            // numbers or dates get none.
            Type type = TypeEx.GetNonNullableType(_grid.Columns[col].DataType);
            bool isEnum = type != null && type.GetTypeInfo().IsEnum;
            if (type == null || type == typeof(object) || type == typeof(string) || isEnum)
            {
                // collect up to 100 distinct values, starting with the row above
                int count = _grid.Rows.Count;
                var values = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
                // Stops at 100 distinct values or after visiting every row once.
                for (int i = 0; i < count && values.Count < 100; i++)
                {
                    // Walks upward from the row above and wraps; e.g. count 5, row 2 visits 1, 0,
                    // 4, 3, 2.
                    int index = (count + row - i - 1) % count;
                    object value = _grid[index, col];
                    if (value != null)
                    {
                        // Keys compare ignoring case, so "abc" and "ABC" give one entry, the first
                        // one met.
                        values[value.ToString()] = true;
                    }
                }
                if (values.Count > 0)
                {
                    cmb.DropDownItems = values.Keys.ToArray();
                    cmb.IsDropDownEnabled = false;
                }
            }
        }

        // check whether the edited columns affect the grouping
        private bool NeedGroupRefresh()
        {
            var view = _grid.CollectionView as IC1CollectionView;
            if (view != null && view.GroupDescriptions != null)
            {
                foreach (GroupDescription gd in view.GroupDescriptions)
                {
                    var pgd = gd as PropertyGroupDescription;
                    if (pgd == null)
                    {
                        return true;
                    }
                    for (int c = _editRange.LeftColumn; c <= _editRange.RightColumn; c++)
                    {
                        // Only columns inside the edit range count; names are compared ignoring
                        // case.
                        if (string.Equals(_grid.Columns[c].BoundPropertyName, pgd.PropertyName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private bool _fullEdit;

        private void ActivateEditor()
        {
            if (_editor != null)
            {
                Control ctl = _editor.GetFirstChildOfType<Control>();
                if (ctl != null)
                {
                    // Focus is set now and again after pending dispatcher work, since layout of a
                    // new editor can take focus away.
                    Util.Util.SetFocus(ctl);
                    var textBox = ctl.GetFirstChildOfType<TextBox>();
                    if (textBox != null)
                    {
                        textBox.SelectAll();
                    }
                    var action = _grid.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        Util.Util.SetFocus(ctl);
                    });
                }
            }
        }
        // Joined from 459_C1's copy of this class (the earlier version), which alone holds FinishEditing.
        /// <summary>
        /// Returns true when no editor is open. A range that became invalid, or a cancel from
        /// CellEditEnding, restores the saved value instead of committing.
        /// </summary>
        public bool FinishEditing(bool cancel = false)
        {
            bool needCVRefresh = false;

            // check we're editing
            if (_editor == null)
            {
                return true;
            }

            // invalid ranges should be canceled
            if(!_grid.IsRangeValid(_editRange))
            {
                cancel = true;
            }

            // notify (and maybe cancel)
            var e = new CellEditEventArgs(_grid.Cells, _editRange, _editor, cancel);
            _grid.OnCellEditEnding(e);
            // A handler may turn a commit into a cancel, but can never turn a cancel back into a
            // commit.
            cancel |= e.Cancel;

            // get value from editing control
            if (cancel)
            {
                if(_grid.IsRangeValid(_editRange))
                {
                    _grid.Rows[e.Row].UpdateErrors();
                    if (_editRange.IsSingleCell)
                    {
                        _grid[e.Row, e.Column] = _editCellOriginalValue;
                    }
                }
            }
            else
            {
                object value;
                // One value is written to every cell of a merged range, each converted for its own
                // column.
                if (!_editRange.IsSingleCell)
                {
                    // apply single edited value to all cells in range...
                    value = Util.Util.GetValueFromBindings(_editor);
                    foreach (var rcell in _editRange.Cells)
                    {
                        _grid[rcell.Row, rcell.Column] = _grid.StringToNumber(value, rcell.Column);
                    }

                    // Checked before _editRange is cleared below, because NeedGroupRefresh reads
                    // its columns.
                    needCVRefresh = NeedGroupRefresh();
                }
                else if(_grid.Columns[e.Column].Binding == null || _grid.Rows[e.Row].DataItem == null)
                {
                    // standalone editor always accepts changes
                    value = Util.Util.GetValueFromBindings(_editor);
                    _grid[e.Row, e.Column] = _grid.StringToNumber(value, e.Column); // can fail...
                }
                else
                {
                    // get value from editor/binding to validate validation rules in time
                    Util.Util.UpdateBindingSource(_editor);
                    _grid.Rows[e.Row].UpdateErrors();
                }
            }

            // clear original value we saved, we will not restore them anymore (if it was restored, it should be equal to the current value)
            _editCellOriginalValue = null;

            // done with event
            _grid.OnCellEditEnded(e);
            if (_editor != null)
            {
                _editor.KeyDown -= _editor_KeyDown;
            }
            // clear editor reference & invalidate old editor range
            _editor = null;
            // The old range is invalidated before it is cleared, so the cells redraw without the
            // editor.
            _grid.Cells.Invalidate(_editRange);
            _editRange = CellRange.Empty;

            // no longer edited (if any modifications are pending, update CV)
            var col = e.Column < 0 || e.Column >= _grid.Columns.Count ? null : _grid.Columns[e.Column];
            _grid.UpdateAggregates(col, false);

            var cvChanged = _grid.CollectionView as IC1CollectionView;
            if(needCVRefresh && cvChanged != null)
            {
                var editable = _grid.CollectionView as IEditableCollectionView;
                // The view is refreshed only when no item is still being edited or added;
                // otherwise the refresh waits for the row commit.
                if(editable == null || !editable.IsAddingNew && !editable.IsEditingItem)
                {
                    // IsCommitting marks the refresh as coming from this handler while it runs.
                    _grid.IsCommitting = true;
                    try
                    {
                        cvChanged.Refresh();
                    }
                    catch {
                        // catch any exceptions when SourceCollection is snapshot.
                    }
                    
                    _grid.IsCommitting = false;
                }
            }

            // done
            return true;
        }
        /// <summary>
        /// Triggers the row events.
        /// </summary>
        internal bool TriggerRowEvents(bool cancel)
        {
            IEditableCollectionView cv = _grid.CollectionView as IEditableCollectionView;
            // Uses the selected row, not the edit range, so the selection must still be on the
            // edited row.
            var rowRng = new CellRange(_grid.Selection.Row, -1);
            CellEditEventArgs e = new CellEditEventArgs(_grid.Cells, rowRng, _editor, cancel);
            if (cv != null)
            {
                if (cv.IsEditingItem || cv.IsAddingNew)
                {
                    // raise row edit ending
                    _grid.OnRowEditEnding(e);
                    if (e.Cancel)
                    {
                        return false;
                    }

                    // cancel changes at the data source
                    if (cv.IsEditingItem)
                    {
                        try
                        {
                            // Flag is cleared in finally so an exception from the view does not
                            // leave the grid stuck in committing state.
                            _grid.IsCommitting = true;
                            // Falls back to committing when the view cannot cancel.
                            if (cancel && cv.CanCancelEdit)
                            {
                                cv.CancelEdit();
                            }
                            else
                            {
                                cv.CommitEdit();
                            }
                        }
                        finally
                        {
                            _grid.IsCommitting = false;
                        }
                    }

                    // raise row edit ended
                    _grid.OnRowEditEnded(e);
                    if (_grid.CollectionView != null && _grid.ShowErrors)
                    {
                        _grid.Cells.Invalidate(new CellRange(rowRng.Row, -1));
                        _grid.RowHeaders.Invalidate(new CellRange(rowRng.Row, -1));
                    }
                }
            }
            return true;
        }
        private bool CommitRowChanges(bool cancel)
        {
            // Returns false when the cell edit refuses to end or the row events are canceled.
            if (!FinishEditing(cancel))
                return false;
            // raise events
            return TriggerRowEvents(cancel);
        }

        private void _grid_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            // handle F2 and ESC to start/cancel editing 
            var sel = _grid.Selection;
            switch (e.Key)
            {
                case VirtualKey.Escape:
                    var cv = _grid.CollectionView as IEditableCollectionView;
                    if (cv != null)
                    {
                        // Escape on a new row drops it outright; on an existing row it cancels
                        // both cell and row changes.
                        if (cv.IsAddingNew)
                        {
                            cv.CancelNew();
                            e.Handled = true;
                            break;
                        }
                        else if (cv.IsEditingItem)
                        {
                            e.Handled = CommitRowChanges(true);
                            break;
                        }
                    }
                    break;
                case VirtualKey.F2:
                    if (!_grid.IsRangeValid(sel))
                    {
                        break;
                    }
                    e.Handled = StartEditing(true, sel.Row, sel.Column);
                    break;
                default:
                    // start editing w/o losing current key (BrateTra-539)
                    if (WantsInputKey(e) && ActiveEditor == null &&
                        e.OriginalSource == _grid && !Kbd.IsControlPressed())
                    {
                        // The key is not marked handled, so it carries on to the newly focused
                        // text box and becomes its first character.
                        _grid.StartEditing(false);
                        // Assumes an editor was created; a failed start leaves _editor null here.
                        var tb = _editor.GetFirstChildOfType<TextBox>();
                        if (tb != null)
                        {
                            Util.Util.SetFocus(tb);
                            tb.SelectAll();
                        }
                        else if (e.Key == VirtualKey.Space)
                        {
                            // toggle check boxes with the space key
                            var chk = _editor.GetFirstChildOfType<CheckBox>();
                            if (chk != null)
                            {
                                // A null (indeterminate) check state becomes checked.
                                chk.IsChecked = chk.IsChecked.HasValue ? !chk.IsChecked.Value : true;
                            }
                        }
                    }
                    break;
            }
        }

        private void _grid_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                case VirtualKey.Enter:
                    {
                        // Skipped when another handler already processed Enter; the flag is reset
                        // at the end either way.
                        if (!_grid.EnterKeyHandled)
                        {
                            // hack to update currency position when user presses
                            // Enter key on a list of CheckBoxes (W1-5179)
                            if (_grid.CollectionView != null && _grid.CollectionView.CurrentItem != _grid.SelectedItem)
                            {
                                var item = _grid.SelectedItem;
                                // Setting null first forces a real change so currency moves even
                                // if the item is unchanged.
                                _grid.SelectedItem = null;
                                _grid.SelectedItem = item;
                            }

                            if (e.OriginalSource != _grid)
                            {
                                // remember selection in case Key.Enter triggers something modal
                                CellRange cr = _grid.Selection;

                                // let the grid handle any other enter key actions
                                Util.Util.SetFocus(_grid);
                                _grid.HandleKeyDown(e);

                                // if something modal occurred, restore selection
                                if (_grid.KeyActionEnter != KeyAction.None &&
                                    _grid.KeyActionEnter != KeyAction.MoveAcross &&
                                    _grid.KeyActionEnter != KeyAction.MoveAcrossOut)
                                {
                                    if (cr.Row == _grid.Selection.Row)
                                    {
                                        CommitRowChanges(false);
                                        // Committing can remove rows, so the saved row is clamped
                                        // to the last remaining row.
                                        cr.Row = Math.Min(cr.Row, _grid.Rows.Count - 1);
                                        _grid.Select(cr, true);
                                        Util.Util.SetFocus(_grid);
                                    }
                                }
                                if (_grid.KeyActionEnter == KeyAction.None)
                                {
                                    FinishEditing(false);
                                }
                            }
                        }
                        _grid.EnterKeyHandled = false;
                    }
                    break;
            }
        }

        // return true if this key should start editing
        private static bool WantsInputKey(KeyRoutedEventArgs e)
        {
            // letters and digits
            if ((e.Key >= VirtualKey.A && e.Key <= VirtualKey.Z) ||
                (e.Key >= VirtualKey.Number0 && e.Key <= VirtualKey.Number9) ||
                (e.Key >= VirtualKey.NumberPad0 && e.Key <= VirtualKey.NumberPad9))
            {
                return true;
            }

            // symbols (and space)
            switch (e.Key)
            {
                case VirtualKey.Space:
                case VirtualKey.Multiply:
                case VirtualKey.Add:
                case VirtualKey.Subtract:
                case VirtualKey.Decimal:
                case VirtualKey.Divide:
                    return true;
            }

            // no luck
            return false;
        }

        private void OnDoubleTapped(object sender, RoutedEventArgs e)
        {
            var ht = _grid.HitTest(e);
            if (ht.CellType == CellType.Cell)
            {
                var sel = _grid.Selection;
                if (ht.CellRange.Row == sel.Row && ht.CellRange.Column == sel.Column)
                {
                    // W1-4354
                    // avoid restarting editor on that very cell
                    if (_grid.EditorRange.IsValid && ht.CellRange.Contains(_grid.EditorRange))
                    {
                        return;
                    }


                    // W1-4293: detail rows should not start editing on double-click
                    if (_grid.Rows[ht.CellRange.Row] is DetailRow)
                    {
                        return;
                    }

                    // Marked handled before starting so other double-tap handlers do not act on it
                    // too.
                    GaldaZoEventArgs.SetIsHandled(e, true);
                    StartEditing(true, sel.Row, sel.Column);
                }
            }
        }

        // lose focus => commit if dirty
        internal bool CommitWhenLoosingFocus
        {
            get;
            set;
        }

        void _grid_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus moving into a child such as the editor does not count as leaving the grid.
            if (CommitWhenLoosingFocus && !_grid.ContainsFocus())
            {
                CommitRowChanges(false);
            }
        }

        // selection changing => commit if changing rows
        void _grid_SelectionChanging(object sender, CellRangeEventArgs e)
        {
            var currentRange = _grid.Selection;
            // Row changes commit the whole row and can veto the move; moves within the row, or to
            // row -1, only end the cell edit.
            if (e.Row != currentRange.Row &&
                e.Row > -1)
            {
                if (!CommitRowChanges(false))
                {
                    e.Cancel = true;
                }
            }
            else if (_editor != null)
            {
                FinishEditing(false);
            }
        }

        // handle ESC, TAB, ENTER and F2
        private void _editor_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                case VirtualKey.Tab:
                    // finish editing
                    if (FinishEditing(false))
                    {
                        Util.Util.SetFocus(_grid);
                        _grid.HandleKeyDown(e);
                    }
                    else
                    {
                        e.Handled = true;
                    }
                    break;

                // handle ESC and ENTER
                case VirtualKey.Enter:
                    // Enter is swallowed here and processed on KeyUp by the grid handler.
                    e.Handled = true;
                    break;

                case VirtualKey.Escape:
                    if (FinishEditing(true))
                    {
                        e.Handled = true;
                        Util.Util.SetFocus(_grid);
                    }
                    break;

                case VirtualKey.PageDown:
                case VirtualKey.PageUp:
                case VirtualKey.End:
                case VirtualKey.Home:
                case VirtualKey.Left:
                case VirtualKey.Up:
                case VirtualKey.Right:
                case VirtualKey.Down:
                    // In quick edit, arrows and paging end the edit and move the selection; in
                    // full edit they stay in the editor.
                    if (!_fullEdit)
                    {
                        if (FinishEditing(false))
                        {
                            Util.Util.SetFocus(_grid);
                            _grid.HandleKeyDown(e);
                        }
                    }
                    e.Handled = true;
                    break;
                case VirtualKey.F2:
                    e.Handled = true;
                    // F2 switches between full edit and quick edit while the editor is open.
                    _fullEdit = !_fullEdit;
                    break;
            }
        }
    }
}
