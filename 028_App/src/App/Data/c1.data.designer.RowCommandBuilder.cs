/*
 * Writes one changed row back to the database. ProcessRow chooses the insert, delete or update
 * path from the row state and builds the SQL text through the inherited builders. It caches one
 * command per kind and rebuilds that command's parameters only when the generated text differs
 * from the cached text. ExecuteRowCommand binds row values, raises before- and after-update-row
 * events that may cancel the update or swap commands, runs either the table's data adapter or the
 * cached command, fetches identity values, checks for concurrency conflicts and can re-read the
 * row, reporting the outcome through its return value and the PendingRow fields. FieldMapping and
 * RelationMapping pair a schema field or relation with its target, and FieldMappingCollection
 * searches those pairs by comparing fields with ==.
 */
namespace C1.Data
{
	using System;
	using System.Collections;
  using System.Globalization;
	using System.Xml.Serialization;
	using System.Data;
	using System.Data.Common;

	//--------------------------------------------------------
	// Class RowCommandBuilder
	//--------------------------------------------------------
	// Builds, caches and executes the insert, update and
	// delete commands of a single changed row.
	//--------------------------------------------------------
	internal class RowCommandBuilder : SqlStatementBuilder
	{
		/// <summary>
		/// The six cached commands are created lazily through connection.CreateCommand and reused
		/// across rows; DisposeCommands disposes and nulls all of them, so the next row that needs
		/// one creates it again.
		/// </summary>
		private IDbCommand m_InsertCommand;
		private IDbCommand m_DeleteCommand;
		private IDbCommand m_UpdateCommand;
		private IDbCommand m_InsertRefreshCommand;
		private IDbCommand m_UpdateRefreshCommand;
		private IDbCommand m_UpdateCheckCommand;

		/// <summary>
		/// Scratch list that FormatColumnValue fills during a Build...Sql(true, row) call; callers
		/// clear it first and then copy its parameters onto the target command, and its count also
		/// numbers each new parameter name.
		/// </summary>
		protected ArrayList ParameterList = new ArrayList();

		internal RowCommandBuilder(TableUpdateSet a_UpdateSet, C1.Data.SchemaObjects.DbTable a_DbTable, C1.Data.SchemaObjects.ConnectionCollection a_Connector) :
			base(a_UpdateSet, a_DbTable, a_Connector)
		{
 		}

		/// <summary>
		/// Dropping every cached command here makes the next ProcessRow build fresh commands and
		/// parameters.
		/// </summary>
		internal override void ResetState()
		{
			this.DisposeCommands();
		}

		private void DisposeCommands()
		{
			// Each field is set to null after disposal so that the null checks in ProcessRow and
			// ExecuteRowCommand create a new command instead of reusing a disposed one.
			if (m_InsertCommand != null)
				m_InsertCommand.Dispose();
			m_InsertCommand = null;
			if (m_DeleteCommand != null)
				m_DeleteCommand.Dispose();
			m_DeleteCommand = null;
			if (m_UpdateCommand != null)
				m_UpdateCommand.Dispose();
			m_UpdateCommand = null;
			if (m_InsertRefreshCommand != null)
				m_InsertRefreshCommand.Dispose();
			m_InsertRefreshCommand = null;
			if (m_UpdateRefreshCommand != null)
				m_UpdateRefreshCommand.Dispose();
			m_UpdateRefreshCommand = null;
			if (m_UpdateCheckCommand != null)
				m_UpdateCheckCommand.Dispose();
			m_UpdateCheckCommand = null;
		}

