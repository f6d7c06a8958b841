using System.Data.Common;
using System.Data;

namespace C1.DataEngine
{
  /// <summary>
  /// Connector reading data from a <c>System.Data.Common.DbConnection</c>.
  /// </summary>
  public class DbConnector : Connector
  {
    private DbCommand _command;

    /// <summary>
    /// Create a DbConnector.
    /// </summary>
    public DbConnector(Workspace workspace, DbConnection connection, DbCommand command = null)
    {
      this.workspace = workspace;
      this.connection = connection;
      _command = command;
    }

    /// <summary>
    /// <c>System.Data.Common.DbCommand</c> to execute.
    /// </summary>
    /// <returns>The <c>System.Data.Common.DbCommand.Connection</c> 
    /// is set to the connection value if it was not set before.
    /// </returns>
    public DbCommand Command 
    { 
      get
      {
        return _command;
      }
      set
      {
        _command = value; 
        // The connector's connection is attached only when the command has none.
        if(_command.Connection == null)
          _command.Connection = connection;
      }
    }

    /// <summary>
    /// Do a single shot read from <c>System.Data.DataTable</c>.
    /// </summary>
    public static void GetData(Workspace workspace, System.Data.DataTable table, string tableName, long count = 0)
    {
      // The reader is not disposed here.
      GetData(workspace, table.CreateDataReader(), tableName, count);
    }

    /// <summary>
    /// Reads a new table from the connection.
    /// </summary>
    /// <param name="tableName">The name of the table to create.</param>
    public override void GetData(string tableName, long count = 0)
    {
      LoadTable(tableName, count);
    }

    /// <summary>
    /// Appends data to an existing table or creates a new one from the connection.
    /// </summary>
    /// <param name="tableName">The name of the table to create.</param>
    /// <returns>The number of rows appended.</returns>
    /// <remarks>
    /// <para>
    /// The number of columns in the table and in the source should be the same.
    /// If the names also match, it is assumed that the data is already there and only differences are appended existing table.
    /// If column names are different they are appended to the resulting table.
    /// </para>
    /// <para>
    /// Note that if the table contains any columns the new columns have nulls for the existing values like-wise resulting columns will contain
    /// nulls for the new columns.
    /// </para>
    /// </remarks>
    public override long AppendData(string tableName, long count = 0)
    {
      // Sequential access means each row's columns must be read in order, and the reader is
      // disposed once the append returns.
      using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
      {
      return AppendData(workspace, reader, tableName, count);
    }

    }

    /// <summary>
    /// Appends any new columns to an existing table from the connection.
    /// </summary>
    /// <param name="tableName">The name of the table to create.</param>
    /// <returns>The number of rows appended.</returns>
    public override long AddNewColumns(string tableName, long count = 0)
    {
      using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
      {
      return AddNewColumns(workspace, reader, tableName, count);
    }
    }

    internal override TableImpl LoadTable(string tableName, long count = 0)
    {
      using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
      {
      return GetData(workspace, reader, tableName, count);
    }
    }

    internal override long FillTable(TableImpl tableToAppend, long count = 0)
    {
      using (var reader = Command.ExecuteReader(CommandBehavior.SequentialAccess))
      {
      return AppendData(reader, tableToAppend, count);
    }
    }
  }
}
