using System;
using System.Collections.Specialized;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Column collection of one table. It keeps each column's Table and Ordinal in step with
    /// membership.
    /// </summary>
    internal class DataColumnList : NamedObjectCollection<DataColumn>
    {
        #region Fields
        DataTable _dataTable;        
        #endregion

        #region Ctor
        internal DataColumnList(DataTable dataTable)
        {
            _dataTable= dataTable;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Creates a new DataColumn object and adds it to the collection.
        /// </summary>
        /// <returns>The DataColumn object that is added to the collection.</returns>
        public DataColumn Add()
        {
            DataColumn dc = new DataColumn();
            this.Add(dc);
            return dc;
        }
        /// <summary>
        /// Adds the specified DataColumn object to the collection.
        /// </summary>
        /// <param name="columnName">A string that represents the name used to retrieve the DataColumn from the collection.</param>
        /// <param name="dataType">A Type from which to construct the column.</param>
        /// <returns>The DataColumn object that is added to the collection.</returns>
        public DataColumn Add(string columnName, Type dataType)
        {
            DataColumn dc = new DataColumn(columnName, dataType);
            this.Add(dc);
            return dc;
        }

        #endregion

        #region Compare

        /// <summary>
        /// Gets the index of the object with the specified name.
        /// </summary>
        /// <param name="name">The name of the object to retrieve.</param>
        /// <returns>The index of the object with the specified name or -1 if the object was not found.</returns>
        public override int IndexOf(string name)
        {            
            // Names are matched first, ignoring case. Only when no name matches is the escaped
            // name tried, so a real name always wins.
            for (int i = 0; i < Count; i++)
            {
                if (String.Compare(name, this[i].Name, System.StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            }

            for (int i = 0; i < Count; i++)
            {
                if (String.Compare(name, this[i].ColumnEscapedName, System.StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            }
            return -1;
        }        
        #endregion

        #region Protected/Internal Methods
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the first item of the event is handled; each add or remove is expected
                    // to carry a single column.
                    var newItem = e.NewItems[0] as DataColumn;
                    newItem.SetTable(_dataTable);                    
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var oldItem = e.OldItems[0] as DataColumn;
                    oldItem.SetTable(null);                    
                    oldItem.SetOrdinal(-1);                    
                    break;
                default:                    
                    break;
            }

            for (var i = 0; i < Count; i++)
            {
                //Reset all ordinals in case the insertion or delete was in the middle of of the collection.
                this[i].SetOrdinal(i);                
            }

            // Ordinals are fixed before subscribers are notified, so handlers see positions that
            // are already up to date.
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// This hides the base Clear, so the column unlinking runs only when it is called through
        /// this type.
        /// </summary>
        public new void Clear()
        {
            foreach (var col in this)
            {
                col.SetTable(null);
                col.SetOrdinal(-1);
            }
            base.Clear();
        }
        #endregion
    }
}