		/// <summary>
		/// The inherited SQL builders call this for each column reference. The placeholder name is
		/// the prefix joined with the field name and passed through IdentifierHelper.ToIdentifier.
		/// With createParameter false only that name is returned, which is what the text-only build
		/// pass uses; with true a matching input parameter is also created and queued in
		/// ParameterList.
		/// </summary>
		protected override string FormatColumnValue(bool createParameter, FieldWriter m_column, DataRowVersion version, string SelectStars)
		{
			string sParamName = SelectStars + m_column.GetDbField().Name;

			sParamName = IdentifierHelper.ToIdentifier(sParamName);
			if (!createParameter)
				return sParamName;

			IDbDataParameter i_Param = connection.CreateParameter();
			// The index is ParameterList.Count before the add, so within one build the first
			// parameter gets 0 and the second gets 1; this numbering holds only because callers
			// clear the list before each parameter build.
			i_Param.ParameterName = connection.GetFullParamName(ParameterList.Count, sParamName);
			i_Param.Size = m_column.GetDbField().MaxLength;
			i_Param.Direction = ParameterDirection.Input;
			i_Param.Precision = m_column.GetDbField().Precision;
			i_Param.Scale = m_column.GetDbField().Scale;
			// SourceColumn and SourceVersion tell BindSqlParameters, the count check and the
			// refresh code which row column and which version to read when they fill the value.
			i_Param.SourceColumn = m_column.GetDbField().Name;
			i_Param.SourceVersion = version;
			connection.SetNativeDBType(i_Param, m_column.GetDbField().NativeDbType, m_column.GetDbField().Type);
			ParameterList.Add(i_Param);

			return sParamName;
		}

		/// <summary>
		/// Rows in the Added, Deleted or Modified state get a cached command unless the table's
		/// adapter already has its own command of that kind, and are then passed to
		/// ExecuteRowCommand. Rows in any other state return Continue without touching the
		/// database. The SQL is built once as text only, and parameters are rebuilt only when that
		/// text changes, so consecutive rows that yield identical SQL reuse the same parameter
		/// objects.
		/// </summary>
		internal override RowEventStatusEnum ProcessRow(DataItem a_DataItem, PendingRow a_PendingRow)
		{
			TableRow i_DataRow = a_DataItem.StorageRow;
			IDbDataAdapter i_DataAdapter = table.DataAdapter;
			DataRowState i_RowState = i_DataRow.RowState;
			string sCommand;
			switch (i_RowState)
			{
				case DataRowState.Added:
					// With no connection or an empty database table name, no command is built and
					// the cached command, possibly null, is passed on; ExecuteRowCommand then
					// fails unless the adapter or the before-update event supplies a command.
					if (connection != null && table.DbTableName.Length > 0)
					{
						if ((i_DataAdapter == null) ||
							(i_DataAdapter.InsertCommand == null))
						{
							sCommand = BuildInsertSql(false, i_DataRow);
							if (m_InsertCommand == null)
								m_InsertCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
							// The second build with true runs FormatColumnValue again to create
							// parameters in the same order as the placeholders in the text.
							if (sCommand != m_InsertCommand.CommandText)
							{
								m_InsertCommand.CommandText = sCommand;
								// Both lists must be empty before the parameter build, because
								// names are numbered from ParameterList.Count and any leftovers
								// would shift the numbers and duplicate parameters.
								m_InsertCommand.Parameters.Clear();
								ParameterList.Clear();
								this.BuildInsertSql(true, i_DataRow);
								foreach (IDataParameter i_RowData in ParameterList)
									m_InsertCommand.Parameters.Add(i_RowData);
							}
						}
					}
					return this.ExecuteRowCommand(a_DataItem, m_InsertCommand, table.UpdateRefreshMode, a_PendingRow);
				case DataRowState.Deleted:
					if (connection != null && table.DbTableName.Length > 0)
					{
						if ((i_DataAdapter == null) ||
							(i_DataAdapter.DeleteCommand == null))
						{
							sCommand = BuildDeleteSql(false, i_DataRow);
							if (m_DeleteCommand == null)
								m_DeleteCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
							if (sCommand != m_DeleteCommand.CommandText)
							{
								m_DeleteCommand.CommandText = sCommand;
								m_DeleteCommand.Parameters.Clear();
								ParameterList.Clear();
								BuildDeleteSql(true, i_DataRow);
								foreach (IDataParameter i_RowData in ParameterList)
									m_DeleteCommand.Parameters.Add(i_RowData);
							}
						}
					}
					// A deleted row has nothing to re-read, so the Never refresh mode is passed;
					// inserts and updates use the table's UpdateRefreshMode.
					return this.ExecuteRowCommand(a_DataItem, m_DeleteCommand, C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Never, a_PendingRow);
				case DataRowState.Modified:
					if (connection != null && table.DbTableName.Length > 0)
					{
						if ((i_DataAdapter == null) ||
							(i_DataAdapter.UpdateCommand == null))
						{
							sCommand = BuildUpdateSql(false, i_DataRow);
							// An empty update statement means this row has nothing to write, so it
							// returns Continue before any command runs or any event is raised.
							if (0 == sCommand.Length)
								return RowEventStatusEnum.Continue;
							if (m_UpdateCommand == null)
								m_UpdateCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
							if (sCommand != m_UpdateCommand.CommandText)
							{
								m_UpdateCommand.CommandText = sCommand;
								m_UpdateCommand.Parameters.Clear();
								ParameterList.Clear();
								this.BuildUpdateSql(true, i_DataRow);
								foreach (IDataParameter i_RowData in ParameterList)
									m_UpdateCommand.Parameters.Add(i_RowData);
							}
						}
					}
					return this.ExecuteRowCommand(a_DataItem, m_UpdateCommand, table.UpdateRefreshMode, a_PendingRow);
			}

			return RowEventStatusEnum.Continue;
		}

