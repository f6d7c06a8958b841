using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using C1.Util;

namespace C1.WPF.FlexGrid
{
    class EditHandler
    {
        BrateTra _grid;
        FrameworkElement _editor;
        CellRange _editRange;
        bool _fullEdit;

        // used to detect validation errors 
        ValidationErrorEventArgs _validationErrors;

        // remembers the original value of the edit cell; 
        // used to undo editing when validation errors occur
        object _editCellOriginalValue;

        //--------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Constructs an <see cref="EditHandler"/> object to  work with a <see cref="BrateTra"/>.
        /// </summary>
        /// <param name="grid">Grid that uses this <see cref="EditHandler"/>.</param>
        internal EditHandler(BrateTra grid)
        {
            _grid = grid;
            _editRange = CellRange.Empty;

            // list to events now so we can cancel editing before other handlers
            // are called (e.g. scrollbar click, cell selection, etc)
            CommitWhenLoosingFocus = true;
            _grid.LostFocus += _grid_LostFocus;
            _grid.SelectionChanging += _grid_SelectionChanging;
            _grid.KeyDown += _grid_KeyDown;
            _grid.KeyUp += _grid_KeyUp;
            _grid.DoubleClick += OnDoubleTapped;
            _grid.TextInput += _grid_TextInput;
            TextCompositionManager.AddPreviewTextInputUpdateHandler(_grid, (sender, e) =>
            {
                // text composition is in progress, so the Enter key is handled by it
                _grid.EnterKeyHandled = true;
            });

            // when the view scrolls, close drop-down automatically
            _grid.ScrollPositionChanging += (s, e) =>
            {
                var editor = grid.ActiveEditor as Border;
                var cmb = editor != null ? editor.Child as C1FlexComboBox : null;
                if (cmb != null)
                {
                    cmb.IsDroppedDown = false;
                }
            };
        }

        #endregion

        //--------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Starts editing the cell at the given position.
        /// </summary>
        /// <param name="row">Index of the row that contains the cell to edit.</param>
        /// <param name="col">Index of the column that contains the cell to edit.</param>
        /// <returns>True if the cell entered edit mode.</returns>
        public bool StartEditing(bool fullEdit, int row, int col)
        {
            // can't edit?
            if (!FinishEditing(false))
            {
                return false;
            }

            CellRange rngEdit = new CellRange(row, col);
            if (!_grid.IsRangeValid(rngEdit))
            {
                return false;
            }

            // get merged range
            rngEdit = _grid.GetMergedRange(_grid.Cells, rngEdit);
            // Editing always targets the top-left cell of a merged range, and row and col are
            // redirected to it.
            row = rngEdit.Row;
            col = rngEdit.Column;

            // check if we can edit
            if (!AllowEditing(row, col))
            {
                return false;
            }

            // remember the row so we can detect changes caused by scrolling
            var row1 = _grid.Rows[row];

            // check if we should cancel editing
            _grid.EditCanceled = false;
            // The editor is passed as null here because it has not been created yet, so handlers
            // can only veto the edit.
            var e = new CellEditEventArgs(_grid.Cells, rngEdit, null, false);
            _grid.OnBeginningEdit(e);
            if (e.Cancel)
            {
                // The flag stays set so that _grid_TextInput does not immediately retry starting
                // the edit from the same keystroke.
                _grid.EditCanceled = true;
                return false;
            }

            // select cell and scroll it into view
            var sel = _grid.Selection;
            if (sel.Row != row || sel.Column != col)
            {
                _grid.Select(row, col, false);
            }
            _grid.ScrollIntoView(row, col);

            // check that the row didn't change as a result of scrolling or selecting
            if (!AllowEditing(row, col))
            {
                return false;
            }

            // check that the row didn't change when it scrolled into view
            if (row1 != _grid.Rows[row])
            {
                var cr = _grid.CollectionView as IEditableCollectionView;
                // The row under the edit index changed while scrolling. Editing still goes ahead
                // only when that row holds the collection view's pending new item. This assumes
                // the view is an IEditableCollectionView, since cr is dereferenced without a null
                // check.
                bool rowNotAdded = _grid.Rows[row].DataItem != cr.CurrentAddItem;
                if (rowNotAdded)
                {
                    return false;
                }
            }

            // notify underlying collection view that we will be editing an item
            // Guard against ICollectionView implementations that don't expect BeginEdit to be called
            // with an item that is not already in the Item collections such as CurrentAddItem for
            // the DataGrid's AddingNewItem row.
            var item = _grid.Rows[row].DataItem;
            // EditItem is called only for single-cell edits on data-bound rows, and only when this
            // item is not already being edited. Calling it again would restart the edit
            // transaction.
            if (item != null && rngEdit.IsSingleCell)
            {
                var cv = _grid.CollectionView as IEditableCollectionView;
                if (cv != null && cv.CurrentEditItem != item)
                {
                    cv.EditItem(item);
                    // EditItem can change rows or make them read-only, for example by committing
                    // another row, so the permission check runs again afterward.
                    if (!AllowEditing(row, col))
                    {
                        return false;
                    }
                }
            }

            // create editor
            ICellFactory factory = _grid.GetCellFactory();
            _editor = factory.CreateCellEditor(_grid, CellType.Cell, rngEdit);


            // fill auto-complete list for combo box editors that have no values
            if (_grid.AutoComplete)
            {
                var cmb = _editor.GetFirstChildOfType<C1FlexComboBox>();
                if (cmb != null && !cmb.HasItems())
                {
                    AddAutoCompleteItems(row, col, cmb);
                }
            }

            // let the grid prepare the editor
            if (_editor != null)
            {
                var ecr = new CellEditEventArgs(_grid.Cells, rngEdit, _editor, false);
                _grid.OnPrepareCellForEdit(ecr);

                // initialize editor
                _editRange = rngEdit;
                _fullEdit = fullEdit;

                // show editor
                _grid.Cells.ActivateEditor(_editor, _editRange);

                // handle key events in the editor to shortcut navigation, or to end editing
                _editor.PreviewKeyDown += _editor_PreviewKeyDown;
                _editor.KeyDown += _editor_KeyDown;

                // some controls must have the focus to edit the cell;
                // set the focus and select the first sub-control
                ActivateEditor();
            }

            // keep value in cell being edited, in case we have to restore it due to validation error
            _editCellOriginalValue = _grid[row, col];

            // done
            return _editor != null;
        }

