using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml.Data;
using C1.Util;
using System.Reflection;

namespace C1.Xaml.FlexGrid
{
    internal class EditHandler
    {
        
        BrateTra _grid;
        FrameworkElement _editor;
        CellRange _editRange;
        bool _fullEdit;
        object _editCellOriginalValue;

        #region Editing API
        /// <summary>
        /// Returns true only when an editor was created and activated. Any editor already open is
        /// finished first, and if that fails nothing changes.
        /// </summary>
        public bool StartEditing(bool fullEdit, int row, int col)
        {
            // commit/cancel current editor (WPF can activate multiple editors at once)
            if (!FinishEditing())
            {
                return false;
            }

            // validate
            var range = new CellRange(row, col);
            if (!_grid.IsRangeValid(range))
            {
                return false;
            }

            // get merged range
            var rng = _grid.GetMergedRange(_grid.Cells, range);
            row = rng.Row;
            col = rng.Column;

            if (!AllowEditing(row, col))
            {
                return false;
            }
            // Grid updates internal Row when mapping is necessary
            var oldRow = _grid.Rows[row];

            // raise events
            _grid.EditCanceled = false;
            var e = new CellEditEventArgs(_grid.Cells, rng, null, false);
            _grid.OnBeginningEdit(e);
            if (e.Cancel)
            {
                _grid.EditCanceled = true;
                return false;
            }

            // select without scrolling and validation(same as TH)
            var sel = _grid.Selection;
            if (sel.Row != row || sel.Column != col)
            {
                _grid.Select(row, col, false);
            }

            // scroll into view (in case user code changed the active editor...)
            _grid.ScrollIntoView(row, col);

            // prevent editing if row was modified
            if (!AllowEditing(row, col))
            {
                return false;
            }

            // prevent editing add new item
            // IM-3044
            if (!ReferenceEquals(oldRow, _grid.Rows[row]))
            {
                var editable = _grid.CollectionView as IEditableCollectionView;

                // no need to check whether it is in adding state, since if it was, the row has already been refresh.
                if(_grid.Rows[row].DataItem != editable.CurrentAddItem)
                { 
                    return false;
                }
            }

            // create editor
            var dataItem = _grid.Rows[row].DataItem;
            if (dataItem != null && rng.IsSingleCell)
            {
                var editable = _grid.CollectionView as IEditableCollectionView;
                if (editable != null && editable.CurrentEditItem != dataItem)
                {
                    editable.EditItem(dataItem);
                    
                    // EditItem can refresh the rows, so the cell is checked again.
                    if (!AllowEditing(row, col))
                    {
                        return false;
                    }
                }
            }
            ICellFactory cf = _grid.GetCellFactory();
            _editor = cf.CreateCellEditor(_grid, CellType.Cell, rng);

            // Suggestions are only added when the combo has no items of its own, so items it
            // already has are never replaced.
            if (_grid.AutoComplete)
            {
                var editControl = Util.GetFirstChildOfType<C1FlexComboBox>(_editor);
                if (editControl != null && !editControl.HasItems())
                {
                    AddAutoCompleteItems(row, col, editControl);
                }
            }

            // A null editor leaves nothing active, and false is returned.
            if (_editor != null)
            {
                // raise event
                e = new CellEditEventArgs(_grid.Cells, rng, _editor, false);
                _grid.OnPrepareCellForEdit(e);

                // activate editor
                _editRange = rng;
                _fullEdit = fullEdit;
                _grid.Cells.ActivateEditor(_editor, _editRange);

                _editor.KeyDown += _editor_KeyDown;
                ActivateEditor();
            }

            // save original value
            _editCellOriginalValue = _grid[row, col];

            // done
            return !(_editor == null);
        }

