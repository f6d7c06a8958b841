/*
 * Runs a select command and exposes its rows through a data reader. PrepareQuery picks the
 * command: the table adapter's SelectCommand, a command built from the table's select text, or one
 * whose text the base class generates. The OnBeforeGenerateSql and OnAfterGenerateSql schema
 * events may replace both the command and its text. PrepareQuery records how many parameters the
 * command already has, so each FetchNext can strip the ones it added earlier, append parent-link
 * and virtual-fetch key parameters, execute the reader and read its first row. ReadAhead and
 * GetFieldValue then walk that reader, and Close raises OnRowLoaded before closing the reader and
 * disposing the command.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using C1.Data.SchemaObjects;

namespace C1.Data {
	// the actual reader class
	internal class CommandRowset : SqlRowsetBase {
		/// <summary>
		/// Command actually executed; PrepareQuery must set it before FetchNext can return rows.
		/// </summary>
		private IDbCommand _commander;
		private IDataReader _reader;
		/// <summary>
		/// Number of parameters the prepared command carries; anything beyond this count was added
		/// by FetchNext and is removed on the next fetch.
		/// </summary>
		private int _filledParamCount;
		private bool _commanderIsOwn;
		private bool _firstFetchOk;
		/// <summary>
		/// True only for a private clone of the adapter command; a shared, uncloned adapter command
		/// leaves it false, so FetchNext locks that command while using it.
		/// </summary>
		private bool _needParams;

		// allocate and initialize object of the class
		internal CommandRowset(RowsetFetcher rowsetReader, TableBuilder parent,
			FilterConditions filter, VirtualFetchInfo virtInfo, int segmentSize, int depth)
			: base(rowsetReader, parent, filter, virtInfo, segmentSize, depth) {
		}

		// build SELECT ..., ..., ... FROM ... WHERE ... ORDER BY ...
		// instruction and save it in SqlText
		internal override void PrepareQuery() {
			// if datasource can update itself - let it do the whole job
			DbTable td = _rowsetReader.TableView.Table as DbTable;
			// A table with a data adapter supplies its own SelectCommand, and no command is
			// created from the connection in that case.
			IDbCommand selectCommand = null;
			if (td != null && td.DataAdapter != null) {
				selectCommand = td.DataAdapter.SelectCommand;
			}

			C1SchemaDef eventsAgent = _rowsetReader.DataSet.SchemaDef;
			CommandTypeEnum cmdType = (td == null ? CommandTypeEnum.Text : td.SelectCommandType);
			this.SqlText = (td == null ? "" : td.SelectCommandText);
			Connection conn = _rowsetReader.Connection;
			if (conn != null && selectCommand == null) {
				this._commander = conn.CreateCommand(cmdType, this.SqlText, false);
			}
			object commander = this._commander;
			DataSetEventStatusEnum agentStatus = DataSetEventStatusEnum.Continue;
			// Generation defaults to Skip when select text is already given, there is no
			// connection, or the adapter has a command; an event handler may still change the
			// status.
			if (this.SqlText.Length != 0 || conn == null || selectCommand != null) {
				agentStatus = DataSetEventStatusEnum.Skip;
			}
			if (eventsAgent != null) {
				agentStatus = eventsAgent.OnBeforeGenerateSql(_rowsetReader.TableView, this._filter,
					agentStatus, ref commander, ref SqlText);
			}

			// With Skip the base class builds no SQL, and a command supplied by the handler
			// replaces the one created above.
			if (agentStatus == DataSetEventStatusEnum.Skip) {
				this.IsSqlGenerated = false;
				if (commander != null) {
					this._commander = (IDbCommand)commander;
				}
			}
			else {
				// SQL generation needs a connection for its syntax rules and quotation marks, so a
				// missing one fails here.
				if (conn == null) {
					throw new DbAccessException(ErrorMessages.NullConnectionForTableInLoading + _rowsetReader.TableView.Name, (Connection)null, _rowsetReader.TableView);
				}
				// analyze tables and produce instruction fragments
				base.PrepareQuery();
			}

			// user may want to modify the results
			string oldText = this.SqlText;
			if (eventsAgent != null) {
				eventsAgent.OnAfterGenerateSql(_rowsetReader.TableView, this._filter, agentStatus,
					ref commander, ref SqlText, SelectListSql, FromClauseSql, WhereClauseSql, OrderByClauseSql);
			}

			if (commander != this._commander) {
				this._commander = (IDbCommand)commander;
			}
			bool textApplied = false;
			if (this._commander != null) {
				// The text is pushed into the command when SQL was generated, when the command has
				// no text yet, or when the after-event handler changed SqlText.
				if (agentStatus != DataSetEventStatusEnum.Skip || this._commander.CommandText == null
					|| this._commander.CommandText.Length == 0 || this.SqlText != oldText) {
					this._commander.CommandText = this.SqlText;
					textApplied = true;
				}
			}
			// If no text was applied, the adapter command is used: a clonable one is copied and
			// bound to this connection and transaction, otherwise the shared instance is used
			// directly.
			if (!textApplied && selectCommand != null) {
				_needParams = false;
				if (selectCommand is ICloneable) {
					_commander = ((ICloneable)selectCommand).Clone() as IDbCommand;
					if (_commander != null) {
						if (conn != null) {
							_commander.Connection = conn.DbConnection;
							_commander.Transaction = conn.DbTransaction;
						}
						_needParams = true;
					}
				}
				else
				{
					_commander = selectCommand;
				}
			}

			// For example, a command arriving with 2 parameters sets this to 2, and later fetches
			// trim back to 2 before adding their own.
			_filledParamCount = (_commander == null ? 0 : _commander.Parameters.Count);
		}

		// execute the command
		internal override bool FetchNext() {
			// a reader left from a previous fetch must be closed first
			if (_reader != null) {
				// A reader left from the previous fetch is closed so the command can be executed
				// again.
				this._reader.Close();
				this._reader = null;
			}
			if (NoMoreRows) {
				return false;
			}

			// if datasource can update itself - let it do the whole job
			DbTable td = _rowsetReader.TableView.Table as DbTable;
			IDbCommand selectCommand = null;
			if (td != null && td.DataAdapter != null) {
				selectCommand = td.DataAdapter.SelectCommand;
			}

			bool syncIsOwn = false;
			if (selectCommand != null && (!_needParams)) {
				// The shared adapter command is locked because this fetch attaches a connection to
				// it; the finally block detaches it and releases the lock.
				Monitor.Enter(selectCommand);
			}
			try {
				if (selectCommand != null && (!_needParams) && this._commander != null && _rowsetReader.Connection != null) {
					this._commander.Connection = _rowsetReader.Connection.DbConnection;
					this._commander.Transaction = _rowsetReader.Connection.DbTransaction;
					syncIsOwn = true;
				}

				// handle events
				C1SchemaDef eventsAgent = _rowsetReader.DataSet.SchemaDef;
				// Without a connection loading is skipped unless the OnRowLoading handler returns
				// another status, and it may also supply the reader itself.
				_agentStatus = _rowsetReader.Connection != null ?
					DataSetEventStatusEnum.Continue : DataSetEventStatusEnum.Skip;
				if (eventsAgent != null) {
					_agentStatus = eventsAgent.OnRowLoading(_rowsetReader.DataSet, _rowsetReader.TableView.Diagram.Name,
						_rowsetReader.TableView, _filter, _agentStatus,
						_commander, SqlText, ref _reader);
				}

				if (_agentStatus != DataSetEventStatusEnum.Skip) {
					// Nothing to execute, so the rowset is marked exhausted and later ReadAhead
					// calls return false.
					if (this._commander == null) {
						NoMoreRows = true;
						return false;
					}
					// quick loop to remove parameters added by a previous fetch
					while (this._commander.Parameters.Count > this._filledParamCount) {
						this._commander.Parameters.RemoveAt(this._commander.Parameters.Count - 1);
					}

					// set params for the link to the parent row
					SqlDataView root = GetNode(0);
					// paramIndex keeps counting across the parent-link and key parameters, and
					// their order matches the placeholders CheckWhere emitted: parent link first,
					// then key values.
					int paramIndex = 0;
					if (this._parent != null && root.Parent != null) {
						for (; paramIndex < root.RelationFields.Count; paramIndex++) {
							TableField parentField = root.RelationFields[paramIndex].ParentField;
							RowField field = _parent.FindField(parentField, root.Parent.FieldSource);
							if (field == null) {
								throw new DbAccessException(ErrorMessages.ParentFieldNotFound + parentField.Name);
							}
							IDbDataParameter param = this._commander.CreateParameter();
							Connection conn = _rowsetReader.Connection;
							// Names are "Param" plus paramIndex offset by the baseline, e.g. a
							// baseline of 2 and one relation field give Param2.
							param.ParameterName = conn.GetFullParamName(this._commander.Parameters.Count,
								"Param" + (paramIndex + _filledParamCount).ToString(CultureInfo.InvariantCulture));
							param.Value = field.Value;
							conn.SetNativeDBType(param, parentField.NativeDbType, parentField.Type);
							this._commander.Parameters.Add(param);
						}
					}

					// set params for the key values of the virtual fetch
					if (_depth != 0) {
						// The sort columns are resolved the same way CheckWhere resolves them, so
						// each key value lines up with the column its placeholder compares.
						FieldDescriptorSet sorts = new FieldDescriptorSet(_rowsetReader.RootView);
						sorts.AddSortFields(_virtInfo.Sort);
						if (sorts.Count == 0) {
							// need to build sorts from primary key
							RowsetField[] keyColumns = _rowsetReader.RootView.PrimaryKey;
							if (keyColumns == null || keyColumns.Length != _virtInfo.KeyValue.Count) {
								throw new SchemaException(ErrorMessages.PrimaryKeyNotAvailable,
									_rowsetReader.RootView.SchemaEntity.Name, _rowsetReader.RootView.SchemaEntity.GetType());
							}
							foreach (RowsetField keyColumn in keyColumns) {
								sorts.AddField(keyColumn.FieldName, false);
							}
						}
						else {
							// check if all sort columns have been found
							if (sorts.Count != _virtInfo.KeyValue.Count) {
								throw new SchemaException(ErrorMessages.SortNotMatchingKey, _rowsetReader.RootView.SchemaEntity.Name,
									_rowsetReader.RootView.SchemaEntity.GetType());
							}
							foreach (SortDescriptor sd in sorts) {
								if (sd.FieldIndex == -1) {
									throw new SchemaException(ErrorMessages.SortNotMatchingKey, _rowsetReader.RootView.SchemaEntity.Name,
										_rowsetReader.RootView.SchemaEntity.GetType());
								}
							}
						}

						for (int i = 0; i < _depth; i++) {
							SortDescriptor sd = sorts[i];
							TableViewField viewField = _rowsetReader.RootView.Fields[sd.FieldIndex].SchemaField as TableViewField;
							if (viewField == null) {
								throw new SchemaException(ErrorMessages.PrimaryKeyNotAvailable,
									_rowsetReader.RootView.SchemaEntity.Name, _rowsetReader.RootView.SchemaEntity.GetType());
							}
							TableField tableField = viewField.TableField;
							object keyFieldValue = _virtInfo.KeyValue[i];
							// Empty key values get no parameter because CheckWhere writes IS NULL
							// or IS NOT NULL for them without a placeholder.
							if (!TextHelper.IsEmpty(keyFieldValue)) {
								IDbDataParameter param = this._commander.CreateParameter();
								Connection conn = _rowsetReader.Connection;
								param.ParameterName = conn.GetFullParamName(this._commander.Parameters.Count,
									"Param" + (paramIndex + _filledParamCount).ToString(CultureInfo.InvariantCulture));
								paramIndex++;
								param.Value = keyFieldValue;
								conn.SetNativeDBType(param, tableField.NativeDbType, tableField.Type);
								this._commander.Parameters.Add(param);
							}
						}
					}

					if (!_commanderIsOwn) {
						_commanderIsOwn = true;
					}

					this._reader = this._commander.ExecuteReader();
				}
			}
			finally {
				// The shared command is detached from the connection and transaction even when
				// building parameters or executing throws.
				if (selectCommand != null && (!_needParams)) {
					if (syncIsOwn && (this._commander != null)) {
						this._commander.Transaction = null;
						this._commander.Connection = null;
					}
					Monitor.Exit(selectCommand);
				}
			}

			// The first row is read here; ReadAhead with canUseFirstRow then returns true for it
			// without reading again.
			_firstFetchOk = this._reader != null && this._reader.Read();

			return _firstFetchOk;
		}

		// move to next row in the opened reader
		internal override bool ReadAhead(bool canUseFirstRow) {
			// NoMoreRows can be set while the WHERE clause is built, before anything runs.
			if (NoMoreRows) {
				return false;
			}
			// fetch next row
			if (canUseFirstRow && this._firstFetchOk)
				return true;

			// if the reader is not created silently return false
			if (this._reader == null) {
				return false;
			}
			// Advances the reader; false once its rows are used up.
			return this._reader.Read();
		}

		// close datasource: close reader and command
		internal override void Close() {
			// call handler first
			C1SchemaDef eventsAgent = _rowsetReader.DataSet.SchemaDef;
			if (eventsAgent != null) {
				// The handler gets the reader and command before they are closed and released
				// below.
				eventsAgent.OnRowLoaded(_rowsetReader.DataSet, _rowsetReader.TableView.Diagram.Name,
					_rowsetReader.TableView, _filter, this._agentStatus,
					this._commander, this.SqlText, this._reader);
			}

			if (this._reader != null) {
				this._reader.Close();
				this._reader = null;
			}

			if (this._commander != null) {
				this._commander.Dispose();
				this._commander = null;
			}
			_commanderIsOwn = false;
		}

		internal override object GetFieldValue(RowField field) {
			int ind = field.Ordinal;
			// An ordinal of -1 means the column is not in the generated select list, so it is
			// looked up by database name; if GetOrdinal throws, the index stays -1 and DBNull is
			// returned.
			if (ind == -1) {
				try {
					ind = _reader.GetOrdinal(field.DatabaseName);
				}
				catch {
					// column is not present in the reader
				}
			}
			// field with given index not available
			if (ind == -1) {
				return Convert.DBNull;
			}

			object result = _reader[ind];
			// fix the value
			TextHelper.FixDBValue(ref result, field.Field.Type, CultureInfo.InvariantCulture);
			return result;
		}

		// count of the fields in the reader
		internal override int FieldCount {
			get {
				// Reports 0 before a fetch has opened a reader.
				return _reader == null ? 0 : _reader.FieldCount;
			}
		}

		// returns the raw field value
		internal override object this[int index] {
			get {
				return _reader[index];
			}
		}
	}
}
