/*
 * Resolves a data source description (a provider choice, a connection string and a record source)
 * to a shared link object that can validate the connection string, load the data and describe its
 * fields. GetDataLink maps the provider to a singleton, and for Auto it probes the links in a
 * fixed order. Database links share DbLink, which opens a connection, starts a transaction when it
 * can, works out whether the record source is a query, a table or a stored procedure, and fills a
 * DataSet through an adapter. The XML link reads a table from a file, and the external link loads
 * an assembly and builds a recordset from a named type. Connection strings pass through
 * ReplaceSpecialFolderTags before use, and field descriptions are gathered into DataSourceInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using C1.FenleVel.DataBinding;
using C1.TalleRen.Util;
using DataSet = System.Data.DataSet; // the ADO.NET set of tables (C1.FenleVel.DataBinding has a DataSet too)

namespace C1.TalleRen
{
	#region DataLinkBase

	/// <summary>
	/// Base of every link: static helpers that build field descriptions, plus the abstract
	/// validate, describe and load operations each provider implements.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DataLinkBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DataLinkBase()
		{
		}

		/// <summary>
		/// Replaces each "?(specialfolder.Name)" tag with the path of that
		/// Environment.SpecialFolder member; the prefix is matched case-insensitively, but
		/// Enum.Parse matches the name case-sensitively.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ReplaceSpecialFolderTags(string input)
		{
			if (string.IsNullOrEmpty(input))
				return input;

			// The untouched input is kept so that any failure, such as an unknown folder name,
			// returns the original text rather than a half-replaced one.
			string result = input;
			try
			{
				// Each pass replaces the first tag still present; the loop ends when no prefix is
				// left or a prefix has no closing parenthesis.
				while (true)
				{
					int tagStart = input.IndexOf("?(specialfolder.", StringComparison.OrdinalIgnoreCase);
					if (tagStart < 0)
						break;

					int tagEnd = input.IndexOf(')', tagStart + "?(specialfolder.".Length);
					if (tagEnd < 0)
						break;

					int nameStart = tagStart + "?(specialfolder.".Length;
					int nameLength = tagEnd - nameStart;
					string specialFolder = Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), input.Substring(nameStart, nameLength)));

					string before = input.Substring(0, tagStart);
					string after = input.Substring(tagEnd + 1);
					// Joins with exactly one separator: a folder path "C:\Data" followed by
					// "\x.xml" becomes "C:\Data\x.xml", and the separator is added when the folder
					// path lacks a trailing one.
					if (!string.IsNullOrEmpty(after) && !string.IsNullOrEmpty(specialFolder))
					{
						if (specialFolder[specialFolder.Length - 1] != Path.DirectorySeparatorChar && specialFolder[specialFolder.Length - 1] != Path.AltDirectorySeparatorChar)
							specialFolder += Path.DirectorySeparatorChar;

						if (after[0] == Path.DirectorySeparatorChar || after[0] == Path.AltDirectorySeparatorChar)
							after = after.Substring(1);

						input = before + specialFolder + after;
					}
					else
					{
						input = before + specialFolder;
					}
				}

				return input;
			}
			catch
			{
				return result;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract void GetDataSourceInfo(DataLinkParams dlp, string recordSource, DataSourceInfo dsi);

		/// <summary>
		/// Appends one FieldInfo per column, with the name put through Misc.Bracket and the
		/// column's MaxLength; byte[] and Image columns are listed as image fields and all others
		/// as text fields, and both arrays are replaced.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void GetDataSourceInfo(DataTable dataTable, DataSourceInfo dsi)
		{
			List<string> imageFields = new List<string>();
			List<string> textFields = new List<string>();

			foreach (DataColumn column in dataTable.Columns)
			{
				string fieldName = Misc.Bracket(column.ColumnName);
				dsi.Fields.Add(new FieldInfo(fieldName, column.DataType, column.MaxLength));

				if (column.DataType == typeof(byte[]) || column.DataType == typeof(Image))
				{
					imageFields.Add(fieldName);
				}
				else
				{
					textFields.Add(fieldName);
				}
			}

			dsi.ImageFields = imageFields.ToArray();
			dsi.TextFields = textFields.ToArray();
		}

		/// <summary>
		/// Same split as the DataTable overload, but list-typed fields go into neither array and no
		/// length is recorded. The loop runs over the type array, so the name array must be at
		/// least as long.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void GetDataSourceInfo(ITalleRenRecordset recordset, DataSourceInfo dsi)
		{
			List<string> imageFields = new List<string>();
			List<string> textFields = new List<string>();

			string[] fieldNames = recordset.GetFieldNames();
			Type[] fieldTypes = recordset.GetFieldTypes();

			for (int i = 0; i < fieldTypes.Length; i++)
			{
				string fieldName = Misc.Bracket(fieldNames[i]);
				dsi.Fields.Add(new FieldInfo(fieldName, fieldTypes[i]));

				if (fieldTypes[i] == typeof(byte[]) || fieldTypes[i] == typeof(Image))
				{
					imageFields.Add(fieldName);
				}
				else if (!typeof(System.Collections.IList).IsAssignableFrom(fieldTypes[i]))
				{
					textFields.Add(fieldName);
				}
			}

			dsi.TextFields = textFields.ToArray();
			dsi.ImageFields = imageFields.ToArray();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool Validate(string connectionString);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object GetDataObject(DataLinkParams dlp, string recordSource);

		/// <summary>
		/// Returns a shared singleton, so links hold no per-call state; Auto is resolved by
		/// probing, and any other unlisted value throws ArgumentException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static DataLinkBase GetDataLink(DataLinkParams dlp)
		{
			DataProvider dp = dlp.DataProvider;

			if (dp == DataProvider.Auto)
				dp = GetDataProviderForConnectionString(dlp.ConnectionString);

			switch (dp)
			{
				case DataProvider.ExternalObject:
					return ExternalObjectLink.Instance;
				case DataProvider.ODBC:
					return OdbcLink.Instance;
				case DataProvider.OLEDB:
					return OledbLink.Instance;
				case DataProvider.SqlServerCe3_5:
					return SqlServerCe3_5Link.Instance;
				case DataProvider.SqlServerCe4_0:
					return SqlServerCe4_0Link.Instance;
				case DataProvider.XmlFile:
					return XmlLink.Instance;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The first link that is available and accepts the string wins, so the order matters: XML
		/// file, external assembly, OLE DB, the two SQL Server CE versions, then ODBC. Database
		/// probes open a real connection, and when nothing validates, OLE DB is returned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static DataProvider GetDataProviderForConnectionString(string connectionString)
		{
			if (XmlLink.Instance.Available && XmlLink.Instance.Validate(connectionString))
				return DataProvider.XmlFile;

			if (ExternalObjectLink.Instance.Available && ExternalObjectLink.Instance.Validate(connectionString))
				return DataProvider.ExternalObject;

			if (OledbLink.Instance.Available && OledbLink.Instance.Validate(connectionString))
				return DataProvider.OLEDB;

			if (SqlServerCe3_5Link.Instance.Available && SqlServerCe3_5Link.Instance.Validate(connectionString))
				return DataProvider.SqlServerCe3_5;

			if (SqlServerCe4_0Link.Instance.Available && SqlServerCe4_0Link.Instance.Validate(connectionString))
				return DataProvider.SqlServerCe4_0;

			if (OdbcLink.Instance.Available && OdbcLink.Instance.Validate(connectionString))
				return DataProvider.ODBC;

			return DataProvider.OLEDB;
		}

		/// <summary>
		/// Any exception from the provider clears the info, so callers get an empty description
		/// instead of partial fields or an exception.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceInfo GetRecordSourceInfo(DataLinkParams dlp, string recordSource)
		{
			DataSourceInfo dsi = new DataSourceInfo();
			try
			{
				GetDataSourceInfo(dlp, recordSource, dsi);
			}
			catch
			{
				dsi.Clear();
			}
			return dsi;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Available { get { return true; } }
	}

	#endregion

	#region DbLink

	/// <summary>
	/// Shared ADO.NET logic; the provider factory is looked up once from the subclass's invariant
	/// name and is null when that provider is not registered, which makes Available false.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DbLink : DataLinkBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DbLink()
		{
			try
			{
				_factory = DbProviderFactories.GetFactory(GetDbProviderFactoryInvariantName());
			}
			catch
			{
				_factory = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract string GetDbProviderFactoryInvariantName();

		/// <summary>
		/// Probes by running the text and disposing the reader; success means the provider accepted
		/// it. The statement really executes, inside the transaction when one was started.
		/// </summary>
		private bool CheckQuery(DbCommand command, string recordSource)
		{
			command.CommandText = recordSource;
			command.CommandType = CommandType.Text;
			try
			{
				command.ExecuteReader().Dispose();
				return true;
			}
			catch
			{
				return false;
			}
		}

		private bool CheckQuery(DbCommand command, CommandType commandType, string commandText)
		{
			command.CommandText = commandText;
			command.CommandType = commandType;
			try
			{
				command.ExecuteReader().Dispose();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Connection and transaction are read before the command is disposed; the transaction is
		/// rolled back, so nothing run through the command is ever committed.
		/// </summary>
		private void DisposeDbObjects(DbCommand command)
		{
			DbConnection connection = null;
			DbTransaction transaction = null;
			if (command != null)
			{
				connection = command.Connection;
				transaction = command.Transaction;
				command.Dispose();
			}
			if (transaction != null)
			{
				transaction.Rollback();
				transaction.Dispose();
			}
			if (connection != null)
			{
				connection.Dispose();
			}
		}

		/// <summary>
		/// Returns a command on an open connection that the caller owns and must release through
		/// DisposeDbObjects. Returns null for an empty connection string, and on any failure it
		/// releases everything and rethrows.
		/// </summary>
		private DbCommand CreateCommand(DataLinkParams dlp, string recordSource)
		{
			if (string.IsNullOrEmpty(dlp.ConnectionString))
				return null;

			DbConnection connection = null;
			DbCommand command = null;

			try
			{
				connection = CreateConnection(dlp.ConnectionString);
				connection.Open();

				command = connection.CreateCommand();

				// try to assign transaction, if failed then no transaction
				try
				{
					// Providers that reject transactions or the isolation level throw here; the
					// command then runs without a transaction.
					command.Transaction = connection.BeginTransaction(dlp.IsolationLevel);
				}
				catch
				{
				}

				// A negative timeout leaves the provider's default in place.
				if (dlp.CommandTimeOut >= 0)
					command.CommandTimeout = dlp.CommandTimeOut;

				// check if command text as query
				if (CheckQuery(command, recordSource))
					return command;

				// brackets are not allowed in query, try re-send query with '#' replaced by quotes
				if (recordSource.IndexOf('#') >= 0 && CheckQuery(command, recordSource.Replace('#', '\'')))
					return command;

				// check if command text as a table/view
				if (CheckQuery(command, "select * from " + Misc.BracketSqlObject(recordSource)))
					return command;

				// check if command text as a stored procedure
				if (CheckQuery(command, CommandType.StoredProcedure, recordSource))
					return command;

				// brackets are not allowed in query, try re-send query with '#' replaced by quotes
				if (recordSource.IndexOf('#') >= 0 && CheckQuery(command, CommandType.StoredProcedure, recordSource.Replace('#', '\'')))
					return command;

				// otherwise, treat it as a stored procedure
				command.CommandText = recordSource;
				// Reached when every probe failed: the text is left as a stored procedure call, so
				// the provider's error appears later, when the command is used.
				command.CommandType = CommandType.StoredProcedure;
				return command;
			}
			catch
			{
				// Rolls back and disposes what was opened before the exception, then rethrows the
				// original error.
				if (command != null)
				{
					if (command.Transaction != null)
					{
						command.Transaction.Rollback();
						if (command.Transaction != null)
							command.Transaction.Dispose();
					}
					command.Dispose();
				}
				if (connection != null)
					connection.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Overridable so a subclass can supply its own adapter; by default the registered factory
		/// creates it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual DbDataAdapter CreateDataAdapter()
		{
			return Factory.CreateDataAdapter();
		}

		/// <summary>
		/// Fills at most one row (start 0, count 1) into a "Schema" table, which is enough for the
		/// column names and types, then releases the DataSet, adapter, command, transaction and
		/// connection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void GetDataSourceInfo(DataLinkParams dlp, string recordSource, DataSourceInfo dsi)
		{
			DbCommand command = CreateCommand(dlp, recordSource);
			if (command == null)
				return;

			DataSet ds = null;
			DbDataAdapter da = null;

			try
			{
				ds = new DataSet();
				ds.Tables.Add("Schema");
				da = CreateDataAdapter();
				da.SelectCommand = command;
				da.Fill(ds, 0, 1, "Schema");

				GetDataSourceInfo(ds.Tables["Schema"], dsi);
			}
			finally
			{
				if (ds != null)
					ds.Dispose();
				if (da != null)
					da.Dispose();
				DisposeDbObjects(command);
			}
		}

		/// <summary>
		/// True only when a connection with this string can be opened; a null or empty string gives
		/// false without trying.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Validate(string connectionString)
		{
			if (string.IsNullOrEmpty(connectionString))
				return false;

			DbConnection connection = null;
			try
			{
				connection = CreateConnection(connectionString);
				connection.Open();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				if (connection != null)
					connection.Dispose();
			}
		}

		/// <summary>
		/// Special folder tags are expanded before the string reaches the provider.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual DbConnection CreateConnection(string connectionString)
		{
			DbConnection connection = Factory.CreateConnection();
			connection.ConnectionString = ReplaceSpecialFolderTags(connectionString);
			return connection;
		}

		/// <summary>
		/// Returns the filled "RecordSource" table, or null for an empty connection string.
		/// MaxRecords above zero limits the rows; zero or less loads them all. The DataSet is not
		/// disposed because the returned table belongs to it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetDataObject(DataLinkParams dlp, string recordSource)
		{
			DbCommand command = CreateCommand(dlp, recordSource);
			if (command == null)
				return null;

			DataSet ds = null;
			DbDataAdapter da = null;

			try
			{
				ds = new DataSet();
				ds.Tables.Add("RecordSource");
				da = CreateDataAdapter();
				da.SelectCommand = command;

				if (dlp.MaxRecords > 0)
					da.Fill(ds, 0, dlp.MaxRecords, "RecordSource");
				else
					da.Fill(ds, "RecordSource");

				return ds.Tables[0];
			}
			finally
			{
				if (da != null)
					da.Dispose();
				DisposeDbObjects(command);
			}
		}


		/// <summary>
		/// Reports how CreateCommand read the record source (query, table select or stored
		/// procedure); any failure gives Text with an empty command text.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void GetCommandParams(DataLinkParams dlp, string recordSource, out CommandType commandType, out string commandText)
		{
			DbCommand command;
			try
			{
				command = CreateCommand(dlp, recordSource);
			}
			catch
			{
				command = null;
			}
			if (command == null)
			{
				commandType = CommandType.Text;
				commandText = string.Empty;
				return;
			}

			commandType = command.CommandType;
			commandText = command.CommandText;

			DisposeDbObjects(command);
		}

		public DbProviderFactory Factory { get { return _factory; } }
		public override bool Available { get { return _factory != null; } }

		/// <summary>
		/// Set once in the constructor; null when the provider factory could not be found.
		/// </summary>
		private DbProviderFactory _factory;

	}

	#endregion

	#region OledbLink

	/// <summary>
	/// OLE DB link that also rewrites ODBC-bridge connection strings into native OLE DB ones.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OledbLink : DbLink
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected OledbLink()
		{
		}

		/// <summary>
		/// Only strings containing "provider=msdasql" (no spaces, any case) are rewritten; the Data
		/// Source value, up to the first ';', is used as an ODBC data source name and looked up
		/// under HKLM before HKCU.
		/// </summary>
		private static string TranslateConnectionString(string connectionString)
		{
			if (string.IsNullOrEmpty(connectionString))
				return connectionString;

			if (connectionString.ToLower().IndexOf("provider=msdasql") < 0)
				return connectionString;

			string ds = Regex.Match(connectionString, @"Data Source=(?<ds>[^;]+)", RegexOptions.IgnoreCase).Groups["ds"].Value;
			if (string.IsNullOrEmpty(ds))
				return connectionString;

			string regPath = "software\\odbc\\odbc.ini\\" + ds;

			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath))
			{
				if (key != null)
					return TranslateConnectionString(connectionString, key);
			}

			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regPath))
			{
				if (key != null)
					return TranslateConnectionString(connectionString, key);
			}

			return connectionString;
		}

		/// <summary>
		/// A driver containing "odbcjt" with a dbq ending in ".mdb", for example dbq "C:\db\x.mdb",
		/// gives "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\db\x.mdb;". A "sqlsrv" driver
		/// with both server and database gives an SQLOLEDB string with integrated security. Other
		/// settings in the original string are dropped, and any other driver leaves it unchanged.
		/// </summary>
		private static string TranslateConnectionString(string connectionString, RegistryKey key)
		{
			string driver = key.GetValue("driver") as string;

			if (driver != null && driver.ToLower().IndexOf("odbcjt") > -1)
			{
				string dbq = key.GetValue("dbq") as string;
				if (dbq != null && dbq.ToLower().EndsWith(".mdb"))
					return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", dbq);
			}

			if (driver != null && driver.ToLower().IndexOf("sqlsrv") > -1)
			{
				string server = key.GetValue("server") as string;
				string database = key.GetValue("database") as string;
				if (!string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(database))
					return string.Format("Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}", database, server);
			}

			return connectionString;
		}

		protected override string GetDbProviderFactoryInvariantName()
		{
			return "System.Data.OleDb";
		}

		/// <summary>
		/// Builds the OleDbConnection directly, expanding tags first so that the translation sees
		/// the final Data Source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override DbConnection CreateConnection(string connectionString)
		{
			return new OleDbConnection(TranslateConnectionString(ReplaceSpecialFolderTags(connectionString)));
		}

		/// <summary>
		/// Created when the type initializes, which is when the factory lookup runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly OledbLink Instance = new OledbLink();
	}
	#endregion


	#region SqlServerCe3_5Link


	/// <summary>
	/// Supplies only the invariant name; Available depends on that provider being registered.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SqlServerCe3_5Link : DbLink
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected SqlServerCe3_5Link()
		{
		}

		protected override string GetDbProviderFactoryInvariantName()
		{
			return "System.Data.SqlServerCe.3.5";
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly SqlServerCe3_5Link Instance = new SqlServerCe3_5Link();
	}

	#endregion

    #region SqlServerCe4_0Link


    /// <summary>
    /// Supplies only the invariant name; Available depends on that provider being registered.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SqlServerCe4_0Link : DbLink
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected SqlServerCe4_0Link()
        {
        }

        protected override string GetDbProviderFactoryInvariantName()
        {
            return "System.Data.SqlServerCe.4.0";
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly SqlServerCe4_0Link Instance = new SqlServerCe4_0Link();
    }

    #endregion

	#region OdbcLink


	/// <summary>
	/// Supplies only the invariant name; Available depends on that provider being registered.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OdbcLink : DbLink
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected OdbcLink()
		{
		}

		protected override string GetDbProviderFactoryInvariantName()
		{
			return "System.Data.Odbc";
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly OdbcLink Instance = new OdbcLink();
	}
	#endregion

	#region XmlLink

	/// <summary>
	/// The connection string is an XML file path and the record source is a table name in that
	/// file.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class XmlLink : DataLinkBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected XmlLink()
		{
		}

		/// <summary>
		/// Reads the whole file on every call and returns the named table, or null when the file or
		/// table is missing or reading fails. The returned table stays attached to its DataSet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private DataTable CreateDataTable(DataLinkParams dlp, string tableName)
		{
			string fileName = ReplaceSpecialFolderTags(dlp.ConnectionString);

			if (!File.Exists(fileName))
				return null;

			DataSet dataSet = null;
			try
			{
				dataSet = DatabindingUtils.ReadXmlDataSet(fileName);
				int tableIndex = dataSet.Tables.IndexOf(tableName);
				if (tableIndex < 0)
					return null;
				return dataSet.Tables[tableIndex];
			}
			catch
			{
				if (dataSet != null)
					dataSet.Dispose();
				return null;
			}
		}

		/// <summary>
		/// Does nothing when the table cannot be loaded, and disposes the table once its columns
		/// are described.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void GetDataSourceInfo(DataLinkParams dlp, string recordSource, DataSourceInfo dsi)
		{
			DataTable dataTable = CreateDataTable(dlp, recordSource);
			if (dataTable == null)
				return;

			GetDataSourceInfo(dataTable, dsi);
			dataTable.Dispose();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetDataObject(DataLinkParams dlp, string recordSource)
		{
			return CreateDataTable(dlp, recordSource);
		}

		/// <summary>
		/// Accepts the string only when the file exists and its schema can be read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Validate(string connectionString)
		{
			string fileName = ReplaceSpecialFolderTags(connectionString);

			if (!File.Exists(fileName))
				return false;

			DataSet schema = null;
			try
			{
				// Validate data source
				schema = DatabindingUtils.ReadXmlSchema(fileName);
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				if (schema != null)
					schema.Dispose();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly XmlLink Instance = new XmlLink();
	}

	#endregion

	#region ExternalObjectLink

	/// <summary>
	/// The connection string names an assembly file or assembly name, and the record source is
	/// "TypeName" or "TypeName;parameters".
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ExternalObjectLink : DataLinkBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected ExternalObjectLink()
		{
		}

		/// <summary>
		/// Splits at the first ';': "MyNs.Orders;top=10" gives type "MyNs.Orders" and parameters
		/// "top=10", and no ';' gives null parameters. Every failure returns null.
		/// </summary>
		private ITalleRenRecordset CreateRecordset(DataLinkParams dlp, string initString)
		{
			int pos = initString.IndexOf(';');
			string typeName;
			string initializer;
			if (pos == -1)
			{
				typeName = initString;
				initializer = null;
			}
			else
			{
				typeName = initString.Substring(0, pos);
				initializer = initString.Substring(pos + 1);
			}

			Assembly assembly = GetExternalAssembly(ReplaceSpecialFolderTags(dlp.ConnectionString));
			if (assembly == null)
				return null;

			Type t = assembly.GetType(typeName, false);
			if (t == null)
				return null;

			// The type must implement ITalleRenExternalRecordset and have a parameterless
			// constructor, public or not; otherwise null is returned.
			if (t.GetInterface("ITalleRenExternalRecordset") == null)
				return null;

			ConstructorInfo ci = t.GetConstructor(
				BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
				null,
				new Type[] { },
				null
				);
			if (ci == null)
				return null;

			try
			{
				ITalleRenExternalRecordset res = ci.Invoke(null) as ITalleRenExternalRecordset;
				if (res == null)
					return null;

				// Parameters are assigned before GetRecordset so the object can use them when it
				// builds the recordset.
				res.Params = initializer;
				return res.GetRecordset();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// A null recordset makes the static overload throw, and GetRecordSourceInfo turns that
		/// into an empty description.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void GetDataSourceInfo(DataLinkParams dlp, string recordSource, DataSourceInfo dsi)
		{
			ITalleRenRecordset recordset = CreateRecordset(dlp, recordSource);

			GetDataSourceInfo(recordset, dsi);
		}

		/// <summary>
		/// A relative path is prefixed with PictureHolder's default path and its '/' characters
		/// become '\', so "Ext/Data.dll" becomes default path + "Ext\Data.dll". If no such file
		/// exists, the original text is loaded as an assembly name; any failure gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Assembly GetExternalAssembly(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
				return null;

			try
			{
				string path = fileName;

				if (!Path.IsPathRooted(path))
				{
					path = PictureHolder.GetDefaultPath() + path;
				}

				path = path.Replace('/', '\\');
				if (File.Exists(path))
					return Assembly.LoadFile(path);
				else
					return Assembly.Load(new AssemblyName(fileName));
			}
			catch
			{
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetDataObject(DataLinkParams dlp, string recordSource)
		{
			return CreateRecordset(dlp, recordSource);
		}

		/// <summary>
		/// True whenever the assembly loads; it does not check for a usable type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Validate(string connectionString)
		{
			return GetExternalAssembly(ReplaceSpecialFolderTags(connectionString)) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly ExternalObjectLink Instance = new ExternalObjectLink();
	}

	#endregion

	#region DataSourceInfo

	/// <summary>
	/// Field descriptions plus the text and image field name arrays; the arrays stay null until a
	/// describe call sets them, and Clear resets them to null.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DataSourceInfo
	{
		internal DataSourceInfo()
		{
		}

		internal void Clear()
		{
			_fields.Clear();
			_textFields = null;
			_imageFields = null;
		}

		/// <summary>
		/// Linear search with exact, case-sensitive matching; names are stored bracketed, so
		/// callers must pass the bracketed form, and an unknown name gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldInfo this[string fieldName]
		{
			get
			{
				foreach (FieldInfo fi in _fields)
				{
					if (fi.Name == fieldName)
						return fi;
				}
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldInfo this[int index]
		{
			get
			{
				return _fields[index];
			}
		}

		/// <summary>
		/// Returns the live list, which the describe helpers append to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<FieldInfo> Fields
		{
			get
			{
				return _fields;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] TextFields
		{
			get
			{
				return _textFields;
			}
			internal set
			{
				_textFields = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] ImageFields
		{
			get
			{
				return _imageFields;
			}
			internal set
			{
				_imageFields = value;
			}
		}

		private List<FieldInfo> _fields = new List<FieldInfo>();
		private string[] _textFields;
		private string[] _imageFields;
	}

	/// <summary>
	/// Name, type and length of one field; a MaxLength of -1 means no length is known.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FieldInfo
	{
		internal FieldInfo(string name, Type dataType)
		{
			_name = name;
			_dataType = dataType;
			_maxLength = -1;
		}

		internal FieldInfo(string name, Type dataType, int maxLength)
		{
			_name = name;
			_dataType = dataType;
			_maxLength = maxLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Name { get { return _name; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type DataType { get { return _dataType; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxLength { get { return _maxLength; } }

		private string _name;
		private Type _dataType;
		private int _maxLength;
	}

	#endregion
}
