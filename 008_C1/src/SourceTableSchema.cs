/*
 * Reads the result schema of a command and adds the details the rest of the program needs to edit
 * and map the loaded table. The constructor runs one schema-only, key-info read. For SQL Server
 * names with a leading server part, it may then query that database's identity catalog and set
 * IsAutoIncrement and IsReadOnly on the matching schema rows. It parses the command text to find
 * the base table and marks the result as not editable when that name is a view. Afterwards the
 * indexer, the lazy name properties and ColumnMap all read the schema through a view sorted by
 * ColumnName.
 */
using C1.C1DataExtender;
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

internal class SourceTableSchema
{
	/// <summary>
	/// Raw rows from GetSchemaTable, one per result column; schemaView wraps it sorted by
	/// ColumnName so Find can look columns up by name.
	/// </summary>
	private DataTable schemaTable;
	private readonly DataTable table;
	private DataView schemaView;
	private readonly DataTableMapping tableMapping;
	private DataTableInfo columnMap;
	private string baseTableName;
	private string baseSchemaName;
	private string identityColumnName;
	private bool isEditable = true;
	private string tableName = "";

	public SourceTableSchema(DataTable table, DbCommand command, DataTableMapping mapping)
	{
		// The command's connection must already be open because LoadSchema executes it at once; a
		// closed connection is rejected with the same exception as a null argument.
		if (table == null || command == null || command.Connection == null || command.Connection.State != ConnectionState.Open || mapping == null)
			throw new ArgumentNullException();
		this.table = table;
		tableMapping = mapping;
		LoadSchema(command);
	}

	private void LoadSchema(DbCommand command)
	{
		// SchemaOnly returns no data rows, and KeyInfo asks the provider for key and base-table
		// columns in the schema table.
		DbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo);
		DataTable identityTable = null;
		DataColumn autoIncrementColumn = null;
		DataColumn readOnlyColumn = null;
		DataColumn identityNameColumn = null;
		try
		{
			schemaTable = reader.GetSchemaTable();
		}
		finally
		{
			reader.Close();
		}
		autoIncrementColumn = schemaTable.Columns[SchemaTableOptionalColumn.IsAutoIncrement];
		readOnlyColumn = schemaTable.Columns[SchemaTableOptionalColumn.IsReadOnly];
		tableName = "";
		identityColumnName = null;

		// The identity lookup only runs when the schema table has at least one of these columns to
		// receive its result.
		if (autoIncrementColumn != null || readOnlyColumn != null)
		{
			SqlConnection sqlConnection = command.Connection as SqlConnection;
			if (sqlConnection != null)
			{
				string sourceTable = IdentifierHelper.StripListItems(tableMapping.SourceTable, '[', ']', '.', '.');
				string[] parts = IdentifierHelper.SplitQualifiedName(sourceTable);
				// A non-null first name part sets TableName to the wrapped first two parts even
				// when no linked server is found, and only a found linked server leads on to the
				// identity query.
				if (parts[0] != null)
				{
					string serverAndDatabase = parts[0] + "." + parts[1];
					string linkedServer = ConnectionSchemaLoader.GetLinkedServerName(serverAndDatabase, sqlConnection);
					string prefix = IdentifierHelper.WrapListItems(serverAndDatabase, '[', ']', '.', '.');
					tableName = prefix;
					string qualifier = prefix + ".";
					if (linkedServer != null)
					{
						identityColumnName = null;
						identityTable = new DataTable();
						SqlCommand identityCommand = new SqlCommand(
							"SELECT ic.name AS ColumnName FROM " + qualifier +
							"sys.identity_columns ic inner join " + qualifier +
							"sys.tables t on ic.object_id = t.object_id WHERE t.Name = @tableName", sqlConnection);
						// The fourth part of the split name is passed as the table name, so the
						// query runs against the catalog views under the two-part prefix.
						identityCommand.Parameters.AddWithValue("@tableName", (object)parts[3] ?? DBNull.Value);
						SqlDataAdapter adapter = new SqlDataAdapter(identityCommand);
						try
						{
							adapter.Fill(identityTable);
							if (identityTable.Rows.Count == 0)
								identityTable = null;
							else
							{
								identityNameColumn = identityTable.Columns["ColumnName"];
								identityColumnName = identityTable.Rows[0]["ColumnName"] as string;
							}
						}
						catch
						{
							identityTable = null;
						}
					}
				}
			}
		}

		schemaView = new DataView(schemaTable);
		schemaView.Sort = SchemaTableColumn.ColumnName;

		if (identityTable != null && identityNameColumn != null)
		{
			// Schema table columns may be read-only, so the flag is lifted around the edits and
			// then restored to its earlier value.
			bool autoIncrementReadOnly = autoIncrementColumn.ReadOnly;
			autoIncrementColumn.ReadOnly = false;
			bool readOnlyReadOnly = readOnlyColumn.ReadOnly;
			readOnlyColumn.ReadOnly = false;
			foreach (DataRow identityRow in identityTable.Rows)
			{
				// Find works because schemaView is sorted by ColumnName; identity names with no
				// matching result column are skipped.
				int index = schemaView.Find(identityRow[identityNameColumn]);
				if (index >= 0)
				{
					DataRowView rowView = schemaView[index];
					rowView.BeginEdit();
					if (autoIncrementColumn != null)
						rowView[autoIncrementColumn.ColumnName] = true;
					if (readOnlyColumn != null)
						rowView[readOnlyColumn.ColumnName] = true;
					rowView.EndEdit();
				}
			}
			autoIncrementColumn.ReadOnly = autoIncrementReadOnly;
			readOnlyColumn.ReadOnly = readOnlyReadOnly;
		}