		/// <summary>
		/// Fills each parameter from the row column and version it names, converted to the
		/// parameter's DbType. For a string value whose column is found in columnBindings with a
		/// non-zero MaxLength, the parameter size is trimmed to the string length, capped at
		/// MaxLength: "abc" in a 50-character column gives size 3, and a 60-character string gives
		/// 50. A null command binds nothing.
		/// </summary>
		private void BindSqlParameters(DataItem a_DataItem, IDbCommand a_SqlCommand)
		{
			if (null == a_SqlCommand)
				return;

			TableRow i_DataRow = a_DataItem.StorageRow;
			foreach (IDataParameter i_SqlParam in a_SqlCommand.Parameters)
			{
				
				Object value = i_DataRow[i_SqlParam.SourceColumn, i_SqlParam.SourceVersion];

				// cast the DataRow value to match the SqlParameter DbType
				DbValueHelper.ConvertToDbValue(ref value, i_SqlParam.DbType);
				i_SqlParam.Value = value;
				String stringValue = i_SqlParam.Value as String;
				if (stringValue != null)
				{
					int iPos = columnBindings.IndexOfField(i_SqlParam.SourceColumn);
					if (iPos != -1)
					{
						FieldWriter sourceColumn = columnBindings.GetAt(iPos);
						if (sourceColumn.GetDbField().MaxLength != 0)
						{
							if (stringValue.Length < sourceColumn.GetDbField().MaxLength)
								connection.TrimParameterSize((IDbDataParameter)i_SqlParam, stringValue.Length);
							else
								connection.TrimParameterSize((IDbDataParameter)i_SqlParam, sourceColumn.GetDbField().MaxLength);
						}
					}
				}
			}
		} // BindSqlParameters(

