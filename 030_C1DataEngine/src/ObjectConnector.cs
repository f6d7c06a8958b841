using System.Collections.Generic;

namespace C1.DataEngine
{
    /// <summary>
    /// Data Connector for objects collection like Entity SQL and DLINQ.
    /// </summary>
    public class ObjectConnector<T> : Connector
    {
        /// <summary>
        /// One reader is created for the collection and shared by every call, so a second load
        /// continues from where the previous one stopped.
        /// </summary>
        ObjectDataReader<T> reader;

        public ObjectConnector(IEnumerable<T> data)
        {
            reader = new ObjectDataReader<T>(data);
        }

        /// <summary>
        /// Get and convert data to column based table.
        /// </summary>
        /// <param name="count">Read lines count, 0 = all</param>
        public override void GetData(string tableName, long count = 0, NullValue nullValue = null)
        {
            GetTable(tableName, count, nullValue);
        }

        public override long AppendData(string tableName, long count = 0, NullValue nullValue = null)
        {
            // Unlike DbConnector, the reader is not disposed here because it is reused.
            return AppendData(reader, tableName, count, nullValue);
        }

        internal override Table GetTable(string tableName, long count = 0, NullValue nullValue = null)
        {
            return GetTable(reader, tableName, count, nullValue);
        }

        internal override long AppendTable(Table table, long count = 0, NullValue nullValue = null)
        {
            return AppendTable(reader, table, count, nullValue);
        }
    }
}
