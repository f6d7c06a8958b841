/*
 * Reads the table, column, primary key and foreign key structure of a database into an in-memory
 * DataSet, then builds a second DataSet of key-bearing tables with matching data adapters and
 * relations. The loading path depends on the connection's runtime type: SQL Server uses
 * INFORMATION_SCHEMA and sys queries, Oracle uses USER_ dictionary views, OLE DB uses
 * GetOleDbSchemaTable, and custom connections load nothing. Refresh drives the work: it clears the
 * caches, runs InternalInitialize and then FillInformationInTheDataSet. OpenConnection and
 * RestoreConnectionState wrap each step, so a connection that starts closed ends closed.
 * SchemaFilterList decides which table types are kept, and two static helpers turn stored column
 * metadata back into values by key.
 */
using C1.C1DataExtender;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// Each instance is bound to one connection for its whole life. SchemaDataSet and Adapters stay
/// null until the first Refresh, and TableNames and TableItems reflect only the most recent
/// Refresh.
/// </summary>
internal class ConnectionSchemaLoader
{
	/// <summary>
	/// Backing store for TableNames; the getter clears and refills this same instance on every
	/// read.
	/// </summary>
	private StringCollection _tablesToloadName = new StringCollection();
	private StringCollection _tablesReferenceName = new StringCollection();
	/// <summary>
	/// Schema owner name used only by the OLE DB path, and there only when the tables rowset holds
	/// more than one distinct schema name.
	/// </summary>
	private string _ownerFilter;
	/// <summary>
	/// Fixed in the constructor from the connection's runtime type; it selects both the initializer
	/// branch and the default table-type filters.
	/// </summary>
	private C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum _connectionType;
	private string _dataSetName;
	private string _dataSourceName;
	/// <summary>
	/// Holds table and column skeletons with no rows. Refresh clears its tables but keeps the
	/// object, so a reference taken from InternalSchema stays valid across refreshes.
	/// </summary>
	private readonly DataSet _schemaDataSet;
	private readonly DbConnection _dbconnection = null;
	/// <summary>
	/// Replaced by a new DataSet on every Refresh, so a reference read earlier from SchemaDataSet
	/// does not see later loads.
	/// </summary>
	private DataSet _dataSet;
	/// <summary>
	/// Keyed by the DataTable instances inside _dataSet. Only tables that have a primary key and
	/// got an adapter appear here.
	/// </summary>
	private Dictionary<DataTable, DbDataAdapter> _dataAdapters;
	private readonly DbProviderFactory _dbProviderFactory = null;
	/// <summary>
	/// Passed to ConnectionOpener when a connection is opened and cast to IViewSetHost in the SQL
	/// Server path. It must therefore be set before Refresh on a SQL Server connection, because
	/// reading AutoLoadSchema through a null reference throws.
	/// </summary>
	private ViewSetManager _component;
	/// <summary>
	/// Saved by OpenConnection just before it opens a closed connection, and written back by
	/// RestoreConnectionState after that connection is closed again.
	/// </summary>
	private string _originalConnectionString;

	#region AvailableTablesProperty
	/// <summary>
	/// RelationDef entries keyed by relation name. The foreign key steps fill it, and
	/// FillInformationInTheDataSet turns each entry into a DataRelation.
	/// </summary>
	private Hashtable _relations = new Hashtable();
	/// <summary>
	/// Backing store for TableItems; it is rebuilt on every read.
	/// </summary>
	private ArrayList _availableTables = new ArrayList();
	/// <summary>
	/// Table-type filters consulted by MatchTableType. The constructor resets them for the
	/// connection type.
	/// </summary>
	private SchemaFilterList _connectionModel = new SchemaFilterList();
	#endregion

	/// <summary>
	/// Filled only by the SQL Server path. It maps a DataSet table name to a DataTableMapping whose
	/// SourceTable is the bracketed, optionally catalog-prefixed owner.name and whose DataSetTable
	/// is the bare table name.
	/// </summary>
	private readonly Dictionary<string, DataTableMapping> _tableMappings = new Dictionary<string, DataTableMapping>();
	/// <summary>
	/// Catalog prefixes used by the SQL Server path, one load pass each. A single empty string
	/// stands for "no prefix", so the loop still runs once when no list is given.
	/// </summary>
	private readonly List<string> _availableTablesStartName = new List<string>();
	/// <summary>
	/// Identity-column rows from sys.identity_columns, keyed by DataSet table name.
	/// GetNewDataTableAndDataAdapter uses them to force those columns to be auto-increment and
	/// read-only.
	/// </summary>
	private readonly Dictionary<string, DataRow[]> _connectionSharedSchemaTable = new Dictionary<string, DataRow[]>();

	/// <summary>
	/// Entries of tables are cast to string by the foreach, so a non-string entry throws
	/// InvalidCastException. Duplicates are dropped; for example, {"db1","db1","srv.db2"} yields
	/// two prefixes.
	/// </summary>
	public ConnectionSchemaLoader(DbConnection conn, IList tables)
	{
		this._dbconnection = conn;
		this._connectionType = this.GetConnectionTypeEnumFromConnection(conn);

		// If no provider factory is found, GetNewDataTableAndDataAdapter returns at once for every
		// table, so SchemaDataSet ends up with no tables.
		this._dbProviderFactory = DataUtils.GetProviderFactory(this._dbconnection);

		this._tablesToloadName = new StringCollection();
		this._tablesReferenceName = new StringCollection();

		this._schemaDataSet = new DataSet("internalUseOnly");        // not publish for the user.
		// The locale governs how this DataSet compares and sorts strings.
		this._schemaDataSet.Locale = System.Globalization.CultureInfo.CurrentCulture;
		// Custom connections match no branch in ResetDefaults and keep an empty filter list.
		this._connectionModel.ResetDefaults(this._connectionType);
		if (tables == null || tables.Count == 0)
			this._availableTablesStartName.Add("");
		else
		{
			foreach (string s in tables)
			{
				if (!this._availableTablesStartName.Contains(s))
					this._availableTablesStartName.Add(s);
			}
		}
	}
	/// <summary>
	/// Only the System.Data.OracleClient connection maps to an Oracle value here; every other
	/// unrecognised type becomes Custom, for which InternalInitialize loads nothing.
	/// </summary>
	private C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum GetConnectionTypeEnumFromConnection(DbConnection con)
	{
		if (con is System.Data.OleDb.OleDbConnection)
			return C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.OleDb;
		if (con is System.Data.SqlClient.SqlConnection)
			return C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.SqlServer;
		if (con is System.Data.OracleClient.OracleConnection)
			return C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.MSOracle;
		return C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.Custom;
	}

	#region Tables properties
	public string DataSetName
	{
		get { return this._dataSetName; }
		set { this._dataSetName = value; }
	}
	public string OwnerFilter
	{
		get { return this._ownerFilter; }
		set { this._ownerFilter = value; }
	}
	public DataSet InternalSchema
	{
		get { return this._schemaDataSet; }
	}
	public string DataSourceName
	{
		get { return this._dataSourceName; }
		set { this._dataSourceName = value; }
	}
	public ViewSetManager Settings
	{
		get { return this._component; }
		set { this._component = value; }
	}
	public DataSet SchemaDataSet
	{
		get { return this._dataSet; }
	}
	public Dictionary<DataTable, DbDataAdapter> Adapters
	{
		get { return this._dataAdapters; }
	}
	#endregion

	#region EffectiveConnection
	private DbConnection DbConnection
	{
		get { return this._dbconnection; }
	}
	private DbProviderFactory DbProviderFactory
	{
		get { return this._dbProviderFactory; }
	}
	#endregion

	/// <summary>
	/// Opening once around the whole refresh makes the nested OpenConnection calls see an open
	/// connection, so they do not close it after each step. The caches are cleared before loading
	/// because the loaders use Add on the DataSet table collection, the dictionaries and the
	/// Hashtable, and each of these throws on a duplicate name or key.
	/// </summary>
	public void Refresh()
	{
		ConnectionState priorConnectionState = this.OpenConnection();
		try
		{
			this._relations.Clear();
			this._schemaDataSet.Tables.Clear();
			this._tableMappings.Clear();
			this._connectionSharedSchemaTable.Clear();
			// Passing false loads columns and keys, not just names. Passing a null table list
			// applies no name filter, and only that case lets the foreign key steps run.
			this.InternalInitialize(false, null);
			this.FillInformationInTheDataSet();
		}
		finally
		{
			this.RestoreConnectionState(priorConnectionState);
		}
	}

	/// <summary>
	/// With tablesOnly true, the loaders stop after adding table names. A non-null tables list
	/// keeps only names accepted by MatchSearchPattern and skips foreign keys. Every type other
	/// than SqlServer, Oracle, MSOracle and Custom goes to InitializeOleDb, which returns at once
	/// unless the connection really is an OleDbConnection.
	/// </summary>
	private void InternalInitialize(bool tablesOnly, ArrayList tables)
	{
		DbConnection conne = this.DbConnection;
		ConnectionState priorState = this.OpenConnection();
		try
		{
			switch (this._connectionType)
			{
				case C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.SqlServer:
					this.InitializeSqlServer(conne, tablesOnly, tables);
					break;
				case C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.Oracle:
				case C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.MSOracle:
					this.InitializeOracle(conne, tablesOnly, tables);
					break;
				case C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.Custom:
					break;
				default:
					this.InitializeOleDb(conne, tablesOnly, tables);
					break;
			}
		}
		finally
		{
			this.RestoreConnectionState(priorState);
		}
	}

