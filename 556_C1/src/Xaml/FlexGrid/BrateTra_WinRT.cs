using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Linq;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI.Xaml;


namespace C1.Xaml.FlexGrid
{
    using Util = C1.Util.Util;

    /// <summary>
    /// Displays data in a grid format with unparalleled speed, ultimate flexibility and style support.
    /// Fully supports touch and mouse.
    /// </summary>
    public partial class BrateTra : Control
    {
        // cell accessors
        /// <summary>
        /// Gets or sets the contents of a cell.
        /// </summary>
        /// <param name="row">Index of the row that contains the cell.</param>
        /// <param name="colName">Column name.</param>
        public object this[int row, string colName]
        {
            get
            {
                return this[row, Columns[colName]];
            }
            set
            {
                this[row, Columns[colName]] = value;
            }
        }

        /// <summary>
        /// Copies the current selection to the clipboard according to the <see cref="ClipboardCopyMode"/> property value.
        /// </summary>
        public virtual void Copy()
        {
            string copyText = GetClipString(ClipboardCopyMode);
            if (!string.IsNullOrEmpty(copyText))
            {
                try
                {
                    // Failures from the clipboard are swallowed, so Copy never throws to the
                    // caller.
                    DataPackage dp = new DataPackage();
                    dp.SetText(copyText);
                    Clipboard.SetContent(dp);
                }
                catch { }
            }
        }
        /// <summary>
        /// Pastes the contents of the clipboard into a selection of <see cref="BrateTra"/> according to the 
        /// <see cref="ClipboardPasteMode"/> property value.
        /// </summary>
        public virtual void Paste()
        {
            try
            {
                // The clipboard is read asynchronously and the continuation runs on the UI
                // context, because SetClipString changes grid state. A faulted or canceled read
                // pastes nothing.
                Clipboard.GetContent().GetTextAsync().AsTask().ContinueWith((t) =>
                {
                    if (t.Status == TaskStatus.RanToCompletion)
                    {
                        SetClipString(t.Result, Selection, ClipboardPasteMode);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch { }
        }

        /// <summary>
        /// Gets the text that corresponds to the current grid selection.
        /// </summary>
        /// <param name="copyMode">Clipboard copy mode <see cref="ClipboardCopyMode"/>.</param>
        /// <returns>Text that corresponds to the current grid selection according to the specified clipboard mode.</returns>
        public string GetClipString(ClipboardCopyMode copyMode)
        {
            return GetClipString(Selection, copyMode, true, false);
        }


        /// <summary>
        /// Gets the text that corresponds to the specified cell range.
        /// </summary>
        /// <param name="rng">Range of cells to include in the clip string.</param>
        /// <param name="copyMode">Clipboard copy mode <see cref="ClipboardCopyMode"/>.</param>
        /// <returns>Text that corresponds to the current grid selection according to the specified clipboard mode.</returns>
        public string GetClipString(CellRange rng, ClipboardCopyMode copyMode)
        {
            return GetClipString(rng, copyMode, false, false);
        }

        /// <summary>
        /// Gets the text that corresponds to the current grid selection, including unbound columns.
        /// </summary>
        /// <param name="copyMode">Clipboard copy mode <see cref="ClipboardCopyMode"/>.</param>
        /// <returns>Text that corresponds to the current grid selection including unbound columns.</returns>
        protected string GetUnboundString(ClipboardCopyMode copyMode)
        {
            return GetClipString(Selection, copyMode, false, true);
        }

        /// <summary>
        /// Copies text to the specified range on the grid.
        /// If necessary, the <see cref="BrateTra"/> allocates new rows and/or columns to accommodate
        /// the content being pasted.
        /// </summary>
        /// <param name="text">Text to be parsed.</param>
        /// <param name="rng">Range to be copied.</param>
        /// <param name="copyMode">Clipboard copy mode <see cref="ClipboardCopyMode"/>.</param>
        public void SetClipString(string text, CellRange rng, ClipboardCopyMode copyMode)
        {
            // normalize line-breaks and remove trailing line break
            text = text.Replace("\r\n", "\r");
            // Only one trailing break is removed. This stops the common "last line ends with a
            // newline" case from producing an extra empty line that would overwrite a row with
            // blanks.
            if (text.Length > 0 && text[text.Length - 1] == '\r')
            {
                text = text.Substring(0, text.Length - 1);
            }

            // issue 100417: expand text to fill entire range
            if (ClipboardPasteMode == ClipboardCopyMode.ExcludeHeader && !rng.IsSingleCell)
            {
                int dstRows = Rows.Where(x => x.Index >= rng.TopRow && x.Index <= rng.BottomRow && x.Visible).ToList().Count;
                int dstCols = Columns.Where(x => x.Index >= rng.LeftColumn && x.Index <= rng.RightColumn && x.Visible).ToList().Count;
                // The clipboard block is repeated to fill the visible destination area, so a 1x1
                // copy pasted onto a 3x2 selection fills all six cells. This applies only when the
                // grid's own ClipboardPasteMode is ExcludeHeader, whatever copyMode was passed in.
                text = ExpandClipString(text, dstRows, dstCols);
            }
            // remove invalid rows and columns
            int row = Math.Max(rng.TopRow, 0);
            int col = Math.Max(rng.LeftColumn, 0);
            rng = new CellRange(row, col);
            // parse the text
            string[] lines = text.Split(new char[] { '\r', '\n' });
            int rowFirst = 0;
            int colFirst = 0;
            switch (copyMode)
            {
                case ClipboardCopyMode.IncludeAllHeaders:
                    rowFirst = colFirst = 1;
                    break;

                case ClipboardCopyMode.IncludeColumnHeaders:
                    rowFirst = 1;
                    break;

                case ClipboardCopyMode.IncludeRowHeaders:
                    colFirst = 1;
                    break;
            }
            // A hidden row advances the grid row index but not the line index, so the same line is
            // retried on the next visible row. Pasting stops when either the lines or the grid
            // rows run out; rows are never added.
            for (int ri = rowFirst; ri < lines.Length && row < Rows.Count; ri++, row++)
            {
                // skip hidden rows
                Row r = Rows[row];
                // Row2 is updated before the visibility check, so the selection reaches hidden
                // rows that were stepped over.
                rng.Row2 = row;
                if (!r.Visible)
                {
                    // This undoes the ri++ in the loop header, so the current line is not used up
                    // by a hidden row.
                    ri--;
                    continue;
                }
                // parse and check columns
                string[] fields = lines[ri].Split(new char[] { '\t' });
                col = rng.LeftColumn;
                // Columns follow the same rule as rows. Hidden columns are skipped without using
                // up a field, and extra fields past the last column are dropped.
                for (int fi = colFirst; fi < fields.Length && col < Columns.Count; fi++, col++)
                {
                    // skip hidden columns
                    Column c = Columns[col];
                    // Math.Max is used because rows can have different field counts. The selection
                    // keeps the widest column reached on any row.
                    rng.Column2 = Math.Max(rng.Column2, col);
                    if (!c.Visible)
                    {
                        fi--;
                        continue;
                    }

                    // check row/col editable flags
                    if (!IsReadOnly && !r.IsReadOnly && !c.IsReadOnly)
                    {
                        // fire events
                        CellRange cr = new CellRange(row, col);
                        // Each pasted cell gets the same BeginningEdit and CellEditEnded events as
                        // a user edit, so handlers can veto or react to a single cell.
                        CellEditEventArgs e = new CellEditEventArgs(Cells, cr, null, false);
                        OnBeginningEdit(e);
                        if (!e.Cancel)
                        {
                            // update content
                            object content = fields[fi];
                            try
                            {
                                // A value that cannot be assigned to the cell is ignored.
                                // CellEditEnded is still raised for that cell.
                                this[row, col] = content;
                                UpdateAggregates(c, false);
                            }
                            catch { } // bad content? don't bother...
                            OnCellEditEnded(e);
                        }
                    }
                }
            }
            // update selection
            Selection = rng;

            // update aggregates after a paste operation (paste once over different column types)
            if (Columns.Count > 0)
                for (int i = rng.LeftColumn; i <= rng.RightColumn; i++)
                    UpdateAggregates(Columns[i], false);
        }



        // expand clip string to fit new row/col count (duplicate rows/cols like 1x1 Excel rng)
        static string ExpandClipString(string txt, int dstRows, int dstCols)
        {
            // This returns the text unchanged if it is empty or ragged, when any line has a
            // different field count from the first line. It also returns it unchanged when the
            // destination size is not a whole multiple of the source size in both directions.
            if (string.IsNullOrEmpty(txt)) return txt;
            string[] lines = txt.Split(new char[] { '\r', '\n' });
            int srcRows = lines.Length;
            int srcCols = 0;
            List<string[]> fields = new List<string[]>();
            for (int r = 0; r < srcRows; r++)
            {
                string[] flds = lines[r].Split(new char[] { '\t' });
                fields.Add(flds);
                if (r > 0 && flds.Length != srcCols) return txt; // (nothing to do)
                srcCols = flds.Length;
            }
            if (dstRows > 1 || dstCols > 1)
            {
                // A destination dimension of 1 means no tiling in that direction. For example, a
                // 2x3 source on a 1-row, 6-column selection becomes 2 rows by 6 columns, with each
                // row's fields repeated twice.
                if (dstRows == 1) dstRows = srcRows;
                if (dstCols == 1) dstCols = srcCols;
                if (dstCols % srcCols == 0 && dstRows % srcRows == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int r = 0; r < dstRows; r++)
                    {
                        for (int c = 0; c < dstCols; c++)
                        {
                            if (r > 0 && c == 0)
                            {
                                // Rows are joined with '\n' even though SetClipString normalizes
                                // to '\r'. The caller splits on both characters.
                                sb.Append('\n');
                            }
                            if (c > 0)
                            {
                                sb.Append('\t');
                            }
                            sb.Append(fields[r % srcRows][c % srcCols]);
                        }
                    }
                    txt = sb.ToString();
                }
            }
            return txt;
        }

        #region StartEditing/FinishEditing/FinishCommitting

        /// <summary>
        /// Starts editing the current cell.
        /// </summary>
        /// <param name="fullEdit">True if the editor should be activated (if not).</param>
        /// <returns>Returns true if the grid successfully starts editing the current cell.</returns>
        public bool StartEditing(bool fullEdit)
        {
            CellRange rng = Selection;
            if (!IsRangeValid(rng)) return false;
            return _editHandler.StartEditing(fullEdit, rng.Row, rng.Column);
        }

        /// <summary>
        /// Starts editing the specified cell.
        /// </summary>
        /// <param name="fullEdit">True if full editing.</param>
        /// <param name="row">Row to edit.</param>
        /// <param name="col">Column to edit.</param>
        /// <returns>Returns true if the grid successfully starts editing the selected cell.</returns>
        public bool StartEditing(bool fullEdit, int row, int col)
        {
            return _editHandler.StartEditing(fullEdit, row, col);
        }

        /// <summary>
        /// Finishes editing and commits any pending changes to the data.
        /// </summary>
        /// <returns>Returns true if editing has been finalized.</returns>
        public bool FinishEditing()
        {
            return FinishEditing(false);
        }
        
        /// <summary>
        /// Finishes editing and optionally cancels any pending the changes to the data.
        /// </summary>
        /// <param name="cancel">True if editing should be canceled.</param>
        /// <returns>Returns true if editing has been finalized.</returns>
        public bool FinishEditing(bool cancel)
        {
            // Finishing an edit removes the editor, which can take keyboard focus out of the grid.
            // Focus is restored only if it was inside the grid before the edit finished.
            bool hasFocus = Util.ContainsFocus(this);
            bool ret = _editHandler.FinishEditing(cancel);
            if (hasFocus && !Util.ContainsFocus(this))
                Util.SetFocus(this);
            return ret;
        }

        /// <summary>
        /// Gets the current editor element.
        /// </summary>
        public FrameworkElement ActiveEditor
        {
            get { return _editHandler.ActiveEditor; }
        }

        /// <summary>
        /// Gets the cell range for the current editor element.
        /// </summary>
        public CellRange EditorRange
        {
            get { return _editHandler.EditorRange; }
        }

        internal bool IsCommitting { get; set; }

        internal bool IsMouseDown
        {
            get
            {
                return _mouseHandler.IsMouseDown;
            }
        }

        /// <summary>
        /// True if the enter key has already been handled. Since events on the input element and editor are often
        /// fighting against each-other and since we need to update the bindings as soon as the cell's leaving 
        /// (which is the enter handling routine), this property let us make sure the enter key is not handled twice.
        /// </summary>
        internal bool EnterKeyHandled { get; set; }

        /// <summary>
        /// True if editing has been canceled.
        /// </summary>
        internal bool EditCanceled { get; set; }

        #endregion

        #region Item Creation

        /// <summary>
        /// Generates a new <see cref="BoundRow"/> from a specified data item.
        /// </summary>
        /// <param name="dataItem">The underlying data item to be bound to the row.</param>
        /// <returns>The new <see cref="BoundRow"/>.</returns>
        protected virtual Row CreateBoundRow(object dataItem)
        {
            return new BoundRow(dataItem);
        }

        /// <summary>
        /// Generates a new <see cref="RowWithDetails"/> from a specified data item.
        /// </summary>
        /// <param name="dataItem">The underlying data item to be bound to the row.</param>
        /// <returns>The new <see cref="RowWithDetails"/>.</returns>
        protected virtual RowWithDetails CreateBoundRowWithDetails(object dataItem)
        {
            return new RowWithDetails(dataItem);
        }

        /// <summary>
        /// Creates <see cref="BoundRow"/> items from records in the data source.
        /// </summary>
        protected virtual void CreateBoundRows()
        {
            if (_view != null)
            {
                // clean up notifications from previous source (if any)
                foreach (INotifyCollectionChanged ncc in _nccChildren)
                {
                    ncc.CollectionChanged -= new NotifyCollectionChangedEventHandler(nccChildren_CollectionChanged);
                }
                _nccChildren.Clear();

                // if child items exist
                _piChildItems = !string.IsNullOrEmpty(ChildItemsPath) && ItemType != null
                    ? ItemType.GetRuntimeProperty(ChildItemsPath)
                    : null;
                if (_piChildItems != null)
                {
                    // get rows and wire notifications
                    foreach (object item in _view)
                    {
                        IEnumerable children = _piChildItems.GetValue(item, null) as IEnumerable;
                        AddHierarchicalRow(item, children, 0);
                    }
                }
                // otherwise use regular behavior (maybe with details)
                else
                {
                    if (ActualDetailsTemplate != null)
                    {
                        ActualDetailsVisibility = RowDetailsVisibilityMode;
                        bool startCollapsed = ActualDetailsVisibility != DataGridRowDetailsVisibilityMode.Visible;
                        // avoid Views.Count: it would need to update CollectionView.Items lazily (xmlds related)
                        int count = _view.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // avoid CollectionView.GetItemAt: it would need to update CollectionView.Items lazily (xmlds related)
                            var item = _view[i];
                            var rowWithDetails = CreateBoundRowWithDetails(item);
                            Rows.Add(rowWithDetails);
                            // Each data row is immediately followed by its detail row. Code that
                            // maps indices relies on these pairs staying adjacent.
                            Rows.Add(rowWithDetails.DetailRow);
                            // The collapsed state is set after both rows are added, presumably
                            // because collapsing affects the detail row that now exists.
                            rowWithDetails.IsCollapsed = startCollapsed;
                        }
                    }
                    else
                    {
                        // avoid Views.Count: it would need to update CollectionView.Items lazily (xmlds related)
                        var count = _view.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // avoid CollectionView.GetItemAt: it would need to update CollectionView.Items lazily (xmlds related)
                            var item = _view[i];
                            var row = CreateBoundRow(item);
                            Rows.Add(row);
                        }
                    }
                }
            }
        }

        internal PropertyInfo GetChildItemsPropertyInfo()
        {
            return _piChildItems;
        }

        private PropertyInfo _piChildItems;
        private void AddHierarchicalRow(object item, IEnumerable children, int level)
        {
            // create row for this item
            GroupRow gr = new GroupRow();
            gr.Level = level;
            gr.IsReadOnly = false;
            gr.DataItem = item;

            // add above-children row
            if (GroupRowPosition == GroupRowPosition.AboveData)
            {
                Rows.Add(gr);
            }

            // add children
            if (children != null)
            {
                // watch for changes in this collection
                var ncc = children as INotifyCollectionChanged;
                if (ncc != null)
                {
                    // Every child collection that raises change notifications is tracked, so
                    // CreateBoundRows can unsubscribe it on the next load.
                    _nccChildren.Add(ncc);
                    ncc.CollectionChanged += new NotifyCollectionChangedEventHandler(nccChildren_CollectionChanged);
                }

                // add rows for the child items
                foreach (object child in children)
                {
                    PropertyInfo pi = _piChildItems;
                    IEnumerable childChildren = pi != null ? pi.GetValue(child, null) as IEnumerable : null;
                    AddHierarchicalRow(child, childChildren, level + 1);
                }
            }

            // add below-children row
            if (GroupRowPosition == GroupRowPosition.BelowData)
            {
                Rows.Add(gr);
            }
        }

        void nccChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rows are reloaded only when a child-items property is set. While hierarchical
            // binding is active, changes to child collections rebuild the grid.
            if (GetChildItemsPropertyInfo() != null)
            {
                LoadRows(false);
                UpdateSelectedItems(true);
            }
        }

