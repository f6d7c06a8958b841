using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using static C1.DataEngine.Metadata;
using System.Runtime.CompilerServices;
using C1.Util;
using System.Collections;
#if !SSE
#endif


namespace C1.DataEngine
{
    /// <summary>
    /// Connector that can import data from any object that can provide IEnumerable or IEnumerable of T.
    /// </summary>
    public partial class ObjectConnector<T> : Connector
    {
        /// <summary>
        /// Initializes ObjectConnector instance and sets specified Workspace to store metadata of the connector.
        /// </summary>
        /// <param name="workspace">A Workspace instance that will keep metadata of the connector.</param>
        /// <param name="data">An IEnumerable or IEnumerable of T object with collection of data objects.</param>
        public ObjectConnector(Workspace workspace, IEnumerable<T> data)
        {
            this.workspace = workspace;
            reader = new ObjectDataReader<T>(data);
        }

        /// <summary>
        /// Read data into existing table.
        /// </summary>
        /// <param name="tableName">Table name to read in.</param>
        /// <param name="count">Number of rows to read, from the beginning of the table.</param>
        /// <returns>Number of rows processed</returns>
        public override long AppendData(string tableName, long count = 0)
        {
            return AppendData(workspace, reader, tableName, count);
        }

        /// <summary>
        /// Stores each row in a new row in existing table
        /// </summary>
        /// <param name="tableName">Table name to read in.</param>
        /// <param name="count">Number of rows to read, from the beginning of the reader.</param>
        /// <returns>Number of rows processed</returns>
        public override long AddNewColumns(string tableName, long count = 0)
        {
            return AddNewColumns(workspace, reader, tableName, count);
        }

        internal override TableImpl GetTable(string tableName, long count = 0)
        {
            return GetTable(workspace, reader, tableName, count);
        }

        internal override long AppendTable(TableImpl table, long count = 0)
        {
            return AppendTable(reader, table, count);
        }
    }

    /// <summary>
    /// Connector that can import data from a database using any database connectivity provider (ODBC, OleDb, etc).
    /// </summary>
    public partial class DbConnector : Connector
    {
        /// <summary>
        /// Initializes DbConnector instance and sets the specified Workspace to store metadata of the connector.
        /// </summary>
        /// <param name="workspace">A Workspace instance that will keep metadata of the connector.</param>
        /// <param name="connection">Database connection object.</param>
        /// <param name="command">Database command that reads data from database.</param>
        public DbConnector(Workspace workspace, DbConnection connection, DbCommand command = null)
        {
            this.workspace = workspace;
            this.connection = connection;
            this.command = command;
            if (command != null && command.Connection == null)
                command.Connection = connection;
        }

        /// <summary>
        /// Gets or sets database SQL command used to read data from database.
        /// </summary>
        /// <example> 
        /// <code lang="csharp">
        ///// <![CDATA[
        /// SQLiteConnection dbConnection = new SQLiteConnection("Data Source=" + "..\\..\\Data.db");
        /// DbConnector dbConnector = new DbConnector(workspace, dbConnection, null);
        /// dbConnector.Command = new SQLiteCommand(
        /// "SELECT Item, SaleDate, SaleAmount FROM Sales WHERE SaleDate <'2010-2-12'", dbConnection);
        /// Table table = dbConnector.GetTable("Sales");
        /// ///]]>
        /// </code>
        /// </example> 
        public DbCommand Command
        {
            get
            {
                return command;

            }
            set
            {
                command = value;
                if (command.Connection == null)
                    command.Connection = connection;
            }
        }

        /// <summary>
        /// Reads data into existing table from DataTable.
        /// </summary>
        /// <param name="workspace">Workspace to which data will read.</param>
        /// <param name="table">Source DataTable.</param>
        /// <param name="tableName">Table name to read in.</param>
        /// <param name="count">Number of rows to read, from the beginning of the table.</param>
        public static void GetData(Workspace workspace, DataTable table, string tableName, long count = 0)
        {
            GetTable(workspace, table.CreateDataReader(), tableName, count);
        }

        /// <summary>
        /// Reads data from database into table. Table will be created if not exists.
        /// </summary>
        /// <param name="tableName">Table name to be read in.</param>
        /// <param name="count">Number of rows to read, from the beginning of the table.</param>
        /// <example> 
        /// <code lang="csharp">
        ///// <![CDATA[
        /// SQLiteConnection dbConnection = new SQLiteConnection("Data Source=" + "..\\..\\Data.db");
        /// DbConnector dbConnector = new DbConnector(workspace, dbConnection, 
        /// new SQLiteCommand("SELECT Item, SaleDate, SaleAmount FROM Sales", dbConnection));
        /// dbConnector.GetData("Sales");
        /// ///]]>
        /// </code>
        /// </example> 
        public override void GetData(string tableName, long count = 0)
        {
            GetTable(tableName, count);
        }


        /// <summary>
        /// Reads data from database into existing table.
        /// </summary>
        /// <param name="tableName">Table name to be read in.</param>
        /// <param name="count">Number of rows to read, from the beginning of the table.</param>
        /// <returns>Number of rows processed</returns>
        /// <example> 
        /// <code lang="csharp">
        ///// <![CDATA[
        /// SQLiteConnection dbConnection = new SQLiteConnection("Data Source=" + "..\\..\\Data.db");
        /// DbConnector dbConnector = new DbConnector(workspace, dbConnection, 
        /// new SQLiteCommand("SELECT Item, SaleDate, SaleAmount FROM Sales", dbConnection));
        /// dbConnector.GetData("Sales");
        /// //...
        /// dbConnector.AppendData("Sales");
        /// ///]]>
        /// </code>
        /// </example> 
        public override long AppendData(string tableName, long count = 0)
        {
            using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return AppendData(workspace, reader, tableName, count);
            }
        }

        /// <summary>
        /// Stores each row in a new row in existing table
        /// </summary>
        /// <param name="tableName">Table name to be read in.</param>
        /// <param name="count">Number of rows to read, from the beginning of the reader.</param>
        /// <returns>Number of rows processed</returns>
        public override long AddNewColumns(string tableName, long count = 0)
        {
            using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return AddNewColumns(workspace, reader, tableName, count);
            }
        }

        internal override TableImpl GetTable(string tableName, long count = 0)
        {
            using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return GetTable(workspace, reader, tableName, count);
            }
        }

        internal override long AppendTable(TableImpl table, long count = 0)
        {
            using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                return AppendTable(reader, table, count);
            }
        }
    }
}