		/// <summary>
		/// Runs the command for one row and returns the status the caller uses to continue or stop.
		/// The steps are ordered: choose the refresh command and failure status, choose the adapter
		/// command, bind values, raise the before-update event, fetch an identity before an insert,
		/// run the adapter or the command, then check concurrency or refresh, and raise the
		/// after-update event in finally. Exceptions end in the outer catch, which records them in
		/// a_PendingRow instead of propagating them.
		/// </summary>
		private RowEventStatusEnum ExecuteRowCommand(DataItem a_DataItem, IDbCommand a_SqlCommand, C1.Data.SchemaObjects.TableUpdateRefreshModeEnum a_RefreshMode, PendingRow a_PendingRow)
		{
			TableRow i_DataRow = a_DataItem.StorageRow;
			RowEventStatusEnum retVal = RowEventStatusEnum.Continue;
			Exception err = null;
			IDbCommand i_RefreshCommand = null;
			bool bSqlCommandInit = false;
			// resultStatus starts as the failure status for the row's kind, and only success paths
			// set it to Succeeded. An exception or an insert that affects no rows therefore
			// reaches the after-update event as a failure.
			SqlResultStatusEnum resultStatus = SqlResultStatusEnum.Succeeded;
			switch (i_DataRow.RowState)
			{
				case DataRowState.Added:
					i_RefreshCommand = m_InsertRefreshCommand;
					resultStatus = SqlResultStatusEnum.InsertFailed;
					break;
				case DataRowState.Modified:
					i_RefreshCommand = m_UpdateRefreshCommand;
					resultStatus = SqlResultStatusEnum.UpdateFailed;
					break;
				case DataRowState.Deleted:
					resultStatus = SqlResultStatusEnum.DeleteFailed;
					break;
				default:
					// It must be not to be happened.
					resultStatus = SqlResultStatusEnum.Succeeded;
					break;
			}

			IDbDataAdapter i_DataAdapter = table.DataAdapter;
			var da = table.DataAdapter as DbDataAdapter;
			IDbCommand m_DataAdapterInOut = null;
			// The adapter's command is used only when the table's adapter is a DbDataAdapter and
			// has a command for this row state; otherwise m_DataAdapterInOut stays null and the
			// cached commands are used.
			if (da != null && i_DataAdapter != null)
			{
				switch (i_DataRow.RowState)
				{
					case DataRowState.Added:
						m_DataAdapterInOut = i_DataAdapter.InsertCommand;
						break;
					case DataRowState.Modified:
						m_DataAdapterInOut = i_DataAdapter.UpdateCommand;
						break;
					case DataRowState.Deleted:
						m_DataAdapterInOut = i_DataAdapter.DeleteCommand;
						break;
				}
			}

			try
			{
				try
				{
					try
					{
						// The command handed to the before-update event therefore already holds
						// this row's values.
						if (m_DataAdapterInOut == null)
							BindSqlParameters(a_DataItem, a_SqlCommand);

						// Engine Event --- Before Update
						a_PendingRow.isPending = true;
						// The commands pass through object locals by ref so the event can replace
						// them; the switch below writes any replacement back into the cache field
						// for the row's kind.
						object tmpCmd1 = m_InsertCommand;
						object tmpCmd2 = m_DeleteCommand;
						object tmpCmd3 = m_UpdateCommand;
						object tmpCmd4 = i_RefreshCommand;
						retVal = context.GetDiagramSession().SchemaDef.OnBeforeUpdateRow(context.GetDiagramSession(), context.GetDiagramSession().OwnerDiagram.Name, a_DataItem.UserRowObj, retVal,
							ref err, ref resultStatus, ref tmpCmd1, ref tmpCmd2, ref tmpCmd3, ref tmpCmd4);

						switch (i_DataRow.RowState)
						{
							case DataRowState.Added:
								m_InsertCommand = tmpCmd1 as IDbCommand;
								// bSqlCommandInit is true when the event swapped the command. Such
								// a command is not rebound, only gets the current transaction,
								// skips the concurrency check, and causes all cached commands to
								// be disposed in finally.
								bSqlCommandInit = !(a_SqlCommand == m_InsertCommand); // check whether the command has been changed while the BeforeUpdateRow event.
								a_SqlCommand = m_InsertCommand;
								break;
							case DataRowState.Modified:
								m_UpdateCommand = tmpCmd3 as IDbCommand;
								bSqlCommandInit = !(a_SqlCommand == m_UpdateCommand); // check whether the command has been changed while the BeforeUpdateRow event.
								a_SqlCommand = m_UpdateCommand;
								break;
							case DataRowState.Deleted:
								m_DeleteCommand = tmpCmd2 as IDbCommand;
								bSqlCommandInit = !(a_SqlCommand == m_DeleteCommand); // check whether the command has been changed while the BeforeUpdateRow event.
								a_SqlCommand = m_DeleteCommand;
								break;
						}

						// A refresh command the event swapped in is later run as given, in place
						// of the generated re-select.
						bool bRefreshCommandChanged = !(i_RefreshCommand == tmpCmd4 as IDbCommand); // check whether the command has been changed while the BeforeUpdateRow event.
						i_RefreshCommand = tmpCmd4 as IDbCommand;

						if (retVal == RowEventStatusEnum.Continue) // The Event doesn't cancel the update operation.
						{
							// Before insert, the identity value is retrieved and set to the row.
							if (connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.BeforeInsertCommand && i_DataRow.RowState == DataRowState.Added)
							{
								string varName = "";
								string sSelectCommand = this.BuildIdentitySql(ref varName);
								// BuildIdentitySql reports the target column through varName, and
								// an empty name skips the pre-fetch; a null or DBNull result
								// leaves the row value unchanged.
								if (varName.Length > 0)
								{
									IDbCommand selectCommand = null;
									if (selectCommand == null)
										selectCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
									selectCommand.CommandText = sSelectCommand;
									Object retValue = selectCommand.ExecuteScalar();
									// Don't set result of select to now inserted DataRow if it is DbNull
									bool bFoundIdentitySelectStatement = (retValue != null) && (!(retValue == System.DBNull.Value));
									if (bFoundIdentitySelectStatement)
										i_DataRow[varName] = Convert.ChangeType(retValue, i_DataRow.Table.Columns[varName].DataType, CultureInfo.InvariantCulture);
								}
							}

							// The data adapter's own command performs the update.
							if (m_DataAdapterInOut != null)
							{
								// Locking the adapter's command serializes its use while it
								// borrows the current connection and transaction; the finally
								// block detaches both and releases the lock even if Update throws.
								System.Threading.Monitor.Enter(m_DataAdapterInOut);
								try
								{
									// use the connection and transaction of the current update.
									m_DataAdapterInOut.Connection = connection.DbConnection;
									m_DataAdapterInOut.Transaction = connection.DbTransaction;

									// Update specified DataRow
									DataRow[] datarows = new DataRow[1] { i_DataRow };
									// Passing a one-element array makes the adapter send only this
									// row.
									da.Update(datarows);

									// After insert, the identity value is retrieved and set to the row.
									if (i_DataAdapter.InsertCommand == m_DataAdapterInOut)
									{
										if (connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.AfterInsertCommand)
										{
											string varName = "";
											string sSelectCommand = this.BuildIdentitySql(ref varName);
											// The fetched identity is written without a DBNull
											// check. AcceptChanges then marks the row Unchanged,
											// so the identity assignment is not left as a pending
											// change.
											if (sSelectCommand.Length > 0)
											{
												IDbCommand selectCommand = null;
												if (selectCommand == null)
													selectCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
												selectCommand.CommandText = sSelectCommand;
												Object retValue = selectCommand.ExecuteScalar();
												i_DataRow[varName] = Convert.ChangeType(retValue, i_DataRow.Table.Columns[varName].DataType, CultureInfo.InvariantCulture);
												i_DataRow.AcceptChanges();
											}
										}

										// This flag is set for every insert that goes through the
										// adapter, whether or not an identity was fetched.
										a_DataItem.AddedUsingDataAdapter = true;
									}

									resultStatus = SqlResultStatusEnum.Succeeded;

									if (i_DataAdapter.DeleteCommand != m_DataAdapterInOut)
									{
										// The data adapter leaves the row unmodified.
										// Changing the mark column and setting it back marks the row as modified again.
										int iMarkColumnIndex = i_DataRow.Table.Columns.IndexOf("_C1Data_MarkColumn");
										// With an Int32 mark value of 7 the column becomes 8 and
										// then 7 again, so the value is unchanged but the state is
										// Modified; rows without that column or with a non-Int32
										// value stay as the adapter left them.
										if (iMarkColumnIndex != -1)
										{
											Object oMarkValue = i_DataRow[iMarkColumnIndex];
											if (oMarkValue is Int32)
											{
												i_DataRow[iMarkColumnIndex] = ((int)oMarkValue) + 1;	// it is to set Modified DataRowState.
												i_DataRow[iMarkColumnIndex] = (int)oMarkValue;			// it is to recover DataRow value.
											}
										}
									}
								}
								finally
								{
									try
									{
										m_DataAdapterInOut.Transaction = null;
										m_DataAdapterInOut.Connection = null;
									}
									finally
									{
										System.Threading.Monitor.Exit(m_DataAdapterInOut);
									}
								}
							} // if (m_DataAdapterInOut != null)
							else
							{
								// A null command here raises DbAccessException, which the catch
								// below turns into SkipAllRemainingRows unless the after-update
								// event changes the status.
								if (a_SqlCommand == null)
									throw new DbAccessException(Messages.ConnectFailedError);

								// isPending is cleared before execution so a failure leaves it
								// false; the success path sets it back to true.
								a_PendingRow.isPending = false;

								if (!bSqlCommandInit)
									this.BindSqlParameters(a_DataItem, a_SqlCommand);
								if (bSqlCommandInit)
									a_SqlCommand.Transaction = connection.DbTransaction;

								bool bExecuteResult = false;

								if (i_DataRow.RowState == DataRowState.Added && (connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.InInsertCommand))
								{
									string varName = "";
									string sSelectCommand = this.BuildIdentitySql(ref varName);
									if (varName.Length > 0)
									{
										// The identity select is appended to the insert text and
										// run as one batch whose scalar result is the identity; a
										// null or DBNull result counts as not executed. The
										// changed CommandText also differs from the next generated
										// insert text, so the next row rebuilds the parameters.
										a_SqlCommand.CommandText = a_SqlCommand.CommandText + "; " + sSelectCommand;
										Object retValue = a_SqlCommand.ExecuteScalar();
										// Don't set result of select to now inserted DataRow if it is DbNull
										bExecuteResult = (retValue != null) && (!(retValue == System.DBNull.Value));
										if (bExecuteResult)
											i_DataRow[varName] = Convert.ChangeType(retValue, i_DataRow.Table.Columns[varName].DataType, CultureInfo.InvariantCulture);
									}
									else
									{
										bExecuteResult = (a_SqlCommand.ExecuteNonQuery() >= 1);
									}
								}
								else
								{
									bExecuteResult = (a_SqlCommand.ExecuteNonQuery() >= 1);
								}

								if (!bExecuteResult)
								{
									// No row was affected: check whether the row can still be located.
									if ((i_DataRow.RowState != DataRowState.Added) && (!bSqlCommandInit))
									{
										string NgSelectCommand = this.BuildCountSql(false, i_DataRow);
										if (m_UpdateCheckCommand == null)
											m_UpdateCheckCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
										if (NgSelectCommand != m_UpdateCheckCommand.CommandText)
										{
											m_UpdateCheckCommand.CommandText = NgSelectCommand;
											m_UpdateCheckCommand.Parameters.Clear();
											ParameterList.Clear();
											this.BuildCountSql(true, i_DataRow);
											foreach (IDataParameter i_RowData in ParameterList)
												m_UpdateCheckCommand.Parameters.Add(i_RowData);
										}

										foreach (IDataParameter i_SqlParam in m_UpdateCheckCommand.Parameters)
											 i_SqlParam.Value = i_DataRow[i_SqlParam.SourceColumn, i_SqlParam.SourceVersion];

										object oRowCount = m_UpdateCheckCommand.ExecuteScalar();
										if ((oRowCount == null) || (Convert.ToInt32(oRowCount, CultureInfo.InvariantCulture) == 0))
										{
											if ((i_DataRow.RowState == DataRowState.Deleted) &&
												(table.IgnoreDeleteError))
											{
												bExecuteResult = true;
											}
											else
											{
												resultStatus = SqlResultStatusEnum.ConcurrencyConflict;
												a_PendingRow.message = Messages.RowLocateForUpdateError;
											}
										}
									}
								}
								else // IDbCommand.CommandText.ExecuteNonQuery() != 0
								{
									// re-read the row from the server when the refresh mode asks for it.
									bool bRefreshed = true;
									// Never skips the re-read. Otherwise an event-supplied refresh
									// command is used as given, or the generated select for
									// inserts or updates is cached and filled from the row. A null
									// or empty parameter value clears bCanRefresh, which skips the
									// re-read unless the mode is Always.
									if (a_RefreshMode != C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Never)
									{
										bRefreshed = false;
										bool bCanRefresh = true;
										IDbCommand refreshCommand = null;
										if (bRefreshCommandChanged && i_RefreshCommand != null)
										{
											refreshCommand = i_RefreshCommand;
											refreshCommand.Transaction = connection.DbTransaction;
										}
										else
										{
											// In AfterInsertCommand mode the identity is fetched
											// first, so the re-select built next uses the new
											// identity value.
											if (i_DataRow.RowState == DataRowState.Added && connection.SqlInfo.IdentityColumnRetrieveMode == C1.Data.SchemaObjects.IdentityColumnRetrieveModeEnum.AfterInsertCommand)
											{
												string varName = "";
												string sSelectCommand = this.BuildIdentitySql(ref varName);
												if (sSelectCommand.Length > 0)
												{
													IDbCommand selectCommand = null;
													if (selectCommand == null)
														selectCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
													selectCommand.CommandText = sSelectCommand;
													Object retValue = selectCommand.ExecuteScalar();
													i_DataRow[varName] = Convert.ChangeType(retValue, i_DataRow.Table.Columns[varName].DataType, CultureInfo.InvariantCulture);
												}
											}

											string sRefreshCommand = this.BuildSelectSql(false, i_DataRow);
											if (i_DataRow.RowState == DataRowState.Added)
											{
												if (m_InsertRefreshCommand == null)
													m_InsertRefreshCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
												refreshCommand = m_InsertRefreshCommand;
											}
											else
											{
												if (m_UpdateRefreshCommand == null)
													m_UpdateRefreshCommand = connection.CreateCommand(CommandTypeEnum.Text, "", true);
												refreshCommand = m_UpdateRefreshCommand;
											}
											if (sRefreshCommand != refreshCommand.CommandText)
											{
												refreshCommand.CommandText = sRefreshCommand;
												refreshCommand.Parameters.Clear();
												ParameterList.Clear();
												this.BuildSelectSql(true, i_DataRow);
												foreach (IDataParameter i_RowData in ParameterList)
													refreshCommand.Parameters.Add(i_RowData);
											}

											foreach (IDataParameter i_RefreshParam in refreshCommand.Parameters)
											{
												i_RefreshParam.Value = i_DataRow[i_RefreshParam.SourceColumn, i_RefreshParam.SourceVersion];
												if (DbValueHelper.IsNullOrEmptyValue(i_RefreshParam.Value))
													bCanRefresh = false;
											}
										}

										if (refreshCommand != null)
										{
											if (bCanRefresh || a_RefreshMode == C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Always)
											{
												try
												{
													// When a row is read, each returned column is
													// converted and copied into the row column of the
													// same name; if no row is read, bRefreshed stays
													// false. Errors during the re-read are ignored
													// unless the mode is Always.
													IDataReader reader = refreshCommand.ExecuteReader(CommandBehavior.SingleRow);
													try
													{
														if (reader.Read())
														{
															bRefreshed = true;
															for (int i = 0; i < reader.FieldCount; i++)
															{
																string columnName = reader.GetName(i);
																DataColumn column = i_DataRow.Table.Columns[columnName];
																object columnValue = reader[i];
																DbValueHelper.ConvertValue(ref columnValue, column.DataType, CultureInfo.InvariantCulture);
																i_DataRow[column] = columnValue;
															}
														}
													}
													finally
													{
														reader.Close();
													}
												}
												catch (Exception)
												{
													if (a_RefreshMode == C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Always)
														throw;
												}
											}
										}
									}

									// Only the Always mode turns a failed re-read into
									// SelectFailed; in any other mode the row is reported as
									// Succeeded even when it was not re-read.
									if (bRefreshed || a_RefreshMode != C1.Data.SchemaObjects.TableUpdateRefreshModeEnum.Always)
									{
										a_PendingRow.isPending = true;
										resultStatus = SqlResultStatusEnum.Succeeded;
									}
									else
									{
										resultStatus = SqlResultStatusEnum.SelectFailed;
										a_PendingRow.message = Messages.RowLocateForRefreshError;
									}
								}
							} // if (m_DataAdapterInOut == null)
						} // if (retVal == RowEventStatusEnum.Continue)
					}
					catch (Exception E)
					{
						// Any exception from the steps above becomes SkipAllRemainingRows, and the
						// exception is kept in err for the after-update event, which may replace
						// it or change the status.
						retVal = RowEventStatusEnum.SkipAllRemainingRows;
						err = E;
					}
				}
				finally
				{
					// previousStatus keeps the status from before the after-update event, so a
					// conflict the event resolves by setting Succeeded can clear the pending
					// message below.
					SqlResultStatusEnum previousStatus = resultStatus;

					// Engine Event --- After Update
					retVal = context.GetDiagramSession().SchemaDef.OnAfterUpdateRow(context.GetDiagramSession(), context.GetDiagramSession().OwnerDiagram.Name, a_DataItem.UserRowObj, retVal,
						ref err, ref resultStatus, m_InsertCommand, m_DeleteCommand, m_UpdateCommand, i_RefreshCommand);

					// After an event swap, the cached commands, including any replacement, are
					// disposed so the next row starts again from generated commands.
					if (bSqlCommandInit)
					{
						DisposeCommands();
					}

					// An error status left by the event rethrows the recorded exception, or a
					// C1DataException when none was recorded, into the outer catch.
					if ((retVal == RowEventStatusEnum.ErrorsOccured) ||
						(retVal == RowEventStatusEnum.SkipAllRemainingRows))
					{
						if (null == err)
							throw new C1DataException(Messages.ErrorsOccurredMessage);
						else
							throw err;
					}

					// Success to resolve ConcurrencyConflict.
					if (resultStatus == SqlResultStatusEnum.Succeeded &&
						previousStatus == SqlResultStatusEnum.ConcurrencyConflict)
					{
						a_PendingRow.isPending = true;
						a_PendingRow.message = "";
					}
				}
			}
			catch (Exception E)
			{
				// An earlier SkipAllRemainingRows is kept; any other status becomes ErrorsOccured.
				// The message prefers the inner exception's text, and the exception object itself
				// is stored only when its type is serializable.
				if (retVal != RowEventStatusEnum.SkipAllRemainingRows)
					retVal = RowEventStatusEnum.ErrorsOccured;
				a_PendingRow.isPending = false;
				a_PendingRow.message = E.InnerException != null ? E.InnerException.Message : E.Message;
				if (E.GetType().IsSerializable)
					a_PendingRow.error = E;
			}

			return retVal;
		}

	} // class RowCommandBuilder


