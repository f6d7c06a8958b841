using System.Data;
using System.Data.Common;

namespace C1.DataEngine
{
	///<summary>
	///This class provides access to Data through a database connection.
	///</summary>
	public class DbConnector : Connector
	{
		///<summary>
		///Creates a new DbConnector.
		///</summary>
		///<param name="workspace">The workspace where data will be loaded.</param>
		///<param name="connection">Connection to a database.</param>
		///<param name="command">Command used to load data.</param>
		public DbConnector(Workspace workspace, DbConnection connection, DbCommand command = null)
		{
			// The command may be null at construction; AppendData, GetTable and AppendTable all
			// execute Command and fail until a command is assigned.
			this.workspace = workspace;
			this.connection = connection;
			this.command = command;
		}

		///<summary>
		///Gets or sets the command used to connect to the database.
		///</summary>
		/// <remarks>
		/// If Command.Connection does not have a valid connection, then Command.Connection = connection.
		/// </remarks>
		public DbCommand Command
		{
			get
			{
				return command;
			}
			set
			{
				command = value;
				// The connection is filled in only when the command has none, so a command bound
				// to another connection keeps it; a null value throws here.
				if (command.Connection == null)
				{
					command.Connection = connection;
				}
			}
		}

		///<summary>
		///Forward-only access to the rows returned by a database command, using a DataTable to read it.
		///</summary>
		///<param name="workspace">The workspace where data will be loaded.</param>
		///<param name="table">DataTable used to read database rows.</param>
		///<param name="tableName">Name of the table where data will be added, excluding the color code suffix (@color).</param>
		///<param name="count">The number of rows to read. 0 reads all available rows.</param>
		public static void GetData(Workspace workspace, DataTable table, string tableName, long count = 0)
		{
			// The DataTable is read through its own reader, so no connection or command is
			// involved and the table is not changed.
			GetTable(workspace, table.CreateDataReader(), tableName, count);
		}

		///<summary>
		///Forward-only access to the rows returned by a database command.
		///It uses the underlying Command to read database data.
		///</summary>
		///<param name="tableName">Name of the table where the data will be added, excluding the color code suffix (@color).</param>
		///<param name="count">The number of rows to read. 0 reads all available rows.</param>
		public override void GetData(string tableName, long count = 0)
		{
			GetTable(tableName, count);
		}

		///<summary>
		///Appends rows returned by a database command.
		///It uses the underlying Command to read database data.
		///</summary>
		///<param name="tableName">Name of the table where the data will be added, excluding the color code suffix (@color).</param>
		///<param name="count">The number of rows to read. 0 reads all available rows.</param>
		///<returns>The number of rows read.</returns>
		public override long AppendData(string tableName, long count = 0)
		{
			// SequentialAccess makes the reader return columns in order and not buffer whole rows;
			// the using disposes the reader even when loading throws.
			using (DbDataReader rdr = Command.ExecuteReader(CommandBehavior.SequentialAccess))
			{
				return AppendData(workspace, rdr, tableName, count);
			}
		}

		internal override TableImpl GetTable(string tableName, long count = 0)
		{
			// Each call executes the command again, so repeated loads issue repeated queries
			// against the database.
			using (DbDataReader rdr = Command.ExecuteReader(CommandBehavior.SequentialAccess))
			{
				return GetTable(workspace, rdr, tableName, count);
			}

		}

		internal override long AppendTable(TableImpl table, long count = 0)
		{
			using (DbDataReader rdr = Command.ExecuteReader(CommandBehavior.SequentialAccess))
			{
				return AppendTable(rdr, table, count);
			}
		}
	}
}
