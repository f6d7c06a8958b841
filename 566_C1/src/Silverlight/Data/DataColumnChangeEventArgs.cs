/*
 * Carries the row, column and proposed value of one column change; Row and Column are fixed at
 * construction, while ProposedValue can be replaced later.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace C1.Silverlight.Data
{
    internal class DataColumnChangeEventArgs : EventArgs
    {
        public DataColumnChangeEventArgs(DataRow row, DataColumn column, object value)
        {
            Row = row;
            Column = column;
            ProposedValue = value;
        }

        public DataColumn Column
        {
            get;
            private set;
        }

        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public object ProposedValue
        {
            get;
            // The public setter lets any holder of these args swap the proposed value.
            set;
        }

        public DataRow Row
        {
            get;
            private set;
        }
    }
}
