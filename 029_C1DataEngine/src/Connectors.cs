/*
 * Adapters that feed rows into the workspace's tables: one runs a database command, the other
 * reads an in-memory sequence of objects. Both hand the reading, creating and appending to static
 * helpers on the base Connector, passing the reader they supply.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;

namespace C1.DataEngine
{
    public class DbConnector : Connector
    {
        public DbConnector(Workspace workspace, DbConnection connection, DbCommand command = null)
        {
            this.workspace = workspace;
            this.connection = connection;
            this.command = command;
            // A command given here is bound to this connection at once; the Command setter does
            // the same on each later assignment, so the value set must not be null.
            if (command != null)
                command.Connection = connection;
        }

        public DbCommand Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
                command.Connection = connection;
            }
        }
        /// <summary>
        /// Loads an in-memory DataTable by wrapping it in its own reader, without needing a
        /// connector instance.
        /// </summary>
        public static void GetData(Workspace workspace, DataTable table, string tableName, long count = 0)
        {
            GetTable(workspace, table.CreateDataReader(), tableName, count);
        }

        public override void GetData(string tableName, long count = 0)
        {
            GetTable(tableName, count);
        }

        public override long AppendData(string tableName, long count = 0)
        {
            // Each call executes the command again and disposes the reader afterwards, so every
            // read or append reruns the query against the connection.
            using (var reader = this.Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return C1.DataEngine.Connector.AppendData(workspace, reader, tableName, count);
            }
        }

        internal override TableImpl GetTable(string tableName, long count = 0)
        {
            using (var reader = this.Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return C1.DataEngine.Connector.GetTable(workspace, reader, tableName, count);
            }
        }

        internal override long AppendTable(TableImpl table, long count = 0)
        {
            using (var reader = this.Command.ExecuteReader(System.Data.CommandBehavior.SequentialAccess))
            {
                return C1.DataEngine.Connector.AppendTable(reader, table, count);
            }
        }
    }

    public class ObjectConnector<T> : Connector
    {
        public ObjectConnector(Workspace workspace, IEnumerable<T> data)
        {
            this.workspace = workspace;
            // One reader is built here and shared by every later call on this connector, unlike
            // DbConnector, which opens a fresh reader per call.
            reader = new ObjectDataReader<T>(data);
        }
        public override long AppendData(string tableName, long count = 0)
        {
            return C1.DataEngine.Connector.AppendData(workspace, reader, tableName, count);
        }

        internal override TableImpl GetTable(string tableName, long count = 0)
        {
            return C1.DataEngine.Connector.GetTable(workspace, reader, tableName, count);
        }

        internal override long AppendTable(TableImpl table, long count = 0)
        {
            return C1.DataEngine.Connector.AppendTable(reader, table, count);
        }
    }

}
