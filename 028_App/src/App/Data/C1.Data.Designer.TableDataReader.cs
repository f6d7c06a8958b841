/*
 * Builds or obtains a SELECT command for one table view, runs it, and serves the values of the
 * returned rows. Initialize chooses the command. It is the adapter's select command, one created
 * from the connection, or one supplied by schema event handlers. The SQL is either generated by
 * the base builder or taken as it stands. IsReady must follow Initialize. It closes any earlier
 * reader, adds parent-join and key parameters after the command's own ones, executes the command
 * and reads the first row. ShouldApply advances through the rows, GetFieldValue and GetValueAt
 * read the current row, and Reset raises the after-create event, closes the reader and disposes a
 * command that is not the adapter's own.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using SO = C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Reads the rows of a table through a database command.
	/// </summary>
	[DefaultMember("Item")]
	internal class TableDataReader : SelectStatementBuilder
	{
		/// <summary>
		/// The command run by IsReady. It may be created from the connection, supplied by a schema
		/// handler, a clone of the adapter's select command, or that adapter command itself.
		/// </summary>
		private IDbCommand command;
		private IDataReader reader;
		/// <summary>
		/// Parameter count of the command when Initialize finishes. IsReady trims back to this
		/// count before adding its own parameters, so repeated calls do not pile them up.
		/// </summary>
		private int cmdParamCount;
		private bool executed;
		/// <summary>
		/// True when IsReady already consumed the first row, so that ShouldApply(true) can hand
		/// that row over without reading again.
		/// </summary>
		private bool firstRowRead;
		/// <summary>
		/// True only when the command is a clone of the adapter's select command. Such a clone
		/// belongs to this reader alone, so IsReady skips locking it and Reset disposes it.
		/// </summary>
		private bool ownsCommand;

		/// <summary>
		/// Initializes a new instance of the TableDataReader class.
		/// </summary>
		internal TableDataReader(
			VirtualFetcher fetcher, QueryBuilderBase session, FilterConditions filter, 
			VirtualFetchInfo fetchInfo, int start, int count)
			: base(fetcher, session, filter, fetchInfo, start, count)
		{
		}

		internal override void Initialize()
		{
			SO.DbTable dbTable = context.TableView.Table as SO.DbTable;
			IDbCommand adapterSelectCommand = null;
			if (dbTable != null && dbTable.DataAdapter != null)
			{
				adapterSelectCommand = dbTable.DataAdapter.SelectCommand;
			}

			C1SchemaDef schemaDef = context.Session.SchemaDef;
			// With no DbTable the command type is Text and selectSql starts empty, so the base
			// builder generates the SQL unless a handler returns Skip.
			CommandTypeEnum commandType = dbTable == null ? 
				CommandTypeEnum.Text : dbTable.SelectCommandType;
			selectSql = dbTable == null ? "" : dbTable.SelectCommandText;
			SO.Connection connection = context.Connection;

			// A command is created from the connection only when the adapter has no select
			// command. Otherwise command stays null here, unless a handler supplies one.
			if (connection != null && adapterSelectCommand == null)
			{
				command = connection.CreateCommand(commandType, selectSql, false);
			}

			object cmdObject = command;

			DataSetEventStatusEnum status = DataSetEventStatusEnum.Continue;
			// Generation is skipped by default when the table carries its own SQL, when there is
			// no connection, or when an adapter command exists. The before-generate handler may
			// override this status and replace both the command and the SQL.
			if (selectSql.Length > 0 || connection == null || adapterSelectCommand != null)
			{
				status = DataSetEventStatusEnum.Skip;
			}

			if (schemaDef != null)
			{
				status = schemaDef.OnBeforeGenerateSql(
					context.TableView, filters, status, ref cmdObject, ref selectSql);
			}

			// On Skip, built is cleared and the base builder is not run. A command object returned
			// by the handler is adopted.
			if (status == DataSetEventStatusEnum.Skip)
			{
				built = false;

				if (cmdObject != null)
				{
					command = (System.Data.IDbCommand)cmdObject;
				}
			}
			else
			{
				// Generating SQL needs a connection. When the status is Continue and there is no
				// connection, this throws with the table view's name.
				if (connection == null)
				{
					throw new DbAccessException(
						Messages.ConnectFailedTableViewError + context.TableView.Name, (SO.Connection)null, context.TableView);
				}
				base.Initialize();
			}

			// Keeps the SQL from before the after-generate handler, so a change made by that
			// handler can be detected below.
			string prevSql = selectSql;
			if (schemaDef != null)
			{
				schemaDef.OnAfterGenerateSql(
					context.TableView, filters, status, 
					ref cmdObject, ref selectSql, SelectList, FromClause, WhereClause, OrderByClause);
			}
			if (cmdObject != command)
			{
				command = (System.Data.IDbCommand)cmdObject;
			}
			// The SQL is written into the command when it was generated, when the command has no
			// text, or when the handler changed it. The adapter branch is reached only when no
			// command exists, or a skipped command keeps its unchanged text.
			if (command != null &&
				(status != DataSetEventStatusEnum.Skip || 
				command.CommandText == null || command.CommandText.Length == 0 ||
				selectSql != prevSql))
			{
				command.CommandText = selectSql;
			}
			else if (adapterSelectCommand != null)
			{
				ownsCommand = false;
				// A cloneable adapter command is cloned and bound to this connection and
				// transaction, which makes the clone this reader's own. Otherwise the shared
				// command is bound for each fetch under the lock in IsReady.
				if (((object)adapterSelectCommand) is System.ICloneable)
				{
					command = ((System.ICloneable)adapterSelectCommand).Clone() as System.Data.IDbCommand;
					if (command != null)
					{
						if (connection != null)
						{
							command.Connection = connection.DbConnection;
							command.Transaction = connection.DbTransaction;
						}
						ownsCommand = true;
					}
				}
				else
				{
					command = adapterSelectCommand;
				}
			}

			cmdParamCount = command == null ? 0 : command.Parameters.Count;
		}

		/// <summary>
		/// Executes the command and opens the data reader.
		/// Returns true if the data reader has rows.
		/// </summary>
		internal override bool IsReady()
		{
			// Closing a reader left by an earlier call lets IsReady run the command again.
			if (reader != null)
			{
				reader.Close();
				reader = null;
			}
			// Once hasEmptyResult is set, every later call returns false at once.
			if (hasEmptyResult)
			{
				return false;
			}

			SO.DbTable dbTable = context.TableView.Table as SO.DbTable;
			IDbCommand adapterSelectCommand = null;
			if (dbTable != null && dbTable.DataAdapter != null)
			{
				adapterSelectCommand = dbTable.DataAdapter.SelectCommand;
			}

			// Lock during the fetch operation.
			bool releaseCommand = false;
			// A shared adapter command is locked for the whole fetch, because its connection and
			// transaction are set here and cleared in the finally block. Other readers on the same
			// adapter wait.
			if (adapterSelectCommand != null && !ownsCommand)
			{
				System.Threading.Monitor.Enter(adapterSelectCommand);
			}
			try
			{
				if (adapterSelectCommand != null && !ownsCommand && command != null && 
					context.Connection != null)
				{
					command.Connection = context.Connection.DbConnection;
					command.Transaction = context.Connection.DbTransaction;
					releaseCommand = true;
				}

				C1SchemaDef schemaDef = context.Session.SchemaDef;
				// Without a connection the default status is Skip. The before-create handler can
				// change the status and can also supply the reader itself through the ref
				// argument.
				eventStatus = context.Connection == null ? 
					DataSetEventStatusEnum.Skip : DataSetEventStatusEnum.Continue;
				if (schemaDef != null)
				{
					eventStatus = schemaDef.HandleBeforeReaderCreate(
						context.Session, context.TableView.Diagram.Name, 
						context.TableView, filters, eventStatus, command, selectSql, ref reader);
				}
				if (eventStatus != DataSetEventStatusEnum.Skip)
				{
					// With no command there is nothing to execute, and the result is marked empty
					// for later calls as well.
					if (command == null)
					{
						hasEmptyResult = true;
						return false;
					}

					// Cut off any previous parameters.
					while (command.Parameters.Count > cmdParamCount)
					{
						command.Parameters.RemoveAt(command.Parameters.Count - 1);
					}

					// Add the parent row parameters.
					TableSource paramSource = (TableSource)this.views[0];
					int cmdParamNr = 0;
					// Adds one parameter per join condition, bound to the parent builder's current
					// value of the parent field. Names continue after the command's own
					// parameters: with cmdParamCount 2, the first name is built from "Param2".
					if (parentBuilder != null && paramSource.Parent != null)
					{
						for (; cmdParamNr < paramSource.JoinConditions.Count; cmdParamNr++)
						{
							SO.TableField tableField = paramSource.JoinConditions[cmdParamNr].ParentField;
							JoinField fieldLink = parentBuilder.FindColumn(
								tableField, paramSource.Parent.TableView);
							if (fieldLink == null)
							{
								throw new DbAccessException(
									Messages.InvalidJoinFieldError + tableField.Name);
							}
							System.Data.IDbDataParameter param = command.CreateParameter();
							SO.Connection conn = context.Connection;
							param.ParameterName = conn.GetFullParamName(
								command.Parameters.Count, 
								"Param" + (cmdParamNr + cmdParamCount).ToString(
								CultureInfo.InvariantCulture));
							param.Value = fieldLink.Value;
							conn.SetNativeDBType(param, tableField.NativeDbType, tableField.Type);
							command.Parameters.Add(param);
						}
					}

					// Add the key value parameters.
					if (keyCount != 0)
					{
						// With no sort, every rowset column becomes a sort key, and their count
						// must equal the number of key values. With a sort, its count must match
						// and every entry must resolve to a column ordinal.
						KeyIndex sort = new KeyIndex(context.Rowset);
						sort.SetSort(fetchInfo.Sort);
						if (sort.Count == 0)
						{
							EntityItem[] keyfields = context.Rowset.GetColumns();
							if (keyfields == null || keyfields.Length != fetchInfo.KeyValue.Count)
							{
								throw new SchemaException(Messages.VirtualPrimaryKeyError,
									context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
							}
							foreach (EntityItem keyfield in keyfields)
							{
								sort.Add(keyfield.Name, false);
							}
						}
						else
						{
							if (sort.Count != fetchInfo.KeyValue.Count)
							{
								throw new SchemaException(Messages.VirtualSortFieldsError,
									context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
							}
							foreach (IndexEntry sortString in sort)
							{
								if (sortString.GetOrdinal() == -1)
								{
									throw new SchemaException(Messages.VirtualSortFieldsError,
										context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
								}
							}
						}

						// Only the first keyCount key values become parameters. Empty values
						// are skipped without advancing cmdParamNr, so the parameter names stay
						// contiguous.
						for (int i = 0; i < keyCount; i++)
						{
							IndexEntry sortString = sort.GetItem(i);
							// Each key column must map to a table view field, whose table field
							// supplies the native database type of the parameter.
							SO.TableViewField tableViewField = context.Rowset.GetColumnList().GetItem(sortString.GetOrdinal()).GetSchemaField() as SO.TableViewField;
							if (tableViewField == null)
							{
								throw new SchemaException(Messages.VirtualPrimaryKeyError,
									context.Rowset.GetTable().Name, context.Rowset.GetTable().GetType());
							}
							SO.TableField tableField = tableViewField.TableField;
							object fieldVal = fetchInfo.KeyValue[i];
							if (!DbValueHelper.IsNullOrEmptyValue(fieldVal))
							{
								System.Data.IDbDataParameter param = command.CreateParameter();
								SO.Connection conn = context.Connection;
								param.ParameterName = conn.GetFullParamName(
									command.Parameters.Count,
									"Param" + (cmdParamNr + cmdParamCount).ToString(
									CultureInfo.InvariantCulture));
								cmdParamNr++;
								param.Value = fieldVal;
								conn.SetNativeDBType(param, tableField.NativeDbType, tableField.Type);
								command.Parameters.Add(param);
							}
						}
					}
					if (!executed)
					{
						executed = true;
					}
					reader = command.ExecuteReader();
				}
			}
			finally
			{
				// The shared command is detached from the connection and transaction before the
				// lock is released, even when execution throws.
				if (adapterSelectCommand != null && !ownsCommand)
				{
					if (releaseCommand && command != null)
					{
						command.Transaction = null;
						command.Connection = null;
					}
					System.Threading.Monitor.Exit(adapterSelectCommand);
				}
			}

			// Reads the first row now, so that the caller learns whether any row exists.
			// ShouldApply(true) then reuses this row.
			firstRowRead = reader != null && reader.Read();
			return firstRowRead;
		}

		/// <summary>
		/// Returns true for each row to process. With reuseFirstRow, the row already read by
		/// IsReady is returned without another Read; otherwise the reader advances.
		/// </summary>
		internal override bool ShouldApply(bool reuseFirstRow)
		{
			if (hasEmptyResult)
			{
				return false;
			}
			if (reuseFirstRow && firstRowRead)
			{
				return true;
			}
			if (reader == null)
			{
				return false;
			}
			return reader.Read();
		}

		/// <summary>
		/// The after-command handler runs before the reader is closed, so it can still inspect the
		/// reader. The command is disposed here, except an adapter command used directly
		/// without a clone.
		/// </summary>
		internal override void Reset()
		{
			C1SchemaDef schemaDef = context.Session.SchemaDef;
			if (schemaDef != null)
			{
				schemaDef.HandleReaderCreated(
					context.Session, context.TableView.Diagram.Name,
					context.TableView, filters, eventStatus, command, selectSql, reader);
			}

			if (reader != null)
			{
				reader.Close();
				reader = null;
			}

			// Disposed when the command is a clone, when there is no adapter, or when it is not
			// the adapter's select command object. The reference is cleared in every case.
			if (command != null)
			{
				SO.DbTable dbTable = context.TableView.Table as SO.DbTable;
				if (ownsCommand || dbTable == null || dbTable.DataAdapter == null ||
					!object.ReferenceEquals(command, dbTable.DataAdapter.SelectCommand))
				{
					command.Dispose();
				}
				command = null;
			}
			executed = false;
		}

		/// <summary>
		/// Gets the value of a field in the data reader.
		/// </summary>
		internal override object GetFieldValue(JoinField name)
		{
			// A SortOrder of -1 means the column is looked up by name. A failed lookup is ignored
			// and the value comes back as DBNull instead of throwing an exception.
			int index = name.SortOrder;
			if (index == -1)
			{
				try
				{
					index = reader.GetOrdinal(name.DbName);
				}
				catch
				{
				}
			}
			if (index == -1)
			{
				return Convert.DBNull;
			}
			object retVal = reader[index];
			// The raw reader value is converted to the field's declared type, using the invariant
			// culture.
			DbValueHelper.ConvertValue(ref retVal, name.Field.Type, CultureInfo.InvariantCulture);
			return retVal;
		}

		/// <summary>
		/// Gets the number of fields in the data reader.
		/// </summary>
		internal override int RowCount
		{
			// Returns the number of columns in the open result, not a row count. The value is zero
			// before IsReady and after Reset.
			get
			{
				if (reader == null)
				{
					return 0;
				}
				return reader.FieldCount;
			}
		}

		/// <summary>
		/// Gets the value of a field in the data reader.
		/// </summary>
		internal override object GetValueAt(int index)
		{
			// Returns the raw value without the type conversion done in GetFieldValue. Needs a
			// reader opened by IsReady.
			return reader[index];
		}
	}
}