        private void AddAutoCompleteItems(int row, int col, C1FlexComboBox cmb)
        {
            Type dataType = _grid.Columns[col].DataType;
            // Unwraps Nullable<T> so that a Nullable enum column is still treated as an enum.
            dataType = TypeEx.GetNonNullableType(dataType);

            var isEnum = dataType != null && dataType.IsEnum;

            // Only object, string and enum columns get auto-complete lists. Other types such as
            // numbers and dates return early and leave the combo unchanged.
            if (dataType != null && dataType != typeof(object) && dataType != typeof(string) && !isEnum)
            {
                return;
            }

            const int maxItems = 100;
            int rows = _grid.Rows.Count;

            var dic = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            // Stops after 100 distinct strings so that large grids do not build huge lists. The
            // dictionary ignores case, so "abc" and "ABC" count as one entry, and the first
            // spelling found is the one kept.
            for (int i = 0; i < rows && dic.Count < maxItems; i++)
            {
                // Walks rows backwards with wrap-around, starting just above the edit row.
                // Example: rows=5, row=2 visits 1, 0, 4, 3, 2. The nearest values above the cell
                // are collected first, and the edit row itself comes last.
                int r = (rows + row - i - 1) % rows; // reverse order starting from row

                var value = _grid[r, col];
                if (value != null)
                {
                    dic[value.ToString()] = true;
                }
            }

            // If every cell in the column is null, the combo keeps no items and its drop-down
            // setting is left as it was.
            if (dic.Count > 0)
            {
                cmb.DropDownItems = dic.Keys;
                cmb.IsDropDownEnabled = false;
            }
        }

