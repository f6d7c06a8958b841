/*
 * Keeps a grid's new-row template in place and turns edits made on it into items added through the
 * collection view's IEditableCollectionView. The constructor hooks BeginningEdit and RowEditEnded:
 * BeginningEdit starts the add, and RowEditEnded commits it with CommitNew and a Refresh while the
 * grid's IsCommitting flag is raised. When the new row sits at the top, edits go to a scratch item
 * held in the template's DataItem, and a real item is added and filled from it only when the row
 * edit ends. At other positions the item is added at once and selected. UpdateNewRowTemplate
 * inserts, moves or removes the template row to match the view and the grid settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Threading;

namespace C1.WPF.FlexGrid
{
    internal class AddNewHandler
    {
        private BrateTra _grid;
        /// <summary>
        /// One template row is reused for the handler's whole life; in top mode its DataItem is the
        /// pending scratch item, and it is null when no edit is pending.
        /// </summary>
        private NewRowTemplate _nrt = new NewRowTemplate();        
        public AddNewHandler(BrateTra grid)
        {
            _grid = grid;
            _grid.BeginningEdit += new EventHandler<CellEditEventArgs>(_grid_BeginningEdit);
            _grid.RowEditEnded += new EventHandler<CellEditEventArgs>(_grid_RowEditEnded);            
        }
		
        #region EditHandlers
        private void _grid_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // An edit already cancelled by another handler starts no add.
            if (!e.Cancel)
            {
                Row row = _grid.Rows[e.Row];
                if (row is NewRowTemplate)
                {
                    IEditableCollectionView ecv = _grid.CollectionView as IEditableCollectionView;                    
                    if (ecv != null && ecv.CanAddNew)
                    {
                        if (_grid.NewRowPosition == NewRowPosition.Top)
                        {
                            // Only the first edit on the template creates the scratch item, so
                            // later cells of the same row edit keep filling it.
                            if (_nrt.DataItem == null)
                            {
                                // AddNew followed at once by CancelNew yields an item of the
                                // collection's type without leaving it in the collection, so
                                // editing it does not reorder the view before the row edit ends.
                                _nrt.DataItem = ecv.AddNew();
                                ecv.CancelNew();
                            }
                        }
                        else
                        {
                            // An add already in progress is reused, so moving between cells of the
                            // new row does not create a second item.
                            object newItem = ecv.IsAddingNew ? ecv.CurrentAddItem : ecv.AddNew();
                            _grid.SelectedItem = newItem;
                            // AddNew has put an item into the rows, so the template's position is
                            // recomputed.
                            UpdateNewRowTemplate();
                        }
                    }
                }
            }
        }

        private void _grid_RowEditEnded(object sender, CellEditEventArgs e)
        {
            ICollectionView cv = _grid.CollectionView;            
            IEditableCollectionView ecv = cv as IEditableCollectionView;
            if (ecv != null)
            {
                // Top mode commits only when the row edit ended on the template itself.
                if (_grid.NewRowPosition == NewRowPosition.Top
                    && _grid.IsRangeValid(e.CellRange)
                    && _grid.Rows[e.Row] == _nrt)
                {
                    object item = _nrt.DataItem;
                    // The template is cleared before the commit, so the next edit on it starts a
                    // fresh item even when this edit was cancelled.
                    _nrt.DataItem = null;
                    if (!e.CancelEdits &&
                        item != null)
                    {
                        // The scratch item was never kept in the collection, so a new item is
                        // added and given the scratch item's property values.
                        object newItem = ecv.AddNew();
                        CopyItem(item, newItem);
                        // Exceptions from Refresh are discarded so that IsCommitting is lowered
                        // right after it.
                        _grid.IsCommitting = true;
                        ecv.CommitNew();
                        try
                        {
                            cv.Refresh();
                        }
                        catch { }
                        _grid.IsCommitting = false;
                        // The template is not reselected while the mouse button is down.
                        if (!_grid.IsMouseDown)
                            SelectNewRowTemplate();
                    }
                }
                else if (ecv.IsAddingNew
                    && e.Row > -1
                    && _grid.Rows[e.Row].DataItem == ecv.CurrentAddItem)
                {
                    // Bottom mode commits only when the row that ended editing holds the item
                    // currently being added.
                    _grid.IsCommitting = true;
                    ecv.CommitNew();
                    try
                    {
                        cv.Refresh();
                    }
                    catch { }
                    _grid.IsCommitting = false;
                }
            }            
        }

        /// <summary>
        /// With a custom type descriptor, values go through its property descriptors, and a failing
        /// property is skipped. Otherwise reflection reads each public read-write property of src's
        /// type and sets it on dst with the same PropertyInfo.
        /// </summary>
        private void CopyItem(object src, object dst)
        {
            ICustomTypeDescriptor cs = src as ICustomTypeDescriptor;
            if (cs != null)
            {
                foreach (PropertyDescriptor pd in cs.GetProperties())
                {
                    try
                    {
                        var value = pd.GetValue(src);
                        pd.SetValue(dst, value);
                    }
                    catch { }
                }
            }
            else
            {
                foreach (var pi in src.GetType().GetProperties())
                {
                    if (pi.CanRead && pi.CanWrite)
                    {
                        var pars = pi.GetIndexParameters();
                        // Indexers are skipped because they cannot be read without index
                        // arguments.
                        if (pars == null || pars.Length == 0)
                        {
                            var value = pi.GetValue(src, null);
                            pi.SetValue(dst, value, null);
                        }
                    }
                }
            }
        }


        private void SelectNewRowTemplate()
        {
            int nrtIndex = _nrt != null ? _nrt.Index : -1;
            if (nrtIndex > -1)
            {
                // The index is captured now, and selection and focus are queued on the dispatcher
                // so they run after the current edit handling and refresh.
                _grid.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _grid.Select(nrtIndex, 0, true);
                        C1.Util.Util.SetFocus(_grid);                        
                    }));
            }
        }
        #endregion

        #region NewRowTemplate
        public void UpdateNewRowTemplate()
        {
            ICollectionView cv = _grid.CollectionView;
            IEditableCollectionView ecv = cv as IEditableCollectionView;            
            // The template exists only if the view can add items and the grid allows adding.
            bool enabled = ecv != null && ecv.CanAddNew && _grid.AllowAddNew;            
            bool top = _grid.NewRowPosition == NewRowPosition.Top;
            // A view that is both grouped and sorted also disables the template.
            if (cv != null && cv.CanGroup 
                && cv.GroupDescriptions != null && cv.GroupDescriptions.Count > 0
                && cv.CanSort && cv.SortDescriptions != null && cv.SortDescriptions.Count >0)
            {
                enabled = false;                
            }
            int nrtIndex = _grid.Rows.IndexOf(_nrt);
            // pos is where an existing template should be: row 0 at the top, else the last row.
            int pos = top ? 0 : _grid.Rows.Count - 1;
            if (!enabled)
            {
                if (nrtIndex > -1)
                {
                    _grid.Rows.RemoveAt(nrtIndex);
                }
            }
            else
            {
                if (nrtIndex < 0)
                {
                    // A missing template goes after all existing rows, so pos becomes Rows.Count:
                    // with 5 rows it is inserted at 5.
                    pos = top ? 0 : _grid.Rows.Count;
                    _grid.Rows.Insert(pos, _nrt);
                }
                else if (nrtIndex != pos)
                {
                    // Removal shrinks the count by one, so Count again names the slot after the
                    // last row: 6 rows with the template at 2 become 5, and it is reinserted at 5.
                    _grid.Rows.RemoveAt(nrtIndex);
                    pos = top ? 0 : _grid.Rows.Count;
                    _grid.Rows.Insert(pos, _nrt);
                }

                // Clearing ParentCollapsed keeps the template from being treated as part of a
                // collapsed group.
                if(_nrt != null)
                    _nrt.SetFlag(RowColFlags.ParentCollapsed, false);
            }
        }
        #endregion
    }
}
