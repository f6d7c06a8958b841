/*
 * Partial class of the grid control that keeps its rows, columns and selection in step with a
 * bound collection view, and builds tab-separated clipboard text. Changes to the view's vector go
 * first to _view_VectorChanged, which either rebuilds everything through OnItemsSourceChanged or
 * hands the change to OnViewChanged; that method patches single rows where it can and otherwise
 * calls LoadRows. LoadRows and InsertGroupRows rebuild bound rows and group headers, while the
 * _view_CurrentChanged, SelectedItem and SelectedIndex handlers sync the view's current position
 * with the grid selection. Type conversion helpers share one CultureInfo, cached from the
 * control's Language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
using Windows.System;
using C1.Util;
using Windows.UI.Xaml.Shapes;
using Colors = Windows.UI.Colors;
using Rectangle = Windows.UI.Xaml.Shapes.Rectangle;
using Windows.Foundation.Collections;
using System.Runtime.InteropServices.WindowsRuntime;

namespace C1.Xaml.FlexGrid {
    using Util = C1.Util.Util;
    ///<summary>A control that represents a flexible, powerful, customizable grid designed to display large data sets.</summary>
    ///<remarks>You can use the <see cref="BrateTra"/> to display data using columns and rows.
    /// <see cref="BrateTra"/> offers a rich set of features such as: binding, virtualized rendering, grouping, row details, tree hierarchy, sorting, editing, total, clipboard support, conditional formatting, etc.
    ///</remarks>
    public partial class BrateTra : Control {
        /// <summary>
        /// Decides between a full rebuild and an incremental update. A full rebuild through
        /// OnItemsSourceChanged(false) happens when no item properties are cached yet, or the item
        /// type has changed. It also needs a non-primitive (or unknown) item type and a new item
        /// type that is not plain object. For example, the first item added to an empty source
        /// leaves _props empty, so columns get generated. Every other change, such as another item
        /// of the same class, goes to OnViewChanged.
        /// </summary>
        void _view_VectorChanged(IObservableVector<object> sender, IVectorChangedEventArgs e) {
            if (_props == null || _props.Count == 0 || _itemType != GetItemType(_view)) {
                if (_itemType == null || !Util.IsPrimitive(_itemType)) {
                    if (GetItemType(_view) != typeof(object)) {
                        OnItemsSourceChanged(false);
                        return;
                    }
                }
            }
            OnViewChanged(sender, e);
        }
        /// <summary>
        /// Applies one vector change to the Rows collection. For a hierarchical (child items)
        /// source the whole row set is reloaded instead, with collapsed group states carried across
        /// by data item.
        /// </summary>
        internal void OnViewChanged(IObservableVector<object> sender, IVectorChangedEventArgs e) {
            if (GetChildItemsPropertyInfo() != null) {
                // Notifications are deferred so the clear, reload and collapse restore reach
                // listeners as one update rather than one per row.
                using (Rows.DeferNotifications()) {
                    // Records which data items had collapsed group rows before the reload, because
                    // LoadRows creates new GroupRow objects and their collapsed state would
                    // otherwise be lost.
                    Dictionary<object, bool> _collapsedGroups = new Dictionary<object, bool>();
                    for (int i = 0; i < Rows.Count; i++) {
                        var groupRow = Rows[i] as GroupRow;
                        if (groupRow != null && groupRow.IsCollapsed && groupRow.DataItem != null) {
                            _collapsedGroups[groupRow.DataItem] = true;
                        }
                    }
                    // Rebuilds every bound and group row, so row indexes from before this point no
                    // longer apply.
                    LoadRows(false);
                    // _restoringState is true only while saved collapse states are reapplied and
                    // is cleared right after.
                    _restoringState = true;
                    for (int i = 0; i < Rows.Count; i++) {
                        var groupRow = Rows[i] as GroupRow;
                        // ContainsKey on a null key throws, so a group row whose DataItem is null
                        // is skipped here. The capture loop above skips null items for this
                        // reason.
                        if (groupRow != null && groupRow.DataItem != null && _collapsedGroups.ContainsKey(groupRow.DataItem)) {
                            groupRow.IsCollapsed = true;
                        }
                    }
                    _restoringState = false;
                }
                return;
            }

            // Incremental path: e.Index is a position in the view, and GetRowIndex maps it to a
            // position in Rows. That position can differ because of group, detail, new-row or
            // unbound rows.
            RowCollection rc = Rows;
            int index = (int)e.Index;
            int rowIndex = GetRowIndex(index);
            switch (e.CollectionChange) {
                // A negative rowIndex for an inserted item means it has no matching row yet, so it
                // is placed at the end of Rows, but before a trailing NewRowTemplate so that
                // template stays last.
                case CollectionChange.ItemInserted:
                    // With a details template each data item takes two rows, the master row and
                    // its detail row, inserted next to each other.
                    if (ActualDetailsTemplate != null) {
                        var rwd = CreateBoundRowWithDetails(((IList<object>)sender)[index]);
                        if (rowIndex < 0) {
                            rowIndex = rc.Count;
                            if (rc.Count > 0 && rc[rc.Count - 1] is NewRowTemplate) {
                                rowIndex--;
                            }
                        }
                        if (rowIndex > -1) {
                            rc.Insert(rowIndex, rwd);
                            rc.Insert(rowIndex + 1, rwd.DetailRow);
                            // The detail row starts collapsed unless the details visibility mode
                            // is Visible.
                            rwd.IsCollapsed = !(ActualDetailsVisibility == DataGridRowDetailsVisibilityMode.Visible);
                        } else {
                            LoadRows();
                        }
                    } else {
                        // Without a details template the item needs only one bound row.
                        Row row = CreateBoundRow(((IList<object>)sender)[index]);
                        if (rowIndex < 0) {
                            rowIndex = rc.Count;
                            if (rc.Count > 0 && rc[rc.Count - 1] is NewRowTemplate) {
                                rowIndex--;
                            }
                        }
                        if (rowIndex > -1) {
                            rc.Insert(rowIndex, row);
                        } else {
                            LoadRows();
                        }
                    }
                    break;
                // Removing a master row also removes its detail row, and the selection handler
                // then refreshes row selection because indexes after the removed row have shifted.
                case CollectionChange.ItemRemoved:
                    if (rowIndex > -1) {
                        Row row = rc[rowIndex];
                        rc.RemoveAt(rowIndex);
                        if (row is RowWithDetails) {
                            rc.Remove(((RowWithDetails)row).DetailRow);
                        }
                        _selHandler.UpdateRowSelection();
                    } else {
                        LoadRows();
                    }
                    break;
                // A replaced item keeps its row: the row's DataItem is swapped and only that row,
                // across all columns, is redrawn.
                case CollectionChange.ItemChanged:
                    rc[rowIndex].DataItem = ((IList<object>)sender)[index];
                    _gCells.Invalidate(new CellRange(rowIndex, 0, rowIndex, Columns.Count - 1));
                    break;
                // Reset and any other change kind fall back to a full LoadRows.
                default:
                    LoadRows();
                    break;
            }
            // Group rows are rebuilt for every change except Reset, because the Reset path already
            // ran LoadRows, which calls CreateGroupRows itself.
            if (e.CollectionChange != CollectionChange.Reset) {
                CreateGroupRows(e.CollectionChange == CollectionChange.ItemInserted);
            }
            // Every path then refreshes the add-new row, the aggregates and, unless an edit is
            // being committed, the selection tied to the view's current item.
            _addNewHandler.UpdateNewRowTemplate();
            UpdateAggregates(null, true);
            if (!IsCommitting) {
                _view_CurrentChanged(this, e);
            }
            this.InvalidateArrange();
        }
        /// <summary>
        /// Rebuilds all bound rows and group rows from the view, keeping unbound rows, then
        /// refreshes the new-row template, aggregates and row selection flags. It does nothing
        /// while no view is set. The isReset flag changes which grid parts get invalidated.
        /// </summary>
        void LoadRows(bool isReset = false) {
            if (_view != null) {
                OnLoadingRows(EventArgs.Empty);
                // Clearing, recreating and grouping run inside one deferred-notification scope, so
                // listeners see a single change.
                using (Rows.DeferNotifications()) {
                    ClearBoundRows();
                    CreateBoundRows();
                    // _groupsDirty is set before CreateGroupRows so that group rows are rebuilt
                    // for the new bound rows.
                    _groupsDirty = true;
                    CreateGroupRows();
                }
                OnLoadedRows(EventArgs.Empty);
                _addNewHandler.UpdateNewRowTemplate();
                UpdateAggregates(null, true);
                // In ListBox mode selection is stored per row, so each row's Selected flag is
                // reset from the current Selection range, which may now cover different rows.
                if (SelectionMode == SelectionMode.ListBox) {
                    var rng = Selection;
                    for (int i = 0; i < Rows.Count; i++) {
                        Rows[i].SetFlag(RowColFlags.Selected, rng.ContainsRow(i));
                    }
                }

                // XOR flips the ColumnHeader and UnboundCells bits of the default part set when
                // isReset is true, so a reset invalidates a different set of parts than a plain
                // reload.
                var invalidateArgs = FlexGridPart.Default;
                if (isReset) {
                    invalidateArgs = invalidateArgs ^ FlexGridPart.ColumnHeader ^ FlexGridPart.UnboundCells;
                }
                Invalidate(invalidateArgs);
            }
        }
        /// <summary>
        /// Removes bound rows and group rows from Rows but keeps unbound rows, meaning rows with
        /// DataIndex -1 that are not GroupRow. They are added back in their original relative
        /// order.
        /// </summary>
        void ClearBoundRows() {
            Rows.Update();
            // Unbound rows are collected first because Rows cannot be changed while it is being
            // enumerated.
            var unboundRows = new List<Row>();
            foreach (var item in Rows) {
                if (item.DataIndex == -1 && !(item is GroupRow)) {
                    unboundRows.Add(item);
                }
            }
            // After Clear the kept unbound rows are appended, so they end up together at the
            // front, before any bound rows created later.
            Rows.Clear();
            foreach (var item in unboundRows) {
                Rows.Add(item);
            }
        }
        /// <summary>
        /// Inserts the header row for one group, recursing into subgroups first, and returns the
        /// Rows index just past this group's block. The block is the group's data rows, its
        /// subgroups' header rows and its own header row. For example, a bottom-level group
        /// starting at index 5 with 3 items and a details template spans rows 5 to 10. Its header
        /// goes in at 5 (AboveData) or 11 (below), and 12 is returned.
        /// </summary>
        int InsertGroupRows(ICollectionViewGroup group, int level, int index, Dictionary<object, GroupRow> groupRows) {
            var ncc = group.GroupItems;
            if (ncc != null) {
                // The handler is removed before it is added, so repeated rebuilds keep exactly one
                // subscription per group vector.
                ncc.VectorChanged -= ncc_VectorChanged;
                ncc.VectorChanged += ncc_VectorChanged;
            }
            GroupRow gr;
            if (!groupRows.TryGetValue(groupRows, out gr)) {
                gr = new GroupRow();
            }
            // Level and Group are set on the header row here, whether it was found or newly
            // created.
            gr.Level = level;
            gr.Group = group;
            var rowIndex = index;
            // rowIndex keeps the group's starting position for an above-data header, while index
            // moves forward past the group's content.
            var cvGroup = group as CollectionViewGroup;
            if (cvGroup != null) {
                // A bottom-level group holds only data items, so its block is ItemCount rows long.
                if (cvGroup.IsBottomLevel) {
                    index += cvGroup.ItemCount;
                    // With a details template every item has a master row and a detail row, so the
                    // count is added twice.
                    if (ActualDetailsTemplate != null) {
                        index += cvGroup.ItemCount;
                    }
                } else {
                    // Each subgroup is inserted recursively, and the index it returns becomes the
                    // start of the next subgroup, so nested blocks sit one after another.
                    foreach (CollectionViewGroup item in cvGroup.Items) {
                        index = InsertGroupRows(item, level + 1, index, groupRows);
                    }
                }
            } else {
                // Groups that are not CollectionViewGroup are sized by their GroupItems count
                // alone.
                index += group.GroupItems.Count;
            }

            // The new header takes its collapsed state from the ParentCollapsed flag of the row
            // that currently sits where it will be inserted, which is the group's first row or the
            // row after the group.
            var isCollapsed = false;
            // AboveData places the header before the group's rows. Otherwise it goes after the
            // last row of the group.
            if (GroupRowPosition == GroupRowPosition.AboveData) {
                isCollapsed = rowIndex < Rows.Count && Rows[rowIndex].GetFlag(RowColFlags.ParentCollapsed);
                Rows.Insert(rowIndex, gr);
            } else {
                isCollapsed = index < Rows.Count && Rows[index].GetFlag(RowColFlags.ParentCollapsed);
                Rows.Insert(index, gr);
            }
            gr.SetFlag(RowColFlags.Collapsed, isCollapsed);
            // The +1 counts the header row just inserted, so the caller's next group starts after
            // it.
            return index + 1;
        }
        /// <summary>
        /// Handles changes inside one group's item vector. A removal unsubscribes from that vector,
        /// and every change marks groups for rebuilding, without rebuilding them here.
        /// </summary>
        void ncc_VectorChanged(IObservableVector<object> sender, IVectorChangedEventArgs e) {
            if (e.CollectionChange == CollectionChange.ItemRemoved) {
                var ncc = sender;
                if (ncc != null) {
                    ncc.VectorChanged -= ncc_VectorChanged;
                }
            }
            _groupsDirty = true;
        }
        /// <summary>
        /// Moves the grid selection to the row of the view's current item. This runs only with a
        /// view and rows present, synchronization enabled, and no commit or selection update
        /// already under way, so selection changes made by the grid don't loop back.
        /// </summary>
        void _view_CurrentChanged(object sender, object e) {
            if (_view != null && !IsCommitting && !_updatingSelection && IsSynchronizedWithCurrentItem && Rows.Count != 0) {
                UpdateSelectedItems(true);
                var rng = Selection;
                // CurrentPosition is a view index, so it is mapped to a Rows index, which group
                // and detail rows can offset.
                int row = GetRowIndex(_view.CurrentPosition);
                // The selection's rows are reset only when the current row differs, and the
                // selected columns are kept as they are.
                if (row != rng.Row) {
                    rng.Row = rng.Row2 = row;
                    Select(rng, false);
                    // A column of -1 scrolls only vertically to bring the row into view.
                    if (KeepCurrentVisible) {
                        ScrollIntoView(row, -1);
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes star column widths from the space left beside the row headers. It runs only
        /// when the scroll viewer exists and the column collection belongs to this grid.
        /// </summary>
        internal void UpdateStarSizes() {
            if (_scrollViewer != null && Columns != null && Columns.Grid == this) {
                // Available width is the viewport width minus the left header's actual width,
                // clamped at 0. For example, 800 - 40 gives 760, and 30 - 40 gives 0.
                var width = Math.Max(0, _scrollViewer.ViewportWidth - (_scrollViewer.LeftHeader as FrameworkElement).ActualWidth);
                Columns.UpdateStarSizes(width);
            }
        }
        /// <summary>
        /// Builds a name-to-property map of the bound item type's public instance properties,
        /// skipping indexers. It also updates _itemType, which _view_VectorChanged compares later.
        /// The map is empty when there is no view, no items or a primitive item type.
        /// </summary>
        Dictionary<string, CustomPropertyInfo> GetItemProperties() {
            var props = new Dictionary<string, CustomPropertyInfo>();
            if (_view != null) {
                _itemType = GetItemType(_view);
                if (_itemType != null && !Util.IsPrimitive(_itemType)) {
                    var pis = _itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance); // don't use GetRuntimeProperties to exclude private props
                    foreach (var pi in pis) {
                        var iparams = pi.GetIndexParameters();
                        // Indexers have index parameters and cannot serve as a column binding, so
                        // only parameterless properties are kept.
                        if (iparams == null || iparams.Length == 0) {
                            props[pi.Name] = new CustomPropertyInfo(pi);
                        }
                    }
                }
            }

            return props;
        }
        /// <summary>
        /// Finds the item type from one sample: the current item if there is one, otherwise the
        /// first non-null item in the view. It returns null for an empty view or one holding only
        /// nulls. Only that one item's runtime type is used, so a mixed collection is described by
        /// its first item.
        /// </summary>
        Type GetItemType(ICollectionView view) {
            if (view != null) {
                if (view.CurrentItem != null) {
                    return view.CurrentItem.GetType();
                } else {
                    // This loop stops at the first non-null item, so only the leading null items
                    // are skipped.
                    foreach (var item in view) {
                        if (item != null) {
                            return item.GetType();
                        }
                    }
                }
            }
            return null;
        }
        void ClearAutoGeneratedColumns() {
            for (int i = 0; i < Columns.Count; i++) {
                if (Columns[i].AutoGenerated) {
                    Columns.RemoveAt(i);
                    // RemoveAt shifts later columns down by one, so i is decremented to check the
                    // column that moved into the freed slot.
                    i--;
                }
            }
        }
        void GenerateColumns(Dictionary<string, CustomPropertyInfo> props) {
            // An empty property map with a view usually means primitive items, such as a list of
            // numbers, which are shown in one column bound to the item itself.
            if (props.Count == 0 && _view != null) {
                var isPrimitive = GetItemType(_view);
                if (Util.IsPrimitive(isPrimitive)) {
                    // item type is primitive, create a single column
                    var c = new Column();
                    c.BindAutoColumn(isPrimitive);
                    var e = new AutoGeneratingColumnEventArgs(null, c);
                    OnAutoGeneratingColumn(e);
                    if (!e.Cancel) {
                        Columns.Add(c);
                    }
                }
            } else {
                // The property map's order decides the column order.
                foreach (var pd in props.Values) {
                    var c = new Column();
                    c.BindAutoColumn(pd, _defaultColumnValueConverter, ShowErrors);
                    var e = new AutoGeneratingColumnEventArgs(pd.PropertyInfo, c);
                    OnAutoGeneratingColumn(e);
                    if (!e.Cancel) {
                        Columns.Add(c);
                    }
                }
                // Data-annotation attributes are applied after all columns are added, so they act
                // on the final column set.
                DataAnnotations.ApplyAttributes(this);
            }
        }
        /// <summary>
        /// Parses a width string into a GridLength. "auto" in any letter case gives Auto. A
        /// trailing "*" gives a star width, with the number before it as the weight, and a plain
        /// number gives pixels. Examples: "2.5*" gives 2.5 star, "*" gives 1 star, "100" gives 100
        /// pixels, and "abc" returns false.
        /// </summary>
        bool TryParseGridLength(string width, out GridLength gl) {
            // The out value starts as Auto, so gl already has that value when the method returns
            // true for "auto".
            gl = new GridLength(1, GridUnitType.Auto);
            if (width.Equals("auto", StringComparison.OrdinalIgnoreCase)) {
                return true;
            }

            // val starts at 1 so that a bare "*" keeps a weight of 1: with an empty string
            // TryParse never runs.
            var val = 1.0;
            var gridUnitType = GridUnitType.Pixel;
            if (width.EndsWith("*")) {
                gridUnitType = GridUnitType.Star;
                width = width.Substring(0, width.Length - 1); // remove asterisk
            }
            // Parsing uses the invariant culture, so "1.5" is read the same way whatever the
            // user's language.
            if (width.Length == 0 || double.TryParse(width, NumberStyles.Any, CultureInfo.InvariantCulture, out val)) {
                gl = new GridLength(val, gridUnitType);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets the string representation of the data in the range specified.
        /// </summary>
        /// <param name="rng">Range to create the clip from.</param>
        /// <param name="copyMode">Specifies whether to include headers.</param>
        /// <param name="selection">Whether copy operation is from a selection.</param>
        /// <param name="isFormula">Whether the output should be formula content.</param>
        /// <returns>Resulting clip.</returns>
        string GetClipString(CellRange rng, ClipboardCopyMode copyMode, bool selection, bool isFormula = false) {
            // An invalid range, an open cell editor or a copy mode of None all give an empty
            // string.
            if (!rng.IsValid) {
                return string.Empty;
            }
            if (ActiveEditor != null || copyMode == ClipboardCopyMode.None) {
                return string.Empty;
            }
            var sb = new StringBuilder();
            var row = false;
            var column = false;
            // For a copy of the selection the range is widened. If any whole row or column is
            // selected, the range becomes the full grid. Row modes take every column, and column
            // modes take every row.
            if (selection) {
                for (int i = 0; i < Rows.Count; i++) {
                    if (Rows[i].Selected) {
                        row = true;
                        break;
                    }
                }
                for (int j = 0; j < Columns.Count; j++) {
                    if (Columns[j].Selected) {
                        column = true;
                        break;
                    }
                }
                // row and column then act as filters: when rows are selected only Selected rows
                // are copied. Only when no row is selected are selected columns used as the
                // filter.
                if (row || column) {
                    rng.SetRange(0, 0, Rows.Count - 1, Columns.Count - 1);
                    column = !row;
                } else if (SelectionMode == SelectionMode.Row || SelectionMode == SelectionMode.RowRange) {
                    rng.Column = 0;
                    rng.Column2 = Columns.Count - 1;
                } else if (SelectionMode == SelectionMode.Column || SelectionMode == SelectionMode.ColumnRange) {
                    rng.Row = 0;
                    rng.Row2 = Rows.Count - 1;
                }
            }
            // Header lines come first, one per column-header row, optionally led by the top-left
            // cells when all headers are included.
            if (copyMode == ClipboardCopyMode.IncludeColumnHeaders || copyMode == ClipboardCopyMode.IncludeAllHeaders) {
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++) {
                    if (copyMode == ClipboardCopyMode.IncludeAllHeaders) {
                        for (int c = 0; c < TopLeftCells.Columns.Count; c++) {
                            var obj = isFormula ? TopLeftCells.GetUnboundData(r, c) : TopLeftCells.GetDataFormatted(r, c);
                            var txt = obj != null ? obj.ToString() : string.Empty;
                            txt = txt.Replace('\t', ' ');
                            sb.AppendFormat("{0}\t", txt);
                        }
                    }
                    var firstItem = true;
                    // Cells are joined with tabs. Hidden columns, and unselected ones when
                    // filtering by column, are skipped. Tabs inside values become spaces so they
                    // cannot break the column layout.
                    for (int c = rng.LeftColumn; c <= rng.RightColumn; c++) {
                        if (Columns[c].Visible) {
                            if (!column || Columns[c].Selected) {
                                if (!firstItem) {
                                    sb.Append('\t');
                                }
                                firstItem = false;
                                var txt = ColumnHeaders.GetDataFormatted(r, c) as string;
                                // An empty column-header cell falls back to the column's own
                                // header text.
                                var header = txt == null || txt == string.Empty ? Columns[c].GetHeader() : txt.ToString();
                                if (header != null) {
                                    sb.Append(header.Replace('\t', ' '));
                                }
                            }
                        }
                    }
                    sb.AppendLine();
                }
            }

            // Data lines follow, one per visible row in range, and only selected rows when
            // filtering by row. Each line is optionally led by the visible row-header cells.
            for (int r = rng.TopRow; r <= rng.BottomRow; r++) {
                if (Rows[r].Visible) {
                    if (!row || Rows[r].Selected) {
                        if (copyMode == ClipboardCopyMode.IncludeRowHeaders || copyMode == ClipboardCopyMode.IncludeAllHeaders) {
                            for (int c = 0; c < RowHeaders.Columns.Count; c++) {
                                // Row-header cells are filtered by the visibility of their own
                                // row-header column.
                                if (RowHeaders.Columns[c].Visible) {
                                    var obj = RowHeaders.GetDataFormatted(r, c);
                                    string txt = obj != null ? obj.ToString() : string.Empty;
                                    txt = txt.Replace('\t', ' ');
                                    sb.AppendFormat("{0}\t", txt);
                                }
                            }
                        }
                        // firstItem keeps a tab from being written before the first cell of each
                        // line.
                        var firstItem = true;
                        for (int c = rng.LeftColumn; c <= rng.RightColumn; c++) {
                            if (Columns[c].Visible) {
                                if (!column || Columns[c].Selected) {
                                    if (!firstItem) {
                                        sb.Append('\t');
                                    }
                                    firstItem = false;
                                    var txt = isFormula ? Cells.GetUnboundData(r, c)?.ToString() : Cells.GetDataFormatted(r, c) as string;
                                    // Group rows have no cell data, so their header text from the
                                    // group header converter is placed in the column whose Left is
                                    // 0.
                                    if (string.IsNullOrEmpty(txt)) {
                                        var groupRow = Rows[r] as GroupRow;
                                        if (groupRow != null && Columns[c].Left == 0) {
                                            txt = (string)GetGroupHeaderConverter().Convert(null, typeof(string), groupRow, Language);
                                        }
                                    }
                                    var text = txt != null ? txt.ToString() : string.Empty;
                                    text = text.Replace('\t', ' ');
                                    sb.Append(text);
                                }
                            }
                        }

                        sb.AppendLine();
                    }
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Returns the culture matching the control's Language, and works it out again only when
        /// Language has changed since the last call.
        /// </summary>
        internal CultureInfo GetCultureInfo() {
            if (_ci == null || _lang != Language) {
                _lang = Language;
                _ci = Util.GetEquivalentCulture(_lang);
            }
            return _ci;
        }
        /// <summary>
        /// Converts value in place to type using the grid's culture and returns false when it
        /// cannot. For a nullable target, null or an empty string becomes null. A null value for a
        /// non-nullable value type fails. Numeric strings may carry a leading or trailing percent
        /// sign: "50%" becomes 0.5 before the final conversion.
        /// </summary>
        internal bool TryChangeType(ref object value, Type type) {
            if (type != null && type != typeof(object)) {
                if (type.IsNullableType()) {
                    if (value == null || object.Equals(value, string.Empty)) {
                        value = null;
                        return true;
                    }
                    type = Nullable.GetUnderlyingType(type);
                } else if (type.GetTypeInfo().IsValueType && value == null) {
                    return false;
                }

                var ci = GetCultureInfo();
                string str = value as string;
                // Numeric strings are parsed as decimal first, so culture-specific separators and
                // a percent sign are handled before Convert.ChangeType.
                if (!string.IsNullOrEmpty(str) && type.IsNumeric()) {
                    bool percent = str[0] == '%' || str[str.Length - 1] == '%';
                    if (percent) {
                        str = str.Trim('%');
                    }
                    decimal d;
                    // A numeric string that decimal parsing rejects fails here, without reaching
                    // Convert.ChangeType.
                    if (Decimal.TryParse(str, NumberStyles.Any, ci, out d)) {
                        if (percent) {
                            value = d / 100;
                        } else {
                            value = d;
                        }
                    } else {
                        return false;
                    }
                }
                // Any exception from Convert.ChangeType, such as an overflow or a bad format, is
                // turned into a false result.
                try {
                    value = Convert.ChangeType(value, type, ci);
                } catch { return false; }

            }
            return true;
        }
        /// <summary>
        /// Converts a value meant for a column. When the column has a DataType, that column's own
        /// conversion is used. Otherwise a string is parsed as int first and then as double, using
        /// the grid's culture. For example, with a culture using '.' as the decimal separator, "42"
        /// gives 42 and "3.5" gives 3.5. Non-strings and strings that don't parse are returned as
        /// they are.
        /// </summary>
        internal object StringToNumber(object val, int colIndex) {
            if (colIndex > -1 && colIndex < Columns.Count) {
                var col = Columns[colIndex];
                if (col.DataType != null) {
                    col.TryChangeType(ref val);
                    return val;
                }
            }
            string s = val as string;
            if (s != null) {
                var ci = GetCultureInfo();
                int number;
                if (int.TryParse(s, NumberStyles.Any, ci, out number)) {
                    return number;
                } else {
                    double d;
                    if (Double.TryParse(s, NumberStyles.Any, ci, out d)) {
                        return d;
                    }
                }
            }
            return val;
        }
        #region public properties
        /// <summary>
        /// Shared callback for ItemsSource-related properties. It passes false only when
        /// AutoGenerateColumns changed and true for any other property.
        /// </summary>
        static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as BrateTra).OnItemsSourceChanged(e.Property != AutoGenerateColumnsProperty);
        }
        ///<summary>Gets or sets a collection used to generate the <see cref="BrateTra"/> content.</summary>
        public IEnumerable ItemsSource {
            get { return GetValue(ItemsSourceProperty) as IEnumerable; }
            set { SetValue(ItemsSourceProperty, value); }
        }
        ///<summary>Gets or sets the name of the navigation property that is used to retrieve child items when generating a hierarchical tree that represents grid content.</summary>
        ///<remarks>
        /// To create a tree structure, you can use the <see cref="ChildItemsPath"/> property to specify the name of a property that
        /// returns collections of child items exposed as enumerable objects to represent sub trees of the tree that the full hierarchical collection forms.
        /// The check for new child items is done on a per item basis during the process.
        /// 
        /// <para>If you bind <see cref="BrateTra"/> to a <see cref="CollectionViewGroup"/> then this property doesn't need to be specified because in this
        /// case the child items property name is taken from the data context.</para>
        ///</remarks>
        public string ChildItemsPath {
            get {
                return (string)GetValue(ChildItemsPathProperty);
            }
            set {
                SetValue(ChildItemsPathProperty, value);
            }
        }
        ///<summary>Gets or sets a value that indicates whether columns are created automatically when the <see cref="ItemsSource"/> property is set.</summary>
        public bool AutoGenerateColumns {
            get {
                return (bool)GetValue(AutoGenerateColumnsProperty);
            }
            set {
                SetValue(AutoGenerateColumnsProperty, value);
            }
        }
        ///<summary>Gets or sets a value that determines whether an empty <see cref="NewRowTemplate"/> is available to allow the user to add a row to the collection.</summary>
        public bool AllowAddNew {
            get {
                return (bool)GetValue(AllowAddNewProperty);
            }
            set {
                SetValue(AllowAddNewProperty, value);
            }
        }
        /// <summary>
        /// Refreshes the add-new row template when its setting changes.
        /// </summary>
        static void OnAddNewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as BrateTra)._addNewHandler.UpdateNewRowTemplate();
        }

        ///<summary>Gets or sets a value that determines where the add-new row (<see cref="NewRowTemplate"/>) appears in the <see cref="Rows"/> collection.</summary>
        public NewRowPosition NewRowPosition {
            get {
                return (NewRowPosition)GetValue(NewRowPositionProperty);
            }
            set {
                SetValue(NewRowPositionProperty, value);
            }
        }
        ///<summary>Gets or sets the selected item. This is a dependency property.</summary>
        public object SelectedItem {
            get {
                return GetValue(SelectedItemProperty);
            }
            set {
                SetValue(SelectedItemProperty, value);
            }
        }
        /// <summary>
        /// Forwards the change to the instance method.
        /// </summary>
        static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((BrateTra)d).OnSelectedItemChanged();
        }
        /// <summary>
        /// Pushes a new SelectedItem to the grid. It looks for the first row whose DataItem equals
        /// the item. A bound row moves the view's current position, and the selection then follows
        /// through _view_CurrentChanged. An unbound row is selected directly. The
        /// SelectedItemChanged event is raised in every case.
        /// </summary>
        void OnSelectedItemChanged() {
            // Nothing is done when the view's current item already equals SelectedItem, which
            // keeps a change coming from the view from being applied twice.
            if (_view != null && IsSynchronizedWithCurrentItem && !object.Equals(_view.CurrentItem, SelectedItem)) {
                var item = SelectedItem;
                // either navigate to the row if visible
                if (item != null) {
                    foreach (var row in Rows) {
                        if (object.Equals(item, row.DataItem)) {
                            // DataIndex -1 marks a row with no position in the view, so it cannot
                            // become current and is selected directly instead, unless a selection
                            // update is already running.
                            if (row.DataIndex > -1) {
                                _view.MoveCurrentToPosition(row.DataIndex);
                            } else if (!_updatingSelection) {
                                var rng = Selection;
                                rng.Row = rng.Row2 = row.Index;
                                Select(rng, true);
                            }
                            break;
                        }
                    }
                }
            }
            OnSelectedItemChanged(EventArgs.Empty);
        }
        ///<summary>Gets the collection of selected items.</summary>
        public IList SelectedItems {
            get {
                return (IList)GetValue(SelectedItemsProperty);
            }
        }
        ///<summary>Gets or sets the index of the selected item in the collection ot bound items.</summary>
        public int SelectedIndex {
            get {
                return (int)GetValue(SelectedIndexProperty);
            }
            set {
                // A dependency property does not raise its change callback when the value is
                // unchanged, so setting the same index calls the handler directly to reapply it.
                if (value != SelectedIndex) {
                    SetValue(SelectedIndexProperty, value);
                } else {
                    OnSelectedIndexChanged();
                }
            }
        }
        static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((BrateTra)d).OnSelectedIndexChanged();
        }
        /// <summary>
        /// Applies SelectedIndex, unless the grid is itself updating the selection. With
        /// synchronization on and no child-items (tree) source, the view's current position is
        /// moved. Otherwise the index is mapped to a row and selected, keeping the current column.
        /// </summary>
        void OnSelectedIndexChanged() {
            if (!_updatingSelection) {
                if (_view != null && IsSynchronizedWithCurrentItem && GetChildItemsPropertyInfo() == null) {
                    try {
                        _view.MoveCurrentToPosition(SelectedIndex);
                    } catch {
                        // A position the view rejects resets SelectedIndex to -1. This runs
                        // through the setter and so calls this handler again.
                        SelectedIndex = -1;
                    }
                } else {
                    // GetRowIndex turns the item index into a Rows index, allowing for group and
                    // other non-data rows.
                    var row = GetRowIndex(SelectedIndex);
                    Select(row, Selection.Column);
                }
            }
        }
        ///<summary>Gets or sets a value that indicates whether the <see cref="ICollectionView"/> object that manages the collection 
        /// specified by the <see cref="ItemsSource"/> property of the <see cref="BrateTra"/> is synchronized with the current item. This is a dependency property.</summary>
        public bool IsSynchronizedWithCurrentItem {
            get {
                return (bool)GetValue(IsSynchronizedWithCurrentItemProperty);
            }
            set {
                SetValue(IsSynchronizedWithCurrentItemProperty, value);
            }
        }
        ///<summary>Gets or sets the selection mode. This is a dependency property.</summary>
        public SelectionMode SelectionMode {
            get {
                return (SelectionMode)GetValue(SelectionModeProperty);
            }
            set {
                SetValue(SelectionModeProperty, value);
            }
        }
        /// <summary>
        /// Passes the new mode to the selection handler and redraws the grid.
        /// </summary>
        static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var grid = d as BrateTra;
            grid._selHandler.SelectionMode = (SelectionMode)e.NewValue;
            grid.Invalidate();
        }

        ///<summary>Gets or sets the position of group rows in the collection.</summary>
        ///<remarks>This is a dependency property.</remarks>
        ///<seealso cref="BrateTra.BeforeGrouping"/>
        ///<seealso cref="BrateTra.AfterGrouping"/>
        public GroupRowPosition GroupRowPosition {
            get {
                return (GroupRowPosition)GetValue(GroupRowPositionProperty);
            }
            set {
                SetValue(GroupRowPositionProperty, value);
            }
        }
        /// <summary>
        /// Moving group rows above or below their data changes every row position, so all rows are
        /// reloaded.
        /// </summary>
        static void OnGroupRowPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as BrateTra).LoadRows();
        }
        ///<summary>Gets or sets the indent amount for each level of a <see cref="BrateTra"/> cell hierarchy.</summary>
        ///<remarks>This is a dependency property.</remarks>
        public double TreeIndent {
            get {
                return (double)GetValue(TreeIndentProperty);
            }
            set {
                SetValue(TreeIndentProperty, value);
            }
        }
        static void OnTreeIndentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as BrateTra).OnTreeIndentChanged(e);
        }
        /// <summary>
        /// Indent covers every group level plus one. For example, MaxGroupLevel 1 with TreeIndent
        /// 12 gives 24.
        /// </summary>
        void OnTreeIndentChanged(DependencyPropertyChangedEventArgs e) {
            _gCells.Indent = (Rows.MaxGroupLevel + 1) * (double)e.NewValue;
        }
        ///<summary>Gets or sets a value that indicates whether vertical scroll bar is visible. This is a dependency property.</summary>
        public ScrollBarVisibility VerticalScrollBarVisibility {
            get {
                return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            }
            set {
                SetValue(VerticalScrollBarVisibilityProperty, value);
            }
        }
        ///<summary>Gets or sets a value that indicates whether horizontal scroll bar is visible. This is a dependency property.</summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility {
            get {
                return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            }
            set {
                SetValue(HorizontalScrollBarVisibilityProperty, value);
            }
        }
        ///<summary>Gets or sets a value that specifies where headers (column and row) are displayed. This is a dependency property.</summary>
        public HeadersVisibility HeadersVisibility {
            get {
                return (HeadersVisibility)GetValue(HeadersVisibilityProperty);
            }
            set {
                SetValue(HeadersVisibilityProperty, value);
            }
        }
        /// <summary>
        /// Applies the new header visibility.
        /// </summary>
        static void OnHeadersVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as BrateTra).UpdateHeadersVisibility();
        }
        #endregion
    }
}
