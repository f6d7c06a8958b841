/*
 * Shows the grid's rows as an expandable hierarchy. Each view row is a ChildRow whose eight-slot
 * group path locates it: slot 0 holds the top-level row index and slot k its position in a level-k
 * child list. ApplyExpansion inserts or removes the rows for one level and records each toggle
 * under an MD5 key of the row's displayed text. FindGroupBounds and GetVisibleGroupBounds work out
 * which row owns a merged parent cell and how many rows it spans; drawing, hit testing, editing
 * and key navigation all rely on them. Child lists held in childViews send ListChanged events,
 * which rebuild the matching rows. OnFilterChanged collapses every level, reapplies the saved
 * strings and then restores expansions from the recorded keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using System.Security.Cryptography;
using System.Text;

using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace Grid.Editing {
    /// <summary>
    /// A hierarchical split in which the first child of each expanded level is shown on the parent
    /// row itself, and children 1..n-1 get rows of their own inserted below it. For a parent path
    /// [3,0,...] with four level-1 children, rows [3,1], [3,2] and [3,3] follow the parent row.
    /// </summary>
    internal class HierarchicalGridSplit : C1.Win.C1TrueDBGrid.Split {

        /// <summary>
        /// Maps each subscribed child IBindingList to the parent row and child level it belongs to,
        /// so onChildDataSourceChanged can find which rows to refresh. Every key here has
        /// onChildDataSourceChanged attached when it supports change notification, and it must be
        /// detached again before removal.
        /// </summary>
        internal Hashtable childViews = new Hashtable();
        /// <summary>
        /// Level-indexed strings kept between SaveSortState and RestoreSortState. Only
        /// OnFilterChanged uses the pair, calling one right after the other.
        /// </summary>
        private List<SortEntry> savedSortEntries = new List<SortEntry>();
        /// <summary>
        /// Recorded expansion per level, keyed by GetRowHash, so rows can be re-expanded after
        /// filtering even though their positions change.
        /// </summary>
        private Dictionary<int, Dictionary<string, bool>> expansionStates = new Dictionary<int, Dictionary<string, bool>>();
        /// <summary>
        /// True only while this split forwards a toggle to its siblings in Grid.rx. It stops
        /// SetRowExpansion from echoing the toggle back and forth between splits.
        /// </summary>
        private bool isPropagating = false;

        internal HierarchicalGridSplit() : base() {

        }

        internal HierarchicalGridSplit(C1TrueDBGrid grid)
            : base(grid) {

        }

        /// <summary>
        /// Copy constructor. It copies the source's row list, then rebinds each child-list
        /// subscription to the row at the same view index in the new list. It also subscribes this
        /// split's own handler.
        /// </summary>
        internal HierarchicalGridSplit(View source)
            : base(source) {

            childViews = new Hashtable();
            savedSortEntries = new List<SortEntry>();
            expansionStates = new Dictionary<int, Dictionary<string, bool>>();
            // Only a HierarchicalGridSplit source carries rows and child views. Any other View
            // starts with empty maps.
            HierarchicalGridSplit lvSourceView = source as HierarchicalGridSplit;
            if (lvSourceView != null) {
                Rows = new ViewRowList(this, lvSourceView.Rows);

                foreach (IBindingList lvChildDataSource in lvSourceView.childViews.Keys) {
                    ChildViewEntry lvParentLevelAndTable = (ChildViewEntry)lvSourceView.childViews[lvChildDataSource];
                    // ViewIndex gives -1 when the old row has no owning list. Such entries, and
                    // entries whose index falls outside the new list or does not hold a ChildRow,
                    // are dropped and not subscribed.
                    int lvNewParentRow = lvParentLevelAndTable.Row.ViewIndex();

                    if (lvNewParentRow >= 0 && lvNewParentRow < Rows.Count) {
                        ChildRow lvParentRow = Rows[lvNewParentRow] as ChildRow;
                        if (lvParentRow != null) {
                            ChildViewEntry lvNewParentLevelAndTable = new ChildViewEntry(lvParentRow, lvParentLevelAndTable.Level);
                            childViews.Add(lvChildDataSource, lvNewParentLevelAndTable);
                            if (lvChildDataSource.SupportsChangeNotification) {
                                lvChildDataSource.ListChanged += new ListChangedEventHandler(onChildDataSourceChanged);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes from every child list before base disposal, so those lists no longer hold a
        /// handler that calls into this split.
        /// </summary>
        public override void Dispose(bool disposing) {
            DetachAllChildViews();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set by SetRowExpansion and consumed once by OnClickCurrent. A click that toggled an
        /// expander therefore does not also go through the base click-current handling.
        /// </summary>
        private bool expansionClicked = false;
        /// <summary>
        /// Rebuilds the display columns from scratch, one visible column per data column, in
        /// data-column order. It then resets horizontal scroll and the cached left and right column
        /// to -1, so they are computed again for the new set.
        /// </summary>
        internal override void InitializeColumns(C1DataColumnCollection columns) {
            IsInitializingColumns = true;
            foreach (C1DisplayColumn lvDisplayColumn in Columns)
                lvDisplayColumn.Dispose();
            Columns.Clear();
            if (columns != null) {
                for (int i = 0; i < columns.Count; i++) {
                    C1DataColumn lvColumn = columns[i];
                    C1DisplayColumn lvDisplayColumn = CreateDisplayColumn(lvColumn);
                    lvDisplayColumn.Visible = true;
                    Columns.a(lvDisplayColumn);
                }
            }
            HorizontalOffset = 0;
            CachedLeftCol = CachedRightCol = -1;
            CurrentCol = 0;

            IsInitializingColumns = false;
        }

        /// <summary>
        /// Appends display columns for every data column in Grid.sh whose Level is not 0. Level-0
        /// columns are left as they are. A column found in Grid.da is reused, and only missing ones
        /// are created.
        /// </summary>
        internal override void ChangeDataView() {
            IsChangingDataView = true;
            for (int i = 0; i < Grid.sh.Count; i++) {
                C1DataColumn lvDataColumn = Grid.sh[i];
                if (lvDataColumn.Level != 0) {
                    C1DisplayColumn lvDisplayColumn = null;
                    if (Grid.da != null) {
                        // The lookup key is the field name followed by the level number; a field
                        // "Qty" at level 2 gives "Qty2".
                        string lvKey = lvDataColumn.DataField + lvDataColumn.Level.ToString();
                        lvDisplayColumn = Grid.da[lvKey] as C1DisplayColumn;
                    }
                    if (lvDisplayColumn == null) {
                        lvDisplayColumn = CreateDisplayColumn(lvDataColumn);
                    }
                    // Relation flags are computed after the loop, because they depend on the final
                    // column order and visibility.
                    Columns.a(lvDisplayColumn);
                    lvDisplayColumn.Visible = true;
                }
            }
            IsChangingDataView = false;
            this.UpdateRelationFlags();
        }

        /// <summary>
        /// Creates one top-level ChildRow per data row, each with slot 0 set to its index. With
        /// rowCount 0 the old list is only cleared and not replaced. Expansion bits start cleared,
        /// so every level starts collapsed.
        /// </summary>
        internal override void InitializeRows(int rowCount) {
            if (Rows != null) {
                Rows.Clear();
            }
            if (rowCount > 0) {
                Rows = new ViewRowList(this);
                for (int i = 0; i < rowCount; i++) {
                    ChildRow vRow = new ChildRow(i);
                    Rows.b(vRow);
                }
            }

            abs = 0;
            ResetTopBottomRow();
            CurrentRow = 0;
            this.UpdateRelationFlags();
        }

        /// <summary>
        /// Returning false tells the base split that rows are hierarchical rather than a flat list.
        /// </summary>
        internal override bool IsFlatView() {
            return false;
        }

        /// <summary>
        /// Inserts a new top-level row whose slot 0 is the given index, then lays out and repaints.
        /// </summary>
        protected internal override void AddRow(int index) {
            ChildRow lvRow = new ChildRow(index);
            Rows.a((index), lvRow);
            base.UpdateLayout(false);
            InvalidateHost();
        }

        /// <summary>
        /// The added, moved and deleted handlers all rebuild the parent's whole child block rather
        /// than patching single rows. The index arguments are not used.
        /// </summary>
        internal virtual void OnChildRowAdded(ChildViewEntry entry, int index) {
            ApplyChildExpansion(entry);
        }

        internal virtual void OnChildRowMoved(ChildViewEntry entry, int oldIndex, int newIndex) {
            ApplyChildExpansion(entry);
        }

        internal virtual void OnChildRowDeleted(ChildViewEntry entry, int index) {
            ApplyChildExpansion(entry);
        }

        /// <summary>
        /// A changed child item repaints a single row. Child i of a parent at view row r is drawn
        /// at r + i, because child 0 shares the parent's row; item 2 of a parent at row 10 repaints
        /// row 12.
        /// </summary>
        internal virtual void OnChildRowChanged(ChildViewEntry entry, int index) {
            int lvRow = getRow(entry);
            if (lvRow >= 0) {
                RefreshRow(lvRow + index);
            }
        }

        /// <summary>
        /// Refreshes the child rows of one parent after its child list changed. entry.Level is the
        /// child level, so Level - 1 selects the relation column of the parent level.
        /// ApplyExpansion in refresh mode (bc true) does nothing when that level is collapsed.
        /// </summary>
        internal virtual void ApplyChildExpansion(ChildViewEntry entry) {
            int lvRow = getRow(entry);
            if (lvRow >= 0) {
                int lvColumn = FindColumnForLevel(entry.Level - 1);
                ApplyExpansion(lvRow, lvColumn, bc: true);
                RebuildRowLayout();
            }
        }

        /// <summary>
        /// Returns the view position of the entry's row. A negative result makes the callers skip
        /// the update.
        /// </summary>
        private int getRow(ChildViewEntry entry) {
            return Rows.a(entry.Row);
        }


        /// <summary>
        /// Toggles one expander and mirrors the toggle into every sibling split with the same
        /// cachedRowCount. Here bc does not select the refresh mode of ApplyExpansion; the toggle
        /// itself always runs with bc false. bc only decides whether the current cell moves to the
        /// toggled cell and the layout is rebuilt.
        /// </summary>
        internal virtual void SetRowExpansion(int row, int col, bool bc = true) {
            // A sibling that is mid-propagation has already toggled this split, so a second call
            // returns at once.
            if (isPropagating) {
                return;
            }

            ApplyExpansion(row, col, bc: false);

            ClearAllStyleCaches();
            ResetSelectionState();

            if (bc) {
                if (ya) {
                    DeactivateFilter();
                }
                SetCurrentCell(row, col, true);
                RebuildRowLayout();
            }

            // When any split in Grid.rx is currently propagating, this call was itself forwarded.
            // It then does not fan out again, so each sibling toggles exactly once per click.
            bool lvForwarded = false;
            foreach (HierarchicalGridSplit chView in Grid.rx) {
                if (chView.isPropagating) {
                    lvForwarded = true;
                }
            }
            if (!lvForwarded) {
                isPropagating = true;
                foreach (HierarchicalGridSplit chView in Grid.rx) {
                    if (chView != this && chView.cachedRowCount == cachedRowCount) {
                        chView.SetRowExpansion(row, col, bc);
                    }
                }
                isPropagating = false;
            }
            // Toggling can insert rows that a column filter would hide, so filter visibility is
            // applied again afterwards.
            expansionClicked = true;
            ApplyFilterVisibility();
        }

        /// <summary>
        /// Marks one relation column per level: the first visible column with non-zero width at
        /// that level, in column order. With levels [0,0,1,1] and column 0 hidden, columns 1 and 2
        /// become relation columns. Only relation columns draw and take expanders. Levels of 8 or
        /// more never get one, matching the eight bits of the mask.
        /// </summary>
        protected virtual void UpdateRelationFlags() {
            var lvMask = new System.Collections.BitArray(8, false);
            for (int i = 0; i < MaxCols; i++) {
                C1DisplayColumn lvDCol = Columns[i];
                C1DataColumn lvCol = lvDCol.y;
                lvCol.Relation = false;
                int lvLevel = lvCol.Level;
                if (lvDCol.Visible && (lvDCol.Width != 0) && lvLevel < 8 && !lvMask[lvLevel]) {
                    lvCol.Relation = true;
                    lvMask[lvLevel] = true;
                }
            }
        }

        internal override bool hasChildGrid() {
            return false;
        }

        /// <summary>
        /// Set only during OnFilterChanged. While it is true, RecordExpansionState ignores the
        /// collapse and re-expand toggles made there, so the states recorded before filtering
        /// survive.
        /// </summary>
        internal bool isFiltering = false;

        /// <summary>
        /// Call after any change to the row list. When all content fits in the data area the
        /// vertical offset is forced to 0, so no rows stay scrolled out of view after a collapse;
        /// otherwise abs is passed back to SetVerticalOffset.
        /// </summary>
        internal void RebuildRowLayout() {
            ComputeRowPositions();
            if ((ContentHeight < DataArea.Height)) {
                SetVerticalOffset(0);
            } else {
                SetVerticalOffset(abs);
            }
            UpdateScrollBars();
            ResetTopBottomRow();
            this.InvalidateHost();
        }

        /// <summary>
        /// True only while a base scroll runs. It lets closeChildGrid tell a call made during
        /// scrolling from other calls.
        /// </summary>
        private bool isScrolling = false;

        internal override void ScrollVertical(ScrollEventArgs e) {
            isScrolling = true;
            base.ScrollVertical(e);
            isScrolling = false;
        }

        internal override void ScrollHorizontal(ScrollEventArgs e) {
            isScrolling = true;
            base.ScrollHorizontal(e);
            isScrolling = false;
        }

        /// <summary>
        /// Detaches all child-list subscriptions, except when called during scrolling. It returns
        /// true in both cases.
        /// </summary>
        internal override bool closeChildGrid() {
            if (!isScrolling)
                DetachAllChildViews();
            return true;
        }

        /// <summary>
        /// Routes ListChanged from a subscribed child list to the matching refresh method. A sender
        /// that is no longer in childViews is ignored. ListChanged types not named in the switch,
        /// such as property-descriptor changes, cause no refresh.
        /// </summary>
        private void onChildDataSourceChanged(object sender, ListChangedEventArgs e) {
            if (!childViews.ContainsKey(sender)) {
                Console.WriteLine("No such child view.");
                return;
            }

            ChildViewEntry lvSourceInfo = (ChildViewEntry)childViews[sender];
            switch (e.ListChangedType) {
                case ListChangedType.ItemAdded:
                    OnChildRowAdded(lvSourceInfo, e.NewIndex);
                    break;
                case ListChangedType.ItemChanged:
                    OnChildRowChanged(lvSourceInfo, e.NewIndex);
                    break;
                case ListChangedType.ItemDeleted:
                    OnChildRowDeleted(lvSourceInfo, e.NewIndex);
                    break;
                // A move with a negative OldIndex has no source position, so it is handled like an
                // addition.
                case ListChangedType.ItemMoved:
                    if (e.OldIndex < 0) {
                        OnChildRowAdded(lvSourceInfo, e.NewIndex);
                    } else {
                        OnChildRowMoved(lvSourceInfo, e.OldIndex, e.NewIndex);
                    }
                    break;
                case ListChangedType.Reset:
                    ApplyChildExpansion(lvSourceInfo);
                    break;
            }
        }

        /// <summary>
        /// Looks up the child list for the row's group path at the given level and subscribes to
        /// it. A null list, or one already in childViews, is skipped, so each list is subscribed at
        /// most once.
        /// </summary>
        internal void AttachChildView(ChildRow row, int level) {
            row.FormatGroupValue(level);

            IBindingList lvChildDataSource = Grid.a(row.GetGroupValues(), level, true);
            if (lvChildDataSource != null && !childViews.ContainsKey(lvChildDataSource)) {
                ChildViewEntry lvNewSource = new ChildViewEntry(row, level);
                childViews.Add(lvChildDataSource, lvNewSource);
                if (lvChildDataSource.SupportsChangeNotification) {
                    lvChildDataSource.ListChanged += new ListChangedEventHandler(onChildDataSourceChanged);
                }
            }
        }

        /// <summary>
        /// Reverses AttachChildView for one row and level, using the same group-path lookup.
        /// </summary>
        internal void DetachChildView(ChildRow row, int level) {
            row.FormatGroupValue(level);

            // The call with false only looks the list up. If it returns null, there is nothing to
            // detach, because Hashtable does not accept null keys.
            IBindingList lvChildDataSource = Grid.a(row.GetGroupValues(), level, false);

            if (lvChildDataSource != null && childViews.ContainsKey(lvChildDataSource)) {
                if (lvChildDataSource.SupportsChangeNotification) {
                    lvChildDataSource.ListChanged -= new ListChangedEventHandler(onChildDataSourceChanged);
                }
                childViews.Remove(lvChildDataSource);
            }
        }

        /// <summary>
        /// Unsubscribes every child list and empties the map. Removing a freshly built delegate
        /// works because delegates compare equal when their target and method match.
        /// </summary>
        internal void DetachAllChildViews() {
            if (childViews == null) {
                return;
            }

            foreach (IBindingList lvDataSource in childViews.Keys) {
                if (lvDataSource.SupportsChangeNotification) {
                    lvDataSource.ListChanged -= new ListChangedEventHandler(onChildDataSourceChanged);
                }
            }
            childViews.Clear();
        }

        /// <summary>
        /// Toggles (bc false) or refreshes (bc true) the child rows of one level for the row at
        /// position row. The level is the column's level plus 1. A toggle first raises a band event
        /// and updates the expansion bits, then removes or inserts rows. A refresh keeps the bits,
        /// and for an expanded level removes the old child rows and inserts rows for the current
        /// child count.
        /// </summary>
        internal void ApplyExpansion(int row, int col, bool bc) {
            ChildRow vRow = Rows[row] as ChildRow;

            if (vRow != null) {
                int lvLevel = Columns[col].y.Level + 1;
                bool lvState = vRow.IsExpanded(lvLevel);

                BandEventArgs lvArgs;

                // Grid.a is raised when the level is currently expanded and Grid.b otherwise. A
                // handler that sets Cancel stops the toggle before any state changes.
                if (!bc) {
                    lvArgs = new BandEventArgs(GetColumnLevel(col));

                    if (lvState) {
                        Grid.a(lvArgs);
                    } else {
                        Grid.b(lvArgs);
                    }

                    if (lvArgs.Cancel) {
                        return;
                    }
                    // SetExpanded with false also clears every deeper level, so collapsing level 1
                    // forgets the expansions of levels 2 to 7 on this row.
                    vRow.SetExpansionState(lvLevel, !lvState, false);
                    RecordExpansionState(lvLevel, GetRowHash(row), !lvState);

                }
                // This is the row's own array, not a copy. The new child rows below copy their
                // leading slots from it.
                int[] lvVisibleIndices = vRow.GetGroupValues();

                // The count in lvChildCount includes child 0, which is shown on the parent row.
                // Four children therefore add three rows.
                int lvChildCount = Grid.g(lvVisibleIndices, lvLevel);
                if (lvChildCount <= 0) {
                    if (!bc) {
                        return; //Bad call, no child exists
                    } else {
                        // During a refresh, a level whose children have all gone is marked
                        // collapsed, and the flagged bit takes ya's value.
                        vRow.SetExpansionState(lvLevel, false, ya);
                    }
                }

                // A refresh of a collapsed level has no child rows to rebuild.
                if (bc) {
                    if (!lvState) {
                        return;
                    }
                }

                // lvState is the state before the toggle. Being true here means either a collapse
                // or a refresh of an expanded level, and both must remove the existing child rows
                // first.
                if (lvState) {
                    if (!bc) {
                        DetachChildView(vRow, lvLevel);
                    }

                    // Scans forward from the row below the parent and removes rows while they
                    // belong to the same parent. i-- compensates for the shift caused by each
                    // removal.
                    for (int i = row + 1; i < MaxRows; i++) //Remove existing children rows
                    {
                        vRow = Rows[i] as ChildRow;

                        if (vRow != null) {
                            // A row stops the scan when it leaves the parent's slot at level-1 or
                            // is a top-level row. Collapsing level 2 on [3,1] removes [3,1,1] and
                            // [3,1,2], then stops at [3,2].
                            if (vRow.GetGroupValues()[lvLevel - 1] != lvVisibleIndices[lvLevel - 1] || (vRow.Depth() == 0)) {
                                break;
                            }

                            //Unsubscribe
                            for (int n = vRow.Depth(); n >= lvLevel; n--) {
                                if (vRow.IsExpanded(n)) {
                                    DetachChildView(vRow, n);
                                }
                            }
                            // Subscriptions of deeper expanded levels on the removed row are
                            // dropped first, so no child list keeps notifying about rows that no
                            // longer exist.
                            base.RemoveRow(i);
                            i--;
                        }
                    }

                    if (!bc) {
                        return;
                    }

                }

                // Reached on a toggle only when expanding, so vRow is still the parent row at this
                // point.
                if (!bc) {
                    AttachChildView(vRow, lvLevel);
                }

                // Child i goes to position row + i with the parent's slots 0..level-1 and slot
                // level = i. The rows therefore appear in child order directly below the parent.
                for (int i = 1; i < lvChildCount; i++) {
                    vRow = new ChildRow();
                    for (int j = 0; j < lvLevel; j++) {
                        vRow.GetGroupValues()[j] = lvVisibleIndices[j];
                    }
                    vRow.GetGroupValues()[lvLevel] = i;
                    Rows.a((row + i), vRow);
                }
            }
        }

        /// <summary>
        /// True when the row is a ChildRow whose level below this column's level is not expanded.
        /// </summary>
        private bool IsCellCollapsed(int row, int col) {
            C1DisplayColumn lvCol = Columns[col];
            ChildRow lvRow = Rows[row] as ChildRow;
            return (lvRow != null) && (!lvRow.IsExpanded(lvCol.y.Level + 1));
        }

        internal virtual bool ShouldSkipRowSpan(int row, int col) {
            return false;
        }

        /// <summary>
        /// True for rows of depth 0: top-level rows, which also display child 0 of every expanded
        /// level.
        /// </summary>
        internal virtual bool IsLeafRow(int row) {
            ChildRow lvRow = Rows[row] as ChildRow;
            return (lvRow != null) && (lvRow.Depth() == 0);
        }

        /// <summary>
        /// A column belongs to a row's own cells only when its level is at least the row's depth.
        /// For a depth-2 row, a level-1 column falls inside a merged cell owned by a row above.
        /// </summary>
        internal virtual bool IsColumnInRowScope(int row, int col) {
            ChildRow lvRow = Rows[row] as ChildRow;
            C1DisplayColumn lvCol = Columns[col];
            return (lvRow != null) && !(lvCol.y.Level < lvRow.Depth());
        }

        /// <summary>
        /// Finds the row that owns the merged cell at (row, col) and how many following rows the
        /// cell spans. It returns true when row is itself the owner. For rows 5 [2,0], 6 [2,1], 7
        /// [2,2], 8 [3,0] and a level-0 column, row 6 gives realRow 5, childCount 2 and false, and
        /// row 5 gives the same counts with true.
        /// </summary>
        internal virtual bool FindGroupBounds(int row, int col, out int realRow, out int childCount) {
            realRow = row;
            childCount = 0;

            // A row past the end reports itself as the owner of a cell with no span.
            if (row >= Rows.Count) {
                return true;
            }

            ChildRow lvRow = Rows[row] as ChildRow;
            int lvLevel = Columns[col].y.Level;
            bool lvChild = false;
            if (lvRow != null) {
                if (lvLevel >= lvRow.Depth()) {
                    lvChild = true;
                } else {
                    // Walks upward until a row whose depth is not above the column level; that row
                    // owns the cell.
                    while (lvLevel < lvRow.Depth()) {
                        realRow -= 1;
                        lvRow = (ChildRow)Rows[realRow];
                    }
                }

                // Scans downward to the next row that starts a new cell at this level. Reaching
                // MaxRows makes the span run to the last row.
                while (++row < MaxRows) {
                    lvRow = (ChildRow)Rows[row];
                    if (lvLevel >= lvRow.Depth()) {
                        break;
                    }
                }
                childCount = row - realRow - 1;
                if (childCount < 0) {
                    childCount = 0;
                }
            }

            return lvChild;
        }

        internal int GetRowGroupKey(int row) {
            ChildRow vRow = Rows[row] as ChildRow;
            if (vRow != null) {
                return vRow.GetGroupValues()[0];
            }
            return 0;
        }

        /// <summary>
        /// FindGroupBounds limited to what is on screen. When the top visible row lies inside a
        /// merged cell, it becomes the owner so the cell is still drawn; owner 5 with span 2 and
        /// top row 6 gives owner 6 with span 1. The span is then cut at the bottom visible row and
        /// reduced by each hidden row inside it.
        /// </summary>
        internal bool GetVisibleGroupBounds(int row, int col, out int realRow, out int childCount) {
            int lvRealBottom = GetBottomRow();
            bool lvChild = FindGroupBounds(row, col, out realRow, out childCount);

            if (!lvChild && (row == GetTopRow())) {
                lvChild = true;
                childCount = childCount - (row - realRow);
                realRow = row;
            }

            if (row + childCount > lvRealBottom) {
                childCount = lvRealBottom - row + 1;
            }

            if (lvRealBottom > row + childCount) {
                lvRealBottom = row + childCount;
            }

            for (int i = row + 1; i <= lvRealBottom; i++) {
                if (!Rows[i].internalVisible) {
                    childCount--;
                }
            }

            return lvChild;
        }

        internal virtual bool IsRelationColumn(int col) {
            return Columns[col].y.Relation;
        }

        /// <summary>
        /// True when the cell shows an expander, whatever its state.
        /// </summary>
        internal virtual bool CanExpandCell(int row, int col) {
            bool lvExpanded;
            return TryGetExpandState(row, col, out lvExpanded);
        }

        /// <summary>
        /// Returns true when the cell should show an expander. That requires a relation column, a
        /// child level within Grid.bc(), and at least one child for the cell's owning row. The out
        /// value is true when that level is not expanded.
        /// </summary>
        internal virtual bool TryGetExpandState(int row, int col, out bool collapsed) {
            collapsed = true;
            C1DisplayColumn lvDisplayColumn = Columns[col];

            if (!IsRelationColumn(col)) {
                return false;
            }
            int lvChildCount, lvRow;
            FindGroupBounds(row, col, out lvRow, out lvChildCount);

            ChildRow lvRowObj = Rows[lvRow] as ChildRow;

            int lvLevel = lvDisplayColumn.y.Level + 1;

            if (lvLevel > Grid.bc()) {
                return false;
            }

            // Any exception while counting children is treated as no children, so the cell simply
            // shows no expander.
            try {
                lvChildCount = Grid.g(lvRowObj.GetGroupValues(), lvLevel);
            } catch (Exception) {
                lvChildCount = 0;
            }

            if (lvChildCount > 0) {
                collapsed = !lvRowObj.IsExpanded(lvLevel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for a cell whose column level is deeper than the row and whose level is not
        /// expanded: a child column on a row that shows no child there. Such cells are painted
        /// blank and cannot be edited or exported.
        /// </summary>
        internal virtual bool CanDrillDown(int row, int col) {
            C1DisplayColumn lvDisplayColumn = Columns[col];
            ChildRow vRow = Rows[row] as ChildRow;
            if (vRow != null) {
                int lvLevel = lvDisplayColumn.y.Level;
                return ((lvLevel > vRow.Depth()) && !vRow.IsExpanded(lvLevel));
            }
            return false;
        }

        /// <summary>
        /// Finds the view row of top-level data row index. Inserted child rows only push top-level
        /// rows down, so the scan starts at index. With top-level row 0 followed by two child rows,
        /// index 1 is found at view row 3. Without a match, the row at position index is returned.
        /// </summary>
        internal ChildRow FindGroupRow(int index) {
            for (int i = index; i < MaxRows; i++) {
                ChildRow lvRow = Rows[i] as ChildRow;
                if (lvRow != null && lvRow.GetGroupValues()[0] == index) {
                    return lvRow;
                }
            }
            return Rows[index] as ChildRow;
        }

        /// <summary>
        /// Removes the given row and every row with the same slot value at its depth. For later
        /// rows of the same parent, it moves that slot down by one so the numbering stays
        /// contiguous. Removing top-level 2 from [0],[1],[2],[2,1],[3] leaves [0],[1],[2], where
        /// the former [3] is now [2].
        /// </summary>
        internal virtual void RemoveGroupRows(ChildRow row) {
            int lvLevel = row.Depth();
            int lvIndex = row.GetGroupValues()[lvLevel];
            for (int i = Rows.a(row); i < MaxRows; i++) {
                row = Rows[i] as ChildRow;
                if (row != null) {
                    if (lvIndex == row.GetGroupValues()[lvLevel]) //The same parent
                    {
                        base.RemoveRow(i); //Remove 
                        i--; //Look from this spot again
                    } else {
                        // For a depth-0 row this test cannot hold, so every later top-level row is
                        // renumbered.
                        if (row.Depth() < lvLevel) //New parent
                        {
                            break;
                        }

                        row.GetGroupValues()[lvLevel]--; //Child of the same parent
                    }
                }
            }
            Grid.ar();
        }

        /// <summary>
        /// Maps the data index to its view row first, so the whole group leaves together.
        /// </summary>
        internal override void RemoveRow(int index) {
            ChildRow lvRow = FindGroupRow(index);
            RemoveGroupRows(lvRow);
        }

        /// <summary>
        /// Acts only when Grid.bv holds exactly one entry, and uses that entry as a view row. The
        /// level is the row's depth unless Grid.bu has entries. In that case the first entry's
        /// Level is used, and nothing happens when the first and last entries' levels differ.
        /// </summary>
        protected internal override void DeleteRows() {
            if (Grid.bv.Count != 1)
                return;
            int lvDRow = Grid.bv[0];
            ChildRow lvSRow = Rows[lvDRow] as ChildRow;
            if (lvSRow != null) {
                int lvLevel = lvSRow.Depth();
                int lvSelLevels = Grid.bu.Count;
                if (lvSelLevels > 0) {
                    lvLevel = Grid.bu[0].Level;
                    if (lvLevel != Grid.bu[lvSelLevels - 1].Level) {
                        return;
                    }
                }
                int lvRow = Grid.bv[0];
                ChildRow lvSourceRow = Rows[lvRow] as ChildRow;
                if (lvSourceRow != null) {
                    Grid.l(lvSourceRow.GetGroupValues(), lvLevel);
                }
            }
        }

        /// <summary>
        /// Two cells merge only when neither is a blank drill-down cell and, for child columns,
        /// both rows share the same parent slot. This keeps equal values under different parents
        /// apart.
        /// </summary>
        protected internal override bool shouldMerge(string text, int row, int col, int offset) {
            if (CanDrillDown(row + offset, col)) {
                return false;
            }
            int lvLevel = Columns[col].y.Level;

            if (lvLevel > 0) {
                lvLevel--;

                if (((ChildRow)Rows[row]).GetGroupValues()[lvLevel] != ((ChildRow)Rows[row + offset]).GetGroupValues()[lvLevel]) {
                    return false;
                }
            }
            return base.shouldMerge(text, row, col, offset);
        }

        /// <summary>
        /// Stretches the owning row's cell over the rows it spans. Each spanned row adds its
        /// height, or DefaultRowHeight when it is -1, plus the divider width. Heights -1 and 30
        /// with a default of 20 and a divider of 1 add 52 pixels.
        /// </summary>
        internal override Rectangle GetCellRect(int row, int col) {
            int lvChilds, lvReal;
            GetVisibleGroupBounds(row, col, out lvReal, out lvChilds);

            Rectangle lvCellRect = base.GetCellRect(lvReal, col);
            if (ShouldSkipRowSpan(row, col)) {
                lvChilds = 0;
            }

            for (int i = 1; i <= lvChilds; i++) {
                if (row + i >= MaxRows) {
                    break;
                }

                int lvChildRowHeight = Rows[row + i].Height;
                if (lvChildRowHeight == -1) {
                    lvChildRowHeight = DefaultRowHeight;
                }

                lvCellRect.Height += lvChildRowHeight + RowDivider.Width;
            }

            return lvCellRect;
        }

        /// <summary>
        /// When the current cell has an expander, the edit box starts cq.Width further right, the
        /// same width DrawCell reserves before the text.
        /// </summary>
        internal override Rectangle GetEditRect(Style style) {
            Rectangle lvRect = base.GetEditRect(style);
            if (ya) {
                return lvRect;
            }
            if (CanExpandCell(CurrentRow, CurrentCol)) {
                int lvLineCenter = cq.Width;
                lvRect = new Rectangle(lvRect.Left + lvLineCenter, lvRect.Top, lvRect.Width - lvLineCenter, lvRect.Height);
            }
            return lvRect;
        }

        /// <summary>
        /// Negative indexes are ignored. Otherwise the data index is mapped to the view row as in
        /// FindGroupRow, and nothing changes when no row matches.
        /// </summary>
        internal override void SetCurrentRowIndex(int index, bool fire = false) {
            if (index < 0) {
                return;
            }

            for (int i = index; i < MaxRows; i++) {
                ChildRow lvRow = Rows[i] as ChildRow;
                if (lvRow != null && lvRow.GetGroupValues()[0] == index) {
                    base.SetCurrentRow(i, false);
                    return;
                }
            }
        }

        /// <summary>
        /// When ya is set, the base behaviour is used unchanged. Otherwise editing must end first,
        /// and a click on a merged cell moves to the row that owns it.
        /// </summary>
        internal override void SetCurrentCell(int row, int col, bool fire = true) {
            if (ya) {
                base.SetCurrentCell(row, col, true);
                return;
            }

            if (!ExitEdit()) {
                return;
            }

            int lvRealRow;
            int vRows;

            if (!GetVisibleGroupBounds(row, col, out lvRealRow, out vRows)) {
                row = lvRealRow;
            }

            int oRow = CurrentRow;
            int oCol = CurrentCol;

            bool bFireColChange = false;

            if ((CurrentCol != col) && CanMoveTo(col)) {
                bFireColChange = true;
                int oRealCol = CurrentCol;
                CurrentCol = col;
                InvalidateColumnHeading(col);
                InvalidateColumnHeading(oRealCol);
            }

            // Row changes need Grid.e to accept the row's group path at this column's level. On
            // refusal CurrentRow is put back and no change event fires, although a column change
            // made just above remains.
            if ((row != CurrentRow) && CanMoveTo(col)) {
                bFireColChange = true;
                bool lvDown = IsAddNewRowIndex(row);
                int lvLevel = Columns[col].y.Level;
                ChildRow lvRow = Rows[row] as ChildRow;
                if (lvRow != null) {
                    // Grid.a2 runs before the check. Grid.aq runs in finally, so even after a
                    // refusal or exception, but only when RowColChangeSuspended was false
                    // beforehand.
                    bool lvRowColSuspend = Grid.RowColChangeSuspended;
                    Grid.a2();
                    try {
                        if (!Grid.e(lvRow.GetGroupValues(), lvLevel)) {
                            CurrentRow = oRow;
                            return;
                        }
                    } finally {
                        if (!lvRowColSuspend) {
                            Grid.aq();
                        }
                    }
                }

                CurrentRow = row;
                // For the add-new row index the cursor goes to the last row.
                if (lvDown) {
                    CurrentRow = MaxRows - 1;
                }
            }

            if (bFireColChange) {
                Grid.sw = null;
                InvalidateSelection(oRow, CurrentRow, oCol, CurrentCol);

                // The event carries the previous row and column; the row is reported as 0 when yb
                // is set.
                RowColChangeEventArgs lvFcEventArgs = new RowColChangeEventArgs(yb ? 0 : oRow, oCol);
                Grid.a(lvFcEventArgs);
            }
        }

        /// <summary>
        /// Editing is refused on an empty grid and on blank drill-down cells.
        /// </summary>
        internal override bool CanEdit() {
            if (ya) {
                return true;
            }

            if (Rows.Count == 0) {
                return false;
            }

            if (CanDrillDown(CurrentRow, CurrentCol)) {
                return false;
            }

            return base.CanEdit();
        }

        internal override object GetRawEditData(int row, C1DisplayColumn column) {
            ChildRow lvRow = Rows[row] as ChildRow;
            if (lvRow != null) {
                return Grid.GetData(lvRow.GetGroupValues(), column.y);
            }
            return null;
        }

        /// <summary>
        /// Rows past the end give an empty string, so callers can call ToString on the result.
        /// </summary>
        internal override object GetData(int row, C1DisplayColumn column) {
            if (row >= Rows.Count) {
                return string.Empty;
            }

            ChildRow lvRow = Rows[row] as ChildRow;
            if (lvRow != null) {
                return base.GetData(row, lvRow.GetGroupValues(), column);
            }
            return null;
        }

        /// <summary>
        /// Like GetData, but indexes Columns by a data column.
        /// </summary>
        internal object GetGroupedData(int row, C1DataColumn column) {
            ChildRow lvRow = Rows[row] as ChildRow;
            if (lvRow != null) {
                return base.GetData(row, lvRow.GetGroupValues(), Columns[column]);
            }
            return null;
        }

        /// <summary>
        /// After a successful write to a column whose RelationState is Parent, the child block at
        /// the next level is rebuilt, because the edited value can change which children exist.
        /// </summary>
        internal override bool SetData(int row, C1DisplayColumn column, object value) {
            ChildRow lvRow = Rows[row] as ChildRow;
            if (lvRow != null) {
                bool lvResult = base.SetData(lvRow.GetGroupValues(), column, value);
                if (lvResult) {
                    if (column.y.RelationState == RelationState.Parent) {
                        ApplyChildExpansion(new ChildViewEntry(lvRow, column.y.Level + 1));
                    }
                }

                return lvResult;
            }
            return false;
        }

        internal override int DisplayColumnCount() {
            if (Columns == null) {
                return 0;
            }
            return Columns.Count;
        }

        internal override int ViewRowCount() {
            return Rows.Count;
        }

        internal int GroupLevelCount() {
            return Grid.bc();
        }

        /// <summary>
        /// Replaces the base handling for ChildRows when ya is not set. The edited cell's group
        /// path and column go to Grid.c, and a ColumnDescriptor with the editor text is stored in
        /// Grid.sw.
        /// </summary>
        internal override void OnEditChanged() {
            if (!ya && IsEditing && ((Rows.Count > CurrentRow))) {
                ChildRow lvRow = Rows[CurrentRow] as ChildRow;

                if (lvRow != null) {
                    C1DataColumn lvColumn = Columns[CursorCell.X].y;
                    Grid.c(lvRow.GetGroupValues(), lvColumn);

                    string lvText = Editor.i();
                    string lvCaption = Editor.l().ToString();
                    if (lvCaption.Length < 1) {
                        lvCaption = lvText;
                    }
                    // The caption falls back to the editor text when it is empty.
                    Grid.sw = new ColumnDescriptor(lvColumn, lvText, lvCaption);
                    DirtyRecordSelector(CurrentRow);
                }
                return;
            }
            base.OnEditChanged();
        }

        /// <summary>
        /// A press on an expander toggles it and skips the base handling, so selection and editing
        /// stay untouched.
        /// </summary>
        internal override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) {
            int lvRow, lvCol;

            Point lvPoint = new Point(e.X, e.Y);
            MouseDownPoint = lvPoint;

            if (ColumnAt(lvPoint, out lvCol) && base.RowAt(lvPoint, out lvRow)) {
                if (CanExpandCell(lvRow, lvCol)) {
                    // The hit area is the cell's top-left corner, cq.Width wide and cq.Height plus
                    // the divider high.
                    Rectangle lvRect = GetCellRect(lvRow, lvCol);
                    lvRect.Width = cq.Width;
                    lvRect.Height = cq.Height + RowDivider.Width;
                    if (lvRect.Contains(lvPoint)) {
                        // On the top row a merged cell may belong to a row scrolled above. That
                        // owner is scrolled to the top first, so the toggle acts on the real
                        // parent row.
                        if (lvRow == GetTopRow()) {
                            int lvChilds, lvReal;
                            if (!FindGroupBounds(lvRow, lvCol, out lvReal, out lvChilds)) {
                                lvRow = lvReal;
                                SetTopRow(lvRow);
                            }
                        }
                        SetRowExpansion(lvRow, lvCol, true);
                        return;
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Returns false exactly once after an expander toggle and resets the flag; otherwise the
        /// base decides.
        /// </summary>
        internal override bool OnClickCurrent(Point point) {
            if (!expansionClicked) {
                return base.OnClickCurrent(point);
            }
            expansionClicked = false;
            return false;
        }

        /// <summary>
        /// Paints one cell, spanning its merged rows, unless it lies outside the clip rectangle.
        /// Drill-down cells get only the grid background. Other cells get the style background
        /// unless IsRowDirty, an expander when one applies, then owner-draw or standard rendering.
        /// </summary>
        internal override void DrawCell(PaintEventArgs e, int row, int col) {
            C1DisplayColumn lvDisplayColumn = Columns[col];

            if ((lvDisplayColumn != null) && lvDisplayColumn.Visible) {
                Rectangle lvCellRect = GetCellRect(row, col);

                if (!e.ClipRectangle.IntersectsWith(lvCellRect)) {
                    return;
                }

                if ((CanDrillDown(row, col))) {
                    using (SolidBrush lvBrush = new SolidBrush(Grid.BackColor)) {
                        e.Graphics.FillRectangle(lvBrush, lvCellRect);
                    }
                } else {
                    Rectangle lvLineRect = lvCellRect;

                    bool vHasError = HasColError(row, lvDisplayColumn.DataColumn);

                    string lvText = GetData(row, lvDisplayColumn).ToString();
                    Rectangle lvTextRect = CellTextRect(row, col);
                    Style lvStyle = GetSellaRex(row, col, lvText);

                    bool lvExpanded;
                    if (!IsRowDirty) {
                        using (SolidBrush lvBrush = new SolidBrush(lvStyle.BackColor)) {
                            e.Graphics.FillRectangle(lvBrush, lvCellRect);
                        }
                    }

                    // lvExpanded holds the collapsed flag, so the last argument is true when the
                    // level is expanded. The text rectangle then gives up cq.Width to the
                    // expander.
                    if (TryGetExpandState(row, col, out lvExpanded)) {
                        lvLineRect.Y += RowDivider.Width;
                        lvLineRect.Width = cq.Width;
                        lvLineRect.Height = cq.Height;

                        a(e.Graphics, lvStyle, lvLineRect, !lvExpanded);
                        lvTextRect.X += cq.Width;
                        lvTextRect.Width -= cq.Width;
                    }

                    // The owner-draw event gets this split's index in Grid.rx. A handled event
                    // still gets cell lines but skips the marquee update below.
                    if (lvDisplayColumn.OwnerDraw) {
                        int lvLayoutIndex = Grid.rx.IndexOf(this);
                        OwnerDrawCellEventArgs ev = new OwnerDrawCellEventArgs(e.Graphics, lvTextRect, lvLayoutIndex, row, col, lvText, lvStyle, lvDisplayColumn);
                        Grid.a(ev);
                        if (ev.Handled) {
                            DrawCellLines(e, lvCellRect, lvDisplayColumn);
                            return;
                        }
                    }
                    RenderCell(e.Graphics, lvStyle, lvTextRect, row, col, lvText, vHasError);
                }

                DrawCellLines(e, lvCellRect, lvDisplayColumn);

                // The marquee goes on for the whole current row in DottedRowBorder mode, or only
                // for the current cell otherwise.
                if ((!IsEditing) && (((row == CurrentRow)))) {
                    if (MarqueeMode == MarqueeEnum.DottedRowBorder || col == CurrentCol) {
                            MarqueeVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Paints frozen columns then scrolling columns for each visible row from the top row to
        /// the bottom row. Below the top row, columns outside the row's scope are skipped because
        /// the owner's merged cell already covers them. The top row draws every column, so merged
        /// cells owned by rows above stay visible.
        /// </summary>
        internal override void DrawCells(PaintEventArgs e) {
            int lvExtended = GetLeftColIndex();
            if ((lvExtended < 0) || (Rows.Count == 0)) {
                return;
            }
            ClipDataRect(e);

            int lvTopRow = GetTopRow();
            int lvBottomRow = GetBottomRow();

            for (int i = lvTopRow; i <= lvBottomRow; i++) {
                if (Rows[i].internalVisible) {
                    if (FrozenIndex > -1) {
                        e.Graphics.SetClip(FrozenArea);
                        for (int j = 0; j <= FrozenIndex; j++) {
                            if (i > lvTopRow && !IsColumnInRowScope(i, j)) continue;
                            if (!Columns[j].Fixed) {
                                // An exception in one cell is swallowed, so the rest of the split
                                // still paints.
                                try {
                                    DrawCell(e, i, j);
                                } catch {

                                }
                            }
                        }
                    }
                    e.Graphics.SetClip(DataArea);
                    for (int j = lvExtended; j <= GetRightCol(); j++) {
                        if (i > lvTopRow && !IsColumnInRowScope(i, j)) continue;
                        if (!Columns[j].Fixed) {
                            try {
                                DrawCell(e, i, j);
                            } catch {

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cached in PendingTopRow, where -1 means not computed. The result is the first visible
        /// row whose vertical span contains the data area's top edge, and 0 when none does.
        /// ResetTopBottomRow is called by RebuildRowLayout and InitializeRows after layout changes.
        /// </summary>
        internal override int GetTopRow() {
            if (PendingTopRow != -1) {
                return PendingTopRow;
            }
            PendingTopRow = 0;
            for (int i = 0; i < MaxRows; i++) {
                if (Rows[i].internalVisible) {
                    int lvRowTop = GetRowTop(i);
                    if ((DataArea.Top >= lvRowTop) && (DataArea.Top < (lvRowTop + GetRowHeight(i)))) {
                        PendingTopRow = i;
                        break;
                    }
                }
            }
            return PendingTopRow;
        }

        /// <summary>
        /// Cached in CachedTopRow, where -1 means not computed. Starting at the top row, it keeps
        /// the last visible row seen and stops at the row that crosses the data area's bottom edge.
        /// Without such a row the result is the last visible row.
        /// </summary>
        internal override int GetBottomRow() {
            if (CachedTopRow != -1) {
                return CachedTopRow;
            }
            CachedTopRow = GetTopRow();
            for (int i = CachedTopRow; i < MaxRows; i++) {
                if (Rows[i].internalVisible) {
                    CachedTopRow = i;
                    int lvRowTop = GetRowTop(i);
                    if ((lvRowTop <= DataArea.Bottom) && (lvRowTop + GetRowHeight(i) >= DataArea.Bottom)) {
                        CachedTopRow = i;
                        break;
                    }
                }
            }
            return CachedTopRow;

        }

        /// <summary>
        /// Moves to the nearest visible row above. When row 0 is hidden, the cursor stays where it
        /// is.
        /// </summary>
        internal override void keyUp() {
            if (ComboPassThru(Keys.Up)) {
                return;
            }
            int lvRow = CurrentRow;
            if (lvRow > 0) {
                do {
                    lvRow--;
                } while (lvRow > 0 && !Rows[lvRow].internalVisible);

                if (lvRow >= 0 && Rows[lvRow].internalVisible) {
                    ExtendSelection2(lvRow, CurrentCol);
                    SetCurrentRow(lvRow, false);
                }
            }
        }

        /// <summary>
        /// Steps past the whole merged cell of the current column before looking for the next
        /// visible row. On a level-0 cell at row 5 spanning rows 6 and 7, the cursor goes to row 8.
        /// From a row inside a merged cell, it jumps to the owner's end first.
        /// </summary>
        internal override void KeyDown() {
            if (ComboPassThru(Keys.Down)) {
                return;
            }
            if (CurrentRow >= MaxRows - 1) {
                return;
            }
            int lvRow = CurrentRow;
            int lvChilds;
            int lvReal;

            if (FindGroupBounds(lvRow, CurrentCol, out lvReal, out lvChilds)) {
                lvRow += lvChilds;
            } else {
                lvRow = lvReal + lvChilds;
            }

            do {
                lvRow++;
            } while (lvRow < MaxRows && !Rows[lvRow].internalVisible);

            if (lvRow < MaxRows && Rows[lvRow].internalVisible) {
                ExtendSelection2(lvRow, CurrentCol);
                SetCurrentRow(lvRow, false);
            }
        }

        /// <summary>
        /// When the base page-down does not move the row, as happens within tall merged cells, two
        /// single steps are taken.
        /// </summary>
        internal override void keyPgDown() {
            int lvOld = CurrentRow;
            base.keyPgDown();
            if (lvOld == CurrentRow) {
                KeyDown();
                KeyDown();
            }
        }

        /// <summary>
        /// Header layout, column resizing and column drops can change which column is the first
        /// visible one of a level, so relation flags are recomputed after each.
        /// </summary>
        internal override void ComputeColHeaderArea() {
            base.ComputeColHeaderArea();
            UpdateRelationFlags();
        }

        internal override void endHorizontalResizing() {
            base.endHorizontalResizing();
            UpdateRelationFlags();
        }

        internal override void columnDropped(object sender, MouseEventArgs e) {
            base.columnDropped(sender, e);
            UpdateRelationFlags();
            RebuildRowLayout();
        }

        /// <summary>
        /// Stores the latest expanded state of a row key at one level, overwriting any earlier
        /// value.
        /// </summary>
        private void RecordExpansionState(int level, string rowKey, bool expanded) {
            if (isFiltering) {
                return;
            }

            Dictionary<string, bool> lvPValue = null;
            if (!expansionStates.ContainsKey(level)) {
                lvPValue = new Dictionary<string, bool>();
                expansionStates.Add(level, lvPValue);
            } else {
                lvPValue = expansionStates[level];
            }

            if (lvPValue.ContainsKey(rowKey)) {
                lvPValue[rowKey] = expanded;
            } else {
                lvPValue.Add(rowKey, expanded);
            }
        }

        /// <summary>
        /// Keys a row by the MD5 of all its displayed column values joined together, as 32
        /// uppercase hex characters. The key stays stable when filtering moves the row. Rows
        /// showing identical values share a key and so share recorded states.
        /// </summary>
        private string GetRowHash(int row) {
            string lvRowText = string.Empty;

            if (Columns.Count > 0) {
                for (int i = 0; i < Columns.Count; i++) {
                    lvRowText += GetData(row, Columns[i]);
                }
            }

            using (MD5 md5Hash = MD5.Create()) {
                byte[] lvData = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(lvRowText));

                lvRowText = string.Empty;
                for (int i = 0; i < lvData.Length; i++) {
                    lvRowText += lvData[i].ToString("X2");
                }
            }

            return lvRowText;
        }

        /// <summary>
        /// Set by CaptureExpansionState once a snapshot has been taken.
        /// </summary>
        internal bool isExpansionCaptured = false;

        /// <summary>
        /// For each level from 1 to GroupLevelCount, keeps the non-empty string from w(i), unless
        /// clearOnly is set. It then passes every row's group path to Grid.a with that level and an
        /// empty string. The list is emptied first, so only the latest save is kept.
        /// </summary>
        internal void SaveSortState(bool clearOnly = false) {
            savedSortEntries.Clear();
            for (int i = 1; i <= GroupLevelCount(); i++) {
                if (!clearOnly) {
                    string lvSl = w(i);
                    if (lvSl != "") {
                        SortEntry lvDisableFilter = new SortEntry(i, lvSl);
                        if (lvDisableFilter.IsValid()) {
                            savedSortEntries.Add(lvDisableFilter);
                        }
                    }
                }

                for (int j = 0; j < MaxRows; j++) {
                    ChildRow lvRow = Rows[j] as ChildRow;
                    if (lvRow != null) {
                        Grid.a(lvRow.GetGroupValues(), i, "");
                    }
                }
            }
        }

        /// <summary>
        /// For each level with a saved non-empty string, passes it to Grid.a for every row, then
        /// discards the saved entries. Levels with no saved string are left with the empty value
        /// set by SaveSortState.
        /// </summary>
        internal void RestoreSortState() {
            for (int i = 1; i <= GroupLevelCount(); i++) {
                string lvSlBak = "";
                foreach (SortEntry lvDisableF in savedSortEntries) {
                    if (lvDisableF.ColumnIndex == i) {
                        lvSlBak = lvDisableF.Value;
                        break;
                    }
                }

                if (lvSlBak != "") {
                    for (int j = 0; j < MaxRows; j++) {
                        ChildRow lvRow = Rows[j] as ChildRow;
                        if (lvRow != null) {
                            Grid.a(lvRow.GetGroupValues(), i, lvSlBak);
                        }
                    }
                }
            }

            savedSortEntries.Clear();
        }

        /// <summary>
        /// Walks the rows and, for each level with an expander in scope, toggles it when its state
        /// differs from the one recorded for the row's key. Rows inserted below the current row by
        /// an expansion are reached later in the same walk, because the loop condition reads
        /// MaxRows on every step.
        /// </summary>
        internal void RestoreExpansionState() {
            bool done = true;
            int rows = 0;
            while (done) {
                done = false;
                for (; rows < MaxRows; rows++) {
                    bool children = true;
                    for (int j = 1; j <= GroupLevelCount(); j++) {
                        int col = FindColumnForLevel(j - 1);
                        // children starts true and receives the collapsed flag from
                        // TryGetExpandState.
                        if (TryGetExpandState(rows, col, out children) && IsColumnInRowScope(rows, col)) {
                            bool lRVal = false;
                            // A key with no record at this level is added as not expanded, so such
                            // rows end up collapsed.
                            if (expansionStates.ContainsKey(j)) {
                                Dictionary<string, bool> lRowIndex = expansionStates[j];
                                string lRowCrc = GetRowHash(rows);
                                if (!lRowIndex.ContainsKey(lRowCrc)) {
                                    lRowIndex.Add(lRowCrc, lRVal);
                                }
                                // The recorded expanded value equals the collapsed flag exactly
                                // when the current state differs from the record. A recorded true
                                // on a collapsed row expands it, and a recorded false on an
                                // expanded row collapses it.
                                if (lRowIndex[lRowCrc] == children && !lRVal) {
                                    ApplyExpansion(rows, col, false);
                                    ClearHotCell(rows, col);
                                    done = true;
                                    // After a collapse, all deeper levels of the row were cleared,
                                    // so the remaining levels of this row are skipped.
                                    if (!children) {
                                        break;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Snapshots the expanded bit of every ChildRow for levels 0 through GroupLevelCount under
        /// its row key.
        /// </summary>
        internal void CaptureExpansionState() {
            for (int i = 0; i < MaxRows; i++) {
                ChildRow lvRow = Rows[i] as ChildRow;

                if (lvRow != null) {
                    for (int j = 0; j <= GroupLevelCount(); j++) {
                        bool lrb = lvRow.IsExpanded(j);
                        RecordExpansionState(j, GetRowHash(i), lrb);
                    }
                }
            }

            isExpansionCaptured = true;
        }



        /// <summary>
        /// Makes every row visible again, then hides a row when a column has a filter expression,
        /// its vx.HasNulls is false, and the row's displayed value there is empty. Merged child
        /// rows whose parent cell is empty are hidden this way too.
        /// </summary>
        internal void ApplyFilterVisibility() {
            int I;

            for (I = 0; I < MaxRows; I++) {
                Rows[I].Visible = true;
            }
            for (int i = 0; i < Columns.Count; i++) {
                if (!string.IsNullOrEmpty(Columns[i].GetFilterExpression()) && !Columns[i].vx.HasNulls) {
                    for (I = 0; I < MaxRows; I++) {
                        if (string.IsNullOrEmpty(GetData(I, Columns[i]).ToString())) {
                            Rows[I].Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. All levels are collapsed so filtering works on top-level rows, then
        /// the saved strings are reapplied, then recorded expansions are replayed, and finally
        /// empty rows are hidden. isFiltering keeps the toggles made here from overwriting the
        /// recorded states. The scroll bar is disabled while this runs.
        /// </summary>
        internal override void OnFilterChanged(bool force = false, bool suppress = false) {
            base.OnFilterChanged(force, false);

            if (VScrollBar != null && VScrollBar.avb.Created) {
                VScrollBar.avb.Enabled = false;
            }

            isFiltering = true;
            for (int i = 0; i < GroupLevelCount(); i++) {
                CollapseCells(i);
            }
            SaveSortState(false);
            RestoreSortState();
            RestoreExpansionState();
            ApplyFilterVisibility();
            if (VScrollBar != null && VScrollBar.avb.Created) {
                VScrollBar.avb.Enabled = true;
            }
            isFiltering = false;
            if (CurrentRow > Rows.Count) {
                CurrentRow = 0;
            }
            RebuildRowLayout();
        }

        /// <summary>
        /// The level is collapsed before the base clears the sort, so no expanded child rows remain
        /// from the old order.
        /// </summary>
        internal override void ClearSort(int col) {
            C1DataColumn lvColumn = Columns[col].y;
            CollapseLevel(lvColumn.Level);
            base.ClearSort(col);
        }

        /// <summary>
        /// Does nothing, so the base add-new adjustment never runs for this split.
        /// </summary>
        internal override void adjustAddNew(bool enable) {

        }

        /// <summary>
        /// Returns -1 unless the column is a visible relation column. The result is passed as the
        /// band level in ApplyExpansion's events.
        /// </summary>
        internal int GetColumnLevel(int col) {
            C1DisplayColumn lvColumn = Columns[col];
            if (lvColumn.Visible && IsRelationColumn(col)) {
                return lvColumn.y.Level;
            }
            return -1;
        }

        /// <summary>
        /// Returns the relation column that draws expanders for a level, or -1 when the level has
        /// none.
        /// </summary>
        internal int FindColumnForLevel(int level) {
            for (int i = 0; i < MaxCols; i++) {
                C1DisplayColumn lvColumn = Columns[i];
                if (IsRelationColumn(i) && (level == lvColumn.y.Level)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// True when the current row shows a collapsed expander in this level's relation column.
        /// </summary>
        internal bool IsLevelCollapsed(int level) {
            bool lvChild;
            int lvCurrent = CurrentRow;
            int lvDrawColumn = FindColumnForLevel(level);
            return lvDrawColumn >= 0 && TryGetExpandState(lvCurrent, lvDrawColumn, out lvChild) && (!lvChild);
        }

        /// <summary>
        /// Collapses every row from startRow on whose next level is expanded. The test reads the
        /// row's bit directly, unlike CollapseCellsFrom, which goes through TryGetExpandState. Each
        /// collapse goes through SetRowExpansion, so sibling splits follow. Returns false when the
        /// level has no relation column or there are no rows.
        /// </summary>
        internal bool CollapseLevelFrom(int level, int startRow) {
            int lvDrawColumn = FindColumnForLevel(level);

            if (!(lvDrawColumn >= 0 && MaxRows != 0)) {
                return false;
            }

            while (startRow < MaxRows) {
                ChildRow lvRow = Rows[startRow] as ChildRow;
                if (lvRow != null) {
                    if (lvRow.IsExpanded(level + 1)) {
                        SetRowExpansion(startRow, lvDrawColumn, false);
                    }
                }
                startRow++;
            }
            RebuildRowLayout();
            return true;
        }

        internal bool CollapseLevel(int level) {
            return CollapseLevelFrom(level, 0);
        }

        /// <summary>
        /// Collapses, from startRow on, every cell of the level's relation column that shows an
        /// expander in the expanded state. Returns false when the level has no relation column or
        /// there are no rows.
        /// </summary>
        internal bool CollapseCellsFrom(int level, int startRow) {
            bool lvChild;
            int lvDrawColumn = FindColumnForLevel(level);

            if (!(lvDrawColumn >= 0 && MaxRows != 0)) {
                return false;
            }

            while (startRow < MaxRows) {
                if (TryGetExpandState(startRow, lvDrawColumn, out lvChild)) {
                    if (!lvChild) {
                        SetRowExpansion(startRow, lvDrawColumn, false);
                    }
                }
                startRow++;
            }
            RebuildRowLayout();
            return true;
        }

        internal bool CollapseCells(int level) {
            return CollapseCellsFrom(level, 0);
        }


        /// <summary>
        /// A cell covered by a merged parent cell is skipped, so each parent value is exported only
        /// once, from its owning row. For row [2,1] and a level-0 column, slot 1 is 1, so the cell
        /// is not exported. Blank drill-down cells are skipped too.
        /// </summary>
        internal override bool ShouldExport(int row, int col) {
            C1DisplayColumn lvColumn = Columns[col];
            ChildRow lvRow = (ChildRow)Rows[row];
            int lvLevel = lvColumn.y.Level;

            if ((lvLevel < Grid.bc() && lvRow.GetGroupValues()[lvLevel + 1] != 0)) {
                return false;
            }

            if (CanDrillDown(row, col)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Depth-0 rows use the base check; deeper rows are checked by their group path and depth
        /// through Grid.h.
        /// </summary>
        protected internal override bool HasRowError(int row) {
            ChildRow lvRow = (ChildRow)Rows[row];
            if (lvRow.Depth() == 0) {
                return base.HasRowError(row);
            }
            return Grid.h(lvRow.GetGroupValues(), lvRow.Depth());
        }

        /// <summary>
        /// Only top-level rows in level-0 columns use the base check. Every other cell is checked
        /// through its group path.
        /// </summary>
        protected internal override bool HasColError(int row, C1DataColumn column) {
            ChildRow lvRow = (ChildRow)Rows[row];
            if ((lvRow.Depth() == 0) && (column.Level == 0)) {
                return base.HasColError(row, column);
            }
            return Grid.a(lvRow.GetGroupValues(), column);
        }

        /// <summary>
        /// A view row that carries its group path and its per-level expansion bits. Level 0 is the
        /// top-level data row, and there are at most eight levels.
        /// </summary>
        internal class ChildRow : ViewRow {

            /// <summary>
            /// Slot k is the row's index within its level-k list. A 0 in a slot beyond 0 means the
            /// row shows child 0 of that level on its parent's line.
            /// </summary>
            private int[] groupValues = new int[8] {
                0, 0, 0, 0, 0, 0, 0, 0
            };

            /// <summary>
            /// Bit k is set while level k is expanded on this row. flaggedLevels holds an extra bit
            /// per level, set through SetExpansionState.
            /// </summary>
            private System.Collections.BitArray expandedLevels = new System.Collections.BitArray(8, false);
            private System.Collections.BitArray flaggedLevels = new System.Collections.BitArray(8, false);

            internal ChildRow() {
            }

            internal ChildRow(int index) {
                groupValues[0] = index;
            }

            /// <summary>
            /// Clones all three arrays, so a copied row can change its path or bits without
            /// affecting the source.
            /// </summary>
            internal ChildRow(ChildRow source)
                : base(source) {
                groupValues = (int[])source.groupValues.Clone();
                expandedLevels = (System.Collections.BitArray)source.expandedLevels.Clone();
                flaggedLevels = (System.Collections.BitArray)source.flaggedLevels.Clone();
            }

            internal override ViewRow Clone() {
                return new ChildRow(this);
            }

            /// <summary>
            /// Returns -1 when yi is null.
            /// </summary>
            internal int ViewIndex() {
                if (yi != null) {
                    return yi.a(this);
                }
                return -1;
            }

            /// <summary>
            /// Setting a level expanded touches only that bit. Collapsing clears that level and
            /// every deeper one, because deeper child rows disappear with it.
            /// </summary>
            internal void SetExpanded(int level, bool expanded) {
                if (expanded) {
                    expandedLevels[level] = true;
                    return;
                }
                for (int i = level; i < 8; i++) {
                    expandedLevels[i] = false;
                }
            }

            /// <summary>
            /// The flagged bit is set for the given level only, even when a collapse clears deeper
            /// expansion bits.
            /// </summary>
            internal void SetExpansionState(int level, bool expanded, bool flagged) {
                SetExpanded(level, expanded);
                flaggedLevels[level] = flagged;
            }

            internal bool IsExpanded(int level) {
                return expandedLevels[level];
            }

            internal bool IsFlagged(int level) {
                return flaggedLevels[level];
            }

            internal bool IsRootRow() {
                return (Depth() == 0);
            }

            /// <summary>
            /// Sums slots 0..level; for [3,2,1] and level 1 the result is 5.
            /// </summary>
            internal int GetStartIndex(int level) {
                int tmp = 0;
                for (int i = 0; i <= level; i++) {
                    tmp += groupValues[i];
                }
                return tmp;
            }

            /// <summary>
            /// The highest slot above 0 that is non-zero, or 0 when none is. Slot 0 is ignored.
            /// [4,0,2,0,...] has depth 2, and a row showing child 0 of a level stays at its
            /// parent's depth.
            /// </summary>
            internal int Depth() {
                for (int i = 7; i > 0; i--) {
                    if (groupValues[i] != 0) {
                        return i;
                    }
                }
                return 0;
            }

            /// <summary>
            /// Returns the live array, not a copy. Callers write into it to build and renumber
            /// rows.
            /// </summary>
            internal int[] GetGroupValues() {
                return groupValues;
            }

            internal void SetGroupValues(int[] values) {
                groupValues = values;
            }

            internal string FormatGroupValue(int level) {
                return Frame.d(groupValues, level);
            }
        }

        /// <summary>
        /// Pairs a parent row with the child level that a child list feeds. Copies refer to the
        /// same ChildRow object.
        /// </summary>
        internal struct ChildViewEntry {
            internal ChildRow Row;
            internal int Level;
            internal ChildViewEntry(ChildRow row, int level) {
                Row = row;
                Level = level;
            }
        }
        /// <summary>
        /// A level number paired with the string saved for that level by SaveSortState.
        /// </summary>
        private class SortEntry {
            internal int ColumnIndex = -1;
            internal string Value = "";
            internal SortEntry(int columnIndex, string value) {
                ColumnIndex = columnIndex;

                Value = value;
            }

            /// <summary>
            /// An entry counts only with a non-negative level and a non-empty string.
            /// </summary>
            internal bool IsValid() {
                return ColumnIndex >= 0 & Value != "";
            }
        }
    }
}