	//--------------------------------------------------------
	// Class FieldMappingCollection
	//--------------------------------------------------------
	// This class is to enable to get the mapped item of a
	// field.
	//--------------------------------------------------------
	internal abstract class FieldMappingCollection
	{
		/// <summary>
		/// Scans the mappings in insertion order and returns the first item whose field matches, or
		/// null when none does.
		/// </summary>
		internal EntityItem FindMapping(C1.Data.SchemaObjects.Field field)
		{
			foreach (FieldMapping mapping in Mappings)
			{
				EntityItem foundItem = mapping.GetMapping(field);
				if (null != foundItem)
					return foundItem;
			}
			return null;
		}

		/// <summary>
		/// A field that is already mapped is ignored, so the first mapping added for a field is the
		/// one that stays.
		/// </summary>
		internal void AddMapping(C1.Data.SchemaObjects.Field field, EntityItem item)
		{
			if (null == FindMapping(field))
				Mappings.Add(new FieldMapping(field, item));
		}

		#region Mapping Properties
		protected ArrayList Mappings = new ArrayList();
		#endregion

		#region Mapping Methods
		protected FieldMappingCollection()
		{}
		#endregion
	}

	//--------------------------------------------------------
	// Class FieldMapping
	//--------------------------------------------------------
	internal class FieldMapping
	{
		/// <summary>
		/// Pairs a schema field with its item; GetMapping returns the item only for the same field,
		/// compared with ==, and null otherwise.
		/// </summary>
		protected C1.Data.SchemaObjects.Field SourceField;
		protected EntityItem Target;
		internal FieldMapping(C1.Data.SchemaObjects.Field field, EntityItem target)
		{
			SourceField = field;
			this.Target = target;
		}

		internal EntityItem GetMapping(C1.Data.SchemaObjects.Field field)
		{
			if (SourceField == field)
				return this.Target;
			else
				return null;
		}
	}

	//--------------------------------------------------------
	// Class RelationMapping
	//--------------------------------------------------------
	internal class RelationMapping
	{
		/// <summary>
		/// Pairs a schema relation with its DataRelation and a reversal flag; FindRelation returns
		/// both for the matching relation, or null with the flag set to false.
		/// </summary>
		protected C1.Data.SchemaObjects.Relation SourceRelation;
		protected DataRelation TargetRelation;
		protected bool IsReversed;
		internal RelationMapping(C1.Data.SchemaObjects.Relation relation, DataRelation dataRelation, bool isReversed)
		{
			SourceRelation = relation;
			this.TargetRelation = dataRelation;
			this.IsReversed = isReversed;
		}

		internal DataRelation FindRelation(C1.Data.SchemaObjects.Relation relation, out bool isReversed)
		{
			if (SourceRelation == relation)
			{
				isReversed = this.IsReversed;
				return this.TargetRelation;
			}
			else
			{
				isReversed = false;
				return null;
			}
		}
	}
}