	/// <summary>
	/// Builds fresh output on each call. Each schema table gets a new DataTable plus adapter, and
	/// tables without a primary key are left out.
	/// </summary>
	private void FillInformationInTheDataSet()
	{
		this._dataSet = new DataSet();
		this._dataAdapters = new Dictionary<DataTable, DbDataAdapter>();
		if (this.InternalSchema == null)
			return;
		for (int intCont = 0; intCont < this.InternalSchema.Tables.Count; intCont++)
		{
			DataTable table;
			DbDataAdapter dataAdapter;
			this.GetNewDataTableAndDataAdapter(this.InternalSchema.Tables[intCont].TableName, out table, out dataAdapter);
			if ((table != null) && (dataAdapter != null))
			{
				this._dataSet.Tables.Add(table);
				this._dataAdapters.Add(table, dataAdapter);
			}
		}
		// A relation is added only when both of its tables made it into _dataSet and every named
		// column resolves. Passing true also creates a UniqueConstraint on the parent columns and
		// a ForeignKeyConstraint on the child columns.
		IDictionaryEnumerator relationshipEnumerator = this.Relations.GetEnumerator();
		while (relationshipEnumerator.MoveNext())
		{
			string relationshipName = (string)relationshipEnumerator.Key;
			RelationDef relationshipInfo = (RelationDef)relationshipEnumerator.Value;
			DataTable parent = this._dataSet.Tables[relationshipInfo.ParentTable];
			DataTable child = this._dataSet.Tables[relationshipInfo.ChildTable];
			if ((parent != null) && (child != null))
			{
				DataColumn[] parentColumns = this.GetDataColumns(parent, relationshipInfo.ParentColumns);
				DataColumn[] childColumns = this.GetDataColumns(child, relationshipInfo.ChildColumns);
				if ((parentColumns != null) && (childColumns != null))
				{
					this._dataSet.Relations.Add(relationshipName, parentColumns, childColumns, true);
				}
			}
		}
	}

	/// <summary>
	/// Runs two queries against the source. First, SELECT * with FillSchema reads columns and keys;
	/// then the command text is replaced by an explicit, bracketed column list so the command
	/// builder works from named columns. Both outputs stay null on every early return and are
	/// assigned together only at the end.
	/// </summary>
	private void GetNewDataTableAndDataAdapter(string tableName, out DataTable table, out DbDataAdapter dataAdapter)
	{
		table = null;
		dataAdapter = null;

		DbProviderFactory provider = this.DbProviderFactory;
		if (provider == null)
			return;

		ConnectionState priorState = this.OpenConnection();

		try
		{
			DbDataAdapter localDataAdapter = provider.CreateDataAdapter();
			DbCommandBuilder builder = provider.CreateCommandBuilder();
			if ((localDataAdapter == null) || (builder == null))
				return;

			DataTable newTable = new DataTable(tableName);
			string open = "[";
			string close = "]";
			DbCommand command = provider.CreateCommand();
			command.Connection = this.DbConnection;
			string sourceName;
			DataTableMapping mapping;
			// SQL Server tables use the mapped, owner-qualified source name. Other tables are
			// bracket-quoted with "]" doubled, so a]b becomes [a]]b].
			if (this._tableMappings.TryGetValue(tableName, out mapping))
				sourceName = mapping.SourceTable;
			else
				sourceName = open + tableName.Replace("]", "]]") + close;
			command.CommandText = "SELECT * FROM " + sourceName;
			localDataAdapter.SelectCommand = command;
			localDataAdapter.FillSchema(newTable, SchemaType.Source);
			// go no further if we don't have any keys
			if (newTable.PrimaryKey.Length == 0)
			{
				return;
			}

			DataRow[] sharedTables;
			// Identity columns found through a linked server are forced to AutoIncrement and
			// ReadOnly whatever FillSchema reported for them.
			if (this._connectionSharedSchemaTable.TryGetValue(tableName, out sharedTables))
			{
				foreach (DataRow sharedRow in sharedTables)
				{
					string columnName = sharedRow["ColumnName"] as string;
					if (StringHelper.IsNullOrEmpty(columnName))
						continue;
					DataColumn column = newTable.Columns[columnName];
					if (column != null)
					{
						column.AutoIncrement = true;
						column.ReadOnly = true;
					}
				}
			}

			// Maps the source name to the DataSet table name, so Fill and Update through this
			// adapter target the table named tableName.
			localDataAdapter.TableMappings.Clear();
			localDataAdapter.TableMappings.Add(sourceName, tableName);

			System.Text.StringBuilder sb = new System.Text.StringBuilder("SELECT ");
			int count;
			for (count = 0; count < newTable.Columns.Count; count++)
			{
				DataColumn column = newTable.Columns[count];
				if (column.AutoIncrement)
				{
					column.AutoIncrementSeed = -1;
					column.AutoIncrementStep = -1;		//start at -1 and count downwards keeps the
				}										//in-memory id values independent of the DB

				// Each column is mapped to itself, and the same loop appends its bracketed name to
				// the new SELECT list, giving, for example, SELECT [Id],[Name] FROM [dbo].[T].
				localDataAdapter.TableMappings[0].ColumnMappings.Add(column.ColumnName, column.ColumnName);
				if (count != 0)
					sb.Append(",");
				sb.Append(open);
				sb.Append(column.ColumnName.Replace("]", "]]"));
				sb.Append(close);
			}
			sb.Append(" FROM ");
			sb.Append(sourceName);
			command.CommandText = sb.ToString();

			// With CompareAllSearchableValues, the generated UPDATE and DELETE compare every
			// searchable original value in their WHERE clause. A row changed since it was read
			// then affects zero rows, and Update reports a DBConcurrencyException.
			builder.ConflictOption = ConflictOption.CompareAllSearchableValues;
			builder.DataAdapter = localDataAdapter;

			// The three commands are generated in this order and any throw is swallowed. If
			// generating the update command throws, none are set, and the adapter is returned with
			// only its SelectCommand.
			try
			{
				localDataAdapter.UpdateCommand = builder.GetUpdateCommand();
				localDataAdapter.InsertCommand = builder.GetInsertCommand();
				localDataAdapter.DeleteCommand = builder.GetDeleteCommand();
			}
			catch
			{
			}

			table = newTable;
			dataAdapter = localDataAdapter;
		}
		finally
		{
			this.RestoreConnectionState(priorState);
		}
	}

	/// <summary>
	/// All-or-nothing: if any name is missing from the table the result is null. An empty name
	/// collection gives an empty array rather than null.
	/// </summary>
	private DataColumn[] GetDataColumns(DataTable table, ICollection columns)
	{
		if ((table == null) || (columns == null))
			return null;

		DataColumn[] ret = new DataColumn[columns.Count];

		int index = 0;
		foreach (string s in columns)
		{
			ret[index] = table.Columns[s];
			if (ret[index] == null)
			{
				ret = null;
				break;
			}
			index++;
		}
		return ret;
	}

	/// <summary>
	/// Returns the state before the call, and only a Closed connection is opened. Any other state,
	/// Broken included, is returned unchanged without reopening. A null connection reports Closed,
	/// so the matching restore does nothing.
	/// </summary>
	private ConnectionState OpenConnection()
	{
		if (this.DbConnection == null)
			return ConnectionState.Closed;
		ConnectionState state = this.DbConnection.State;
		if (state == ConnectionState.Closed)
		{
			// Captured before opening so RestoreConnectionState can put back exactly this string
			// after it closes the connection.
			this._originalConnectionString = this.DbConnection.ConnectionString;
			ConnectionOpener.OpenConnection(this.DbConnection, this.Settings);
		}
		return state;
	}

	/// <summary>
	/// Pairs with OpenConnection. Only the call that saw Closed closes the connection, so nested
	/// open/restore pairs leave it open until the outermost pair finishes.
	/// </summary>
	private void RestoreConnectionState(ConnectionState priorState)
	{
		if (this.DbConnection == null)
			return;
		if (priorState == ConnectionState.Closed)
		{
			this.DbConnection.Close();
			this.DbConnection.ConnectionString = this._originalConnectionString;
		}
	}

	/// <summary>
	/// Returns the same StringCollection instance every time, refilled from the current schema
	/// table names.
	/// </summary>
	public StringCollection TableNames
	{
		get
		{
			this._tablesToloadName.Clear();
			for (int i = 0; i < this._schemaDataSet.Tables.Count; i++)
				this._tablesToloadName.Add(this._schemaDataSet.Tables[i].TableName);
			return this._tablesToloadName;
		}
	}

	public StringCollection ExcludedTables
	{
		get { return this._tablesReferenceName; }
	}

	/// <summary>
	/// Each item shows the table's "PublishedName" extended property if one exists, else the table
	/// name, and keeps the table name as SourceName.
	/// </summary>
	public ArrayList TableItems
	{
		get
		{
			this._availableTables.Clear();
			for (int i = 0; i < this._schemaDataSet.Tables.Count; i++)
			{
				DataTable table = this._schemaDataSet.Tables[i];
				string publishedName = table.TableName;
				if (table.ExtendedProperties.Contains("PublishedName"))
					publishedName = (string)table.ExtendedProperties["PublishedName"];
				this._availableTables.Add(new TableItem(publishedName, this._schemaDataSet.Tables[i].TableName));
			}
			return this._availableTables;
		}
	}

	/// <summary>
	/// System tables, system views and access tables are always rejected. A type not in the filter
	/// list passes only if it is "LINK". A listed type passes according to the first filter with
	/// that exact name; with the SQL Server defaults, "TABLE" resolves to the first, selected
	/// entry.
	/// </summary>
	private bool MatchTableType(string tableType)
	{
		if (tableType == "SYSTEM TABLE" || tableType == "SYSTEM VIEW" || tableType == "ACCESS TABLE")
			return false;
		if (this._connectionModel.IndexOfType(tableType) == -1)
			return tableType == "LINK";
		return this._connectionModel.FindFilter(tableType).Selected;
	}