        // limit the number of distinct values to 100 (IM-5149)
        private void AddAutoCompleteItems(int row, int col, C1FlexComboBox cmb)
        {
            var dataType = _grid.Columns[col].DataType.GetNonNullableType();
            bool isEnum = dataType != null && dataType.GetTypeInfo().IsEnum;
            // Suggestions are only built for text, enum, object or untyped columns; numeric and
            // date columns get none.
            if (dataType == null || dataType == typeof(object) || dataType == typeof(string) || isEnum)
            {
                int count = _grid.Rows.Count;
                // The comparer is case-insensitive, so "Abc" and "abc" give a single suggestion
                // and the first spelling met is kept.
                var dic = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
                // Walks backwards from the row just above the edited one and wraps around, so the
                // nearest earlier values are taken first. With 10 rows and row 3 the order is 2,
                // 1, 0, 9, 8 and so on, stopping once 100 distinct values are held.
                for (int i = 0; i < count && dic.Count < 100; i++)
                {
                    // go backwards from the selected cell
                    int index = (count + row - i - 1) % count;
                    var value = _grid[index, col];
                    if (value != null)
                    {
                        dic[value.ToString()] = true;
                    }
                }
                if (dic.Count > 0)
                {
                    cmb.DropDownItems = dic.Keys.ToArray();
                    cmb.IsDropDownEnabled = false;
                }
            }
        }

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
                    value = Util.GetValueFromBindings(_editor);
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
                    value = Util.GetValueFromBindings(_editor);
                    _grid[e.Row, e.Column] = _grid.StringToNumber(value, e.Column); // can fail...
                }
                else
                {
                    // get value from editor/binding to validate validation rules in time
                    Util.UpdateBindingSource(_editor);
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
        /// True when the view has a non-property group description, or groups by a property bound
        /// to any column in the edit range, because then the edited row may belong to another
        /// group.
        /// </summary>
        bool NeedGroupRefresh()
        {
            var cvChanged = _grid.CollectionView as IC1CollectionView;
            // if editing in grouped collection view, we need CollectionChanged and eventually to refresh CollectionView
            if(cvChanged != null && cvChanged.GroupDescriptions != null)
            {
                foreach (var groupDescription in cvChanged.GroupDescriptions)
                {
                    PropertyGroupDescription gd = groupDescription as PropertyGroupDescription;
                    if(gd == null)
                    {
                        // if there is CustomGroupDescription, we have no idea how to group by any properties,
                        // refresh anyway
                        return true;
                    }
                    for(int colIndex = _editRange.LeftColumn; colIndex <= _editRange.RightColumn; colIndex++)
                    {
                        var column = _grid.Columns[colIndex];
                        if(String.Equals(column.BoundPropertyName, gd.PropertyName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        public FrameworkElement ActiveEditor
        {
            get { return _editor; }
        }

        public CellRange EditorRange
        {
            get { return _editRange; }
        }
         
        /// <summary>
        /// False for a read-only grid, column or row, an index out of range, or a OneTime or OneWay
        /// binding.
        /// </summary>
        public bool AllowEditing(int row, int col)
        {
            // disable when the grid or column or row is read-only, or we aren't a C1Flex control...
            if (_grid.IsReadOnly)
            {
                return false;
            }

            // validate...
            if (row < 0 || col < 0 || row > _grid.Rows.Count - 1 || col > _grid.Columns.Count - 1)
            {
                return false;
            }

            // disable when the column is read-only
            var column = _grid.Columns[col];
            var row_ = _grid.Rows[row];
            if (column.IsReadOnly || row_.IsReadOnly)
            {
                return false;
            }

            // disable when there is a binding and it is read-only
            var binding = column.Binding;
            if (binding != null)
            {
                if (binding.Mode == BindingMode.OneTime || binding.Mode == BindingMode.OneWay)
                {
                    return false;
                }
            }

            // all good!
            return true;
        }
        #endregion

        #region Implementation
        private void ActivateEditor()
        {
            if (_editor != null)
            {
                var ctl = Util.GetFirstChildOfType<Control>(_editor);
                if(ctl != null)
                {
                    Util.SetFocus(ctl);
                    var textBox = Util.GetFirstChildOfType<TextBox>(ctl);
                    if (textBox != null)
                    {
                        textBox.SelectAll();
                    }

                    // Focus is set again after the editor flyout opens, because opening it takes
                    // focus away and the editor would miss KeyDown and LostFocus.
                    _grid.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        //HACK: after the editor flyout showed up, the editor control which showed up when StartEditing will lose
                        //focus, then the KeyDown and LostFocus evernts will be missed. So set the focus again after pop up.
                        Util.SetFocus(ctl);
                    });
                }
            }
        }

        /// <summary>
        /// Finishes the cell edit, then commits or cancels the row in the collection view. The view
        /// is committed last because that can reset the grid. Returns false if a handler cancels
        /// RowEditEnding.
        /// </summary>
        bool CommitRowChanges(bool cancel)
        {
            // TFS290428: we need committing changes in CollectionView(from editing a new row)
            // in order to select the potential new row when corresponding DataItem is added to the CollectionView
            if (!FinishEditing(cancel))
            {
                return false;
            }
            
            var editable = _grid.CollectionView as IEditableCollectionView;

            // Column -1 marks the whole row.
            var rng = new CellRange(_grid.Selection.Row, -1);
            // _editor is already null here, because FinishEditing has run.
            var e = new CellEditEventArgs(_grid.Cells, rng, _editor, cancel);

            if (editable != null)
            {
                // TFS315933: committing changes in CollectionView may trigger CollectionChanged with Reset, which in turn
                // refreshes the grid. Since current editing row might be modified in its GroupRow, we want to commit changes in
                // CollectionView at last.
                if (editable.IsEditingItem || editable.IsAddingNew)
                {
                    _grid.OnRowEditEnding(e);
                    if (e.Cancel)
                    {
                        return false;
                    }

                    if (editable.IsEditingItem)
                    {
                        _grid.IsCommitting = true;
                        // Cancel is used only when the view supports it; otherwise the edit is
                        // committed even on Escape.
                        if (cancel && editable.CanCancelEdit)
                        {
                            editable.CancelEdit();
                        }
                        else
                        {
                            editable.CommitEdit();
                        }
                        _grid.IsCommitting = false;
                    }
                    _grid.OnRowEditEnded(e);

                    if (_grid.CollectionView != null && _grid.ShowErrors)
                    {
                        _grid.Cells.Invalidate(new CellRange(rng.Row, -1));
                        _grid.RowHeaders.Invalidate(new CellRange(rng.Row, -1));
                    }
                }
               
            }
            return true;
        }


        // the grid handled a key down event
        void _grid_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            var sel = _grid.Selection;

            switch (e.Key)
            {
                // AddNew / Edit
                case VirtualKey.Escape:
                    var editable = _grid.CollectionView as IEditableCollectionView;
                    if (editable != null && editable.IsAddingNew)
                    {
                        // Escape drops a row being added at once; no RowEditEnding event is raised
                        // for it.
                        editable.CancelNew();
                        e.Handled = true;
                        return;
                    }
                    else if (editable != null && editable.IsEditingItem)
                    {
                        CommitRowChanges(true);
                        e.Handled = true;
                        return;
                    }

                    break;

                case VirtualKey.F2:
                    // start editing the selection if it is valid
                    if (_grid.IsRangeValid(sel))
                    {
                        e.Handled = true;
                        StartEditing(true, sel.Row, sel.Column);
                        return;
                    }
                    break;
            }

            // start editing if user wants it
            if (WantsInputKey(e) && ActiveEditor == null &&
                e.OriginalSource == _grid && !Kbd.IsControlPressed())
            {
                _grid.StartEditing(false);
                var tb = Util.GetFirstChildOfType<TextBox>(_editor);
                if (tb != null)
                {
                    Util.SetFocus(tb);
                    tb.SelectAll();
                }
                else if (e.Key == VirtualKey.Space)
                {
                    var cb = Util.GetFirstChildOfType<CheckBox>(_editor);
                    if (cb != null)
                    {
                        // Space on a check box editor toggles it, so the key acts on its first
                        // press.
                        cb.IsChecked = !(cb.IsChecked ?? false);
                    }
                }
            }
        }


        void _grid_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key != VirtualKey.Enter)
                return;

            // need refresh
            if(!_grid.EnterKeyHandled)
            {
                // Assigning null and then the item again forces the view's current item to match
                // the selection.
                if(_grid.CollectionView != null && _grid.CollectionView.CurrentItem != _grid.SelectedItem)
                {
                    var selectedItem = _grid.SelectedItem;
                    _grid.SelectedItem = null;
                    _grid.SelectedItem = selectedItem;
                }

                // avoid adding rowspv to Flex (see TFS 231458)
                if (e.OriginalSource != _grid)
                {
                    var rng = _grid.Selection;
                    // Focus goes back to the grid first, so the editor does not take the Enter key
                    // and change the value or the item position.
                    Util.SetFocus(_grid); // avoid changing the value and the underlined data item position
                    _grid.HandleKeyDown(e);

                    // commit row edits when the enter key keeps the selection on the same row (row
                    // changes are committed by _grid_SelectionChanging)
                    if (_grid.KeyActionEnter != KeyAction.None && _grid.KeyActionEnter != KeyAction.MoveAcross && _grid.KeyActionEnter != KeyAction.MoveAcrossOut)
                    {
                        if (rng.Row == _grid.Selection.Row)
                        {
                            CommitRowChanges(false);
                            // The commit can remove the row, as with a cancelled new row, so the
                            // row index is clamped to the last row.
                            rng.Row = Math.Min(rng.Row, _grid.Rows.Count - 1); // for row removed by commit
                            _grid.Select(rng, true);
                            Util.SetFocus(_grid);
                        }
                    }
                }
            }

            // The flag is cleared on every Enter key up, so it holds for one key press only.
            _grid.EnterKeyHandled = false;
        }

        static bool WantsInputKey(KeyRoutedEventArgs e)
        {
            return e.Key >= VirtualKey.A && e.Key <= VirtualKey.Z ||
                e.Key >= VirtualKey.Number0 && e.Key <= VirtualKey.Number9 ||
                e.Key >= VirtualKey.NumberPad0 && e.Key <= VirtualKey.NumberPad9 ||
                e.Key == VirtualKey.Space ||
                e.Key == VirtualKey.Multiply ||
                e.Key == VirtualKey.Add ||
                e.Key == VirtualKey.Subtract ||
                e.Key == VirtualKey.Decimal || e.Key == VirtualKey.Divide;
        }
        void OnDoubleTapped(object sender, RoutedEventArgs e)
        {
            var ht = _grid.HitTest(e);
            if (ht.CellType == CellType.Cell)
            {
                var sel = _grid.Selection;
                if (ht.CellRange.Row == sel.Row && ht.CellRange.Column == sel.Column)
                {
                    // TFS440780 do not start editing for the editing cell.
                    var rng = _grid.EditorRange;
                    // A double tap on the cell being edited does nothing, so the open editor and
                    // its text stay as they are.
                    if (!rng.IsValid || !ht.CellRange.Contains(_grid.EditorRange))
                    {
                        GaldaZoEventArgs.SetIsHandled(e, true);
                        StartEditing(true, sel.Row, sel.Column);
                    }
                }
            }
        }
        internal bool CommitWhenLoosingFocus { get; set; }
        void _grid_LostFocus(object sender, RoutedEventArgs e)
        {
            if(CommitWhenLoosingFocus && !Util.ContainsFocus(_grid))
            {
                CommitRowChanges(false);
            }
        }

        // the grid is about to change the selection
        void _grid_SelectionChanging(object sender, CellRangeEventArgs e)
        {
            // user changing rows?
            if (e.Row != _grid.Selection.Row && e.Row > -1)
            {
                // Moving to another row commits the row first. If the commit is refused, the
                // selection stays where it is.
                if(!CommitRowChanges(false))
                {
                    e.Cancel = true;
                }
            }
            else if (_editor != null)
            {
                // commit editing if the cell selection changes (TFS 297666)
                FinishEditing(false);
            }
        }

        // the active editor handled a KeyDown event
        void _editor_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                // Resolve editing mode
                case VirtualKey.F2:
                    e.Handled = true;
                    // F2 switches between quick and full edit. In full edit the arrow keys move
                    // the caret and do not commit.
                    _fullEdit = !_fullEdit;
                    return;

                // let the grid handle enter on key up
                case VirtualKey.Enter:
                    // Enter is marked handled here and acted on in _grid_KeyUp.
                    e.Handled = true;
                    return;

                // cancel edits
                case VirtualKey.Escape:
                    if (!FinishEditing(true))
                        break;

                    e.Handled = true;
                    Util.SetFocus(_grid);
                    break;

                // commit edits and move
                case VirtualKey.Tab:
                    // If the commit fails, Tab is swallowed and the editor stays open.
                    if (!FinishEditing())
                    {
                        e.Handled = true;
                        break;
                    }
                    Util.SetFocus(_grid);
                    _grid.HandleKeyDown(e);
                    break;

                // commit edits and move
                case VirtualKey.Left:
                case VirtualKey.Right:
                case VirtualKey.Up:
                case VirtualKey.Down:
                case VirtualKey.PageUp:
                case VirtualKey.PageDown:
                case VirtualKey.Home:
                case VirtualKey.End:
                    // In full edit the arrow keys are still marked handled, so they never reach
                    // the grid.
                    if (!_fullEdit && FinishEditing())
                    {
                        Util.SetFocus(_grid);
                        _grid.HandleKeyDown(e);
                    }
                    e.Handled = true;
                    break;
            }
        }
       
        #endregion
    }

}
