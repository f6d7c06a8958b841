using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Text.RegularExpressions;
using C1.TalleRen.Util;
using C1.FenleVel;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Localization;
using System.Data.OleDb;
using Microsoft.Win32;
using DataSet = System.Data.DataSet; // the ADO.NET set of tables (C1.FenleVel.DataBinding has a DataSet too)

namespace C1.TalleRen
{
	/// <summary>
	/// Represents the data to appear in a <see cref="TalleRen"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DefaultProperty("RecordSource")]
	[Guid("DA6B4F3C-B1B9-4c7a-9B27-15BD05EBE019")]
	[Editor("C1.TalleRen.Design.DataSourceEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public partial class DataSource
	{
		private string _conn;
		private string _rs;
		private string _filter;
		private int _maxRecords;
		private int _timeOut = -1;
		internal TalleRen _ownerReport;
		private string _rsParm;
		private bool _cancel;
		private bool _clearWhenDone;
		private object _dataObject;
		internal bool _sourceChanged;
		private ITalleRenRecordset _recordset;
		private string[] _dsFieldsText;
		private string[] _dsFieldsPics;

		internal DataSource( TalleRen r )
		{
			_ownerReport = r;
		}


		/// <summary>
		/// Splits recordset fields into bracketed picture names (byte[] or Image) and text names.
		/// Fields whose type implements IList are multi-value and are dropped from both lists.
		/// </summary>
		private void GetDBFieldLists( ITalleRenRecordset recordset, out string[] text, out string[] pics )
		{
			List<string> datatext = new List<string>();
			List<string> datapics = new List<string>();

			string[] names = recordset.GetFieldNames();
			Type[] types = recordset.GetFieldTypes();

			for ( int i = 0; i < types.Length; i++ )
			{
				string strFieldName = Misc.Bracket( names[i] );
				if ( types[i] == typeof( byte[] ) || types[i] == typeof( Image ) )
				{
					// for pictures
					datapics.Add( strFieldName );
				}
				else if ( !typeof( IList ).IsAssignableFrom( types[i] ) )
                {
                    // for other fields do not use multi-value fields
					datatext.Add( strFieldName );
				}
			}

			text = datatext.ToArray();
			pics = datapics.ToArray();
		}

		// for drag&drop
		private void GetDBFieldLists( out string[] text, out string[] pics )
		{
			text = null;
			pics = null;

			ArrayList datapics = new ArrayList();
			ArrayList datatext = new ArrayList();

			// check if the database connection is a record set
			if ( _recordset != null )
			{
				GetDBFieldLists( _recordset, out text, out pics );
				return;
			}

			string query = GetRecordSource( false );

			//check if connection is an external recordset
			ITalleRenRecordset externalRecordset = GetExternalRecordSet( _conn, query );
			if ( externalRecordset != null )
			{
				GetDBFieldLists( externalRecordset, out text, out pics );
				return;
			}


			//_conn can be a XML schema file path
			if ( _conn != null && _conn.IndexOf( '=' ) < 0 && System.IO.File.Exists( _conn ) )
			{
				try
				{
					DataSet ds = DatabindingUtils.ReadXmlSchema( _conn );
					DataTable datatable = ds.Tables[ query ];
					foreach ( DataColumn column in datatable.Columns )
					{
						string strFieldName = Misc.Bracket( column.ColumnName );
						if ( column.DataType == typeof( byte[] ) || column.DataType == typeof( Image ) )
						{
							// for pictures
							datapics.Add( strFieldName );
						}
						else
						{
							datatext.Add( strFieldName );
						}
					}
					text = (string[]) datatext.ToArray( typeof( string ) );
					pics = (string[]) datapics.ToArray( typeof( string ) );

					datatable.Dispose();
					return;
				}
				catch
				{
				}
			}

			if ( query.Length > 0 && _conn != null && _conn.Length > 0 )
			{
				bool isOk = false;
				OleDbDataAdapter adapter = null;

				//try 1)
				DataSet schema = new DataSet();
				DataTable table = schema.Tables.Add( "Schema" ); ;
				try
				{
					adapter = CreateDataAdapter( query, _conn );
					// Only one row is filled (start 0, max 1). Just the columns are needed, and
					// this keeps the query cheap on large tables.
					adapter.Fill( schema, 0, 1, "Schema" );
					isOk = true;
				}
				catch
				{
				}

				// we need try a little more...

				// try 2)
				if ( !isOk || table.Columns.Count == 0 )
				{
					// if #xx# is found, then we change it to 'xx'
					if ( query.IndexOf( '#' ) > -1 && adapter != null && adapter.SelectCommand != null )
					{
						string query2 = query.Replace( '#', '\'' );
						adapter.Dispose();
						adapter = CreateDataAdapter( query2, _conn );
						try
						{
							adapter.Fill( schema, 0, 1, "Schema" );
							isOk = true;
						}
						catch
						{
						}
					}
				}

				// try 3)
				if ( !isOk || table.Columns.Count == 0 )
				{
					// add select if type is command and no "("
					if ( adapter != null && adapter.SelectCommand != null &&
						adapter.SelectCommand.CommandType == CommandType.StoredProcedure &&
						query.IndexOf( '(' ) < 0 )
					{
						query = "select * from " + Misc.Bracket( query );
						adapter.Dispose();
						adapter = CreateDataAdapter( query, _conn );
						try
						{
							adapter.Fill( schema, 0, 1, "Schema" );
							isOk = true;
						}
						catch
						{
						}
					}
				}

				// clean up and take whatever it got
				if ( adapter != null )
				{
					adapter.Dispose();
					adapter = null;
				}

				// All attempts may have failed. The lists are then empty arrays, not null, so the
				// designer shows no fields.
				foreach ( DataColumn column in table.Columns )
				{
					string strFieldName = Misc.Bracket( column.ColumnName );
					if ( column.DataType == typeof( byte[] ) || column.DataType == typeof( Image ) )
					{
						datapics.Add( strFieldName );
					}
					else
					{
						datatext.Add( strFieldName );
					}
				}

				text = (string[]) datatext.ToArray( typeof( string ) );
				pics = (string[]) datapics.ToArray( typeof( string ) );
			}
		}

		/// <summary>
		/// The conn argument names an assembly file or assembly name. The rs argument has the form
		/// "TypeName;params", and the text after the first ';' is passed to the instance as Params.
		/// Null is returned on any mismatch or exception, so callers fall back to other sources.
		/// </summary>
		internal static ITalleRenRecordset GetExternalRecordSet( string conn, string rs )
		{
			Assembly assembly = GetExternalAssembly( conn );
			if ( assembly == null )
				return null;

			int index = rs.IndexOf( ';' );

			string typeName;
			string param;

			if ( index == -1 )
			{
				typeName = rs;
				param = null;
			}
			else
			{
				typeName = rs.Substring( 0, index );
				param = rs.Substring( index + 1 );
			}

			Type type = assembly.GetType( typeName, false );
			if ( type == null )
				return null;

			// The interface is matched by simple name only. A type only needs an interface called
			// ITalleRenExternalRecordset plus a parameterless constructor, public or not.
			if ( type.GetInterface( "ITalleRenExternalRecordset" ) == null )
				return null;

			ConstructorInfo ctor = type.GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[ 0 ], null );
			if ( ctor == null )
				return null;

			try
			{
				ITalleRenExternalRecordset externalRecordset = ctor.Invoke( null ) as ITalleRenExternalRecordset;
				if ( externalRecordset == null )
					return null;

				externalRecordset.Params = param;

				return externalRecordset.GetRecordset();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Recordsets set from Open pass clearWhenDone true, so Close later drops them. Recordsets
		/// assigned by the user pass false and survive Close.
		/// </summary>
		internal void SetRecordset( object ds, string recordSource, bool clearWhenDone )
		{
			_clearWhenDone = clearWhenDone;

			if ( ds is ITalleRenRecordset )
			{
				_recordset = (ITalleRenRecordset) ds;
				return;
			}

			// Null is tested only after GetValidSource, so a null source clears the recordset
			// instead of throwing.
			if ( ds == null )
			{
				_recordset = null;
				return;
			}

			// check for standard resource sources (the newer wrapper refuses any other object)
			_recordset = new RecordsetWrapper( ds, recordSource, _maxRecords );
		}

		/// <summary>
		/// Builds the sort expression for a group from the recordset field names.
		/// </summary>
		private string GetSortExpression( Group g )
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset == null )
				return null;

			string sortCol = g.GroupBy;

			if ( sortCol == null ||
				sortCol.Length == 0 ||
				g.Sort == SortEnum.NoSort )
				return null;

			string[] fieldNames = resourceRecordset.GetFieldNames();
			if ( fieldNames == null )
				return null;

			// first try an exact match
			int sortIndex = -1;
			for ( int j = 0; j < fieldNames.Length && sortIndex < 0; j++ )
			{
				if ( String.Compare( fieldNames[ j ], sortCol, true ) == 0 )
					sortIndex = j;
			}

			// then try to find a field name in the expression
			if ( sortIndex < 0 )
			{
				// GroupBy can be an expression. The field name found earliest in it, as a whole
				// word, is used. Example: with "Year(OrderDate)" and fields Date and OrderDate,
				// "date" at index 10 is preceded by 'r' and skipped. "orderdate" at index 5 is
				// chosen, giving "[OrderDate]".
				int index = -1;
				sortCol = sortCol.ToLower( CultureInfo.CurrentCulture );
				for ( int j = 0; j < fieldNames.Length; j++ )
				{
					string fieldName = fieldNames[ j ].ToLower( CultureInfo.CurrentCulture );
					int i = sortCol.IndexOf( fieldName );

					if ( i >= 0 )
					{
						// here, we find the field name and it is a word !!
						if ( i > 0 && Char.IsLetterOrDigit( sortCol[ i - 1 ] ) ||
							i + fieldName.Length < sortCol.Length && Char.IsLetterOrDigit( sortCol[ i + fieldName.Length ] ) )
							continue;

						if ( index < 0 || i < index )
						{
							index = i;
							sortIndex = j;
						}
					}
				}
			}
			if ( sortIndex < 0 )
				return null;

			string strName = fieldNames[ sortIndex ];
			strName = Misc.Bracket( strName );

			if ( g.Sort == SortEnum.Descending )
				strName += " DESC";

			return strName;
		}

		/// <summary>
		/// Joins group sorts in group order, separated by commas. A sort already contained in the
		/// string is skipped, so two groups on the same field add it once.
		/// </summary>
		private string GetSortString()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset == null )
				return null;

			string strColSort = string.Empty;
			for ( int i = 0; i < _ownerReport._groups.Count; i++ )
			{
				Group g = (Group) _ownerReport._groups[ i ];
				string sort = GetSortExpression( g );
				if ( sort != null && sort.Length != 0 && strColSort.IndexOf( sort ) <= -1 )
				{
					if ( strColSort.Length > 0 )
						strColSort += ",";
					strColSort += sort;
				}
			}
			return strColSort;
		}


