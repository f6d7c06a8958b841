 using System;
 using System.Collections;
 using System.Collections.Generic;
 using System.Collections.Specialized;
 using System.Reflection;
 using System.Text;
 using System.Windows;
 using System.Windows.Controls;
 using System.Windows.Controls.Primitives;
 using System.Windows.Data;
 using System.Windows.Input;
 using System.Windows.Threading;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// Represents a control that displays data in a fast, flexible, and customizable table.
    /// </summary>	
    public partial class BrateTra : Control
    {
        #region Util

        /// <summary>
        /// Repeats a tab/newline clipboard block so it fills a destination of dstRows x dstCols
        /// cells. Null or empty text is returned as is.
        /// </summary>
        static string ExpandClipString(string txt, int dstRows, int dstCols)
        {
            if (string.IsNullOrEmpty(txt)) return txt;

            // Splits on '\r' and on '\n' separately, so each of those characters starts a new row.
            var rows = txt.Split(new char[] { '\r', '\n' });
            var nRows = rows.Length;
            var nCols = 0;
            var arr = new List<string[]>();
            for (int i = 0; i < nRows; i++)
            {
                var cols = rows[i].Split(new char[] { '\t' });
                arr.Add(cols);
                // Tiling needs a rectangular block. A row whose tab count differs from the
                // previous row leaves the text unchanged.
                if (i > 0 && cols.Length != nCols)
                {
                    return txt; // different number of columns? return original string
                }
                nCols = cols.Length;
            }

            // A single destination cell (1 x 1), or a smaller one, leaves the text as it was.
            if ((dstRows > 1 || dstCols > 1))
            {
                // A size of 1 means the selection does not extend in that direction, so the source
                // size is used there and the block is copied only along the other axis.
                if (dstRows == 1) dstRows = nRows;
                if (dstCols == 1) dstCols = nCols;
                // The block is tiled only when it fits a whole number of times in both directions.
                // For example, a 2 x 2 block over 4 x 2 cells gives "a b / c d / a b / c d", but
                // over 3 x 2 cells the text is returned unchanged because 3 % 2 != 0.
                if (dstCols % nCols == 0 && dstRows % nRows == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int r = 0; r < dstRows; r++)
                    {
                        for (int c = 0; c < dstCols; c++)
                        {
                            // The output always separates rows with '\n' and cells with '\t', and
                            // has no trailing newline, whatever separators the input used.
                            if (r > 0 && c == 0) sb.Append('\n');
                            if (c > 0) sb.Append('\t');
                            sb.Append(arr[r % nRows][c % nCols]);
                        }
                    }
                    txt = sb.ToString();
                }
            }
            return txt;
        }

        #endregion
        #region Editing

        /// <summary>
        /// Opens the editor for the specified cell or for the selected cell.
        /// </summary>
        /// <param name="fullEdit">
        /// Replace the current cell content with the editor (true)
        /// or open the editor on top of the cell content (false).
        /// </param>
        /// <returns>True if the editor was successfully opened.</returns>
        public bool StartEditing(bool fullEdit)
        {
            var range = Selection;
            // An invalid selection, such as no current cell, opens no editor and returns false.
            if (!IsRangeValid(range)) return false;
            return _editHandler.StartEditing(fullEdit, range.Row, range.Column);
        }
        /// <summary>
        /// Opens the editor for the specified cell or for the selected cell.
        /// </summary>
        /// <param name="fullEdit">
        /// Replace the current cell content with the editor (true)
        /// or open the editor on top of the cell content (false).
        /// </param>
        /// <param name="row">The row to be edited.</param>
        /// <param name="col">The column to be edited.</param>
        /// <returns>True if the editor was successfully opened.</returns>
        public bool StartEditing(bool fullEdit, int row, int col)
        {
            return _editHandler.StartEditing(fullEdit, row, col);
        }
        /// <summary>
        /// Commits the value in the active editor to the data source and closes the editor.
        /// </summary>
        /// <returns>True if the value was successfully committed.</returns>
        public bool FinishEditing()
        {
            return FinishEditing(false);
        }
        /// <summary>
        /// Finishes editing the current cell.
        /// </summary>
        /// <param name="cancel">Whether to cancel edit operation.</param>
        /// <returns>True if the value was successfully committed.</returns>
        public bool FinishEditing(bool cancel)
        {
            // Focus must be read before the editor closes. Closing it can remove the focused
            // element, and focus is handed back to the grid only if it was inside the grid
            // beforehand.
            bool gridHasFocus = C1.Util.Util.ContainsFocus(this);
            bool done = _editHandler.FinishEditing(cancel);
            if (gridHasFocus && !C1.Util.Util.ContainsFocus(this))
            {
                C1.Util.Util.SetFocus(this);
            }
            return done;
        }
        /// <summary>
        /// Gets the current editor element used to edit a cell (or null).
        /// </summary>
        public FrameworkElement ActiveEditor
        {
            get { return _editHandler.ActiveEditor; }
        }
        /// <summary>
        /// Gets the range being edited, or null if no cells are being edited.
        /// </summary>
        public CellRange EditorRange
        {
            get { return _editHandler.EditorRange; }
        }
        internal bool IsCommitting { get; set; }

        #endregion
        #region Mouse handling

        internal bool IsMouseDown
        {
            get { return _mouseHandler.IsMouseDown; }
        }

        #endregion
        #region Keyboard handling

        internal bool EnterKeyHandled { get; set; }
        internal bool EditCanceled { get; set; }

        #endregion
        #region Data Navigation

        //#62607: Ability to supply different boundrow classes based on the item being actually bound to
        /// <summary>
        /// Creates a BoundRow instance from given data item.
        /// </summary>
        protected virtual Row CreateBoundRow(object dataItem)
        {
            return new BoundRow(dataItem);
        }

        // bind grid to CollectionView
        protected virtual void CreateBoundRows()
        {
            // Handlers from the previous load are detached first. Otherwise old child collections
            // would keep raising changes into this grid, and each rebuild would add another
            // subscription.
            if(_view != null)
            {
                foreach (var ncc in _nccChildren)
                {
                    ncc.CollectionChanged -= new NotifyCollectionChangedEventHandler(nccChildren_CollectionChanged);
                }
                _nccChildren.Clear();

                // Tree mode applies only when ChildItemsPath names a property that exists on
                // ItemType. Otherwise, including when ItemType is null, the rows are built flat.
                _piChildItems = !string.IsNullOrEmpty(ChildItemsPath) && ItemType != null ? ItemType.GetProperty(ChildItemsPath) : null;

				if (_piChildItems != null)
                {
                    // In tree mode every row is a GroupRow, so CreateBoundRow is used only for
                    // flat rows.
                    foreach (object item in _view)
                    {
                        IEnumerable childList = _piChildItems.GetValue(item, null) as IEnumerable;
                        AddHierarchicalRow(item, childList, 0);
                    }
                }
                else
                {
					foreach (object item in _view)
					{
                        Row row = CreateBoundRow(item);
                        Rows.Add(row);
					}
                }
            }
        }

        internal PropertyInfo GetChildItemsPropertyInfo()
        {
            return _piChildItems;
        }

        /// <summary>
        /// Adds a row for item, then recurses into its children one level deeper. The row goes
        /// before its descendants or after them, depending on GroupRowPosition. With
        /// GroupRowPosition.None no row at any depth is added, although child collections are still
        /// subscribed.
        /// </summary>
        private void AddHierarchicalRow(object item, IEnumerable children, int level)
        {
            GroupRow row = new GroupRow();
            row.Level = level;
            row.IsReadOnly = false; // #86157: This shouldn't be read-only by default!
            row.DataItem = item;
            if (GroupRowPosition == GroupRowPosition.AboveData)
                Rows.Add(row);
            if (children != null)
            {
                // Each observable child list is tracked so that a change anywhere in the tree
                // triggers a refresh, and so CreateBoundRows can detach it later.
                INotifyCollectionChanged ncc = children as INotifyCollectionChanged;
                if (ncc != null)
                {
                    _nccChildren.Add(ncc);
                    ncc.CollectionChanged += new NotifyCollectionChangedEventHandler(nccChildren_CollectionChanged);
                }

				foreach (object child in children)
				{
                    // Children whose type is assignable from the root item type reuse the cached
                    // property. Other types look up ChildItemsPath by name on their own runtime
                    // type. Where that lookup finds nothing, the child becomes a leaf.
                    var childPI = child.GetType().IsAssignableFrom(_itemType)
                                ? _piChildItems 
                                : child.GetType().GetProperty(this.ChildItemsPath);

                    IEnumerable grandChildren = childPI != null ? childPI.GetValue(child, null) as IEnumerable : null;
                    AddHierarchicalRow(child, grandChildren, level + 1);                    
				}
            }
            if (GroupRowPosition == GroupRowPosition.BelowData)
                Rows.Add(row);
        }

        void nccChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While tree mode is active, the change goes through the normal view-change path.
            // Otherwise the rows are rebuilt in full and the selected items are refreshed.
            if(GetChildItemsPropertyInfo() != null)
            {
                OnViewChanged(e);
            }
            else 
            {
                LoadRows();
                UpdateSelectedItems(true);
            }
        }

        // find GroupRow objects in rows
        // maintaining original collapsed state when possible

        // Forces state on rows, even while restoring 
        protected virtual void CreateGroupRows(bool forceStateRefresh)
        {
            // Group rows come only from the view's groups, and never in tree mode, where GroupRows
            // stand for data items instead.
            if (_view != null && _groupsDirty && _view.Groups != null && GroupRowPosition != GroupRowPosition.None && GetChildItemsPropertyInfo() == null)
            {
                INotifyCollectionChanged ncc = _view.Groups as INotifyCollectionChanged;
                if (ncc != null)
                {
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however often this runs.
                    ncc.CollectionChanged -= new NotifyCollectionChangedEventHandler(ncc_CollectionChanged);
                    ncc.CollectionChanged += new NotifyCollectionChangedEventHandler(ncc_CollectionChanged);
                }
                // Rows are removed and inserted many times below, so notifications are held until
                // the end.
                using (Rows.DeferNotifications())
                {
                    Dictionary<object, GroupRow> values = new Dictionary<object, GroupRow>();
                    // clear out old group rows
                    for (int r = 0; r < Rows.Count; r++)
                    {
                        var gr = Rows[r] as GroupRow;
                        if (gr != null && gr.Group != null)
                        {
                            // Old rows are kept by their Group object so their collapsed state can
                            // be carried over to the rows rebuilt for the same group. Stepping r
                            // back keeps the row that shifted into slot r from being skipped.
                            values[gr.Group] = gr;
                            Rows.RemoveAt(r);
                            r--;
                        }
                    }

                    // find bound rows
                    int rootIdx = 0;
                    for (int r = 0; r < Rows.Count; r++)
                    {
                        // Group rows are inserted starting at the first real data row, skipping
                        // the new-row template. With no data rows they start at index 0.
                        if (Rows[r] is BoundRow && !(Rows[r] is NewRowTemplate))
                        {
                            rootIdx = r;
                            break;
                        }
                    }

                    // add new ones using CollectionViewGroup objects
                    foreach (object o in _view.Groups)
                    {
                        CollectionViewGroup gp = o as CollectionViewGroup;
                        if (gp != null)
                        {
                            rootIdx = InsertGroupRows(gp, 0, rootIdx, values);
                        }
                    }

                    // rows were collapsed OR we need to updae subgroup appearance
                    _restoringState = true;
                    for (int r = 0; r < Rows.Count; r++)
                    {
                        var row = Rows[r];
                        var gr = row as GroupRow;
                        GroupRow before;
                        if (gr != null && gr.Group != null && values.TryGetValue(gr.Group, out before))
                        {
                            // Groups that did not exist before keep their default state.
                            // forceStateRefresh reapplies the saved state even when it already
                            // matches.
                            if (forceStateRefresh || before.IsCollapsed != gr.IsCollapsed)
                            {
                                gr.SetCollapsed(before.IsCollapsed);
                            }
                        }
                    }
                    _restoringState = false;
                }
            }
            // Cleared even when nothing was rebuilt, so a later call does nothing until the flag
            // is set again.
            _groupsDirty = false;
        }
        protected virtual void CreateGroupRows()
        {
            CreateGroupRows(false);
        }


        #endregion
        #region Grid property changed
        /// <summary>
        /// Routes each dependency-property change to the update it needs. Properties not listed
        /// here need no extra work.
        /// </summary>
        void OnGridPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var pn = e.Property;

            // A new ChildItemsPath can switch between tree and flat layout, so it reloads the same
            // way a new ItemsSource does.
            if (pn == ItemsSourceProperty || pn == ChildItemsPathProperty)
            {
                OnItemsSourceChanged(true);
            }
            else if (pn == AutoGenerateColumnsProperty)
            {
                OnItemsSourceChanged(false);
            }
            else if (pn == AllowAddNewProperty || pn == NewRowPositionProperty)
            {
                _addNewHandler.UpdateNewRowTemplate();
            }
            else if (pn == SelectedItemProperty)
            {
                OnSelectedItemChanged();
            }
            else if (pn == SelectedIndexProperty)
            {
                OnSelectedIndexChanged();
            }
            else if (pn == ShowGroupsProperty || pn == GroupRowPositionProperty)
            {
                // ShowGroups is a shortcut for GroupRowPosition: true maps to AboveData and false
                // to None.
                if (pn == ShowGroupsProperty)
                    GroupRowPosition = (bool)GetValue(ShowGroupsProperty) ? GroupRowPosition.AboveData : GroupRowPosition.None;
                LoadRows();
            }
            else if (pn == TreeIndentProperty)
            {
                // Reserves one indent step for every level, including level 0. For example,
                // MaxGroupLevel 2 with TreeIndent 12 gives 36.
                _gCells.Indent = (Rows.MaxGroupLevel + 1) * TreeIndent;
            }
            else if (pn == VerticalScrollBarVisibilityProperty)
            {
                SetScrollBarVisibility(_sbV, VerticalScrollBarVisibility);
            }
            else if (pn == HorizontalScrollBarVisibilityProperty)
            {
                SetScrollBarVisibility(_sbH, HorizontalScrollBarVisibility);
            }
            else if (pn == SelectionModeProperty)
            {
                _selHandler.SelectionMode = SelectionMode;
                Invalidate();
            }
            else if (pn == HeadersVisibilityProperty || pn == AreRowGroupHeadersFrozenProperty)
            {
                InvalidateArrange();
            }
            else if (pn == MinColumnWidthProperty)
            {
                Columns.MinSize = MinColumnWidth;
            }
            else if (pn == MaxColumnWidthProperty)
            {
                Columns.MaxSize = MaxColumnWidth;
            }
            else if (pn == MinRowHeightProperty)
            {
                Rows.MinSize = MinRowHeight;
            }
            else if (pn == MaxRowHeightProperty)
            {
                Rows.MaxSize = MaxRowHeight;
            }
            else if (pn == BottomRightCellBackgroundProperty)
            {
                UpdateBottomRightCell();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the value of the ItemsSource property of a BrateTra is about to change.
        /// </summary>
        public event EventHandler ItemsSourceChanging;
        /// <summary>
        /// Raises the ItemsSourceChanging event.
        /// </summary>
        /// <param name="e">E.</param>
        protected virtual void OnItemsSourceChanging(EventArgs e)
        {
            if (ItemsSourceChanging != null)
            {
                ItemsSourceChanging(this, e);
            }
        }
        /// <summary>
        /// Occurs when the value of the ItemsSource property of a BrateTra is changed.
        /// </summary>
        public event EventHandler ItemsSourceChanged;
        /// <summary>
        /// Raises the ItemsSourceChanged event.
        /// </summary>
        /// <param name="e">E.</param>
        protected virtual void OnItemsSourceChanged(EventArgs e)
        {
            if (ItemsSourceChanged != null)
            {
                ItemsSourceChanged(this, e);
            }
        }
        /// <summary>
        /// Occurs when the user clicks on a child.
        /// </summary>
        public event MouseButtonEventHandler Click;
        /// <summary>
        /// Raises the Click event.
        /// </summary>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnClick(MouseButtonEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }
        /// <summary>
        /// Occurs when the users click twice in rapid succession on a child.
        /// </summary>
        public event MouseButtonEventHandler DoubleClick;
        /// <summary>
        /// Raises the DoubleClick event.
        /// </summary>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDoubleClick(MouseButtonEventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, e);
            }
        }
        /// <summary>
        /// Occurs when the left mouse button is pressed, before the grid handles it.
        /// </summary>
        public event MouseButtonEventHandler PreviewMouseLeftButtonDown;
        /// <summary>
        /// Raises the PreviewMouseLeftButtonDown event.
        /// </summary>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (PreviewMouseLeftButtonDown != null)
            {
                PreviewMouseLeftButtonDown(this, e);
            }
        }
        /// <summary>
        /// Occurs when an element receives in an interval immediately after the key press and
        /// between the time the event is received and the time the end product handles it
        /// </summary>
        public event KeyEventHandler PreviewKeyDown;
        /// <summary>
        /// Raises the PreviewKeyDown event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (PreviewKeyDown != null)
            {
                PreviewKeyDown(this, e);
            }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Subscribers to PreviewKeyDown see the key before the base class and the grid's own
            // keyboard handling.
            OnPreviewKeyDown(e);
            base.OnKeyDown(e);
            _kbdHandler.HandleKeyDown(e);
        }
        /// <summary>
        /// Lets other parts of the grid send keys through the same sequence: preview event, base
        /// class, then keyboard handler.
        /// </summary>
        internal void HandleKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        /// <summary>
        /// Occurs when the value of ScrollPosition property of a BrateTra is about to change.
        /// </summary>
        public event EventHandler ScrollPositionChanging;
        /// <summary>
        /// Raises the ScrollPositionChanging event.
        /// </summary>
        /// <param name="e">E.</param>
        protected virtual void OnScrollPositionChanging(EventArgs e)
        {
            if (ScrollPositionChanging != null)
            {
                ScrollPositionChanging(this, e);
            }
        }
        /// <summary>
        /// Occurs when the value of ScrollPosition property of a BrateTra is changed.
        /// </summary>
        public event EventHandler ScrollPositionChanged;
        /// <summary>
        /// Raises the ScrollPositionChanged event.
        /// </summary>
        /// <param name="e">E.</param>
        protected virtual void OnScrollPositionChanged(EventArgs e)
        {
            if (ScrollPositionChanged != null)
            {
                ScrollPositionChanged(this, e);
            }
        }
        /// <summary>
        /// Occurs after the C1FrexGrid scrolls when ScrollMode is Deferred or Smooth.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ScrollingDeferred;
        /// <summary>
        /// Raises the ScrollingDeferred event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected virtual void OnScrollingDeferred(CellRangeEventArgs e)
        {
            if (ScrollingDeferred != null)
            {
                ScrollingDeferred(this, e);
            }
        }
        /// <summary>
        /// Occurs when the selection is about to change.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanging;
        /// <summary>
        /// Raises the SelectionChanging event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanging(CellRangeEventArgs e)
        {
            if (SelectionChanging != null)
            {
                SelectionChanging(this, e);
            }
        }
        /// <summary>
        /// Occurs when the selection has changed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanged;
        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(CellRangeEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }
        /// <summary>
        /// Occurs when the user clicks the mouse and the sort order is about to change.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortingColumn;
        /// <summary>
        /// Raises the SortingColumn event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSortingColumn(CellRangeEventArgs e)
        {
            if (SortingColumn != null)
            {
                SortingColumn(this, e);
            }
        }
        /// <summary>
        /// Occurs when the user clicks the mouse and the sort order has changed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortedColumn;
        /// <summary>
        /// Raises the SortedColumn event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSortedColumn(CellRangeEventArgs e)
        {
            if (SortedColumn != null)
            {
                SortedColumn(this, e);
            }
        }
        /// <summary>
        /// Occurs when the user starts resizing a column using the mouse.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingColumn;
        /// <summary>
        /// Raises the ResizingColumn event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizingColumn(CellRangeEventArgs e)
        {
            if (ResizingColumn != null)
            {
                ResizingColumn(this, e);
            }
        }
        /// <summary>
        /// Occurs when the user starts resizing a row using the mouse.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingRow;
        /// <summary>
        /// Raises the ResizingRow event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizingRow(CellRangeEventArgs e)
        {
            if (ResizingRow != null)
            {
                ResizingRow(this, e);
            }
        }
        /// <summary>
        /// Occurs when the user has finished resizing a column.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizedColumn;
        /// <summary>
        /// Raises the ResizedColumn event.
        /// </summary>
        /// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizedColumn(CellRangeEventArgs e)
        {
            if (ResizedColumn != null)
            {
                ResizedColumn(this, e);
            }
        }
        #endregion        
    }
}