        /// <summary>
        /// Stops editing the cell currently being edited.
        /// </summary>
        /// <param name="cancel">Whether editing is being cancelled.</param>
        /// <returns>True if the cell exited edit mode.</returns>
        public bool FinishEditing(bool cancel)
        {
            // This is cleared before committing. It is non-null afterward only if
            // UpdateBindingSource raised validation errors during this call.
            _validationErrors = null;
            bool needRefresh = false;

            // check
            if (_editor == null)
            {
                return true;
            }

            // normalize edit range
            if (!_grid.IsRangeValid(_editRange))
            {
                cancel = true;
            }

            // confirm edit
            var e = new CellEditEventArgs(_grid.Cells, _editRange, _editor, cancel);
            _grid.OnCellEditEnding(e);
            // A handler can turn a commit into a cancel, but it cannot turn a cancel into a
            // commit.
            cancel |= e.Cancel;

            // commit (unless being cancelled)
            if (cancel)
            {
                // normalize row
                if (_grid.IsRangeValid(_editRange))
                {
                    _grid.Rows[e.Row].UpdateErrors();

                    // restore original value
                    if (_editRange.IsSingleCell)
                    {
                        // just restore original value
                        _grid[e.Row, e.Column] = _editCellOriginalValue;
                    }
                }
            }
            else
            {
                if (!_editRange.IsSingleCell)
                {
                    // get row values from editors
                    var value = _editor.GetValueFromBindings();

                    // and assign to all selected cells
                    foreach (var rng in _editRange.Cells)
                    {
                        // A multi-cell edit writes the same editor value into every cell of the
                        // range, converting it for each column in turn.
                        _grid[rng.Row, rng.Column] = _grid.StringToNumber(value, rng.Column);
                    }
                    // Group refresh is only checked for multi-cell edits.
                    needRefresh = NeedGroupRefresh();
                }
                else
                {
                    // save value to grid (common code that converts values using the cell binding)

                    if (_grid.Columns[e.Column].Binding == null || _grid.Rows[e.Row].DataItem == null)
                    {
                        // get value from bindings
                        var value = _editor.GetValueFromBindings();
                        _grid[e.Row, e.Column] = _grid.StringToNumber(value, e.Column);
                    }
                    else
                    {
                        // use binding to update data source and check validation errors
                        _editor.UpdateBindingSource();
                        // On a validation error the editor stays open with the bad value, and
                        // refocusing lets the user correct it. Returning false makes callers such
                        // as SelectionChanging and StartEditing abort.
                        if (_validationErrors != null)
                        {
                            if (_grid.ContainsFocus())
                            {
                                ActivateEditor();
                            }
                            return false;
                        }

                        // refresh
                        _grid.Rows[e.Row].UpdateErrors();
                    }
                }
            }

            // done, original value no longer needed
            _editCellOriginalValue = null;

            // notify

            _grid.OnCellEditEnded(e);

            // close editor
            if (_editor != null)
            {
                _editor.PreviewKeyDown -= _editor_PreviewKeyDown;
                _editor.KeyDown -= _editor_KeyDown;

            }
            // Handlers are detached before the editor reference is dropped, so a stale editor
            // cannot keep sending keys to this handler.
            _editor = null;
            _grid.Cells.Invalidate(_editRange);
            _editRange = CellRange.Empty;

            // update summary
            var column = e.Column > -1 && e.Column < _grid.Columns.Count ? _grid.Columns[e.Column] : null;
            _grid.UpdateAggregates(column, false);

            // refresh if needed
            var view = _grid.CollectionView;
            if (needRefresh && view != null)
            {
                var cv = _grid.CollectionView as IEditableCollectionView;
                // A refresh while an add or edit transaction is open would be rejected by the
                // view, so it is skipped in that case.
                if (cv == null || (!cv.IsAddingNew && !cv.IsEditingItem))
                {
                    // Any exception from Refresh is swallowed. The flag is reset after the try, so
                    // it never stays stuck at true.
                    _grid.IsCommitting = true;
                    try
                    {
                        view.Refresh();
                    }
                    catch
                    {
                    }
                    _grid.IsCommitting = false;
                }
            }

            // success
            return true;
        }

        #endregion

        //--------------------------------------------------------------------
        #region ** implementation

