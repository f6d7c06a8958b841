/*
 * Keeps one new-row template row in the grid and turns edits on it into items added through the
 * collection view's IEditableCollectionView. The constructor subscribes to the grid's
 * BeginningEdit and RowEditEnded events, so the handler works only once it is built. With the
 * template at the top, editing fills a detached item held by the template; when the row edit ends,
 * its property values are copied into a freshly added item, which is then committed. With the
 * template at the bottom, editing opens an add transaction right away, and the edit end commits
 * it. UpdateNewRowTemplate inserts, moves or removes the template row to match whether adding is
 * currently possible.
 */
using System;
using System.Linq;
using System.Reflection;
using Windows.UI.Core;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
    internal class AddNewHandler
    {
        BrateTra _grid;
        /// <summary>
        /// The same template instance is reused for the handler's whole life; identity comparisons
        /// against grid rows rely on this.
        /// </summary>
        NewRowTemplate _nrt = new NewRowTemplate();
        public AddNewHandler(BrateTra grid)
        {
            _grid = grid;
            _grid.BeginningEdit += _grid_BeginningEdit;
            _grid.RowEditEnded += _grid_RowEditEnded;
        }

        private void _grid_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // check whether the user is editing the new row template...
            if (!e.Cancel && ((_grid.Rows[e.Row] as NewRowTemplate) != null))
            {
                // ...if so, start editing a new item
                var cv = _grid.CollectionView as IEditableCollectionView;
                if (cv != null && cv.CanAddNew)
                {
                    if (_grid.NewRowPosition == NewRowPosition.Top)
                    {
                        // give the template a data item of its own if it doesn't have one yet
                        if (_nrt.DataItem == null) {
                            // AddNew creates an item of the right type and CancelNew ends that add
                            // transaction, so the item lives only in the template until the edit
                            // ends.
                            _nrt.DataItem = cv.AddNew();
                            cv.CancelNew();
                        }
                    }
                    else
                    {
                        // Reuses an add transaction that is already open, so a second edit on the
                        // template does not call AddNew again.
                        object item = cv.IsAddingNew ? cv.CurrentAddItem : cv.AddNew();
                        _grid.SelectedItem = item;
                        UpdateNewRowTemplate();
                    }
                }
            }
        }

        private void _grid_RowEditEnded(object sender, CellEditEventArgs e)
        {
            // get edited view
            var cv = _grid.CollectionView as IC1CollectionView;
            var iecv = cv as IEditableCollectionView;
            if (iecv != null)
            {
                // check whether the user is editing the new row template...
                if ((_grid.NewRowPosition == NewRowPosition.Top)
                    && (e.Row > -1) && (e.Row < _grid.Rows.Count)
                    && (_grid.Rows[e.Row] == _nrt))
                {
                    // if so, commit the new item...
                    var dataItem = _nrt.DataItem;
                    // Clearing it makes the next edit on the template get a fresh item, because
                    // the check in BeginningEdit only creates one when DataItem is null.
                    _nrt.DataItem = null; // we are done with the data item, empty it!

                    // ...and add a new one that we can continue editing
                    if (!e.CancelEdits && dataItem != null)
                    {
                        // The detached item cannot be committed itself, so a real item is added
                        // and receives the edited values before CommitNew.
                        var newItem = iecv.AddNew();
                        CopyItem(dataItem, newItem);
                        // The flag is raised around CommitNew and Refresh and lowered afterwards;
                        // since Refresh exceptions are swallowed, it is reset even if Refresh
                        // fails.
                        _grid.IsCommitting = true;
                        iecv.CommitNew();
                        try
                        {
                            cv.Refresh();
                        }
                        catch { }
                        _grid.IsCommitting = false;

                        // keep selection
                        if (!_grid.IsMouseDown)
                        {
                            SelectNewRowTemplate();
                        }
                    }
                }
                else if (iecv.IsAddingNew && (e.Row > -1) && (_grid.Rows[e.Row].DataItem == iecv.CurrentAddItem))
                {
                    // commit changes and new items
                    _grid.IsCommitting = true;
                    iecv.CommitNew();
                    try
                    {
                        cv.Refresh();
                    }
                    catch { }
                    _grid.IsCommitting = false;
                }
            }
        }

        // Copy a data item to another
        void CopyItem(object src, object dst)
        {
            // Copies only readable and writable non-indexed properties found on the source's
            // runtime type. Reference values are assigned as they are, so both items share the
            // same referenced objects.
            foreach (PropertyInfo pi in src.GetType().GetRuntimeProperties())
            {
                if (pi.CanRead && pi.CanWrite)
                {
                    var indexParams = pi.GetIndexParameters();
                    if (indexParams == null || indexParams.Length == 0)
                    {
                        object value = pi.GetValue(src, null);
                        pi.SetValue(dst, value, null);
                    }
                }
            }
        }

        // selects the new row template in a UI-safe way
        void SelectNewRowTemplate()
        {
            int index = _nrt != null ? _nrt.Index : -1;
            if (index > -1)
            {
                // RunAsync defers the selection and focus until after the current edit event has
                // finished. The returned task is not awaited.
                var task = _grid.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                {
                    _grid.Select(index, 0, true);
                    Util.Util.SetFocus(_grid);
                });
            }
        }

        /// <summary>
        /// Example with the template at the bottom, 10 rows and the template at index 4: newIndex
        /// is 9, which differs, so it is removed (9 rows left), then inserted at the recomputed
        /// Count of 9, the new end. When adding is not allowed, the template is only removed.
        /// </summary>
        public void UpdateNewRowTemplate()
        {
            var cv = _grid.CollectionView as IC1CollectionView;
            var iecv = cv as IEditableCollectionView;
            var newOk = iecv != null && iecv.CanAddNew && _grid.AllowAddNew;
            var top = _grid.NewRowPosition == NewRowPosition.Top;
            var index = PrioritizedSearchTemplateRow();
            var newIndex = top ? 0 : _grid.Rows.Count - 1;
            if (!newOk && index > -1)
            {
                _grid.Rows.RemoveAt(index);
            }
            else if (newOk)
            {
                if (index < 0)
                {
                    // Recomputed because a missing template is appended at Count, not placed at
                    // the last existing row.
                    newIndex = top ? 0 : _grid.Rows.Count;
                    _grid.Rows.Insert(newIndex, _nrt);
                }
                else if (index != newIndex)
                {
                    _grid.Rows.RemoveAt(index);
                    newIndex = top ? 0 : _grid.Rows.Count;
                    _grid.Rows.Insert(newIndex, _nrt);
                }
                if (_nrt != null)
                {
                    // Clears the ParentCollapsed flag so the template row is shown even if it had
                    // been collapsed.
                    _nrt.SetFlag(RowColFlags.ParentCollapsed, false);
                }
            }
        }
        /// <summary>
        /// Tries the expected top or bottom slot first and falls back to a full IndexOf scan.
        /// Returns -1 when the grid has no rows or the template is absent.
        /// </summary>
        private int PrioritizedSearchTemplateRow()
        {
            if (_grid.Rows.Count > 0)
            {
                var index = _grid.NewRowPosition == NewRowPosition.Top ? 0 : _grid.Rows.Count - 1;
                if (_grid.Rows[index] == _nrt)
                {
                    return index;
                }
                return _grid.Rows.IndexOf(_nrt);
            }
            return -1;
        }
    }
}
