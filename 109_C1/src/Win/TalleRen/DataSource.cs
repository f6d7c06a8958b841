using System;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using C1.Win.TalleRen;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Globalization;
using C1.Util.Localization;
#pragma warning disable 1591

namespace C1.Win.TalleRen
{
    //==============================================================================
    /// <summary>
    /// Defines a data source for a <see cref="C1.Win.TalleRen.TalleRen"/> object.
    /// </summary>
    [DefaultProperty("RecordSource"),
    Editor(typeof(C1.Win.TalleRen.Design.DataSourceEditor), typeof(UITypeEditor)),
    ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("DA6B4F3C-B1B9-4c7a-9B27-15BD05EBE019"),
    TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataSource
    {

        string _connectionString;
        string _recordSource;
        string _filter;
        int _maxRecords;
        internal TalleRen _report;
        int _commandTimeOut;
        
        // Added to support default ADO.NET sorting.
        string _sSelectCommandText = null;
        bool _bCancel = false;
        bool _autoDetect;
        object _dataObject;
        internal bool _schemaDirty = true;
        ITalleRenRecordset _recordset;
        string[] _arrTextFields;
        string[] _arrFields;

        internal DataSource(TalleRen parentReport)
        {
            _report = parentReport;
            // -1 means the provider's default timeout is used. See CreateAdapter.
            _commandTimeOut = -1;
        }

        /// <summary>
        /// Gets or sets the OleDb connection string used to retrieve report data.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("D.ConnectionString", "Gets or sets the OleDb connection string used to retrieve report data.")]
        public string ConnectionString
        {
            get { return _connectionString; }
            set 
            {
                if (_connectionString != value)
                {
                    _connectionString = value;
                    _schemaDirty = true;
                    _report.IsDirty = true;
                    OnDataSourceChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the SQL statement or stored procedure to execute at the data source.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("D.RecordSource", "Gets or sets the SQL statement or stored procedure to execute at the data source.")]
        public string RecordSource
        {
            get { return _recordSource; }
            set
            {
                if (_recordSource != value)
                {
                    _recordSource = value;
                    _schemaDirty = true;
                    _report.IsDirty = true;
                    OnDataSourceChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the expression used to filter which data rows are included in the report.
        /// </summary>
        [DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Editor(typeof(C1.Win.TalleRen.Design.ExpressionEditor), typeof(UITypeEditor)),
        C1Description("D.Filter", "Gets or sets the expression used to filter which data rows are included in the report.")]
        public string Filter
        {
            get { return _filter; }
            set
            {
                if (_filter != value)
                {
                    _filter = value;
                    _report.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of data rows to be included in the report
        /// (set to zero to include all rows).
        /// </summary>
        [DefaultValue(0), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("D.MaxRecords", "Gets or sets the maximum number of data rows to be included in the report (set to zero to include all rows).")]
        public int MaxRecords
        {
            get { return _maxRecords; }
            set
            {
                if (_maxRecords != value)
                {
                    _maxRecords = value;
                    _report.IsDirty = true;
                }
            }
        }
        
        /// <summary>
        /// Gets the <see cref="RecordSource"/> property, applying variable substitutions if needed.
        /// </summary>
        /// <param name="prompt">Display a file open dialog if the record source is a file name, and has not been specified by the user yet.</param>
        public string GetRecordSource(bool prompt)
        {
            // A prompt is allowed only when fileSelection is false, so prompt=false suppresses the
            // file dialog.
            bool fileSelection = !prompt;
            Macro macro = new Macro(_recordSource);
            return macro.TranslateString(_report, fileSelection);
        }


        /// <summary>
        /// Gets or sets the data object being used as a report data source.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Recordset
        {
            get { return _recordset; }
            set
            {               
                // This is a reference comparison. Assigning the same object again does not reset
                // the schema.
                if((object)_recordset != value)
                {
                    // The data source cannot be swapped while the report is rendering.
                    if (_report.IsBusy)
                    {
                        string s = Localizer.GetString("Cannot change data source while rendering.");
                        throw new Exception(s);
                    }

                    SetRecordsetInternal(value, false);
                    _schemaDirty = true;
                    _report.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of seconds to wait before the data connection times out
        /// (set to -1 to use the default value, usually 30s).
        /// </summary>
        [DefaultValue(-1), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("D.CommandTimeOut", "Gets or sets the number of seconds to wait before the data connection times out (set to -1 to use the default value, usually 30s).")]
        public int CommandTimeOut
        {
            get { return _commandTimeOut; }
            set { _commandTimeOut = value; }
        }


        /// <summary>
        /// Gets the parent <see cref="TalleRen"/> object.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TalleRen ParentReport
        {
            get { return _report; }
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="DataSource"/> object.
        /// </summary>
        /// <returns>A <see cref="String"/> that represents the current <see cref="DataSource"/> object.</returns>
        public override string ToString()
        {
            // The record source is shown only when both it and the connection string are
            // non-empty. A report bound only to a data object still displays "(none)".
            if (_recordSource != null && _recordSource.Length > 0 
                && _connectionString != null && _connectionString.Length > 0)
            {
                return _recordSource;
            }
            
            return Localizer.GetString("(none)");
        }

        ///<summary>
        /// Gets or sets the data object being used as a report data source.
        ///</summary>
        [Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(null)]
        public object DataObject
        {
            get { return _dataObject; }
            set 
            {
                if (_dataObject != value)
                {
                    if (_report.IsBusy)
                    {
                        string s = Localizer.GetString("Cannot change data source while rendering.");
                        throw new Exception(s);
                    }

                    _dataObject = value;
                    _schemaDirty = true;
                    _report.IsDirty = true;
                }
            }
        }

        /// <summary>Fetch the Recordset object from the data source.</summary>
        internal void CreateRecordset(bool fileSelection)
        {
            _bCancel = false;
            _sSelectCommandText = null;

            // get parent report
            DataSource parentDs = 
                _report.IsSubreport() ? _report._parentReport.DataSource : null;

            // get data object (if specified, otherwise inherit from parent)
            if (_dataObject == null && parentDs != null)
                _dataObject = parentDs._dataObject;

            // A data object takes priority over the connection string. The string is used only
            // when no object is set.
            object dataObject = _dataObject;
            if (dataObject == null && _connectionString != null && _connectionString.Length > 0)
                dataObject = _connectionString;
            if (dataObject == null)
                return;
            if (_recordSource == null || _recordSource.Length == 0)
                return;

            // if subreport, sort SQL string is a combination of both
            if (parentDs != null && _recordSource == parentDs._recordSource && _connectionString == parentDs._connectionString)
                _sSelectCommandText = parentDs._sSelectCommandText;

            // No "order by" clause for this grouping level?
            if (_sSelectCommandText == null || _sSelectCommandText.Length == 0)
            {
                Macro recordSource = new Macro(_recordSource);
                _sSelectCommandText = recordSource.TranslateString(_report, fileSelection);
                // A null translation means the user cancelled the file dialog. IsCancelled then
                // reports true so the caller can stop.
                if (_sSelectCommandText == null)    //when a user cancels the dialog to select database
                {
                    _bCancel = true;
                    return;
                }
                else if (_sSelectCommandText.Trim().Length == 0)
                    return;
            } 
            
            // OLE DB connection
            try
            {
                Recordset recordset = new Recordset(_sSelectCommandText, dataObject, _maxRecords, _commandTimeOut);
                SetRecordsetInternal(recordset, true);
            }
            catch (Exception ex)
            {
                _report.LogError(ex, true);
                _bCancel = true;
            }
        }

        /// <summary>Sort the dataset.</summary>
        internal void SortRecordset(bool failSilently)
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors == null)
                return;

            try
            {
                // ADO.NET sorting must be called before applying filter
                string sGroupSort = GroupsSort();
                if (sGroupSort != null && sGroupSort.Length > 0)
                    ors.ApplySort(sGroupSort);
                if (_filter != null && _filter.Length > 0)
                {
                    Macro filter = new Macro(_filter);
                    string filterValue = filter.TranslateString(_report, failSilently);
                    // A null translation means the macro was cancelled. That counts as cancelling
                    // the whole query, not as "no filter".
                    if (filterValue == null)
                    {
                        _bCancel = true;
                        return;
                    }
                    ors.ApplyFilter(filterValue);
                }
            }
            catch (Exception e)
            {
                // When failSilently is true, the error is logged and sorting or filtering is
                // skipped. Otherwise it is rethrown with a message that names the report.
                _report.LogError(e, !failSilently);
        
                if (!failSilently)
                {
                    string msg = Localizer.GetString("Data sorting/filtering failed for report '{0}'.\r\nPlease check the DataSource.Filter property (and the Text property in subreport fields).\r\n\r\nError details: {1}.");
                    msg = string.Format(msg, _report.ReportName, e.Message);
                    throw new Exception(msg, e);
                }
            }
        }

        /// <summary>
        /// Determines whether the query failed because it has cancelled.
        /// </summary>
        internal bool IsCancelled()
        {
            return _bCancel;
        }

        /// <summary>
        /// Releases the automatically created recordset when the
        /// data source settings change.
        /// </summary>
        internal void OnDataSourceChanged()
        {
            // Only auto-created recordsets are dropped. A recordset the caller supplied survives
            // changes to the connection or record source.
            if (_autoDetect && this.Recordset != null)
                SetRecordsetInternal(null, false);
        }
        
        /// <summary>
        /// Determines whether the recordset contains any records.
        /// </summary>
        internal bool RecordsExist()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors == null)
                return false;
            // A recordset is treated as non-empty unless it is both before the first record and
            // after the last one.
            return !ors.BOF() || !ors.EOF();
        }
        #region [IDataEnvironment]

        /// <summary>
        /// Gets the field names available in the report data source.
        /// </summary>
        /// <param name="textFields">True to get text fields array, false to get nontext fields array.</param>
        /// <returns>An array of field names for the report data source.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetDBFieldList(bool textFields)
        {
            // The field lists are cached and rebuilt only while _schemaDirty is set. Setting the
            // connection, record source, data object or recordset marks the cache dirty again.
            if (_schemaDirty)
            {
                GetCurrentSchema(out _arrTextFields, out _arrFields);
                if(_arrTextFields != null)
                    Array.Sort(_arrTextFields);
                if(_arrFields != null)
                    Array.Sort(_arrFields);
                _schemaDirty = false;
            }
            return textFields ? _arrTextFields : _arrFields;
        }


        /// <summary>Detect report schema (column names).</summary>
        void GetCurrentSchema(out string[] textFields, out string[] icons)
        {
            textFields = null;
            icons = null;
            ArrayList textFieldsBuilding = new ArrayList();
            ArrayList iconsBuilding = new ArrayList();

            string[] names;
            System.Type[] types;

            // do the fast method first: use Recordset info
            if (_recordset != null)
            {
                names = _recordset.GetFieldNames();
                types = _recordset.GetFieldTypes();
                for (int i = 0; i < types.Length; i++)
                {
                    string name = Util.Utility.C1NameEncode(names[i]);
                    if (types[i] == typeof(byte[]) || types[i] == typeof(System.Drawing.Image))
                        iconsBuilding.Add(name);
                    else if (!typeof(System.Collections.IList).IsAssignableFrom(types[i]))
                        textFieldsBuilding.Add(name);
                }
                textFields = (string[])textFieldsBuilding.ToArray(typeof(string));
                icons = (string[])iconsBuilding.ToArray(typeof(string));
                return;
            }

            // look for schema info
            string source = GetRecordSource(false);

            // try to find the XSD schema file
            if (_connectionString != null && _connectionString.IndexOf('=') < 0 && File.Exists(_connectionString))
            {
                try
                {
                    DataSet ds = new DataSet();
                    ds.Locale = CultureInfo.InvariantCulture;
                    ds.ReadXmlSchema(_connectionString);
                    DataTable dt = ds.Tables[source];
                    foreach (DataColumn col in dt.Columns)
                    {
                        string name = Util.Utility.C1NameEncode(col.ColumnName);
                        if (col.DataType == typeof(byte[]) || col.DataType == typeof(System.Drawing.Image))
                            iconsBuilding.Add(name);
                        else
                            textFieldsBuilding.Add(name);
                    }
                    textFields = (string[])textFieldsBuilding.ToArray(typeof(string));
                    icons = (string[])iconsBuilding.ToArray(typeof(string));
                    dt.Dispose();
                    return;
                }
                catch
                {
                }
            }

            // try to connect to the data source and get data info
            if (source.Length > 0 && _connectionString != null && _connectionString.Length > 0)
            {
                bool success = false;
                OleDbDataAdapter adapter = null;
                DataSet schemaDs = new DataSet();
                DataTable schema = schemaDs.Tables.Add("Schema");

                // first, try the straight-forward method: a SQL statement or stored procedure
                try
                {
                    adapter = CreateAdapter(source, _connectionString);
                    // Only one row is fetched, which is enough to learn the columns without
                    // loading the data.
                    adapter.Fill(schemaDs, 0, 1, "Schema");
                    success = true;
                }
                catch
                {
                }

                // second, try replacing '#' by apostrophe
                if (!success || schema.Columns.Count == 0)
                {
                    // This retry replaces every '#' with an apostrophe. It is attempted only when
                    // an adapter was actually created on the first try.
                    if (source.IndexOf('#') > -1 && adapter != null && adapter.SelectCommand != null)
                    {
                        string newsource = source.Replace('#', '\'');
                        adapter.Dispose();
                        adapter = CreateAdapter(newsource, _connectionString);
                        try
                        {
                            adapter.Fill(schemaDs, 0, 1, "Schema");
                            success = true;
                        }
                        catch
                        {
                        }
                    }
                }

                // third, try the stored procedure as a table name
                if (!success || schema.Columns.Count == 0)
                {
                    // must exist
                    if (adapter != null && adapter.SelectCommand != null
                        && adapter.SelectCommand.CommandType == CommandType.StoredProcedure
                        // must not contain parentheses
                        && source.IndexOf('(') < 0 )
                    {
                        source = "select * from " + Util.Utility.C1NameEncode(source);
                        adapter.Dispose();
                        adapter = CreateAdapter(source, _connectionString);
                        try
                        {
                            adapter.Fill(schemaDs, 0, 1, "Schema");
                            success = true;
                        }
                        catch
                        {
                        }
                    }
                }

                // done
                if (adapter != null)
                {
                    adapter.Dispose();
                    adapter = null;
                }

                // get report schema (columns)
                foreach (DataColumn col in schema.Columns)
                {
                    string name = Util.Utility.C1NameEncode(col.ColumnName);
                    if (col.DataType == typeof(byte[]) || col.DataType == typeof(System.Drawing.Image))
                        iconsBuilding.Add(name);
                    else
                        textFieldsBuilding.Add(name);
                }

                textFields = (string[])textFieldsBuilding.ToArray(typeof(string));
                icons = (string[])iconsBuilding.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Returns the current schema of the database.
        /// </summary>
        /// <returns>The datatable generated by mapping of the database schema.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataTable GetCurrentSchema()
        {
            string source = GetRecordSource(false);
            if (source.Length > 0 && _connectionString != null && _connectionString.Length > 0)
            {
                try
                {
                    // schema files are not supported here
                    if (File.Exists(_connectionString))
                        return null;
                    OleDbDataAdapter adapter = CreateAdapter(source, _connectionString);
                    try
                    {
                        DataTable schema = new DataTable();
                        adapter.FillSchema(schema, SchemaType.Mapped);
                        return schema;
                    }
                    finally
                    {
                        if (adapter != null)
                            adapter.Dispose();
                    }
                }
                catch
                {
                }
            }
            return null;
        }

        #region [support methods]

        /// <summary>
        /// autoDetect is recorded so that OnDataSourceChanged releases only recordsets this class
        /// created itself, never one assigned by the user.
        /// </summary>
        void SetRecordsetInternal(object recordset, bool autoDetect)
        {
            _autoDetect = autoDetect;
            // Objects that already implement the recordset interface are used as they are. Other
            // objects are wrapped when FromSource recognizes them. Null clears the recordset, and
            // anything else throws.
            if (recordset is ITalleRenRecordset)
            {
                _recordset = (ITalleRenRecordset)recordset;
                return;
            }
            object r = C1.Win.TalleRen.Recordset.FromSource(recordset); 
            if (r != null)
            {
                // The wrapper applies the current MaxRecords. Changing MaxRecords later does not
                // rewrap an existing recordset.
                _recordset = new Recordset(r, _maxRecords);
                return;
            }
            if (recordset == null)
            {
                _recordset = null;
                return;
            }
            // failed all the way
            string s = Localizer.GetString("Object '{0}' cannot be used as a report data source.");
            s = string.Format(s, recordset);
            throw new Exception(s);
        }

        // translate the sort value
        string GetFieldGroupSort(Group group)
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors == null)
                return null;

            // Field by which we group
            string fld = group.GroupBy;

            if (fld == null || fld.Length == 0 || group.Sort == SortEnum.None)
                    return null;

            string[] fieldNames = ors.GetFieldNames();
            if (fieldNames == null)
                return null;
            int i = -1;

            // find exact field with given name
            for (int f = 0; f < fieldNames.Length && i < 0; f++)
            {
                // This is a case-insensitive exact match. When it finds a field, the substring
                // search below is never used.
                if (string.Compare(fieldNames[f], fld, true) == 0)
                    i = f;
            }

            // did not find field by equal name, looking up given name among fields
            if (i < 0)
            {
                // Each field name is searched for inside the group expression, and the earliest
                // one found wins. For example, with fields "Year" and "Month" and an expression
                // "Year(OrderDate)+Month", the sort uses "Year" (position 0) rather than "Month".
                int foundPos = -1;
                fld = fld.ToLower(CultureInfo.CurrentCulture);
                for (int f = 0; f < fieldNames.Length; f++)
                {
                    string fldName = fieldNames[f].ToLower(CultureInfo.CurrentCulture);

                    // check subexpressions cases fld+name
                    int pos = fld.IndexOf(fldName);

                    // preceded by a letter or digit: part of another name
                    if (pos > 0 && char.IsLetterOrDigit(fld[pos - 1]))
                        continue;

                    // followed by a letter or digit: part of another name
                    if (pos + fldName.Length < fld.Length && char.IsLetterOrDigit(fld[pos + fldName.Length]))
                        continue;

                    if (pos >= 0 && (foundPos < 0 || pos < foundPos))
                    {
                        foundPos = pos;
                        i = f;
                    }
                }
            }
            if (i < 0)
                return null;

            string fieldName = Util.Utility.C1NameEncode(fieldNames[i]);
            if (group.Sort == SortEnum.Descending)
                fieldName += " DESC";
            return fieldName;
        }


        // get the SQL string characters and append sorting conditions
        string GroupsSort()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors == null)
                return null;
            string sSortStringSql = String.Empty;
            // The sort terms follow the order of the groups, so the outer group is the primary
            // sort key. Descending groups add " DESC" to their term.
            for (int i = 0; i < _report.Groups.Count; i++)
            {
                Group grp = (Group)_report.Groups[i];
                string sFieldSort = GetFieldGroupSort(grp);
                if (sFieldSort != null && sFieldSort.Length != 0)
                {
                    // The same sort term is never added twice. For example, two groups on "Region"
                    // produce "Region", not "Region,Region". The check is a plain substring test,
                    // so a term that already appears inside a longer term is also left out.
                    if (sSortStringSql.IndexOf(sFieldSort) <= -1)
                    {
                        if (sSortStringSql.Length > 0)
                            sSortStringSql += ",";

                        sSortStringSql += sFieldSort;
                    }
                }
            }
            return sSortStringSql;
        }
        #endregion

        #endregion

        /// <summary>
        /// Gets the value of a field in the current record.
        /// </summary>
        /// <param name="fieldIndex">Index of the field.</param>
        public object GetFieldValue(int fieldIndex)
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors != null)
                return ors.GetFieldValue(fieldIndex);
            return null;
        }

        /// <summary>
        /// Determines whether the current position is before the first record.
        /// </summary>
        public bool BOF()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            return ors == null || ors.BOF();
        }

        /// <summary>
        /// Determines whether the current position is after the last record.
        /// </summary>
        public bool EOF()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            return ors == null || ors.EOF();
        }

        /// <summary>
        /// Moves to the first record.
        /// </summary>
        public void MoveFirst()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors != null)
                ors.MoveFirst();
        }

        /// <summary>
        /// Moves to the last record.
        /// </summary>
        public void MoveLast()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors != null)
                ors.MoveLast();
        }