        // gets a value that indicates whether we need to re-sort/regroup
        bool NeedGroupRefresh()
        {
            var view = _grid.CollectionView;
            if (view != null && view.GroupDescriptions != null)
            {
                foreach (var group in view.GroupDescriptions)
                {
                    // groups other than simple property groups always need a refresh
                    var pg = group as PropertyGroupDescription;
                    // Custom group descriptions cannot be matched to a column, so they
                    // conservatively trigger a refresh.
                    if (pg == null)
                    {
                        return true;
                    }

                    // if the edited range contains the property, we need to refresh
                    for (int c = _editRange.LeftColumn; c <= _editRange.RightColumn; c++)
                    {
                        var cols = _grid.Columns[c];
                        // Property names are compared case-insensitively against each column in
                        // the edited range.
                        if (string.Equals(cols.BoundPropertyName, pg.PropertyName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        // currently active editor (or null)
        public FrameworkElement ActiveEditor
        {
            get { return _editor; }
        }

        // position of the cell currently being edited (CellRange.Empty if not editing)
        public CellRange EditorRange
        {
            get { return _editRange; }
        }


        // verifies that we can start editing the given cell.
        public bool AllowEditing(int row, int col)
        {
            // don't edit if grid is readonly, row/column don't exist, or cell is read-only
            if (_grid.IsReadOnly)
            {
                return false;
            }
            // Rejects negative indices and indices at or past the row or column count.
            if (row < 0 || col < 0 || row > _grid.Rows.Count - 1 || col > _grid.Columns.Count - 1)
            {
                return false;
            }
            var columns = _grid.Columns[col];
            var rows = _grid.Rows[row];
            if (columns.IsReadOnly || rows.IsReadOnly)
            {
                return false;
            }
            var binding = columns.Binding;
            if (binding != null)
            {
                // Bindings that cannot write back to the source make the cell read-only.
                if (binding.Mode == BindingMode.OneWay || binding.Mode == BindingMode.OneTime)
                {
                    return false;
                }
            }

            // OK to edit
            return true;
        }

        // open the editor and select all content;
        // some controls (e.g. ComboBoxes) are especially finicky when it comes
        // to gettings the focus and selecting their content, so we have to
        // do some extra work to make them work when cells enter edit mode
        void ActivateEditor()
        {
            if (_editor != null)
            {
                TextBox t;
                var ctl = _editor.GetFirstChildOfType<Control>();
                if (ctl != null)
                {
                    ctl.SetFocus();
                    t = ctl.GetFirstChildOfType<TextBox>();
                    if (t != null)
                    {
                        t.SelectAll();
                    }
                    // Focus is set again after the current dispatcher pass. The immediate SetFocus
                    // can be undone by the control's own template loading.
                    _grid.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ctl.SetFocus();
                        ctl.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    }));
                }
            }
        }

        // commit changes and close the row being edited
        bool CommitRowChanges(bool cancel)
        {
            // exit editing mode
            if (!FinishEditing(cancel))
            {
                return false;
            }

            // end add/edit in CollectionView (must do this AFTER exiting edit mode)
            var cv = _grid.CollectionView as IEditableCollectionView;
            var selectRow = new CellRange(_grid.Selection.Row, -1);
            // The row-level range uses column -1 to mean the whole row. _editor is already null
            // here because FinishEditing cleared it.
            var e = new CellEditEventArgs(_grid.Cells, selectRow, _editor, cancel);
            if (cv != null)
            {
                // If no add or edit transaction is open, nothing is raised and the method still
                // succeeds.
                if (cv.IsEditingItem || cv.IsAddingNew)
                {
                    _grid.OnRowEditEnding(e);
                    if (e.Cancel)
                    {
                        return false;
                    }
                    // A pending new item (IsAddingNew) gets the ending and ended events but is
                    // neither committed nor cancelled here.
                    if (cv.IsEditingItem)
                    {
                        _grid.IsCommitting = true;
                        if (cancel && cv.CanCancelEdit)
                        {
                            cv.CancelEdit();
                        }
                        else
                        {
                            cv.CommitEdit();
                        }
                        _grid.IsCommitting = false;
                    }
                    _grid.OnRowEditEnded(e);

                    if (_grid.CollectionView != null && _grid.ShowErrors)
                    {
                        _grid.Cells.Invalidate(new CellRange(selectRow.Row, -1));
                        _grid.RowHeaders.Invalidate(new CellRange(selectRow.Row, -1));
                    }
                }
            }

            // success
            return true;
        }

        // start editing when user starts typing on otherwise read-only control
        void _grid_KeyDown(object sender, KeyEventArgs e)
        {

            // handle Escape key to cancel editing
            var sel = _grid.Selection;
            switch (e.Key)
            {
                case Key.Escape:
                    var cv = _grid.CollectionView as IEditableCollectionView;
                    // Escape on a new row discards the item entirely. On an existing row it rolls
                    // back the row edit, which requires CanCancelEdit, otherwise it commits.
                    if (cv != null && cv.IsAddingNew)
                    {
                        cv.CancelNew();
                        e.Handled = true;
                    }
                    else if (cv != null && cv.IsEditingItem)
                    {
                        CommitRowChanges(true);
                        e.Handled = true;
                    }
                    break;
                case Key.F2:
                    if (_grid.IsRangeValid(sel))
                    {
                        e.Handled = true;
                        this.StartEditing(true, sel.Row, sel.Column);
                        break;
                    }
                    break;
                default:
                    // Editing starts only when the grid itself had focus and Ctrl is not held, so
                    // shortcuts such as Ctrl+C are not taken as typing.
                    if (WantsInputKey(e) &&
                        this.ActiveEditor == null && e.OriginalSource == _grid && !Kbd.IsControlPressed())
                    {
                        _grid.StartEditing(false);
                        // _editor stays null when StartEditing did not produce an editor.
                        if (_editor == null)
                        {
                            break;
                        }
                        var textbox = _editor.GetFirstChildOfType<TextBox>();
                        if (textbox != null)
                        {
                            textbox.SetFocus();
                            textbox.SelectAll();
                        }
                        else
                        {
                            // start edit if space is typed into a checkbox
                            if (e.Key == Key.Space)
                            {
                                var chkBox = _editor.GetFirstChildOfType<CheckBox>();
                                if (chkBox != null)
                                {
                                    // A null (indeterminate) check state becomes checked.
                                    // Otherwise the state is flipped.
                                    chkBox.IsChecked = chkBox.IsChecked.HasValue ? !chkBox.IsChecked.Value : true;
                                }
                            }
                        }
                    }
                    break;
            }

        }

        void _grid_KeyUp(object sender, KeyEventArgs e)
        {

            // Enter key should end editing
            switch (e.Key)
            {
                case Key.Return:
                    // EnterKeyHandled is set by text input or IME composition, and in that case
                    // Enter does not navigate. The flag is always reset below.
                    if (!_grid.EnterKeyHandled)
                    {
                        // update selected item
                        if (_grid.CollectionView != null && _grid.CollectionView.CurrentItem != _grid.SelectedItem)
                        {
                            var item = _grid.SelectedItem;
                            // Assigning null first forces a change notification, even if the same
                            // item is assigned again.
                            _grid.SelectedItem = null;
                            _grid.SelectedItem = item;
                        }

                        // handle grid-only keys to move selection
                        if (e.OriginalSource != _grid)
                        {
                            // Pressing the Enter key while in edit mode will highlight the cell below that
                            var current = _grid.Selection;
                            _grid.SetFocus();
                            _grid.HandleKeyDown(e);
                            if (_grid.KeyActionEnter != KeyAction.None && 
                                _grid.KeyActionEnter != KeyAction.MoveAcross && 
                                _grid.KeyActionEnter != KeyAction.MoveAcrossOut)
                            {
                                // Selection stayed on the same row, for example on the last row,
                                // so the row is committed explicitly. Clamping keeps the index
                                // valid if the commit removed rows.
                                if (current.Row == _grid.Selection.Row)
                                {
                                    CommitRowChanges(false);
                                    current.Row = Math.Min(current.Row, _grid.Rows.Count - 1);
                                    _grid.Select(current, true);
                                    _grid.SetFocus();
                                }
                            }
                        }
                    }
                    _grid.EnterKeyHandled = false;
                    break;
            }
        }

        static bool WantsInputKey(KeyEventArgs e)
        {
            // start editing to modify on every input key other than:
            // • Navigation keys
            // • Modifier keys (Shift, Ctrl, Alt, Win)
            // • Signal keys (Tab, Home, End, Enter, Escape etc)
            // • Cut or Paste operations (Ctrl+X, Ctrl+C, Ctrl+V)
            if ( // A-Z, 0-9
                (e.Key >= Key.A && e.Key <= Key.Z) ||
                (e.Key >= Key.D0 && e.Key <= Key.D9) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                return true;
            }

            switch (e.Key)
            {
                case Key.Space:
                case Key.Multiply: // numeric keypad operators
                case Key.Add:
                case Key.Subtract:
                case Key.Decimal:
                case Key.Divide:
                    return true;

                // Separator falls through to default and is rejected, since it is not in the OEM
                // list.
                case Key.Separator: // Line separator, ignore

                default:
                    switch (e.Key)
                    {
                        // other keys (186 - 222)
                        case Key.Oem1:
                        case Key.OemPlus:
                        case Key.OemComma:
                        case Key.OemMinus:
                        case Key.OemPeriod:
                        case Key.Oem2:
                        case Key.Oem4:
                        case Key.Oem5:
                        case Key.Oem6:
                        case Key.Oem7:
                            return true;
                    }
                    break;
            }

            return false;
        }
        // double-clicks start editing
        void OnDoubleTapped(object sender, RoutedEventArgs e)
        {
            var hit = _grid.HitTest(e);
            if (hit.CellType == CellType.Cell)
            {
                var sel = _grid.Selection;
                if (hit.CellRange.Row == sel.Row && hit.CellRange.Column == sel.Column)
                {
                    var range = _grid.EditorRange;
                    // A double-click on a cell already being edited is ignored, so it does not
                    // restart the edit and lose typed text.
                    if (!range.IsValid || !hit.CellRange.Contains(_grid.EditorRange))
                    {
                        GaldaZoEventArgs.SetIsHandled(e, true);
                        StartEditing(true, sel.Row, sel.Column);
                    }
                }
            }
        }

        // hack to allow editing when we lose the focus
        internal bool CommitWhenLoosingFocus { get; set; }

        // editing ended when we lost focus
        void _grid_LostFocus(object sender, RoutedEventArgs e)
        {
            // don't cancel when focus shifted to a child (like the IME candidates selector)!
            if (CommitWhenLoosingFocus && !_grid.ContainsFocus())
            {
                CommitRowChanges(false);
            }
        }

        // editing ended when selection changes to another row
        void _grid_SelectionChanging(object sender, CellRangeEventArgs e)
        {
            // Moving to another row commits the whole row, and a failure cancels the move. Moving
            // within the same row only closes the cell editor, and its result is ignored.
            if (e.Row != _grid.Selection.Row && e.Row > -1)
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

        // handle editor keyboard
        void _editor_KeyDown(object sender, KeyEventArgs e)
        {

            switch (e.Key)
            {
                case Key.F2:
                    e.Handled = true;
                    // toggle between edit mode (Tab/Enter/Escape exit editing) and full-edit mode
                    _fullEdit = !_fullEdit;
                    break;

                case Key.Escape:
                    if (FinishEditing(true))
                    {
                        e.Handled = true;
                        _grid.SetFocus();
                    }
                    break;

                case Key.Tab:
                    if (FinishEditing(false))
                    {
                        _grid.SetFocus();
                        _grid.HandleKeyDown(e);
                    }
                    else
                    {
                        e.Handled = true;
                    }
                    break;

                // NOTE: we don't handle ENTER here because it gets handled in the grid (when the grid gets the event)
                case Key.Return:
                    e.Handled = true; // default behavior is to insert a new line after a beep
                    break;

                // navigation keys end editing unless in full-edit mode
                case Key.Home:
                case Key.End:
                case Key.Prior:
                case Key.Next:
                case Key.Left:
                case Key.Right:
                case Key.Up:
                case Key.Down:
                    // The key is consumed even if FinishEditing fails, so the editor keeps the
                    // focus.
                    if (!_fullEdit && FinishEditing(false))
                    {
                        _grid.SetFocus();
                        _grid.HandleKeyDown(e);
                    }
                    e.Handled = true;
                    break;
            }
        }

        
        // In full-edit mode, the grid must pass navigation keys to the editor
        void _editor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // outside full-edit mode the grid handles navigation keys
                case Key.End:
                case Key.Home:
                case Key.Prior:
                case Key.Next:
                case Key.Left:
                case Key.Right:
                case Key.Up:
                case Key.Down:
                    if (!_fullEdit)
                    {
                        _grid.Focus();
                        _grid.HandleKeyDown(e);
                        e.Handled = true;
                    }
                    break;
            }
        }

        // KeyPress in the grid: start editing when user starts typing on otherwise read-only control
        void _grid_TextInput(object sender, TextCompositionEventArgs e)
        {
            if (_grid.ActiveEditor == null && !_grid.EditCanceled)
            {
                var text = e.Text.Trim();

                // one-letter strings must be letters or numbers to begin editing
                // this is because of the ' ' key, that begins editing when user
                // begins and adds a space.
                if (text.Length == 1 && text[0] <= ' ')
                {
                    text = string.Empty;
                }

                // start editing and add this letter to the content
                if (text.Length > 0 && _grid.StartEditing(true))
                {
                    var textbox = _editor.GetFirstChildOfType<TextBox>();
                    if (textbox != null)
                    {
                        // The untrimmed text is inserted, and the caret is placed after it so
                        // further typing appends.
                        textbox.Text = e.Text;
                        textbox.SelectionStart = e.Text.Length;
                        e.Handled = true;
                        _grid.EnterKeyHandled = true;
                    }
                }
            }
        }

#endregion

    }

    /// <summary>
    /// Converts values between those used to bind to C1GridCells, and those used as cell 
    /// values. A common use for this class is to convert values between 
    /// semantically-meaningful integers in the binding source and display strings.
    /// </summary>
    public class ColumnValueConverter : IEditValueConverter, IValueConverter
    {
        Dictionary<object, string> _dct;
        ICollection _values;
        bool _exclusive;


        /// <summary>
        /// Initializes a <see cref="ColumnValueConverter"/>.
        /// </summary>
        public ColumnValueConverter()
        {
        }

        /// <summary>
        /// Initializes a <see cref="ColumnValueConverter"/> with given values.
        /// </summary>
        /// <param name="dictionary">Dictionary containing the value mappings.</param>
        public ColumnValueConverter(IDictionary dictionary)
        {
            SetSource(dictionary);
        }
        /// <summary>
        /// Initializes a <see cref="ColumnValueConverter"/> with given collection of values.
        /// </summary>
        /// <param name="values">List of values (just the string representations of each value).</param>
        /// <param name="exclusive">Whether additional values are allowed.</param>
        public ColumnValueConverter(ICollection values, bool exclusive)
        {
            SetSource(values, exclusive);
        }
        /// <summary>
        /// Initializes a <see cref="ColumnValueConverter"/> dynamically from the given collection of values.
        /// </summary>
        /// <param name="values">List of values containing both the summary string and the string representation of the item.</param>
        /// <param name="valuePath">Name of the property to be used in the value part of the dictionary.</param>
        /// <param name="displayMemberPath">Name of the property to used as the display part of the dictionary.</param>
        public ColumnValueConverter(IEnumerable values, string valuePath, string displayMemberPath)
        {
            SetSource(values, valuePath, displayMemberPath);
        }
        /// <summary>
        /// Sets the mapping values for this converter from the given dictionary.
        /// </summary>
        /// <param name="dictionary">Dictionary containing the value mappings.</param>
        public void SetSource(IDictionary dictionary)
        {
            _values = null;
            _dct = new Dictionary<object, string>();
            // Dictionary sources are always exclusive: unknown display strings make Lookup throw.
            _exclusive = true;
            if (dictionary != null)
            {
                foreach (var key in dictionary.Keys)
                {
                    // Values are stored as strings. A null value in the source dictionary would
                    // throw here.
                    _dct[key] = dictionary[key].ToString();
                }
            }
        }
        /// <summary>
        /// Sets the mapping values for this converter from the given collection of values.
        /// </summary>
        /// <param name="values">List of values (just the string representations of each value).</param>
        /// <param name="exclusive">Whether additional values are allowed.</param>
        public void SetSource(ICollection values, bool exclusive)
        {
            if (_ncc != null)
            {
                _ncc.CollectionChanged -= ncc_CollectionChanged;
                _ncc = null;
            }
            _dct = null;
            _values = values;
            _exclusive = exclusive;
        }

        // ** internals
        System.Collections.Specialized.INotifyCollectionChanged _ncc;
        string _valuePath;
        string _displayPath;

        /// <summary>
        /// Sets the mapping values for this converter from the given collection of values.
        /// </summary>
        /// <param name="values">List of values containing both the summary string and the string representation of the item.</param>
        /// <param name="valuePath">Name of the property to be used in the value part of the dictionary.</param>
        /// <param name="displayMemberPath">Name of the property to used as the display part of the dictionary.</param>
        public void SetSource(IEnumerable values, string valuePath, string displayMemberPath)
        {
            if (_ncc != null)
            {
                _ncc.CollectionChanged -= ncc_CollectionChanged;
            }
            _ncc = values as System.Collections.Specialized.INotifyCollectionChanged;
            _valuePath = valuePath;
            _displayPath = displayMemberPath;
            if (_ncc != null)
            {
                _ncc.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ncc_CollectionChanged);
            }
            // The initial load reuses the change handler with a Reset, which rebuilds the whole
            // dictionary.
            ncc_CollectionChanged(values, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
        void ncc_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Reflection.PropertyInfo pi1 = null;
            System.Reflection.PropertyInfo pi2 = null;
            var dictionary = new Dictionary<object, string>();
            var values = sender as IEnumerable;
            if (values != null)
            {

                foreach (var item in values)
                {
                    // Property lookups are resolved once, from the first item whose type has both
                    // paths, and are then reused. This assumes all items share that type.
                    if (pi1 == null || pi2 == null)
                    {
                        var type = item.GetType();
                        pi1 = type.GetProperty(_valuePath);
                        pi2 = type.GetProperty(_displayPath);
                    }
                    if (pi1 != null && pi2 != null)
                    {
                        var key = pi1.GetValue(item, null);
                        var value = pi2.GetValue(item, null);
                        // A later item with a duplicate key overwrites the earlier one. A null
                        // display value would throw.
                        dictionary[key] = value.ToString();
                    }
                }
            }

            // Each change rebuilds the mapping and clears any value list set earlier.
            SetSource(dictionary);
        }

        /// <summary>
        /// Gets the list of converter's values (just the string representations of each value).
        /// </summary>
        public ICollection Values
        {
            get
            {
                if (_dct == null)
                {
                    return _values;
                }
                return _dct.Values;
            }
        }
        /// <summary>
        /// Gets whether additional values are not allowed.
        /// </summary>
        public bool Exclusive
        {
            get { return _exclusive; }
        }

        // ** IValueConverter
        /// <summary>
        /// Converts a value from the cell representation to an editor-friendly format.
        /// </summary>
        /// <param name="value">Item value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(string) || targetType == typeof(object))
            {
                // The dictionary lookup is used only for string or object targets. Other target
                // types receive the raw value.
                if (_dct != null && value != null && _dct.ContainsKey(value))
                {
                    return _dct[value];
                }
            }
            // IFormattable values are left unchanged so the binding can apply format and culture.
            // Other values become their ToString().
            if (targetType == typeof(string) && value != null && !(value is IFormattable))
            {
                value = value.ToString();
            }
            return value;
        }
        /// <summary>
        /// Converts a value from the editor-friendly format to the cell representation.
        /// </summary>
        /// <param name="value">Value in the editor-friendly format.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Lookup can throw when a dictionary or exclusive list is set and the value has no
            // match.
            value = Lookup(value);

            // use the target type when the parameter is a column instance
            var col = parameter as Column;
            // Object targets take the column's data type, so the raw string can still be
            // converted.
            if (col != null && targetType == typeof(object))
            {
                targetType = col.DataType;
            }

            // special case -- value is a string and targetType is a DateTime
            if (value is string && col != null && !string.IsNullOrEmpty(col.Format))
            {
                if (targetType == typeof(DateTime) || targetType == typeof(DateTime?))
                {
                    DateTime dt;
                    var styles = System.Globalization.DateTimeStyles.AllowLeadingWhite |
                        System.Globalization.DateTimeStyles.AllowTrailingWhite |
                        System.Globalization.DateTimeStyles.AllowInnerWhite |
                        System.Globalization.DateTimeStyles.AssumeLocal;

                    // The column's format string is used for parsing, so a value typed in the
                    // displayed format round-trips. If parsing fails, it falls through to
                    // TryChangeType.
                    if (DateTime.TryParseExact((string)value, col.Format, culture, styles, out dt))
                    {
                        return dt;
                    }
                }
            }
            // regular case -- use column's TryChangeType
            if (col != null && col.Grid != null && col.TryChangeType(ref value))
            {
                return value;
            }

            // we cannot convert, return value unchanged and let the binding sort it out
            return value;
        }

        // lookup a value in the dictionary or list of values
        object Lookup(object value)
        {
            if (_dct != null && value != null)
            {
                var s = value.ToString();

                // look by exact match
                foreach (var key in _dct.Keys)
                {
                    if (string.Equals(s, _dct[key], StringComparison.OrdinalIgnoreCase))
                    {
                        return key;
                    }
                }

                // look by string conversion
                foreach (var key in _dct.Keys)
                {
                    if (string.Equals(s, key.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return key;
                    }
                }
                throw new Exception("Value not found in converter dictionary.");
            }
            else if (_values != null && _exclusive)
            {
                // A null value throws here when an exclusive list is set, because there is no null
                // check on this branch.
                var s = value.ToString();
                foreach (var item in _values)
                {
                    if (item != null && string.Equals(s, item.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // The list's own spelling is returned, which normalizes case. For example,
                        // "red" becomes "Red".
                        return item.ToString();
                    }
                }
                throw new Exception("Value not found in converter value list.");
            }
            return value;
        }
    }
}
