/*
 * Models a grid row that heads a group of rows, whose extent is found from the levels of
 * neighbouring group rows rather than stored. GetCellRange scans down from the row when group rows
 * sit above their data, or up when they sit below, stopping at the next group row of the same or a
 * shallower level. SetCollapsed uses that range to flag the rows in it as ParentCollapsed, and
 * GetDataItems and the aggregate lookup use it to pick the rows to read. Aggregates are computed
 * lazily and cached as the row's unbound value for each column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Path = System.IO.Path;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a row that contains a group.
    /// </summary>
    /// <remarks>
    /// The <see cref="BrateTra"/> autmatically creates <see cref="GroupRow"/>
    /// objects (rows) when grouping is enabled via <see cref="C1.Xaml.FlexGrid.BrateTra.ActualChildItemsPath"/> property or CollectionView grouping.
    /// </remarks>
    public class GroupRow : Row, IRowWithChildren
    {
        private ICollectionViewGroup _groupData;
        /// <summary>
        /// Starts at -1; the setter clamps to zero or more, so -1 only remains until Level is first
        /// assigned.
        /// </summary>
        private int _level = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupRow"/> class.
        /// </summary>
        public GroupRow() 
        {
            // Group rows are read-only as soon as they are created.
            IsReadOnly = true;
        }

        /// <summary>
        /// The group data associated with this <see cref="GroupRow" />.
        /// </summary>
        public ICollectionViewGroup Group
        {
            get => _groupData;
            set => _groupData = value;
        }

        /// <summary>
        /// Gets or sets the group level
        /// </summary>
        public int Level
        {
            get => _level;
            set
            {
                if(value != _level)
                {
                    _level = Math.Max(0, value);
                    OnPropertyChanged("Level");
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the group row has children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                if (Grid != null && Rows != null)
                {
                    Rows.Update();
                    var aboveData = IsAboveData;
                    // The nearest data-side neighbour decides the answer: the next row when
                    // headers sit above data, otherwise the previous row. A plain row or a deeper
                    // group counts as a child, so a level 0 group followed by a level 1 group
                    // returns true, but one followed by another level 0 group returns false.
                    var r = aboveData && Index < Rows.Count - 1
                        ? Rows[Index + 1]
                        : !aboveData && Index > 0
                            ? Rows[Index - 1]
                            : null;
                    var gr = r as GroupRow;
                    return r != null && (gr == null || gr.Level > Level);
                }
                // With no grid or no collection the row reports that it has children.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether group rows are visually above the group's content.
        /// </summary>
        public bool IsAboveData
        {
            get
            {
                var grid = Grid;
                // Without a grid the row is treated as sitting above its data.
                return grid == null || grid.GroupRowPosition == GroupRowPosition.AboveData;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this group is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get { return GetFlag(RowColFlags.Collapsed); }
            set
            {
                // Assignments that do not change the state, or that happen before the row is in a
                // collection, are ignored.
                if (value != IsCollapsed && Rows != null)
                {
                    SetCollapsed(value);
                }
            }
        }

        internal void SetCollapsed(bool collapsed)
        {
            // Column -1 makes the event range cover the whole row.
            var e = new CellRangeEventArgs(Grid.Cells, new CellRange(Index, -1));
            var panel = Rows;
            var grid = Rows.Grid;

            grid.OnGroupCollapsedChanging(e);
            // Nothing changes if a handler cancels or the current edit cannot be finished.
            if (!e.Cancel && grid.FinishEditing())
            {
                var r = GetCellRange();
                using (panel.DeferNotifications())
                {
                    SetFlag(RowColFlags.Collapsed, collapsed);
                    if (IsAboveData)
                    {
                        // When a nested group is itself collapsed, the loop jumps to that group's
                        // last row, so the nested group's rows keep their ParentCollapsed flag and
                        // stay hidden when this group is expanded.
                        for (var row = r.TopRow + 1; row <= r.BottomRow && row > -1; row++)
                        {
                            if (row < panel.Count)
                            {
                                var rr = panel[row];
                                rr.SetFlag(RowColFlags.ParentCollapsed, collapsed);
                                var spr = rr as IRowWithChildren;
                                if (spr != null && spr.IsCollapsed)
                                {
                                    row = spr.GetCellRange().BottomRow;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Mirror of the loop above for groups whose header sits below its data: it
                        // walks upward and jumps to a collapsed nested group's first row.
                        for (var row = r.BottomRow - 1; row >= r.TopRow && row > -1 && row < panel.Count; row--)
                        {
                            var rr = panel[row];
                            rr.SetFlag(RowColFlags.ParentCollapsed, collapsed);
                            var spr = rr as IRowWithChildren;
                            if (spr != null && spr.IsCollapsed)
                            {
                                row = spr.GetCellRange().TopRow;
                            }
                        }
                    }
                }
            }
            // Both the refresh and the changed event run even when the change was cancelled.
            panel.OnCollectionChanged();
            grid.OnGroupCollapsedChanged(e);
        }


        /// <summary>
        /// Gets a <see cref="CellRange"/> representing the hierarchical child rows of this group.
        /// </summary>
        public CellRange GetCellRange()
        {

            RowCollection rows = Rows;
            int index = Index;
            int top = index;
            int bottom = index;
            // Above data, the range runs down to just before the next group row at the same or a
            // shallower level. For example, a level 1 group at row 3 followed by a level 0 group
            // at row 8 gives rows 3 to 7. If no such row follows, the range runs to the last row.
            if (IsAboveData)
            {
                bottom = rows.Count - 1;
                for (int r = index + 1; r <= bottom; r++)
                {
                    if (rows[r] is GroupRow row && row.Level <= Level)
                    {
                        bottom = r - 1;
                        break;
                    }
                }
            }
            else
            {
                // Below data, the range starts just after the previous group row at the same or a
                // shallower level, or at row 0.
                top = 0;
                for (int r = bottom - 1; r >= top; r--)
                {
                    if (rows[r] is GroupRow row && row.Level <= Level)
                    {
                        top = r + 1;
                        break;
                    }
                }
            }
            // The range always spans every column.
            var c = this.Grid.Columns;
            return new CellRange(top, 0, bottom, c.Count - 1);
        }

        /// <summary>
        /// Get an enumerator accessor to data items of the included rows.
        /// </summary>
        /// <returns></returns>
        public IEnumerable GetDataItems()
        {
            var rng = GetCellRange();
            // Group rows inside the range are skipped; only data items of the other rows are
            // returned.
            return Rows.GetDataItems(rng);
        }

        /// <summary>
        /// Overriden to provide aggregating summary value.
        /// </summary>
        protected override object GetUnboundValue(Column col)
        {
            var v = base.GetUnboundValue(col);
            // Stored values win, so an aggregate is computed only once and is then cached through
            // SetUnboundValue below.
            if (v == null)
            {
                var grid = Grid;
                if (grid != null && col.GroupAggregate != Aggregate.None && !IncludeInAggregate)
                {
                    // In the cells panel the group's own rows are aggregated; in other panels
                    // every grid row is. The column of either range is then narrowed to the
                    // requested column.
                    var rng = this.GridPanel.CellType == CellType.Cell
                    ? GetCellRange()
                    : new CellRange(0, 0, grid.Rows.Count - 1, 0);
                    rng.Column = rng.Column2 = col.Index;
                    // An empty string is stored when the aggregate overflows.
                    v = string.Empty;
                    try
                    {
                        v = col.Grid.GetAggregate(col.GroupAggregate, rng);
                    }
                    catch (OverflowException) { }
                    SetUnboundValue(col, v);
                }
            }
            return v;
        }
        internal override bool IncludeInAggregate
        {
            get
            {
                // Without a child items path no group row takes part in aggregates.
                if (Grid.GetChildItemsPropertyInfo() == null)
                {
                    return false;
                }
                var panel = this.GridPanel;
                return (panel == null || panel.CellType == CellType.Cell) && _level == 0; // include only level 0 rows when totaling
            }
        }

        internal override bool IsFrozen
        {
            get
            {
                var grid = Grid;
                // Group headers freeze only when the grid asks for it and no child items path is
                // in use.
                return grid != null
                    && grid.ActualRowGroupHeadersFrozen
                    && grid.GetChildItemsPropertyInfo() == null;
            }
        }

        internal override bool AllowMergeColumns
        {
            get { return false; }
        }

        internal override Brush GetActualForeground(BrateTra grid)
        {
            return Foreground ?? grid.ActualGroupRowForeground;
        }

        internal override Brush GetActualBackground(BrateTra grid, CellRange rng)
        {
            // The range is ignored, so group rows never get the alternating background.
            return grid.ActualGroupRowBackground;
        }
    }
}
