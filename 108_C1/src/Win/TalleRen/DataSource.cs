using System;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Microsoft.Win32;

using Util = C1.Win.TalleRen.Util;
using Design = C1.Win.TalleRen.Design;
using Metafile.Util.Localization;
using Localizer = Metafile.Util.Localization.C1Localizer;
using C1.Util.Localization;

namespace C1.Win.TalleRen
{
	#region ** DataSource
	/// <summary>
	/// Connects to the database and executes SQL statement, containing report data.
	/// </summary>
	[DefaultProperty("RecordSource")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Editor(typeof(Design.DataSourceEditor), typeof(UITypeEditor))]
	public class DataSource
	{
		// data source settings
		string _connectionString, _sql, _filter;
		int _maxRecords, _commandTimeOut;

		// current state
		internal TalleRen parentReport;		// owner report

		string _dbSql;						// actual DB sql
		bool _sqlError;						// there was an error executing the sql
		bool _ownsObject;					// the recordset was created by this object
		object _ds;							// data source
		internal bool fieldsChanged;		// need to update field list
		ITalleRenRecordset _recordset;		// actual data source

		string[] _dbNumFieldList;			// names of all binary fields in _recordset
		string[] _dbTextFieldList;			// names of all other fields in _recordset

		#region ** initialization
		internal DataSource(TalleRen report)
		{
			parentReport = report;
			// -1 means the provider's default command timeout is left untouched (see
			// CreateAdapter).
			_commandTimeOut = -1;
		}
		#endregion

		#region ** public