	/// <summary>
	/// Reads metadata that the initializers stored on a schema DataColumn. An unknown key or an
	/// absent extended property gives null. DataSourceReadOnly and AutoIncrement answer true or
	/// null, never false. The casts assume the boxed types the loaders wrote: int for NativeDbType
	/// and MaxLength, byte for Precision and Scale, and bool for Nullable.
	/// </summary>
	public static object GetColumnProperty(DataColumn dataColumn, string key)
	{
		if (key == "DbFieldName")
			return dataColumn.ColumnName;
		if (key == "Type")
			return dataColumn.DataType;
		if (key == "NativeDbType")
		{
			if (dataColumn.ExtendedProperties.ContainsKey("NativeDbType"))
				return (int)dataColumn.ExtendedProperties["NativeDbType"];
		}
		else if (key == "PrimaryKey")
		{
			// Membership is tested by reference against the owning table's PrimaryKey array.
			int index = Array.IndexOf(dataColumn.Table.PrimaryKey, dataColumn);
			return (index > -1);
		}
		else if (key == "DataSourceReadOnly")
		{
			if (dataColumn.ExtendedProperties.ContainsKey("ReadOnly") || dataColumn.ExtendedProperties.ContainsKey("RowIdentity"))
				return true;
		}
		else if (key == "AutoIncrement")
		{
			if (dataColumn.ExtendedProperties.ContainsKey("RowIdentity"))
				return true;
		}
		else if (key == "Precision")
		{
			if (dataColumn.ExtendedProperties.ContainsKey("Precision"))
				return (byte)dataColumn.ExtendedProperties["Precision"];
		}
		else if (key == "Scale")
		{
			if (dataColumn.ExtendedProperties.ContainsKey("Scale"))
				return (byte)dataColumn.ExtendedProperties["Scale"];
		}
		else if (key == "MaxLength")
		{
			if (dataColumn.ExtendedProperties.ContainsKey("MaxLength"))
				return (int)dataColumn.ExtendedProperties["MaxLength"];
		}
		else if (key == "AllowDbNull")
		{
			if (dataColumn.ExtendedProperties.ContainsKey("Nullable"))
				return (bool)dataColumn.ExtendedProperties["Nullable"];
		}
		else if (key == "DefaultValue")
		{
			// Any stored default is returned as its ToString text.
			if (dataColumn.ExtendedProperties.ContainsKey("DefaultValue"))
				return (string)dataColumn.ExtendedProperties["DefaultValue"].ToString();
		}
		else if (key == "Unique")
			return dataColumn.Unique;

		return null;
	}

	/// <summary>
	/// Reads one row of a provider schema table such as the one DbDataReader.GetSchemaTable
	/// returns. Optional keys first check that the column exists and that its value is neither
	/// DBNull nor empty, and fall through to null otherwise. ColumnName and Type are cast directly
	/// and throw if their columns are missing.
	/// </summary>
	internal static object GetSchemaRowProperty(DataRow dataRow, string key)
	{
		if (key == "ColumnName")
			return (string)dataRow["ColumnName"];

		else if (key == "Type")
			return (Type)dataRow["DataType"];

		else if (key == "NativeDbType")
		{
			if (dataRow.Table.Columns.IndexOf("ProviderType") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["ProviderType"]))
				return Convert.ToInt32(dataRow["ProviderType"], System.Globalization.CultureInfo.InvariantCulture);
		}
		else if (key == "PrimaryKey")
		{
			// IsKey is preferred, and IsKeyColumn is consulted only when IsKey is missing or
			// empty.
			if (dataRow.Table.Columns.IndexOf("IsKey") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["IsKey"]))
			{
				return (bool)dataRow["IsKey"];
			}