        /// <summary>
        /// Moves to the previous record.
        /// </summary>
        public void MovePrevious()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors != null)
                ors.MovePrevious();
        }

        /// <summary>
        /// Moves to the next record.
        /// </summary>
        public void MoveNext()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors != null)
                ors.MoveNext();
        }

        /// <summary>
        /// Gets a bookmark for the current record (-1 if there is no recordset).
        /// </summary>
        public int GetBookmark()
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors == null)
                return -1;
            return ors.GetBookmark();
        }

        /// <summary>
        /// Moves to the record identified by a bookmark.
        /// </summary>
        /// <param name="bkmk">Bookmark of the record.</param>
        public void SetBookmark(int bkmk)
        {
            ITalleRenRecordset ors = Recordset as ITalleRenRecordset;
            if (ors != null)
                ors.SetBookmark(bkmk);
        }

        internal static OleDbDataAdapter CreateAdapter(string recordSource, string connectionString, int commandTimeout)
        {
            // special case: connect via ODBC using a "Data Source=..." connection
            connectionString = TranslateConnection(connectionString);

            // single keyword
            string s = recordSource.ToLower(CultureInfo.CurrentCulture);

            // is it a SQL statement?
            if (StartsWithKeyword(s, "select") || StartsWithKeyword(s, "declare"))
                return CreateAdapter(recordSource, connectionString, CommandType.Text, commandTimeout);

            // is it a stored procedure?
            if (StartsWithKeyword(s, "exec") || StartsWithKeyword(s, "execute") || s.IndexOf('(') > -1)
                return CreateAdapter(recordSource, connectionString, CommandType.StoredProcedure, commandTimeout);

            // try TABLE otherwise, to support Access databases
            string encoded = Util.Utility.C1NameEncode(recordSource);

            // Access-specific?
            if (connectionString.ToLower(CultureInfo.InvariantCulture).IndexOf(".mdb") > -1)
                return CreateAdapter("select * from " + encoded, connectionString, CommandType.Text, commandTimeout);

            // is it a known table?
            bool bIsTable = false;
            // This checks whether the encoded name is a table, comparing case-insensitively. If
            // the connection or the lookup fails, the name is treated as a stored procedure.
            try
            {
                OleDbConnection conn = new OleDbConnection(connectionString);
                conn.Open();
                DataTable schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                foreach (DataRow row in schemaTable.Rows)
                {
                    string name = Util.Utility.C1NameEncode(row["TABLE_NAME"].ToString());
                    if (string.Compare(name, encoded, true, CultureInfo.InvariantCulture) == 0)
                    {
                        bIsTable = true;
                        break;
                    }
                }
                schemaTable.Dispose();
                conn.Close();
                conn.Dispose();
            }
            catch
            {
            }

            // use "select * from table name"
            if (bIsTable)
                return CreateAdapter("select * from " + encoded, connectionString, CommandType.Text, commandTimeout);

            // otherwise use the traditional stored procedure
            return CreateAdapter(encoded, connectionString, CommandType.StoredProcedure, commandTimeout);
        }

        private static OleDbDataAdapter CreateAdapter(string recordSource, string connectionString)
        {
            return CreateAdapter(recordSource, connectionString, -1);
        }

        /// <summary>
        /// The default provider timeout is kept for any negative commandTimeout, such as -1.
        /// </summary>
        private static OleDbDataAdapter CreateAdapter(string selectCommandText, string connectionString, CommandType commandType, int commandTimeout)
        {
            OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommandText, connectionString);
            adapter.SelectCommand.CommandType = commandType;
            if (commandTimeout >= 0)
                adapter.SelectCommand.CommandTimeout = commandTimeout;
            return adapter;
        }

        private static bool StartsWithKeyword(string s, string kw)
        {
            // The caller passes an already lowercased string, so this comparison is case-sensitive
            // against lowercase keywords.
            if (s.StartsWith(kw))
            {
                // shorter than keyword?
                if (s.Length == kw.Length)
                    return true;
                // followed by a space?
                if (char.IsWhiteSpace(s, kw.Length))
                    return true;
            }
            return false;
        }

        private static string TranslateConnection(string connectionString)
        {
            if (connectionString.ToLower().IndexOf("provider=msdasql") < 0)
                return connectionString;

            // This reads the "Data Source" value, which names an ODBC entry. If there is no such
            // value, the string is returned unchanged.
            Match match = Regex.Match(connectionString, @"Data Source=(?<ds>[^;]+)", RegexOptions.IgnoreCase);
            String dataSource = match.Groups["ds"].Value;
            if (dataSource == null || dataSource.Length == 0)
                return connectionString;

            string subkey = @"software\odbc\odbc.ini\" + dataSource;

            {
                // Machine-wide ODBC entries are checked before per-user entries with the same
                // name.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subkey))
                {
                    if (key != null)
                        return TranslateConnectionHelper(connectionString, key);
                }
            }

            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(subkey);
                try
                {
                    if (key != null)
                        return TranslateConnectionHelper(connectionString, key);
                }
                finally
                {
                    if (key != null)
                        key.Dispose();
                }
            }

            return connectionString;
        }

        private static string TranslateConnectionHelper(string connectionString, RegistryKey key)
        {
            string driver = key.GetValue("driver") as string;

            // key not found etc.
            if (driver != null && driver.ToLower().IndexOf("odbcjt") > -1)
            {
                string databaseFile = key.GetValue("dbq") as string;
                if (databaseFile != null && databaseFile.ToLower().EndsWith(".mdb"))
                {
                    return String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", databaseFile);
                }
            }
            // SQL Server entries are rewritten only when both the server and the database are
            // present. They use integrated security.
            if (driver != null && driver.ToLower().IndexOf("sqlsrv") > -1)
            {
                string server = key.GetValue("server") as string;
                string database = key.GetValue("database") as string;
                if (server != null && server.Length > 0
                    && database != null && database.Length > 0)
                {
                    string format = @"Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}";
                    return string.Format(format, database, server);
                }
            }
            // If neither driver rule applies, the original connection string is kept.
            return connectionString;
        }
    }
}
