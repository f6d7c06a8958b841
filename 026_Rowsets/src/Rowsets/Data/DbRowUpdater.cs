/*
 * Writes one added, modified or deleted data row back to its database table, either through the
 * table's own data adapter command or through SQL text and parameters built by the inherited
 * statement builder. ProcessRow picks or builds the cached insert, delete or update command for
 * the row's state and hands it to ExecuteRow. ExecuteRow binds values, raises the before and after
 * row events (which may swap commands), runs the statement, runs a concurrency check when nothing
 * was affected, and can re-read the row. Cached commands and the shared parameter list persist
 * from row to row until Prepare or a command swap disposes the commands.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Threading;

namespace C1.Data
{
	internal class DbRowUpdater:SqlStatementBuilder
	{

		#region DataSet

		// Ado.Net built-in commands

		private System.Data.IDbCommand insertCommand = null;
		private System.Data.IDbCommand deleteCommand = null;
		private System.Data.IDbCommand updateCommand = null;
		/// <summary>
		/// Cached select commands that re-read a row after an insert or an update; each keeps its
		/// text and parameters between rows.
		/// </summary>
		private System.Data.IDbCommand insertRefreshCommand = null;
		private System.Data.IDbCommand updateRefreshCommand = null;
		/// <summary>
		/// Cached count query run after an update or delete affected no rows, to tell a concurrency
		/// conflict apart from other failures.
		/// </summary>
		private System.Data.IDbCommand  concurrencyCheckCommand=null;
		/// <summary>
		/// Collects the parameters created while a Build…Sql method runs with true; it is cleared
		/// before each such run and then copied into the target command, so it holds only the
		/// latest statement's parameters.
		/// </summary>
		protected ArrayList parameters = new ArrayList();
		internal DbRowUpdater(UpdateCommitter committer,C1.Data.SchemaObjects.DbTable table,C1.Data.SchemaObjects.ConnectionCollection connections):base(committer,table,connections)
		{
		}
		/// <summary>
		/// Disposes and forgets every cached command, so the next row processed rebuilds its
		/// command text and parameters from scratch.
		/// </summary>
		internal override void Prepare()
		{
			DisposeCommands();
		}

		private void DisposeCommands()
		{
			if (insertCommand != null)
				insertCommand.Dispose();
			insertCommand = null;
			if (deleteCommand != null)
				deleteCommand.Dispose();
			deleteCommand = null;
			if (updateCommand != null)
				updateCommand.Dispose();
			updateCommand = null;
			if (insertRefreshCommand != null)
				insertRefreshCommand.Dispose();
			insertRefreshCommand = null;
			if (updateRefreshCommand != null)
				updateRefreshCommand.Dispose();
			updateRefreshCommand = null;
			if (concurrencyCheckCommand != null)
				concurrencyCheckCommand.Dispose();
			concurrencyCheckCommand = null;
		}

		/// <summary>
		/// Returns the bare name, prefix plus field name made into an identifier; when
		/// createParameter is true it also creates an input parameter sized, typed and sourced from
		/// the column and version, and appends it to the parameters list.
		/// </summary>
		protected override string GetParameterName(bool createParameter, ColumnInfo column, DataRowVersion version, string prefix)
		{
			string name;
			
			name = prefix + column.GetField().Name;
			name = IdentifierHelper.ToIdentifier(name);

			if(createParameter)
			{
				System.Data.IDbDataParameter parameter = connection.CreateParameter();
				// The current list count is the parameter's ordinal: the first parameter of a
				// statement gets 0, the second 1, and so on, and the connection uses it when
				// forming the full name.
				parameter.ParameterName = connection.GetFullParamName(this.parameters.Count, name);
				parameter.Size = column.GetField().MaxLength;
				parameter.Direction = ParameterDirection.Input;
				parameter.Precision = column.GetField().Precision;
				parameter.Scale = column.GetField().Scale;
				parameter.SourceColumn = column.GetField().Name;
				parameter.SourceVersion = version;
				connection.SetNativeDBType(parameter, column.GetField().NativeDbType, column.GetField().Type);
				this.parameters.Add(parameter);
			}
			return name;
		}

		/// <summary>
		/// Only added, deleted and modified rows reach the database; other states return Continue.
		/// When the table's adapter already has the matching command, no SQL is built and
		/// ExecuteRow uses the adapter instead.
		/// </summary>
		internal override RowEventStatusEnum ProcessRow(DataItem item,UpdateArguments args)
		{
			StorageDataRow row = item.StorageRow;
			System.Data.IDbDataAdapter adapter = dbTable.DataAdapter;

			string sql;

			switch(row.RowState)
			{
				case DataRowState.Added:
					if (connection != null)
					{
						if (dbTable.DbTableName.Length > 0)
						{
							if (adapter == null ||
								adapter.InsertCommand == null)
							{
								// Text is built first without parameters; parameters are rebuilt
								// only when the text differs from the cached command's, so rows
								// producing the same SQL reuse the existing parameter objects and
								// only receive new values.
								sql = this.BuildInsertSql(false, row);
								if (insertCommand == null)
									insertCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
								if (sql != insertCommand.CommandText)
								{
									insertCommand.CommandText = sql;
									insertCommand.Parameters.Clear();
									this.parameters.Clear();
									this.BuildInsertSql(true, row);
									foreach(IDbDataParameter p in this.parameters)
									{
										insertCommand.Parameters.Add(p);
									}
								}
							}
						}
					}
					return ExecuteRow(item, insertCommand, dbTable.UpdateRefreshMode,args);

				case DataRowState.Deleted:
					if (connection != null)
					{
						if (dbTable.DbTableName.Length > 0)
						{
							if (adapter == null ||
								adapter.DeleteCommand == null)
							{
								sql = this.BuildDeleteSql(false, row);
								if (deleteCommand == null)
									deleteCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
								if (sql != deleteCommand.CommandText)
								{
									deleteCommand.CommandText = sql;
									deleteCommand.Parameters.Clear();
									this.parameters.Clear();
									this.BuildDeleteSql(true, row);
									foreach(IDbDataParameter p in this.parameters)
									{
										deleteCommand.Parameters.Add(p);
									}
								}
							}
						}
					}
					// Deletes always pass Never as refresh mode, so no select follows a delete.
					return ExecuteRow(item, deleteCommand, C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Never,args);

				case DataRowState.Modified:
					if(connection !=null)
					{
						if (dbTable.DbTableName.Length > 0)
						{
							if (adapter == null ||
								adapter.UpdateCommand == null)
							{
								sql = this.BuildUpdateSql(false,row);
								if (sql.Length == 0)
								{
									// Nothing to update
										return RowEventStatusEnum.Continue;
								}
								if (this.updateCommand == null)
										this.updateCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
								if (sql != this.updateCommand.CommandText)
								{
									this.updateCommand.CommandText = sql;
									this.updateCommand.Parameters.Clear();
									this.parameters.Clear();
									this.BuildUpdateSql(true, row);
									foreach(IDbDataParameter p in this.parameters)
									{
										this.updateCommand.Parameters.Add(p);
									}
								}
							}
						}
					}
					return ExecuteRow(item, this.updateCommand, dbTable.UpdateRefreshMode,args);
			}
			return RowEventStatusEnum.Continue;
		}

		/// <summary>
		/// Copies each parameter's source column at its source version from the row, converted for
		/// the parameter's DbType. For string values bound to key fields with a nonzero MaxLength,
		/// the size is cut to the shorter of text length and MaxLength: with MaxLength 10, "abc"
		/// gives size 3 and a 12-character string gives 10.
		/// </summary>
		private void SetParameterValues(DataItem item, System.Data.IDbCommand command)
		{
			if(command == null)
				return;
			StorageDataRow row = item.StorageRow;
			object value;
			foreach(IDbDataParameter parameter in command.Parameters)
			{
				value = row[parameter.SourceColumn, parameter.SourceVersion];
				DbValueHelper.ConvertToDbValue(ref value, parameter.DbType);
				parameter.Value = value;
				if(parameter.Value is System.String)
				{
					string text = (string)parameter.Value;
					int index = keyFields.IndexOf(parameter.SourceColumn);
					if(index != -1)
					{
						ColumnInfo column = keyFields.GetColumn(index);
						if(column.GetField().MaxLength != 0)
						{
							if(text.Length < column.GetField().MaxLength)
								connection.TrimParameterSize(parameter,text.Length);
							else
								connection.TrimParameterSize(parameter,column.GetField().MaxLength);
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs one row's statement and returns the event status; exceptions, including those
		/// rethrown after the after-update event, are caught at the outer level and reported
		/// through args rather than thrown to the caller.
		/// </summary>
		private RowEventStatusEnum ExecuteRow(DataItem item, System.Data.IDbCommand command, C1.Data.SchemaObjects.TableUpdateRefreshModeEnum refreshMode,UpdateArguments args)
		{
			StorageDataRow row = item.StorageRow;
			RowEventStatusEnum status = RowEventStatusEnum.Continue;
			Exception error = null;
			IDbCommand refreshCommand = null;
			bool commandReplaced = false;
			int index;
			SqlResultStatusEnum result = SqlResultStatusEnum.Succeeded;

			IDbDataAdapter adapter = dbTable.DataAdapter;
			System.Data.Common.DbDataAdapter dbAdapter = adapter as System.Data.Common.DbDataAdapter;
			IDbCommand adapterCommand = null;
			// The adapter path is taken only when the adapter derives from DbDataAdapter and has a
			// command for the row's state; otherwise adapterCommand stays null and the built
			// command is used.
			if (dbAdapter != null && adapter !=null)
			{
				switch(row.RowState)
				{
					case DataRowState.Added:
						adapterCommand = adapter.InsertCommand;
						break;
					case DataRowState.Modified:
						adapterCommand = adapter.UpdateCommand;
						break;
					case DataRowState.Deleted:
						adapterCommand = adapter.DeleteCommand;
						break;
				}
			}

			// result starts as the failure code for the row's state and becomes Succeeded only
			// once the write is confirmed, so any early exit reports the failure.
			switch(row.RowState)
			{
				case DataRowState.Added:
					refreshCommand = insertRefreshCommand;
					result = SqlResultStatusEnum.InsertFailed;
					break;
				case DataRowState.Modified:
					refreshCommand = updateRefreshCommand;
					result = SqlResultStatusEnum.UpdateFailed;
					break;
				case DataRowState.Deleted:
					result = SqlResultStatusEnum.DeleteFailed;
					break;
				default:
					result = SqlResultStatusEnum.Succeeded;
					break;
			}

			try
			{
				try
				{
					// A command that the before-update event swaps in is not bound from the row at
					// any point; see commandReplaced below.
					if (adapterCommand == null)
					{
						SetParameterValues(item, command);
					}

					args.Success = true;

					object insertObj;
					object deleteObj;
					object updateObj;
					object refreshObj;
					insertObj = insertCommand;
					deleteObj = deleteCommand;
					updateObj = this.updateCommand;
					refreshObj = refreshCommand;
					// The event receives the cached commands by reference and may return different
					// ones; the comparisons below set commandReplaced and refreshReplaced when it
					// did, which changes how the command is bound and makes every cached command
					// be disposed afterwards.
					status = dataSet.GetSchema().SchemaDef.OnBeforeUpdateRow(dataSet.GetSchema(), dataSet.GetSchema().OwnerDiagram.Name, item.UserRowObj, status, ref error, ref result, ref insertObj, ref deleteObj, ref updateObj, ref refreshObj);
					switch(row.RowState)
					{
						case DataRowState.Added:
							insertCommand = insertObj as IDbCommand;
							commandReplaced = (command != insertCommand);
							command = insertCommand;
							break;
						case DataRowState.Modified:
							this.updateCommand = updateObj as IDbCommand;
							commandReplaced = (command != this.updateCommand);
							command = this.updateCommand;
							break;
						case DataRowState.Deleted:
							deleteCommand = deleteObj as IDbCommand;
							commandReplaced = (command != deleteCommand);
							command = deleteCommand;
							break;
					}
					bool refreshReplaced=(refreshCommand !=  (refreshObj as System.Data.IDbCommand));
					refreshCommand = refreshObj as System.Data.IDbCommand;

					// Any status other than Continue from the event skips the write, leaving
					// result at its failure code.
					if (status == RowEventStatusEnum.Continue)
					{
						// Add New Row
						if (connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.BeforeInsert && row.RowState == DataRowState.Added)
						{
							// In BeforeInsert mode the identity value is fetched by a separate
							// scalar query and stored in the row before the insert runs; it is
							// written only when neither null nor DBNull.
							string identityColumn="";
							string identitySql = this.BuildAutoIncrementSql(ref identityColumn);
							if (identityColumn.Length > 0)
							{
								IDbCommand identityCommand = null;
								if (identityCommand == null)
									identityCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
								identityCommand.CommandText = identitySql;
								object identityValue = identityCommand.ExecuteScalar();
								bool hasValue=(identityValue != null &&identityValue != System.DBNull.Value);
								if (hasValue)
								{
									row[identityColumn] = System.Convert.ChangeType(identityValue,row.Table.Columns[identityColumn].DataType,System.Globalization.CultureInfo.InvariantCulture);
								}
							}
						}

						if (adapterCommand != null)
						{
							//スレッドセーフ
							Monitor.Enter(adapterCommand);
							try
							{
								adapterCommand.Connection = connection.DbConnection;
								adapterCommand.Transaction = connection.DbTransaction;
								DataRow[] rowArray = new DataRow[1];
								rowArray[0] = row;
								DataRow[] rows = rowArray;
								// Passing a one-element array writes just this row through the
								// adapter.
								dbAdapter.Update(rows);
								if ((adapterCommand == adapter.InsertCommand))
								{
									if(connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.AfterInsertCommand)
									{
										string identityColumn="";
										string identitySql = this.BuildAutoIncrementSql(ref identityColumn);
										if (identitySql.Length > 0)
										{
											IDbCommand identityCommand = null;
											if (identityCommand == null)
												identityCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
											identityCommand.CommandText = identitySql;
											object identityValue = identityCommand.ExecuteScalar();
											row[identityColumn] = System.Convert.ChangeType(identityValue,row.Table.Columns[identityColumn].DataType,System.Globalization.CultureInfo.InvariantCulture);
											// AcceptChanges commits the fetched identity value
											// into the row's original version.
											row.AcceptChanges();
										}
									}
									// Flags the item as inserted via the adapter rather than via
									// built SQL.
									item.AddedUsingDataAdapter = true;
								}
								result = SqlResultStatusEnum.Succeeded;
								if (adapterCommand != adapter.DeleteCommand)
								{
									// For inserts and updates, an Int32 value in this column, when
									// the table has it, is written as value plus one and then
									// written back, so it ends unchanged.
									int markIndex = row.Table.Columns.IndexOf("_C1Data_MarkColumn");
									if (markIndex != -1)
									{
										object markValue = row[markIndex];
										if (markValue is System.Int32)
										{
											row[markIndex] = ((int)markValue)+1;
											row[markIndex] = (int)markValue;
										}
									}
								}
							}
							finally
							{
								try
								{
									adapterCommand.Transaction = null ;
									adapterCommand.Connection = null;
								}
								finally
								{
									Monitor.Exit(adapterCommand);
								}
							}
						}
						else
						{
							if (command == null)
							{
								throw new DbAccessException(ResourceStrings.ConnectFailedMessage);
							}
							args.Success = false;
							// パラメータ指定
							if (commandReplaced == false)
							{
								SetParameterValues(item, command);
							}
							// A swapped-in command only gets the current transaction here; a
							// cached command is rebound with current row values.
							if (commandReplaced)
							{
								command.Transaction = connection.DbTransaction;
							}

							bool executed = false;
							if (row.RowState == DataRowState.Added)
							{
								if (connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.InInsertCommand)
								{
									string identityColumn="";
									string identitySql = this.BuildAutoIncrementSql(ref identityColumn);
									if (identityColumn.Length > 0)
									{
										// In InInsertCommand mode the identity query is appended
										// after a semicolon and the batch runs as a scalar;
										// success here means a non-null, non-DBNull identity came
										// back rather than an affected-row count.
										command.CommandText = command.CommandText +"; "+ identitySql;
										object identityValue = command.ExecuteScalar();
										executed = (identityValue!=null && identityValue !=  System.DBNull.Value);
										if (executed)
										{
											row[identityColumn] = System.Convert.ChangeType(identityValue,row.Table.Columns[identityColumn].DataType,System.Globalization.CultureInfo.InvariantCulture);
										}
									}
									else
									{
										executed = command.ExecuteNonQuery() >= 1;
									}
								}
								else
								{
									executed = command.ExecuteNonQuery() >= 1;
								}
							}
							else
							{
								// Other cases count as executed only when at least one row was
								// affected.
								executed = command.ExecuteNonQuery() >= 1;
							}


							// 更新失敗時
							if (executed == false)
							{
								// With no row affected, a count query over the row's values
								// separates a concurrency conflict from other failures; inserts
								// and event-supplied commands skip this check and keep their
								// failure code.
								if ((row.RowState != DataRowState.Added &&
									commandReplaced == false))
								{
									string countSql = this.BuildCountSql(false, row);
									if (this.concurrencyCheckCommand == null)
										this.concurrencyCheckCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);

									if (countSql != this.concurrencyCheckCommand.CommandText)
									{
										this.concurrencyCheckCommand.CommandText = countSql;
										this.concurrencyCheckCommand.Parameters.Clear();
										this.parameters.Clear();
										this.BuildCountSql(true, row);
										foreach(IDbDataParameter p in this.parameters)
										{
											this.concurrencyCheckCommand.Parameters.Add(p);
										}
									}


									// 列値を設定
									foreach(IDbDataParameter p in concurrencyCheckCommand.Parameters)
										p.Value =  row[p.SourceColumn,p.SourceVersion];

									object rowCount = concurrencyCheckCommand.ExecuteScalar();
									// A null or zero count is a conflict, except for deleted rows
									// when IgnoreDeleteError is set; a positive count leaves
									// result at UpdateFailed or DeleteFailed with no message.
									if ((rowCount == null || System.Convert.ToInt32(rowCount,System.Globalization.CultureInfo.InvariantCulture) == 0))
									{
										if (row.RowState == DataRowState.Deleted && dbTable.IgnoreDeleteError)
										{
											executed = true;
										}
										else
										{
											result = SqlResultStatusEnum.ConcurrencyConflict;
											args.ErrorMessage = ResourceStrings.ConcurrencyUpdateMessage;
										}
									}
								}
							}

							// 実行成功時、
							else
							{
								bool refreshed = true;
								// Never keeps refreshed true and skips the select; other modes
								// must actually read the row back to set it.
								if (refreshMode != C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Never)
								{
									refreshed = false;
									bool allValuesSet = true;
									System.Data.IDbCommand selectCommand = null;
									// An event-supplied refresh command runs as given, with only
									// the current transaction attached and its parameters not
									// bound from the row.
									if (refreshReplaced && refreshCommand != null)
									{
										selectCommand = refreshCommand;
										selectCommand.Transaction = connection.DbTransaction;
									}
									else
									{
										if (row.RowState == DataRowState.Added && connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.AfterInsertCommand)
										{
											string identityColumn="";
											string identitySql = this.BuildAutoIncrementSql(ref identityColumn);
											if (identitySql.Length > 0)
											{
												IDbCommand identityCommand = null;
												if (identityCommand == null)
													identityCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
												identityCommand.CommandText = identitySql;
												object identityValue = identityCommand.ExecuteScalar();
												row[identityColumn] = System.Convert.ChangeType(identityValue,row.Table.Columns[identityColumn].DataType,System.Globalization.CultureInfo.InvariantCulture);
											}
										}
										// Refresh text and parameters are cached like the write
										// commands, with separate commands for inserted and
										// updated rows.
										string selectSql = this.BuildSelectSql(false, row);
										if (row.RowState == DataRowState.Added)
										{
											if (this.insertRefreshCommand == null)
												this.insertRefreshCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
											selectCommand = this.insertRefreshCommand;
										}
										else
										{
											if (this.updateRefreshCommand == null)
												this.updateRefreshCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
											selectCommand = this.updateRefreshCommand;
										}

										if (selectSql != selectCommand.CommandText)
										{
											selectCommand.CommandText = selectSql;
											selectCommand.Parameters.Clear();
											this.parameters.Clear();
											this.BuildSelectSql(true, row);
											foreach(IDbDataParameter p in this.parameters)
											{
												selectCommand.Parameters.Add(p);
											}
										}

										// 列値を設定
										foreach(IDbDataParameter p in selectCommand.Parameters)
										{
											p.Value =  row[p.SourceColumn,p.SourceVersion];
											// A null or empty parameter value clears allValuesSet,
											// and the select then runs only when the mode is
											// Always.
											if(DbValueHelper.IsNullOrEmptyValue(p.Value))
												allValuesSet = false;
										}
									}

									if (selectCommand != null)
									{
										if ((allValuesSet ||refreshMode == C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Always))
										{
											try
											{
												IDataReader reader;
												// Each field of the first returned row is converted
												// and copied into the same-named row column; when no
												// row returns, refreshed stays false.
												reader = selectCommand.ExecuteReader(CommandBehavior.SingleRow);
												try
												{
													if (reader.Read())
													{
														refreshed = true;
														for(index = 0; index <= reader.FieldCount - 1; index++)
														{
															string columnName = reader.GetName((index));
				
															DataColumn column;
															column = row.Table.Columns[columnName];
															object columnValue=reader.GetValue((index));
															DbValueHelper.ConvertValue(ref columnValue, column.DataType,CultureInfo.InvariantCulture);
															row[column] = columnValue;
														}
													}
												}
												finally
												{
													reader.Close();
												}

											}
											catch(Exception ex)
											{
												// Refresh errors are swallowed unless the mode is
												// Always.
												if (refreshMode == C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Always)
												{
													throw ex;
												}
											}
										}
									}
								}

								// Only Always demands a refreshed row; in other modes a missing
								// row still counts as success.
								if (refreshed || refreshMode != C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Always)
								{
									args.Success = true;
									result = SqlResultStatusEnum.Succeeded;
								}
								else
								{
									result = SqlResultStatusEnum.SelectFailed;
									args.ErrorMessage = ResourceStrings.RefreshRowNotFoundMessage;
								}
							}

						}
					}
				}
				catch (Exception ex)
				{
					// Any exception stops all remaining rows and is passed to the after-update
					// event as error.
					status = RowEventStatusEnum.SkipAllRemainingRows;
					error = ex;
				}
				finally
				{
					// The pre-event result is kept so a handler turning a conflict into success
					// can be detected below.
					SqlResultStatusEnum originalResult = result;
					// イベント
					status = dataSet.GetSchema().SchemaDef.OnAfterUpdateRow(dataSet.GetSchema(), dataSet.GetSchema().OwnerDiagram.Name, item.UserRowObj, status, ref error, ref result, insertCommand, deleteCommand, this.updateCommand, refreshCommand);

					// A swapped command invalidates the cache: every cached command is disposed
					// and rebuilt for later rows.
					if (commandReplaced == true)
					{
						DisposeCommands();
					}
					// This throw lands in the outer catch below, which records the message in args
					// and returns the status.
					if(status == RowEventStatusEnum.ErrorsOccured || status == RowEventStatusEnum.SkipAllRemainingRows)
					{
						if (error == null)
						{
							throw new C1DataException(ResourceStrings.ErrorsOccurredMessage);
						}
						throw error;
					}
					if (result == SqlResultStatusEnum.Succeeded && originalResult == SqlResultStatusEnum.ConcurrencyConflict)
					{
						args.Success = true;
						args.ErrorMessage = "";
					}
				}
			}
			catch (Exception ex)
			{
				if (status != RowEventStatusEnum.SkipAllRemainingRows)
				{
					status = RowEventStatusEnum.ErrorsOccured;
				}
				args.Success = false;
				// The inner exception's message is preferred when present; only exceptions of
				// serializable types are stored in args.Error.
				args.ErrorMessage = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
				if (ex.GetType().IsSerializable)
				{
					args.Error = ex;
				}
			}


			return status;
		}


		#endregion

	}
}
