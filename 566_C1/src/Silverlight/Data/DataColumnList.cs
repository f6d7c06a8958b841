using System;
using System.Collections.Specialized;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Represents a collection of <see cref="DataColumn"/> objects.
    /// </summary>
    internal class DataColumnList : NamedObjectCollection<DataColumn>
    {
        private DataTable _dataTable;
        
        /// <summary>
        /// Creates a new <see cref="DataColumnList"/>.
        /// </summary>
        /// <param name="dataTable">Table that this DataColumnList is associated with.</param>
        internal DataColumnList(DataTable dataTable)
        {
            _dataTable = dataTable;
        }

        /// <summary>
        ///  Creates and adds a <see cref="DataColumn"/>  object to the collection.
        /// </summary>
        /// <returns></returns>
        public DataColumn Add()
        {
            var column = new DataColumn();
            Add(column);
            return column;
        }

        /// <summary>
        /// Adds a <see cref="DataColumn"/> with the specified name and type to the collection.
        /// </summary>
        /// <param name="columnName">Name.</param>
        /// <param name="dataType">Type.</param>
        /// <returns></returns>
        public DataColumn Add(string columnName, Type dataType)
        {
            var column = new DataColumn(columnName, dataType);
            Add(column);
            return column;
        }

        /// <summary>
        /// Exact names are searched first, so a column whose real name equals another column's
        /// escaped name takes precedence.
        /// </summary>
        public override int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Compare(name, this[i].Name, StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            }

            for (int i = 0; i < Count; i++)
            {
                if (string.Compare(name, this[i].ColumnEscapedName, StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Keeps each column's Table and Ordinal in step with its membership and position in this
        /// list.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    // Only the first new or old item is handled, which matches the single-item
                    // events ObservableCollection raises for Add and Remove.
                    var item = e.NewItems[0] as DataColumn;
                    item.SetTable(_dataTable);
                    break;
                }

                case NotifyCollectionChangedAction.Remove:
                {
                    var item = e.OldItems[0] as DataColumn;
                    item.SetTable(null);
                    item.SetOrdinal(-1);
                    break;
                }
            }
            // Renumbers every column after any change, since an insert or removal shifts the
            // positions of those after it.
            for (int i = 0; i < Count; i++)
            {
                this[i].SetOrdinal(i);
            }
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Hides the base Clear so that columns are detached before the list empties; the base
        /// Reset event carries no old items to detach from.
        /// </summary>
        public new void Clear()
        {
            foreach (var column in this)
            {
                column.SetTable(null);
                column.SetOrdinal(-1);
            }
            base.Clear();
        }
    }
}
