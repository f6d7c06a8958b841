/*
 * Writes the pending changes of a DataSet back to the databases behind its tables. Persist calls
 * InitializeUpdate to build one DataAdapterUpdater per changed table, ordered so parent tables
 * come before their children. It then opens one transaction per distinct connection string and
 * runs every insert, then every update, then every delete in reverse table order. It commits and
 * accepts changes, or on any exception rolls back and rethrows. InsertRow, ModifyRow, DeleteRow
 * and DoRowRefresh build SQL text and cache commands keyed by a BitSet of which parameters were
 * bound, so rows with the same pattern of null values reuse one prepared command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using C1.C1DataExtender;

internal class DataSetUpdater : ConnectionSettings
{
	// fields ------------------------------------------------------------

	private readonly DataSetCoordinator _adapter;
	/// <summary>
	/// Table contexts in the order InitializeUpdate adds them, with parents before children; filled
	/// per Persist call and cleared in its outer finally.
	/// </summary>
	private readonly List<DataAdapterUpdater> _updateTableContexts = new List<DataAdapterUpdater>();
	/// <summary>
	/// One entry per distinct connection string, shared by all table contexts whose adapters use
	/// that string.
	/// </summary>
	private readonly List<ConnectionContext> _updateConnectionContexts = new List<ConnectionContext>();

	// ctor --------------------------------------------------------------

	public DataSetUpdater(DataSetCoordinator adapter)
	{
		if (adapter == null)
		{
			throw new ArgumentNullException();
		}

		this._adapter = adapter;
	}

	// public methods ----------------------------------------------------

	public void Persist()
	{
		if (Dataset == null)
		{
			return;
		}

		this.InitializeUpdate();

		// No table qualified for writing, so constraints and transactions are never touched.
		if (this.UpdateTableContexts.Count == 0)
		{
			return;
		}

		// Constraints stay off for the whole run, because identity write-back changes parent and
		// child keys one row at a time; the saved value is restored in the outer finally.
		bool enforceConstraints = Dataset.EnforceConstraints;
		Dataset.EnforceConstraints = false;

		try
		{
			this.Adapter.BeginUpdate();

			try
			{
				try
				{
					foreach (ConnectionContext context in UpdateConnectionContexts)
					{
						context.OpenConnection();
						// XACT_ABORT is set only on SQL Server connections marked as owned, which
						// InitializeUpdateTable does when the table has an identity column; a
						// failure of the SET is swallowed so the update still proceeds.
						if (context.OwnsConnection && context.Connection is SqlConnection)
						{
							SqlCommand abortCommand = new SqlCommand("SET XACT_ABORT ON", (SqlConnection)context.Connection);
							try
							{
								try
								{
									abortCommand.ExecuteNonQuery();
								}
								catch
								{
								}
							}
							finally
							{
								abortCommand.Dispose();
							}
						}
						context.BeginTransaction2();
					}

					// Inserts run in list order, so a parent's new identity value is copied into
					// its child rows before those children are inserted.
					foreach (DataAdapterUpdater context in UpdateTableContexts)
					{
						try
						{
							foreach (DataRow row in context.AddedRows)
							{
								this.InsertRow(context, row);
							}
						}
						finally
						{
							// Runs in finally so the context is cleared even when an insert
							// throws.
							context.ClearCommand();
						}
					}

					foreach (DataAdapterUpdater context in UpdateTableContexts)
					{
						try
						{
							foreach (DataRow row in context.ModifiedRows)
							{
								this.ModifyRow(context, row);
							}
						}
						finally
						{
							// The InsertCommands cache is cleared here because DoRowRefresh fills
							// it with refresh SELECT commands, which the insert and update passes
							// both use.
							context.ClearUpdateCommands();
							context.ClearInsertCommands();
						}
					}

					// Deletes walk the list backwards so child rows are removed before the parent
					// rows they reference.
					for (int i = UpdateTableContexts.Count - 1; i >= 0; i--)
					{
						DataAdapterUpdater context = UpdateTableContexts[i];
						try
						{
							foreach (DataRow row in context.DeletedRows)
							{
								this.DeleteRow(context, row);
							}
						}
						finally
						{
							context.ClearDeleteCommands();
						}
					}
				}
				catch
				{
					// Any failure in the three passes rolls back and releases every connection,
					// lets each context apply its row updates, then rethrows the original
					// exception.
					foreach (ConnectionContext context in UpdateConnectionContexts)
					{
						context.RollbackTransaction();
						context.ReleaseConnection();
					}

					foreach (DataAdapterUpdater context in UpdateTableContexts)
					{
						context.ApplyRowUpdates();
					}

					throw;
				}

				// Commits are reached only after all passes succeed; AcceptChanges then marks
				// every row unchanged.
				foreach (ConnectionContext context in UpdateConnectionContexts)
				{
					context.CommitTransaction();
					context.ReleaseConnection();
				}

				this.Dataset.AcceptChanges();
			}
			finally
			{
				// Pairs with BeginUpdate whether the write succeeded or failed.
				this.Adapter.EndUpdate();
			}
		}
		finally
		{
			UpdateTableContexts.Clear();
			UpdateConnectionContexts.Clear();
			Dataset.EnforceConstraints = enforceConstraints;
		}
	}

	/// <summary>
	/// Connection settings are forwarded to the coordinator, which owns them.
	/// </summary>
	void ConnectionSettings.SetConnection(DbConnection connection)
	{
		this.Adapter.SetConnection(connection);
	}

	bool ConnectionSettings.IsReadOnly
	{
		get
		{
			return this.Adapter.GetIsReadOnly();
		}
	}

	// internal ----------------------------------------------------------

	internal DataSetCoordinator Adapter
	{
		get
		{
			return _adapter;
		}
	}

	private DataSet Dataset
	{
		get
		{
			return ((IDataSetExtender)Adapter).DataSet;
		}
	}

	private List<DataAdapterUpdater> UpdateTableContexts
	{
		get
		{
			return _updateTableContexts;
		}
	}

	private List<ConnectionContext> UpdateConnectionContexts
	{
		get
		{
			return _updateConnectionContexts;
		}
	}

	/// <summary>
	/// Every table starts in a not-processed list, and InitializeUpdateTable removes each one as it
	/// visits it. For example, if Orders comes before its parent Customers, visiting Orders handles
	/// Customers first, so the Customers context is added first.
	/// </summary>
	private void InitializeUpdate()
	{
		// retrieve update contexts
		UpdateTableContexts.Clear();
		UpdateConnectionContexts.Clear();

		List<DataTable> tables = new List<DataTable>(Dataset.Tables.Count);
		foreach (DataTable table in Dataset.Tables)
		{
			tables.Add(table);
		}

		foreach (DataTable table in Dataset.Tables)
		{
			this.InitializeUpdateTable(table, tables);
		}
	}

	private void InitializeUpdateTable(DataTable table, List<DataTable> notProcessedTables)
	{
		if (table == null)
		{
			return;
		}

		// not processed?
		int index = notProcessedTables.IndexOf(table);
		// A table that is absent or already visited is skipped; this also stops recursion on
		// relations that loop back.
		if (index == -1)
		{
			return;
		}

		// mark as processed
		notProcessedTables.RemoveAt(index);

		// process parent tables
		foreach (DataRelation pr in table.ParentRelations)
		{
			// Parent tables are visited before this table's context is created, which gives the
			// parent-first order.
			this.InitializeUpdateTable(pr.ParentTable, notProcessedTables);
		}

		// any rows?
		if (table.Rows.Count == 0)
		{
			return;
		}

		// create context
		DataAdapterUpdater context = new DataAdapterUpdater(this);

		// fill context
		bool anyChanges = false;
		for (int i = 0; i < table.Rows.Count; i++)
		{
			DataRow row = table.Rows[i];

			// Only Added, Deleted and Modified rows are collected; Unchanged and Detached rows are
			// ignored.
			switch (row.RowState)
			{
				case DataRowState.Added:
					context.AddedRows.Add(row);
					anyChanges = true;
					break;
				case DataRowState.Deleted:
					context.DeletedRows.Add(row);
					anyChanges = true;
					break;
				case DataRowState.Modified:
					context.ModifiedRows.Add(row);
					anyChanges = true;
					break;
			}

			// The source is set up once, on the first changed row, and only when the table has an
			// adapter with a select command, a connection and a table mapping for this table.
			if (anyChanges && context.Source == null)
			{
				ITableExtender tableExtender = ((IDataSetExtender)this.Adapter).GetTable(table.TableName);
				if (tableExtender.Adapter != null &&
					tableExtender.Adapter.SelectCommand != null &&
					tableExtender.Adapter.SelectCommand.Connection != null &&
					tableExtender.Adapter.TableMappings.IndexOfDataSetTable(tableExtender.Table.TableName) != -1)
				{
					// The write uses a connection from PrepareConnectionContext, opened before
					// BuildCommands is called.
					context.SetSource((TableExtenderTracker)tableExtender);

					ConnectionContext connectionContext = this.PrepareConnectionContext(tableExtender.Adapter.SelectCommand.Connection);
					connectionContext.OpenConnection();
					context.SetConnection(connectionContext);

					context.BuildCommands();

					// A non-empty identity column name marks the shared connection as owned, which
					// turns on XACT_ABORT in Persist.
					if (!StringHelper.IsNullOrEmpty(context.SelectInfo.IdentityColumnName))
					{
						connectionContext.SetOwnsConnection(true);
					}

					// The context is written only when each column list matches its parameter list
					// in count; otherwise its rows are collected and prepared but never sent.
					if (context.KeyColumns.Count == context.InsertParameters.Count &&
						context.UpdateColumns.Count == context.UpdateParameters.Count &&
						context.InsertColumns.Count == context.WhereParameters.Count)
					{
						UpdateTableContexts.Add(context);
					}
				}
				else
				{
					// Without a usable adapter the whole table is skipped, including rows already
					// collected, and PrepareChanges is not called.
					return;
				}
			}
		}

		// signal update
		if (anyChanges)
		{
			// PrepareChanges runs for any table with changes, including contexts that failed the
			// count check above.
			context.PrepareChanges();
		}
	}

	/// <summary>
	/// Connection strings are matched after trimming, ignoring case under the DataSet locale, so
	/// "Server=A;Database=B " matches "server=a;database=b". A match reuses that context.
	/// </summary>
	private ConnectionContext PrepareConnectionContext(DbConnection connection)
	{
		string sourceConnectionString = connection.ConnectionString.Trim();

		foreach (ConnectionContext context in UpdateConnectionContexts)
		{
			if (String.Compare(sourceConnectionString, context.GetConnectionString().Trim(), true, Dataset.Locale) == 0)
			{
				return context;
			}
		}

		Type connectionType = connection.GetType();
		// With no match, a new connection of the same runtime type is created through its
		// parameterless constructor and given the same string; the adapter's own connection object
		// is never used.
		DbConnection newConnection = (DbConnection)Activator.CreateInstance(connectionType);
		newConnection.ConnectionString = connection.ConnectionString;

		ConnectionContext resultContext = new ConnectionContext(this, newConnection);
		UpdateConnectionContexts.Add(resultContext);

		return resultContext;
	}

	private void InsertRow(
		DataAdapterUpdater context,
		DataRow row)
	{
		DataTable dataTable = context.Source.GetDataTable();
		DataColumn[] keyColumns = dataTable.PrimaryKey;

		DataUtils.GetRowValues(row, keyColumns);

		// Relations are computed once per context. A child relation is kept when its parent
		// columns include the identity column and its foreign key does not cascade updates;
		// cascading relations are skipped because the DataSet itself copies the changed key to
		// those children.
		if (context.Relations == null)
		{
			if (context.IdentityColumn != null)
			{
				List<DataRelation> childRelations = new List<DataRelation>();
				foreach (DataRelation relation in dataTable.ChildRelations)
				{
					if (relation.ChildKeyConstraint != null &&
						relation.ChildKeyConstraint.UpdateRule == Rule.Cascade)
					{
						continue;
					}

					if (((IList)relation.ParentColumns).Contains(context.IdentityColumn))
					{
						childRelations.Add(relation);
					}
				}

				DataRelation[] relations = new DataRelation[childRelations.Count];
				childRelations.CopyTo(relations);

				context.SetRelations(relations);
			}
			else
			{
				context.SetRelations(new DataRelation[0]);
			}
		}

		StringBuilder sbColumns = new StringBuilder();
		StringBuilder sbValues = new StringBuilder();

		StringBuilder sbPreparedColumns = null;
		StringBuilder sbPreparedValues = null;
		// With an identity column name, a parameter declaration list and an assignment list are
		// built alongside the column list so the insert can be wrapped in sp_executesql.
		bool makePrepared = !StringHelper.IsNullOrEmpty(context.SelectInfo.IdentityColumnName);
		if (makePrepared)
		{
			sbPreparedColumns = new StringBuilder();
			sbPreparedValues = new StringBuilder();
		}

		// firstColumn becomes true once any column has been written; it controls the commas and
		// the choice of DEFAULT VALUES. preparedCommand stays true only while every parameter
		// reports that it can be prepared.
		bool firstColumn = false;
		bool preparedCommand = true;
		int columnCount = context.KeyColumns.Count;

		List<DbParameter> parameters = new List<DbParameter>(columnCount);
		// Bit i is set for each non-null column. For example, with columns A, B and C where B is
		// null, bits 0 and 2 are set, the command inserts only A and C, and any later row with
		// only B null reuses it.
		BitSet mergableColumns = new BitSet(columnCount);

		// iterate insert parameters
		for (int i = 0; i < columnCount; i++)
		{
			DataColumn column = context.KeyColumns[i];

			object columnValue = row[column];
			// Null values are left out of the statement so the database supplies its defaults.
			if (StringHelper.IsNull(columnValue))
			{
				continue;
			}

			if (firstColumn)
			{
				sbColumns.Append(",");
				sbValues.Append(",");
				if (makePrepared)
				{
					sbPreparedColumns.Append(",");
					sbPreparedValues.Append(",");
				}
			}
			firstColumn = true;

			string columnName = context.SelectInfo[column].BaseColumnName;
			sbColumns.Append(context.Connection.QuoteIdentifier2(columnName));
			bool preparedAction;
			DbParameter p = context.GetParameter(i, out preparedAction);
			preparedCommand &= preparedAction;

			string parameterName = context.Connection.FormatParameter(p.ParameterName);
			sbValues.Append(parameterName);

			p.Direction = ParameterDirection.Input;
			p.Value = columnValue;
			parameters.Add(p);

			// add parameter index
			mergableColumns[i] = true;

			// prepared value
			if (makePrepared)
			{
				// Each declaration is the parameter name followed by the column's SQL type name,
				// and each assignment is the name set to itself, in the two lists sp_executesql
				// expects.
				sbPreparedColumns.Append(parameterName);
				sbPreparedColumns.Append(" ");
				sbPreparedColumns.Append(context.SelectInfo[column].GetSqlTypeName());
				sbPreparedValues.Append(parameterName);
				sbPreparedValues.Append("=");
				sbPreparedValues.Append(parameterName);
			}
		}

		DbCommand command = null;
		bool bindCommand = true;

		if (preparedCommand)
		{
			// A cached command for the same bit pattern has the same parameters in the same order,
			// so values are copied across by position.
			bindCommand = !context.SelectCommands.TryGetValue(mergableColumns, out command);
			if (!bindCommand)
			{
				int i = 0;
				while (i < parameters.Count)
				{
					command.Parameters[i].Value = parameters[i].Value;
					i++;
				}
			}
		}

		if (bindCommand)
		{
			command = context.Connection.CreateCommand2();
			foreach (DbParameter p in parameters)
			{
				command.Parameters.Add(p);
			}

			if (preparedCommand)
			{
				// Only commands whose parameters all allow preparing are cached; the rest are
				// disposed after they run.
				context.SelectCommands.Add(mergableColumns, command);
			}

			// command insert
			StringBuilder sbInsert = new StringBuilder();
			sbInsert.Append("INSERT INTO ");
			sbInsert.Append(context.GetTableName());
			if (firstColumn)
			{
				sbInsert.Append(" (");
				sbInsert.Append(sbColumns.ToString());
				sbInsert.Append(") VALUES (");
				sbInsert.Append(sbValues.ToString());
				sbInsert.Append(")");
			}
			else
			{
				// With every value null the row is inserted as DEFAULT VALUES.
				sbInsert.Append(" DEFAULT VALUES");
			}

			command.CommandText = sbInsert.ToString();
		}

		bool identityRetrievalRequired = context.IdentityColumn != null && !StringHelper.IsNullOrEmpty(context.IdentityQuery);
		DbCommand identityCommand = null;
		if (identityRetrievalRequired)
		{
			if (context.IdentityRetrieveMode == IdentityColumnRetrieveModeEnum.InInsertCommand)
			{
				// The identity query is appended only to a newly built command; a cached command
				// already contains it.
				if (bindCommand)
				{
					command.CommandText += context.ListSeparator + context.IdentityQuery;

					// prepared version that returns the value on-the-fly
					if (makePrepared)
					{
						// execute support procedure
						string newCommandText = command.CommandText.Replace("'", "''");
						newCommandText = context.SelectInfo.TableName + ".sys.sp_executesql N'" + newCommandText + "'";
						if (firstColumn)
						{
							newCommandText = newCommandText + ", N'" + sbPreparedColumns.ToString() + "', " + sbPreparedValues.ToString();
						}
						command.CommandText = newCommandText;
					}
				}
			}
			else
			{
				// create a separate command reading the identity value
				if (context.Command == null)
				{
					// The separate identity command is created and prepared once per context, then
					// reused for later rows.
					identityCommand = context.Connection.CreateCommand2();
					identityCommand.CommandText = context.IdentityQuery;
					identityCommand.Prepare();
					context.SetCommand(identityCommand);
				}
				else
				{
					identityCommand = context.Command;
				}
			}
		}

		if (bindCommand)
		{
			if (preparedCommand)
			{
				command.Prepare();
			}
		}

		// execute
		object insertedID = null;
		if (identityCommand != null && context.IdentityRetrieveMode == IdentityColumnRetrieveModeEnum.BeforeInsertCommand)
		{
			insertedID = identityCommand.ExecuteScalar();
		}
		try
		{
			if (identityRetrievalRequired && context.IdentityRetrieveMode == IdentityColumnRetrieveModeEnum.InInsertCommand)
			{
				insertedID = command.ExecuteScalar();
			}
			else
			{
				command.ExecuteNonQuery();
			}
		}
		finally
		{
			// Uncached commands have their parameters cleared before disposal, which detaches the
			// parameter objects so they can be added to another command.
			if (!preparedCommand)
			{
				try
				{
					command.Parameters.Clear();
				}
				finally
				{
					command.Dispose();
				}
			}
		}

		if (identityCommand != null && context.IdentityRetrieveMode == IdentityColumnRetrieveModeEnum.AfterInsertCommand)
		{
			insertedID = identityCommand.ExecuteScalar();
		}

		// TryConvert converts insertedID in place to the identity column's type, and write-back
		// continues only when it returns null and the value is not null.
		if (identityRetrievalRequired &&
			!StringHelper.IsNull(insertedID) &&
			StringHelper.TryConvert(ref insertedID, context.IdentityColumn.DataType, dataTable.Locale) == null)
		{
			bool sameValue = insertedID is IComparable && ((IComparable)insertedID).CompareTo(row[context.IdentityColumn]) == 0;
			if (!sameValue)
			{
				// Child rows are collected before the parent key changes, because GetChildRows
				// matches on key values and would no longer find them afterwards.
				DataRow[][] childRows = new DataRow[context.Relations.Length][];
				for (int idx = 0; idx < childRows.Length; idx++)
				{
					childRows[idx] = row.GetChildRows(context.Relations[idx]);
				}

				bool wasReadOnly = context.IdentityColumn.ReadOnly;
				// The identity column's read-only flag is lifted only for this one assignment and
				// then restored.
				context.IdentityColumn.ReadOnly = false;
				try
				{
					row[context.IdentityColumn] = insertedID;
				}
				finally
				{
					context.IdentityColumn.ReadOnly = wasReadOnly;
				}

				for (int idx = 0; idx < childRows.Length; idx++)
				{
					DataRow[] childRowsByRelation = childRows[idx];
					if (childRowsByRelation.Length > 0)
					{
						DataRelation relation = context.Relations[idx];
						// The child column sits at the same position in ChildColumns as the
						// identity column in ParentColumns; for parent columns (Id) and child
						// columns (OrderId), index 0 maps Id to OrderId.
						int columnIndex = ((IList)relation.ParentColumns).IndexOf(context.IdentityColumn);
						if (columnIndex >= 0)
						{
							DataColumn childColumn = relation.ChildColumns[columnIndex];
							foreach (DataRow childRow in childRowsByRelation)
							{
								childRow[childColumn] = insertedID;
							}
						}
					}
				}
			}
		}

		if (context.ShouldRefresh)
		{
			// When an identity was expected but none came back, the refresh is skipped because the
			// row's key is unknown.
			if (!identityRetrievalRequired || !StringHelper.IsNull(insertedID))
			{
				DoRowRefresh(context, row);
			}
		}
	}

	private void ModifyRow(
		DataAdapterUpdater context,
		DataRow row)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("UPDATE ");
		sb.Append(context.GetTableName());
		sb.Append(" SET ");

		// firstColumn here means the command can be cached; it is cleared by any parameter that
		// cannot be prepared, or by a null key from the WHERE clause.
		bool firstColumn = true;
		int columnCount = context.UpdateColumns.Count;
		BitSet modifiedPlaceholders = new BitSet(columnCount);

		DbCommand command = context.Connection.CreateCommand2();

		for (int i = 0; i < columnCount; i++)
		{
			DataColumn column = context.UpdateColumns[i];
			if (i != 0)
			{
				sb.Append(",");
			}

			sb.Append(context.Connection.QuoteIdentifier2(context.SelectInfo[column].BaseColumnName));
			sb.Append(" = ");

			object columnValue = row[column];
			if (StringHelper.IsNull(columnValue))
			{
				// Null values are written as a literal NULL with no parameter, so the bit for that
				// column stays clear.
				sb.Append("NULL");
			}
			else
			{
				modifiedPlaceholders[i] = true;
				bool preparedAction;
				DbParameter p = context.CloneParameter(context.UpdateParameters, i, out preparedAction);
				firstColumn &= preparedAction;
				string parameterName = context.Connection.FormatParameter(p.ParameterName);
				sb.Append(parameterName);

				p.Direction = ParameterDirection.Input;
				p.Value = row[column];

				command.Parameters.Add(p);
			}
		}

		// The WHERE clause matches the original values, so the row is found even if its key
		// columns were changed.
		BitSet key = this.AppendWhereClause(context, row, sb, command, false);
		command.CommandText = sb.ToString();

		firstColumn &= key != null;

		if (firstColumn)
		{
			// The cache key joins the WHERE bits with the SET bits, so two rows share a command
			// only when both null patterns are the same.
			BitSet fullKey = BitSet.Concat(key, modifiedPlaceholders);
			DbCommand existingCommand;
			if (context.UpdateCommands.TryGetValue(fullKey, out existingCommand))
			{
				for (int i = 0; i < existingCommand.Parameters.Count; i++)
				{
					existingCommand.Parameters[i].Value =
						command.Parameters[i].Value;
				}
				command.Dispose();
				command = existingCommand;
			}
			else
			{
				context.UpdateCommands.Add(fullKey, command);
				command.Prepare();
			}
		}

		try
		{
			command.ExecuteNonQuery();
		}
		finally
		{
			if (!firstColumn)
			{
				command.Parameters.Clear();
			}
		}

		if (!firstColumn)
		{
			command.Dispose();
		}

		if (context.ShouldRefresh)
		{
			DoRowRefresh(context, row);
		}
	}

	private void DeleteRow(
			DataAdapterUpdater context,
			DataRow row)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("DELETE FROM ");
		sb.Append(context.GetTableName());

		DbCommand command = context.Connection.CreateCommand2();

		// The row is matched on its original values; deleted rows keep only their original
		// version.
		BitSet key = this.AppendWhereClause(context, row, sb, command, false);
		command.CommandText = sb.ToString();

		// A null key means some WHERE parameter cannot be prepared, so the command is used once
		// and disposed.
		bool firstColumn = key != null;
		if (firstColumn)
		{
			DbCommand existingCommand;
			if (context.DeleteCommands.TryGetValue(key, out existingCommand))
			{
				for (int i = 0; i < existingCommand.Parameters.Count; i++)
				{
					existingCommand.Parameters[i].Value =
						command.Parameters[i].Value;
				}

				command.Dispose();
				command = existingCommand;
			}
			else
			{
				context.DeleteCommands.Add(key, command);
				command.Prepare();
			}
		}

		try
		{
			command.ExecuteNonQuery();
		}
		finally
		{
			if (!firstColumn)
			{
				command.Parameters.Clear();
			}
		}

		if (!firstColumn)
		{
			command.Dispose();
		}
	}

	/// <summary>
	/// Reselects the row from the database using its current primary key values and copies every
	/// column that has a base column name back into the row.
	/// </summary>
	private void DoRowRefresh(DataAdapterUpdater context, DataRow row)
	{
		DataTable table = context.SourceTable;

		List<DataColumn> refreshColumns = new List<DataColumn>(table.Columns.Count);
		List<string> names = new List<string>(table.Columns.Count);

		SourceTableSchema schema = context.SelectInfo;
		foreach (DataColumn c in table.Columns)
		{
			ColumnSchemaRow cm = schema[c];
			if (cm != null && !StringHelper.IsNullOrEmpty(cm.BaseColumnName))
			{
				refreshColumns.Add(c);
				names.Add(cm.BaseColumnName);
			}
		}

		if (names.Count == 0)
		{
			return;
		}

		StringBuilder sb = new StringBuilder();
		sb.Append("SELECT ");
		for (int i = 0; i < names.Count; i++)
		{
			if (i != 0)
			{
				sb.Append(",");
			}
			sb.Append(context.Connection.QuoteIdentifier2(names[i]));
		}

		sb.Append(" FROM ");
		sb.Append(context.GetTableName());

		DbCommand command = context.Connection.CreateCommand2();
		BitSet key = this.AppendWhereClause(context, row, sb, command, true);

		command.CommandText = sb.ToString();

		bool selectPrepared = key != null;
		if (selectPrepared)
		{
			DbCommand existingCommand;
			// Refresh SELECT commands are cached in InsertCommands, keyed by the WHERE bits.
			if (context.InsertCommands.TryGetValue(key, out existingCommand))
			{
				for (int i = 0; i < existingCommand.Parameters.Count; i++)
				{
					existingCommand.Parameters[i].Value =
						command.Parameters[i].Value;
				}
				command.Dispose();
				command = existingCommand;
			}
			else
			{
				context.InsertCommands.Add(key, command);
				command.Prepare();
			}
		}
		DbDataReader reader = null;

		try
		{
			reader = command.ExecuteReader();
		}
		finally
		{
			if (!selectPrepared)
			{
				command.Parameters.Clear();
			}
		}

		try
		{
			if (reader != null && reader.Read())
			{
				object[] values = new object[names.Count];
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = reader[names[i]];
				}

				// Values are applied only when exactly one row comes back; zero or several leave
				// the row unchanged.
				if (!reader.Read())
				{
					TableColumnLock m = new TableColumnLock(table);
					try
					{
						// BeginEdit is called only if the row is not already being edited, so an
						// outer edit is not ended early.
						bool endEdit = !row.HasVersion(DataRowVersion.Proposed);
						if (endEdit)
						{
							row.BeginEdit();
						}

						try
						{
							for (int i = 0; i < refreshColumns.Count; i++)
							{
								row[refreshColumns[i]] = values[i];
							}
						}
						finally
						{
							if (endEdit)
							{
								row.EndEdit();
							}
						}
					}
					finally
					{
						m.Release();
					}
				}
			}
		}
		finally
		{
			if (reader != null)
			{
				reader.Close();
			}
		}

		if (!selectPrepared)
		{
			command.Dispose();
		}
	}

	/// <summary>
	/// Builds a WHERE clause and returns the bits of the non-null key positions, or null when any
	/// parameter cannot be prepared. With currentValues the source table's primary key and current
	/// values are used, for a refresh; otherwise the InsertColumns list with Original values is
	/// used, for updates and deletes.
	/// </summary>
	private BitSet AppendWhereClause(
		DataAdapterUpdater context,
		DataRow row,
		StringBuilder query,
		DbCommand command,
		bool currentValues)
	{
		List<DataColumn> keyColumns = currentValues ?
			new List<DataColumn>(context.SourceTable.PrimaryKey) :
			context.InsertColumns;

		BitSet keyParameters = new BitSet(keyColumns.Count);

		query.Append(" WHERE ");
		for (int i = 0; i < keyColumns.Count; i++)
		{
			DataColumn c = keyColumns[i];
			if (i != 0)
			{
				query.Append(" AND ");
			}

			query.Append(context.Connection.QuoteIdentifier2(context.SelectInfo[c].BaseColumnName));

			object columnValue = currentValues ?
				row[c] :
				row[c, DataRowVersion.Original];
			// A null key value becomes IS NULL, because = NULL never matches in SQL. For keys (Id,
			// Ver) with Ver null, the clause is Id = parameter AND Ver IS NULL, and only bit 0 is
			// set.
			if (StringHelper.IsNull(columnValue))
			{
				query.Append(" IS NULL");
			}
			else
			{
				if (keyParameters != null)
				{
					keyParameters[i] = true;
				}
				query.Append(" = ");

				// index in the key column list
				int index = currentValues ?
					context.InsertColumns.IndexOf(c) :
					i;
				bool preparedAction;
				DbParameter p = context.CloneParameter(context.WhereParameters, index, out preparedAction);
				if (!preparedAction)
				{
					// Once the result is null it stays null, but parameters are still added so the
					// command can run uncached.
					keyParameters = null;
				}

				string parameterName = context.Connection.FormatParameter(p.ParameterName);
				query.Append(parameterName);

				p.Direction = ParameterDirection.Input;
				p.Value = columnValue;
				command.Parameters.Add(p);
			}
		}

		return keyParameters;
	}
}
