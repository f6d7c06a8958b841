using System.Collections.Generic;
using System.Data.Common;

namespace C1.DataEngine
{
  /// <summary>
  /// Connector reading data from a collection of objects.
  /// </summary>
  public class ObjectConnector<T> : Connector {
    public ObjectConnector(Workspace workspace, IEnumerable<T> data) {
      this.workspace = workspace;
      // The single reader made here is shared by every call on this connector.
      dataSource = new EnumerableDataReader<T>(data);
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
    public override long AppendData(string tableName, long count = 0) {
      // Every call reads from the same reader, so what a second call sees depends on how far the
      // previous call consumed it.
      return AppendData(workspace, dataSource, tableName, count);
    }

    /// <summary>
    /// Appends any new columns to an existing table from the connection.
    /// </summary>
    /// <param name="tableName">The name of the table to create.</param>
    /// <returns>The number of rows appended.</returns>
    public override long AddNewColumns(string tableName, long count = 0) {
      return AddNewColumns(workspace, dataSource, tableName, count);
    }

    internal override TableImpl LoadTable(string tableName, long count = 0) {
      return GetData(workspace, dataSource, tableName, count);
    }

    internal override long FillTable(TableImpl tableToAppend, long count = 0) {
      return AppendData(dataSource, tableToAppend, count);
    }
  }
}
