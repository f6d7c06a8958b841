using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Collections;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Use the <see cref="GroupRow"/> class to represent groups in the grid.
    /// </summary>
    public class GroupRow : Row
    {
        /// <summary>
        /// A group header row bound to a CollectionViewGroup. Its Level sets the indent and decides
        /// which neighbouring rows belong to the group.
        /// </summary>
        CollectionViewGroup _groupData;
        /// <summary>
        /// -1 means the level was never assigned, since the setter never stores a negative value.
        /// </summary>
        int _level = -1; // determines indent

        /// <summary>
        /// Initializes a new instance of a <see cref="GroupRow"/>.
        /// </summary>
        public GroupRow()
        {
            // Group headers start read-only.
            IsReadOnly = true;
        }

        // ** object model

        /// <summary>
        /// Gets the <see cref="CollectionViewGroup"/> object this row is bound to.
        /// </summary>
        public CollectionViewGroup Group
        {
            get { return _groupData; }
            set { _groupData = value; }
        }

        /// <summary>
        /// Gets this group's level in the grouping tree.
        /// </summary>
        public int Level
        {
            get { return _level; }
            set
            {
                if (value != _level)
                {
                    // Negative levels clamp to 0, so setting -3 stores 0.
                    _level = Math.Max(0, value);
                    OnPropertyChanged("Level");
                }
            }
        }

        /// <summary>
        /// Gets whether this group has row children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                if (Grid != null && Rows != null)
                {
                    // Bring the collection up to date before Index and the neighbouring row are
                    // read.
                    Rows.Update();
                    var aboveData = Grid.GroupRowPosition == GroupRowPosition.AboveData;
                    // The first row inside the group is the next row when headers sit above data,
                    // and the previous row when they sit below. At the edge of the list there is
                    // none.
                    var next = aboveData && Index < Rows.Count - 1
                        ? Rows[Index + 1]
                        : !aboveData && Index > 0
                        ? Rows[Index - 1]
                        : null;
                    var glNext = next as GroupRow;
                    // A data row or a deeper group counts as a child. A level-1 header followed by
                    // a level-2 header has children; followed by another level-1 header, it has
                    // none.
                    return next != null && (glNext == null || glNext.Level > Level);
                }
                else return true; // in case we need it BEFORE the grid tree is fully build
            }
        }

        /// <summary>
        /// Gets or sets whether this group is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get { return GetFlag(RowColFlags.Collapsed); }
            set 
            {
                // This is ignored while the row belongs to no collection.
                if (value != IsCollapsed && Rows != null)
                {
                    SetCollapsed(value);
                }
            }
        }


        // ** internal implementation details

        internal void SetCollapsed(bool collapsed)
        {
            var args = new CellRangeEventArgs(Grid.Cells, new CellRange(Index, -1));
            var rows = Rows;
            var grid = Rows.Grid;
            grid.OnGroupCollapsedChanging(args);
            // The flags change only if no handler cancelled and the open edit was finished first,
            // so no editor is left on a row about to be hidden.
            if (!args.Cancel && grid.FinishEditing())
            {
                var r = GetCellRange();
                var glAbove = grid == null || grid.GroupRowPosition == GroupRowPosition.AboveData;
                // Deferred, so the many per-row flag changes reach listeners as one update.
                using (rows.DeferNotifications())
                {
                    SetFlag(RowColFlags.Collapsed, collapsed);
                    if (glAbove)
                    {
                        // Walk down from the header. A nested group that is itself collapsed gets
                        // the flag on its header only; its range is skipped so its rows stay
                        // hidden when the outer group expands.
                        for (int i = r.TopRow + 1; i <= r.BottomRow && i > -1 && i < rows.Count; i++)
                        {
                            rows[i].SetFlag(RowColFlags.ParentCollapsed, collapsed);
                            var glr = rows[i] as GroupRow;
                            if (glr != null && glr.IsCollapsed)
                            {
                                CellRange r2 = glr.GetCellRange();
                                i = r2.BottomRow; // skip range
                            }
                        }
                    }
                    else
                    {
                        // With headers below the data, walk upward from the row above the header,
                        // skipping collapsed nested groups the same way.
                        for (int i = r.BottomRow - 1; i >= r.TopRow && i > -1 && i < rows.Count; i--)
                        {
                            rows[i].SetFlag(RowColFlags.ParentCollapsed, collapsed);
                            var glr = rows[i] as GroupRow;
                            if (glr != null && glr.IsCollapsed)
                            {
                                // The loop's decrement then moves past the nested group's first
                                // row.
                                i = glr.GetCellRange().TopRow; // skip range
                            }
                        }
                    }
                }
            }
            rows.OnCollectionChanged();
            grid.OnGroupCollapsedChanged(args);
        }

        // return all the rows in this group
        public CellRange GetCellRange()
        {
            var rows = Rows;
            var r1 = Index;
            var r2 = Index;
            var glAbove = Grid == null || Grid.GroupRowPosition == GroupRowPosition.AboveData;
            if (glAbove)
            {
                // With headers above data, the group runs from its header to the row before the
                // next header of the same or shallower level, or to the last row. For example,
                // headers at rows 0 (level 0), 3 (level 1) and 7 (level 0) give rows 0–6 for row 0
                // and rows 3–6 for row 3.
                r2 = rows.Count - 1;
                for (int i = r1 + 1; i <= r2; i++)
                {
                    var glr = rows[i] as GroupRow;
                    if (glr != null && glr.Level <= Level)
                    {
                        r2 = i - 1;
                        break;
                    }
                }
            }
            else
            {
                // This is the mirror case: the range runs from the row after the previous such
                // header, or from row 0, up to this header.
                r1 = 0;
                for (int i = r2 - 1; i >= r1; i--)
                {
                    var glr = rows[i] as GroupRow;
                    if (glr != null && glr.Level <= Level)
                    {
                        r1 = i + 1;
                        break;
                    }
                }
            }
            // The range spans every column.
            return new CellRange(r1, 0, r2, Grid.Columns.Count - 1);
        }

        // return all the data items contained in a group
        public IEnumerable GetDataItems()
        {
            // The range includes this header and any nested headers, not only data rows.
            var range = GetCellRange();
            return Rows.GetDataItems(range);
        }
    }

    /// <summary>
    /// Use the <see cref="BoundRow"/> type to represent items in the grid.
    /// </summary>
    public class BoundRow : Row
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="BoundRow"/>.
        /// </summary>
        /// <param name="dataItem">The item to be bound.</param>
        public BoundRow(object dataItem) : base()
        {
            // Bind the row to the given item; NewRowTemplate passes null here.
            DataItem = dataItem;
        }
    }

    /// <summary>
    /// Use the <see cref="NewRowTemplate"/> class to represent the grid's new row template.
    /// The grid's new row template is the special row at the bottom of the grid that is used 
    /// for adding new items.
    /// </summary>
    public class NewRowTemplate : BoundRow
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="NewRowTemplate"/>.
        /// </summary>
        internal NewRowTemplate() : base(null)
        {
        }
    }
}