        /// <summary>
        /// Creates <see cref="GroupRow"/> objects from the collection view groups.
        /// </summary>
        /// <param name="forceStateRefresh">If set to true, ignores the initial value of group row 'collapsed' and 'expanded' states while re-creating rows.</param>
        protected virtual void CreateGroupRows(bool forceStateRefresh)
        {
            if (_view != null && _groupsDirty && _view.CollectionGroups != null && GroupRowPosition != GroupRowPosition.None
                && GetChildItemsPropertyInfo() == null)
            {
                // track changes in the collection view's groups collection
                var collectionGroups = _view.CollectionGroups;
                if (collectionGroups != null)
                {
                    // The handler is removed and then added again, so repeated calls never attach
                    // it twice.
                    collectionGroups.VectorChanged -= ncc_VectorChanged;
                    collectionGroups.VectorChanged += ncc_VectorChanged;
                }

                // begin changes
                using (Rows.DeferNotifications())
                {
                    // remember current states for group rows
                    var groupStates = new Dictionary<object, GroupRow>();
                    // Existing group rows are removed but kept by group key, so their collapsed
                    // state survives the rebuild. The i-- keeps the index in place after each
                    // RemoveAt.
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        var gr = Rows[i] as GroupRow;
                        if (gr != null && gr.Group != null)
                        {
                            groupStates[gr.Group] = gr;
                            Rows.RemoveAt(i);
                            i--;
                        }
                    }

                    // find first bound row
                    int insPos = 0;
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        // New group rows are inserted at the first data row. This skips any
                        // new-row template and any rows before the data.
                        if (Rows[i] is BoundRow && !(Rows[i] is NewRowTemplate))
                        {
                            insPos = i;
                            break;
                        }
                    }

                    // create group rows and add them 
                    foreach (object group in _view.CollectionGroups)
                    {
                        var cg = group as ICollectionViewGroup;
                        if (cg != null)
                        {
                            insPos = InsertGroupRows(cg, 0, insPos, groupStates);
                        }
                    }

                    // restore collapsed state on new group rows
                    _restoringState = true;
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        var gr = Rows[i] as GroupRow;
                        GroupRow gr2;
                        if (gr != null && gr.Group != null && groupStates.TryGetValue(gr.Group, out gr2))
                        {
                            if (forceStateRefresh || gr2.IsCollapsed != gr.IsCollapsed)
                            {
                                gr.SetCollapsed(gr2.IsCollapsed);
                            }
                        }
                    }
                    _restoringState = false;
                }
            }
            // The dirty flag is cleared even when the rebuild was skipped, so a later call does
            // nothing until something marks the groups dirty again.
            _groupsDirty = false;
        }

        protected virtual void CreateGroupRows() { CreateGroupRows(false);}

        #endregion

        #region Events

        #region ** ItemsSourceChanging/ItemsSourceChanged

        /// <summary>
        /// The event that is fired when the <see cref="P:C1.Xaml.FlexGrid.BrateTra.ItemsSource"/> property is changing.
        /// </summary>
        public event EventHandler ItemsSourceChanging;
        /// <summary>
        /// Fires the <see cref='ItemsSourceChanging'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected virtual void OnItemsSourceChanging(EventArgs e)
        {
            if (ItemsSourceChanging != null) ItemsSourceChanging(this, e);
        }

        /// <summary>
        /// The event that is fired when the <see cref="P:C1.Xaml.FlexGrid.BrateTra.ItemsSource"/> property is changed.
        /// </summary>
        public event EventHandler ItemsSourceChanged;
        /// <summary>
        /// Fires the <see cref='ItemsSourceChanged'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected virtual void OnItemsSourceChanged(EventArgs e)
        {
            if (ItemsSourceChanged != null) ItemsSourceChanged(this, e);
        }

        #endregion

        #region ** SelectedItemChanged

        /// <summary>
        /// The event that is fired when the <see cref="P:C1.Xaml.FlexGrid.BrateTra.SelectedItem"/> property is changed.
        /// </summary>
        public event EventHandler SelectedItemChanged;
        /// <summary>
        /// Fires the <see cref='SelectedItemChanged'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            if (SelectedItemChanged != null) SelectedItemChanged(this, e);
        }

        #endregion

        #region ** Click
        /// <summary>
        /// The event that is fired when the control is clicked.
        /// </summary>
        public event EventHandler<RoutedEventArgs> Click;
        /// <summary>
        /// Fires the <see cref='Click'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected internal virtual void OnClick(RoutedEventArgs e)
        {
            if (Click != null) Click(this, e);
        }
        #endregion

        #region ** DoubleClick

        /// <summary>
        /// The event that is fired when the control is double clicked.
        /// </summary>
        public event EventHandler<RoutedEventArgs> DoubleClick;
        /// <summary>
        /// Fires the <see cref='DoubleClick'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDoubleClick(RoutedEventArgs e)
        {
            if (DoubleClick != null) DoubleClick(this, e);
        }
        #endregion

        #region ** OnKeyDown

        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyDown(e);
            _kbdHandler.HandleKeyDown(e);
        }

        internal void HandleKeyDown(KeyRoutedEventArgs e)
        {
            this.OnKeyDown(e);
        }
        #endregion

        #region ** AutoGeneratingColumn

        /// <summary>
        /// Occurs when a new column is bound to a field.
        /// </summary>
        /// <remarks>
        /// The <see cref="AutoGeneratingColumn"/> event allows you to customize columns 
        /// generated when the <see cref="AutoGenerateColumns"/> property is set to true.
        /// </remarks>
        public event EventHandler<AutoGeneratingColumnEventArgs> AutoGeneratingColumn;

        /// <summary>
        /// Raises the <see cref="AutoGeneratingColumn"/> event.
        /// </summary>
        /// <param name="e"><see cref="AutoGeneratingColumnEventArgs"/> that contains the event data.</param>
        protected virtual void OnAutoGeneratingColumn(AutoGeneratingColumnEventArgs e)
        {
            AutoGeneratingColumn?.Invoke(this, e);
        }

        #endregion

        #region ** ScrollPositionChanging/ScrollPositionChanged

        /// <summary>
        /// The event that is fired when the scroll position is changing.
        /// </summary>
        public event EventHandler ScrollPositionChanging;
        /// <summary>
        /// Fires the <see cref='ScrollPositionChanging'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected virtual void OnScrollPositionChanging(EventArgs e)
        {
            if (ScrollPositionChanging != null) ScrollPositionChanging(this, e);
        }

        /// <summary>
        /// The event that is fired when the scroll position is changed.
        /// </summary>
        public event EventHandler ScrollPositionChanged;
        /// <summary>
        /// Fires the <see cref='ScrollPositionChanged'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected virtual void OnScrollPositionChanged(EventArgs e)
        {
            if (ScrollPositionChanged != null) ScrollPositionChanged(this, e);
        }

        #endregion

        #region ** SelectionChanging/SelectionChanged

        /// <summary>
        /// The event that is fired before the selection changes.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanging;
        /// <summary>
        /// Fires the <see cref='SelectionChanging'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanging(CellRangeEventArgs e)
        {
            if (SelectionChanging != null) SelectionChanging(this, e);
        }

        /// <summary>
        /// The event that is fired when the user changes the selection in the grid.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SelectionChanged;
        /// <summary>
        /// Fires the <see cref='SelectionChanged'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(CellRangeEventArgs e)
        {
            if (SelectionChanged != null) SelectionChanged(this, e);
        }

        #endregion

        #region ** SortingColumn/SortedColumn

        /// <summary>
        /// The event that is fired before a column is sorted.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortingColumn;
        /// <summary>
        /// Fires the <see cref='SortingColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnSortingColumn(CellRangeEventArgs e)
        {
            if (SortingColumn != null) SortingColumn(this, e);
        }

        /// <summary>
        /// The event that is fired after a column has been sorted.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> SortedColumn;
        /// <summary>
        /// Fires the <see cref='SortedColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnSortedColumn(CellRangeEventArgs e)
        {
            if (SortedColumn != null) SortedColumn(this, e);
        }

        #endregion

        #region ** ResizingColumn/ResizingRow/ResizedColumn/ResizedRow

        /// <summary>
        /// The event that is fired before a column is resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingColumn;
        /// <summary>
        /// Fires the <see cref='ResizingColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnResizingColumn(CellRangeEventArgs e)
        {
            if (ResizingColumn != null) ResizingColumn(this, e);
        }

        /// <summary>
        /// The event that is fired before a row is resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizingRow;
        /// <summary>
        /// Fires the <see cref='ResizingRow'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnResizingRow(CellRangeEventArgs e)
        {
            if (ResizingRow != null) ResizingRow(this, e);
        }
        /// <summary>
        /// The event that is fired when a column has been resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizedColumn;
        /// <summary>
        /// Fires the <see cref='ResizedColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnResizedColumn(CellRangeEventArgs e)
        {
            if (ResizedColumn != null) ResizedColumn(this, e);
        }

        /// <summary>
        /// The event that is fired when a row has been resized.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> ResizedRow;
        /// <summary>
        /// Fires the <see cref='ResizedRow'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnResizedRow(CellRangeEventArgs e)
        {
            if (ResizedRow != null) ResizedRow(this, e);
        }
        #endregion

        #region ** DraggingFrozenColumn/DraggingFrozenRow/DraggedFrozenColumn/DraggedFrozenRow

        /// <summary>
        /// The event that is fired before a column is dropped into a new position in the frozen area.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingFrozenColumn;
        /// <summary>
        /// Fires the <see cref='DraggingFrozenColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggingFrozenColumn(CellRangeEventArgs e)
        {
            if (DraggingFrozenColumn != null) DraggingFrozenColumn(this, e);
        }

        /// <summary>
        /// The event that is fired before a row is dropped into a new position in the frozen area.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingFrozenRow;
        /// <summary>
        /// Fires the <see cref='DraggingFrozenRow'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggingFrozenRow(CellRangeEventArgs e)
        {
            if (DraggingFrozenRow != null) DraggingFrozenRow(this, e);
        }

        /// <summary>
        /// The event that is fired when the user drags a column to a new position in the frozen area.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedFrozenColumn;
        /// <summary>
        /// Fires the <see cref='DraggedFrozenColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggedFrozenColumn(CellRangeEventArgs e)
        {
            if (DraggedFrozenColumn != null) DraggedFrozenColumn(this, e);
        }

        /// <summary>
        /// The event that is fired when the user drags a row to a new position in the frozen area.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedFrozenRow;
        /// <summary>
        /// Fires the <see cref='DraggedFrozenRow'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggedFrozenRow(CellRangeEventArgs e)
        {
            if (DraggedFrozenRow != null) DraggedFrozenRow(this, e);
        }
        #endregion

        #region ** DraggedColumn/DraggedRow/DraggingColumn/DraggingRow

        /// <summary>
        /// The event that is fired when the user drags a column to a new position in the grid.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedColumn;
        /// <summary>
        /// Fires the <see cref='DraggedColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggedColumn(CellRangeEventArgs e)
        {
            if (DraggedColumn != null) DraggedColumn(this, e);
        }

        /// <summary>
        /// The event that is fired when the user drags a row to a new position in the grid.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggedRow;
        /// <summary>
        /// Fires the <see cref='DraggedRow'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggedRow(CellRangeEventArgs e)
        {
            if (DraggedRow != null) DraggedRow(this, e);
        }
        
        /// <summary>
        /// The event that is fired before a column is dropped into a new position in the grid.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingColumn;
        /// <summary>
        /// Fires the <see cref='DraggingColumn'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggingColumn(CellRangeEventArgs e)
        {
            if (DraggingColumn != null) DraggingColumn(this, e);
        }

        /// <summary>
        /// The event that is fired before a row is dropped into a new position in the grid.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> DraggingRow;
        /// <summary>
        /// Fires the <see cref='DraggingRow'/> event.
        /// </summary>
        /// <param name="e"><see cref='CellRangeEventArgs'/> that contains the event data.</param>
        protected internal virtual void OnDraggingRow(CellRangeEventArgs e)
        {
            if (DraggingRow != null) DraggingRow(this, e);
        }

        #endregion

        #region ** LoadingRows/LoadedRows

        /// <summary>
        /// The event that is fired before the grid rows are generated.
        /// </summary>
        public event EventHandler LoadingRows;
        /// <summary>
        /// Fires the <see cref='LoadingRows'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected internal virtual void OnLoadingRows(EventArgs e)
        {
            if (LoadingRows != null) LoadingRows(this, e);
        }

        /// <summary>
        /// The event that is fired after grid rows are generated.
        /// </summary>
        public event EventHandler LoadedRows;
        /// <summary>
        /// Fires the <see cref='LoadedRows'/> event.
        /// </summary>
        /// <param name="e"><see cref='EventArgs'/> that contains the event data.</param>
        protected internal virtual void OnLoadedRows(EventArgs e)
        {
            if (LoadedRows != null) LoadedRows(this, e);
        }
        #endregion

        #region ** GroupCollapsedChanging/GroupCollapsedChanged

        /// <summary>
        /// The event that is fired before the state of a group row is changed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> GroupCollapsedChanging;
        /// <summary>
        /// Raises the <see cref="E:GroupCollapsedChanging"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGroupCollapsedChanging(CellRangeEventArgs e)
        {
            if (GroupCollapsedChanging != null) GroupCollapsedChanging(this, e);
        }

        /// <summary>
        /// The event that is fired after the state of a group row has been changed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> GroupCollapsedChanged;
        /// <summary>
        /// Raises the <see cref="E:GroupCollapsedChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellRangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGroupCollapsedChanged(CellRangeEventArgs e)
        {
            // Suppressed while CreateGroupRows restores saved group states.
            if (GroupCollapsedChanged != null && !_restoringState) GroupCollapsedChanged(this, e);
        }
        #endregion

        #region ** BeginningEdit

        /// <summary>
        /// The event that is fired before editing begins for a cell in the <see cref='BrateTra'/> control.
        /// </summary>
        public event EventHandler<CellEditEventArgs> BeginningEdit;
        /// <summary>
        /// Raises the <see cref="E:BeginningEdit"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeginningEdit(CellEditEventArgs e)
        {
            if (BeginningEdit != null) BeginningEdit(this, e);
        }

        /// <summary>
        /// The event that is fired when the editor and the cell content is ready.
        /// This way, the you are able to customize the editor after its content is set.
        /// </summary>
        public event EventHandler<CellEditEventArgs> PrepareCellForEdit;
        /// <summary>
        /// Raises the <see cref="E:PrepareCellForEdit"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnPrepareCellForEdit(CellEditEventArgs e)
        {
            if (PrepareCellForEdit != null) PrepareCellForEdit(this, e);
        }

        /// <summary>
        /// The event that is fired before editing is completed on a cell in the <see cref='BrateTra'/> control.
        /// </summary>
        public event EventHandler<CellEditEventArgs> CellEditEnding;
        /// <summary>
        /// Raises the <see cref="E:CellEditEnding"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellEditEnding(CellEditEventArgs e)
        {
            if (CellEditEnding != null) CellEditEnding(this, e);
        }

        /// <summary>
        /// The event that is fired before editing completes on a row in the <see cref='BrateTra'/> control.
        /// </summary>
        public event EventHandler<CellEditEventArgs> RowEditEnding;
        /// <summary>
        /// Raises the <see cref="E:RowEditEnding"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnRowEditEnding(CellEditEventArgs e)
        {
            if (RowEditEnding != null) RowEditEnding(this, e);
        }

        /// <summary>
        /// The event that is fired after editing is completed on a cell.
        /// </summary>
        public event EventHandler<CellEditEventArgs> CellEditEnded;
        /// <summary>
        /// Raises the <see cref="E:CellEditEnded"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellEditEnded(CellEditEventArgs e)
        {
            if (CellEditEnded != null) CellEditEnded(this, e);
        }

        /// <summary>
        /// The event that is fired after editing has finished for a row in the <see cref='BrateTra'/> control.
        /// </summary>
        public event EventHandler<CellEditEventArgs> RowEditEnded;
        /// <summary>
        /// Raises the <see cref="E:RowEditEnded"/> event.
        /// </summary>
        /// <param name="e"><see cref="T:C1.Xaml.FlexGrid.CellEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnRowEditEnded(CellEditEventArgs e)
        {
            if (RowEditEnded != null) RowEditEnded(this, e);
        }

        internal bool AllowEditing(int row, int col)
        {
            return _editHandler.AllowEditing(row, col);
        }

        #endregion

        #endregion

        // synchronize changes in the collection view and grid
        internal void UpdateSelectedItems(bool viewNotification)
        {
            // avoid reentrancy
            if (_updatingSelection) return;

            // update selection
            try
            {
                _updatingSelection = true;
                UpdateSelectedItemsPrivate(viewNotification);
            }
            // restore reentrancy
            finally
            {
                _updatingSelection = false;
            }
        }
        void UpdateSelectedItemsPrivate(bool viewNotification)
        {
            // do nothing if no collection view
            var cv = CollectionView;
            if (cv != null)
            {
                if (IsSynchronizedWithCurrentItem)
                {
                    // update properties and selection from collection view
                    if (viewNotification)
                    {
                        // A view notification flows from the view to the grid. Otherwise the grid
                        // selection moves the view's current item. Without synchronization, view
                        // notifications are ignored.
                        SelectedIndex = cv.CurrentPosition;
                        SelectedItem = cv.CurrentItem;
                    }
                    // update view from properties and selection
                    else
                    {
                        // The top row of the selection drives the current item. A header or group
                        // row gives a data index of -1.
                        int firstRange = Selection.Row;
                        int dataIndex = GetDataIndex(firstRange);
                        cv.MoveCurrentToPosition(dataIndex);
                        SelectedIndex = dataIndex;
                        SelectedItem = firstRange > -1 && firstRange < Rows.Count
                            ? Rows[firstRange].DataItem
                            : null;
                    }
                }
                else if (!viewNotification)
                {
                    int firstRange = Selection.Row;
                    int dataIndex = GetDataIndex(firstRange);
                    SelectedIndex = dataIndex;
                    SelectedItem = firstRange > -1 && firstRange < Rows.Count
                        ? Rows[firstRange].DataItem
                        : null;
                }
                // A new SelectedItemList is assigned each time, so the dependency property always
                // reports a change.
                SetValue(SelectedItemsProperty, new SelectedItemList(this));
            }
            else
            {
                SelectedIndex = -1;
                SelectedItem = null;
                SetValue(SelectedItemsProperty, null);
            }
        }

        #region ** misc

        // check whether a given range lies within the grid
        internal bool IsRangeValid(CellRange rng)
        {
            // A range is valid only if it is well-formed and its bottom row and right column exist
            // in the grid.
            return rng.IsValid && rng.BottomRow < Rows.Count && rng.RightColumn < Columns.Count;
        }

        /// <summary>
        /// Gets the zero - based index of data item behind the row.
        /// The index is relative to the <see cref="P:C1.Xaml.FlexGrid.BrateTra.CollectionView"/>. If there is no item
        /// for that row index (if it is a group header or an item whose rowIndex stands
        /// bigger than the <see cref="P:C1.Xaml.FlexGrid.BrateTra.CollectionView"/>` length, then the result will be -1.
        /// </summary>
        /// <param name="rowIndex">Row index of the row.</param>
        /// <returns>Zero-based index of the underlying item or -1 if it is not existing.</returns>
        public int GetDataIndex(int rowIndex)
        {
            // Rows.Update runs before the lookup, so DataIndex values reflect any pending changes
            // to the row collection.
            Rows.Update();
            return rowIndex > -1 && rowIndex < Rows.Count ? Rows[rowIndex].DataIndex : -1;
        }
        /// <summary>
        /// Gets the row index of the row containing the underlying data item at the specified dataIndex
        /// relative to the <see cref="CollectionView"/>. If there is no gridrow,
        /// for that row index (if it is a group header or an item whose rowIndex stands
        /// bigger than the <see cref="CollectionView"/>` length, then the result will be -1.
        /// </summary>
        /// <param name="dataIndex">Index relative to the <see cref="CollectionView"/>.</param>
        /// <returns>Row index of the row containing the specified data index or -1 if it is not existing.</returns>
        public int GetRowIndex(int dataIndex)
        {
            if (dataIndex > -1)
            {
                Rows.Update();
                // A row index is never smaller than its data index, because group and detail rows
                // only add rows. The search can therefore start at dataIndex.
                for (var rowIndex = dataIndex; rowIndex < Rows.Count; rowIndex++)
                    if (Rows[rowIndex].DataIndex == dataIndex)
                    {
                        return rowIndex;
                    } 
            }

            return -1;
        }

        internal C1Icon GetGlyph(C1IconTemplate template, C1IconTemplate defaultTemplate = null)
        {
            C1Icon glyph = null;
            if (template != null)
            {
                glyph = template.CreateIcon();
            }
            if (glyph == null && defaultTemplate != null)
            {
                glyph = defaultTemplate.CreateIcon();
            }

            return glyph;
        }

        /// <summary>
        /// Gets the extended range that contains the grid range by using the <see cref="P:C1.Xaml.FlexGrid.BrateTra.MergeManager"/> property.
        /// </summary>
        /// <param name="panel">The cells panel.</param>
        /// <param name="rng">Range to extend.</param>
        internal CellRange GetMergedRange(GridPanel panel, CellRange rng)
        {
            var cellType = panel.GetActualCellType(rng);
            var actRng = panel.GetActualCellRange(rng);

            // apply merge manager (avoid if possible for better performance)
            if (_mergeManager != null && panel.Rows.Count > 0 && actRng.Row < panel.Rows.Count)
            {
                var row = panel.Rows[actRng.Row];
                // Group rows in the cell panel and detail rows are always handed to the merge
                // manager, even when merging is turned off, so they can span several columns.
                bool useSingleCell = panel == _gCells && row is GroupRow
                    || row is DetailRow;
                if (ActualAllowMerging != AllowMerging.None || useSingleCell)
                {
                    CellRange ret = rng;
                    switch (cellType)
                    {
                        case CellType.Cell:
                            ret = (ActualAllowMerging & AllowMerging.Cells) != 0 || useSingleCell
                                ? _mergeManager.GetMergedRange(this, cellType, actRng)
                                : actRng;
                            break;

                        case CellType.ColumnHeader:
                            ret = (ActualAllowMerging & AllowMerging.ColumnHeaders) != 0
                                ? _mergeManager.GetMergedRange(this, cellType, actRng)
                                : actRng;
                            break;

                        case CellType.RowHeader:
                            ret = (ActualAllowMerging & AllowMerging.RowHeaders) != 0
                                ? _mergeManager.GetMergedRange(this, cellType, actRng)
                                : actRng;
                            break;

                        case CellType.TopLeft:
                            ret = (ActualAllowMerging & AllowMerging.AllHeaders) != 0
                                ? _mergeManager.GetMergedRange(this, cellType, actRng)
                                : actRng;
                            break;
                    }
                    // adjust special (rest of grid) ranges
                    if (HasFrozen)
                    {
                        if (cellType == CellType.Cell)
                        {
                            ret = panel.GetSpecialCellRange(ret);
                        }
                        else if (cellType == CellType.ColumnHeader && panel.CellType == CellType.TopLeft)
                        {
                            ret = new CellRange(ret.TopRow, ret.LeftColumn + panel.Columns.Count,
                                    ret.BottomRow, ret.RightColumn + panel.Columns.Count);
                        }
                        else if (cellType == CellType.RowHeader && panel.CellType == CellType.TopLeft)
                        {
                            ret = new CellRange(ret.TopRow + panel.Rows.Count, ret.LeftColumn,
                                    ret.BottomRow + panel.Rows.Count, ret.RightColumn);
                        }
                    }
                    return ret;
                }
            }

            return rng;
        }

        internal ListSortDirection? GetColumnSort(int col)
        {
            // A sort direction is reported only for views that implement IC1CollectionView.
            // Otherwise the result is null, meaning unsorted.
            var cv = _view as IC1CollectionView;
            if (cv != null)
            {
                string goodName = GetNormalizedSortDescription(Columns[col].BoundPropertyName);
                foreach (var sort in cv.SortDescriptions)
                {
                    if (sort.PropertyName == goodName)
                    {
                        return sort.Direction;
                    }
                }
            }
            return null;
        }

        internal string GetNormalizedSortDescription(string boundPropertyName)
        {
            string result = boundPropertyName;
            return result;
        }

        internal SelectionHandler SelectionHandler
        {
            get { return _selHandler; }
        }

        internal GridPanel GetPanel(CellType cellType)
        {
            switch (cellType)
            {
                case CellType.Cell:
                    return _gCells;
                case CellType.ColumnHeader:
                    return _gColHdr;
                case CellType.RowHeader:
                    return _gRowHdr;
                case CellType.TopLeft:
                    return _gTopLeft;
            }
            return null;
        }
        #endregion
    }
}
