using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a collection of grid rows in a <see cref="BrateTra"/>.
    /// </summary>
    public class RowCollection : RowColCollection<Row>
    {
        //--------------------------------------------------------------------------
        #region ** ctor
        internal RowCollection(GridPanel panel, int defaultSize)
            : base(panel, defaultSize)
        {
        }

        #endregion

        //--------------------------------------------------------------------------

        /// <summary>
        /// Get an enumerator accessor to data items of the hosting rows.
        /// </summary>
        /// <param name="rng">Range of rows in this collection.</param>
        public IEnumerable GetDataItems(CellRange rng)
        {
            // Group rows are skipped, so only data items (null for unbound rows) are yielded.
            for (int r = rng.TopRow; r <= rng.BottomRow; r++)
            {
                var row = this[r];
                if (!(row is GroupRow))
                {
                    yield return row.DataItem;
                }
            }
        }

        /// <summary>
        /// Gets the list of rows that are currently selected.
        /// </summary>
        public List<Row> Selected
        {
            get
            {
                var rows = Grid.Rows;
                var sel = Grid.Selection;
                var listMode = Grid.SelectionMode == SelectionMode.ListBox;
                var list = new List<Row>();
                for (int i = 0; i < rows.Count; i++)
                {
                    // In ListBox mode only the rows' own flags count; in other modes rows covered
                    // by the selection range count as well.
                    if (rows[i].Selected || !listMode && sel.ContainsRow(i))
                    {
                        list.Add(rows[i]);
                    }
                }
                return list;
            }
        }


        //--------------------------------------------------------------------------
        #region ** overrides

        /// <summary>
        /// Ensures dependent properties are updated when collection changes.
        /// </summary>
        /// <param name="e">Details of the change.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Once dirty, later changes only move the recorded dirty index to an earlier
            // position, never to a later one.
            if (!this.IsDirty)
            { // invalidate
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Replace:
                        DirtyIndex = e.NewStartingIndex;
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        DirtyIndex = e.OldStartingIndex;
                        int rowCnt = this.Grid.Rows.Count;
                        if (rowCnt == 0)
                        {
                            // if the selection disappears, it might bring problems.
                            // we're setting the entire selection to empty
                            Grid.Selection = CellRange.Empty;
                            // When the last row is removed, selection and frozen rows are reset;
                            // otherwise frozen rows are clamped to the remaining count.
                            Grid.FrozenRows = 0;
                        }
                        else if (Grid.FrozenRows > 0 && Grid.FrozenRows > rowCnt)
                        {
                            Grid.FrozenRows = rowCnt;
                        }
                        break;
                    case NotifyCollectionChangedAction.Move:
                    case NotifyCollectionChangedAction.Reset:
                        // Moves and resets make every cached index invalid.
                        DirtyIndex = -1;
                        break;
                }
            }
            else
            { // keep the earliest dirty index
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Replace:
                        DirtyIndex = Math.Min(DirtyIndex, e.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        DirtyIndex = Math.Min(DirtyIndex, e.OldStartingIndex);
                        break;
                }
            }
            base.OnCollectionChanged(e);
        }

        #endregion
    }
}
