using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
namespace C1.UWP.Grid
#else
using System.Windows;
namespace C1.WPF.Grid
#endif
{
    public class GridColumnCollection : GridRowColCollection<GridColumn>
    {
        internal GridColumnCollection(FlexGrid grid)
        {
            this.Grid = grid;
        }

        internal FlexGrid Grid
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a <see cref="GridColumn"/> by its name in the collection.
        /// </summary>
        /// <param name="columnName">The key of the column to retrieve.</param>
        /// <returns>The <see cref="GridColumn"/>.</returns>
        public GridColumn this[string columnName]
        {
            get { return base[this.IndexOf(columnName)]; }
        }

        /// <summary>
        /// Ownership is set before the base insert, so handlers of the change notifications already
        /// see the column attached to this collection.
        /// </summary>
        protected override void InsertItem(int index, GridColumn column)
        {
            column.Columns = this;
            base.InsertItem(index, column);
        }

        protected override void SetItem(int index, GridColumn column)
        {
            column.Columns = this;
            base.SetItem(index, column);
        }

        /// <summary>
        /// Matches either the column name or its binding, ignoring case. The first column matching
        /// either one wins, and -1 means there was no match.
        /// </summary>
        public int IndexOf(string colName)
        {
            for (int i = 0; i < Count; i++)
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

        /// <summary>
        /// A negative MinSize means unset, and zero counts as set. When unset, only the grid's own
        /// Columns collection inherits the grid's minimum; any other collection falls back to 0.
        /// </summary>
        internal double ActualMinWidth
        {
            get
            {
                if (MinSize >= 0)
                {
                    return this.MinSize;
                }
                else
                {
                    if (this.Grid != null && this == this.Grid.Columns)
                    {
                        return this.Grid.ActualMinColumnWidth;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the minimum, with positive infinity as the fallback for collections that
        /// are not the grid's Columns.
        /// </summary>
        internal double ActualMaxWidth
        {
            get
            {
                if (MaxSize >= 0)
                {
                    return this.MaxSize;
                }
                else
                {
                    if (this.Grid != null && this == this.Grid.Columns)
                    {
                        return this.Grid.ActualMaxColumnWidth;
                    }
                    else
                    {
                        return double.PositiveInfinity;
                    }
                }
            }
        }
    }
}
