namespace C1.Silverlight.Data
{
    /// <summary>
    /// Carries the row, the column and the proposed value for ColumnChanging and ColumnChanged.
    /// </summary>
    internal class DataColumnChangeEventArgs : System.EventArgs
    {
        public DataColumnChangeEventArgs(DataRow row, DataColumn column, object value)
        {
            Row = row;
            Column = column;
            ProposedValue = value;
        }
        #region Public Properties

        /// <summary>
        /// Gets the DataColumn being changed.
        /// </summary>
        public DataColumn Column
        {
            get; private set;
        }
        /// <summary>
        /// Gets or sets the proposed new value for the column.
        /// </summary>
        public object ProposedValue
        {
            get;set;            
        }

        /// <summary>
        /// Gets the DataRow being changed.
        /// </summary>
        public DataRow Row
        {
            get; private set;
        }
        #endregion Public Properties
    }
}
