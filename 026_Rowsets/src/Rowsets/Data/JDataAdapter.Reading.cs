/*
 * Reads rows for a table view through an ADO.NET command and data reader, and builds the SQL text
 * used to write changed rows of a table back to the database. ReaderFetcher settles its command
 * once in Initialize: generated SQL, a command supplied by a schema event, or the table's data
 * adapter select command, cloned when possible. Each IsReady call then closes the previous reader,
 * rebuilds the parameters for parent join values and keyset paging, executes, and reads the first
 * row. ShouldApply and GetFieldValue walk that reader, and Reset raises the after-fetch event and
 * disposes reader and command. RowUpdateBase gathers deleted and modified rows, or added rows, and
 * passes each to ProcessRow in a derived class, while SqlStatementBuilder turns the column list
 * into INSERT, UPDATE, DELETE, refresh SELECT, COUNT and identity queries.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

namespace C1.Data
{
	#region JDbDataReader

	/// <summary>
	/// Names "Item" as the default member seen by reflection and late-bound callers.
	/// </summary>
	[System.Reflection.DefaultMember("Item")]
	internal class ReaderFetcher : SelectStatementBuilder
	{
		/// <summary>
		/// Created from the connection, replaced by a schema event, or taken from the data
		/// adapter's select command, either as a clone or as the shared instance itself.
		/// </summary>
		private IDbCommand command;
		private IDataReader reader;
		/// <summary>
		/// IsReady trims the parameter list back to this count before it adds join and key
		/// parameters, so repeated calls do not pile up parameters.
		/// </summary>
		private int baseParameterCount;
		private bool executed;
		/// <summary>
		/// True when the Read at the end of IsReady reached a row; ShouldApply(true) reuses that
		/// row instead of reading again.
		/// </summary>
		private bool hasFirstRow;

		// Set when the command is a clone of the data adapter's select command.
		private bool commandCloned;

		internal ReaderFetcher(VirtualFetcher fetcher, QueryBuilderBase parent, FilterConditions conditions, VirtualFetchInfo info, int start, int count) : base(fetcher, parent, conditions, info, start, count)
		{
		}

		/// <summary>
		/// Picks the command source and final SQL. Example: a DbTable with no adapter, empty
		/// SelectCommandText and a connection keeps the status Continue, so base.Initialize
		/// generates the SQL, which is then written into the new command's text.
		/// </summary>
		internal override void Initialize()
		{
			C1.Data.SchemaObjects.DbTable adbTable = this.context.TableView().Table as C1.Data.SchemaObjects.DbTable;
			IDbCommand dataAdapterSelectCommand = null;
			if (adbTable != null && adbTable.DataAdapter != null) 
			{
            dataAdapterSelectCommand = adbTable.DataAdapter.SelectCommand;
			}
			C1SchemaDef schemaDef = this.context.Session().SchemaDef;

			// The table is mapped to a dbtable
			CommandTypeEnum commandType = adbTable == null ? CommandTypeEnum.Text : adbTable.SelectCommandType;
			// An empty string when the table is not a DbTable; with a connection this keeps the
			// status Continue and lets the SQL be generated.
			this.selectSql = adbTable == null ? "" : adbTable.SelectCommandText;
			C1.Data.SchemaObjects.Connection connection = this.context.Connection();
			// A command is created here only when there is no adapter select command; otherwise
			// command stays null until the adapter command is adopted below.
			if (connection != null && dataAdapterSelectCommand == null) 
			{
				command = connection.CreateCommand(commandType, this.selectSql, false);
			}

			// Make the complete SELECT statement
			object                objCommand = this.command;
			DataSetEventStatusEnum eventStatus = DataSetEventStatusEnum.Continue;
			// Explicit select text, a missing connection or an adapter command each mean the base
			// builder must not generate SQL.
			if (this.selectSql.Length != 0 || connection == null || dataAdapterSelectCommand != null) 
			{
				eventStatus = DataSetEventStatusEnum.Skip;
			}
			if (schemaDef != null) 
			{
				// The handler may change the status, substitute a command object, or rewrite the
				// SQL through the ref arguments.
				eventStatus = schemaDef.OnBeforeGenerateSql(this.context.TableView(), this.filters, 
					eventStatus,  ref objCommand, ref this.selectSql);
			}
			if (eventStatus == DataSetEventStatusEnum.Skip) 
			{
				// With Skip, base.Initialize is not called and built is cleared.
				this.built = false;
				if (objCommand != null) 
				{
					this.command = (IDbCommand)objCommand;
				}
			} 
			else 
			{
				if (connection == null) 
				{
					// Generating SQL needs a connection, so the missing one is reported with the
					// table view's name.
					throw new DbAccessException(ResourceStrings.ConnectFailedTableViewMessage + this.context.TableView().Name, null, this.context.TableView());
				}
				base.Initialize();
			}
			// Snapshot taken before the after-generate event so a rewrite by its handler can be
			// detected in the test below.
			string strSqlCommand = this.selectSql;
			if (schemaDef != null) 
			{
				schemaDef.OnAfterGenerateSql(
					this.context.TableView(), this.filters, 
					eventStatus, ref objCommand, ref this.selectSql, 
					this.SelectList(), this.FromClause(), this.WhereClause(), this.OrderByClause());
			}
			if (objCommand != this.command) 
			{
				this.command = (IDbCommand)objCommand;
			}
			// The SQL is written into the command when it was generated, when the command has no
			// text, or when the after-generate handler changed it; otherwise the command keeps its
			// own text.
			if (this.command != null && (eventStatus != DataSetEventStatusEnum.Skip || 
				this.command.CommandText == null || this.command.CommandText.Length == 0 || this.selectSql != strSqlCommand)) 
			{
				this.command.CommandText = this.selectSql;
			} 
			else if (dataAdapterSelectCommand != null) 
			{
				// A clone can be bound to this context's connection and transaction without
				// touching the adapter's command; a command that cannot be cloned is used as is,
				// and IsReady then locks it around each execution.
				this.commandCloned = false;
				if (dataAdapterSelectCommand is ICloneable) 
				{
					command = ((ICloneable)dataAdapterSelectCommand).Clone() as IDbCommand;
					if (command != null) 
					{
						command.Connection = this.context.Connection().DbConnection;
						command.Transaction = this.context.Connection().DbTransaction;
						this.commandCloned = true;
					}
				} 
				else 
				{
					command = dataAdapterSelectCommand;
				}
			}

			// Store number of parameters so we can remove extra parameters later,
			// which may be added in the OnSchemaSqlCreated event.
			this.baseParameterCount = this.command == null ? 0 : this.command.Parameters.Count;
		}

		/// <summary>
		/// Runs the query for the current block and positions the reader on its first row; the
		/// result says whether such a row exists.
		/// </summary>
		internal override bool IsReady()
		{
			// Close last reader
			if (this.reader != null) 
			{
				this.reader.Close();
				this.reader = null;
			}

			// Do not return any rows
			if (this.hasEmptyResult) 
			{
				return false;
			}	

			// The table is mapped to a dbtable
			C1.Data.SchemaObjects.DbTable adbTable = this.context.TableView().Table as C1.Data.SchemaObjects.DbTable;
			IDbCommand dataAdapterSelectCommand = null;
			if (adbTable != null && adbTable.DataAdapter != null) 
			{
            dataAdapterSelectCommand = adbTable.DataAdapter.SelectCommand;
			}
			bool initTransaction = false;
			// The shared adapter command is locked for the whole bind, execute and unbind span, so
			// concurrent fetchers using the same instance cannot mix up connection, transaction
			// and parameters.
			if (dataAdapterSelectCommand != null && !this.commandCloned) 
			{
				System.Threading.Monitor.Enter(dataAdapterSelectCommand);
			}
			try 
			{
				// The shared command is bound to this context only for this execution; the finally
				// block clears both again.
				if (dataAdapterSelectCommand != null && !this.commandCloned && this.command != null && this.context.Connection() != null) 
				{
					this.command.Connection = this.context.Connection().DbConnection;
					this.command.Transaction = this.context.Connection().DbTransaction;
					initTransaction = true;
				}
				C1SchemaDef schemaDef = this.context.Session().SchemaDef;
				// Without a connection the default is Skip, so nothing executes unless the
				// before-fetch handler changes it; the handler may also hand over its own reader
				// through the ref argument.
				this.eventStatus = (this.context.Connection() == null) ? DataSetEventStatusEnum.Skip : DataSetEventStatusEnum.Continue;
				if (schemaDef != null) 
				{
					this.eventStatus = schemaDef.RaiseBeforeFetch(this.context.Session(), 
						this.context.TableView().Diagram.Name, this.context.TableView(), 
						this.filters, this.eventStatus, this.command, this.selectSql, 
						ref this.reader);
				}
				// On Skip the command is not run and whatever reader the handler supplied is read
				// below.
				if (this.eventStatus != DataSetEventStatusEnum.Skip) 
				{
					// Continue with no command means there is nothing to run, so the result is
					// marked empty for later calls as well.
					if (this.command == null) 
					{
						this.hasEmptyResult = true;
						return false;
					}

					// Remove extra parameters
					while (this.command.Parameters.Count > this.baseParameterCount) 
					{
				 		this.command.Parameters.RemoveAt(this.command.Parameters.Count - 1);
							}

					// Add bookmark parameter
					AliasedViewNode bookmark = this.GetView(0);
					int nParamCount = 0;
					if (this.parentBuilder != null && bookmark.Parent() != null) 
					{
						for (; nParamCount < bookmark.JoinConditions().Count; nParamCount++) 
					{
							JoinField field = (JoinField) bookmark.JoinConditions()[nParamCount];
							C1.Data.SchemaObjects.TableField dataField = field.ParentField;
							JoinField parameterField = this.parentBuilder.FindColumn(dataField, bookmark.Parent().TableView());
							if (parameterField == null) 
							{
								throw new DbAccessException(ResourceStrings.InvalidJoinFieldMessage + dataField.Name);
						}
							IDbDataParameter parameter   = this.command.CreateParameter();
							C1.Data.SchemaObjects.Connection connection = this.context.Connection();
							// The position is the current parameter count and the name is "Param"
							// plus an ordinal; e.g. baseParameterCount 2 gives the first join
							// parameter position 2 and name "Param2".
							parameter.ParameterName = connection.GetFullParamName(
							this.command.Parameters.Count, "Param" + (nParamCount + this.baseParameterCount).ToString(System.Globalization.CultureInfo.InvariantCulture));
							parameter.Value         = parameterField.Value;
							connection.SetNativeDBType(parameter, dataField.NativeDbType, dataField.Type);
							this.command.Parameters.Add(parameter);
						}
				}

					// Concatenate the extra where clause of a partial record set:
					// We need to select the next/previous x rows
					if (this.keyCount != 0) 
				{
						// Create command that will fillup the data table
						SortColumnCollection sortAndWhere = new SortColumnCollection(this.context.Rowset());
						// The sort order decides which column each key value belongs to.
						sortAndWhere.ParseSort(this.fetchInfo.Sort);

						// Check sort
						if (sortAndWhere.Count == 0) 
					{
							RowsetField[] keyFields = this.context.Rowset().GetColumns();
							if (keyFields == null || keyFields.Length != this.fetchInfo.KeyValue.Count) 
							{
								throw new SchemaException(ResourceStrings.VirtualPrimaryKeyMessage, this.context.Rowset().SchemaObject().Name, this.context.Rowset().SchemaObject().GetType());
						}
							for (int k = 0; k < keyFields.Length; k++) 
							{
								sortAndWhere.AddColumn(keyFields[k].FieldName(), false);
							}
					} 
						else 
					{
							// With a sort there must be one key value per sort column, and every
							// sort column must resolve to a rowset column.
							if (sortAndWhere.Count != this.fetchInfo.KeyValue.Count) 
							{
								throw new SchemaException(ResourceStrings.VirtualSortFieldsMessage, this.context.Rowset().SchemaObject().Name, this.context.Rowset().SchemaObject().GetType());
						}
							foreach (SortColumn sortColumn in sortAndWhere) 
							{
								if (sortColumn.ColumnIndex() == -1) 
								{
									throw new SchemaException(ResourceStrings.VirtualSortFieldsMessage, this.context.Rowset().SchemaObject().Name, this.context.Rowset().SchemaObject().GetType());
								}
							}
						}

						// Add parameters for the next fields
						for (int j = 0; j < this.keyCount; j++) 
						{
							SortColumn sortColumn = sortAndWhere.GetSortColumn(j);
							C1.Data.SchemaObjects.TableViewField viewField = this.context.Rowset().GetFieldList().GetColumn(sortColumn.ColumnIndex()).SchemaField() as C1.Data.SchemaObjects.TableViewField;
							if (viewField == null) 
							{
								throw new SchemaException(ResourceStrings.VirtualPrimaryKeyMessage, this.context.Rowset().SchemaObject().Name, this.context.Rowset().SchemaObject().GetType());
						}
							C1.Data.SchemaObjects.TableField dataField = viewField.TableField;
							object value  = this.fetchInfo.KeyValue[j];
							// A null or empty key value adds no parameter and does not advance
							// nParamCount, so later parameter names stay contiguous.
							if (!DbValueHelper.IsNullOrEmptyValue(value)) 
							{
								IDbDataParameter parameter   = this.command.CreateParameter();
								C1.Data.SchemaObjects.Connection connection = this.context.Connection();
								parameter.ParameterName = connection.GetFullParamName(
									this.command.Parameters.Count, 
									"Param" + (nParamCount + this.baseParameterCount).ToString(System.Globalization.CultureInfo.InvariantCulture));
								nParamCount++;
								parameter.Value         = value;
								connection.SetNativeDBType(parameter, dataField.NativeDbType, dataField.Type);
								this.command.Parameters.Add(parameter);
							}
						}
					}
					if (!this.executed) 
					{
						this.executed = true;
					}

					// Execute command
					this.reader = this.command.ExecuteReader();
				}
			} 
			finally 
			{
				// Runs even when an event, parameter building or execution throws, so the shared
				// command is unbound and its lock released.
				if (dataAdapterSelectCommand != null && !this.commandCloned) 
				{
					if (initTransaction && this.command != null) 
				{
						this.command.Transaction = null;
						this.command.Connection = null;
				}
					System.Threading.Monitor.Exit(dataAdapterSelectCommand);
			}
			}
			// Reading the first row here lets ShouldApply(true) take it without another Read.
			this.hasFirstRow = this.reader != null && this.reader.Read();
			return this.hasFirstRow;
		}

		/// <summary>
		/// Reports whether a row is available: the buffered first row when useFirstRow is set and
		/// one was read, otherwise the result of advancing the reader.
		/// </summary>
		internal override bool ShouldApply(bool useFirstRow)
		{
			if (this.hasEmptyResult) 
			{
				return false;
			}
			if (useFirstRow && this.hasFirstRow) 
			{
				return true;
			}
			if (this.reader == null) 
			{
				return false;
			}
			return this.reader.Read();
		}

		/// <summary>
		/// Raises the after-fetch event with the same status, command, SQL and reader used by
		/// IsReady, then closes the reader and disposes the command. The command is left null, so
		/// fetching again needs a new Initialize.
		/// </summary>
		internal override void Reset()
		{
			C1SchemaDef schemaDef = this.context.Session().SchemaDef;
			if (schemaDef != null) 
			{
				schemaDef.RaiseAfterFetch(this.context.Session(), this.context.TableView().Diagram.Name, 
							this.context.TableView(), this.filters, this.eventStatus, this.command, this.selectSql, this.reader);
			}
			if (this.reader != null) 
			{
				this.reader.Close();
				this.reader = null;
			}
			if (this.command != null)
			{
				this.command.Dispose();
				this.command = null;
			}
			this.executed = false;
		}

		/// <summary>
		/// Uses the field's SortOrder as a fixed ordinal, looking the column up by DbName when it
		/// is -1; a column that cannot be found yields DBNull, and found values are converted to
		/// the field's type with the invariant culture.
		/// </summary>
		internal override object GetFieldValue(JoinField joinField)
		{
			// Variables
			int i = joinField.SortOrder();
			if (i == -1) 
			{
				// Find the ordinal by name (if no fixed ordinal is set)
				try 
				{
					// A lookup that throws is swallowed and leaves i at -1.
					i = this.reader.GetOrdinal(joinField.DbName());
				} 
				catch 
				{
				}
			}
			if (i == -1)  
			{
				return Convert.DBNull;
			}
			
			// Get the value
			object objValue = this.reader[i];
			DbValueHelper.ConvertValue(ref objValue, joinField.Field().Type, System.Globalization.CultureInfo.InvariantCulture);
			return objValue;
		}

		#region Accessing Fields (internal)

		/// <summary>
		/// Returns the open reader's field count, or 0 when there is no reader.
		/// </summary>
		internal override int RowCount()
		{
			if (this.reader != null) 
			{
				return this.reader.FieldCount;
			}
			return 0;
		}

		/// <summary>
		/// Returns the raw value at the ordinal with no type conversion, unlike GetFieldValue.
		/// </summary>
		internal override object GetValueAt(int index)
		{
			return this.reader[index];
		}

		#endregion
	}

	#endregion
	#region JDataSetUpdateCommand

	/// <summary>
	/// Base for writing one DbTable's changed rows: the constructor resolves connection and rowset,
	/// and SaveRows collects rows and hands each to ProcessRow in a derived class.
	/// </summary>
	internal abstract class RowUpdateBase
	{
		/// <summary>
		/// Created on first AddRowHandler; a column counts as handled when an entry lists its
		/// TableField among its child fields.
		/// </summary>
		protected ArrayList rowHandlers;
		protected C1.Data.SchemaObjects.Connection connection;

		/// <summary>
		/// Holds a ColumnInfo for every mapped database column; filled once by InitializeColumns on
		/// the first SaveRows.
		/// </summary>
		protected ColumnInfoCollection keyFields   = new ColumnInfoCollection();
		protected UpdateCommitter dataSet;
		/// <summary>
		/// Replaced with a new list on every SaveRows call.
		/// </summary>
		protected ArrayList pendingRows = new ArrayList();
		protected C1.Data.SchemaObjects.DbTable dbTable;

		protected RowsetBase rowView;

		internal abstract void Prepare();
		internal abstract RowEventStatusEnum ProcessRow(DataItem item, UpdateArguments arguments);

		internal RowUpdateBase(UpdateCommitter committer, C1.Data.SchemaObjects.DbTable table, C1.Data.SchemaObjects.ConnectionCollection connections)
		{
			this.dataSet = committer;
			this.dbTable = table;
			this.connection = this.dbTable.Connection;

			// Now make PersistentConnection
			if (this.connection != null && connections != null)
			{
				// A connection of the same name in the passed collection replaces the table's own;
				// when none matches, the table's connection stays.
				C1.Data.SchemaObjects.Connection a_connSchema = connections[this.connection.Name];
				if (a_connSchema != null)
				{
					this.connection = a_connSchema;
				}
			}
	
			// Get the dataset table
			this.rowView = committer.GetDataSet().GetRowset(table);
		}
		
		#region Dataset Commands stuff
		/// <summary>
		/// Handlers added after the first SaveRows are missed by the per-column flag
		/// InitializeColumns records, though HasHandlerForField still searches the live list.
		/// </summary>
		internal void AddRowHandler( CascadeUpdateContext handler )
		{
			if (this.rowHandlers == null)
			{
				this.rowHandlers = new ArrayList();
			}
			this.rowHandlers.Add(handler);
		}
		/// <summary>
		/// addedRows selects the pass: added rows, or deletions and modifications. Returns
		/// SkipAllRemainingRows as soon as ProcessRow asks for it, ErrorsOccured when any processed
		/// row failed, and Continue otherwise.
		/// </summary>
		internal RowEventStatusEnum SaveRows(ref string errorMessage, ref Exception error, bool addedRows)
		{
			// Parse the schemanodes
			if (this.keyFields.Count == 0) 
			{
				this.InitializeColumns();
			}
		
			// Collect rows
			this.pendingRows = new ArrayList();
			this.CollectRows(addedRows);
			
			// Clear all errors
			int i;
			UpdateArguments    v;
			DataItem    item;
			for (i = 0; i < this.pendingRows.Count; i++) 
			{
				v  = (UpdateArguments) this.pendingRows[i];
				item = v.Row;
				// All collected rows lose old errors before any row is processed, so errors from
				// an earlier save do not linger.
				item.RowError = "";
			}
		
			// Save all the tables	
			bool blErrorFree = true;
			bool ignoreUpdateResult = false;
			for (int j = 0; j < this.pendingRows.Count; j++) 
			{
				UpdateArguments a_updateCommandInfo = (UpdateArguments) this.pendingRows[j];
				DataItem    row = a_updateCommandInfo.Row;

				RowEventStatusEnum eventStatus;
				eventStatus = this.ProcessRow(row, a_updateCommandInfo);
				// A failed row always gets its message in RowError, whatever happens to the out
				// parameters.
				if (!a_updateCommandInfo.Succeeded) 
				{
					row.RowError = a_updateCommandInfo.ErrorMessage;
					blErrorFree = false;
					if (a_updateCommandInfo.ErrorMessage.Length != 0) 
					{
						if (!DbValueHelper.IsNullOrEmptyValue(errorMessage))
						{
							// Already an error occured, possibly in the OnReturnStatus event, save it in the DataItem.RowError only.
							ignoreUpdateResult = true;
						}
						else 
						{
							errorMessage = a_updateCommandInfo.ErrorMessage;
							error = a_updateCommandInfo.Error;
						}
					}
				}

				// Make sure that the OnReturnStatus error message is the error message in the DataSet.Update method. 
				if (ignoreUpdateResult) 
				{
					errorMessage = "";
					error = null;
				}
				
				// Rows after this one are not processed and keep their cleared RowError.
				if (eventStatus == RowEventStatusEnum.SkipAllRemainingRows) 
				{
					return RowEventStatusEnum.SkipAllRemainingRows;
				}
			}
			// ErrorsOccured is reported only after every collected row has been processed.
			if (!blErrorFree) 
			{
				return RowEventStatusEnum.ErrorsOccured;
			}
			return RowEventStatusEnum.Continue;
		}

		/// <summary>
		/// Finds the handler covering the column's field, then checks whether it holds a pair for
		/// this row's item, found through the row's primary index in the rowset.
		/// </summary>
		internal bool HasHandlerForField(StorageDataRow row, ColumnInfo columnInfo)
		{
			// Check wether this column is an AutoValue
			CascadeUpdateContext c = this.FindRowHandler(columnInfo.DbField());
			if (c == null) 
			{
				return false;
			}
			CascadeRowPair column = c.FindPair((DataItem)this.rowView.GetItems()[row.GetPrimaryIndex()]);
			return column != null;
		}

		/// <summary>
		/// Takes only DbTableField entries with a database name, pairing each with its rowset
		/// column index and a flag saying whether a row handler covers it.
		/// </summary>
		private void InitializeColumns()
		{
			// Get row names
			foreach (C1.Data.SchemaObjects.TableField tableField in this.dbTable.Fields)
			{
				C1.Data.SchemaObjects.DbTableField dbField = tableField as C1.Data.SchemaObjects.DbTableField;
				if (dbField != null && dbField.DbFieldName.Length != 0)
				{
					// Get the underlying column
					RowsetField field = this.dataSet.GetDataSet().GetField( this.dbTable, dbField);
					ColumnField sColumn = field as ColumnField;

					// Save it
					ColumnInfo a_tnc = new ColumnInfo(this, dbField, sColumn.ColumnIndex(), this.FindRowHandler((tableField)) != null);
					this.keyFields.Add(a_tnc);
				}
			}
		}

		/// <summary>
		/// The non-added pass lists deletions before modifications, so deletes run first. Modified
		/// rows flagged AddedUsingDataAdapter are skipped, and the flag is cleared on every row in
		/// that pass, so the skip lasts for one save only.
		/// </summary>
		private void CollectRows(bool addedRows)
		{
			int count = this.rowView.GetItems().Count;

			// Mark the rows for updating
			if (!addedRows) 
			{
				// Removes
				for (int i = 0; i < count; i++) 
				{
					if (((DataItem)this.rowView.GetItems()[i]).RowState == DataRowStateEnum.Deleted) 
					{
						this.pendingRows.Add(new UpdateArguments((DataItem)this.rowView.GetItems()[i], false, ""));
					}

				}
				// Updates
				for (int j = 0; j < count; j++)  
				{
					if (((DataItem)this.rowView.GetItems()[j]).RowState == DataRowStateEnum.Modified && !((DataItem)this.rowView.GetItems()[j]).AddedUsingDataAdapter) 
					{
						this.pendingRows.Add(new UpdateArguments((DataItem)this.rowView.GetItems()[j], false, ""));
					}
					((DataItem)this.rowView.GetItems()[j]).AddedUsingDataAdapter = false;
				}
			}
			else
			{
				// Adds
				for (int k = 0; k < count; k++)  
				{
					if (((DataItem)this.rowView.GetItems()[k]).RowState == DataRowStateEnum.Added)
					{
						this.pendingRows.Add(new UpdateArguments((DataItem)this.rowView.GetItems()[k], false, ""));
					}
				}
			}
		}

		/// <summary>
		/// Returns the first handler whose child fields include the field, or null when no handlers
		/// exist.
		/// </summary>
		private CascadeUpdateContext FindRowHandler( C1.Data.SchemaObjects.TableField field)
		{
			// Check if this is an autoincrement node
			if (this.rowHandlers == null) 
			{
				return null;
			}
			foreach (CascadeUpdateContext nodeRef in this.rowHandlers)
			{
				if (nodeRef.ChildFields().IndexOf(field) != -1) 
				{
					return nodeRef;
				}
			}
			return null;
		}
		

		internal C1.Data.SchemaObjects.DbTable GetDbTable()
		{
			return this.dbTable;
		}
		internal C1.Data.SchemaObjects.Connection GetConnection()
		{
			return this.connection;
		}

		#endregion
	}

	// Updates to SQL database
	internal abstract class SqlStatementBuilder : RowUpdateBase
	{
		/// <summary>
		/// The builders pass this name to connection.GetSqlParamName with a positional index, so
		/// the connection decides whether placeholders are named or positional.
		/// </summary>
		protected abstract string GetParameterName(bool prefixed, ColumnInfo column, DataRowVersion version, string prefix);

		/// <summary>
		/// Quoted once in the constructor and reused by every builder.
		/// </summary>
		protected string tableName = "";

		internal SqlStatementBuilder(UpdateCommitter committer, C1.Data.SchemaObjects.DbTable table, C1.Data.SchemaObjects.ConnectionCollection connections) : base(committer, table, connections)
		{
			this.tableName = this.dbTable.DbTableName;
			this.QuoteName(ref this.tableName);
		}

		/// <summary>
		/// Lists each insertable column with a non-null value, skipping empty strings for fields
		/// that convert empty to null. Example: A = 1, B null, C "" converting gives "INSERT INTO T
		/// (A) VALUES (p0)". With no values at all, DEFAULT VALUES or "(first column) VALUES
		/// (DEFAULT)" is used, depending on the dialect.
		/// </summary>
		protected string BuildInsertSql(bool prefixed, StorageDataRow row)
		{
			string strInsert = "INSERT INTO " + this.tableName;
			int    blFound   = 0;
			StringCollection nameSqltable = new StringCollection();
			// The first insertable column is used when no value is given at all.
			ColumnInfo defrow = null;

			foreach (ColumnInfo dc in this.keyFields)
			{
				if (dc.IsInsertable(row)) 
				{
					if (defrow == null) 
					{
						defrow = dc;
					}
					object value = row[dc.ColumnIndex()];
					if (!System.Convert.IsDBNull(value) && value != null) 
					{
						// Do not insert empty strings into fields that store them as null
						if (value is string && ((string)value).Length == 0 && dc.DbField() != null) 
						{
							RowsetField dtn = this.rowView.GetFieldList().FindColumn(dc.DbField().Name);
							if (dtn != null && dtn.ShouldConvertEmptyToNull()) 
							{
								// Skip this column
								continue;
							}
						}
						// The post-increment makes the first column open the parenthesis and later
						// ones add a comma.
						if (blFound++ > 0) 
						{
							strInsert += ", ";
						} 
						else 
						{
							strInsert += " (";
						}
					strInsert += this.GetQuotedFieldName(dc);
						nameSqltable.Add(this.GetParameterName(prefixed, dc, System.Data.DataRowVersion.Current, ""));
					}
				}
			}
			if (blFound == 0) 
			{
				if (this.connection.SqlInfo.DefaultInInsertValues)
				{
					if (defrow == null) 
					{
						string errmesg = ResourceStrings.NoInsertFieldsMessage + this.dbTable.Name;
						throw new DbAccessException(errmesg);
					}

					strInsert += " (" + this.GetQuotedFieldName(defrow) + ") VALUES (DEFAULT)";
				}
				else
				{
					strInsert += " DEFAULT VALUES";
				}
			} 
			else 
			{
				strInsert += ") VALUES (";
				for (int n = 0; n < nameSqltable.Count; n++) 
				{
					if (n != 0) 
					{
						strInsert += ", ";
					}
					// The nth placeholder takes position n and the nth collected name, matching
					// the column order above.
					strInsert += this.connection.GetSqlParamName(n, nameSqltable[n]);
				}
				strInsert += ")";
			}
			return strInsert;
		}

		/// <summary>
		/// Builds the WHERE from delete-locator columns using original values; a null original
		/// becomes IS NULL with no parameter, and a parameter's position is its column's index
		/// among the locators.
		/// </summary>
		protected string BuildDeleteSql(bool prefixed, StorageDataRow row)
		{
			// Where clause
			string strWhere = "DELETE FROM " + this.tableName + " WHERE ";
			int    blFound  = 0;
			foreach (ColumnInfo dc in this.keyFields)
			{
				if (dc.IsDeleteLocator(row)) 
				{
					if (blFound++ > 0) 
					{
						strWhere += " AND ";
					}
					if (System.Convert.IsDBNull(row[dc.DbField().Name, System.Data.DataRowVersion.Original]) == true) 
					{
						strWhere += this.GetQuotedFieldName(dc) + " IS NULL";
					}
					else
					{
						string name = this.GetParameterName(prefixed, dc, System.Data.DataRowVersion.Original, "");
						strWhere += this.GetQuotedFieldName(dc) + " = " + this.connection.GetSqlParamName(blFound - 1, name);
					}
				}
			}
			// Without locator columns the statement is refused, so a DELETE never runs without a
			// WHERE.
			if (blFound == 0) 
			{
				string errmesg = ResourceStrings.NoDeleteLocateFieldsMessage + this.dbTable.Name;
				throw new DbAccessException(errmesg);
			}
			return strWhere;
		}

		/// <summary>
		/// SET uses updatable columns' current values; an empty string means nothing needs
		/// updating. WHERE uses locators' original values with the "C1DataUpdateWhere_" prefix, so
		/// names differ from SET parameters of the same column, and positions continue after SET,
		/// e.g. two SET columns put the first locator at 2.
		/// </summary>
		protected string BuildUpdateSql(bool prefixed, StorageDataRow row)
		{
			// Update statement
			string strUpdate = "UPDATE " + this.tableName + " SET ";
			int    blFound = 0;
			foreach (ColumnInfo dc in this.keyFields)
			{
				if (dc.IsUpdatable(row)) 
				{
					if (blFound++ > 0) 
					{
						strUpdate += ", ";
					}
			strUpdate += this.GetQuotedFieldName(dc);
					
					string name     = this.GetParameterName(prefixed, dc, System.Data.DataRowVersion.Current, "");
					strUpdate += " = " + this.connection.GetSqlParamName(blFound - 1, name);
				}
			}
			if (blFound == 0) 
			{
				return "";
			}
			strUpdate += " WHERE ";
			
			int count1 = blFound;
			
			// Where clause
			blFound = 0;
			foreach (ColumnInfo dc in this.keyFields)
			{
				if (dc.IsUpdateLocator(row)) 
				{
					if (blFound++ > 0) 
					{
						strUpdate += " AND ";
					}
					if (System.Convert.IsDBNull(row[dc.DbField().Name, System.Data.DataRowVersion.Original]) == true) 
					{
						strUpdate +=  this.GetQuotedFieldName(dc)+ " IS NULL"; 
					}
					else
					{
						string name = this.GetParameterName(prefixed, dc, System.Data.DataRowVersion.Original, "C1DataUpdateWhere_");
						strUpdate +=  this.GetQuotedFieldName(dc) + " = " + this.connection.GetSqlParamName(count1 + blFound - 1, name); 
					}
				}
			}
			if (blFound == 0) 
			{
				string errmesg = ResourceStrings.NoUpdateLocateFieldsMessage + this.dbTable.Name;
				throw new DbAccessException(errmesg);
			}

			// Done
			return strUpdate;
		}

		/// <summary>
		/// Builds the refresh query after a save: modified rows select only columns refreshed after
		/// update, added rows those refreshed after insert, other states every column. Primary key
		/// columns form the WHERE, using the original value for an edited key that is not updatable
		/// and the current value otherwise.
		/// </summary>
		protected string BuildSelectSql(bool prefixed, StorageDataRow row)
		{
			int    blColumn = 0;

			string sql = "SELECT ";
			bool edit  = row.RowState == System.Data.DataRowState.Modified;
			bool insert= row.RowState == System.Data.DataRowState.Added;
			// Select columns
			foreach (ColumnInfo dc in this.keyFields)
			{
				if (edit && !dc.IsRefreshedAfterUpdate(row)) 
				{
					continue;
				}
				if (insert && !dc.IsRefreshedAfterInsert(row)) 
				{
					continue;
				}
				if (blColumn++ > 0) 
				{
					sql += ", ";
				}
				sql += this.GetQuotedFieldName(dc);
			}

			// From clause
			sql += " FROM " + this.tableName + " WHERE ";

			// Where clause
			blColumn = 0;
			foreach (ColumnInfo dc in this.keyFields)
			{
				if (dc.DbField().PrimaryKey == false) 
				{
					continue;
				}
				if (blColumn++ > 0) 
				{
					sql += " AND ";
				}
				
				bool useOriginal = edit && !dc.IsUpdatable(row);
				string name = this.GetParameterName(prefixed, dc, useOriginal ? System.Data.DataRowVersion.Original : System.Data.DataRowVersion.Current, "");
				sql += this.GetQuotedFieldName(dc) + " = " + this.connection.GetSqlParamName(blColumn - 1, name);
			}
			return sql;
		}

		/// <summary>
		/// Counts rows matching the original values: modified rows use update locators, deleted
		/// rows delete locators, other states every column; null originals become IS NULL.
		/// </summary>
		protected string BuildCountSql(bool prefixed, StorageDataRow row)
		{
			string strVerify = "SELECT COUNT(*) FROM " + this.tableName + " WHERE ";
			bool edit  = row.RowState == System.Data.DataRowState.Modified;
			bool delete= row.RowState == System.Data.DataRowState.Deleted;

			int    blFound = 0;
			foreach (ColumnInfo dc in this.keyFields)
			{
				if (edit && !dc.IsUpdateLocator(row)) 
				{
					continue;
				}
				if (delete && !dc.IsDeleteLocator(row)) 
				{
					continue;
				}
				if (blFound++ > 0) 
				{
					strVerify += " AND ";
				}
				if (System.Convert.IsDBNull(row[dc.DbField().Name, System.Data.DataRowVersion.Original]) == true) 
				{
					strVerify += this.GetQuotedFieldName(dc) + " IS NULL"; 
				}
				else
				{
					string name = this.GetParameterName(prefixed, dc, System.Data.DataRowVersion.Original, "");
					strVerify += this.GetQuotedFieldName(dc) + " = " + this.connection.GetSqlParamName(blFound - 1, name); 
				}
			}
			if (blFound == 0) 
			{
				string errmesg = ResourceStrings.NoUpdateLocateFieldsMessage + this.dbTable.Name;
				throw new DbAccessException(errmesg);
			}
			return strVerify;
		}

		/// <summary>
		/// Takes the first column that is autoincremented on the server, returns its schema name
		/// through fieldName, and returns the identity query; both are empty when there is no such
		/// column.
		/// </summary>
		protected string BuildAutoIncrementSql( ref string fieldName)
		{
			fieldName = "";
			string targetColumnNameSql = "";
			string targetTableNameSql = "";
			string targetSequenceName = "";
			foreach (ColumnInfo dc in this.keyFields)
			{
				if (dc.DbField().AutoIncrement == C1.Data.SchemaObjects.AutoIncrementEnum.Server || 
					dc.DbField().AutoIncrement == C1.Data.SchemaObjects.AutoIncrementEnum.ClientAndServer) 
				{
					fieldName = dc.DbField().Name;
					targetColumnNameSql = dc.DbField().DbFieldName;
					targetTableNameSql = ((C1.Data.SchemaObjects.DbTable)dc.DbField().Table).DbTableName;
					targetSequenceName = dc.DbField().AutoIncrementSequenceName;
					break;
				}
			}

			if (fieldName.Length != 0) 
			{
				IdentifierHelper.QuoteIfNeeded(ref targetColumnNameSql, connection.SqlInfo.LeftNameQuotationMark, connection.SqlInfo.RightNameQuotationMark, false);
				IdentifierHelper.QuoteIfNeeded(ref targetTableNameSql, connection.SqlInfo.LeftNameQuotationMark, connection.SqlInfo.RightNameQuotationMark, false);
				string selectCommand = this.BuildIdentityQuery(targetSequenceName, targetTableNameSql, targetColumnNameSql);
				return selectCommand;
			}

			return "";
		}
		
		/// <summary>
		/// Fills the connection's identity template. With a sequence name the template is
		/// uppercased, then %AUTOINCREMENTSEQUENCENAME% or else %% is replaced, and with neither
		/// the sequence name becomes the whole query; e.g. "select %%" with "seq" gives "SELECT
		/// seq". Without a sequence name the template keeps its case, so only uppercase table and
		/// column tokens match.
		/// </summary>
		protected string BuildIdentityQuery(string sequenceName, string tableNameSql, string columnNameSql)
		{
			// Variables
			string selectCommand = connection == null ? "" : connection.SqlInfo.IdentityColumnLastValueSelect;

			// Fully Qualified sequenceName
			if (sequenceName != null && sequenceName.Length != 0) 
			{
				selectCommand = selectCommand.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				string tokenToSearch = "%AUTOINCREMENTSEQUENCENAME%";
				if (selectCommand.IndexOf(tokenToSearch) >= 0) 
				{
					selectCommand = selectCommand.Replace(tokenToSearch, sequenceName);
				} 
				else 
				{
					tokenToSearch = "%%";
					if (selectCommand.IndexOf(tokenToSearch) >= 0) 
					{
						selectCommand = selectCommand.Replace(tokenToSearch, sequenceName);
					} 
					else 
					{
						selectCommand = sequenceName;
					}
				}
			}

			// tablename
			if (tableNameSql != null && tableNameSql.Length != 0) 
			{
				string tokenToSearch = "%TABLENAME%";
				if (selectCommand.IndexOf(tokenToSearch) >= 0) 
				{
					selectCommand = selectCommand.Replace(tokenToSearch, tableNameSql);
				}
			}

			// column
			if (columnNameSql != null && columnNameSql.Length != 0) 
			{
				string tokenToSearch = "%AUTOINCREMENTCOLUMNNAME%";
				if (selectCommand.IndexOf(tokenToSearch) >= 0) 
				{
					selectCommand = selectCommand.Replace(tokenToSearch, columnNameSql);
				}
			}

			return selectCommand;
		}

		/// <summary>
		/// Empty without a connection, which leaves names unquoted unless QuoteIdentifierWith adds
		/// marks by itself.
		/// </summary>
		private string LeftQuote()
		{
			if (connection != null) 
			{
				return connection.SqlInfo.LeftNameQuotationMark;
			}
			return "";
		}
		private string RightQuote()
		{
			if (connection != null) 
			{
				return connection.SqlInfo.RightNameQuotationMark;
			}
			return "";
		}

		/// <summary>
		/// AlwaysEscapeNames forces quoting even for names that would not otherwise need it.
		/// </summary>
		private void QuoteName(ref string name)
		{
			SelectStatementBuilder.QuoteIdentifierWith(ref name, LeftQuote(), RightQuote(), (connection != null && connection.SqlInfo.AlwaysEscapeNames));
		}

		/// <summary>
		/// Quotes the database column name, not the schema field name.
		/// </summary>
		private string GetQuotedFieldName(ColumnInfo column)
		{
			string name = column.DbField().DbFieldName;
	QuoteName(ref name);
			return name;
		}
	}
	#endregion
}