		isEditable = false;
		string[] tables;
		// The result is editable only when the FROM clause parses and its last name is not a view.
		// For example, parsed names [dbo, Orders] give restrictions [null, dbo, Orders] for the
		// Views lookup.
		if (SqlTextParser.TryParseFromTables(command.CommandText, out tables))
		{
			isEditable = true;
			string schemaName = null;
			string name = tables[tables.Length - 1];
			string[] restrictions = new string[3];
			restrictions[2] = name;
			if (tables.Length > 1)
			{
				schemaName = tables[tables.Length - 2];
				restrictions[1] = schemaName;
			}
			DataTable views = command.Connection.GetSchema("Views", restrictions);
			if (views != null && views.Rows.Count > 0)
				isEditable = false;
			baseTableName = name;
			// Filling these here stops the lazy getters from later falling back to the schema
			// table's base-name columns.
			baseSchemaName = StringHelper.Normalize(schemaName);
		}
	}

	public ColumnSchemaRow this[DataColumn column]
	{
		get
		{
			// Goes from the DataSet column name through the table mapping to the source column
			// name, and then to that column's schema row; either missing step gives null.
			int index = tableMapping.ColumnMappings.IndexOfDataSetColumn(column.ColumnName);
			if (index >= 0)
			{
				DataColumnMapping mapping = tableMapping.ColumnMappings[index];
				int row = schemaView.Find(mapping.SourceColumn);
				if (row >= 0)
					return new ColumnSchemaRow(schemaView[row].Row);
				return null;
			}
			return null;
		}
	}

	public string BaseTableName
	{
		get
		{
			// The fallback result is cached, including an empty string, so the schema is scanned
			// at most once.
			if (baseTableName == null)
				baseTableName = GetFirstValue(SchemaTableColumn.BaseTableName);
			return baseTableName;
		}
	}

	public string BaseSchemaName
	{
		get
		{
			if (baseSchemaName == null)
				baseSchemaName = GetFirstValue(SchemaTableColumn.BaseSchemaName);
			return baseSchemaName;
		}
	}

	public string TableName
	{
		get { return tableName; }
	}

	public bool IsEditable
	{
		get { return isEditable; }
	}

	/// <summary>
	/// Lazily builds the position map: one slot per schema row, filled by result ordinal, plus one
	/// ordinal per primary key column, with -1 where no column is found.
	/// </summary>
	public DataTableInfo ColumnMap
	{
		get
		{
			if (columnMap == null)
			{
				columnMap = new DataTableInfo();
				columnMap.SetDataTable(table);
				columnMap.SetPosition(0);
				for (int i = 0; i < schemaTable.Rows.Count; i++)
					columnMap.GetColumns().Add(null);
				IList keys = table.PrimaryKey;
				for (int i = 0; i < keys.Count; i++)
					columnMap.GetIndices().Add(-1);
				if (schemaTable != null && tableMapping != null)
				{
					int hiddenCount = 0;
					for (int row = 0; row < schemaTable.Rows.Count; row++)
					{
						ColumnSchemaRow schemaRow = new ColumnSchemaRow(schemaTable.Rows[row]);
						bool? hidden = schemaRow.IsHidden;
						if (hidden.HasValue && schemaRow.IsHidden.Value)
						{
							hiddenCount++;
							continue;
						}
						// Schema rows are matched to the mapping by source column name, and rows
						// without a mapping or a DataTable column are left null.
						int mappingIndex = tableMapping.ColumnMappings.IndexOf(schemaRow.ColumnName);
						if (mappingIndex < 0)
							continue;
						DataColumn column = table.Columns[tableMapping.ColumnMappings[mappingIndex].DataSetColumn];
						if (column == null)
							continue;
						int? ordinal = schemaRow.ColumnOrdinal;
						if (!ordinal.HasValue)
							ordinal = row;
						ordinal = ordinal - hiddenCount;
						columnMap.GetColumns()[ordinal.Value] = column;
						int keyIndex = keys.IndexOf(column);
						// Only the first schema row that maps to a given key column sets its
						// ordinal.
						if (keyIndex < 0 || columnMap.GetIndices()[keyIndex] >= 0)
							continue;
						columnMap.GetIndices()[keyIndex] = ordinal.Value;
					}
				}
			}
			return columnMap;
		}
	}

	public string IdentityColumnName
	{
		get { return identityColumnName; }
	}

	/// <summary>
	/// Walks the rows in ColumnName order and returns the first non-blank, non-DBNull value, or an
	/// empty string when there is none.
	/// </summary>
	private string GetFirstValue(string columnName)
	{
		foreach (DataRowView rowView in schemaView)
		{
			string value = rowView[columnName] as string;
			if (!StringHelper.IsBlank(value) && !StringHelper.IsNullOrDBNull(value))
				return value;
		}
		return "";
	}
}
