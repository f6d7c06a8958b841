using System;
using System.Collections.Specialized;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// A collection of <see cref="DataColumn"/> objects.
    /// </summary>
    public class DataColumnList : NamedObjectCollection<DataColumn>
    {
        private DataTable _dataTable;

        internal DataColumnList(DataTable dataTable)
        {
            _dataTable = dataTable;
        }

        /// <summary>
        /// Adds a blank <see cref="DataColumn"/> to a <see cref="DataColumnList" />.
        /// </summary>
        /// <returns>The <see cref="DataColumn"/> object created.</returns>
        public DataColumn Add()
        {
            DataColumn column = new DataColumn();
            // Goes through the collection's add so the change handler binds the column to this
            // table and sets its ordinal.
            this.Add(column);
            return column;
        }

        /// <summary>
        /// Creates and adds a <see cref="DataColumn"/> object to the <see cref="DataColumnList" />.
        /// </summary>
        /// <param name="columnName">The <see cref="DataColumn.ColumnName"/> to give the 
        /// new <see cref="DataColumn"/> object.</param>
        /// <param name="dataType">The <see cref="DataColumn.DataType"/> to give the 
        /// new <see cref="DataColumn"/> object.</param>
        /// <returns>The <see cref="DataColumn"/> object created.</returns>
        public DataColumn Add(string columnName, Type dataType)
        {
            DataColumn column = new DataColumn(columnName, dataType);
            this.Add(column);
            return column;
        }

        /// <summary>
        /// Creates and adds a <see cref="DataColumn"/> object to the <see cref="DataColumnList" />.
        /// </summary>
        /// <param name="columnName">The <see cref="DataColumn.ColumnName"/> to give the 
        /// new <see cref="DataColumn"/> object.</param>
        /// <param name="dataType">The <see cref="DataColumn.DataType"/> to give the 
        /// new <see cref="DataColumn"/> object.</param>
        /// <param name="expression">The value for the <see cref="DataColumn.Expression"/> property.</param>
        /// <returns>The <see cref="DataColumn"/> object created.</returns>
        public DataColumn Add(string columnName, Type dataType, string expression)
        {
            DataColumn column = new DataColumn(columnName, dataType, expression);
            this.Add(column);
            return column;
        }

        /// <summary>
        /// Renumbers every column after any change, because an insert or removal shifts the
        /// positions of all later columns.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the first new item is bound to the table, so each add is expected to
                    // carry one column.
                    DataColumn col = e.NewItems[0] as DataColumn;
                    col.SetTable(_dataTable);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    DataColumn removedCol = e.OldItems[0] as DataColumn;
                    // A removed column is detached and given ordinal -1; the loop below never
                    // reaches it again because it is no longer in the list.
                    removedCol.SetTable(null);
                    removedCol.SetOrdinal(-1);
                    break;
            }

            // Runs for every action, so after removing the column at index 1 of three, the last
            // column moves from ordinal 2 to 1.
            for (int i = 0; i < Count; i++)
            {
                this[i].SetOrdinal(i);
            }
            // Ordinals and table links are already updated when subscribers are notified.
            base.OnCollectionChanged(e);
        }

        public void Clear()
        {
            // The switch above has no case for a reset, so columns must be detached here before
            // the base list empties.
            foreach (DataColumn columnToRemove in this)
            {
                columnToRemove.SetTable(null);
                columnToRemove.SetOrdinal(-1);
            }

            base.Clear();
        }
    }
}
