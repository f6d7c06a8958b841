// The column list of the Xamarin.Forms grid: the Android grid's GridColumnCollection (005), whose callers in 201 are the
// same, in this namespace.
using C1.CollectionView;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a collection of the <see cref="GridColumn"/> in the <see cref="FlexGrid"/>.
    /// </summary>
    public class GridColumnCollection : GridRowColCollection<GridColumn>
    {
        /// <summary>
        /// The grid is held weakly so this collection does not keep it alive; Grid returns null
        /// once the grid has been collected.
        /// </summary>
        private WeakReference<FlexGrid> _gridReference;
        internal GridColumnCollection(FlexGrid grid)
        {
            _gridReference = new WeakReference<FlexGrid>(grid);
        }

        internal FlexGrid Grid
        {
            get
            {
                FlexGrid grid = null;
                _gridReference.TryGetTarget(out grid);
                return grid;
            }
        }

        /// <summary>
        /// Gets the <see cref="GridColumn" /> with the specified column name.
        /// </summary>
        public GridColumn this[string columnName]
        {
            // IndexOf gives -1 when nothing matches, and that index is passed on unchanged.
            get => this[IndexOf(columnName)];
        }

        internal override void OnItemLoaded(GridColumn column)
        {
            // The owner is set before the base handler runs, so the column already knows its
            // collection during loading.
            column.Columns = this;
            base.OnItemLoaded(column);
        }

        internal override void OnItemUnloaded(GridColumn column)
        {
            // The owner is cleared only after the base handler, so unloading still sees the
            // collection.
            base.OnItemUnloaded(column);
            column.Columns = null;
        }

        /// <summary>
        /// Returns the index of the column specified by column name.
        /// </summary>
        /// <param name="colName">The name of the <see cref="GridColumn" />or the <see cref="GridColumn.Binding" />property of the column to retrieve.</param>
        /// <returns>The index of the column, or -1 if the column does not exist.</returns>
        public int IndexOf(string colName)
        {
            // The first match wins, and each column's name is checked before its binding. A null
            // name matches a column whose name or binding is null.
            for (int i = 0; i < this.Count; i++)
            {
                if (string.Equals(colName, this[i].ColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
                if (string.Equals(colName, this[i].Binding, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        internal override ICollectionView<GridColumn> CreateInternalList()
        {
            return (new ObservableCollection<GridColumn>()).ToCollectionView();
        }

        internal GridLength ActualDefaultSize
        {
            get
            {
                if (DefaultSize != null)
                {
                    return DefaultSize.GetValueOrDefault();
                }
                else
                {
                    // Only the grid's own Columns collection uses the grid's column width; any
                    // other column collection of the same grid, such as the row header columns,
                    // falls back to the row header column width.
                    if (this.Grid == null || this != this.Grid.Columns)
                    {
                        return this.Grid.ActualDefaultRowHeaderColumnWidth;
                    }
                    else
                    {
                        return this.Grid.ActualDefaultColumnWidth;
                    }
                }
            }
        }

        internal double ActualMinWidth
        {
            get
            {
                // A negative MinSize means unset. For example, -1 yields the grid's minimum width
                // on the main columns and 0 elsewhere.
                if (this.MinSize >= 0)
                {
                    return this.MinSize;
                }
                else
                {
                    if (this.Grid == null || this != this.Grid.Columns)
                    {
                        return 0;
                    }
                    else
                    {
                        return this.Grid.ActualMinColumnWidth;
                    }
                }
            }
        }

        internal double ActualMaxWidth
        {
            get
            {
                // A negative MaxSize means unset.
                if (this.MaxSize >= 0)
                {
                    return this.MaxSize;
                }
                else
                {
                    if (this.Grid == null || this != this.Grid.Columns)
                    {
                        // Collections other than the grid's main columns have no upper width
                        // limit.
                        return double.PositiveInfinity;
                    }
                    else
                    {
                        return this.Grid.ActualMaxColumnWidth;
                    }
                }
            }
        }
    }
}
