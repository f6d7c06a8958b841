/*
 * Event data carrying the name of a deleted table, fixed at construction.
 */
using System;

namespace C1.DataEngine
{
    internal class TableDeletedEventArgs : EventArgs
    {
        public string TableName { get; private set; }

        public TableDeletedEventArgs(string tableName)
        {
            this.TableName = tableName;
        }
    }
}