		private static OleDbDataAdapter CreateDataAdapter( string rs, string conn )
		{
			return CreateDataAdapter( rs, conn, -1 );
		}

		/// <summary>
		/// Classifies the record source. Text starting with the whole word select or declare runs
		/// as text. exec, execute, or any '(' runs as a stored procedure. A bare name is a table
		/// for .mdb connections. Otherwise the name is looked up in the schema's table list, and a
		/// name not found there is treated as a stored procedure.
		/// </summary>
		internal static OleDbDataAdapter CreateDataAdapter( string rs, string conn, int timeOut )
		{
			conn = TranslateConnectionString( conn );

			// statements are used as they are
			string rsl = rs.ToLower( CultureInfo.CurrentCulture );
			if ( StartWithWord( rsl, "select" ) || StartWithWord( rsl, "declare" ) )
				return CreateDataAdapterInternal( rs, conn, CommandType.Text, timeOut );
			if ( StartWithWord( rsl, "exec" ) || StartWithWord( rsl, "execute" ) || rsl.IndexOf( '(' ) > -1 )
				return CreateDataAdapterInternal( rs, conn, CommandType.StoredProcedure, timeOut );

			// a plain name is a table in Access databases
			string name = Misc.Bracket( rs );
			if ( conn.ToLower( CultureInfo.InvariantCulture ).IndexOf( ".mdb" ) > -1 )
				return CreateDataAdapterInternal( "select * from " + name, conn, CommandType.Text, timeOut );

			// otherwise look for a table with that name
			bool isTable = false;
			// Failing to open the connection is ignored here. The name then falls through to the
			// stored-procedure form.
			try
			{
				using ( OleDbConnection connection = new OleDbConnection( conn ) )
				{
					connection.Open();
					using ( DataTable tables = connection.GetOleDbSchemaTable( OleDbSchemaGuid.Tables, null ) )
					{
						foreach ( DataRow row in tables.Rows )
						{
							string tableName = Misc.Bracket( row[ "TABLE_NAME" ].ToString() );
							if ( String.Compare( tableName, name, true, CultureInfo.InvariantCulture ) == 0 )
							{
								isTable = true;
								break;
							}
						}
					}
					connection.Close();
				}
			}
			catch
			{
			}

			if ( isTable )
				return CreateDataAdapterInternal( "select * from " + name, conn, CommandType.Text, timeOut );
			return CreateDataAdapterInternal( name, conn, CommandType.StoredProcedure, timeOut );
		}

