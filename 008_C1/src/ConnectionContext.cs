/*
 * Wraps one DbConnection for the settings object that owns it. It opens the connection on demand
 * and records whether it did so, so CloseConnection only closes connections this object opened.
 * OpenConnection saves the connection string before opening, and CloseConnection can write it
 * back. EnsureSchemaTable reads the provider's DataSourceInformation once and caches the parameter
 * marker format and the command builder's GetParameterName method, which FormatParameter and
 * GetParameterName then use. A transaction started here is stored and attached to each command
 * from CreateCommand2 until it is committed or rolled back.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.Reflection;

internal class ConnectionContext
{
	#region Fields

	// handle to the connection settings
	private readonly ConnectionSettings _owner;
	// handle to DbConnection
	System.Data.Common.DbConnection _cn;
	// indicates that the connection was opened by this object
	bool _isOpenByMe = false;
	// Schema table
	DataTable _schemaTable = null;
	// Parameter Marker Format
	string _parameterMarkerFormat;
	// cached parameter naming method of the command builder
	MethodInfo _selectParameterNamingMethod;
	// DbCommandBuilder used to get schema 
	DbCommandBuilder _commandBuilderToGetSchema = null;

	System.Data.Common.DbTransaction _transaction = null;

	// the current conection string.
	// We have to store the current connection string because, if we store persist security information
	// the password might be removed during the connection phase so we will
	// not be able to reconnect.
	private string _currentConnectionString = null;

	// cached provider factory
	private DbProviderFactory _factory;

	private bool _ownsConnection;
	#endregion

	#region Constructors

	public ConnectionContext(ConnectionSettings owner, System.Data.Common.DbConnection connection)
	{
		// Both arguments are required; if either is null, an exception is thrown.
		if (owner == null || connection == null)
		{
			throw new ArgumentNullException();
		}
		_owner = owner;
		_cn = connection;
	}

	#endregion

	#region Public Properties

	public System.Data.Common.DbConnection Connection
	{
		get
		{
			return _cn;
		}
	}

	public System.Data.Common.DbTransaction Transaction
	{
		get { return _transaction; }
	}

	public string GetConnectionString()
	{
		// Once OpenConnection has run, the saved string is returned even after closing, because
		// the live one may have lost its password.
		return (_currentConnectionString == null ? Connection.ConnectionString : _currentConnectionString);
	}

	public ConnectionSettings Settings
	{
		get { return _owner; }
	}

	public DbProviderFactory ProviderFactory
	{
		get
		{
			// The factory is cached only once it is non-null; a null result is looked up again on
			// the next call.
			if (_factory == null)
			{
				_factory = DataUtils.GetProviderFactory(this.Connection);
			}
			return _factory;
		}
	}

	public bool OwnsConnection
	{
		get
		{
			return _ownsConnection;
		}
	}

	public void SetOwnsConnection(bool value)
	{
		_ownsConnection = value;
	}
	#endregion

	#region Public Methods

	public void OpenConnection()
	{
		if (Connection != null)
		{
			// State is a flags value, so the Open bit is tested; an already open connection is
			// left alone and is not marked as opened here.
			if ((Connection.State & System.Data.ConnectionState.Open) == 0)
			{
				_currentConnectionString = Connection.ConnectionString;
				_isOpenByMe = true;
				ConnectionOpener.OpenConnection(Connection, Settings);
			}
		}
	}

	public void CloseConnection(bool restoreConnectionString)
	{
		// A connection opened elsewhere is never closed here.
		if (this.Connection != null && _isOpenByMe)
		{
			_isOpenByMe = false;
			this.Connection.Close();
			if (restoreConnectionString)
			{
				// Writes back the string saved in OpenConnection, so a password removed during
				// opening is restored.
				this.Connection.ConnectionString = this.GetConnectionString();
			}
		}
	}

	public void ReleaseConnection()
	{
		CloseConnection(false);
	}

	public void BeginTransaction2()
	{
		try
		{
			_transaction = Connection.BeginTransaction();
		}
		catch
		{
			throw;
		}
	}

	public void CommitTransaction()
	{
		// Does nothing when no transaction is active; afterwards CreateCommand2 attaches no
		// transaction.
		if (_transaction != null)
		{
			_transaction.Commit();
			_transaction = null;
		}
	}

	public void RollbackTransaction()
	{
		if (_transaction != null)
		{
			_transaction.Rollback();
			_transaction = null;
		}
	}

	public string QuoteIdentifier2(string identifier)
	{
		EnsureSchemaTable();
		DbProviderFactory factory = ProviderFactory;
		string result = "";
		bool success = false;
		if (factory != null)
		{
			DbCommandBuilder dbCommandBuilder = factory.CreateCommandBuilder();
			if (dbCommandBuilder != null)
			{
				success = true;
				try
				{
					// The OleDb and Odbc builders take the connection to look up the quote
					// characters; the base DbCommandBuilder.QuoteIdentifier throws
					// NotSupportedException unless a provider overrides it, and the catch turns
					// that into the fallback.
					if (dbCommandBuilder is System.Data.OleDb.OleDbCommandBuilder)
					{
						result = ((System.Data.OleDb.OleDbCommandBuilder)dbCommandBuilder).QuoteIdentifier(identifier, (System.Data.OleDb.OleDbConnection)Connection);
					}
					else if (dbCommandBuilder is System.Data.Odbc.OdbcCommandBuilder)
					{
						result = ((System.Data.Odbc.OdbcCommandBuilder)dbCommandBuilder).QuoteIdentifier(identifier, (System.Data.Odbc.OdbcConnection)Connection);
					}
					else
					{
						result = dbCommandBuilder.QuoteIdentifier(identifier);
					}
				}
				catch
				{
					success = false;
				}
			}
		}

		if (!success)
		{
			// This fallback applies when there is no factory, no builder, or quoting failed:
			// "Orders" becomes "[Orders]".
			result = '[' + identifier + ']';
		}

		return result;
	}

	public string FormatParameter(string parameterName)
	{
		EnsureSchemaTable();
		if (!StringHelper.IsNullOrEmpty(_parameterMarkerFormat))
		{
			// With a marker format such as "@{0}", the name "Id" becomes "@Id"; without a format,
			// the positional marker "?" is returned.
			return string.Format(CultureInfo.InvariantCulture, _parameterMarkerFormat, parameterName);
		}
		return "?";
	}

	public string GetParameterName(string name)
	{
		// The method is cached only by EnsureSchemaTable, so before FormatParameter or
		// QuoteIdentifier2 has run, the name is returned unchanged.
		if (_selectParameterNamingMethod != null)
		{
			return (string) _selectParameterNamingMethod.Invoke(_commandBuilderToGetSchema, new object[] { name });
		}
		return name;
	}

	public System.Data.Common.DbCommand CreateCommand2()
	{
		System.Data.Common.DbCommand cmd = this.Connection.CreateCommand();
		// Rows are not refreshed from command output; the current transaction, possibly null, is
		// attached.
		cmd.UpdatedRowSource = System.Data.UpdateRowSource.None;
		cmd.Transaction = this.Transaction;
		return cmd;
	}
	#endregion

	#region Support Methods

	void EnsureSchemaTable()
	{
		if (Connection != null && _schemaTable == null)
		{
			OpenConnection();
			// GetSchema needs an open connection, which OpenConnection marks as opened here if it
			// was closed.
			_schemaTable = Connection.GetSchema(System.Data.Common.DbMetaDataCollectionNames.DataSourceInformation);

			// A usable result has exactly one row; otherwise an empty table is cached, and the
			// marker format and naming method stay null.
			if (_schemaTable == null || _schemaTable.Rows.Count != 1)
			{
				_schemaTable = new DataTable();
				return;
			}
			_parameterMarkerFormat = _schemaTable.Rows[0][System.Data.Common.DbMetaDataColumnNames.ParameterMarkerFormat] as string;
			DbProviderFactory factory = ProviderFactory;

			if (factory != null)
			{
				_commandBuilderToGetSchema = factory.CreateCommandBuilder();
				if (_commandBuilderToGetSchema != null)
				{
					Type dbCommandBuilderType = _commandBuilderToGetSchema.GetType();
					// GetParameterName(string) is protected on DbCommandBuilder, hence NonPublic;
					// it is later invoked on this same builder instance.
					_selectParameterNamingMethod = dbCommandBuilderType.GetMethod("GetParameterName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(string) }, null);
				}
			}
		}
	}
	#endregion
}
