/*
 * Writes one table's changed rows back to the database. TableRowProcessor collects the Added rows,
 * or the Deleted and then the Modified rows, of the table's rowset. It passes each row to a
 * subclass's ProcessRow and folds the row errors into one message and exception.
 * SqlStatementBuilder adds text builders for INSERT, UPDATE, DELETE, a refresh SELECT, a
 * concurrency COUNT and an identity query. All of them quote names with the connection's quotation
 * marks and name their parameters through the connection by position. Those positions follow the
 * order of columnBindings, which ProcessRows fills on its first call. Filters must therefore be
 * added through AddFilter before that call to mark the related fields.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text;
using SO = C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Writes the changed rows of a table back to the database.
	/// </summary>
	internal abstract class TableRowProcessor
	{
		// Internal members
		protected TableUpdateSet context;
		/// <summary>
		/// The table being written. Its fields decide the column bindings and its name goes into
		/// every statement.
		/// </summary>
		protected SO.DbTable table;
		/// <summary>
		/// The session rowset bound to the table. Its items are scanned for pending rows and
		/// indexed by original row number in MatchesField.
		/// </summary>
		protected RowsetBase rowView;
		/// <summary>
		/// Created by the first AddFilter call. While it is null, no field is related to a filter.
		/// </summary>
		protected ArrayList filters;
		/// <summary>
		/// The table's connection, replaced by a connection with the same name from the collection
		/// passed to the constructor when one is found.
		/// </summary>
		protected SO.Connection connection;

		internal abstract void ResetState();
		/// <summary>
		/// Called once for each pending row. A subclass marks failure by clearing isPending and
		/// filling message and error. It can return SkipAllRemainingRows to stop the loop.
		/// </summary>
		internal abstract RowEventStatusEnum ProcessRow(DataItem item, PendingRow pendingRow);

		// The field information that applies to this processor.
		protected FieldWriterCollection columnBindings = new FieldWriterCollection();
		/// <summary>
		/// Rebuilt on every ProcessRows call from the current row states.
		/// </summary>
		protected ArrayList pendingRows = new ArrayList();

		/// <summary>
		/// Initializes a new instance of the TableRowProcessor class.
		/// </summary>
		internal TableRowProcessor(TableUpdateSet context, SO.DbTable table, SO.ConnectionCollection connections)
		{
			this.context = context;
			this.table = table;
			this.connection = table.Connection;

			// A connection from the given collection with the same name takes precedence. When the
			// name is not found, the table's own connection stays.
			if (connection != null && connections != null)
			{
				SO.Connection newConnection = connections[connection.Name];
				if (newConnection != null)
				{
					connection = newConnection;
				}
			}
			rowView = context.GetDiagramSession().FindRowset(table);
		}

		/// <summary>
		/// Adds a filter that relates fields of this table to other rows.
		/// </summary>
		internal void AddFilter(RowFilter filter)
		{
			if (filters == null)
			{
				filters = new ArrayList();
			}
			filters.Add(filter);
		}

		/// <summary>
		/// Processes the pending rows and returns the resulting status.
		/// </summary>
		internal RowEventStatusEnum ProcessRows(ref string exceptionMessage, ref System.Exception e, bool added)
		{
			// Fields are collected only on the first call, so filters added later do not change
			// which bindings are marked as filter-related.
			if (columnBindings.Count == 0)
			{
				CollectFields();
			}
			pendingRows = new ArrayList();
			CollectPendingRows(added);
			// Errors from an earlier pass are cleared first, so rows that now succeed do not keep
			// stale messages.
			for (int i = 0; i < pendingRows.Count; i++)
			{
				PendingRow pendingRow = (PendingRow)pendingRows[i];
				pendingRow.dataItem.RowError = "";
			}

			bool noErrors = true;
			bool multipleErrors = false;
			for (int i = 0; i < pendingRows.Count; i++)
			{
				PendingRow pendingRow = (PendingRow)pendingRows[i];
				DataItem item = pendingRow.dataItem;
				RowEventStatusEnum status = ProcessRow(item, pendingRow);
				// A failed row always counts as an error, even with an empty message. The first
				// failure with a message fills exceptionMessage and e. A second one, or one
				// arriving while exceptionMessage is already non-empty on entry, sets
				// multipleErrors. Both outputs are then cleared on every later iteration.
				if (!pendingRow.isPending)
				{
					item.RowError = pendingRow.message;
					noErrors = false;
					if (pendingRow.message.Length != 0)
					{
						if (!DbValueHelper.IsNullOrEmptyValue(exceptionMessage))
						{
							multipleErrors = true;
						}
						else
						{
							exceptionMessage = pendingRow.message;
							e = pendingRow.error;
						}
					}
				}
				if (multipleErrors)
				{
					exceptionMessage = "";
					e = null;
				}
				// Stops at once with SkipAllRemainingRows, even when errors were recorded, and
				// leaves the remaining rows unprocessed.
				if (status == RowEventStatusEnum.SkipAllRemainingRows)
				{
					return RowEventStatusEnum.SkipAllRemainingRows;
				}
			}
			if (!noErrors)
			{
				return RowEventStatusEnum.ErrorsOccured;
			}
			return RowEventStatusEnum.Continue;
		}

		/// <summary>
		/// Gets whether the field's filter matches the row.
		/// </summary>
		internal bool MatchesField(TableRow row, FieldWriter field)
		{
			// True only when a filter covers the field and matches the row's original item in the
			// rowset.
			RowFilter filter = FindFilter(field.GetDbField());
			if (filter == null)
			{
				return false;
			}
			RowMatch match = filter.Match((DataItem)rowView.GetItems()[row.OriginalRowNo()]);
			return match != null;
		}

		private void CollectFields()
		{
			foreach (SO.TableField tableField in table.Fields)
			{
				SO.DbTableField dbField = tableField as SO.DbTableField;
				// Only database fields with a non-empty column name are bound. Each writer records
				// its rowset column index and whether any filter covers the field.
				if (dbField != null && dbField.DbFieldName.Length != 0)
				{
					EntityItem item = context.GetDiagramSession().FindColumnBinding(table, dbField);
					StoredColumnField column = item as StoredColumnField;
					FieldWriter writer = new FieldWriter(this, dbField, column.ColumnIndex(), FindFilter(tableField) != null);
					columnBindings.AddField(writer);
				}
			}
		}

		/// <summary>
		/// With added set, only Added rows are taken. Otherwise all Deleted rows come first and the
		/// Modified rows follow, so deletes run before updates within one pass.
		/// </summary>
		private void CollectPendingRows(bool added)
		{
			int count = rowView.GetItems().Count;
			if (added)
			{
				for (int i = 0; i < count; i++)
				{
					DataItem item = (DataItem)rowView.GetItems()[i];
					if (item.RowState == DataRowStateEnum.Added)
					{
						pendingRows.Add(new PendingRow(item, false, ""));
					}
				}
				return;
			}

			for (int i = 0; i < count; i++)
			{
				DataItem item = (DataItem)rowView.GetItems()[i];
				if (item.RowState == DataRowStateEnum.Deleted)
				{
					pendingRows.Add(new PendingRow(item, false, ""));
				}
			}
			for (int i = 0; i < count; i++)
			{
				DataItem item = (DataItem)rowView.GetItems()[i];
				// Modified rows flagged AddedUsingDataAdapter are left out of this pass. The flag
				// is then cleared on every scanned row, so such rows are picked up in a later
				// pass.
				if (item.RowState == DataRowStateEnum.Modified && !item.AddedUsingDataAdapter)
				{
					pendingRows.Add(new PendingRow(item, false, ""));
				}
				item.AddedUsingDataAdapter = false;
			}
		}

		/// <summary>
		/// Gets the filter whose fields include the given field.
		/// </summary>
		private RowFilter FindFilter(SO.TableField field)
		{
			if (filters == null)
			{
				return null;
			}

			foreach (RowFilter filter in filters)
			{
				// Returns the first filter whose field list contains the field, in the order
				// filters were added.
				if (filter.GetFields().IndexOf(field) != -1)
				{
					return filter;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the table that the object is associated with.
		/// </summary>
		internal SO.DbTable GetTable()
		{
			return table;
		}

		/// <summary>
		/// Gets the connection that the object is associated with.
		/// </summary>
		internal SO.Connection GetConnection()
		{
			return connection;
		}
	}

	/// <summary>
	/// Processor that uses SQL statements for modifying data.
	/// </summary>
	internal abstract class SqlStatementBuilder : TableRowProcessor
	{
		/// <summary>
		/// Returns the parameter text for a field and row version, which the builders pass to
		/// GetSqlParamName together with its position. The prefix keeps the WHERE parameters of
		/// UPDATE apart from the SET parameters of the same columns.
		/// </summary>
		protected abstract string FormatColumnValue(bool useSPSchema, FieldWriter field, System.Data.DataRowVersion version, string prefix);

		// Protected members
		protected string tableName = "";

		/// <summary>
		/// Initializes a new instance of the SqlStatementBuilder class.
		/// </summary>
		internal SqlStatementBuilder(TableUpdateSet context, SO.DbTable table, SO.ConnectionCollection connections) :
			base(context, table, connections)
		{
			// The table name is quoted once here and reused by every statement builder.
			tableName = this.table.DbTableName;
			AddQuotes(ref tableName);
		}
		
		/// <summary>
		/// Creates an INSERT INTO script.
		/// </summary>
		protected string BuildInsertSql(
			bool useSPSchema, TableRow row)
		{
			// Example: for table T whose insertable columns A and B hold values, the result is
			// "INSERT INTO T (A, B) VALUES (x, y)". Here x and y are the connection's names for
			// positions 0 and 1. Null values, and empty strings in columns set to treat empty as
			// null, are left out.
			System.Text.StringBuilder insertSb =
				new System.Text.StringBuilder("INSERT INTO " + tableName, 220);
			int columnCount = 0;
			System.Collections.Specialized.StringCollection insertScripts =
				new System.Collections.Specialized.StringCollection();
			// The first insertable column, kept even when its value is skipped, so that the
			// DEFAULT form below has a column to name.
			FieldWriter mapField = null;
			foreach (FieldWriter updField in columnBindings)
			{
				if (updField.IsInsertable(row))
				{
					if (mapField == null)
					{
						mapField = updField;
					}
					object val = row[updField.GetColumnIndex()];
					if (Convert.IsDBNull(val) || (val == null))
						continue;

					if (val is string && ((string)val).Length == 0 && updField.GetDbField() != null)
					{
						EntityItem item = rowView.GetColumnList().GetItemByName(updField.GetDbField().Name);
						if (item != null && item.EmptyAsNull())
							continue;
					}

					if (columnCount++ > 0)
					{
						insertSb.Append(", ");
					}
					else
					{
						insertSb.Append(" (");
					}
					insertSb.Append(MakeSqlFieldName(updField));
					insertScripts.Add(FormatColumnValue(useSPSchema, updField, DataRowVersion.Current, ""));
				}
			}
			// When every value was skipped, the statement either puts DEFAULT into the first
			// insertable column or uses DEFAULT VALUES, depending on the connection's SQL info.
			// The first form throws when no column is insertable at all.
			if (columnCount == 0)
			{
				if (connection.SqlInfo.DefaultInInsertValues)
				{
					if (mapField == null)
					{
						throw new DbAccessException(Messages.NoInsertFieldsError + table.Name);
					}
					insertSb.Append(" (" + MakeSqlFieldName(mapField) + ") VALUES (DEFAULT)");
				}
				else
				{
					insertSb.Append(" DEFAULT VALUES");
				}
			}
			else
			{
				insertSb.Append(") VALUES (");
				for (int j = 0; j < insertScripts.Count; j++)
				{
					if (j != 0)
					{
						insertSb.Append(", ");
					}
					insertSb.Append(connection.GetSqlParamName(j, insertScripts[j]));
				}
				insertSb.Append(")");
			}
			return insertSb.ToString();
		}

		/// <summary>
		/// Creates a DELETE FROM script.
		/// </summary>
		protected string BuildDeleteSql(
			bool useSPSchema, TableRow row)
		{
			System.Text.StringBuilder deleteSb = 
				new System.Text.StringBuilder("DELETE FROM " + tableName + " WHERE ", 220);
			int afterWhereCount = 0;
			foreach (FieldWriter updField in columnBindings)
			{
				if (updField.IsUpdateLocateField(row))
				{
					if (afterWhereCount++ > 0)
					{
						deleteSb.Append(" AND ");
					}
					// An original null becomes IS NULL without a parameter, but the counter still
					// advances. Example: locate fields A (null) and B give "A IS NULL AND B = "
					// with B at position 1.
					if (Convert.IsDBNull(row[updField.GetDbField().Name, DataRowVersion.Original]))
					{
						deleteSb.Append(MakeSqlFieldName(updField) + " IS NULL");
					}
					else
					{
						string paramName = 
							FormatColumnValue(useSPSchema, updField, DataRowVersion.Original, "");
						deleteSb.Append(MakeSqlFieldName(updField) + " = " + connection.GetSqlParamName(afterWhereCount - 1, paramName));
					}
				}
			}
			// Throws when no field can locate the row, so a DELETE is never built without a WHERE
			// condition.
			if (afterWhereCount == 0)
				throw new DbAccessException(Messages.NoDeleteLocatorFieldsError + table.Name);
			return deleteSb.ToString();
		}

		/// <summary>
		/// Creates an UPDATE script.
		/// </summary>
		protected string BuildUpdateSql(
			bool useSPSchema, TableRow row)
		{
			System.Text.StringBuilder updateSb =
				new System.Text.StringBuilder("UPDATE " + tableName + " SET ", 220);
			int beforeWhereCount = 0;
			foreach (FieldWriter updField in columnBindings)
			{
				if (updField.IsUpdatable(row))
				{
					if (beforeWhereCount++ > 0)
					{
						updateSb.Append(", ");
					}
					string paramName = 
						FormatColumnValue(useSPSchema, updField, DataRowVersion.Current, "");
					updateSb.Append(MakeSqlFieldName(updField) + " = " + connection.GetSqlParamName(beforeWhereCount - 1, paramName));
				}
			}
			// With no updatable field, an empty string is returned instead of a statement.
			if (beforeWhereCount == 0)
			{
				// Nothing to be updated, because the fields are not mapped.
				return "";
			}
			updateSb.Append(" WHERE ");
			int afterWhereCount = 0;
			// WHERE positions continue after the SET positions. With three SET columns, the first
			// WHERE parameter gets position 3.
			int m_keyValueCount = beforeWhereCount;
			foreach (FieldWriter updField in columnBindings)
			{
				if (updField.IsUpdateCriteriaField(row))
				{
					if (afterWhereCount++ > 0)
					{
						updateSb.Append(" AND ");
					}
					if (Convert.IsDBNull(row[updField.GetDbField().Name, DataRowVersion.Original]))
					{
						updateSb.Append(MakeSqlFieldName(updField) + " IS NULL");
					}
					else
					{
						string paramName = 
							FormatColumnValue(useSPSchema, updField, DataRowVersion.Original, "C1DataUpdateWhere_");
						updateSb.Append(MakeSqlFieldName(updField) + " = " + connection.GetSqlParamName(m_keyValueCount + afterWhereCount - 1, paramName));
					}
				}
			}
			// As with DELETE, an UPDATE is never built without WHERE criteria.
			if (afterWhereCount == 0)
				throw new DbAccessException(Messages.NoUpdateLocatorFieldsError + table.Name);
			return updateSb.ToString();
		}
		
		/// <summary>
		/// Creates a SELECT script.
		/// </summary>
		protected string BuildSelectSql(
			bool useSPSchema, TableRow row)
		{
			System.Text.StringBuilder selectSb =
				new System.Text.StringBuilder("SELECT ", 220);
			int valuesThatCanBeReturnedCount = 0;
			bool updatedStatus = (row.RowState == DataRowState.Modified);
			bool addedStatus = (row.RowState == DataRowState.Added);
			foreach (FieldWriter updField in columnBindings)
			{
				// A modified row selects only the fields refreshed after an update. An added row
				// selects only the fields that need refreshing after an insert. Any other row
				// selects every field. No selected field produces a column list with nothing in
				// it.
				if (!updatedStatus || updField.ShouldRefreshAfterUpdate(row))
				{
					if (!addedStatus || updField.NeedsRefreshAfterInsert(row))
					{
						if (valuesThatCanBeReturnedCount++ > 0)
						{
							selectSb.Append(", ");
						}
						selectSb.Append(MakeSqlFieldName(updField));
					}
				}
			}
			selectSb.Append(" FROM " + tableName + " WHERE ");

			valuesThatCanBeReturnedCount = 0;
			foreach (FieldWriter updField in columnBindings)
			{
				// The row is found by its primary key fields. For a Modified row, a key field that
				// is not updatable uses its original value. Otherwise the current value is used,
				// which covers keys of added rows.
				if (updField.GetDbField().PrimaryKey)
				{
					if (valuesThatCanBeReturnedCount++ > 0)
					{
						selectSb.Append(" AND ");
					}
					bool usesOriginalValue = updatedStatus && !updField.IsUpdatable(row);
					string paramName =
						FormatColumnValue(useSPSchema, updField, usesOriginalValue ? 
						DataRowVersion.Original : DataRowVersion.Current, "");
					selectSb.Append(MakeSqlFieldName(updField) + " = " +
						connection.GetSqlParamName(
						valuesThatCanBeReturnedCount - 1, paramName));
				}
			}

			return selectSb.ToString();
		}

		/// <summary>
		/// Creates a SELECT COUNT(*) script for checking the values during concurrent edits.
		/// </summary>
		protected string BuildCountSql(
			bool useSPSchema, TableRow row)
		{
			System.Text.StringBuilder selectSb =
				new System.Text.StringBuilder("SELECT COUNT(*) FROM " + tableName + " WHERE ", 220);
			// Modified rows compare only the update criteria fields and Deleted rows only the
			// locate fields. Other rows compare every field. All comparisons use original values,
			// and nulls become IS NULL.
			bool inConcurrentError = (row.RowState == DataRowState.Modified);
			bool inDeletedRecord = (row.RowState == DataRowState.Deleted);
			int integrityChecksThatIncludeFieldCount = 0;
			foreach (FieldWriter updField in columnBindings)
			{
				if (!inConcurrentError || updField.IsUpdateCriteriaField(row))
				{
					if (!inDeletedRecord || updField.IsUpdateLocateField(row))
					{
						if (integrityChecksThatIncludeFieldCount++ > 0)
						{
							selectSb.Append(" AND ");
						}
						if (Convert.IsDBNull(row[updField.GetDbField().Name, DataRowVersion.Original]))
						{
							selectSb.Append(MakeSqlFieldName(updField) + 
								" IS NULL");
						}
						else
						{
							string paramName =
								FormatColumnValue(useSPSchema, updField, DataRowVersion.Original, "");
							selectSb.Append(MakeSqlFieldName(updField) + " = " +
								connection.GetSqlParamName(
								integrityChecksThatIncludeFieldCount - 1, paramName));
						}
					}
				}
			}
			// Throws when no field qualifies, so the count is never taken over the whole table.
			if (integrityChecksThatIncludeFieldCount == 0)
			{
				throw new DbAccessException(Messages.NoUpdateLocatorFieldsError +
					table.Name);
			}
			return selectSb.ToString();
		}

		/// <summary>
		/// Gets the script used to select the auto increment value generated
		/// by an INSERT statement.
		/// </summary>
		protected string BuildIdentitySql(ref string autoIncrementColumnName)
		{
			autoIncrementColumnName = "";
			string autoIncrementColumnNameQuoted = "";
			string autoIncrementTableNameQuoted = "";
			string autoIncrementSequenceName = "";
			// Only the first binding whose auto-increment is Server or ClientAndServer is used.
			// The out argument receives its schema name, while the quoted database names go into
			// the query.
			foreach (FieldWriter updField in columnBindings)
			{
				SO.AutoIncrementEnum autoIncVal = updField.GetDbField().AutoIncrement;
				if (autoIncVal == SO.AutoIncrementEnum.Server || 
					autoIncVal == SO.AutoIncrementEnum.ClientAndServer)
				{
					autoIncrementColumnName = updField.GetDbField().Name;
					autoIncrementColumnNameQuoted = updField.GetDbField().DbFieldName;
					autoIncrementTableNameQuoted = ((SO.DbTable)updField.GetDbField().Table).DbTableName;
					autoIncrementSequenceName = updField.GetDbField().AutoIncrementSequenceName;
					break;
				}
			}

			if (autoIncrementColumnName.Length != 0)
			{
				IdentifierHelper.QuoteIfNeeded(ref autoIncrementColumnNameQuoted,
					connection.SqlInfo.LeftNameQuotationMark, connection.SqlInfo.RightNameQuotationMark, false);
				IdentifierHelper.QuoteIfNeeded(ref autoIncrementTableNameQuoted,
					connection.SqlInfo.LeftNameQuotationMark, connection.SqlInfo.RightNameQuotationMark, false);
				return
					ReplaceIdentityPlaceholders(autoIncrementSequenceName,
					autoIncrementTableNameQuoted, autoIncrementColumnNameQuoted);
			}
			// An empty string means the table has no server-generated column.
			return "";
		}

		/// <summary>
		/// Creates the script that gets the automatically incremented value
		/// generated by an INSERT statement.
		/// </summary>
		protected string ReplaceIdentityPlaceholders(
			string autoIncSeqName, string quotedTableName, string quotedColumnName)
		{
			// The template comes from the connection's SQL info. It is empty when there is no
			// connection.
			string autoIncrementSql =
				connection == null ? "" : connection.SqlInfo.IdentityColumnLastValueSelect;

			// With a sequence name, the whole template is uppercased, with the invariant culture,
			// before the sequence placeholders are searched. If neither placeholder is present,
			// the sequence name alone becomes the statement. Example: "select %%.nextval" with
			// sequence S gives "SELECT S.NEXTVAL".
			if (autoIncSeqName != null && autoIncSeqName.Length != 0)
			{
				autoIncrementSql = autoIncrementSql.ToUpper(CultureInfo.InvariantCulture);
				string seqPattern = "%AUTOINCREMENTSEQUENCENAME%";
				if (autoIncrementSql.IndexOf(seqPattern) >= 0)
				{
					autoIncrementSql = autoIncrementSql.Replace(seqPattern, autoIncSeqName);
				}
				else
				{
					seqPattern = "%%";
					if (autoIncrementSql.IndexOf(seqPattern) >= 0)
					{
						autoIncrementSql = autoIncrementSql.Replace(seqPattern, autoIncSeqName);
					}
					else
					{
						autoIncrementSql = autoIncSeqName;
					}
				}
			}
			// Placeholders are matched case-sensitively in uppercase. Without a sequence name the
			// template is not uppercased, so lowercase placeholders stay unreplaced.
			if (quotedTableName != null && quotedTableName.Length != 0)
			{
				string tablePattern = "%TABLENAME%";
				if (autoIncrementSql.IndexOf(tablePattern) >= 0)
				{
					autoIncrementSql = autoIncrementSql.Replace(tablePattern, quotedTableName);
				}
			}
			if (quotedColumnName != null && quotedColumnName.Length != 0)
			{
				string columnPattern = "%AUTOINCREMENTCOLUMNNAME%";
				if (autoIncrementSql.IndexOf(columnPattern) >= 0)
				{
					autoIncrementSql = autoIncrementSql.Replace(columnPattern, quotedColumnName);
				}
			}
			return autoIncrementSql;
		}

		/// <summary>
		/// Names are always quoted when the connection's SQL info asks for it. Otherwise
		/// QuoteIfNeeded decides. With no connection the quotation marks are empty strings.
		/// </summary>
		void AddQuotes(ref string identifier)
		{
			IdentifierHelper.QuoteIfNeeded(
				ref identifier, LeftNameQuotationMark, RightNameQuotationMark,
				connection != null && connection.SqlInfo.AlwaysEscapeNames);
		}

		string MakeSqlFieldName(FieldWriter updField)
		{
			// The database column name, not the schema field name, appears in the SQL.
			string resultCommand = updField.GetDbField().DbFieldName;
			AddQuotes(ref resultCommand);
			return resultCommand;
		}

		/// <summary>
		/// Gets the left quotation mark used for identifiers in the update statements.
		/// </summary>
		string LeftNameQuotationMark
		{
			get
			{
				if (connection == null)
				{
					return "";
				}
				return connection.SqlInfo.LeftNameQuotationMark;
			}
		}

		/// <summary>
		/// Gets the right quotation mark used for identifiers in the update statements.
		/// </summary>
		string RightNameQuotationMark
		{
			get
			{
				if (connection == null)
				{
					return "";
				}
				return connection.SqlInfo.RightNameQuotationMark;
			}
		}
	}
}
