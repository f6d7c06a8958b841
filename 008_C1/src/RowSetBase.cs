// Written from its caller (DataSetCoordinator): stands in no part.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using C1.C1DataExtender;

/// <summary>
/// Fetches rows of one table by key: reads the schema of the table adapter's select command (a select
/// without a WHERE clause) on a connection, and builds that select restricted to one key a command.
/// </summary>
internal class RowSetBase
{
	private ITableExtender _table;
	private ConnectionContext _connection;
	private SourceTableSchema _schema;

	public void SetSource(ITableExtender table)
	{
		_table = table;
	}

	public void SetSource(ConnectionContext connection)
	{
		_connection = connection;
	}

	public ConnectionContext Connection
	{
		get { return _connection; }
	}

	public SourceTableSchema Schema
	{
		get { return _schema; }
	}

	/// <summary>Opens the connection and reads the schema of the adapter's select command.</summary>
	public void LoadSchema()
	{
		if (_table == null || _connection == null)
			throw new InvalidOperationException();
		_connection.OpenConnection();
		DbDataAdapter adapter = _table.Adapter;
		DbCommand command = CreateSelect(adapter.SelectCommand.CommandText);
		DataTableMapping mapping = adapter.TableMappings.Count > 0 ? adapter.TableMappings[0] : new DataTableMapping(_table.Table.TableName, _table.Table.TableName);
		_schema = new SourceTableSchema(_table.Table, command, mapping);
	}

	/// <summary>
	/// One command a key: the adapter's select with a WHERE clause on the primary key. A key is the value of
	/// a one-column key or the object array of a composite key. The columns of the reader are those of the
	/// adapter's select, mapped to the table by <paramref name="info"/>.
	/// </summary>
	public DbCommand[] BuildKeyCommands(ICollection<object> keys, IList<DataColumn> columns, out DataTableInfo info)
	{
		info = _schema == null ? null : _schema.ColumnMap;
		DataColumn[] primaryKey = _table.Table.PrimaryKey;
		if (keys == null || keys.Count == 0 || primaryKey.Length == 0 || _schema == null)
			return new DbCommand[0];
		string select = _table.Adapter.SelectCommand.CommandText;
		List<DbCommand> commands = new List<DbCommand>(keys.Count);
		foreach (object key in keys)
		{
			object[] values = key as object[];
			if (values == null)
				values = new object[] { key };
			if (values.Length != primaryKey.Length)
				continue;
			DbCommand command = CreateSelect(null);
			StringBuilder where = new StringBuilder();
			for (int i = 0; i < primaryKey.Length; i++)
			{
				ColumnSchemaRow schemaRow = _schema[primaryKey[i]];
				string columnName = schemaRow != null && !StringHelper.IsBlank(schemaRow.BaseColumnName) ? schemaRow.BaseColumnName : primaryKey[i].ColumnName;
				DbParameter parameter = command.CreateParameter();
				parameter.ParameterName = _connection.GetParameterName("p" + i);
				parameter.Value = values[i] ?? DBNull.Value;
				command.Parameters.Add(parameter);
				if (i > 0)
					where.Append(" AND ");
				where.Append(_connection.QuoteIdentifier2(columnName)).Append(" = ").Append(_connection.FormatParameter(parameter.ParameterName));
			}
			command.CommandText = select + " WHERE " + where.ToString();
			commands.Add(command);
		}
		return commands.ToArray();
	}

	private DbCommand CreateSelect(string text)
	{
		DbCommand command = _connection.CreateCommand2();
		if (text != null)
			command.CommandText = text;
		return command;
	}
}
