/*
 * Feeds the Connector loaders with rows from a database query. Each call runs the current Command
 * with SequentialAccess, hands the reader to the static Connector helpers and disposes it
 * afterward. A Command must therefore be set, in the constructor or through the property, before
 * any load.
 */
using System.Data;
using System.Data.Common;

namespace C1.DataEngine
{
    /// <summary>
    /// Data Connector to sql like database connector.
    /// </summary>
    public class DbConnector : Connector
    {
        protected DbConnection connection;
        DbCommand command;

        /// <summary>
        /// A command passed here is bound to the connection at once.
        /// </summary>
        public DbConnector(DbConnection connection, DbCommand command = null)
        {
            this.connection = connection;
            this.command = command;
            if (command != null)
                command.Connection = connection;
        }

        public DbCommand Command
        {
            get { return command; }
            // Assigning a command also binds it to this connector's connection.
            set
            {
                command = value;
                command.Connection = connection;
            }
        }

        /// <summary>
        /// Get and convert data to column based table.
        /// </summary>
        /// <param name="count">Read lines count, 0 = all</param>
        public static void GetData(DataTable table, string tableName, long count = 0, NullValue nullValue = null)
        {
            GetTable(table.CreateDataReader(), tableName, count, nullValue);
        }

        /// <summary>
        /// Loads into a new table; the Table object itself is not returned.
        /// </summary>
        public override void GetData(string tableName, long count = 0, NullValue nullValue = null)
        {
            GetTable(tableName, count, nullValue);
        }

        public override long AppendData(string tableName, long count = 0, NullValue nullValue = null)
        {
            // SequentialAccess works here because the append loop reads fields in index order,
            // once each per row.
            using (IDataReader reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return AppendData(reader, tableName, count, nullValue);
            }
        }

        internal override Table GetTable(string tableName, long count = 0, NullValue nullValue = null)
        {
            using (IDataReader reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return GetTable(reader, tableName, count, nullValue);
            }
        }

        internal override long AppendTable(Table table, long count = 0, NullValue nullValue = null)
        {
            using (IDataReader reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return AppendTable(reader, table, count, nullValue);
            }
        }
    }
}
