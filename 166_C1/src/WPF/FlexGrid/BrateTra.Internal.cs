/*
 * Turns the items-source view into grid rows and keeps them in step with it, and also saves,
 * prints and copies grid content. Rows are built through LoadRows: bound or hierarchical rows
 * first, then group rows from the view's groups. Handlers on the view, its groups and its child
 * collections feed later changes back through OnViewChanged, either as a small update or as a full
 * reload. Dependency property callbacks all pass through OnGridPropertyChanged, which sends each
 * property to its own update. Text, CSV and HTML saving share GetCellText; printing keeps its
 * settings in fields that the paginator reads when it builds each page from images of cloned
 * grids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Controls;
using C1.Util;
using System.Windows.Controls.Primitives;
using System.Data;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;
using System.Windows.Markup;
using System.Globalization;

namespace C1.WPF.FlexGrid
{
    public partial class BrateTra : Control
    {
        #region ** internal

        /// <summary>
        /// Creates a row bound to the given data item.
        /// </summary>
        /// <param name="dataItem">The data item for the row.</param>
        /// <returns>The new row.</returns>
        protected virtual Row CreateBoundRow(object dataItem)
        {
            return new BoundRow(dataItem);
        }

        /// <summary>
        /// Appends one row per view item to Rows, which LoadRows clears first. Handlers on child
        /// collections from the previous build are removed first, so old collections stop
        /// triggering reloads.
        /// </summary>
        protected virtual void CreateBoundRows()
        {
            if (_view != null)
            {
                foreach (var c in _nccChildren)
                {
                    c.CollectionChanged -= nccChildren_CollectionChanged;
                }
                _nccChildren.Clear();

                // A child-items property is used only when ChildItemsPath names a property of
                // ItemType; otherwise the view is loaded as a flat list.
                _piChildItems = !string.IsNullOrEmpty(ChildItemsPath) && ItemType != null
                    ? ItemType.GetProperty(ChildItemsPath) : null;
                if (_piChildItems != null) // hierarchical collection
                {
                    foreach (var item in _view)
                    {
                        // A null child value, or one that is not enumerable, gives a row with no
                        // children.
                        var children = _piChildItems.GetValue(item, null) as IEnumerable;
                        AddHierarchicalRow(item, children, 0);
                    }
                }
                else
                {
                    foreach (var item in _view)
                    {
                        // skip the new item placeholder
                        if (item != null && item.GetType() != _itemType && item.ToString() == "{NewItemPlaceholder}")
                            continue;
                        // CreateBoundRow is virtual, so a derived grid can supply its own row type
                        // for each item.
                        Row row = CreateBoundRow(item);
                        Rows.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Non-null only while the source is hierarchical; other methods use it to choose between
        /// tree handling and flat or grouped handling.
        /// </summary>
        internal PropertyInfo GetChildItemsPropertyInfo()
        {
            return _piChildItems;
        }

        /// <summary>
        /// Adds an item and, recursively, all its descendants as GroupRow objects whose Level is
        /// the depth: a root is 0 and its grandchildren are 2. With AboveData the parent row comes
        /// before its descendants, with BelowData after them; with any other position no row is
        /// added for the item.
        /// </summary>
        private void AddHierarchicalRow(object item, IEnumerable children, int level)
        {
            var row = new GroupRow();
            row.Level = level;
            row.IsReadOnly = false;
            row.DataItem = item;
            if (this.GroupRowPosition == GroupRowPosition.AboveData)
            {
                this.Rows.Add(row);
            }

            if (children != null)
            {
                var ncc = children as INotifyCollectionChanged;
                if (ncc != null)
                {
                    // Each observable child collection is recorded so that CreateBoundRows can
                    // detach its handler on the next rebuild.
                    _nccChildren.Add(ncc);
                    ncc.CollectionChanged += nccChildren_CollectionChanged;
                }

                foreach (object child in children)
                {
                    // Children whose type is the item type, or a base of it, reuse the cached
                    // property. Other types look up ChildItemsPath on their own type, and a type
                    // without that property gives no children.
                    var prop = child.GetType().IsAssignableFrom(_itemType) ? _piChildItems : child.GetType().GetProperty(this.ChildItemsPath);
                    // Below the root, only values that implement IList are followed deeper; the
                    // root level accepts any IEnumerable.
                    var subChildren = prop != null ? prop.GetValue(child, null) as IList : null;

                    AddHierarchicalRow(child, subChildren, level + 1);
                }
            }

            if (this.GroupRowPosition == GroupRowPosition.BelowData)
            {
                this.Rows.Add(row);
            }
        }

        /// <summary>
        /// A change in any tracked child collection rebuilds every row. The hierarchical path goes
        /// through OnViewChanged, so collapsed nodes stay collapsed.
        /// </summary>
        void nccChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.GetChildItemsPropertyInfo() != null)
            {
                OnViewChanged(e);
            }
            else
            {
                this.LoadRows();
                UpdateSelectedItems(true);
            }
        }

        protected virtual void CreateGroupRows(bool forceStateRefresh)
        {
            // Group rows are rebuilt only when the view has groups, group rows are shown, the
            // source is not hierarchical, and a rebuild was requested through _groupsDirty.
            if (_view != null && _groupsDirty && _view.Groups != null
                && this.GroupRowPosition != C1.WPF.FlexGrid.GroupRowPosition.None
                && this.GetChildItemsPropertyInfo() == null)
            {
                INotifyCollectionChanged ncc = _view.Groups;
                if (ncc != null)
                {
                    // Removing the handler before adding it keeps it attached only once, however
                    // often this runs.
                    ncc.CollectionChanged -= ncc_CollectionChanged;
                    ncc.CollectionChanged += ncc_CollectionChanged;
                }

                // Notifications are deferred, so removing and re-inserting group rows counts as a
                // single change.
                using (Rows.DeferNotifications())
                {
                    // remove old group rows
                    var gropRows = new Dictionary<object, GroupRow>();
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        var gr = Rows[i] as GroupRow;
                        if (gr != null && gr.Group != null)
                        {
                            // Old group rows are kept, keyed by their group object, so their
                            // collapsed state can be copied onto the new rows.
                            gropRows[gr.Group] = gr;
                            Rows.RemoveAt(i);
                            // Stepping back keeps the loop on the row that moved into the freed
                            // slot.
                            i--;
                        }
                    }

                    // find first non-empty row (don't insert group rows in the frozen area)
                    int index = 0;
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        // Rows above the first data row, such as a new-row template at the top,
                        // stay above the groups. If there is no data row, insertion starts at 0.
                        if (Rows[i] is BoundRow && !(Rows[i] is NewRowTemplate))
                        {
                            index = i;
                            break;
                        }
                    }

                    // insert new group rows
                    foreach (var g in _view.Groups)
                    {
                        var cvg = g as CollectionViewGroup;
                        if (cvg != null)
                        {
                            // Each call returns the position just after the group it inserted, so
                            // the next top-level group follows it.
                            index = InsertGroupRows(cvg, 0, index, gropRows);
                        }
                    }

                    // restore collapsed state
                    _restoringState = true;
                    // The flag is set around this loop so GroupCollapsedChanged is not raised
                    // while states are copied back.
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        var original = this.Rows[i];
                        var group = original as GroupRow;
                        GroupRow gropRow;
                        if (group != null && group.Group != null
                            && gropRows.TryGetValue(group.Group, out gropRow)
                            && (forceStateRefresh || gropRow.IsCollapsed != group.IsCollapsed))
                        {
                            // A state is copied only for groups that existed before. Unless
                            // forceStateRefresh is set, it is copied only when it differs from the
                            // new row's state.
                            group.SetCollapsed(gropRow.IsCollapsed);
                        }
                    }
                    _restoringState = false;
                }
            }

            // The flag is cleared even when the guard skipped the work, so later calls do nothing
            // until a group change marks the groups dirty again.
            _groupsDirty = false;
        }

        protected virtual void CreateGroupRows()
        {
            CreateGroupRows(false);
        }

        /// <summary>
        /// Registers a dependency property with a default value. Properties flagged invalidate only
        /// redraw the grid when they change; the others go through OnGridPropertyChanged for
        /// property-specific work.
        /// </summary>
        static DependencyProperty Register(string name, Type type, bool invalidate, object defVal)
        {
            PropertyMetadata m = invalidate
                ? new PropertyMetadata(defVal, OnPropertyInvalidate)
                : new PropertyMetadata(defVal, OnPropertyChanged);
            return DependencyProperty.Register(name, type, typeof(BrateTra), m);
        }
        /// <summary>
        /// Same as the overload above, but the default is the property type's own default.
        /// </summary>
        static DependencyProperty Register(string name, Type type, bool invalidate)
        {
            PropertyMetadata m = invalidate
                ? new PropertyMetadata(OnPropertyInvalidate)
                : new PropertyMetadata(OnPropertyChanged);
            return DependencyProperty.Register(name, type, typeof(BrateTra), m);
        }

        /// <summary>
        /// short version of registration
        /// </summary>
        static DependencyProperty Register(string name, Type type)
        {
            return Register(name, type, false);
        }

        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (BrateTra)d;
            c.OnGridPropertyChanged(e);
        }
        /// <summary>
        /// Redraw-only callback: it repaints cells without rebuilding rows or columns.
        /// </summary>
        static void OnPropertyInvalidate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BrateTra g = (BrateTra)d;
            g.Invalidate();
        }
        #endregion

        #region ** implementation

        // change grid properties
        void OnGridPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each branch maps one property to the work it needs; a property with no branch needs
            // nothing beyond storing its value.
            DependencyProperty p = e.Property;
            if (p == ItemsSourceProperty || p == ChildItemsPathProperty)
            {
                // A child path change reloads from the source just like a new ItemsSource, because
                // the path decides whether the rows form a tree.
                OnItemsSourceChanged(true);
            }
            else if (p == AutoGenerateColumnsProperty)
            {
                OnItemsSourceChanged(false);
            }
            else if (p == AllowAddNewProperty || p == NewRowPositionProperty)
            {
                _addNewHandler.UpdateNewRowTemplate();
            }
            else if (p == SelectedItemProperty)
            {
                OnSelectedItemChanged();
            }
            else if (p == SelectedIndexProperty)
            {
                OnSelectedIndexChanged();
            }
            else if (p == ShowGroupsProperty || p == GroupRowPositionProperty)
            {
                if (p == ShowGroupsProperty)
                {
                    // The obsolete boolean is mapped onto GroupRowPosition: true gives AboveData
                    // and false gives None. Setting GroupRowPosition also raises its own change
                    // callback.
                    this.GroupRowPosition = (bool)this.GetValue(ShowGroupsProperty)
                        ? GroupRowPosition.AboveData : GroupRowPosition.None;
                }
                LoadRows();
            }
            else if (p == TreeIndentProperty)
            {
                // The indent leaves room for every tree level plus one. With a maximum group level
                // of 1 and TreeIndent 14, the cells are indented by 28.
                _gCells.Indent = (Rows.MaxGroupLevel + 1) * TreeIndent;
            }
            else if (p == VerticalScrollBarVisibilityProperty)
            {
                SetScrollBarVisibility(_sbV, VerticalScrollBarVisibility);
            }
            else if (p == HorizontalScrollBarVisibilityProperty)
            {
                SetScrollBarVisibility(_sbH, HorizontalScrollBarVisibility);
            }
            else if (p == SelectionModeProperty)
            {
                // The selection handler keeps its own copy of the mode, so it has to be told of
                // each change.
                _selHandler.SelectionMode = this.SelectionMode;
                Invalidate();
            }
            else if (p == HeadersVisibilityProperty || p == AreRowGroupHeadersFrozenProperty)
            {
                this.InvalidateArrange();
            }
            else if (p == MinColumnWidthProperty)
            {
                // Size limits are passed on to the collections, which enforce them on each row and
                // column.
                Columns.MinSize = MinColumnWidth;
            }
            else if (p == MaxColumnWidthProperty)
            {
                Columns.MaxSize = MaxColumnWidth;
            }
            else if (p == MinRowHeightProperty)
            {
                Rows.MinSize = MinRowHeight;
            }
            else if (p == MaxRowHeightProperty)
            {
                Rows.MaxSize = MaxRowHeight;
            }
            else if (p == BottomRightCellBackgroundProperty)
            {
                // The bottom-right cell is recreated so that the new background brush takes
                // effect.
                UpdateBottomRightCell();
            }
        }

        /// <summary>
        /// Occurs just before the value of the <see cref="ItemsSource"/> property is changing.
        /// </summary>
        public event EventHandler ItemsSourceChanging;

        /// <summary>
        /// Raises the <see cref="ItemsSourceChanging"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnItemsSourceChanging(EventArgs e)
        {
            if(ItemsSourceChanging != null)
            {
                ItemsSourceChanging(this, e);
            }
        }

        /// <summary>
        /// Occurs after the value of the <see cref="ItemsSource"/> property has changed.
        /// </summary>
        public event EventHandler ItemsSourceChanged;

        /// <summary>
        /// Raises the <see cref="ItemsSourceChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnItemsSourceChanged(EventArgs e)
        {
            if(ItemsSourceChanged != null)
            {
                ItemsSourceChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user clicks an object on the grid.
        /// </summary>
        public event MouseButtonEventHandler Click;

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnClick(MouseButtonEventArgs e)
        {
            if(Click != null)
            {
                Click(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user double-clicks an object on the grid.
        /// </summary>
        public event MouseButtonEventHandler DoubleClick;
        #endregion

        #region ** selected items

        /// <summary>
        /// Guards against re-entry, so a nested call made while an update is running does nothing.
        /// The finally block clears the flag even if the update throws.
        /// </summary>
        internal void UpdateSelectedItems(bool viewNotification)
        {
            if (!_updatingSelection)
            {
                try
                {
                    _updatingSelection = true;
                    UpdateSelectedItemsPrivate(viewNotification);
                }
                finally
                {
                    _updatingSelection = false;
                }
            }
        }

        void UpdateSelectedItemsPrivate(bool viewNotification)
        {
            var view = CollectionView;
            if (view != null)
            {
                // When the grid is synchronized, viewNotification sets the direction of the copy.
                // True copies the view's current item into SelectedIndex and SelectedItem; false
                // moves the view's current item to the grid's selected row.
                if (IsSynchronizedWithCurrentItem)
                {
                    if (viewNotification)
                    {
                        SelectedIndex = view.CurrentPosition;
                        SelectedItem = view.CurrentItem;
                    }
                    else
                    {
                        int row = Selection.Row;
                        // The view is positioned by data index rather than row index, because the
                        // two differ once rows that are not data items are present.
                        int index = GetDataIndex(row);
                        view.MoveCurrentToPosition(index);
                        SelectedIndex = index;
                        // A row outside 0..Count-1 gives a null SelectedItem.
                        SelectedItem = row > -1 && row < Rows.Count ? Rows[row].DataItem : null;
                    }
                }
                else if (!viewNotification)
                {
                    // An unsynchronized grid ignores notifications from the view and reports only
                    // its own selection.
                    int row = Selection.Row;
                    int index = GetDataIndex(row);
                    SelectedIndex = index;
                    SelectedItem = row > -1 && row < Rows.Count ? Rows[row].DataItem : null;
                }
                // A new SelectedItemList object is assigned on every update.
                SetValue(SelectedItemsProperty, new SelectedItemList(this));
                return;
            }

            // no view, no selection
            SelectedIndex = -1;
            // Without a view there is nothing to select, so -1 and null stand for an empty
            // selection.
            SelectedItem = null;
            SetValue(SelectedItemsProperty, null);
        }

        /// <summary>
        /// Rows.Update runs first so that DataIndex values match the current row order. Any index
        /// outside the rows gives -1.
        /// </summary>
        internal int GetDataIndex(int rowIndex)
        {
            Rows.Update();
            if (rowIndex <= -1 || rowIndex >= Rows.Count)
            {
                return -1;
            }
            return Rows[rowIndex].DataIndex;
        }

        internal int GetRowIndex(int dataIndex)
        {
            // The scan starts at dataIndex because a data row never sits above its own data index:
            // rows that are not data only push data rows down. For example, with one group row on
            // top, data index 0 is found at row 1.
            if (dataIndex > -1)
            {
                Rows.Update();
                for (int i = dataIndex; i < Rows.Count; i++)
                {
                    if (Rows[i].DataIndex == dataIndex)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        internal ScrollBar ScrollBarVertical
        {
            get { return _sbV; }
        }

        internal ScrollBar ScrollBarHorizontal
        {
            get { return _sbH; }
        }

        internal SelectionHandler SelectionHandler
        {
            get { return _selHandler; }
        }

        #endregion

        #region ** cells

        /// <summary>
        /// Cells come from the cell factory in use, either the custom one or the default, and the
        /// panel's cell type tells it which kind of cell to build.
        /// </summary>
        internal FrameworkElement CreateCell(GridPanel panel, CellRange rng)
        {
            ICellFactory cf = GetCellFactory();
            return cf.CreateCell(this, panel.CellType, rng);
        }

        internal void DisposeCell(GridPanel panel, FrameworkElement cell)
        {
            ICellFactory cf = GetCellFactory();
            cf.DisposeCell(this, panel.CellType, cell);
        }

        /// <summary>
        /// Returns the range a cell merges into, or the cell itself when merging is off for its
        /// panel or when there is no merge manager.
        /// </summary>
        internal CellRange GetMergedRange(GridPanel panel, CellRange rng)
        {
            if (_mergeManager != null)
            {
                // group rows are always merged in the cells panel
                bool isGroupRow = panel == _gCells && Rows[rng.Row] is GroupRow;
                AllowMerging allowMerging = this.AllowMerging;
                if (allowMerging != AllowMerging.None || isGroupRow)
                {
                    switch (panel.CellType)
                    {
                        case CellType.Cell:
                            // In the cells panel a group row is merged even without the Cells
                            // flag. Column headers, row headers and the top-left area each need
                            // their own flag, and any other panel, such as the footers, is never
                            // merged here.
                            if ((allowMerging & AllowMerging.Cells) == 0 && !isGroupRow)
                            {
                                return rng;
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                        case CellType.ColumnHeader:
                            if ((allowMerging & AllowMerging.ColumnHeaders) == 0)
                            {
                                return rng;
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                        case CellType.RowHeader:
                            if ((allowMerging & AllowMerging.RowHeaders) == 0)
                            {
                                return rng;
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                        case CellType.TopLeft:
                            if ((allowMerging & AllowMerging.AllHeaders) == 0)
                            {
                                return rng;
                            }
                            return _mergeManager.GetMergedRange(this, panel.CellType, rng);
                    }
                }
            }
            return rng;
        }

        /// <summary>
        /// Returns the direction of the first sort description that names the column's bound
        /// property, normalized for DataView sources. Returns null when the column is not sorted or
        /// there is no view.
        /// </summary>
        internal ListSortDirection? GetColumnSort(int col)
        {
            var view = _view;
            if (view != null)
            {
                string name = GetNormalizedSortDescription(Columns[col].BoundPropertyName);
                foreach (SortDescription sd in view.SortDescriptions)
                {
                    if (sd.PropertyName == name)
                    {
                        return sd.Direction;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Expects _view to be set. For a DataView source the brackets are removed, so [Unit Price]
        /// becomes Unit Price; other sources keep the name as it is.
        /// </summary>
        internal string GetNormalizedSortDescription(string boundPropertyName)
        {
            var view = _view;
            if (view.SourceCollection is DataView && boundPropertyName != null)
            {
                boundPropertyName = boundPropertyName.Replace("]", string.Empty);
                boundPropertyName = boundPropertyName.Replace("[", string.Empty);
            }
            return boundPropertyName;
        }

        #endregion

        #region ** internal

        /// <summary>
        /// Converts value in place to type and reports success. A null or object target always
        /// succeeds and leaves the value unchanged. Example: converting "12%" to double strips the
        /// sign, parses 12 in the grid culture, divides by 100, and converts 0.12 to a double.
        /// </summary>
        internal bool TryChangeType(ref object value, Type type)
        {
            if (type != null && type != typeof(object))
            {
                // handle nullables
                if (TypeEx.IsNullableType(type))
                {
                    // null values stay null
                    if (value == null || object.Equals(value, string.Empty))
                    {
                        // For a nullable target, both null and an empty string become null.
                        value = null;
                        return true;
                    }

                    // other values get converted to underlying type
                    type = Nullable.GetUnderlyingType(type);
                }
                else if (type.IsValueType && value == null)
                {
                    // A non-nullable value type cannot hold null, so the conversion fails and
                    // value stays null.
                    return false;
                }

                // handle numbers (with %)
                var ci = GetCultureInfo();
                var txt = value as string;
                if (!string.IsNullOrEmpty(txt) && TypeEx.IsNumeric(type))
                {
                    // convert percentages
                    var p = txt[0] == '%' || txt[txt.Length - 1] == '%';
                    if (p)
                    {
                        txt = txt.Trim('%');
                    }

                    // parse value, use correct culture
                    decimal d;
                    // NumberStyles.Any accepts the grid culture's signs, group separators and
                    // currency symbol, so "1,000" parses as 1000 in a culture that uses commas for
                    // grouping.
                    if (decimal.TryParse(txt, NumberStyles.Any, ci, out d))
                    {
                        value = p ? d / 100 : d;
                    }
                    else
                    {
                        // Numeric text that cannot be parsed fails here, before it reaches
                        // Convert.
                        return false;
                    }
                }

                // convert and return success state
                try
                {
                    // The decimal produced above, or any other value, is converted to the target
                    // type here; a conversion that throws is reported as failure.
                    value = Convert.ChangeType(value, type, ci);
                }
                catch
                {
                    return false;
                }
            }

            // indicate success
            return true;
        }

        /// <summary>
        /// Attempts to convert a value with type string onto a number, fails gracefully.
        /// </summary>
        /// <param name="val">Value to convert.</param>
        /// <returns>The converted value on success, otherwise the original value.</returns>
        internal object StringToNumber(object val, int colIndex)
        {
            // when we can, apply strict column type
            if (colIndex > -1 && colIndex < this.Columns.Count)
            {
                // A column with a DataType always decides the result. The value is returned after
                // the attempt, whether or not the conversion succeeded.
                var col = this.Columns[colIndex];
                if (col.DataType != null)
                {
                    col.TryChangeType(ref val);
                    return val;
                }
            }

            // otherwise, guess the type from the string
            var str = val as string;
            if (str != null)
            {
                var ci = this.GetCultureInfo();
                int i;
                // Integers are tried first, so "42" becomes int 42, while "4.5" fails as an int
                // and becomes a double. Text that is neither is returned unchanged.
                if (int.TryParse(str, NumberStyles.Any, ci, out i))
                {
                    return i;
                }
                double d;
                if (double.TryParse(str, NumberStyles.Any, ci, out d))
                {
                    return d;
                }
            }
            return val;
        }
        #endregion

        #region ** implementation

        /// <summary>
        /// Places an element in one cell of the root grid. An element that already has a parent
        /// only has its row and column updated, so repeated calls do not add it twice.
        /// </summary>
        void AddToRoot(FrameworkElement e, int row, int col)
        {
            e.SetValue(Grid.RowProperty, row);
            e.SetValue(Grid.ColumnProperty, col);
            if (e.Parent == null)
            {
                _root.Children.Add(e);
            }
        }

        /// <summary>
        /// Text format separates cells with tabs and turns tabs inside cells into spaces. CSV uses
        /// the culture's list separator and quotes every cell, doubling any quote inside it. Any
        /// other format writes nothing.
        /// </summary>
        public void Save(StreamWriter sw, FileFormat format, SaveOptions options)
        {
            switch (format)
            {
                case FileFormat.Text:
                    SaveText(sw, options, "\t", "\t", " ", "{0}");
                    break;
                case FileFormat.Csv:
                    var sep = this.GetCultureInfo().TextInfo.ListSeparator;
                    // With a comma separator, a cell that reads say "hi" is written as "say
                    // ""hi""".
                    SaveText(sw, options, sep, "\"", "\"\"", "\"{0}\"");
                    break;
                case FileFormat.Html:
                    SaveHtml(sw, options);
                    break;
            }
        }
        public void Save(Stream stream, FileFormat format, Encoding encoding, SaveOptions options)
        {
            // SaveText and SaveHtml flush this writer but it is not disposed, so the stream stays
            // open for the caller.
            var sw = new StreamWriter(stream, encoding);
            Save(sw, format, options);
        }
        public void Save(Stream stream, FileFormat format, SaveOptions options)
        {
            Save(stream, format, Encoding.UTF8, options);
        }
        public void Save(Stream stream, FileFormat format)
        {
            // Formatted output is the default, and the header flags follow the headers the grid
            // shows. With no headers shown, no header flag is added.
            SaveOptions options = SaveOptions.Formatted;
            switch (this.HeadersVisibility)
            {
                case HeadersVisibility.All:
                    options |= SaveOptions.SaveHeaders;
                    break;
                case HeadersVisibility.Column:
                    options |= SaveOptions.SaveColumnHeaders;
                    break;
                case HeadersVisibility.Row:
                    options |= SaveOptions.SaveRowHeaders;
                    break;
            }
            Save(stream, format, options);
        }
        public void Save(string fileName, FileFormat format, Encoding encoding, SaveOptions options)
        {
            // FileMode.Create overwrites any existing file with that name.
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, encoding, options);
            }
        }
        public void Save(string fileName, FileFormat format, SaveOptions options)
        {
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, options);
            }
        }
        public void Save(string fileName, FileFormat format)
        {
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format);
            }
        }

        /// <summary>
        /// parms holds, in order: the cell separator, the text to look for in cell text, its
        /// replacement, and the format that wraps each cell. Each output line joins the row-header
        /// panel, when requested, with the matching content panel. Lines that stay empty are not
        /// written.
        /// </summary>
        void SaveText(StreamWriter sw, SaveOptions options, params string[] parms)
        {
            // get options
            bool saveCols = (options & SaveOptions.SaveColumnHeaders) != 0;
            bool saveFtrs = (options & SaveOptions.SaveColumnFooters) != 0;
            bool saveRows = (options & SaveOptions.SaveRowHeaders) != 0;

            // display column headers
            if (saveCols)
            {
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    var sb = new StringBuilder();
                    if (saveRows)
                    {
                        // Top-left cells come first on header lines, so the column headers line up
                        // with the row-header columns written on data lines.
                        SaveRow(sb, TopLeftCells, r, options, parms);
                    }
                    SaveRow(sb, ColumnHeaders, r, options, parms);
                    if (sb.Length > 0)
                    {
                        sw.WriteLine(sb.ToString());
                    }
                }
            }

            // display grid cells (scrollable) and row headers
            for (int r = 0; r < Cells.Rows.Count; r++)
            {
                var sb = new StringBuilder();
                if (saveRows)
                {
                    SaveRow(sb, RowHeaders, r, options, parms);
                }
                SaveRow(sb, Cells, r, options, parms);
                if (sb.Length > 0)
                {
                    sw.WriteLine(sb.ToString());
                }
            }

            // display footers
            if (saveFtrs)
            {
                for (int r = 0; r < ColumnFooters.Rows.Count; r++)
                {
                    var sb = new StringBuilder();
                    if (saveRows)
                    {
                        SaveRow(sb, BottomLeftCells, r, options, parms);
                    }
                    SaveRow(sb, ColumnFooters, r, options, parms);
                    if (sb.Length > 0)
                    {
                        sw.WriteLine(sb.ToString());
                    }
                }
            }

            // done
            sw.Flush();
        }
        /// <summary>
        /// Appends one panel's share of a line to sb, which may already hold the row-header part. A
        /// separator goes before every cell except the first one on the line.
        /// </summary>
        void SaveRow(StringBuilder sb, GridPanel p, int row, SaveOptions options, string[] parms)
        {
            // ignore rows that don't have any height
            bool visRows = (options & SaveOptions.VisibleRows) != 0;
            // With VisibleRows set, a zero-height row is skipped in this panel only.
            if (visRows && p.Rows[row].ActualHeight == 0)
            {
                return;
            }

            // update options
            int cnt = 0;
            bool frmt = (options & SaveOptions.Formatted) != 0;
            bool visCols = (options & SaveOptions.VisibleColumns) != 0;

            // write cell content
            for (int c = 0; c < p.Columns.Count; c++)
            {
                // check visible state of column
                if (!visCols || p.Columns[c].ActualWidth != 0)
                {
                    // append separator character
                    if (sb.Length > 0)
                    {
                        sb.Append(parms[0]);
                    }

                    // add cell text
                    string cellTxt = GetCellText(p, row, c, frmt, visCols);

                    // fix text
                    cellTxt = cellTxt.Replace(parms[1], parms[2]); // replace separator in data cells

                    // add cell text
                    sb.AppendFormat(parms[3], cellTxt);
                    cnt++;
                }
            }

            // make sure we have something in the buffer
            if (cnt > 0 && sb.Length == 0)
            {
                // In Text format, a row whose cells all give empty text would leave sb empty, and
                // the caller would drop it. The space keeps it as a line.
                sb.Append(' ');
            }
        }

        /// <summary>
        /// Text for one cell. Group rows show their header in the first column, an empty cell in
        /// the first column-header row falls back to the column's header or bound name, and with
        /// formatting on, the cells and footer panels use the row's formatted value. Null becomes
        /// an empty string.
        /// </summary>
        string GetCellText(GridPanel p, int row, int col, bool formatted, bool visCols)
        {
            // get row and column objects
            object o = p[row, col];

            // handle null cells in group rows in the row header or in the first column in the grid cells
            if (o == null && p.Rows[row] is GroupRow && p.CellType == CellType.Cell)
            {
                // Without VisibleColumns the group header goes in column 0. With it, the header
                // goes in the first visible column, because hidden columns are left out of the
                // output.
                if ((!visCols && col == 0) || (visCols && col == p.Columns.FirstVisibleIndex))
                {
                    GroupRow gr = p.Rows[row] as GroupRow;
                    o = (string)GetGroupHeaderConverter().Convert(null, typeof(string), gr, p.Grid.GetCultureInfo());
                    if (o != null)
                    {
                        return o.ToString();
                    }
                    return string.Empty;
                }
            }

            // handle null cells in column cells
            if (o == null && p.CellType == CellType.ColumnHeader
                && row == 0)
            {
                o = GetColumnHeader(col);
            }

            // return formatted cell value
            if (formatted)
            {
                // Formatted values replace the raw value only in the cells and footer panels;
                // headers keep their raw value.
                if (p.CellType == CellType.Cell || p.CellType == CellType.ColumnFooter)
                {
                    var r = p.Rows[row];
                    var c = p.Columns[col];
                    o = r.GetDataFormatted(c);
                }
            }

            // return text for cell value
            if (o == null)
            {
                return string.Empty;
            }
            return o.ToString();
        }

        /// <summary>
        /// Header text is used when set; an empty header falls back to the bound property name,
        /// which may itself be null.
        /// </summary>
        string GetColumnHeader(int c)
        {
            var col = this.Columns[c];
            string txt = col.Header;
            if (!string.IsNullOrEmpty(txt))
            {
                return txt;
            }
            return col.BoundPropertyName;
        }

        /// <summary>
        /// Writes an HTML table: header rows as th cells inside thead, then data rows and footer
        /// rows inside tbody. Unlike the text formats, footers are written whatever the
        /// SaveColumnFooters flag says, and data rows are counted from Rows.
        /// </summary>
        void SaveHtml(StreamWriter sw, SaveOptions options)
        {
            // write header
            sw.WriteLine("<html>\r\n" +
                "<head>\r\n" +
                "<style type='text/css'>");
            // This style block defines the c and h class names that the cells use.
            sw.WriteLine(GetCss(options));
            sw.WriteLine("</style>\r\n" +
                "<body>\r\n" +
                "<table>");

            // get options
            bool saveCols = (options & SaveOptions.SaveColumnHeaders) != 0;
            bool saveRows = (options & SaveOptions.SaveRowHeaders) != 0;

            // display column headers
            if (saveCols)
            {
                sw.WriteLine("<thead>");
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    var sb = new StringBuilder();
                    if (saveRows)
                    {
                        SaveRowHtml(sb, TopLeftCells, r, options, "th");
                    }
                    SaveRowHtml(sb, ColumnHeaders, r, options, "th");
                    if (sb.Length > 0)
                    {
                        sw.WriteLine("<tr>");
                        sw.Write(sb.ToString());
                        sw.WriteLine("</tr>");
                    }
                }
                sw.WriteLine("</thead>");
            }

            // display grid cells (scrollable) and row headers
            sw.WriteLine("<tbody>");
            for (int r = 0; r < Rows.Count; r++)
            {
                var sb = new StringBuilder();
                if (saveRows)
                {
                    SaveRowHtml(sb, RowHeaders, r, options, "td");
                }
                SaveRowHtml(sb, Cells, r, options, "td");
                if (sb.Length > 0)
                {
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
            }

            // display footers
            for (int r = 0; r < ColumnFooters.Rows.Count; r++)
            {
                var sb = new StringBuilder();
                if (saveRows)
                {
                    SaveRowHtml(sb, BottomLeftCells, r, options, "td");
                }
                SaveRowHtml(sb, ColumnFooters, r, options, "td");
                if (sb.Length > 0)
                {
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
            }
            sw.WriteLine("</tbody>");

            // write footer
            sw.WriteLine("</table>\r\n" +
                "</body>\r\n" +
                "</html>");

            // done
            sw.Flush();
        }
        /// <summary>
        /// Writes one element per column. Cells and column headers get class c plus the column
        /// index, other panels get h plus the index, matching GetCss; column 2 of the cells panel
        /// gets class=c2.
        /// </summary>
        void SaveRowHtml(StringBuilder sb, GridPanel p, int row, SaveOptions options, string tdth)
        {
            // ignore rows that don't have any height
            bool visRows = (options & SaveOptions.VisibleRows) != 0;
            if (visRows && p.Rows[row].ActualHeight == 0)
            {
                return;
            }

            // update options
            bool frmt = (options & SaveOptions.Formatted) != 0;
            bool visCols = (options & SaveOptions.VisibleColumns) != 0;

            // write cell content
            for (int c = 0; c < p.Columns.Count; c++)
            {
                // check visible state of column
                if (!visCols || p.Columns[c].ActualWidth != 0)
                {
                    // add cell text
                    string cellTxt = GetCellText(p, row, c, frmt, visCols);

                    // fix text
                    cellTxt = HtmlEncode(cellTxt);

                    // get style
                    var style = p.CellType == CellType.ColumnHeader || p.CellType == CellType.Cell
                        ? string.Format("c{0}", c)
                        : string.Format("h{0}", c);

                    // add cell text
                    sb.AppendFormat("<{0} class={1}>{2}</{0}>\r\n", tdth, style, cellTxt);
                }
            }
        }
        /// <summary>
        /// Builds the stylesheet: the font size converted from device-independent pixels to points
        /// (12 pixels gives 9pt), gray header backgrounds, and one rule per column of nonzero
        /// width. Row-header rules are added only when row headers are saved.
        /// </summary>
        string GetCss(SaveOptions options)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("\ttable\t{{ font-family:{0}; font-size:{1:0.##}pt; }}\r\n",
                this.FontFamily, this.FontSize / 96 * 72);
            sb.Append(
                "\tth\t{ background-color:lightgray; }\r\n");
            if ((options & SaveOptions.SaveRowHeaders) != 0)
            {
                for (int c = 0; c < RowHeaders.Columns.Count; c++)
                {
                    var col = RowHeaders.Columns[c];
                    if (col.ActualWidth > 0)
                    {
                        sb.AppendFormat("\t.h{0}\t {{ {1}background-color:lightgray; }}\r\n", c, GetColumnStyle(col));
                    }
                }
            }
            for (int c = 0; c < Columns.Count; c++)
            {
                var col = Columns[c];
                if (col.ActualWidth > 0)
                {
                    sb.AppendFormat("\t.c{0}\t {{ {1} }}\r\n", c, GetColumnStyle(col));
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Width is cut to whole pixels, so 80.7 becomes 80px. Left and stretch alignment add no
        /// text-align.
        /// </summary>
        string GetColumnStyle(Column c)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("width:{0}px; ", (int)c.ActualWidth);
            var ha = c.HorizontalAlignment;
            if (ha.HasValue)
            {
                switch (ha.Value)
                {
                    case HorizontalAlignment.Center:
                        sb.Append("text-align:center; ");
                        break;
                    case HorizontalAlignment.Right:
                        sb.Append("text-align:right; ");
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ampersands are replaced first, so the entities added for &lt; and &gt; are not encoded a
        /// second time. Quotes are left as they are.
        /// </summary>
        static string HtmlEncode(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            s = s.Replace("&", "&amp;");
            s = s.Replace("<", "&lt;");
            s = s.Replace(">", "&gt;");
            return s;
        }

        /// <summary>
        /// Prints with the default PrintParameters, changing only the document name.
        /// </summary>
        public void Print(string docName)
        {
            var pp = new PrintParameters();
            pp._docName = docName;
            PrintInternal(pp);
        }
        public void Print(string docName, ScaleMode scaleMode, Thickness margin, int maxPages)
        {
            var pp = new PrintParameters();
            pp._docName = docName;
            pp._scaleMode = scaleMode;
            pp._margin = margin;
            pp._maxPages = maxPages;
            PrintInternal(pp);
        }
        /// <summary>
        /// The settings are copied into fields because FlexPaginator reads them back through
        /// CreatePageVisual while printing. Nothing prints when the dialog is cancelled or no page
        /// images result.
        /// </summary>
        void PrintInternal(PrintParameters pp)
        {
            _docName = pp._docName;
            _scaleMode = pp._scaleMode;
            _margin = pp._margin;
            _maxPages = pp._maxPages;
            _pages = null;
            var pd = new System.Windows.Controls.PrintDialog();
            if (pd.ShowDialog().Value)
            {
                // get full page size and usable size
                var fullPage = new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);
                // Margins come off the printable area. For example, an area of 816 by 1056 with
                // margins of 48 on every side leaves 720 by 960 for the grid.
                var usable = new Size(fullPage.Width - (_margin.Left + _margin.Right),
                    fullPage.Height - (_margin.Top + _margin.Bottom));

                // create grid images
                _pages = GetPageImages(_scaleMode, usable, _maxPages);

                // print if we have anything to print
                if (_pages != null && _pages.Count > 0)
                {
                    var fp = new FlexPaginator(this, fullPage, _pages);
                    pd.PrintDocument(fp, pp._docName);
                }
            }
        }
        /// <summary>
        /// Hands the pre-built page list to the print system; each page is wrapped with margins and
        /// a footer only when it is requested.
        /// </summary>
        private class FlexPaginator : DocumentPaginator
        {
            BrateTra _flex;
            Size _pageSize;
            List<FrameworkElement> _pages;

            public FlexPaginator(BrateTra flex, Size pageSize, List<FrameworkElement> pages)
            {
                _flex = flex;
                _pageSize = pageSize;
                _pages = pages;
            }
            public override DocumentPage GetPage(int pageNumber)
            {
                // The page is arranged at full page size, so the margin rows and columns of the
                // page visual take their fixed sizes.
                var g = _flex.CreatePageVisual(pageNumber);
                g.Arrange(new Rect(0, 0, _pageSize.Width, _pageSize.Height));
                return new DocumentPage(g);
            }

            public override int PageCount
            {
                get { return _pages.Count; }
            }

            public override IDocumentPaginatorSource Source
            {
                get { return null; }
            }

            public override Size PageSize
            {
                get { return _pageSize; }
                // The page size is fixed by the dialog's printable area, so changing it is
                // rejected.
                set { throw new NotSupportedException(); }
            }

            public override bool IsPageCountValid
            {
                // The count is known in advance, because every page image exists before printing
                // starts.
                get { return true; }
            }
        }
        /// <summary>
        /// Splits rng into page-sized images. Frozen rows and columns are switched off during the
        /// work and restored at the end, so GetPageBreaks and GetGridImage treat them as ordinary.
        /// Selection mode prints the current selection at actual size. At most maxPages images are
        /// made, and an invalid range gives an empty list.
        /// </summary>
        public List<FrameworkElement> GetPageImages(CellRange rng, ScaleMode scaleMode, Size pageSize, int maxPages)
        {
            // unfreeze rows and columns while creating the page images
            int frozenRows = this.Rows.Frozen;
            int frozenCols = this.Columns.Frozen;
            Rows.Frozen = 0;
            Columns.Frozen = 0;

            // initialize buffer
            var pages = new List<FrameworkElement>();
            if (scaleMode == ScaleMode.Selection)
            {
                scaleMode = ScaleMode.ActualSize;
                rng = Selection;
            }
            if (rng.IsValid)
            {
                // Normalizing puts Row and Column at the top-left corner, which the page-range
                // arithmetic below relies on.
                rng = rng.Normalize();

                // adjust zoom
                _zoom = GetZoom(rng, scaleMode, pageSize);

                // get page break info
                var rowBreaks = new List<int>();
                var colBreaks = new List<int>();
                GetPageBreaks(rng, scaleMode, pageSize, rowBreaks, colBreaks);

                // loop to create pages
                for (int pr = 0; pr < rowBreaks.Count; pr++)
                {
                    // Each page runs from the previous break plus one to the current break. With
                    // row breaks 19 and 39, pages cover rows 0-19 and 20-39. Once maxPages is
                    // reached, no further pages are added.
                    for (int pc = 0; pc < colBreaks.Count && pages.Count < maxPages; pc++)
                    {
                        // get cell range for this page
                        CellRange pageRange = new CellRange(
                            pr == 0 ? rng.Row : rowBreaks[pr - 1] + 1,
                            pc == 0 ? rng.Column : colBreaks[pc - 1] + 1,
                            rowBreaks[pr], colBreaks[pc]);

                        // create visual grid and add to page visual
                        var grid = GetGridImage(pageRange);
                        grid.HorizontalAlignment = HorizontalAlignment.Left;
                        grid.VerticalAlignment = VerticalAlignment.Top;
                        var c = new Canvas
                        {
                            Width = pageSize.Width,
                            Height = pageSize.Height
                        };
                        // _zoom is at least 1, so images are shrunk by its inverse: a zoom of 1.5
                        // draws the grid at two thirds of its size.
                        grid.RenderTransform = new ScaleTransform()
                        {
                            ScaleX = 1 / (_zoom),
                            ScaleY = 1 / (_zoom),
                        };

                        c.Children.Add(grid);
                        pages.Add(c);
                    }
                }
            }

            // return all pages
            Rows.Frozen = frozenRows;
            Columns.Frozen = frozenCols;

            return pages;
        }
        public List<FrameworkElement> GetPageImages(ScaleMode scaleMode, Size pageSize, int maxPages)
        {
            // Covers the whole grid: every row and every column.
            CellRange rng = new CellRange(0, 0, this.Rows.Count - 1, this.Columns.Count - 1);
            return GetPageImages(rng, scaleMode, pageSize, maxPages);
        }
        /// <summary>
        /// Builds a detached copy of the grid that shows rng. A new instance of the same type takes
        /// every writable, non-indexed property except the four excluded ones, shares the view and
        /// the row and column objects, and is sized and scrolled so that rng sits at its top-left,
        /// just below the headers.
        /// </summary>
        public FrameworkElement GetGridImage(CellRange rng)
        {
            // create new grid
            var grid = (BrateTra)Activator.CreateInstance(this.GetType());
            grid.ApplyTemplate();

            // copy properties from this grid
            foreach (PropertyInfo p in grid.GetType().GetProperties())
            {
                if (p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != "Name"
                    && p.Name != "Resources" && p.Name != "ItemsSource" && p.Name != "Selection")
                {
                    try
                    {
                        // A property that throws when copied is skipped by itself, so one failure
                        // does not stop the rest of the copy.
                        p.SetValue(grid, p.GetValue(this, null), null);
                    }
                    catch
                    {
                        // ignore errors setting read/write props
                    }
                }
            }

            // share sources
            grid._view = _view;

            // give unique name to new grid
            grid.Name = string.Format("{0}_{1:x}", this.Name, grid.GetHashCode());

            // clone columns and rows and assign to the new grid
            var row = CloneRows(ColumnHeaders);
            // Panels that share rows or columns in the live grid also share the same cloned
            // collection here, matching the pairing set up in the constructor.
            grid.TopLeftCells.Rows = row;
            grid.ColumnHeaders.Rows = row;
            var row1 = CloneRows(Cells);
            grid.RowHeaders.Rows = row1;
            grid.Cells.Rows = row1;
            var row2 = CloneRows(ColumnFooters);
            grid.BottomLeftCells.Rows = row2;
            grid.ColumnFooters.Rows = row2;

            var column = CloneColumns(RowHeaders);
            grid.TopLeftCells.Columns = column;
            grid.RowHeaders.Columns = column;
            grid.BottomLeftCells.Columns = column;
            var column1 = CloneColumns(Cells);
            grid.ColumnHeaders.Columns = column1;
            grid.Cells.Columns = column1;
            grid.ColumnFooters.Columns = column1;

            // remove scrollbars
            grid.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            grid.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

            // remove backgrounds so that grid images are transparent
            grid.CursorBackground = null;
            grid.SelectionBackground = null;
            grid.ColumnHeaderSelectedBackground = null;
            grid.RowHeaderSelectedBackground = null;
            grid.ShowMarquee = false;
            grid.AreRowGroupHeadersFrozen = false;

            // size grid to fit range
            double wid = grid.Columns.GetFrozenSize();
            if ((grid.HeadersVisibility & HeadersVisibility.Row) != 0)
            {
                wid += grid.RowHeaders.Columns.GetTotalSize();
            }
            // Frozen columns are already counted by GetFrozenSize, so the loop starts past them.
            // With 2 frozen columns and rng starting at 0, it adds columns 2 onward.
            for (int c = Math.Max(this.Columns.Frozen, rng.LeftColumn); c <= rng.RightColumn; c++)
            {
                wid += this.Columns[c].ActualWidth;
            }
            double hei = grid.Rows.GetFrozenSize();
            if ((grid.HeadersVisibility & HeadersVisibility.Column) != 0)
            {
                hei += grid.ColumnHeaders.Rows.GetTotalSize();
            }
            // Footer rows are always added to the height, whether or not the range includes them.
            hei += grid.ColumnFooters.Rows.GetTotalSize();
            for (int r = Math.Max(this.Rows.Frozen, rng.TopRow); r <= rng.BottomRow; r++)
            {
                hei += this.Rows[r].ActualHeight;
            }
            grid.Width = wid;
            grid.Height = hei;

            // make sure the cell range starts at the right offset
            if (!rng.ContainsRow(0))
            {
                grid.Cells.ScrollPosition = new Point(0, 0);
            }
            var rc = grid.Cells.GetCellRect(rng);
            // Scroll offsets are negative, so bringing the range's rectangle to the origin means
            // scrolling by minus its position.
            grid.ScrollPosition = new Point(-rc.X, -rc.Y);

            // force arrange on grid before returning
            grid.UpdateLayout();
            // Layout is forced here because the copy is not in the visual tree and would otherwise
            // never be measured or arranged.
            grid.Arrange(new Rect(0, 0, grid.Width, grid.Height));

            // done
            return grid;
        }
        /// <summary>
        /// Copies the row list into a new collection with the same default size and minimum size.
        /// Each row's List is set back to the source collection after it is added, so the live
        /// grid's rows keep their own owner.
        /// </summary>
        RowCollection CloneRows(GridPanel panel)
        {
            var rc = new RowCollection(panel, (int)panel.Rows.DefaultSize);
            using (rc.DeferNotifications())
            {
                foreach (var row in panel.Rows)
                {
                    rc.Add(row);
                    row.List = panel.Rows;
                }
            }
            rc.MinSize = panel.Rows.MinSize;
            return rc;
        }
        /// <summary>
        /// Same as CloneRows for columns, also copying the indent; each column's List is set back
        /// to the source collection.
        /// </summary>
        ColumnCollection CloneColumns(GridPanel panel)
        {
            var cc = new ColumnCollection(panel, (int)panel.Columns.DefaultSize);
            cc.Indent = panel.Columns.Indent;
            using (cc.DeferNotifications())
            {
                foreach (var column in panel.Columns)
                {
                    cc.Add(column);
                    column.List = panel.Columns;
                }
            }
            return cc;
        }
        /// <summary>
        /// Builds one printed page as a 3 by 3 grid: the outer rows and columns are the margins,
        /// the page image sits in the center, and the bottom margin holds a footer line reading
        /// name - page / total. For example, index 1 of 3 pages named Report reads Report - 2 / 3.
        /// </summary>
        Grid CreatePageVisual(int pageIndex)
        {
            // create grid to hold both header and content parts
            var g = new Grid();

            // apply margins to this grid
            var rowDefs = g.RowDefinitions;
            rowDefs.Add(new RowDefinition { Height = new GridLength(_margin.Top) });
            rowDefs.Add(new RowDefinition());
            rowDefs.Add(new RowDefinition { Height = new GridLength(_margin.Bottom) });
            var colDefs = g.ColumnDefinitions;
            colDefs.Add(new ColumnDefinition { Width = new GridLength(_margin.Left) });
            colDefs.Add(new ColumnDefinition());
            colDefs.Add(new ColumnDefinition { Width = new GridLength(_margin.Right) });

            // add page footer to this grid
            var brd = new Border();
            brd.SetValue(Grid.ColumnProperty, 1);
            brd.SetValue(Grid.RowProperty, 2);
            brd.VerticalAlignment = VerticalAlignment.Top;
            brd.Margin = new Thickness(0, 12, 0, 0);
            brd.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Black);
            brd.BorderThickness = new Thickness(0, 1, 0, 0);
            var header = new TextBlock();
            header.Text = string.Format("{0} - {1} / {2}", _docName, pageIndex + 1, _pages.Count);
            header.HorizontalAlignment = HorizontalAlignment.Right;
            brd.Child = header;
            g.Children.Add(brd);

            // add page image to the grid
            FrameworkElement pageImage;
            // An index outside the list gives a page with only the footer.
            if (pageIndex > -1 && pageIndex < _pages.Count)
            {
                pageImage = _pages[pageIndex];
                pageImage.SetValue(Grid.RowProperty, 1);
                pageImage.SetValue(Grid.ColumnProperty, 1);
                g.Children.Add(pageImage);
            }

            // return page
            return g;
        }
        /// <summary>
        /// Returns the shrink factor the chosen mode needs, never below 1. SinglePage fits both
        /// directions, PageWidth fits only the width, and any other mode prints at 1. Example:
        /// content 1200 wide on a page 800 wide with PageWidth gives 1.5.
        /// </summary>
        double GetZoom(CellRange rng, ScaleMode scaleMode, Size pageSize)
        {
            // get width of visible columns
            double wid = ((HeadersVisibility & HeadersVisibility.Row) != 0)
                ? RowHeaders.Columns.GetTotalSize()
                : 0;
            for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
            {
                wid += Columns[c].ActualWidth;
            }

            // get height of visible rows
            double hei = (HeadersVisibility & HeadersVisibility.Column) != 0
                ? ColumnHeaders.Rows.GetTotalSize()
                : 0;
            for (int r = rng.TopRow; r <= rng.BottomRow; r++)
            {
                hei += Rows[r].ActualHeight;
            }
            hei += ColumnFooters.Rows.GetTotalSize();

            // calculate zoom
            double zoom = 1;
            switch (scaleMode)
            {
                case ScaleMode.SinglePage:
                    // The larger ratio wins, so that both the width and the height fit.
                    double f = Math.Max(wid / pageSize.Width, hei / pageSize.Height);
                    if (f > 1)
                    {
                        zoom = f;
                    }
                    break;
                case ScaleMode.PageWidth:
                    double ff = wid / pageSize.Width;
                    if (ff > 1)
                    {
                        zoom = ff;
                    }
                    break;
            }

            // done
            return zoom;
        }
        /// <summary>
        /// Fills rowBreaks and colBreaks with the last row and column of each page. The page size
        /// is multiplied by _zoom so it can be compared with unscaled grid sizes. Frozen rows,
        /// frozen columns and headers repeat on every page, so each page starts with that space
        /// already used.
        /// </summary>
        void GetPageBreaks(CellRange printRange, ScaleMode scaleMode, Size pageSize, List<int> rowBreaks, List<int> colBreaks)
        {
            double wid = pageSize.Width * _zoom;
            double hei = pageSize.Height * _zoom;
            // Row breaks are computed for SinglePage, PageWidth and ActualSize.
            bool sp = scaleMode == ScaleMode.SinglePage || scaleMode == ScaleMode.PageWidth || scaleMode == ScaleMode.ActualSize;
            // Columns are split across pages only at actual size; the zoomed modes fit the width
            // into a single page column.
            bool dflt = scaleMode == ScaleMode.ActualSize;

            // calculate frozen areas
            double xFrozen = Columns.GetFrozenSize();
            if ((this.HeadersVisibility & HeadersVisibility.Row) != 0)
            {
                xFrozen += RowHeaders.Columns.GetTotalSize();
            }
            double yFrozen = Rows.GetFrozenSize();
            if ((this.HeadersVisibility & HeadersVisibility.Column) != 0)
            {
                yFrozen += ColumnHeaders.Rows.GetTotalSize();
            }

            // get vertical breaks
            rowBreaks.Clear();
            double h = yFrozen;
            for (int r = printRange.TopRow; r <= printRange.BottomRow && sp; r++)
            {
                // don't break frozen rows
                if (r >= this.Rows.Frozen)
                {
                    // if this row does not fit on the page, break
                    h += Rows[r].ActualHeight;
                    // Example: headers 22 high, rows 20 high and a page 100 high. After rows 0-2,
                    // h is 82; row 3 brings it to 102, so row 2 ends the page and row 3 starts the
                    // next page with h at 42.
                    if (h > hei)
                    {
                        // break before the current row
                        rowBreaks.Add(r - 1);
                        h = yFrozen + Rows[r].ActualHeight;
                    }
                }
            }
            // The final break closes the last page at the end of the range.
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != Rows.Count - 1)
            {
                // add last row for printing
                rowBreaks.Add(printRange.Row2);
            }

            // get horizontal breaks
            colBreaks.Clear();
            double w = xFrozen;
            for (int c = printRange.LeftColumn; c <= printRange.RightColumn && dflt; c++)
            {
                // don't break frozen columns
                if (c >= this.Columns.Frozen)
                {
                    // if this column does not fit on the page, break
                    w += Columns[c].ActualWidth;
                    // Same greedy fitting as for rows: the column that overflows starts a new
                    // page, and the width restarts at the frozen area plus that column.
                    if (w > wid)
                    {
                        // break before the current column
                        colBreaks.Add(c - 1);
                        w = xFrozen + Columns[c].ActualWidth;
                    }
                }
            }
            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != Columns.Count - 1)
            {
                // add last column for printing
                colBreaks.Add(printRange.Column2);
            }
        }

        /// <summary>
        /// Detaches from group item collections that were removed and marks the group rows for a
        /// rebuild, which the next CreateGroupRows call performs.
        /// </summary>
        private void ncc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var ncc = item as INotifyCollectionChanged;
                    if (ncc != null)
                    {
                        ncc.CollectionChanged -= ncc_CollectionChanged;
                    }
                }
            }
            _groupsDirty = true;
        }
        /// <summary>
        /// Chooses between a full reload and a small update. A reload happens when no properties
        /// are known or the item type has changed, unless the item type is primitive or the
        /// collection's item type is object.
        /// </summary>
        void _view_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // optimize when columns bound to data rows
            if (_props == null || _props.Count == 0 || _itemType != GetItemType(this.CollectionView))
            {
                if (_itemType == null || !Util.Util.IsPrimitive(_itemType))
                {
                    if (GetItemType(this.CollectionView) != typeof(Object))
                    {
                        // no optimization... reload source
                        OnItemsSourceChanged(false);
                        return;
                    }
                }
            }

            // handle changes
            OnViewChanged(e);
        }

        /// <summary>
        /// Applies one view change to Rows, then refreshes the group rows, the new-row template,
        /// the aggregates, and the current item.
        /// </summary>
        internal void OnViewChanged(NotifyCollectionChangedEventArgs e)
        {
            // hierarchical data: reload rows and keep collapsed state
            if (GetChildItemsPropertyInfo() != null)
            {
                using (Rows.DeferNotifications())
                {
                    // Collapsed nodes are remembered by their data item, because LoadRows replaces
                    // every row object.
                    Dictionary<object, bool> collapsedState = new Dictionary<object, bool>();
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        GroupRow gp = Rows[i] as GroupRow;
                        if (gp != null && gp.IsCollapsed && gp.DataItem != null)
                        {
                            collapsedState[gp.DataItem] = true;
                        }
                    }
                    this.LoadRows();
                    // Restoring under this flag keeps GroupCollapsedChanged from being raised for
                    // nodes the user did not touch.
                    _restoringState = true;
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        GroupRow gp = this.Rows[i] as GroupRow;
                        if (gp != null && collapsedState.ContainsKey(gp.DataItem))
                        {
                            gp.IsCollapsed = true;
                        }
                    }
                    _restoringState = false;
                }
                return;
            }

            var rows = Rows;
            switch (e.Action)
            {
                // insert rows
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        Row r = this.CreateBoundRow(e.NewItems[i]);
                        // A new item goes to the row that now holds its data index. An item added
                        // past the end goes last, but before a new-row template at the bottom.
                        int index = GetRowIndex(e.NewStartingIndex + i);
                        if (index < 0)
                        {
                            index = rows.Count;
                            if (rows.Count > 0 && rows[rows.Count - 1] is NewRowTemplate)
                                index--;
                        }
                        rows.Insert(index, r);
                    }
                    break;

                // remove rows
                case NotifyCollectionChangedAction.Remove:
                    // Removing from the highest index down keeps the lower indexes valid as rows
                    // are removed. Any item without a row forces a full resync.
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        int index = GetRowIndex(e.OldStartingIndex + i);
                        if (index < 0)
                        {
                            // if some rows were removed that we cannot process, resync the whole collection
                            this.OnItemsSourceChanged(false);
                            return;
                        }
                        rows.RemoveAt(index);
                    }
                    // update row selection
                    _selHandler.UpdateRowSelection();
                    break;

                // replace rows
                case NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        int index = GetRowIndex(e.NewStartingIndex + i);
                        if (index < 0)
                        {
                            // if some rows were replaced that we cannot process, resync the whole collection
                            this.OnItemsSourceChanged(false);
                            return;
                        }
                        Row r = rows[index];
                        // Replace keeps the row object and only swaps its data item, then repaints
                        // that row across all columns.
                        r.DataItem = e.NewItems[i];
                        _gCells.Invalidate(new CellRange(index, 0, index, Columns.Count - 1));
                    }
                    break;

                // reload source
                default:
                    // Move, Reset and any other action rebuild every row.
                    LoadRows();
                    break;
            }

            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                // Reset skips this step because LoadRows has already rebuilt the groups. After an
                // Add, the collapsed states are applied again to every rebuilt group row.
                CreateGroupRows(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            }
            // update new row template
            _addNewHandler.UpdateNewRowTemplate();

            // update aggregates on all rows
            UpdateAggregates(null, true);

            // update current cell and selected item
            if (!IsCommitting)
            {
                // Skipped while IsCommitting is set.
                _view_CurrentChanged(this, e);
            }

            // update layout (needed in case of updates that don't change row count)
            this.InvalidateArrange();
        }

        /// <summary>
        /// Rebuilds Rows completely from _view, between the LoadingRows and LoadedRows events, with
        /// notifications deferred so the clear and the refill count as one change. Does nothing
        /// when there is no view.
        /// </summary>
        void LoadRows()
        {
            if (_view != null)
            {
                // update data
                OnLoadingRows(EventArgs.Empty);
                using (Rows.DeferNotifications())
                {
                    // update row collection
                    Rows.Clear();
                    CreateBoundRows();
                    // Setting the dirty flag makes CreateGroupRows rebuild the groups even if no
                    // group change was seen.
                    _groupsDirty = true;
                    CreateGroupRows(false);
                }
                OnLoadedRows(EventArgs.Empty);

                // refresh view
                _addNewHandler.UpdateNewRowTemplate();
                UpdateAggregates(null, true);
                // In ListBox mode each row's Selected flag is set again from the selection range,
                // because the rows were recreated.
                if (this.SelectionMode == SelectionMode.ListBox)
                {
                    var sel = this.Selection;
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        this.Rows[i].SetFlag(RowColFlags.Selected, sel.ContainsRow(i));
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Inserts the row for a group and, recursively, for its subgroups, starting at row
        /// position index, and returns the position after everything that belongs to the group.
        /// Example with AboveData: a bottom-level group of 3 items at position 0 is inserted at 0,
        /// pushing its items to 1-3, and 4 is returned for the next group.
        /// </summary>
        private int InsertGroupRows(CollectionViewGroup group, int level, int index, Dictionary<object, GroupRow> groupRows)
        {
            // trap changes in nested groups & track changes to the top-most group
            var ncc = group.Items as INotifyCollectionChanged;
            // Removing before adding keeps a single handler on each collection.
            if (ncc != null)
            {
                ncc.CollectionChanged -= ncc_CollectionChanged;
                ncc.CollectionChanged += ncc_CollectionChanged;
            }

            // create group row
            GroupRow row;
            if (!groupRows.TryGetValue((object)groupRows, out row))
            {
                row = new GroupRow();
            }
            row.Level = level;
            row.Group = group;

            // insert group rows recursively if needed
            int i = index;
            if (group.IsBottomLevel)
            {
                index += group.ItemCount;
            }
            else
            {
                foreach (CollectionViewGroup gp in group.Items)
                {
                    index = this.InsertGroupRows(gp, level + 1, index, groupRows);
                }
            }

            // insert this group row
            bool collapsed = false;
            if (this.GroupRowPosition == C1.WPF.FlexGrid.GroupRowPosition.AboveData)
            {
                // The new group row takes its collapsed state from the ParentCollapsed flag of the
                // row now at its slot.
                collapsed = i < Rows.Count && Rows[i].GetFlag(RowColFlags.ParentCollapsed);
                Rows.Insert(i, row);
            }
            else
            {
                collapsed = index < Rows.Count && Rows[index].GetFlag(RowColFlags.ParentCollapsed);
                Rows.Insert(index, row);
            }
            row.SetFlag(RowColFlags.Collapsed, collapsed);

            // return item index after all my rows
            return index + 1;
        }

        /// <summary>
        /// Follows the view's current item. When the grid is synchronized and no update is running,
        /// the selected values are refreshed and the selection moves to the row of the current
        /// position, scrolled into view if KeepCurrentVisible is set. A position with no row gives
        /// -1, which becomes the selected row.
        /// </summary>
        void _view_CurrentChanged(object sender, EventArgs e)
        {
            if (_view != null && !_updatingSelection && IsSynchronizedWithCurrentItem)
            {
                UpdateSelectedItems(true);
                var old = this.Selection;
                int r = GetRowIndex(_view.CurrentPosition);
                if (r != old.Row)
                {
                    old.Row = old.Row2 = r;
                    Select(old, false);

                    // keep current item visible
                    if (KeepCurrentVisible)
                    {
                        // Column -1 keeps the horizontal position and scrolls only vertically.
                        ScrollIntoView(r, -1);
                    }
                }
            }
        }

        /// <summary>
        /// Sizes both scrollbars from the space in the root grid's content and scrollbar columns
        /// and rows. Runs only after the template has been applied, and returns early while sizes
        /// are still infinite.
        /// </summary>
        void UpdateScrollBars()
        {
            if (_root != null && _sbH != null && _sbV != null) // apply template called?
            {
                double width = _root.ColumnDefinitions[1].ActualWidth + _root.ColumnDefinitions[2].ActualWidth;
                double height = _root.RowDefinitions[1].ActualHeight + _root.RowDefinitions[2].ActualHeight;

                // get out if sizes are invalid
                if (Double.IsPositiveInfinity(width) || Double.IsPositiveInfinity(height))
                    return;

                // adjust sizes if visible scrollbars are disabled
                if (_sbV.Visibility == Visibility.Visible && _sbV.ActualWidth != double.NaN && _sbV.IsEnabled == false)
                    width -= _sbV.ActualWidth;
                if (_sbH.Visibility == Visibility.Visible && _sbH.ActualHeight != double.NaN && _sbH.IsEnabled == false)
                    height -= _sbH.ActualHeight;

                // calculate star sizes
                UpdateStarSizes();

                // each scrollbar may take space that makes the other one necessary
                bool vbar = this.Rows.GetTotalSize() > height;
                // Showing one bar can shrink the space enough to need the other bar, so the
                // vertical test is repeated after the horizontal one.
                if (vbar)
                    width -= _root.ColumnDefinitions[2].ActualWidth;
                bool hbar = this.Columns.GetTotalSize() > width;
                if (hbar)
                {
                    height -= _root.RowDefinitions[2].ActualHeight;
                    vbar = this.Rows.GetTotalSize() > height;
                }

                _sbV.SmallChange = _sbH.SmallChange = Rows.DefaultSize;
                _sbV.LargeChange = _sbV.ViewportSize = height;
                _sbH.LargeChange = _sbH.ViewportSize = width;

                double vc = this.Rows.GetTotalSize() + this.ColumnFooterRows.GetTotalSize();
                // Maximum is the content size minus the viewport plus one. For example, 1000 of
                // rows and footers in an area 400 high gives 601.
                _sbV.Maximum = vc - height + 1;
                _sbH.Maximum = this.Columns.GetTotalSize() - width + 1;

                UpdateScrollbarVisibility(_sbV, VerticalScrollBarVisibility, vbar);
                UpdateScrollbarVisibility(_sbH, HorizontalScrollBarVisibility, hbar);

                // Assigning the position to itself clamps it to the new limits and brings the
                // scrollbar values in line.
                ScrollPosition = ScrollPosition;
            }
        }

        /// <summary>
        /// Only Auto visibility follows whether a bar is needed; the other settings are applied by
        /// SetScrollBarVisibility.
        /// </summary>
        private void UpdateScrollbarVisibility(ScrollBar sb, ScrollBarVisibility sbv, bool visible)
        {
            if (sbv == ScrollBarVisibility.Auto)
            {
                sb.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Scrollbar values are positive while scroll positions are negative, so the values are
        /// negated.
        /// </summary>
        void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // get new value
            Point pos = new Point(-_sbH.Value, -_sbV.Value);

            // update immediately or when done scrolling
            if (e.ScrollEventType == ScrollEventType.ThumbTrack && this.DeferScrolling != C1.WPF.FlexGrid.DeferScrolling.None)
            {
                // defer scrolling (raise event to allow implementation for special rendering)
                bool defer = sender == _sbV && (this.DeferScrolling & C1.WPF.FlexGrid.DeferScrolling.DeferVertical) != 0
                    || (sender == _sbH && (this.DeferScrolling & C1.WPF.FlexGrid.DeferScrolling.DeferHorizontal) != 0);
                // While the thumb is dragged with deferral on for that direction, only
                // ScrollingDeferred is raised, with the range that would be shown. The grid
                // scrolls on a later scroll event that is not a drag.
                if (defer)
                {
                    var rng = _gCells.GetViewRange(pos);
                    OnScrollingDeferred(new CellRangeEventArgs(_gCells, rng));
                    return;
                }
            }

            // small change, do it now
            ScrollPosition = pos;
        }

        /// <summary>
        /// Maps ScrollBarVisibility onto the bar: Disabled shows it inactive, Hidden collapses it,
        /// and Auto and Visible show it enabled. UpdateScrollbarVisibility may later collapse a bar
        /// set to Auto.
        /// </summary>
        void SetScrollBarVisibility(ScrollBar sb, ScrollBarVisibility sbv)
        {
            if (sb != null)
            {
                switch (sbv)
                {
                    case ScrollBarVisibility.Auto:
                        sb.IsEnabled = true;
                        sb.Visibility = Visibility.Visible;
                        break;
                    case ScrollBarVisibility.Disabled:
                        sb.IsEnabled = false;
                        sb.Visibility = Visibility.Visible;
                        break;
                    case ScrollBarVisibility.Hidden:
                        sb.IsEnabled = false;
                        sb.Visibility = Visibility.Collapsed;
                        break;
                    case ScrollBarVisibility.Visible:
                        sb.IsEnabled = true;
                        sb.Visibility = Visibility.Visible;
                        break;
                }

                this.InvalidateArrange();
            }
        }

        /// <summary>
        /// Star widths are recalculated against the width of the cell area, only after the template
        /// is applied and only when the column collection belongs to this grid.
        /// </summary>
        internal void UpdateStarSizes()
        {
            if (_root != null && Columns != null && Columns.Grid == this)
            {
                double width = _root.ColumnDefinitions[1].ActualWidth;
                Columns.UpdateStarSizes(width);
            }
        }

        /// <summary>
        /// Collects the item properties used for automatic columns, keyed by raw name. The sample
        /// item is the view's current item or the first source item. A custom type descriptor on it
        /// wins, then ITypedList on the source, then the item type's public CLR properties,
        /// skipping indexers. A primitive item type gives an empty dictionary.
        /// </summary>
        Dictionary<string, CustomPropertyInfo> GetItemProperties()
        {
            var dic = new Dictionary<string, CustomPropertyInfo>();

            // do not consider itemtype in itemssource
            if (_view != null)
            {
                // get best item type we can
                _itemType = GetItemType(_view);

                // does the collection provide type info?
                object o = _view.CurrentItem;
                if (o == null)
                {
                    foreach (var y in _view.SourceCollection)
                    {
                        o = y;
                        break;
                    }
                }

                // handle ICustomTypeDescriptor
                var ctd = o as ICustomTypeDescriptor;
                if (ctd != null)
                {
                    foreach (PropertyDescriptor pd in ctd.GetProperties())
                    {
                        // The binding name is escaped for use as a binding path; the dictionary
                        // key keeps the raw name.
                        var bn = ObjectEx.EscapeName(pd.Name);
                        dic[pd.Name] = new CustomPropertyInfo(bn, pd.DisplayName, pd.PropertyType, pd.IsReadOnly);
                    }
                    return dic;
                }

                // handle ITypedList
                var tl = _view.SourceCollection as ITypedList;
                if (tl != null)
                {
                    foreach (PropertyDescriptor pd in tl.GetItemProperties(null))
                    {
                        var bn = ObjectEx.EscapeName(pd.Name);
                        dic[pd.Name] = new CustomPropertyInfo(bn, pd.DisplayName, pd.PropertyType, pd.IsReadOnly);
                    }
                    return dic;
                }

                // handle regular CLR types
                if (_itemType != null && !Util.Util.IsPrimitive(_itemType))
                {
                    var props = _itemType.GetProperties();
                    foreach (PropertyInfo pi in props)
                    {
                        // skip indexers
                        ParameterInfo[] indices = pi.GetIndexParameters();
                        if (indices != null && indices.Length > 0)
                        {
                            continue;
                        }

                        // add properties that we could parse successfully
                        dic[pi.Name] = new CustomPropertyInfo(pi);
                    }
                }
            }

            // done
            return dic;
        }
        /// <summary>
        /// Best guess at the item type: the current item's type, then the type of the first
        /// non-null item, then the T of IEnumerable&lt;T&gt; on the source type. For example, an
        /// empty List&lt;Order&gt; gives Order. Returns null when none of these applies.
        /// </summary>
        Type GetItemType(ICollectionView view)
        {
            if (view != null)
            {
                if (view.CurrentItem != null)
                    return view.CurrentItem.GetType();

                foreach (var o in view.SourceCollection)
                {
                    if (o != null)
                        return o.GetType();
                }

                if (view.SourceCollection != null)
                {
                    var type = view.SourceCollection.GetType();
                    var elemType = type.GetInterface(typeof(IEnumerable<>).Name, true);
                    if (elemType != null)
                        return elemType.GetGenericArguments()[0];
                }
            }
            return null;
        }
        /// <summary>
        /// Stepping back after each removal keeps the next column from being skipped.
        /// </summary>
        void ClearAutoGeneratedColumns()
        {
            for (int i = 0; i < this.Columns.Count; i++)
            {
                if (this.Columns[i].AutoGenerated)
                {
                    this.Columns.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// With no properties, a primitive item type such as DateTime gets a single column bound to
        /// the item itself. Otherwise there is one column per property, and attribute-based
        /// customization runs afterward.
        /// </summary>
        void GenerateColumns(Dictionary<string, CustomPropertyInfo> props)
        {
            if (props.Count == 0 && _view != null)
            {
                Type itemType = GetItemType(_view);
                if (Util.Util.IsPrimitive(itemType))
                {
                    // bind primitive type column, i.e. an ItemsSource of DateTime
                    var col = new Column();
                    BindAutoColumn(col, itemType);
                    col.AutoGenerated = true;
                    Columns.Add(col);
                }
            }
            else
            {
                foreach (var cpi in props.Values)
                {
                    var col = new Column();
                    BindAutoColumn(col, cpi);
                    col.AutoGenerated = true;
                    this.Columns.Add(col);
                }

                // look for column attributes to customize the bound columns...
                DataAnnotations.ApplyAttributes(this);
            }
        }
        /// <summary>
        /// Binds a column to a property. A name wrapped in brackets that contains no '/' or '.' is
        /// unwrapped, so [Name] becomes Name while [a.b] stays as it is. Read-only properties bind
        /// one way, and the column is passed as the converter parameter so the converter can use
        /// its format.
        /// </summary>
        void BindAutoColumn(Column c, CustomPropertyInfo cpi)
        {
            // specify binding
            string path = cpi.Name;
            var specialCharacters = new List<char>() { '/', '.' };

            if (path != null && path.StartsWith("[") && path.EndsWith("]") && !specialCharacters.Any(letter => path.Contains(letter)))
            {
                path = path.Substring(1, path.Length - 2);
            }
            Binding b = new Binding() { Path = new PropertyPath(path) };
            b.Mode = cpi.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
            b.Converter = _defaultColumnValueConverter;
            b.ConverterParameter = c;

            // set binding validation state (that's how we support showing editing errors)
            Util.Util.SetBindingValidation(b, this.ShowErrors);

            // set binding on the column
            c.ColumnName = cpi.DisplayName;
            c.Binding = b;

            // if we found the actual property, initialize type-specific column info
            c.PropertyInfo = cpi.PropertyInfo;

            // Initialize IsReadOnly for a column with Editable bool value.
            c.IsReadOnly = cpi.IsReadOnly;

            InitializeAutoColumn(c, cpi.PropertyType);
        }
        /// <summary>
        /// Binds the column to the whole item through an empty path and uses the type name as the
        /// header. Validation notifications are switched on so conversion errors can be shown.
        /// </summary>
        void BindAutoColumn(Column c, Type type)
        {
            c.Header = type != null ? type.Name : null;

            Binding b = new Binding();
            if (c.BoundPropertyName == null)
            {
                b.Mode = BindingMode.OneWay;
            }
            c.Binding = b;

            b.NotifyOnValidationError = true;
            b.ValidatesOnExceptions = true;
            b.Converter = new ValueTypeConverter();

            // if we found the actual property, initialize type-specific column info
            InitializeAutoColumn(c, type);
        }
        /// <summary>
        /// Sets DataType, keeping a nullable type as it is, then picks width and format from the
        /// underlying type: strings 180; integers 80 with n0; other numbers 80 with n2; bools 60;
        /// dates format d. Any other type keeps the defaults.
        /// </summary>
        void InitializeAutoColumn(Column c, Type type)
        {
            c.DataType = type;
            type = TypeEx.GetNonNullableType(type);
            if (type == typeof(string))
            {
                c.Width = new GridLength(180);
            }
            else if (TypeEx.IsNumericIntegral(type))
            {
                c.Width = new GridLength(80);
                c.Format = "n0";
            }
            else if (TypeEx.IsNumericNonIntegral(type))
            {
                c.Width = new GridLength(80);
                c.Format = "n2";
            }
            else if (type == typeof(bool))
            {
                c.Width = new GridLength(60);
            }
            else if (type == typeof(DateTime))
            {
                c.Format = "d";
            }
        }
        /// <summary>
        /// Connects a user-defined column to the item properties. It takes PropertyInfo from the
        /// matching entry, and takes the data type only when there is no PropertyInfo and the
        /// column has no specific type yet.
        /// </summary>
        internal void BindColumn(Column c)
        {
            var b = c.Binding;
            if (b != null)
            {
                // get PropertyInfo from column name (corrects the case so binding is easier)
                string name = b.Path != null ? b.Path.Path : string.Empty;

                // look for existing property
                CustomPropertyInfo cpi = null;
                if (_props != null && b.Path != null && _props.TryGetValue(name, out cpi))
                {
                    c.PropertyInfo = cpi.PropertyInfo;
                    // Get the data type from ItemsSource
                    if (c.PropertyInfo == null)
                    {
                        if (c.DataType == null || c.DataType == typeof(object))
                        {
                            c.DataType = cpi.PropertyType;
                        }
                    }
                }

                // if column has no name, use property name
                if (string.IsNullOrEmpty(c.ColumnName))
                {
                    c.ColumnName = cpi != null ? cpi.DisplayName : name; // name from m_props; does not have brackets!
                }

                // if column has format and there's no converter, set converter
                if (b.Converter == null && !string.IsNullOrEmpty(c.Format))
                {
                    b.Converter = _defaultColumnValueConverter; // handles percentages, etc.
                    b.ConverterParameter = c; //conversions need to know about column format
                }
            }
        }
        // parse GridLength from string
        bool TryParseGridLength(string width, out GridLength gl)
        {
            // Parses width text from a layout. "auto" in any letter case gives Auto, a trailing *
            // gives star units, and numbers use the invariant culture. Examples: 2* is 2 star, *
            // alone is 1 star, 120 is 120 pixels; abc fails and leaves Auto.
            gl = new GridLength(1, GridUnitType.Auto);
            if (width.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            double d = 1;
            GridUnitType u = GridUnitType.Pixel;
            if (width.EndsWith("*"))
            {
                u = GridUnitType.Star;
                width = width.Substring(0, width.Length - 1);
            }
            if (width.Length == 0 || double.TryParse(width, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
            {
                gl = new GridLength(d, u);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds tab-separated text with one line per visible row, optionally preceded by
        /// column-header lines and row-header cells. Tabs inside cell text become spaces so they
        /// cannot split a cell. An invalid range or copy mode None gives an empty string.
        /// </summary>
        string GetClipString(CellRange rng, ClipboardCopyMode copyMode, bool selection)
        {
            // no grid, no clip
            if (!rng.IsValid)
            {
                return string.Empty;
            }

            // no point in copying everything
            if (copyMode == ClipboardCopyMode.None)
            {
                return string.Empty;
            }

            // collect clip string rows
            var sb = new StringBuilder();

            // check for selected rows/columns
            bool selectedRow = false;
            bool selectedCol = false;
            // When selection is set, selected rows or columns override rng. The whole grid is
            // scanned and only the selected rows are copied, or, when no row is selected, only the
            // selected columns. Row-based selection modes widen the range to every column.
            if (selection)
            {
                for (int i = 0; i < this.Rows.Count; i++)
                {
                    if (Rows[i].Selected)
                    {
                        selectedRow = true; // there are selected rows
                        break;
                    }
                }

                for (int j = 0; j < this.Columns.Count; j++)
                {
                    if (Columns[j].Selected)
                    {
                        selectedCol = true; // there are selected columns
                        break;
                    }
                }

                // if there are selected rows/columns, use complete rows/columns
                if (selectedRow || selectedCol)
                {
                    // entire range
                    rng.SetRange(0, 0, this.Rows.Count - 1, this.Columns.Count - 1);
                    // copy only selected rows or columns, not both...
                    selectedCol = !selectedRow; 
                }
                else if (this.SelectionMode == SelectionMode.Row || this.SelectionMode == SelectionMode.RowRange)
                {
                    // select all columns, style should highlight selected rows if only rows are selected
                    rng.Column = 0;
                    rng.Column2 = Columns.Count - 1;
                }
            }

            // add column headers?
            if (copyMode == ClipboardCopyMode.IncludeColumnHeaders || copyMode == ClipboardCopyMode.IncludeAllHeaders)
            {
                // loop through column-header rows
                for (int r = 0; r < this.ColumnHeaders.Rows.Count; r++)
                {
                    // add fixed column headers?
                    if (copyMode == ClipboardCopyMode.IncludeAllHeaders)
                    {
                        // Each top-left header cell ends with a tab, so the column headers that
                        // follow start in the right column.
                        for (int c = 0; c < this.TopLeftCells.Columns.Count; c++)
                        {
                            var val = TopLeftCells.GetDataFormatted(r, c);
                            string text = val != null ? val.ToString() : string.Empty;
                            text = text.Replace('\t', ' ');
                            sb.AppendFormat("{0}\t", text);
                        }
                    }

                    // add column headers within range
                    bool empty = true;
                    // Hidden columns are skipped both here and in the data rows, so header and
                    // data columns stay aligned.
                    for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
                    {
                        // export only selected columns?
                        if ((selectedCol && !Columns[c].Selected) || !Columns[c].Visible)
                        {
                            continue;
                        }

                        // append tab between columns
                        if (!empty)
                        {
                            sb.Append('\t');
                        }
                        empty = false;

                        // use handle object or column name
                        string hdr = this.ColumnHeaders.GetDataFormatted(r, c) as string;
                        // An empty header cell falls back to the column's own header text.
                        string s = hdr == null || hdr == String.Empty
                            ? this.Columns[c].GetHeader()
                            : hdr.ToString();
                        if (s != null)
                        {
                            s = s.Replace('\t', ' '); // replace column separators in clip
                            sb.Append(s);
                        }
                    }

                    // add end-of-line
                    sb.AppendLine();
                }
            }

            // add data rows
            for (int r = rng.TopRow; r <= rng.BottomRow; r++)
            {
                // export only visible rows
                if (!this.Rows[r].Visible)
                {
                    continue;
                }

                // export only selected rows?
                if (selectedRow && !Rows[r].Selected)
                {
                    continue;
                }

                // add row headers?
                if (copyMode == ClipboardCopyMode.IncludeRowHeaders || copyMode == ClipboardCopyMode.IncludeAllHeaders)
                {
                    // Each row-header cell ends with a tab so the data cells that follow keep
                    // their column positions.
                    for (int c = 0; c < this.RowHeaders.Columns.Count; c++)
                    {
                        // ignore invisible row header columns
                        if (!RowHeaders.Columns[c].Visible)
                        {
                            continue;
                        }

                        var val = RowHeaders.GetDataFormatted(r, c);
                        string text = val != null ? val.ToString() : string.Empty;
                        text = text.Replace('\t', ' ');
                        sb.AppendFormat("{0}\t", text);
                    }
                }

                // add cell values
                bool first = true;
                for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
                {
                    // ignore invisible columns
                    if (!Columns[c].Visible)
                    {
                        continue;
                    }

                    // export only selected columns?
                    if ((selectedCol && !Columns[c].Selected))
                    {
                        continue;
                    }

                    // add tab between columns
                    if (!first)
                    {
                        sb.Append('\t');
                    }
                    first = false;

                    // add cell content (group rows show their header in the first column)
                    string val = this.Cells.GetDataFormatted(r, c) as string;
                    // A group row that has no value in the column whose left edge is 0 shows its
                    // group header text there.
                    if (string.IsNullOrEmpty(val) && this.Rows[r] is GroupRow && Columns[c].Left == 0)
                    {
                        var row = (GroupRow)Rows[r];
                        val = (string)GetGroupHeaderConverter().Convert(null, typeof(string), row, GetCultureInfo());
                    }

                    string txt = val != null ? val.ToString() : string.Empty;

                    // avoid problems with column delimiters in clipboard strings
                    txt = txt.Replace('\t', ' ');
                    sb.Append(txt);
                }

                // add end-of-line
                sb.AppendLine();
            }

            // done
            return sb.ToString();
        }

        /// <summary>
        /// Culture for Language, kept in a cache and worked out again only when Language changes.
        /// </summary>
        internal CultureInfo GetCultureInfo()
        {
            if (_ci == null || _lang != this.Language)
            {
                _lang = this.Language;
                _ci = Util.Util.GetEquivalentCulture(_lang);
            }
            return _ci;
        }
        #endregion
    }
}