			if (dataRow.Table.Columns.IndexOf("IsKeyColumn") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["IsKeyColumn"]))
			{
				return (bool)dataRow["IsKeyColumn"];
			}
		}
		else if (key == "AutoIncrement")
		{
			// AutoIncrement is answered only from IsAutoIncrement; it is null when that column is
			// missing or empty.
			if (dataRow.Table.Columns.IndexOf("IsAutoIncrement") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["IsAutoIncrement"]))
			{
				if ((bool)dataRow["IsAutoIncrement"])
					return true;
				return false;
			}
		}
		else if (key == "AutoIncrement" || key == "DataSourceReadOnly")
		{
			bool isAutoIncrement;
			bool isReadOnly = false;

			// For DataSourceReadOnly, a present IsReadOnly value is returned as is. Otherwise a
			// true IsRowVersion gives true, and anything else falls through to null.
			if (dataRow.Table.Columns.IndexOf("IsReadOnly") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["IsReadOnly"]))
			{
				isAutoIncrement = (bool)dataRow["IsReadOnly"];

				if (key == "DataSourceReadOnly")
					return isAutoIncrement;
			}

			if (dataRow.Table.Columns.IndexOf("IsRowVersion") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["IsRowVersion"]))
			{
				if ((bool)dataRow["IsRowVersion"])
					isReadOnly = true;

				if (key == "AutoIncrement")
					return isReadOnly;

				if (isReadOnly)
					return true;
			}
		}
		else if (key == "NumericPrecision")
		{
			// Precision 10 stays 10, 255 becomes 0, and DBNull or empty becomes 0. A missing
			// NumericPrecision column gives null.
			if (dataRow.Table.Columns.IndexOf("NumericPrecision") > -1)
			{
				byte ret = 0;
				object val = dataRow["NumericPrecision"];
				if (!StringHelper.IsDBNullOrEmpty(val))
				{
					ret = Convert.ToByte(val, System.Globalization.CultureInfo.InvariantCulture);
					return (ret == 255) ? (byte)0 : ret;
				}
				else return ret;
			}
		}
		else if (key == "NumericScale")
		{
			// Same mapping as precision: 255 and DBNull both yield 0, and a missing column gives
			// null.
			if (dataRow.Table.Columns.IndexOf("NumericScale") > -1)
			{
				byte ret = 0;
				object val = dataRow["NumericScale"];
				if (!StringHelper.IsDBNullOrEmpty(val))
				{
					ret = Convert.ToByte(val, System.Globalization.CultureInfo.InvariantCulture);
					return (ret == 255) ? (byte)0 : ret;
				}
				else return ret;
			}
		}
		else if (key == "AllowDbNull")
		{
			if (dataRow.Table.Columns.IndexOf("AllowDbNull") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["AllowDbNull"]))
			{
				return (bool)dataRow["AllowDbNull"];
			}
		}
		else if (key == "MaxLength")
		{
			// MaxLength comes from ColumnSize, converted with invariant culture.
			if (dataRow.Table.Columns.IndexOf("ColumnSize") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["ColumnSize"]))
			{
				return Convert.ToInt32(dataRow["ColumnSize"], System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		else if (key == "Unique")
		{
			if (dataRow.Table.Columns.IndexOf("IsUnique") > -1
				&& !StringHelper.IsDBNullOrEmpty(dataRow["IsUnique"]))
			{
				return (bool)dataRow["IsUnique"];
			}
		}

		return null;
	}

	/// <summary>
	/// Trims every trailing NUL character in place: "Orders\0\0" becomes "Orders" and the method
	/// returns true. A string with no trailing NUL, including an empty one, is left unchanged and
	/// the method returns false. A null name throws.
	/// </summary>
	private static bool StripDBNull(ref string name)
	{
		if (name.Length != 0 && name[name.Length - 1] == '\0')
		{
			name = name.TrimEnd('\0');
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Tables are checked in collection order and the first match wins. A non-empty schema first
	/// tries a match on "schema.table". A bare-name match then needs the schemas to agree only when
	/// both the argument and the table's SchemaName property are present. For example,
	/// ("dbo","Orders") skips an Orders table tagged "sales" but accepts one with no SchemaName.
	/// </summary>
	private DataTable GetDataTableFromPublishedName(string schemaName, string tableName)
	{
		for (int i = 0; i < this._schemaDataSet.Tables.Count; i++)
		{
			DataTable table = this._schemaDataSet.Tables[i];
			if (schemaName.Length > 0 && string.Compare(schemaName + "." + tableName, table.TableName, true, CultureInfo.InvariantCulture) == 0)
				return table;
			if (string.Compare(tableName, table.TableName, true, CultureInfo.InvariantCulture) == 0)
			{
				if (table.ExtendedProperties.Contains("SchemaName") && schemaName.Length > 0)
				{
					string tableSchema = (string)table.ExtendedProperties["SchemaName"];
					if (string.Compare(tableSchema, schemaName, true, CultureInfo.InvariantCulture) == 0)
						return table;
				}
				else
					return table;
			}
		}
		return null;
	}

	/// <summary>
	/// Each pattern is compared case-insensitively with the whole name, then with the identifier
	/// read after the first dot, so "dbo.Orders" matches "Orders". An empty list matches nothing.
	/// </summary>
	private static bool MatchSearchPattern(ArrayList tables, string tableName)
	{
		for (int i = 0; i < tables.Count; i++)
		{
			string pattern = tables[i].ToString();
			if (string.Compare(pattern, tableName, true, CultureInfo.InvariantCulture) == 0)
				return true;
			int dotIndex = pattern.IndexOf('.');
			if (dotIndex > -1)
			{
				string namePart = pattern.Substring(dotIndex + 1);
				if (namePart.Length > 0)
				{
					int position = 0;
					namePart = IdentifierHelper.ReadIdentifier(namePart, ref position);
					if (string.Compare(namePart, tableName, true, CultureInfo.InvariantCulture) == 0)
						return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Loads the tables rowset with every restriction null, adds accepted tables with their
	/// columns, then appends primary key columns and gathers foreign keys into _relations. If the
	/// rowset lacks TABLE_NAME or TABLE_TYPE, nothing is loaded.
	/// </summary>
	private void InitializeOleDb(DbConnection conne, bool tablesOnly, ArrayList tables)
	{
		OleDbConnection connestring = conne as OleDbConnection;

		if (connestring == null)
			return;

		DataTable schemaTable = connestring.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
			new object[C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.GetSchemaColumnCount(OleDbSchemaGuid.Tables)]);

		#region Addindicators
		int tableNameIndex = schemaTable.Columns.IndexOf("TABLE_NAME");
		if (tableNameIndex < 0)
			return;

		int typeIndex = schemaTable.Columns.IndexOf("TABLE_TYPE");
		if (typeIndex < 0)
			return;
		bool catalogSupported = true;
		bool schemaSupported = true;
		bool schemaSpecified = false;
		bool catalogSpecified = false;

		int schemaIndex = schemaTable.Columns.IndexOf("TABLE_SCHEMA");
		if (schemaIndex < 0)
			schemaSupported = false;

		int catalogIndex = schemaTable.Columns.IndexOf("TABLE_CATALOG");
		if (catalogIndex < 0)
			catalogSupported = false;

		// Owner filtering turns on only when the non-empty schema values differ and one of them
		// equals _ownerFilter. Rows dbo, dbo never filter. Rows dbo, sales with the filter "sales"
		// drop the dbo rows but keep rows with an empty schema.
		bool allTheFieldsHaveTheSameValueInTheSchamaField = true;
		bool atRelationSchemaName = false;

		string schemaValueChecker = "";

		int count;
		if (schemaSupported)
		{
			for (count = 0; count < schemaTable.Rows.Count; count++)
			{
				object objSchemaValue = schemaTable.Rows[count][schemaIndex];
				if ((objSchemaValue != null) && (!Convert.IsDBNull(objSchemaValue)))
				{
					string objSchemaName = objSchemaValue.ToString();
					if (objSchemaName.Length != 0)
					{
						if (schemaValueChecker.Length == 0)
							schemaValueChecker = objSchemaName;
						else if (objSchemaName != schemaValueChecker)
						{
							allTheFieldsHaveTheSameValueInTheSchamaField = false;
						}
						if (objSchemaName == this._ownerFilter)
							atRelationSchemaName = true;
					}
				}
			}
		}
		if (allTheFieldsHaveTheSameValueInTheSchamaField)
			atRelationSchemaName = false;

		for (int i = 0; i < schemaTable.Rows.Count; i++)
		{
			string tableName = schemaTable.Rows[i][tableNameIndex].ToString();
			StripDBNull(ref tableName);

			string tableTypeName = schemaTable.Rows[i][typeIndex].ToString();

			string tableSchemaname = "";
			if (schemaSupported)
			{
				object objTableSchemaName = schemaTable.Rows[i][schemaIndex];

				schemaSpecified = (!(objTableSchemaName == null) && !Convert.IsDBNull(objTableSchemaName));
				if (schemaSpecified)
					tableSchemaname = objTableSchemaName.ToString();

				if (tableSchemaname.Length == 0)
					schemaSpecified = false;
			}

			string catalogSchemaname = "";
			if (catalogSupported)
			{
				object objCatalogName = schemaTable.Rows[i][catalogIndex];
				catalogSpecified = (!(objCatalogName == null) && !Convert.IsDBNull(objCatalogName));
				if (catalogSpecified)
					catalogSchemaname = objCatalogName.ToString();
				if (catalogSchemaname.Length == 0)
					catalogSpecified = false;
			}

			// Rows skipped here are not loaded at all, columns included.
			if (atRelationSchemaName && this._ownerFilter != null
				&& this._ownerFilter.Length > 0 && tableSchemaname.Length != 0 && tableSchemaname != this._ownerFilter)
				continue;

			if (!this.MatchTableType(tableTypeName))
				continue;

			// tablesOnly bypasses the name filter as well as stopping column loading.
			if (tablesOnly || (tables == null) || MatchSearchPattern(tables, tableName))
			{
				// When two schemas hold the same table name, the first row seen wins and later
				// rows with that name are skipped entirely.
				if (!this._schemaDataSet.Tables.Contains(tableName))
				{
					DataTable newTable = this._schemaDataSet.Tables.Add(tableName);

					if (tableSchemaname.Length > 0)
						newTable.ExtendedProperties.Add("SchemaName", tableSchemaname);

					// get the column info for this table from OLEDB so that we can add it.
					if (!tablesOnly)
					{
						// In the OLE DB COLUMNS rowset the restrictions are ordered catalog,
						// schema, table, and column 3 of each result row is COLUMN_NAME. That is
						// why indexes 0, 1, 2 and 3 are used.
						object[] restrictionValues = new object[C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.GetSchemaColumnCount(OleDbSchemaGuid.Columns)];
						restrictionValues[2] = tableName;
						if (catalogSpecified)
							restrictionValues[0] = catalogSchemaname;
						if (schemaSpecified)
							restrictionValues[1] = tableSchemaname;
						DataTable columnsTable = connestring.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, restrictionValues);

						for (int idx = 0; idx < columnsTable.Rows.Count; idx++)
						{
							string columnName = columnsTable.Rows[idx][3].ToString();
							StripDBNull(ref columnName);
							DataColumn newColumn = newTable.Columns.Add(columnName);
							OleDbType columnType = OleDbType.Empty;

							// (try to) set the type
							int colIndex = columnsTable.Columns.IndexOf("DATA_TYPE");
							if (colIndex > -1)
							{
								columnType = (OleDbType)Convert.ToInt32(columnsTable.Rows[idx][colIndex],
									System.Globalization.CultureInfo.InvariantCulture);
								// A provider type that maps to object is stored as string, so
								// every column gets a concrete type.
								Type t = C1.C1DataExtender.FieldTypes.OleDBTypeToStdType(columnType);
								if (t == typeof(object))
									t = typeof(string);
								newColumn.DataType = t;
								newColumn.ExtendedProperties["NativeDbType"] = (int)columnType;
							}

							// and BaseColumn, ReadOnly, RowIdentity
							colIndex = columnsTable.Columns.IndexOf("COLUMN_FLAGS");
							if (colIndex > -1)
							{
								// When none of the bits in 0xc are set, the column is marked
								// ReadOnly; when bit 0x100 or bit 0x200 is set, it is marked
								// RowIdentity.
								long value = Convert.ToInt32(columnsTable.Rows[idx][colIndex], System.Globalization.CultureInfo.InvariantCulture);
								if ((value & 0xc) == 0) // Column can update
									newColumn.ExtendedProperties["ReadOnly"] = true;
								if (((value & 0x100) != 0) || ((value & 0x200) != 0)) // Is a key or unique
									newColumn.ExtendedProperties["RowIdentity"] = true;
							}

							// try to grab precision & scale
							switch (columnType)
							{
								case OleDbType.Decimal:
								case OleDbType.Numeric:
								case OleDbType.DBTimeStamp:
								case OleDbType.VarNumeric:
									{
										colIndex = columnsTable.Columns.IndexOf("NUMERIC_PRECISION");
										if (colIndex > -1)
										{
											object val = columnsTable.Rows[idx][colIndex];
											if (val != null && !val.Equals(Convert.DBNull))
												newColumn.ExtendedProperties["Precision"] = Convert.ChangeType(val, typeof(byte), System.Globalization.CultureInfo.InvariantCulture);
										}
										colIndex = columnsTable.Columns.IndexOf("NUMERIC_SCALE");
										if (colIndex > -1)
										{
											object val = columnsTable.Rows[idx][colIndex];
											if (val != null && !val.Equals(Convert.DBNull))
												newColumn.ExtendedProperties["Scale"] = Convert.ChangeType(val, typeof(byte), System.Globalization.CultureInfo.InvariantCulture);
										}
										break;
									}
							}

							// try to grab MaxLength
							colIndex = columnsTable.Columns.IndexOf("CHARACTER_MAXIMUM_LENGTH");
							if (colIndex > -1)
							{
								object val = columnsTable.Rows[idx][colIndex];
								if (val != null && !val.Equals(Convert.DBNull))
								{
									try
									{
										// A length that does not fit in an int, such as
										// 4294967295, makes the conversion throw and is stored as
										// int.MaxValue instead.
										newColumn.ExtendedProperties["MaxLength"] = Convert.ChangeType(val, typeof(int), System.Globalization.CultureInfo.InvariantCulture);
									}
									catch
									{
										newColumn.ExtendedProperties["MaxLength"] = int.MaxValue;
									}
								}
							}

							// try to grab AllowDbNull value
							colIndex = columnsTable.Columns.IndexOf("IS_NULLABLE");
							if (colIndex > -1)
							{
								object val = columnsTable.Rows[idx][colIndex];
								if (val != null && !val.Equals(Convert.DBNull))
									newColumn.ExtendedProperties["Nullable"] = Convert.ChangeType(val, typeof(bool), System.Globalization.CultureInfo.InvariantCulture);
							}
						}
					}
				}
			}
		}
		#endregion

		// In names-only mode, primary and foreign keys are skipped too.
		if (tablesOnly)
			return;

		//------------------------------------------------------------------------
		// PRIMARY KEYS
		schemaTable.Clear();
		// The rowset is cleared first, so if this fetch throws, the old table with no rows remains
		// and the key loop does nothing.
		try
		{
			schemaTable = connestring.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys,
				new object[C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.GetSchemaColumnCount(OleDbSchemaGuid.Primary_Keys)]);
		}
		catch { } // data provider might not supply it, ignore it, continue

		tableNameIndex = schemaTable.Columns.IndexOf("TABLE_NAME");
		int columnNameIndex = schemaTable.Columns.IndexOf("COLUMN_NAME");
		int primaryKeySchemaIndex = schemaTable.Columns.IndexOf("TABLE_SCHEMA");
		if (tableNameIndex > -1 && columnNameIndex > -1)
		{
			for (int i = 0; i < schemaTable.Rows.Count; i++)
			{
				string schemaValue = "";
				if (primaryKeySchemaIndex > -1)
				{
					object objSchemaName = schemaTable.Rows[i][primaryKeySchemaIndex];
					schemaSpecified = (!(objSchemaName == null) && !Convert.IsDBNull(objSchemaName));
					if (schemaSpecified)
						schemaValue = objSchemaName.ToString();
				}
				if (atRelationSchemaName && this._ownerFilter != null
					&& this._ownerFilter.Length > 0 && schemaValue.Length != 0 && schemaValue != this._ownerFilter)
					continue;

				string tableName = schemaTable.Rows[i][tableNameIndex].ToString();
				StripDBNull(ref tableName);

				// Lookup uses the row's schema so that a same-named table in another schema is not
				// given these key columns.
				DataTable dataTable = this.GetDataTableFromPublishedName(schemaValue, tableName);

				if (dataTable != null)
				{
					string columnName = schemaTable.Rows[i][columnNameIndex].ToString();
					StripDBNull(ref columnName);
					DataColumn dataColumn = dataTable.Columns[columnName];
					if (dataColumn != null)
					{
						// Each rowset row adds one column to the end of the key, so a composite
						// key is built in rowset order. Reassigning PrimaryKey replaces the
						// table's key constraint each time.
						int lenght = dataTable.PrimaryKey.GetLength(0);
						DataColumn[] columns = new DataColumn[lenght + 1];
						Array.Copy(dataTable.PrimaryKey, 0, columns, 0, lenght);
						columns[lenght] = dataColumn;
						dataTable.PrimaryKey = columns;
					}
				}
			}
		}

		//------------------------------------------------------------------------
		// FOREIGN_KEYS
		if (tables != null)
			return;

		// Clearing ensures that a failed Foreign_Keys fetch leaves an empty table rather than the
		// primary key rows.
		schemaTable.Clear();
		try
		{
			schemaTable = connestring.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys,
				new object[C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.GetSchemaColumnCount(OleDbSchemaGuid.Foreign_Keys)]);
		}
		catch { } // data provider might not supply it, ignore it, continue

		int primaryTableNameIndex = schemaTable.Columns.IndexOf("PK_TABLE_NAME");
		int primaryKeyColumnNameIndex = schemaTable.Columns.IndexOf("PK_COLUMN_NAME");
		int foreignTableNameIndex = schemaTable.Columns.IndexOf("FK_TABLE_NAME");
		int foreignKeyColumnNameIndex = schemaTable.Columns.IndexOf("FK_COLUMN_NAME");
		int foreignKeyNameIndex = schemaTable.Columns.IndexOf("FK_NAME");
		int foreignKeySchemaNameIndex = schemaTable.Columns.IndexOf("FK_TABLE_SCHEMA");
		int primaryKeySchemaNameIndex = schemaTable.Columns.IndexOf("PK_TABLE_SCHEMA");

		// If any of the four name columns is missing, no relations are built.
		if (primaryTableNameIndex < 0 || primaryKeyColumnNameIndex < 0 || foreignTableNameIndex < 0
			|| foreignKeyColumnNameIndex < 0)
			return;

		for (int i = 0; i < schemaTable.Rows.Count; i++)
		{
			string primaryTableName = schemaTable.Rows[i][primaryTableNameIndex].ToString();
			StripDBNull(ref primaryTableName);
			string foreignTableName = schemaTable.Rows[i][foreignTableNameIndex].ToString();
			StripDBNull(ref foreignTableName);
			string primaryKeyName = schemaTable.Rows[i][primaryKeyColumnNameIndex].ToString();
			StripDBNull(ref primaryKeyName);
			string foreignKeyName = schemaTable.Rows[i][foreignKeyColumnNameIndex].ToString();
			StripDBNull(ref foreignKeyName);

			string primarySchemaName = "";
			string foreignSchemaName = "";
			// When owner filtering is on, only keys whose two schemas both equal _ownerFilter are
			// kept. When it is off, both schema names stay empty and tables are resolved by bare
			// name.
			if (primaryKeySchemaNameIndex > -1 && foreignKeySchemaNameIndex > -1
				&& atRelationSchemaName && this._ownerFilter != null && this._ownerFilter.Length != 0)
			{
				object objPrimaryKeySchemaName = schemaTable.Rows[i][primaryKeySchemaNameIndex];
				object objForeignKeySchemaName = schemaTable.Rows[i][foreignKeySchemaNameIndex];

				if ((objPrimaryKeySchemaName != null) && (!Convert.IsDBNull(objPrimaryKeySchemaName)))
				{
					primarySchemaName = objPrimaryKeySchemaName.ToString();
				}
				if ((objForeignKeySchemaName != null) && (!Convert.IsDBNull(objForeignKeySchemaName)))
				{
					foreignSchemaName = objForeignKeySchemaName.ToString();
				}
				if (primarySchemaName != foreignSchemaName || this._ownerFilter != primarySchemaName || this._ownerFilter != foreignSchemaName)
					continue;
			}

			DataTable primaryTable = this.GetDataTableFromPublishedName(primarySchemaName, primaryTableName);
			DataTable foreignTable = this.GetDataTableFromPublishedName(foreignSchemaName, foreignTableName);
			if (primaryTable != null && foreignTable != null)
			{
				DataColumn foreignColumn = foreignTable.Columns[foreignKeyName];
				DataColumn primaryColumn = primaryTable.Columns[primaryKeyName];
				if (foreignColumn != null && primaryColumn != null)
				{
					// Each rowset row is one column pair, and rows sharing a relation name
					// accumulate into one RelationDef. A two-column FK_NAME yields two pairs. Rows
					// without FK_NAME are named "Parent - Child", so such rows between the same
					// two tables share one entry.
					string name = "";
					object objName = null;
					if (foreignKeyNameIndex >= 0)
						objName = schemaTable.Rows[i][foreignKeyNameIndex];
					if (!StringHelper.IsDBNullOrEmpty(objName))
						name = objName.ToString();
					else
						name = primaryTableName + " - " + foreignTableName;

					RelationDef relationshipInformation = this._relations[name] as RelationDef;
					if (relationshipInformation == null)
					{
						relationshipInformation = new RelationDef(name);
						relationshipInformation.ParentTable = primaryTable.TableName;
						relationshipInformation.ChildTable = foreignTable.TableName;
						this._relations.Add(name, relationshipInformation);
					}
					relationshipInformation.ParentColumns.Add(primaryColumn.ColumnName);
					relationshipInformation.ChildColumns.Add(foreignColumn.ColumnName);
				}
			}
		}
	}

	/// <summary>
	/// Runs one full load per catalog prefix; every pass adds to the same schema DataSet and
	/// caches.
	/// </summary>
	private void InitializeSqlServer(DbConnection conne, bool tablesOnly, ArrayList tables)
	{
		foreach (string catalog in this._availableTablesStartName)
			this.InitializeSqlServer(conne, tablesOnly, tables, catalog);
	}

	/// <summary>
	/// An empty catalog gives an empty prefix, so every query runs against the connection's current
	/// database. Otherwise the wrapped prefix qualifies INFORMATION_SCHEMA and sys views, and
	/// tablePrefix, ending in "_", can be put in front of DataSet table names.
	/// </summary>
	private void InitializeSqlServer(DbConnection conne, bool tablesOnly, ArrayList tables, string catalog)
	{
		SqlConnection connection = conne as SqlConnection;
		if (connection == null)
			return;

		string prefix = catalog != null ? catalog.Trim() : "";
		string tablePrefix = prefix != "" ? IdentifierHelper.StripListItems(prefix, '[', ']', '.', '_') + "_" : "";
		if (prefix != string.Empty)
			prefix = IdentifierHelper.WrapListItems(prefix, '[', ']', '.', '.') + ".";

		Dictionary<string, string> tableNames = new Dictionary<string, string>();
		List<DataTable> newTables = new List<DataTable>();
		// When AutoLoadSchema is true, DataSet table names carry tablePrefix, which keeps tables
		// from different catalogs apart.
		bool usePrefix = ((IViewSetHost)this.Settings).AutoLoadSchema;
		// Identity columns are queried only when the catalog names a linked server that
		// GetLinkedServerName accepts.
		string linkedServer = GetLinkedServerName(catalog, connection);

		DataTable identityTable = null;
		if (linkedServer != null)
		{
			identityTable = new DataTable();
			SqlCommand identityCommand = new SqlCommand("SELECT ic.name AS ColumnName, t.name AS TableName, t.type AS TableType FROM "
				+ prefix + "sys.identity_columns ic inner join "
				+ prefix + "sys.tables t on ic.object_id = t.object_id", connection);
			SqlDataAdapter identityAdapter = new SqlDataAdapter(identityCommand);
			try
			{
				identityAdapter.Fill(identityTable);
				// A query that returns no rows or throws leaves identityTable null, so no identity
				// lookups happen later.
				if (identityTable.Rows.Count == 0)
					identityTable = null;
			}
			catch
			{
				identityTable = null;
			}
		}

		SqlCommand tablesCommand = connection.CreateCommand();
		tablesCommand.CommandText = "SELECT TABLE_SCHEMA,TABLE_NAME,TABLE_TYPE FROM " + prefix + "INFORMATION_SCHEMA.TABLES ORDER BY TABLE_TYPE,TABLE_NAME";
		SqlDataReader reader = null;
		try
		{
			reader = tablesCommand.ExecuteReader();
			while (reader.Read())
			{
				string owner = reader.GetString(0);
				string name = reader.GetString(1);
				string tableType = reader.GetString(2);
				// The type "BASE TABLE" is renamed to "TABLE" so it matches the filter names.
				if (tableType == "BASE TABLE")
					tableType = "TABLE";
				if (!this.MatchTableType(tableType))
					continue;
				if (!(tablesOnly || tables == null || MatchSearchPattern(tables, name)))
					continue;
				if (name == "dtproperties" && tableType == "TABLE")
					continue;

				string tableName = (usePrefix ? tablePrefix : "") + name;
				string uniqueName = tableName;
				// Collisions are resolved with a numeric suffix starting at 2: a second Orders
				// becomes Orders2 and a third Orders3.
				int suffix = 2;
				while (this._schemaDataSet.Tables.Contains(uniqueName))
				{
					uniqueName = tableName + suffix.ToString(CultureInfo.InvariantCulture);
					suffix++;
				}
				tableName = uniqueName;
				DataTable newTable = this._schemaDataSet.Tables.Add(tableName);
				newTables.Add(newTable);
				// Owner dbo and name Orders give the SourceTable "[dbo].[Orders]", preceded by any
				// catalog prefix, with "]" doubled inside names. DataSetTable keeps the bare name,
				// which is later bound to @TableName.
				this._tableMappings.Add(tableName, new DataTableMapping(
					prefix + "[" + owner.Replace("]", "]]") + "].[" + name.Replace("]", "]]") + "]", name));
				// tableNames is per catalog; it turns the bare names returned by the foreign key
				// queries back into DataSet table names.
				tableNames.Add(name, tableName);
				if (identityTable != null)
				{
					// Single quotes are doubled so the name is a valid DataTable.Select string
					// literal.
					DataRow[] identityRows = identityTable.Select("TableName='" + name.Replace("'", "''") + "'");
					if (identityRows != null && identityRows.Length > 0)
						this._connectionSharedSchemaTable.Add(tableName, identityRows);
				}
			}
		}
		finally
		{
			if (reader != null)
				reader.Close();
			tablesCommand.Dispose();
		}

		if (tablesOnly)
			return;

		// Get all the column information.
		SqlCommand columnCommand = connection.CreateCommand();
		// The loop runs over a copy because the catch removes failed tables from newTables, and
		// changing a List during its own foreach throws.
		DataTable[] tablesArray = new DataTable[newTables.Count];
		newTables.CopyTo(tablesArray);
		foreach (DataTable dataTable in tablesArray)
		{
			try
			{
				columnCommand.CommandText = "SELECT * FROM " + this._tableMappings[dataTable.TableName].SourceTable;
				// SchemaOnly returns column metadata without reading any rows.
				SqlDataReader columnReader = columnCommand.ExecuteReader(CommandBehavior.SchemaOnly);
				DataTable columnTable = columnReader.GetSchemaTable();
				columnReader.Close();

				foreach (DataRow currentRow in columnTable.Rows)
				{
					DataColumn newColumn = dataTable.Columns.Add((string)currentRow["ColumnName"],
						(Type)currentRow["DataType"]);
					object val = currentRow["ColumnSize"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						try
						{
							newColumn.ExtendedProperties["MaxLength"] = Convert.ChangeType(val, typeof(int), CultureInfo.InvariantCulture);
						}
						catch
						{
							newColumn.ExtendedProperties["MaxLength"] = int.MaxValue;
						}
					}
					// Precision and scale are recorded only for decimal, float and double; 255 is
					// stored as 0.
					if (newColumn.DataType == typeof(decimal) || newColumn.DataType == typeof(float) || newColumn.DataType == typeof(double))
					{
						val = currentRow["NumericPrecision"];
						if (val != null && !val.Equals(Convert.DBNull))
						{
							byte value = (byte)Convert.ChangeType(val, typeof(byte), CultureInfo.InvariantCulture);
							newColumn.ExtendedProperties["Precision"] = (value == 255) ? (byte)0 : value;
						}
						val = currentRow["NumericScale"];
						if (val != null && !val.Equals(Convert.DBNull))
						{
							byte value = (byte)Convert.ChangeType(val, typeof(byte), CultureInfo.InvariantCulture);
							newColumn.ExtendedProperties["Scale"] = (value == 255) ? (byte)0 : value;
						}
					}
					val = currentRow["AllowDBNull"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						newColumn.ExtendedProperties["Nullable"] = Convert.ChangeType(val, typeof(bool), CultureInfo.InvariantCulture);
					}
					val = currentRow["ProviderType"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						newColumn.ExtendedProperties["NativeDbType"] = Convert.ChangeType(val, typeof(int), CultureInfo.InvariantCulture);
					}
					val = currentRow["IsIdentity"];
					if (val != null && !val.Equals(Convert.DBNull)
						&& (bool)Convert.ChangeType(val, typeof(bool), CultureInfo.InvariantCulture))
					{
						newColumn.ExtendedProperties["RowIdentity"] = true;
					}
					val = currentRow["IsReadOnly"];
					if (val != null && !val.Equals(Convert.DBNull)
						&& (bool)Convert.ChangeType(val, typeof(bool), CultureInfo.InvariantCulture))
					{
						newColumn.ExtendedProperties["ReadOnly"] = true;
					}
				}
			}
			catch
			{
				// A table whose columns cannot be read is dropped from both the schema DataSet and
				// newTables, so the key steps never see it. Its entry in _tableMappings remains.
				int index = this._schemaDataSet.Tables.IndexOf(dataTable);
				if (index >= 0)
					this._schemaDataSet.Tables.RemoveAt(index);
				newTables.Remove(dataTable);
			}
		}
		columnCommand.Dispose();

		// Primary Keys
		SqlCommand constraintCommand = connection.CreateCommand();
		constraintCommand.CommandText = "SELECT CONSTRAINT_NAME,CONSTRAINT_TYPE FROM " + prefix + "INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME = @TableName";
		SqlParameter constraintParameter = new SqlParameter("@TableName", SqlDbType.NVarChar, 128);
		constraintCommand.Parameters.Add(constraintParameter);
		SqlCommand keyColumnCommand = connection.CreateCommand();
		keyColumnCommand.CommandText = "SELECT COLUMN_NAME,CONSTRAINT_NAME FROM " + prefix + "INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE TABLE_NAME = @TableName";
		SqlParameter keyColumnParameter = new SqlParameter("@TableName", SqlDbType.NVarChar, 128);
		keyColumnCommand.Parameters.Add(keyColumnParameter);
		bool prepared = false;
		bool prepared2 = false;
		foreach (DataTable dataTable in newTables)
		{
			// Each command is prepared lazily on first use and reused for every table.
			// SqlCommand.Prepare needs an explicit size on variable-length parameters, which is
			// why the sizes are set.
			if (!prepared)
			{
				constraintCommand.Prepare();
				prepared = true;
			}
			string pKeyName = "";
			constraintParameter.Value = this._tableMappings[dataTable.TableName].DataSetTable;
			SqlDataReader reader2 = constraintCommand.ExecuteReader();
			while (reader2.Read())
			{
				string constraintName = reader2.GetString(0);
				string constraintType = reader2.GetString(1);
				// The first PRIMARY KEY constraint is used. If there is none, pKeyName stays empty
				// and no columns are added.
				if (constraintType == "PRIMARY KEY")
				{
					pKeyName = constraintName;
					break;
				}
			}
			reader2.Close();

			if (!prepared2)
			{
				keyColumnCommand.Prepare();
				prepared2 = true;
			}
			keyColumnParameter.Value = this._tableMappings[dataTable.TableName].DataSetTable;
			SqlDataReader reader3 = keyColumnCommand.ExecuteReader();
			while (reader3.Read())
			{
				string colName = reader3.GetString(0);
				string consName = reader3.GetString(1);
				if (consName == pKeyName && dataTable.Columns.Contains(colName))
				{
					DataColumn dc = dataTable.Columns[colName];
					int lenght = dataTable.PrimaryKey.GetLength(0);
					DataColumn[] columns = new DataColumn[lenght + 1];
					Array.Copy(dataTable.PrimaryKey, 0, columns, 0, lenght);
					columns[lenght] = dc;
					dataTable.PrimaryKey = columns;
				}
			}
			reader3.Close();
		}
		keyColumnCommand.Dispose();
		constraintCommand.Dispose();

		// When a name filter is active, foreign keys are skipped, as in the other loaders.
		if (tables != null)
			return;

		ArrayList foreignKeyConstraints = new ArrayList();
		ArrayList primaryKeyConstraints = new ArrayList();

		SqlCommand foreignKeyCommand = connection.CreateCommand();
		// Each result pairs a foreign key constraint with the unique constraint it references. The
		// two lists share indexes.
		foreignKeyCommand.CommandText = "SELECT T.CONSTRAINT_NAME,R.UNIQUE_CONSTRAINT_NAME FROM "
			+ prefix + "INFORMATION_SCHEMA.TABLE_CONSTRAINTS T JOIN "
			+ prefix + "INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS R ON (T.CONSTRAINT_NAME = R.CONSTRAINT_NAME) WHERE T.CONSTRAINT_TYPE = 'FOREIGN KEY'";
		SqlDataReader foreignKeyReader = foreignKeyCommand.ExecuteReader();
		while (foreignKeyReader.Read())
		{
			foreignKeyConstraints.Add(foreignKeyReader.GetString(0));	// the constraint name
			primaryKeyConstraints.Add(foreignKeyReader.GetString(1));	// the referenced constraint name
		}
		foreignKeyReader.Close();
		foreignKeyCommand.Dispose();

		SqlCommand usageCommand = connection.CreateCommand();
		// Usage rows for all foreign keys are flattened into four parallel lists, one entry per
		// key column.
		usageCommand.CommandText = "SELECT CONSTRAINT_NAME,TABLE_NAME,COLUMN_NAME,ORDINAL_POSITION FROM " + prefix
			+ "INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE CONSTRAINT_NAME = @ForeignKey OR CONSTRAINT_NAME = @PrimaryKey";
		SqlParameter foreignKeyParam = new SqlParameter("@ForeignKey", SqlDbType.VarChar, 256);
		SqlParameter primaryKeyParam = new SqlParameter("@PrimaryKey", SqlDbType.VarChar, 256);
		usageCommand.Parameters.Add(foreignKeyParam);
		usageCommand.Parameters.Add(primaryKeyParam);
		prepared = false;
		ArrayList constraintNames = new ArrayList();
		ArrayList tablesNames = new ArrayList();
		ArrayList columnNames = new ArrayList();
		ArrayList colPositions = new ArrayList();
		for (int i = 0; i < foreignKeyConstraints.Count; i++)
		{
			if (!prepared)
			{
				usageCommand.Prepare();
				prepared = true;
			}
			foreignKeyParam.Value = foreignKeyConstraints[i];
			primaryKeyParam.Value = primaryKeyConstraints[i];

			SqlDataReader reader1 = usageCommand.ExecuteReader();
			while (reader1.Read())
			{
				try
				{
					// The position is added first. A null or unconvertible position then skips the
					// whole row before any other list grows, which keeps the four lists aligned.
					object position = reader1.GetValue(3);
					if (position == null || Convert.IsDBNull(position))
						continue;
					colPositions.Add(Convert.ToInt32(position, CultureInfo.InvariantCulture));
				}
				catch
				{
					continue;
				}
				constraintNames.Add(reader1.GetString(0));
				tablesNames.Add(reader1.GetString(1));
				columnNames.Add(reader1.GetString(2));
			}
			reader1.Close();
		}
		usageCommand.Dispose();

		// For positions 1, 2, 3 and so on, the first foreign key row and the first referenced-key
		// row with that position form one column pair. The loop stops when either row is missing,
		// so a two-column key stops at position 3. Any failed lookup also ends the loop, and the
		// pairs gathered before it are kept.
		for (int i = 0; i < foreignKeyConstraints.Count; i++)
		{
			// Relation names are tablePrefix plus the constraint's index, for example "0" or
			// "Sales_0".
			RelationDef relationshipInformation = new RelationDef(tablePrefix + i.ToString(CultureInfo.InvariantCulture));
			string foreignKeyName = foreignKeyConstraints[i].ToString();
			string primaryKeyName = primaryKeyConstraints[i].ToString();
			int position = 1;
			while (true)
			{
				int foreignFoundIndex = -1;
				int primaryFoundIndex = -1;

				for (int j = 0; foreignFoundIndex == -1 && j < constraintNames.Count; j++)
				{
					if (constraintNames[j].Equals(foreignKeyName) && colPositions[j].Equals(position))
						foreignFoundIndex = j;
				}
				if (foreignFoundIndex != -1)
				{
					for (int j = 0; primaryFoundIndex == -1 && j < constraintNames.Count; j++)
					{
						if (constraintNames[j].Equals(primaryKeyName) && colPositions[j].Equals(position))
							primaryFoundIndex = j;
					}
				}

				if (foreignFoundIndex == -1 || primaryFoundIndex == -1)
					break;

				string foreignTableName = tablesNames[foreignFoundIndex].ToString();
				string childTableName;
				if (!tableNames.TryGetValue(foreignTableName, out childTableName))
					break;
				relationshipInformation.ChildTable = childTableName;
				if (!this._schemaDataSet.Tables.Contains(childTableName))
					break;
				DataTable childTable = this._schemaDataSet.Tables[childTableName];
				string childColumn = columnNames[foreignFoundIndex].ToString();
				if (!childTable.Columns.Contains(childColumn))
					break;

				string primaryTableName = tablesNames[primaryFoundIndex].ToString();
				string parentTableName;
				if (!tableNames.TryGetValue(primaryTableName, out parentTableName))
					break;
				relationshipInformation.ParentTable = parentTableName;
				if (!this._schemaDataSet.Tables.Contains(parentTableName))
					break;
				DataTable parentTable = this._schemaDataSet.Tables[parentTableName];
				string parentColumn = columnNames[primaryFoundIndex].ToString();
				if (!parentTable.Columns.Contains(parentColumn))
					break;

				relationshipInformation.ParentColumns.Add(parentColumn);
				relationshipInformation.ChildColumns.Add(childColumn);
				position++;
			}
			// Only relations with at least one column pair are recorded.
			if (relationshipInformation.ParentColumns.Count != 0)
				this._relations.Add(relationshipInformation.Name, relationshipInformation);
		}
	}

	/// <summary>
	/// Takes the second-to-last dot-separated part of the catalog as a server name: "Srv1.Sales"
	/// gives "Srv1", and "Sales" gives null. The name is returned only if sp_linkedservers lists
	/// it, compared case-insensitively, with a provider name containing "SQLNCLI" in any case. Any
	/// exception, including GetOrdinal throwing on a missing column, yields null.
	/// </summary>
	internal static string GetLinkedServerName(string name, SqlConnection connection)
	{
		string result = null;
		if (StringHelper.IsNullOrEmpty(name))
			return result;

		string[] parts = name.Split('.');
		if (parts.Length < 2)
			return result;
		string serverName = parts[parts.Length - 2].Trim();
		if (serverName == string.Empty)
			return result;

		SqlCommand command = new SqlCommand("sp_linkedservers", connection);
		command.CommandType = CommandType.StoredProcedure;
		try
		{
			try
			{
				SqlDataReader reader = command.ExecuteReader();
				try
				{
					int nameOrdinal = reader.GetOrdinal("SRV_NAME");
					if (nameOrdinal < 0)
						return result;
					int providerOrdinal = reader.GetOrdinal("SRV_PROVIDERNAME");
					if (providerOrdinal < 0)
						return result;
					while (reader.Read())
					{
						string linkedName = reader.GetString(nameOrdinal);
						if (linkedName != null && string.Compare(linkedName, serverName, true) == 0)
						{
							string providerName = reader.GetString(providerOrdinal);
							if (providerName != null && providerName.ToUpper(CultureInfo.InvariantCulture).Contains("SQLNCLI"))
								result = serverName;
							break;
						}
					}
				}
				finally
				{
					reader.Close();
				}
			}
			catch
			{
				result = null;
			}
		}
		finally
		{
			command.Dispose();
		}
		return result;
	}

	/// <summary>
	/// Lists the current user's tables from USER_TABLES, whatever the TABLE filter says, then lists
	/// views only if the VIEW filter passes. Columns, primary keys and, with no name filter,
	/// foreign keys follow. At the end the connection is closed whatever its earlier state; later
	/// OpenConnection calls in the same Refresh see Closed and open it again.
	/// </summary>
	private void InitializeOracle(DbConnection conne, bool tablesOnly, ArrayList contenidos)
	{
		IDbConnection conn = conne;
		if (conn == null)
			return;

		IDbCommand cmd = conn.CreateCommand();
		cmd.CommandText = "SELECT TABLE_NAME FROM USER_TABLES ORDER BY TABLE_NAME";
		IDataReader reader = cmd.ExecuteReader();

		while (reader.Read())
		{
			string name = reader.GetString(0);
			if (tablesOnly || (contenidos == null) || MatchSearchPattern(contenidos, name))
			{
				if (!this._schemaDataSet.Tables.Contains(name))
					this._schemaDataSet.Tables.Add(name);
			}
		}
		reader.Close();

		if (this.MatchTableType("VIEW"))
		{
			cmd.CommandText = "SELECT VIEW_NAME FROM USER_VIEWS ORDER BY VIEW_NAME";
			reader = cmd.ExecuteReader();

			while (reader.Read())
			{
				string name = reader.GetString(0);
				if (tablesOnly || (contenidos == null) || MatchSearchPattern(contenidos, name))
				{
					if (!this._schemaDataSet.Tables.Contains(name))
						this._schemaDataSet.Tables.Add(name);
				}
			}
			reader.Close();
		}

		cmd.Dispose();

		// Get all the column information.
		if (!tablesOnly)
		{
			IDbCommand columnCommand = conn.CreateCommand();
			foreach (DataTable dataTable in this._schemaDataSet.Tables)
			{
				// The name is double-quoted with inner quotes doubled, so it is matched exactly as
				// stored in the dictionary.
				columnCommand.CommandText = "SELECT * FROM \"" + dataTable.TableName.Replace("\"", "\"\"") + "\"";
				IDataReader columnReader = columnCommand.ExecuteReader(CommandBehavior.SchemaOnly);
				DataTable columnTable = columnReader.GetSchemaTable();
				columnReader.Close();

				foreach (DataRow currentRow in columnTable.Rows)
				{
					DataColumn newColumn = dataTable.Columns.Add((string)currentRow["ColumnName"],
						(Type)currentRow["DataType"]);
					object val = currentRow["ColumnSize"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						try
						{
							newColumn.ExtendedProperties["MaxLength"] = Convert.ChangeType(val, typeof(int), System.Globalization.CultureInfo.InvariantCulture);
						}
						catch
						{
							newColumn.ExtendedProperties["MaxLength"] = int.MaxValue;
						}
					}
					val = currentRow["NumericPrecision"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						byte value = (byte)Convert.ChangeType(val, typeof(byte), System.Globalization.CultureInfo.InvariantCulture);
						newColumn.ExtendedProperties["Precision"] = (value == 255) ? (byte)0 : value;
					}
					val = currentRow["NumericScale"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						byte value = (byte)Convert.ChangeType(val, typeof(byte), System.Globalization.CultureInfo.InvariantCulture);
						newColumn.ExtendedProperties["Scale"] = (value == 255) ? (byte)0 : value;
					}
					val = currentRow["AllowDBNull"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						newColumn.ExtendedProperties["Nullable"] = Convert.ChangeType(val, typeof(bool), System.Globalization.CultureInfo.InvariantCulture);
					}
					val = currentRow["ProviderType"];
					if (val != null && !val.Equals(Convert.DBNull))
					{
						newColumn.ExtendedProperties["NativeDbType"] = Convert.ChangeType(val, typeof(int), System.Globalization.CultureInfo.InvariantCulture);
					}

					if (columnTable.Columns.Contains("IsReadOnly"))
					{
						val = currentRow["IsReadOnly"];
						if (val != null && !val.Equals(Convert.DBNull)
							&& (bool)Convert.ChangeType(val, typeof(bool), System.Globalization.CultureInfo.InvariantCulture) == true)
						{
							newColumn.ExtendedProperties["ReadOnly"] = true;
						}
					}
				}
			}
			columnCommand.Dispose();

			//Primary Keys
			IDbCommand pkCmd = conn.CreateCommand();
			pkCmd.CommandText = "SELECT CONSTRAINT_NAME FROM USER_CONSTRAINTS WHERE TABLE_NAME = :p1 AND CONSTRAINT_TYPE = 'P'";
			// Both parameters are created from a separate command and bound by the name p1 to the
			// :p1 markers.
			DbCommand consCommand = conne.CreateCommand();
			IDataParameter parameter = consCommand.CreateParameter();
			parameter.ParameterName = "p1";
			pkCmd.Parameters.Add(parameter);
			IDbCommand colCommand = conn.CreateCommand();
			colCommand.CommandText = "SELECT COLUMN_NAME,CONSTRAINT_NAME FROM USER_CONS_COLUMNS WHERE TABLE_NAME = :p1";
			IDataParameter parameter2 = consCommand.CreateParameter();
			parameter2.ParameterName = "p1";
			colCommand.Parameters.Add(parameter2);
			bool prepared = false;

			bool prepared2 = false;
			foreach (DataTable dataTable in this._schemaDataSet.Tables)
			{
				if (!prepared)
				{
					pkCmd.Prepare();
					prepared = true;
				}
				string pKeyName = "";
				parameter.Value = dataTable.TableName;
				IDataReader reader2 = pkCmd.ExecuteReader();
				while (reader2.Read())
				{
					// Only the first primary key constraint row is used.
					pKeyName = reader2.GetString(0);	// the constraint name
					break;
				}
				reader2.Close();

				if (!prepared2)
				{
					colCommand.Prepare();
					prepared2 = true;
				}
				parameter2.Value = dataTable.TableName;
				IDataReader reader3 = colCommand.ExecuteReader();
				while (reader3.Read())
				{
					string colName = reader3.GetString(0);
					string consName = reader3.GetString(1);
					if (consName == pKeyName)
					{
						if (dataTable.Columns.Contains(colName))
						{
							DataColumn dc = dataTable.Columns[colName];
							int lenght = dataTable.PrimaryKey.GetLength(0);
							DataColumn[] columns = new DataColumn[lenght + 1];
							Array.Copy(dataTable.PrimaryKey, 0, columns, 0, lenght);
							columns[lenght] = dc;
							dataTable.PrimaryKey = columns;
						}
					}
				}
				reader3.Close();
			}
			colCommand.Dispose();
			pkCmd.Dispose();

			if (contenidos == null)
			{
				ArrayList foreignKeyConstraints = new ArrayList();
				ArrayList primaryKeyConstraints = new ArrayList();

				IDbCommand fkCommand = conn.CreateCommand();
				// OWNER = R_OWNER keeps only foreign keys whose referenced constraint belongs to
				// the same owner.
				fkCommand.CommandText = "SELECT CONSTRAINT_NAME,R_CONSTRAINT_NAME"
					+ " FROM USER_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'R' AND OWNER = R_OWNER";
				reader = fkCommand.ExecuteReader();
				while (reader.Read())
				{
					foreignKeyConstraints.Add(reader.GetString(0));	// the constraint name
					primaryKeyConstraints.Add(reader.GetString(1));	// the constraint name
				}
				reader.Close();
				fkCommand.Dispose();

				IDbCommand consCommand2 = conn.CreateCommand();
				consCommand2.CommandText = "SELECT CONSTRAINT_NAME,TABLE_NAME,COLUMN_NAME,POSITION"
					+ " FROM USER_CONS_COLUMNS WHERE CONSTRAINT_NAME = :p1 OR CONSTRAINT_NAME = :p2";
				IDataParameter foreignKeyParam = consCommand.CreateParameter();
				IDataParameter primaryKeyParam = consCommand.CreateParameter();
				foreignKeyParam.ParameterName = "p1";
				primaryKeyParam.ParameterName = "p2";
				consCommand2.Parameters.Add(foreignKeyParam);
				consCommand2.Parameters.Add(primaryKeyParam);
				prepared = false;
				ArrayList constraintNames = new ArrayList();
				ArrayList tablesNames = new ArrayList();
				ArrayList columnNames = new ArrayList();
				ArrayList colPositions = new ArrayList();
				for (int i = 0; i < foreignKeyConstraints.Count; i++)
				{
					if (!prepared)
					{
						consCommand2.Prepare();
						prepared = true;
					}
					foreignKeyParam.Value = foreignKeyConstraints[i];
					primaryKeyParam.Value = primaryKeyConstraints[i];

					IDataReader reader1 = consCommand2.ExecuteReader();
					while (reader1.Read())
					{
						constraintNames.Add(reader1.GetString(0));
						tablesNames.Add(reader1.GetString(1));
						columnNames.Add(reader1.GetString(2));
						// POSITION comes back as a decimal and is stored as a boxed int. A boxed
						// decimal would never compare Equal to the int counter used in the
						// matching loop below.
						colPositions.Add(Convert.ChangeType(reader1.GetDecimal(3),
							typeof(int), System.Globalization.CultureInfo.InvariantCulture));
					}

					reader1.Close();
				}

				consCommand2.Dispose();

				for (int i = 0; i < foreignKeyConstraints.Count; i++)
				{
					// Oracle relation names are plain indexes such as "0" and "1", with no prefix.
					RelationDef relationshipInformation = new RelationDef(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
					string foreignKeyName = foreignKeyConstraints[i].ToString();
					string primaryKeyName = primaryKeyConstraints[i].ToString();
					int primaryKeyColExperted = 1;
					while (true)
					{
						int foreignFoundIndex = -1;
						int primaryFoundIndex = -1;

						for (int j = 0; foreignFoundIndex == -1 && j < constraintNames.Count; j++)
						{
							if (constraintNames[j].Equals(foreignKeyName) && colPositions[j].Equals(primaryKeyColExperted))
							{
								foreignFoundIndex = j;
							}
						}
						if (foreignFoundIndex != -1)
						{
							for (int j = 0; primaryFoundIndex == -1 && j < constraintNames.Count; j++)
							{
								if (constraintNames[j].Equals(primaryKeyName) && colPositions[j].Equals(primaryKeyColExperted))
								{
									primaryFoundIndex = j;
								}
							}
						}

						if (foreignFoundIndex == -1 || primaryFoundIndex == -1)
							break;

						string childTableName = tablesNames[foreignFoundIndex].ToString();
						relationshipInformation.ChildTable = childTableName;
						if (!this._schemaDataSet.Tables.Contains(childTableName))
							break;

						DataTable childTable = this._schemaDataSet.Tables[childTableName];
						string childColumn = columnNames[foreignFoundIndex].ToString();
						if (!childTable.Columns.Contains(childColumn))
							break;
						string parentTableName = tablesNames[primaryFoundIndex].ToString();
						relationshipInformation.ParentTable = parentTableName;
						if (!this._schemaDataSet.Tables.Contains(parentTableName))
							break;

						DataTable parentTable = this._schemaDataSet.Tables[parentTableName];
						string parentColumn = columnNames[primaryFoundIndex].ToString();
						if (!parentTable.Columns.Contains(parentColumn))
							break;

						relationshipInformation.ParentColumns.Add(parentColumn);
						relationshipInformation.ChildColumns.Add(childColumn);
						primaryKeyColExperted++;
					}
					if (relationshipInformation.ParentColumns.Count != 0)
						this._relations.Add(relationshipInformation.Name, relationshipInformation);
				}
			}
		}
		conn.Close();
	}

	internal Hashtable Relations
	{
		get { return this._relations; }
	}

	internal SchemaFilterList Filters
	{
		get { return this._connectionModel; }
	}

	#region Nesteds
	/// <summary>
	/// ParentColumns and ChildColumns are parallel: entry i of each forms one column pair of the
	/// relation.
	/// </summary>
	internal class RelationDef
	{
		internal object Key;
		internal string Name = "";
		internal string ParentTable = "";
		internal string ChildTable = "";
		internal StringCollection ParentColumns = new StringCollection();
		internal StringCollection ChildColumns = new StringCollection();

		internal RelationDef(string name)
		{
			this.Name = name;
		}
	}

	/// <summary>
	/// ToString returns the published name, so list controls display that name while SourceName
	/// keeps the schema table name.
	/// </summary>
	internal class TableItem
	{
		internal string SourceName = "";
		internal string PublishedName = "";

		internal TableItem(string publishedName, string sourceName)
		{
			this.SourceName = sourceName;
			this.PublishedName = publishedName;
		}

		public override string ToString()
		{
			return this.PublishedName;
		}
	}

	/// <summary>
	/// TableType is compared with == by IndexOfType, so matching is exact and case-sensitive.
	/// </summary>
	internal class SchemaFilter
	{
		private bool _isChecked;
		private string _staticName = "";
		private string _name = "";
		internal SchemaFilter(string name, string staticName, bool isChecked)
		{
			this._isChecked = isChecked;
			this._staticName = staticName;
			this._name = name;
		}
		internal bool Selected
		{
			get { return this._isChecked; }
			set { this._isChecked = value; }
		}
		internal string Owner
		{
			get { return this._staticName; }
			set { this._staticName = value; }
		}
		internal string TableType
		{
			get { return this._name; }
			set { this._name = value; }
		}
	}

	internal class SchemaFilterList : CollectionBase
	{
		internal void AddFilter(SchemaFilter filter)
		{
			this.List.Add(filter);
		}

		/// <summary>
		/// Returns the index of the first filter whose type matches exactly, or -1.
		/// </summary>
		internal int IndexOfType(string tableType)
		{
			for (int cnt = 0; cnt < this.Count; cnt++)
			{
				SchemaFilter current = (SchemaFilter)this.List[cnt];
				if (current.TableType == tableType)
					return cnt;
			}
			return -1;
		}

		/// <summary>
		/// The order of filters matters, because ApplyCheckedItems and SetCheckedIndices address
		/// them by position. Connection types with no branch here, such as Custom, are left with an
		/// empty list.
		/// </summary>
		internal void ResetDefaults(C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum cnType)
		{
			this.Clear();
			if (cnType == C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.SqlServer)
			{
				this.AddFilter(new SchemaFilter("TABLE", "", true));
				this.AddFilter(new SchemaFilter("TABLE", "", false));
				this.AddFilter(new SchemaFilter("VIEW", "", true));
			}
			else if (cnType == C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.OleDb)
			{
				this.AddFilter(new SchemaFilter("TABLE", "", true));
				this.AddFilter(new SchemaFilter("VIEW", "", true));
				this.AddFilter(new SchemaFilter("ALIAS", "", false));
			}
			else if (cnType == C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.MSOracle || cnType == C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.Oracle)
			{
				this.AddFilter(new SchemaFilter("TABLE", "", true));
				this.AddFilter(new SchemaFilter("VIEW", "", true));
			}
			else if (cnType == C1.C1DataExtender.SchemaExtender.DataConnectionExtenderBase.ConnectionTypeEnum.BorlandDataProvider)
			{
				this.AddFilter(new SchemaFilter("TABLE", "", true));
				this.AddFilter(new SchemaFilter("VIEW", "", true));
				this.AddFilter(new SchemaFilter("ALIAS", "", false));
			}
		}

		/// <summary>
		/// Checked-list item i drives filter i. If the item count differs from the filter count,
		/// nothing changes.
		/// </summary>
		internal void ApplyCheckedItems(CheckedListBox checkedListBox)
		{
			if (checkedListBox.Items.Count != this.Count)
				return;
			for (int cnt = 0; cnt < this.Count; cnt++)
			{
				this.GetFilter(cnt).Selected = (checkedListBox.CheckedIndices.IndexOf(cnt) > -1);
			}
		}

		/// <summary>
		/// Every filter is cleared first, then each listed index is set. Entries must be boxed ints
		/// within range, or the cast or the list access throws.
		/// </summary>
		internal void SetCheckedIndices(ArrayList checkedList)
		{
			for (int cnt = 0; cnt < this.Count; cnt++)
			{
				this.GetFilter(cnt).Selected = false;
			}
			for (int cnt = 0; cnt < checkedList.Count; cnt++)
			{
				this.GetFilter((int)checkedList[cnt]).Selected = true;
			}
		}

		/// <summary>
		/// Returns the checked indexes as boxed ints, the form SetCheckedIndices expects.
		/// </summary>
		internal static ArrayList GetCheckedIndices(CheckedListBox checkedListBox)
		{
			ArrayList ret = new ArrayList();
			for (int cnt = 0; cnt < checkedListBox.CheckedIndices.Count; cnt++)
			{
				ret.Add(checkedListBox.CheckedIndices[cnt]);
			}
			return ret;
		}

		internal SchemaFilter GetFilter(int index)
		{
			return (SchemaFilter)this.List[index];
		}

		/// <summary>
		/// Returns null when no filter has that type; MatchTableType checks IndexOfType first and
		/// so never reaches that case.
		/// </summary>
		internal SchemaFilter FindFilter(string value)
		{
			int index = this.IndexOfType(value);
			if (index > -1)
				return (SchemaFilter)this.List[index];
			else
				return null;
		}
	}
	#endregion
}