		/// <summary>
		/// Gets or sets the OleDb connection string used to retrieve report data.
		/// </summary>
		/// <remarks>
		/// The <see cref="ConnectionString"/> property tells the report where to look for the
		/// data rows that will be used in bound fields and calculated fields.
		/// Unbound fields and unbound text boxes do not require a connection string.
		/// </remarks>
		/// <example>
		/// The following statement sets the connection string using an ACCESS database:
		/// <code>
		///   dataSource.ConnectionString = "PROVIDER=Microsoft.JET.OLEDB.4.0;Data Source=PATH_TO_DB_FILE;";
		/// </code>
		/// where <b>PATH_TO_DB_FILE</b> is the MDB file containing the database, for example:
		/// <code>C:\Data\nwind.mdb</code>
		/// Once the connection string has been set, you can use the <see cref="RecordSource"/> property
		/// to specify a SQL statement that retrieves the data the report needs.
		/// </example>
		[C1Description("D.ConnectionString", "Gets or sets the OleDb connection string used to retrieve report data.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ConnectionString
		{
			get { return _connectionString; }
			set
			{
				if (_connectionString != value)
				{
					_connectionString = value;
					fieldsChanged = true;
					parentReport.IsDirty = true;
					ReloadIfNeeded();
				}
			}
		}
		/// <summary>
		/// Gets or sets the SQL statement or stored procedure to execute at the data source.
		/// </summary>
		/// <remarks>
		/// <para>The <see cref="RecordSource"/> property sets the SQL statement or stored procedure name
		/// that will be executed in the underlying database to retrieve the report data.</para>
		/// </remarks>
		/// <example>
		/// This example retrieves only those rows from the <i>Products</i> table that cost less
		/// than $15:
		/// <code>
		///   report.DataSource.ConnectionString = "PROVIDER=Microsoft.JET.OLEDB.4.0;Data Source=PATH_TO_MDB";
		///   report.DataSource.RecordSource = "SELECT ProductName, UnitPrice FROM Products WHERE UnitPrice &lt;15";
		/// </code>
		/// </example>
		[C1Description("D.RecordSource", "Gets or sets the SQL statement or stored procedure to execute at the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string RecordSource
		{
			get { return _sql; }
			set
			{
				if (_sql != value)
				{
					_sql = value;
					fieldsChanged = true;
					parentReport.IsDirty = true;
					ReloadIfNeeded();
				}
			}
		}
		/// <summary>
		/// Gets or sets the expression used to filter which data rows are included in the report.
		/// </summary>
		/// <remarks>
		/// The filter may contain delayed evaluation tags, which are evaluated before the filter
		/// is applied to the report's recordset.
		/// </remarks>
		[C1Description("D.Filter", "Gets or sets the expression used to filter which data rows are included in the report.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Editor(typeof(Design.ScriptEditor), typeof(UITypeEditor))]
		public string Filter
		{
			get { return _filter; }
			set
			{
				if (_filter != value)
				{
					_filter = value;
					parentReport.IsDirty = true;
				}
			}
		}
		/// <summary>
		/// Gets or sets the maximum number of data rows to be included in the report (set to zero to include all rows).
		/// </summary>
		[C1Description("D.MaxRecords", "Gets or sets the maximum number of data rows to be included in the report (set to zero to include all rows).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(0)]
		public int MaxRecords
		{
			get { return _maxRecords; }
			set
			{
				if (_maxRecords != value)
				{
					_maxRecords = value;
					parentReport.IsDirty = true;
				}
			}
		}
		/// <summary>
		/// Gets the <see cref="RecordSource"/> with its delayed evaluation tags evaluated.
		/// </summary>
		/// <param name="prompt">Whether the user may be prompted for parameter values.</param>
		/// <returns>The evaluated SQL string.</returns>
		public string GetRecordSource(bool prompt)
		{
			bool reportMode = !prompt;
			DataSourceParameterProcessor ds = new DataSourceParameterProcessor(_sql);
			return ds.GetSql(parentReport, reportMode);
		}
		/// <summary>
		/// Gets or sets a data object to be used as the report data source.
		/// </summary>
		/// <remarks>
		/// The <see cref="Recordset"/> property sets the object that will be used as the
		/// underlying data for the report rather than use the
		/// <see cref="ConnectionString"/> or <see cref="RecordSource"/> property.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Recordset
		{
			get { return _recordset; }
			set
			{
				if (_recordset != value)
				{
					if (parentReport.IsBusy)
						throw new Exception(Localizer.GetString("Cannot change data source while rendering."));
					SetRecordsetObject(value, false);
					fieldsChanged = true;
					parentReport.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of seconds to wait before the data connection times out (set to -1 to use the default value, usually 30s).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(-1)]
		[C1Description("D.CommandTimeOut", "Gets or sets the number of seconds to wait before the data connection times out (set to -1 to use the default value, usually 30s).")]
		public int CommandTimeOut
		{
			get { return _commandTimeOut; }
			set { _commandTimeOut = value; }
		}
		/// <summary>
		/// Gets a reference to the report that owns this <see cref="DataSource"/> object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TalleRen ParentReport
		{
			get { return parentReport; }
		}
		/// <summary>
		/// Returns the record source SQL string.
		/// </summary>
		/// <returns>SQL string.</returns>
		public override string ToString()
		{
			if (_sql != null && _sql.Length > 0 && _connectionString != null && _connectionString.Length > 0)
				return _sql;

			return Localizer.GetString("(none)");
		}
		#endregion

		#region ** hidden
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.DefaultValue(null)]
		public object DataObject
		{
			get { return _ds; }
			set
			{
				if (_ds != value)
				{
					if (parentReport.IsBusy)
						throw new Exception(Localizer.GetString("Cannot change data source while rendering."));
					_ds = value;
					fieldsChanged = true;
					parentReport.IsDirty = true;
				}
			}
		}
		#endregion

		#region ** internal
		// refetches the recordset
		internal void LoadRecordset(bool reportMode)
		{
			// Reset the error state and the evaluated SQL on every load, so that stale values from
			// the previous run never survive.
			_sqlError = false;
			_dbSql = null;
			// A subreport that has no data object of its own inherits the main report's data
			// object.
			DataSource rs = parentReport.IsSubreport() ? parentReport.ParentReport.DataSource : null;
			if (_ds == null && rs != null)
				_ds = rs._ds;

			// get final connection object/source
			object connection = _ds;
			if (connection == null && _connectionString != null && _connectionString.Length > 0)
				connection = _connectionString;

			// no connection
			if (connection == null)
				return;

			// no sql
			if (_sql == null || _sql.Length == 0)
				return;

			// reuse the sql evaluated by the parent report
			if (rs != null && _sql == rs._sql && _connectionString == rs._connectionString)
				_dbSql = rs._dbSql;

			// evaluate delayed fields
			if (_dbSql == null || _dbSql.Length == 0)
			{
				DataSourceParameterProcessor evaluator = new DataSourceParameterProcessor(_sql);
				_dbSql = evaluator.GetSql(parentReport, reportMode);
				// A null result marks the load as failed. Whitespace-only SQL simply loads
				// nothing, without an error.
				if (_dbSql == null)
				{
					_sqlError = true;
					return;
				}
				if (_dbSql.Trim().Length == 0)
					return;
			}

			// fetch data
			try
			{
				RecordsetWrapper r = new RecordsetWrapper(
					_dbSql,
					connection,
					_maxRecords,
					_commandTimeOut
					);
				// The recordset is owned here, so ReloadIfNeeded may drop it when the connection
				// or SQL changes.
				SetRecordsetObject(r, true);
			}
			catch (Exception x)
			{
				parentReport.HandleError(x, true);
				_sqlError = true;
			}
		}
		internal void ApplySortAndFilter(bool reportMode)
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs == null)
				return;
			
			try
			{
				// sort
				string sort = GetSort();
				// Sort before filtering. The sort comes from the report groups, so that group
				// breaks see contiguous rows.
				if (sort != null && sort.Length > 0)
					rs.ApplySort(sort);

				// filter
				if (_filter != null &&_filter.Length>0)
				{
					DataSourceParameterProcessor evaluator = new DataSourceParameterProcessor(_filter);
					string filter = evaluator.GetSql(parentReport, reportMode);
					// A filter whose parameter evaluation returns null marks the source as failed
					// and leaves the recordset unfiltered.
					if (filter==null)
					{
						_sqlError = true;
						return;
					}
					rs.ApplyFilter(filter);
				}
			}
			catch (Exception x)
			{
				parentReport.HandleError(x, !reportMode);
				// In report mode the error is reported through OnFetchError and rendering goes on.
				// Otherwise the error is rethrown with a message that names the report.
				if (!reportMode)
				{
					string msg = Localizer.GetString("Data sorting/filtering failed for report '{0}'.\r\nPlease check the DataSource.Filter property (and the Text property in subreport fields).\r\n\r\nError details: {1}.");
					msg = string.Format(msg, parentReport.ReportName, x.Message);
					throw new Exception(msg, x);
				}
			}
		}
		internal bool HasFailed()
		{
			return _sqlError;
		}
		internal void ReloadIfNeeded()
		{
			// Only a recordset this object created is discarded. A recordset the caller assigned
			// is kept even when the connection string or SQL changes.
			if (_ownsObject && Recordset != null)
				SetRecordsetObject(null, false);
		}
		internal bool HasRows()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			// A recordset positioned at both BOF and EOF has no rows.
			if (rs == null || (rs.BOF() && rs.EOF()))
				return false;
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDBFieldList(bool textFields)
		{
			// The lists are cached and rebuilt only after the connection, SQL or data object has
			// changed. Both lists are sorted and may be null.
			if (fieldsChanged)
			{
				string[] textList, numList;
				GetFieldList(out textList, out numList);
				if (textList != null)
					Array.Sort(textList);
				if (numList != null)
					Array.Sort(numList);
				_dbTextFieldList = textList;
				_dbNumFieldList = numList;
				fieldsChanged = false;
			}
			return textFields ? _dbTextFieldList : _dbNumFieldList;
		}
		void GetFieldList(out string[] dbTextFieldList, out string[] dbNumFieldList)
		{
			dbTextFieldList = null;
			dbNumFieldList = null;

			ArrayList nums = new ArrayList();
			ArrayList txts = new ArrayList();

			// from recordset			
			if (_recordset != null)
			{
				string[] names = _recordset.GetFieldNames();
				Type[] types = _recordset.GetFieldTypes();
				for (int i = 0; i < types.Length; i++)
				{
					string s = Util.ReportTextHelper.BracketIfNeeded(names[i]);
					if (types[i] == typeof(byte[]) || types[i] == typeof(Image))
						nums.Add(s); // binary data
					else if (!typeof(IList).IsAssignableFrom(types[i]))
						txts.Add(s);
				}

				dbTextFieldList = (string[])txts.ToArray(typeof(string));
				dbNumFieldList = (string[])nums.ToArray(typeof(string));

				return;
			}

			string rsql = this.GetRecordSource(false);

			// check if source is an xml schema file
			if (_connectionString != null && _connectionString.IndexOf('=') < 0 && File.Exists(_connectionString))
			{
				try
				{
					DataSet dsSchema = new DataSet();
					dsSchema.Locale = System.Globalization.CultureInfo.InvariantCulture;
					dsSchema.ReadXmlSchema(_connectionString);
					DataTable data = dsSchema.Tables[rsql];
					foreach (DataColumn data_col in data.Columns)
					{
						string colname = Util.ReportTextHelper.BracketIfNeeded(data_col.ColumnName);
						if (data_col.DataType == typeof(byte[]) || data_col.DataType == typeof(Image))
							nums.Add(colname);
						else
							txts.Add(colname);
					}
					dbTextFieldList = (string[])txts.ToArray(typeof(string));
					dbNumFieldList = (string[])nums.ToArray(typeof(string));
					data.Dispose();
					return;
				}
				catch
				{
				}
			}

			// execute sql
			if (rsql.Length > 0 && _connectionString != null && _connectionString.Length > 0)
			{
				bool found = false;
				OleDbDataAdapter da = null;
				DataSet ds = new DataSet();
				DataTable dt = ds.Tables.Add("Schema");
				try
				{
					da = CreateAdapter(rsql, _connectionString);
					// Fills at most one row starting at row 0. That is enough to learn the column
					// names and types without pulling the whole result.
					da.Fill(ds, 0, 1, "Schema");
					found = true;
				}
				catch
				{
				}
				if (!found || dt.Columns.Count == 0)
				{
					// If the first attempt yields no columns, retry with every '#' turned into a
					// single quote. For example, WHERE d = #2001-01-01# becomes WHERE d =
					// '2001-01-01'. The retry only happens if an adapter was built the first time.
					if (rsql.IndexOf('#') > -1)
					{
						if (da != null && da.SelectCommand != null)
						{
							string rsqlS = rsql.Replace('#', '\'');
							da.Dispose();
							da = CreateAdapter(rsqlS, _connectionString);
							try
							{
								da.Fill(ds, 0, 1, "Schema");
								found = true;
							}
							catch
							{
							}
						}
					}
				}
				if (!found || dt.Columns.Count == 0)
				{
					// A bare name that ResolveAdapter treated as a stored procedure may really be
					// a table or view. It is retried as "select * from [name]", but only when the
					// name has no '(' argument list.
					if (da != null && da.SelectCommand != null && da.SelectCommand.CommandType == System.Data.CommandType.StoredProcedure)
					{
						if (rsql.IndexOf('(') < 0)
						{
							rsql = "select * from " + Util.ReportTextHelper.BracketIfNeeded(rsql);
							da.Dispose();
							da = CreateAdapter(rsql, _connectionString);
							try
							{
								da.Fill(ds, 0, 1, "Schema");
								found = true;
							}
							catch
							{
							}

						}
					}
				}
				// Every retry disposes the previous adapter before building the next one. This
				// releases the last one. dt is still read below even when every fill failed, and
				// then the lists come out empty but not null.
				if (da != null)
				{
					da.Dispose();
					da = null;
				}

				foreach (DataColumn dc in dt.Columns)
				{
					string colname = Util.ReportTextHelper.BracketIfNeeded(dc.ColumnName);
					if (dc.DataType == typeof(byte[]) || dc.DataType == typeof(Image))
						nums.Add(colname);
					else
						txts.Add(colname);
				}

				dbTextFieldList = (string[])txts.ToArray(typeof(string));
				dbNumFieldList = (string[])nums.ToArray(typeof(string));
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataTable GetCurrentSchema()
		{
			string rsql = this.GetRecordSource(false);
			if (rsql.Length > 0 && _connectionString != null && _connectionString.Length > 0)
			{
				try
				{
					// A file path is never a database connection, so no schema is returned for it.
					if (File.Exists(_connectionString))
						return null;
					OleDbDataAdapter da = CreateAdapter(rsql, _connectionString);
					try
					{
						DataTable dtSchema = new DataTable();
						da.FillSchema(dtSchema, SchemaType.Mapped);
						return dtSchema;
					}
					finally
					{
						if (da != null)
							da.Dispose();
					}
				}
				catch
				{
				}
			}
			return null;
		}
		#endregion

		#region ** implementation
		// given data source object, get a report recordset for it
		void SetRecordsetObject(object ids, bool ownObject)
		{
			// The ownership flag is set before the type checks, so even a failing assignment
			// updates it.
			_ownsObject = ownObject;
			if (ids is ITalleRenRecordset)
			{
				_recordset = (ITalleRenRecordset)ids;
				return;
			}
			// Objects that are not ITalleRenRecordset are wrapped with the current MaxRecords.
			// Non-null objects that cannot be unwrapped throw.
			object recordset = RecordsetWrapper.GetValidSource(ids);
			if (recordset != null)
			{
				_recordset = new RecordsetWrapper(recordset, _maxRecords);
				return;
			}
			if (ids == null)
			{
				_recordset = null;
				return;
			}
			string msg = Localizer.GetString("Object '{0}' cannot be used as a report data source.");
			msg = string.Format(msg, ids);
			throw new Exception(msg);
		}
		// build sort spec
		string BuildSortSpec(Group g)
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs == null)
				return null;

			// get sort field
			string group = g.GroupBy;
			if (group == null || group.Length == 0 || g.Sort == SortEnum.NoSort)
				return null;

			// get array of field names
			string[] names = rs.GetFieldNames();
			if (names == null)
				return null;

			// look for the one that the group statement refers to
			int index = -1;
			for (int i = 0; i < names.Length && index < 0; i++)
			{
				// First look for a field whose name equals the GroupBy text, ignoring case.
				if (string.Compare(names[i], group, true) == 0)
					index = i;
			}
			if (index < 0)
			{
				// look for it within the group statement
				int matchIndex = -1;
				group = group.ToLower(System.Globalization.CultureInfo.CurrentCulture);
				for (int i = 0; i < names.Length; i++)
				{
					string name = names[i].ToLower(System.Globalization.CultureInfo.CurrentCulture);
					int pos = group.IndexOf(name);
					if (pos >= 0)
					{
						// name could be found in group
						if ((pos <= 0 || !char.IsLetterOrDigit(group[pos - 1])) &&
							((pos + name.Length >= group.Length || !char.IsLetterOrDigit(group[pos + name.Length]))))
						{
							if (matchIndex < 0 || pos < matchIndex)
							{
								matchIndex = pos;
								index = i;
							}
						}
					}
				}
			}
			if (index < 0)
				return null;

			// build resulting sort string
			string s = names[index];
			s = Util.ReportTextHelper.BracketIfNeeded(s);
			if (g.Sort == SortEnum.Descending)
				s += " DESC";

			return s;
		}
		string GetSort()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs == null)
				return null;

			string srt = string.Empty;
			for (int i = 0; i < parentReport.Groups.Count; i++)
			{
				Group g = (Group)parentReport.Groups[i];
				string key = BuildSortSpec(g);
				// Each group adds its key only once, joined by commas in group order, for example
				// "[Country],[City] DESC". The check is a substring test, so a key already
				// contained in srt is skipped as well.
				if (key != null && key.Length != 0 && srt.IndexOf(key) <= -1)
				{
					if (srt.Length > 0)
						srt += ",";
					srt += key;
				}
			}
			return srt;
		}
		#endregion

		#region navigation
		public object GetFieldValue(int fieldIndex)
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			return rs != null ? rs.GetFieldValue(fieldIndex) : null;
		}

		public bool BOF()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			return rs == null || rs.BOF();
		}
		public bool EOF()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			return rs == null || rs.EOF();
		}
		public void MoveFirst()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs != null)
				rs.MoveFirst();
		}
		public void MoveLast()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs != null)
				rs.MoveLast();
		}
		public void MovePrevious()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs != null)
				rs.MovePrevious();
		}
		public void MoveNext()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs != null)
				rs.MoveNext();
		}
		public int GetBookmark()
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			return rs != null ? rs.GetBookmark() : -1;
		}
		public void SetBookmark(int bkmk)
		{
			ITalleRenRecordset rs = this.Recordset as ITalleRenRecordset;
			if (rs != null)
				rs.SetBookmark(bkmk);
		}
		#endregion

		#region creating data adapters
		// create OleDbAdapter for the given sql and connection string
		internal static OleDbDataAdapter ResolveAdapter(string sql, string conn, int commandTimeOut)
		{
			conn = ReplaceRegistryConnection(conn);

			// if it's a select, create adapter
			string sql2 = sql.ToLower(CultureInfo.CurrentCulture);
			// Only the lowercased start of the text is checked, and the keyword must be followed
			// by whitespace or the end of the string. So "selectx" is not treated as a select.
			if (IsKeyword(sql2, "select") || IsKeyword(sql2, "declare"))
				return CreateAdapter(sql, conn, CommandType.Text, commandTimeOut);

			// if it's an exec, create adapter with store procedure
			if (IsKeyword(sql2, "exec") || IsKeyword(sql2, "execute") || sql2.IndexOf('(') > -1)
				return CreateAdapter(sql, conn, CommandType.StoredProcedure, commandTimeOut);

			// it's just a name: try to figure out whether it's a table or view
			string sql3 = Util.ReportTextHelper.BracketIfNeeded(sql);
			if (conn.ToLower(CultureInfo.InvariantCulture).IndexOf(".mdb") > -1)
				return CreateAdapter("select * from " + sql3, conn, CommandType.Text, commandTimeOut);

			// look for it in the list of tables
			bool found = false;
			// Any connection or schema error leaves found false, so the name falls back to being
			// run as a stored procedure.
			try
			{
				OleDbConnection con = new OleDbConnection(conn);
				con.Open();
				DataTable dtSchema = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
				foreach (DataRow row in dtSchema.Rows)
				{
					string rowname = Util.ReportTextHelper.BracketIfNeeded(row["TABLE_NAME"].ToString());
					if (string.Compare(rowname, sql3, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						found = true;
						break;
					}
				}
				dtSchema.Dispose();
				con.Close();
				con.Dispose();
			}
			catch
			{
			}
			return found
				? CreateAdapter("select * from " + sql3, conn, CommandType.Text, commandTimeOut)
				: CreateAdapter(sql3, conn, CommandType.StoredProcedure, commandTimeOut);
		}
		static OleDbDataAdapter CreateAdapter(string sql, string conn)
		{
			return ResolveAdapter(sql, conn, -1);
		}
		static OleDbDataAdapter CreateAdapter(string sql, string conn, System.Data.CommandType cmd, int commandTimeOut)
		{
			OleDbDataAdapter da = new OleDbDataAdapter(sql, conn);
			da.SelectCommand.CommandType = cmd;
			// Negative values leave the provider's default timeout in place.
			if (commandTimeOut >= 0)
				da.SelectCommand.CommandTimeout = commandTimeOut;
			return da;
		}
		static bool IsKeyword(string sql, string kw)
		{
			if (sql.StartsWith(kw))
			{
				if (sql.Length == kw.Length || char.IsWhiteSpace(sql, kw.Length))
					return true;
			}
			return false;
		}
		static string ReplaceRegistryConnection(string conn)
		{
			// only ODBC connections are looked up
			if (conn.ToLower().IndexOf("provider=msdasql") < 0)
				return conn;
			
			// get 'Data Source' from the connection string...
			Match m = Regex.Match(conn, "Data Source=(?<ds>[^;]+)", RegexOptions.IgnoreCase);
			string ds = m.Groups["ds"].Value;
			if (ds == null || ds.Length == 0)
				return conn;

			// ... and use it to find DSN info in the registry
			string ks = "software\\odbc\\odbc.ini\\" + ds;
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(ks))
			{
				if (rk != null)
					return ConnFromRegKey(conn, rk);
			}
			using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(ks))
			{
				if (rk != null)
					return ConnFromRegKey(conn, rk);
			}
			return conn;
		}
		static string ConnFromRegKey(string conn, RegistryKey rk)
		{
			// access
			string dv = rk.GetValue("driver") as string;
			// A Jet ODBC driver whose dbq points to an .mdb file becomes a Jet OLE DB connection
			// to that file.
			if (dv != null && dv.ToLower().IndexOf("odbcjt") > -1)
			{
				string dbq = rk.GetValue("dbq") as string;
				if (dbq != null && dbq.ToLower().EndsWith(".mdb"))
					return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbq + ";";
			}

			// sql server
			if (dv != null && dv.ToLower().IndexOf("sqlsrv") > -1)
			{
				string server = rk.GetValue("server") as string;
				string database = rk.GetValue("database") as string;
				// SQL Server needs both a server and a database. Otherwise the ODBC string is
				// kept.
				if (server != null && server.Length > 0 && database != null && database.Length > 0)
				{
					const string fmtcon = "Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}";
					return string.Format(fmtcon, database, server);
				}
			}

			return conn;
		}
		#endregion
	}
	#endregion
}