		private static OleDbDataAdapter CreateDataAdapterInternal( string rs, string conn, CommandType cmdType, int timeOut )
		{
			OleDbDataAdapter adapter = new OleDbDataAdapter( rs, conn );
			adapter.SelectCommand.CommandType = cmdType;
			// A negative timeout leaves the provider's default CommandTimeout in place.
			if ( timeOut >= 0 )
				adapter.SelectCommand.CommandTimeout = timeOut;
			return adapter;
		}

		/// <summary>
		/// The word must be followed by whitespace or the end of the string. "select x" matches
		/// "select", but "selection" does not. Input is expected in lower case.
		/// </summary>
		private static bool StartWithWord( string rsl, string word )
		{
			if ( rsl.StartsWith( word ) )
			{
				if ( rsl.Length == word.Length || Char.IsWhiteSpace( rsl, word.Length ) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// MSDASQL (ODBC) strings are rewritten to native OLE DB providers using the DSN named in
		/// Data Source. The machine DSN key is checked before the user key. The string is unchanged
		/// when no DSN or no known driver is found.
		/// </summary>
		private static string TranslateConnectionString( string connString )
		{
			if ( connString.ToLower().IndexOf( "provider=msdasql" ) < 0 )
				return connString;

            Match match = Regex.Match( connString, "Data Source=(?<ds>[^;]+)", RegexOptions.IgnoreCase );
			string value = match.Groups[ "ds" ].Value;
			if ( value == null || value.Length == 0 )
				return connString;

			string s = "software\\odbc\\odbc.ini\\" + value;
			using ( RegistryKey key = Registry.LocalMachine.OpenSubKey( s ) )
			{
				if ( key != null )
					return TranslateConnectionString( connString, key );
			}
			using ( RegistryKey key = Registry.CurrentUser.OpenSubKey( s ) )
			{
				if ( key != null )
					return TranslateConnectionString( connString, key );
			}
			return connString;
		}

		/// <summary>
		/// A Jet driver is mapped only when dbq ends in .mdb. A SQL Server driver is mapped only
		/// when both server and database are set, and then always uses integrated security.
		/// </summary>
		private static string TranslateConnectionString( string connString, RegistryKey key )
		{
			string value = key.GetValue( "driver" ) as string;
			if ( value != null && value.ToLower().IndexOf( "odbcjt" ) > -1 )
			{
				// MS Jet ODBC driver
				string dbq = key.GetValue( "dbq" ) as string;
				if ( dbq != null && dbq.ToLower().EndsWith( ".mdb" ) )
					return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbq + ";";
			}

			if ( value != null && value.ToLower().IndexOf( "sqlsrv" ) > -1 )
			{
				// MS SQL ODBC driver
				string server = key.GetValue( "server" ) as string;
				string database = key.GetValue( "database" ) as string;
				if ( server != null && server.Length > 0 && database != null && database.Length > 0 )
				{
					string s = "Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}";
					return string.Format( s, database, server );
				}
			}

			return connString;
		}

		internal int GetRecCount()
		{
			// Only the wrapper knows its record count. -1 means unknown.
			if ( _recordset is RecordsetWrapper )
				return ( (RecordsetWrapper) _recordset ).GetRecordCount();
			return -1;
		}

		internal void Open( bool quiet )
		{
			OpenStart( quiet );
			OpenFinish();
		}

		/// <summary>Resolves the query's parameters (prompting unless quiet); OpenFinish then fetches its data.</summary>
		private void OpenStart( bool quiet )
		{
			_openPending = false;
			_cancel = false;
			_rsParm = null;

			//check if is subreport
			DataSource rt = _ownerReport.IsSubreport() ? _ownerReport._ownerReport.DataSource : null;
			if ( _dataObject == null && rt != null )
			{
				_dataObject = rt._dataObject;
			}

			// use the data object, or else the connection string
			object obj = _dataObject;
			if ( obj == null )
			{
				// checked if there is a connection string
				if ( _conn != null && _conn.Length > 0 )
					obj = _conn;
			}

			if ( obj == null )
				return;

			if ( _rs == null || _rs.Length == 0 )
			{
				return;
			}

			// A subreport with the same query and connection as its parent reuses the parent's
			// expanded query, so parameters are not prompted for again.
			if ( rt != null && ( _rs == rt._rs && _conn == rt._conn ) )
				_rsParm = rt._rsParm;
			if ( _rsParm == null || _rsParm.Length == 0 )
			{
				ParamQuery query = new ParamQuery( _rs );
				_rsParm = query.PromptParameters( _ownerReport, quiet );
				// Null means the user cancelled the parameter prompt. A blank result means there
				// is nothing to open, and that is not a cancel.
				if ( _rsParm == null )
				{
					_cancel = true;
					return;
				}
				if ( _rsParm.Trim().Length == 0 )
				{
					return;
				}
			}

			_openPending = true;
		}

		/// <summary>Opens the recordset of the query that OpenStart resolved (nothing when it resolved none).</summary>
		internal void OpenFinish()
		{
			if ( !_openPending )
				return;
			_openPending = false;
			try
			{
				// try an external recordset first, fall back to the recordset wrapper
				ITalleRenRecordset recordset = GetExternalRecordSet( _conn, _rsParm );
				if ( recordset == null )
					recordset = new RecordsetWrapper( GetDataObject( _rsParm ), _rsParm, _maxRecords );

				// The recordset is marked clearWhenDone, so Close releases it after the run.
				SetRecordset( recordset, _rsParm, true );
			}
			catch ( Exception e )
			{
				_ownerReport.FireReportError( e, true );
				_cancel = true;
			}
		}


		internal void SortAndFilter( bool quiet )
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset == null )
				return;
			try
			{
				// Apply Sorting
				string strColSort = GetSortString();
				if ( strColSort != null && strColSort.Length > 0 )
					resourceRecordset.ApplySort( strColSort );

				// Apply Filtering
				if ( _filter != null && _filter.Length > 0 )
				{
					ParamQuery pquery = new ParamQuery( _filter );
					string strFilter = pquery.PromptParameters( _ownerReport, quiet );
					if ( strFilter == null )
					{
						// Cancel by user
						_cancel = true;
						return;
					}

					resourceRecordset.ApplyFilter( strFilter );
				}
			}
			catch ( Exception e )
			{
				// In quiet mode, sort or filter errors are only reported, and the recordset stays
				// unsorted or unfiltered.
				_ownerReport.FireReportError( e, !quiet );
				if ( !quiet )
					throw new Exception( String.Format( TalleRenStrings.DataSource.DataSortingFilteringFailed, e ) );
			}
		}

		internal bool Cancel()
		{
			return _cancel;
		}

		internal void Close()
		{
			// Only recordsets created by Open are cleared. A user-assigned recordset stays set.
			if ( _clearWhenDone && Recordset != null )
				SetRecordset( null, null, false );
		}

		internal bool HasData()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset == null )
				return false;
			// A recordset positioned at both BOF and EOF has no rows.
			if ( resourceRecordset.BOF() && resourceRecordset.EOF() )
				return false;
			return true;
		}

		/// <summary>
		/// Returns the record source when both the record source and the connection string are set.
		/// </summary>
		public override string ToString()
		{
			if ( _rs != null && _rs.Length > 0 && _conn != null && _conn.Length > 0 )
				return _rs;
			return TalleRenStrings.None;
		}

		/// <summary>
		/// Returns the expanded value for <see cref="RecordSource"/>.
		/// </summary>
		/// <seealso cref="RecordSource"/>
		public string GetRecordSource( bool prompt )
		{
			bool quiet = !prompt;
			ParamQuery pquery = new ParamQuery( _rs );
			return pquery.PromptParameters( _ownerReport, quiet );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public string[] GetDBFieldList( bool textFields )
		{
			// The field lists are rebuilt only after the connection, record source, recordset or
			// data object changes. Otherwise the cached sorted arrays are returned.
			if ( _sourceChanged )
			{
				// Get back the current recordset
				GetDBFieldLists( out _dsFieldsText, out _dsFieldsPics );
				if ( _dsFieldsText != null )
					Array.Sort( _dsFieldsText );
				if ( _dsFieldsPics != null )
					Array.Sort( _dsFieldsPics );
				_sourceChanged = false;
			}
			if ( !textFields )
				return _dsFieldsPics;
			return _dsFieldsText;
		}


		[EditorBrowsable( EditorBrowsableState.Never )]
		public DataTable GetCurrentSchema()
		{
			// Get back the current recordset
			string rs = GetRecordSource( false );
			if ( rs.Length > 0 && _conn != null && _conn.Length > 0 )
			{
				try
				{
					// A file connection (a schema or an assembly) has no OLE DB schema, so null is
					// returned.
					if ( System.IO.File.Exists( _conn ) )
						return null;

					using ( OleDbDataAdapter wrapper = CreateDataAdapter( rs, _conn ) )
					{
						DataTable table = new DataTable();
						wrapper.FillSchema( table, SchemaType.Mapped );
						return table;
					}
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the value for the recordset current row at the specified field index.
		/// </summary>
		public object GetFieldValue( int fieldIndex )
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset != null )
				return resourceRecordset.GetFieldValue( fieldIndex );
			return null;
		}

		/// <summary>
		/// Determines whether the current recordset comes before the first record.
		/// </summary>
		public bool BOF()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			return ( resourceRecordset == null ) || resourceRecordset.BOF();
		}

		/// <summary>
		/// Determines whether the current recordset comes after the last record.
		/// </summary>
		public bool EOF()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			return ( resourceRecordset == null ) || resourceRecordset.EOF();
		}

		/// <summary>
		/// Moves to the first record in the recordset.
		/// </summary>
		public void MoveFirst()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset != null )
				resourceRecordset.MoveFirst();
		}

		/// <summary>
		/// Moves to the last record in the recordset.
		/// </summary>
		public void MoveLast()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset != null )
				resourceRecordset.MoveLast();
		}

		/// <summary>
		/// Moves to the preceding record in the recordset.
		/// </summary>
		public void MovePrevious()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset != null )
				resourceRecordset.MovePrevious();
		}

		/// <summary>
		/// Moves to the next record in the recordset.
		/// </summary>
		public void MoveNext()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset != null )
				resourceRecordset.MoveNext();
		}

		/// <summary>
		/// Saves a bookmark to the current record.
		/// </summary>
		public int GetBookmark()
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			// -1 stands for "no bookmark" when no recordset is set.
			return ( resourceRecordset == null ) ? -1 : resourceRecordset.GetBookmark();
		}

		/// <summary>
		/// Moves to the record marked by the bookmark.
		/// </summary>
		public void SetBookmark( int bkmk )
		{
			ITalleRenRecordset resourceRecordset = Recordset as ITalleRenRecordset;
			if ( resourceRecordset != null )
				resourceRecordset.SetBookmark( bkmk );
		}

		/// <summary>
		/// Returns the <see cref="T:System.Reflection.Assembly"/> in which <see cref="RecordSource"/> 
		/// could be located in <seealso cref="ConnectionString"/>.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static Assembly GetExternalAssembly( string conn )
		{
			try
			{
				string file = conn;
				// Relative paths are resolved against PictureHolder._path. If no file exists, conn
				// is tried as an assembly display name. Null is returned when both fail.
				if ( !System.IO.Path.IsPathRooted(file) )
					file = PictureHolder.GetDefaultPath() + file;
				file = file.Replace('/', '\\');

				if ( System.IO.File.Exists( file ) )
					return Assembly.LoadFile( file );
				return Assembly.Load( new AssemblyName( conn ) );
			}
			catch { return null; }
		}

		#region --public properties

		/// <summary>
		/// Gets or sets the OleDb connection string used to retrieve report data.
		/// </summary>
		[C1Description( typeof(TalleRenStrings), "DataSource.ConnectionString", "Gets or sets the OleDb connection string used to retrieve report data." )]
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ConnectionString
		{
			get
			{
				return _conn;
			}
			set
			{
				if ( _conn != value )
				{
					_conn = value;
					_sourceChanged = true;
					_ownerReport.IsDirty = true;

					// Changing the source releases a recordset that Open created, so the next run
					// reopens it with the new settings.
					Close();
				}
			}
		}

		/// <summary>
		/// Gets or sets the SQL statement or stored procedure to execute at the data source.
		/// </summary>
		/// <example>
		/// To set a connection to the pubs database on SQL Server, you could use 
		/// the following connection string:
		/// <code>
		/// talleRen1.DataSource.ConnectionString  = 
		///		"Data Source=(local);Initial Catalog=Pubs;Integrated Security=SSPI";
		/// 
		/// talleRen1.DataSource.RecordSource  = "SELECT * FROM Authors";
		/// talleRen1.Render();
		/// </code>
		/// </example>
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description( typeof(TalleRenStrings), "DataSource.RecordSource", "Gets or sets the SQL statement or stored procedure to execute at the data source." )]
		public string RecordSource
		{
			get
			{
                return _rs;
			}
			set
			{
				if ( _rs != value )
				{
					_rs = value;
					_sourceChanged = true;
					_ownerReport.IsDirty = true;

					Close();
				}
			}
		}

		/// <summary>
		/// Gets or sets the expression used to filter which data rows are included
		/// in the report.
		/// </summary>
		[C1Description( typeof(TalleRenStrings), "DataSource.Filter", "Gets or sets the expression used to filter which data rows are included in the report." )]
		[Editor("C1.TalleRen.Design.ExpressionEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				if ( _filter != value )
				{
					_filter = value;
					_ownerReport.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of data rows to be included in the report
		/// (set to zero to include all rows).
		/// </summary>
		[DefaultValue(0)]
		[C1Description( typeof(TalleRenStrings), "DataSource.MaxRecords", "Gets or sets the maximum number of data rows to be included in the report (set to zero to include all rows)." )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MaxRecords
		{
			get
			{
				return _maxRecords;
			}
			set
			{
				if ( _maxRecords != value )
				{
					_maxRecords = value;
					_ownerReport.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets recordset. If recordset is set, other properties are ignored.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Recordset
		{
			get
			{
				return _recordset;
			}
			set
			{
				if ( _recordset != value )
				{
					// cannot set data source while report running
					if ( _ownerReport.IsBusy )
						throw new Exception( TalleRenStrings.DataSource.CannotChangeSataSource );

					SetRecordset( value, _rs, false );
					
					_sourceChanged = true;
					_ownerReport.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of seconds to wait before the data connection times out
		/// (set to -1 to use the default value, usually 30s).
		/// </summary>
		[DefaultValue(-1)]
		[C1Description( typeof(TalleRenStrings), "DataSource.CommandTimeOut", "Gets or sets the number of seconds to wait before the data connection times out (set to -1 to use the default value, usually 30s)." )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CommandTimeOut
		{
			get
			{
				return _timeOut;
			}
			set
			{
				_timeOut = value;
			}
		}

		/// <summary>
		/// Gets the report which owns the <see cref="DataSource"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TalleRen ParentReport
		{
			get
			{
				return _ownerReport;
			}
		}

		/// <summary>
		/// Gets or sets the value of a data component, where the component does not provide a design-time data source.
		/// </summary>
		[Browsable( false )]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object DataObject
		{
			get
			{
				return _dataObject;
			}
			set
			{
				if ( _dataObject != value )
				{
					// cannot set data source while report running
					if ( _ownerReport.IsBusy )
						throw new Exception( TalleRenStrings.DataSource.CannotChangeSataSource );

					_dataObject = value;
					_sourceChanged = true;
					_ownerReport.IsDirty = true;
				}
			}
		}

		#endregion
	}
}
