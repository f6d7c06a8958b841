/*
 * Loads the data for one report data source into a DataTable, either from an object the host sets
 * through Recordset or by running a Query over a SQL Server or OLE DB connection built from
 * ConnectionProperties. BuildDataTable is the entry point: a non-null Recordset takes precedence
 * and is converted by BuildDataTableFromRecordset; otherwise a connection is built lazily, query
 * parameters are evaluated, multi-value parameters are inlined into the command text, and a data
 * adapter fills the table. The connection and transaction persist across calls until
 * ClearTemporaryInfo disposes them. Failures become report warnings and a null result rather than
 * exceptions, except where noted.
 */
namespace C1.FendaRio.Rdl2008
{
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class DataSource : C1.FenleVel.NamedCollectionItem
	{
		#region Types

		#region QueryParameterContext

		/// <summary>
		/// Script context for evaluating query parameter values, so their expressions resolve
		/// against the report that owns this data source.
		/// </summary>
		private class QueryParameterContext : C1.FendaRio.Rdl2008.Scripting.ScriptContextBase
		{
			public DataSource DataSource;

			protected QueryParameterContext(DataSource dataSource)
			{
				DataSource = dataSource;
			}

			/// <summary>
			/// The data source is stored before Init runs, so the context is complete when Init is
			/// called.
			/// </summary>
			public static QueryParameterContext Create(DataSource dataSource)
			{
				QueryParameterContext ctx = new QueryParameterContext(dataSource);
				ctx.Init();
				return ctx;
			}

			public override FendaRioReport Report
			{
				get
				{
					return DataSource.Report;
				}
			}
		}

		#endregion

		#region CalculatedParameter

		/// <summary>
		/// One evaluated query parameter; Removed is set once its value has been inlined into the
		/// command text, so BuildDataTable does not also add it as a command parameter.
		/// </summary>
		private class CalculatedParameter
		{
			public QueryParameter Parameter;
			public object Value;
			public bool Removed;

			public CalculatedParameter(QueryParameter parameter, object value)
			{
				Parameter = parameter;
				Value = value;
			}

			/// <summary>
			/// An object[] value is how a multi-value parameter is represented; any other value,
			/// including null, is single-valued.
			/// </summary>
			public bool MultiValue
			{
				get
				{
					return Value is object[];
				}
			}
		}

		#endregion

		#region CalculatedParameters

		/// <summary>
		/// Lets BuildDataTable skip the command text rewrite entirely when no parameter has several
		/// values.
		/// </summary>
		private class CalculatedParameters : System.Collections.Generic.List<CalculatedParameter>
		{
			public bool HasMultiValue()
			{
				foreach (CalculatedParameter p in this)
				{
					if (p.MultiValue)
						return true;
				}
				return false;
			}
		}

		#endregion

		#endregion

		#region Private fields

		private const bool c_DefTransaction = false;

		/// <summary>
		/// When true, BuildDataTable keeps one database transaction across successive queries
		/// instead of starting a new one for each.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Transaction")]
		[System.ComponentModel.DefaultValue(c_DefTransaction)]
		private bool _transaction;

		[System.Xml.Serialization.XmlElement("ConnectionProperties")]
		[C1.FenleVel.Serialization.C1TypeSerialization(FenleVel.Serialization.C1TypeSerializationEnum.Content)]
		private ConnectionProperties _connectionProperties;

		/// <summary>
		/// A non-empty reference makes BuildConnection throw NotSupportedException; only inline
		/// connection properties are used.
		/// </summary>
		[System.Xml.Serialization.XmlElement("DataSourceReference")]
		private string _dataSourceReference;

		/// <summary>
		/// Built on first use by BuildDataTable and reused until ClearTemporaryInfo disposes it;
		/// the transaction has the same lifetime.
		/// </summary>
		private System.Data.Common.DbConnection _dbConnection;
		private System.Data.Common.DbTransaction _dbTransaction;
		/// <summary>
		/// Host-supplied data; when set it replaces the database query entirely. The Recordset
		/// setter limits it to the types BuildDataTableFromRecordset can read.
		/// </summary>
		private object _recordset;
		#endregion

		public DataSource()
		{
			_connectionProperties = new ConnectionProperties();
		}

		/// <summary>
		/// Reports whether ConnectionProperties holds anything worth writing, deferring to the
		/// properties object's own check.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeConnectionProperties()
		{
			return _connectionProperties.ShouldSerialize();
		}

		#region Helper methods

		#region Connection

		/// <summary>
		/// Creates, but does not open, the connection for the named provider and stores it in
		/// _dbConnection; returns false after adding a report warning when the provider is missing
		/// or unknown.
		/// </summary>
		private bool BuildConnection(string dataProvider, string connectString, bool integratedSecurity, string prompt)
		{
			if (string.IsNullOrEmpty(dataProvider))
			{
				Report.AddWarning(this, FenleVel.Localization.Strings.FendaRioReportStrings.DataSource.Errors.DataProviderNotSpecified, Name);
				return false;
			}

			// The provider name is matched case-insensitively, so "SQL" and "Sql" both select
			// SqlClient.
			switch (dataProvider.ToLower())
			{
				case "sql":
					var conn = new System.Data.SqlClient.SqlConnection();
					// The connection string is parsed so the IntegratedSecurity flag from the
					// properties overrides any setting inside the string itself.
					var csb = new System.Data.SqlClient.SqlConnectionStringBuilder(connectString);
					csb.IntegratedSecurity = integratedSecurity;
					conn.ConnectionString = csb.ConnectionString;
					_dbConnection = conn;
					break;
				case "oledb":
					_dbConnection = new System.Data.OleDb.OleDbConnection(connectString);
					break;
				default:
					Report.AddWarning(this, FenleVel.Localization.Strings.FendaRioReportStrings.DataSource.Errors.UnsupportedDataProvider, dataProvider, Name);
					return false;
			}
			return true;
		}
		/// <summary>
		/// Called from BuildDataTable outside its try block, so the NotSupportedException for a
		/// data source reference reaches the caller instead of becoming a warning.
		/// </summary>
		private bool BuildConnection()
		{
			if (!string.IsNullOrEmpty(_dataSourceReference))
			{
				throw new System.NotSupportedException();
			}

			return BuildConnection(_connectionProperties.DataProvider, _connectionProperties.ConnectString, _connectionProperties.IntegratedSecurity, _connectionProperties.Prompt);
		}

		#endregion

		#region Data retrieving

		/// <summary>
		/// Converts the Recordset object into a DataTable, trying in turn DataTable, DataView, a
		/// typed list, and finally any enumerable or enumerator read through reflection; returns
		/// null with a warning when nothing can be enumerated.
		/// </summary>
		private System.Data.DataTable BuildDataTableFromRecordset()
		{
			// A DataTable is returned as the same instance, not a copy.
			System.Data.DataTable origTable = _recordset as System.Data.DataTable;
			if (origTable != null)
				return origTable;

			// A DataView is copied row by row, so only the rows visible through its filter and in
			// its sort order are kept; columns are named after their captions.
			System.Data.DataView dataView = _recordset as System.Data.DataView;
			if (dataView != null)
			{
				origTable = new System.Data.DataTable();
				foreach (System.Data.DataColumn column in dataView.Table.Columns)
				{
					origTable.Columns.Add(column.Caption, column.DataType);
				}
				// Reusing one buffer is fine because Rows.Add copies the values into a new row.
				var buffer = new object[dataView.Table.Columns.Count];
				for (int i = 0; i < dataView.Count; i++)
				{
					for (int j = 0; j < dataView.Table.Columns.Count; j++)
					{
						buffer[j] = dataView[i][j];
					}
					origTable.Rows.Add(buffer);
				}
				return origTable;
			}

			// An IListSource is replaced by the list it exposes; any other object is enumerated
			// directly.
			object getListResult = null;
			System.ComponentModel.IListSource ls = _recordset as System.ComponentModel.IListSource;
			if (ls != null)
			{
				getListResult = ls.GetList();
			}
			else
			{
				getListResult = _recordset;
			}

			System.Collections.IEnumerator enumerator = null;

			// An IEnumerable is preferred; a bare IEnumerator is used as is and is consumed by
			// this call.
			System.Collections.IEnumerable ie = getListResult as System.Collections.IEnumerable;
			if (ie == null)
			{
				enumerator = getListResult as System.Collections.IEnumerator;
			}
			else
			{
				enumerator = ie.GetEnumerator();
			}

			if (enumerator == null)
			{
				Report.AddWarning(this, FenleVel.Localization.Strings.FendaRioReportStrings.DataSource.Errors.ObjectCannotUsed, _recordset);
				return null;
			}

			// When the list describes its own item properties, those descriptors define the
			// columns and read every row's values.
			System.ComponentModel.ITypedList typedList = getListResult as System.ComponentModel.ITypedList;
			System.Data.DataTable table = new System.Data.DataTable();
			if (typedList != null)
			{
				System.ComponentModel.PropertyDescriptorCollection descriptors = typedList.GetItemProperties(null);
				for (int i = 0; i < descriptors.Count; i++)
				{
					table.Columns.Add(descriptors[i].Name, descriptors[i].PropertyType);
				}
				var buffer = new object[descriptors.Count];

				while (enumerator.MoveNext())
				{
					for (int i = 0; i < descriptors.Count; i++)
					{
						buffer[i] = descriptors[i].GetValue(enumerator.Current);
					}
					table.Rows.Add(buffer);
				}
			}
			else if (enumerator.MoveNext())
			{
				// Without a typed list the first item's public instance properties define the
				// columns; an empty sequence yields a table with no columns and no rows.
				if (enumerator.Current != null)
				{
					var buffer = enumerator.Current.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
					for (int i = 0; i < buffer.Length; i++)
					{
						table.Columns.Add(buffer[i].Name, buffer[i].PropertyType);
					}
					var values = new object[buffer.Length];

					do
					{
						for (int i = 0; i < buffer.Length; i++)
						{
							values[i] = null;
						}
						var currentObj = enumerator.Current;
						if (currentObj != null)
						{
							var currentObjType = currentObj.GetType();
							for (int i = 0; i < buffer.Length; i++)
							{
								// Each item's properties are looked up by name on its own type, so
								// items of different classes fill the columns they share and leave
								// the rest null.
								var pi = currentObjType.GetProperty(buffer[i].Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
								if (pi != null)
									values[i] = pi.GetValue(currentObj, null);
							}
						}
						table.Rows.Add(values);
					} while (enumerator.MoveNext());
				}
				else
				{
					// When the first item is null no columns can be inferred, and each remaining
					// item adds an empty row.
					var values = new object[0];
					while (enumerator.MoveNext())
					{
						table.Rows.Add(values);
					}
				}
			}
			return table;
		}

		/// <summary>
		/// Turns a multi-value parameter into one comma-separated string for inlining. Example for
		/// SQL Server in a text command: values {"O'Brien", 5} give N'O''Brien',5; for a stored
		/// procedure the same values give O''Brien,5 without the quoting.
		/// </summary>
		private string GenerateStringFromMultiValue(CalculatedParameter parameter, bool isStoredProcedure, ServerType serverType)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			object[] multiValue = parameter.Value as object[];
			if (null == multiValue)
				throw new ShouldNeverBeHereException();
			int count = multiValue.Length;
			for (int i = 0; i < count; i++)
			{
				object value = multiValue[i];
				System.Text.StringBuilder valueAsString = null;

				// These checks throw rather than warn; BuildDataTable's catch turns the exception
				// into a warning.
				if (null == value)
					throw new System.InvalidOperationException("Multi value query parameters cannot contain NULL");
				if (value is byte[])
					throw new System.InvalidOperationException("Multi value query parameters cannot contain byte arrays");

				if (value is byte || value is sbyte)
				{
					// The value is a boxed byte or sbyte, so it is converted to int before
					// formatting.
					valueAsString = new System.Text.StringBuilder(System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				else if (value is bool)
				{
					valueAsString = new System.Text.StringBuilder((bool)value ? "1" : "0");
				}
				else if (value is System.DateTime && serverType == ServerType.Teradata)
				{
					valueAsString = new System.Text.StringBuilder(((System.DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
				}
				else if (value is System.IFormattable)
				{
					valueAsString = new System.Text.StringBuilder(((System.IFormattable)value).ToString(null, System.Globalization.CultureInfo.InvariantCulture));
				}
				else
				{
					valueAsString = new System.Text.StringBuilder(value.ToString());
				}

				// If the value ends up being used in the commands text then we have 
				// to handle escaping.  
				if (serverType != ServerType.Access)
				{
					// Single quotes are doubled for every server type except Access, whether or
					// not the value is quoted afterwards.
					valueAsString.Replace("'", "''");

					// Literal syntax is added only for command text; a stored procedure receives
					// the joined string as one parameter value.
					if (!isStoredProcedure)
					{
						if (value is string || value is char)
						{
							if (serverType == ServerType.Teradata)
								valueAsString.Insert(0, "'");
							else
								valueAsString.Insert(0, "N'");
							valueAsString.Append("'");
						}
						else if (value is System.DateTime)
						{
							// Other DateTime values come from the invariant-culture default form,
							// month/day/year with 24-hour time, which the TO_DATE mask for other
							// servers matches.
							if (serverType == ServerType.SQLServer)
							{
								valueAsString.Insert(0, "'");
								valueAsString.Append("'");
							}
							else if (serverType == ServerType.Teradata)
							{
								valueAsString.Insert(0, "TIMESTAMP '");
								valueAsString.Append("'");
							}
							else
							{
								valueAsString.Insert(0, "TO_DATE('");
								valueAsString.Append("','MM/DD/YYYY HH24:MI:SS')");
							}
						}
					}
				}

				// The comma goes in before every value but the first.
				if (sb.Length != 0)
					sb.Append(',');
				sb.Append(valueAsString.ToString());
			}

			return sb.ToString();
		}

		/// <summary>
		/// Inlines each multi-value parameter into the command text, or for a stored procedure
		/// replaces its value with the joined string. BuildDataTable always passes
		/// ServerType.SQLServer here.
		/// </summary>
		private void RewriteMultiValueParameters(ref string commandText, CommandType commandType, CalculatedParameters calculatedParameters, int sysParameterCount, ServerType serverType)
		{
			const System.Text.RegularExpressions.RegexOptions regexOptions = System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline;
			const string delimiters = "-+()#,:&*/\\^<=>";

			// A character class of the delimiter characters plus whitespace; a parameter name only
			// matches with one of these on both sides, so a name at the very start or end of the
			// text is not replaced.
			string delimiterRegex = "([" + System.Text.RegularExpressions.Regex.Escape(delimiters) + @"\s])";

			System.Text.StringBuilder builder = null;
			bool isStoredProcedure = (commandType == CommandType.StoredProcedure);
			if (!isStoredProcedure)
			{
				// Text is only rewritten, and the builder only created, for non-stored-procedure
				// commands.
				builder = new System.Text.StringBuilder(commandText);
			}
			int questionParameterCount = 0;
			foreach (CalculatedParameter parameter in calculatedParameters)
			{
				if (parameter.MultiValue)
				{
					string stringifiedValue = GenerateStringFromMultiValue(parameter, isStoredProcedure, serverType);
					if (isStoredProcedure)
					{
						// The stored procedure path keeps the parameter, so it is still added to
						// the command with the joined string as its value.
						parameter.Value = stringifiedValue;
					}
					else
					{
						// Find each occurrence of the parameter name surrounded by delimiters
						// and replace it with the stringified values.
						string expression = @"(?<ParameterName>" + System.Text.RegularExpressions.Regex.Escape(parameter.Parameter.Name) + ")";
						// Example: for @ids = {1, 2}, "WHERE Id IN (@ids)" matches "(@ids)"; the
						// match index points at "(", so removal and insertion start one character
						// later and give "WHERE Id IN (1,2)".
						string matchingParameterExpression = delimiterRegex + expression + delimiterRegex;
						System.Text.RegularExpressions.Regex parameterRegex = new System.Text.RegularExpressions.Regex(matchingParameterExpression, regexOptions);
						System.Text.RegularExpressions.MatchCollection matches = parameterRegex.Matches(builder.ToString());
						if (matches.Count > 0)
						{
							// now take that regex match and is replace the text
							if (System.StringComparer.InvariantCultureIgnoreCase.Compare(parameter.Parameter.Name, "?") == 0)
							{
								// For positional "?" parameters only the one occurrence at the
								// position counted so far is replaced, and only if the match is a
								// single character.
								if (questionParameterCount < matches.Count)
								{
									string parameterName = matches[questionParameterCount].Result("${ParameterName}");
									if (null != parameterName && 1 == parameterName.Length)
									{
										builder.Remove(matches[questionParameterCount].Index + 1, parameterName.Length);
										builder.Insert(matches[questionParameterCount].Index + 1, stringifiedValue);
									}
								}
							}
							else
							{
								// process them in reverse order since we're inserting text and we don't want our indexes to be changing
								for (int index = matches.Count - 1; index >= 0; index--)
								{
									// Named parameters replace every occurrence, but only when the
									// matched name is longer than one character.
									string parameterName = matches[index].Result("${ParameterName}");
									if (null != parameterName && 1 < parameterName.Length)
									{
										builder.Remove(matches[index].Index + 1, parameterName.Length);
										builder.Insert(matches[index].Index + 1, stringifiedValue);
									}
								}
							}
						}
						// Marked removed even when no occurrence was found in the text, so it is
						// never added as a command parameter.
						parameter.Removed = true;
					}
				}
				else if (parameter != null && parameter.Value == null
					&& System.StringComparer.InvariantCultureIgnoreCase.Compare(parameter.Parameter.Name, "?") == 0)
				{
					// Counts earlier positional parameters with null values, which shifts which
					// "?" occurrence a later multi-value "?" replaces.
					questionParameterCount++;
				}
			}
			if (!isStoredProcedure)
			{
				commandText = builder.ToString();
			}
		}

		#endregion
		#endregion

		#region Internal methods

		/// <summary>
		/// Disposes and forgets the cached connection and transaction so the next BuildDataTable
		/// builds fresh ones.
		/// </summary>
		internal void ClearTemporaryInfo()
		{
			if (_dbConnection != null)
			{
				_dbConnection.Dispose();
				_dbConnection = null;
			}
			if (_dbTransaction != null)
			{
				_dbTransaction.Dispose();
				_dbTransaction = null;
			}
		}

		/// <summary>
		/// Returns the query's rows as a new DataTable, or null after a warning when a parameter
		/// cannot be evaluated, the connection cannot be built, or the query fails.
		/// </summary>
		internal System.Data.DataTable BuildDataTable(Query query)
		{
			// A set Recordset wins; the query and connection properties are then ignored.
			if (_recordset != null)
			{
				return BuildDataTableFromRecordset();
			}

			// A connection kept from an earlier call is reused without being rebuilt.
			if (_dbConnection == null && !BuildConnection())
			{
				return null;
			}

			System.Data.Common.DbCommand dbCommand = _dbConnection.CreateCommand();
			System.Data.Common.DbDataAdapter dbDataAdapter = null;
			System.Data.DataTable dataTable = null;

			try
			{
				CalculatedParameters calculatedParameters = new CalculatedParameters();
				var ctx = QueryParameterContext.Create(this);
				foreach (QueryParameter parameter in query.Parameters)
				{
					object value;
					// If any parameter fails to evaluate the query is abandoned; the finally block
					// still disposes the command.
					if (!parameter.GetValue(ctx, out value))
					{
						return null;
					}
					calculatedParameters.Add(new CalculatedParameter(parameter, value));
				}
				string commandText = query.CommandText;
				if (calculatedParameters.HasMultiValue())
				{
					RewriteMultiValueParameters(ref commandText, query.CommandType, calculatedParameters, 0, ServerType.SQLServer);
				}
				switch (query.CommandType)
				{
					case CommandType.Text:
						dbCommand.CommandType = System.Data.CommandType.Text;
						break;
					case CommandType.TableDirect:
						dbCommand.CommandType = System.Data.CommandType.TableDirect;
						break;
					case CommandType.StoredProcedure:
						dbCommand.CommandType = System.Data.CommandType.StoredProcedure;
						break;
					default:
						throw new ShouldNeverBeHereException();
				}
				dbCommand.CommandText = commandText;
				dbCommand.CommandTimeout = query.Timeout;
				// Parameters inlined into the text are skipped; a null value is sent as DBNull.
				if (calculatedParameters.Count > 0)
				{
					foreach (var param in calculatedParameters)
					{
						if (!param.Removed)
						{
							var dbParam = dbCommand.CreateParameter();
							if (param.Value == null)
							{
								dbParam.Value = System.DBNull.Value;
							}
							else
							{
								dbParam.Value = param.Value;
							}
							dbParam.ParameterName = param.Parameter.Name;
							dbCommand.Parameters.Add(dbParam);
						}
					}
				}
				// The connection stays open after this call and is only closed through
				// ClearTemporaryInfo.
				if (_dbConnection.State != System.Data.ConnectionState.Open)
				{
					_dbConnection.Open();
				}
				// With Transaction set, an existing transaction is reused across calls; otherwise
				// any previous one is rolled back and disposed and a new one is begun for this
				// query.
				if (_dbTransaction == null || !Transaction)
				{
					if (_dbTransaction != null)
					{
						_dbTransaction.Rollback();
						_dbTransaction.Dispose();
					}
					_dbTransaction = _dbConnection.BeginTransaction();
				}
				dbCommand.Transaction = _dbTransaction;
				dbDataAdapter = null;
				// The adapter type must match the connection's command type; only SqlClient and
				// OLE DB are handled.
				if (dbCommand is System.Data.SqlClient.SqlCommand)
				{
					dbDataAdapter = new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand)dbCommand);
				}
				else if (dbCommand is System.Data.OleDb.OleDbCommand)
				{
					dbDataAdapter = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand)dbCommand);
				}
				else
					throw new System.NotSupportedException("Can't create DataAdapter");

				dataTable = new System.Data.DataTable();
				// A MaxRecords of zero or less means no limit; otherwise the adapter stops after
				// that many rows from the start.
				if (Report.MaxRecords <= 0)
				{
					dbDataAdapter.Fill(dataTable);
				}
				else
				{
					dbDataAdapter.Fill(0, Report.MaxRecords, dataTable);
				}

			}
			catch (System.Exception ex)
			{
				// Any failure, including thrown parameter formatting errors, becomes a report
				// warning and a null result.
				Report.AddWarning(this, FenleVel.Localization.Strings.FendaRioReportStrings.DataSource.Errors.GettingData, ex.Message);
				if (dataTable != null)
					dataTable.Dispose();
				return null;
			}
			finally
			{
				if (dbCommand != null)
				{
					dbCommand.Dispose();
				}
				if (dbDataAdapter != null)
				{
					dbDataAdapter.Dispose();
				}
			}
			return dataTable;
		}
		#endregion

		#region overrides

		/// <summary>
		/// Copies only the serialized settings; the recordset and any open connection or
		/// transaction are not shared.
		/// </summary>
		public override void AssignFrom(C1.FenleVel.NamedCollectionItem source)
		{
			DataSource ds = source as DataSource;
			if (ds != null)
			{
				_transaction = ds._transaction;
				_connectionProperties.AssignFrom(ds._connectionProperties);
				_dataSourceReference = ds._dataSourceReference;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The report is the owner of the DataSources collection that holds this item.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				return Owner.Owner;
			}
		}

		public new DataSources Owner
		{
			get { return (DataSources)base.Owner; }
		}

		public bool Transaction
		{
			get
			{
				return _transaction;
			}
			set
			{
				_transaction = value;
			}
		}

		public ConnectionProperties ConnectionProperties
		{
			get
			{
				return _connectionProperties;
			}
		}

		public string DataSourceReference
		{
			get
			{
				return _dataSourceReference;
			}
			set
			{
				_dataSourceReference = value;
			}
		}

		/// <summary>
		/// The setter accepts null or a DataTable, DataView, IListSource, IEnumerable or
		/// IEnumerator, and throws for anything else; setting the same instance again does nothing.
		/// </summary>
		public object Recordset
		{
			get
			{
				return _recordset;
			}
			set
			{
				if (_recordset == value)
				{
					return;
				}

				if (value != null &&
					!(value is System.Data.DataTable) &&
					!(value is System.Data.DataView) &&
					!(value is System.ComponentModel.IListSource) &&
					!(value is System.Collections.IEnumerable) &&
					!(value is System.Collections.IEnumerator))
				{
					throw new System.Exception(string.Format(FenleVel.Localization.Strings.FendaRioReportStrings.DataSource.Errors.ObjectCannotUsed, value.ToString()));
				}

				_recordset = value;
			}
		}
		#endregion


	}
}
