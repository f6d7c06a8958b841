/*
 * Gathers the added, modified and deleted rows of one source table and prepares what is needed to
 * write them through the source's data adapter and a ConnectionContext. BuildCommands reads the
 * table's column schema and lets a DbCommandBuilder generate an update command. It then sorts
 * columns and that command's parameters into key, update, insert and where lists, and works out
 * how an identity value is read back. PrepareChanges copies added and modified rows into working
 * tables, and ApplyRowUpdates later copies their values back into the original rows. Generated
 * commands live in four caches that the Clear methods dispose and empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Globalization;
using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender;

/// <summary>
/// An internal class used by the C1DataExtender to export changed data to
/// a database through the data adapter of its source and the supplied connection.
/// </summary>
internal class DataAdapterUpdater
{

	#region Fields

	// inputs

	// source of data
	TableExtenderTracker _ds = null;
	// connection to the database
	ConnectionContext _ci = null;
	// schema of the source table
	private SourceTableSchema _dataFetcher;
	// Changed data rows
	private readonly List<DataRow> _added = new List<DataRow>();
	private readonly List<DataRow> _deleted = new List<DataRow>();
	private readonly List<DataRow> _modified = new List<DataRow>();
	DataRelation[] _activeRelations = null;
	// Table schema and data
	DataColumn _autoIncrementColumn = null;
	/// <summary>
	/// Built by BuildCommands from the connection's identity query template, with sequence
	/// placeholders replaced; null when no column qualifies.
	/// </summary>
	string _selectForRetrievingLastIdentity = null;
	/// <summary>
	/// Disposed and reset by ClearCommand.
	/// </summary>
	System.Data.Common.DbCommand _insertCommand = null;
	// columns collections
	private readonly List<DataColumn> _keyColumns = new List<DataColumn>();
	private readonly List<DataColumn> _updateColumns = new List<DataColumn>();
	private readonly List<DataColumn> _insertColumns = new List<DataColumn>();

	/// <summary>
	/// This field allows to determine the mode to retrieve the last inserted
	/// value of an identity column if a data adapter is used.
	/// </summary>
	IdentityColumnRetrieveModeEnum _identityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
	// parameters collections
	private readonly List<DbParameter> _insertCommandParameters = new List<DbParameter>();
	private readonly List<DbParameter> _updateCommandParameters = new List<DbParameter>();
	/// <summary>
	/// For each column, holds the second matching update-command parameter, the one left after the
	/// insert and update lists took the first.
	/// </summary>
	private readonly List<DbParameter> _whereParameters = new List<DbParameter>();

	// outputs
	readonly CommandCache _insertCommands = new CommandCache();
	readonly CommandCache _selectCommands = new CommandCache();
	readonly CommandCache _updateCommands = new CommandCache();
	readonly CommandCache _deleteCommands = new CommandCache();

	DataTable _addedDataTable = null;
	DataTable _modifiedDataTable = null;

	// handle to the parent
	private readonly DataSetUpdater _owner;
	#endregion

	#region Constructor

	/// <summary>
	/// A null owner throws.
	/// </summary>
	public DataAdapterUpdater(DataSetUpdater owner)
	{
		if (owner == null)
		{
			throw new ArgumentNullException();
		}
		_owner = owner;
	}
	#endregion

	#region Public Properties

	public TableExtenderTracker Source
	{
		get
		{
			return _ds;
		}
	}

	public void SetSource(TableExtenderTracker value)
	{
		_ds = value;
	}

	public ConnectionContext Connection
	{
		get
		{
			return _ci;
		}
	}

	public void SetConnection(ConnectionContext value)
	{
		_ci = value;
	}

	public System.Data.DataRelation[] Relations
	{
		get
		{
			return _activeRelations;
		}
	}

	public void SetRelations(System.Data.DataRelation[] value)
	{
		_activeRelations = value;
	}

	public List<DataRow> AddedRows
	{
		get { return this._added; }
	}

	public List<DataRow> ModifiedRows
	{
		get { return this._modified; }
	}

	public List<DataRow> DeletedRows
	{
		get { return this._deleted; }
	}

	public List<DataColumn> KeyColumns
	{
		get { return this._keyColumns; }
	}

	public List<DataColumn> UpdateColumns
	{
		get { return this._updateColumns; }
	}

	public List<DataColumn> InsertColumns
	{
		get { return this._insertColumns; }
	}

	internal List<DbParameter> InsertParameters
	{
		get { return this._insertCommandParameters; }
	}

	public List<DbParameter> UpdateParameters
	{
		get
		{
			return this._updateCommandParameters;
		}
	}

	public List<DbParameter> WhereParameters
	{
		get
		{
			return this._whereParameters;
		}
	}

	public DataTable SourceTable
	{
		get
		{
			// Null when no source is set.
			return Source == null ? null : Source.GetDataTable();
		}
	}

	public SourceTableSchema SelectInfo
	{
		get
		{
			return _dataFetcher;
		}
	}

	public DataColumn IdentityColumn
	{
		get
		{
			return _autoIncrementColumn;
		}
	}

	public string IdentityQuery
	{
		get
		{
			return _selectForRetrievingLastIdentity;
		}
	}

	public DbCommand Command
	{
		get
		{
			return _insertCommand;
		}
	}

	public void SetCommand(DbCommand value)
	{
		_insertCommand = value;
	}

	public IdentityColumnRetrieveModeEnum IdentityRetrieveMode
	{
		get
		{
			return _identityColumnRetrieveMode;
		}
	}

	public string ListSeparator
	{
		get
		{
			return ";";
		}
	}

	public bool ShouldRefresh
	{
		get
		{
			return true;
		}
	}

	public CommandCache InsertCommands
	{
		get { return _insertCommands; }
	}

	public CommandCache SelectCommands
	{
		get { return _selectCommands; }
	}

	public CommandCache UpdateCommands
	{
		get { return _updateCommands; }
	}

	public CommandCache DeleteCommands
	{
		get { return _deleteCommands; }
	}

	#endregion

	#region Public Methods

	public void BuildCommands()
	{
		BuildDataFetcher();
		DataTable dataTable = Source.GetDataTable();
		// Identity settings and every column and parameter list are reset on each call, so
		// repeated builds do not accumulate entries; the schema from BuildDataFetcher is built
		// only once.
		_autoIncrementColumn = null;
		_selectForRetrievingLastIdentity = null;
		_identityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
		DbCommand updateCommand = null;

		this.KeyColumns.Clear();
		this.UpdateColumns.Clear();
		this.InsertColumns.Clear();
		this.InsertParameters.Clear();
		this.UpdateParameters.Clear();
		this.WhereParameters.Clear();

		if (Source != null && ((ITableExtender)Source).Adapter != null)
		{
			System.Data.Common.DbProviderFactory factory = Connection.ProviderFactory;
			if (factory != null)
			{
				System.Data.Common.DbCommandBuilder commandBuilder = factory.CreateCommandBuilder();
				System.Data.Common.DbDataAdapter adapter = ((ITableExtender)Source).Adapter;
				if (commandBuilder != null)
				{
					this.Connection.OpenConnection();
					// The adapter's select command borrows this context's connection for the
					// builder and gets its own connection back in finally.
					System.Data.Common.DbConnection tempConnection = adapter.SelectCommand.Connection;
					adapter.SelectCommand.Connection = this.Connection.Connection;
					try
					{
						commandBuilder.DataAdapter = adapter;
						// CompareAllSearchableValues
						commandBuilder.ConflictOption = ConflictOption.CompareAllSearchableValues;
						// With these settings, the generated UPDATE sets every column and its
						// WHERE compares all searchable original values, so one column can have
						// several parameters, which CopyParameterValue relies on.
						commandBuilder.SetAllValues = true;
						try
						{
							// If no update command can be generated, updateCommand stays null and
							// only the column lists are filled, with no parameters.
							updateCommand = commandBuilder.GetUpdateCommand();
						}
						catch
						{
							//do nothing
						}
					}
					finally
					{
						adapter.SelectCommand.Connection = tempConnection;
					}
				}
			}
		}

		for (int i = 0; i < dataTable.Columns.Count; i++)
		{
			DataColumn column = dataTable.Columns[i];
			ColumnSchemaRow columnSchema = this.SelectInfo[column];
			// Columns missing from the fetched schema or lacking a base column name go into no
			// list.
			if (columnSchema == null || StringHelper.IsEmpty(columnSchema.BaseColumnName))
			{
				continue;
			}
			// An identity column is set up only when it is auto-increment and is the table's
			// single primary key column.
			if (columnSchema.IsAutoIncrement.GetValueOrDefault(false) && dataTable.PrimaryKey.Length == 1 && column == dataTable.PrimaryKey[0])
			{
				DataTableExtender dataTableExtender = Source.FindTableExtender();
				if (dataTableExtender != null)
				{
					string identityColumnLastValueSelect = dataTableExtender.ConnectionInfo.IdentityColumnLastValueSelect;
					if (!StringHelper.IsNullOrEmpty(identityColumnLastValueSelect))
					{
						// Either placeholder marks where the sequence name goes; a template
						// containing one needs a non-empty sequence name, or no identity column is
						// set.
						bool isQueryText = identityColumnLastValueSelect.Contains("%AUTOINCREMENTSEQUENCENAME%")
							|| identityColumnLastValueSelect.Contains("%%");
						if (!isQueryText || !StringHelper.IsNullOrEmpty(dataTableExtender.AutoIncrementSequenceName))
						{
							_autoIncrementColumn = column;
							_identityColumnRetrieveMode = dataTableExtender.ConnectionInfo.IdentityColumnRetrieveMode;

							_selectForRetrievingLastIdentity = dataTableExtender.ConnectionInfo.IdentityColumnLastValueSelect;
							if (isQueryText)
							{
								// For example, the template "SELECT CURRVAL('%%')" with sequence
								// "orders_seq" gives "SELECT CURRVAL('orders_seq')".
								_selectForRetrievingLastIdentity = _selectForRetrievingLastIdentity.Replace("%AUTOINCREMENTSEQUENCENAME%", dataTableExtender.AutoIncrementSequenceName);
								_selectForRetrievingLastIdentity = _selectForRetrievingLastIdentity.Replace("%%", dataTableExtender.AutoIncrementSequenceName);
							}
						}
					}
				}
			}
			// Row-version, expression and hidden columns enter no list.
			if (!columnSchema.IsRowVersion.GetValueOrDefault(false) && 
				!columnSchema.IsExpression.GetValueOrDefault(false) && 
				!columnSchema.IsHidden.GetValueOrDefault(false))
			{
				if (!columnSchema.IsAutoIncrement.GetValueOrDefault(false))
				{
					if (!columnSchema.IsReadOnly.GetValueOrDefault(false))
					{
						// Writable, non-auto-increment columns go into both the key and update
						// lists.
						this.KeyColumns.Add(column);
						this.UpdateColumns.Add(column);

						// parameters
						if (updateCommand != null)
						{
							// The insert and update lists receive the same first matching
							// parameter object; the where list later takes the next one.
							CopyParameterValue(column, columnSchema, updateCommand.Parameters, this.InsertParameters, false);
							CopyParameterValue(column, columnSchema, updateCommand.Parameters, this.UpdateParameters, false);
						}
					}
				}

				if (!columnSchema.IsLong.GetValueOrDefault(false))
				{
					// SupportsPartialPrimaryKey is false, so this test always passes and every
					// non-long column reaches the foreign key check.
					if (!this.SupportsPartialPrimaryKey || ((IList)dataTable.PrimaryKey).Contains(column))
					{
						bool ok = true;
						// A column in any foreign key constraint of the table is kept out of the
						// insert list.
						foreach (System.Data.Constraint c in dataTable.Constraints)
						{
							ForeignKeyConstraint cc = c as ForeignKeyConstraint;
							if (cc != null)
							{
								if (((IList)cc.Columns).Contains(column))
								{
									ok = false;
									break;
								}
							}
						}

						if (ok)
						{
							this.InsertColumns.Add(column);

							// parameters
							if (updateCommand != null)
							{
								CopyParameterValue(column, columnSchema, updateCommand.Parameters, this.WhereParameters, true);
							}
						}
					}
				}
			}
		}

		if (updateCommand != null)
		{
			// Empties the builder's collection, so the collected parameter objects no longer
			// belong to it and can be added to other commands.
			updateCommand.Parameters.Clear();
		}
	}

	public void ClearCommand()
	{
		if (_insertCommand != null)
		{
			_insertCommand.Dispose();
			_insertCommand = null;
		}

		DisposeValues(InsertCommands);
	}

	public void ClearInsertCommands()
	{
		DisposeValues(SelectCommands);
	}

	public void ClearUpdateCommands()
	{
		DisposeValues(UpdateCommands);
	}

	public void ClearDeleteCommands()
	{
		DisposeValues(DeleteCommands);
	}

	public string GetTableName()
	{
		System.Data.Common.DbDataAdapter adapter = this.Source != null ? ((ITableExtender)this.Source).Adapter : null;
		if (adapter != null && adapter.TableMappings.Count > 0)
		{
			string sourceTable = adapter.TableMappings[0].SourceTable;
			// A mapped source table name containing a dot is treated as already qualified and
			// returned as is.
			if (sourceTable.Contains("."))
			{
				return sourceTable;
			}
		}
		StringBuilder sb = new StringBuilder();
		// Otherwise, schema "dbo" and table "Orders" give "[dbo].[Orders]" under the bracket
		// fallback, or the provider's own quoting.
		string schema = SelectInfo.BaseSchemaName;
		if (!StringHelper.IsNullOrEmpty(schema))
		{
			sb.Append(Connection.QuoteIdentifier2(schema));
			sb.Append(".");
		}
		sb.Append(Connection.QuoteIdentifier2(SelectInfo.BaseTableName));
		return sb.ToString();
	}

	public System.Data.Common.DbParameter GetParameter(int parameterIndex, out bool doDispose)
	{
		return CloneParameter(InsertParameters, parameterIndex, out doDispose);
	}

	public System.Data.Common.DbParameter CloneParameter(List<System.Data.Common.DbParameter> parameters, int parameterIndex, out bool doDispose)
	{
		doDispose = false;
		System.Data.Common.DbParameter result = parameters[parameterIndex];
		// A non-cloneable parameter is returned as the shared list instance with doDispose false,
		// so the caller must dispose only clones.
		ICloneable pp = result as ICloneable;
		if (pp != null)
		{
			result = (System.Data.Common.DbParameter)pp.Clone();
			doDispose = true;
		}			
		return result;
	}

	private void CopyParameterValue(DataColumn dataColumn, ColumnSchemaRow columnSchema, DbParameterCollection parameterCollection, List<System.Data.Common.DbParameter> references, bool forUpdate)
	{
		CultureInfo culture = ((ITableExtender)Source).Culture;

		foreach (System.Data.Common.DbParameter dependent in parameterCollection)
		{
			// Null-mapping parameters are the builder's is-null companions for WHERE comparisons;
			// they are never collected.
			if (dependent.SourceColumnNullMapping)
			{
				continue;
			}
			// Names match case-insensitively under the source's culture.
			if (string.Compare(dependent.SourceColumn, dataColumn.ColumnName, true, culture) == 0)
			{
				if (forUpdate)
				{
					// For the where list, a parameter already taken by the update or insert list
					// is passed over, so the next parameter for the same column is chosen.
					if (this.UpdateParameters.Contains(dependent))
					{
						continue;
					}
					if (this.InsertParameters.Contains(dependent))
					{
						continue;
					}
				}
				else
				{
					// For the insert and update lists, a parameter already in the where list is
					// passed over.
					if (this.WhereParameters.Contains(dependent))
					{
						continue;
					}
				}

				// A parameter without a size takes the schema's column size; a missing size gives
				// 0, and a negative size is ignored.
				if (dependent.Size <= 0)
				{
					int size = columnSchema.ColumnSize.GetValueOrDefault(0);
					if (size >= 0)
					{
						dependent.Size = size;
					}
				}
				// At most one parameter is added per call.
				references.Add(dependent);
				break;
			}
		}
	}

	public void PrepareChanges()
	{
		CreateDataTablesForInsert();
	}

	/// <summary>
	/// PrepareChanges must have created the working tables first. ReadOnly and AllowDBNull are
	/// lifted on source columns so every value, including DBNull, can be written back, and they are
	/// restored in finally even if copying fails.
	/// </summary>
	public void ApplyRowUpdates()
	{
		// retrieve all the primary key columns of the affected table
		List<DataColumn> readOnlyColumns = new List<DataColumn>(this.SourceTable.Columns.Count);
		List<DataColumn> allowNulColumns = new List<DataColumn>(this.SourceTable.Columns.Count);

		foreach (DataColumn dc in this.SourceTable.Columns)
		{
			if (dc.ReadOnly)
			{
				readOnlyColumns.Add(dc);
				dc.ReadOnly = false;
			}
			if (!dc.AllowDBNull)
			{
				allowNulColumns.Add(dc);
				dc.AllowDBNull = true;
			}
		}
		try
		{
			this.MoveRowValueToDataTabele(this.AddedRows, this.AddedDataTable);
			this.MoveRowValueToDataTabele(this.ModifiedRows, this.ModifiedDataTable);
		}
		finally
		{
			foreach (DataColumn dc in readOnlyColumns)
			{
				dc.ReadOnly = true;
			}
			foreach (DataColumn dc in allowNulColumns)
			{
				dc.AllowDBNull = false;
			}
		}
	}

	private void MoveRowValueToDataTabele(List<DataRow> source, DataTable destination)
	{
		// Rows are paired by position: row i of the working table was imported from source[i] by
		// CopyRows, so the list order must be unchanged.
		for (int i = 0; i < destination.Rows.Count; i++)
		{
			source[i].ItemArray = destination.Rows[i].ItemArray;
		}
	}

	private void BuildDataFetcher()
	{
		// The schema is built once and reused; the adapter's select command borrows this context's
		// connection while it is read.
		if (_dataFetcher == null)
		{
			System.Data.Common.DbDataAdapter adapter = ((ITableExtender)Source).Adapter;
			System.Data.Common.DbConnection tempConnection = adapter.SelectCommand.Connection;
			this.Connection.OpenConnection();
			adapter.SelectCommand.Connection = this.Connection.Connection;
			try
			{
				_dataFetcher = new SourceTableSchema(
					Source.GetDataTable()
					, adapter.SelectCommand
					, adapter.TableMappings.GetByDataSetTable(Source.GetDataTable().TableName));
			}
			finally
			{
				adapter.SelectCommand.Connection = tempConnection;
			}
		}

	}

	private void CreateDataTablesForInsert()
	{
		// Working tables are created only once; later calls keep the earlier copies even if the
		// row lists changed.
		if (_addedDataTable == null)
		{
			DataSet ds = new DataSet();
			// Both copies sit in one DataSet with constraint checking off, so imported rows are
			// not rejected by constraints.
			ds.EnforceConstraints = false;
			this._addedDataTable = this.SourceTable.Clone();
			this._addedDataTable.TableName = "added";
			ds.Tables.Add(_addedDataTable);
			CopyRows(this.AddedRows, this._addedDataTable);

			this._modifiedDataTable = this.SourceTable.Clone();
			this._modifiedDataTable.TableName = "modified";
			ds.Tables.Add(this._modifiedDataTable);
			CopyRows(ModifiedRows, _modifiedDataTable);
		}
	}

	private void CopyRows(List<DataRow> source, DataTable destination)
	{
		foreach (DataRow dr in source)
		{
			// ImportRow keeps each row's RowState and its original and current values.
			destination.ImportRow(dr);
		}
	}

	private void DisposeValues(CommandCache cache)
	{
		// Every cached command is disposed before the cache is emptied.
		if (cache != null)
		{
			foreach (System.Data.Common.DbCommand command in cache.Values)
			{
				command.Dispose();
			}
			cache.Clear();
		}
	}

	bool SupportsPartialPrimaryKey
	{
		get { return false; }
	}

	DataTable AddedDataTable
	{
		get { return _addedDataTable; }
	}

	DataTable ModifiedDataTable
	{
		get { return _modifiedDataTable; }
	}

	#endregion

	/// <summary>
	/// Maps a BitSet key to a generated command; separate instances hold insert, select, update and
	/// delete commands.
	/// </summary>
	internal class CommandCache : Dictionary<BitSet, DbCommand>
	{
	}
}
