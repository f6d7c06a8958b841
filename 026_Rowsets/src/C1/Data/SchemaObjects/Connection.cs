/*
 * Defines the abstract base for schema connections, which keeps one ConnectionSession per calling
 * thread in connectionObjects, keyed by Thread and always read or created under lock(this). Open,
 * Close, the transaction methods, CreateCommand and the DbConnection and DbTransaction properties
 * all find the current thread's session and delegate to it, so one thread never sees another
 * thread's connection or transactions. A session counts Open calls separately from its references:
 * the first Open creates and opens the provider connection through InternalOpen, and the Close
 * that brings the count back to zero closes it, unless the caller supplied an external connection.
 * AcquireSession, ReleaseSession and each begun transaction add or drop references; the session
 * disposes itself when they reach zero, and ReleaseSession also removes it from the map. Static
 * helpers choose a concrete subclass by ConnectionTypeEnum and prefix or filter connection
 * strings.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.ComponentModel.Design;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Concrete providers override the abstract factory members and the virtual dialect hooks;
    /// deriving from MarshalByRefObject lets instances be used by reference across application
    /// domains.
    /// </summary>
    public abstract class Connection : MarshalByRefObject, IDisposable, ICloneable
	{
		#region declaration

		internal static readonly int DefaultVersion;

		/// <summary>
		/// sch and connSet are set together, by the schema constructor or by AfterDeserialize;
		/// connSet false means no schema is attached yet.
		/// </summary>
		private Schema sch = null;
		private string connectionName = "";
		private SqlDialectInfo sqlInfo = null;
        
		private bool connSet = false;
		private string connectionString = "";
		/// <summary>
		/// Maps a Thread to that thread's ConnectionSession; every access is made under lock(this)
		/// because ListDictionary is not synchronized.
		/// </summary>
		private ListDictionary connectionObjects = new ListDictionary();
		/// <summary>
		/// Seconds; CreateCommand copies it to each command when withTimeout is true and
		/// SupportsTimeout holds.
		/// </summary>
		private int commandTimeout = 30;
		private string description = "";



        /// <summary>
        /// Disposes only the calling thread's session, which closes a connection it opened itself;
        /// sessions of other threads and this thread's dictionary entry stay in place.
        /// </summary>
        void IDisposable.Dispose()
        {
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
            }

            if (objConnection != null)
            {
                ((IDisposable)objConnection).Dispose();
            }
        }

        /// <summary>
        /// Deep copy by round trip: this object is serialized into a memory stream, the stream is
        /// rewound, and it is deserialized as this object's runtime type so the subclass is kept.
        /// </summary>
        public object Clone()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            XmlTextWriter xw;
            C1.Util.Xml.Serialization.Serializer binSerializer = new C1.Util.Xml.Serialization.Serializer();
            binSerializer.Serialize(ms, this, null, out xw);
            Type t = this.GetType();
            ms.Position = 0;
            object obj = binSerializer.Deserialize(ms, t);
            // The writer is closed only after Deserialize has read the stream.
            xw.Close();
            return obj;
        }

        #endregion
        #region constructor/destructor/methods/...
        /// <summary>
        /// sqlInfo is created before the Add call, so the connection is complete when the
        /// collection's insert notification reaches SchemaManager.
        /// </summary>
        protected Connection(Schema schema)
        {
            connSet = true;
            sch = schema;
            sqlInfo = new SqlDialectInfo(this);
            sch.Connections.Add(this);
        }
        /// <summary>
        /// Leaves sch null and connSet false until AfterDeserialize attaches a schema.
        /// </summary>
        protected Connection()
        {
            sqlInfo = new SqlDialectInfo(this);
        }
        public override string ToString()
		{
			return connectionName;
		}

		/// <summary>
		/// Attaches a deserialized connection to its schema and rebinds sqlInfo to this instance;
		/// from then on ConnectionString changes may reinitialize SqlInfo.
		/// </summary>
		protected internal virtual void AfterDeserialize(Schema schema)
		{
			connSet = true;
			sch = schema;
			sqlInfo.AfterDeserialize(this);
		}

        #region open connection
        /// <summary>
        /// Opens database connection.
        /// </summary>
        [LocalizedDescription("Connection.Open", "Opens database connection.")]
        [LocalizedCategory("Data")]
        public void Open()
        {
            // Repeated Open calls only raise the session's open count, e.g. Open, Open, Close
            // leaves the database connection open until a second Close.
            ConnectionSession objConnection = GetConnectionObject();
            objConnection.OpenConnection();
        }

        /// <summary> 
        /// Closes database connection.
        /// </summary>
        [LocalizedDescription("Connection.Close", "Closes database connection.")]
        [LocalizedCategory("Data")]
        public void Close()
        {
            // A thread that has no session has nothing to close, so Close is then a no-op rather
            // than an error.
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
            }

            if (objConnection != null)
            {
                objConnection.CloseConnection();
            }
        }

        /// <summary>
        /// Lookup and insertion share one lock because ListDictionary is not safe for concurrent
        /// writes; the key is the current Thread, so each thread gets at most one session.
        /// </summary>
        ConnectionSession GetConnectionObject()
        {
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
                if (objConnection == null)
                {
                    objConnection = new ConnectionSession(this);
                    connectionObjects.Add(System.Threading.Thread.CurrentThread, objConnection);
                }
            }
            return objConnection;
        }

        /// <summary>
        /// Adds a session reference without opening anything; pair it with ReleaseSession on the
        /// same thread, since both look up the session by the current thread.
        /// </summary>
        internal void AcquireSession()
        {
            ConnectionSession objConnection = GetConnectionObject();
            objConnection.AddReference();
        }

        /// <summary>
        /// When the count reaches zero, ReleaseReference has already disposed the session; the
        /// entry is then removed so the next call on this thread starts a fresh session. A call
        /// with no session does nothing.
        /// </summary>
        internal void ReleaseSession()
        {
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
                if (objConnection != null)
                {
                    objConnection.ReleaseReference();
                    if (!objConnection.HasReferences())
                    {
                        connectionObjects.Remove(System.Threading.Thread.CurrentThread);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// This method should not be used on user's side. In 1.0 version it sets SqlInfo to default setting depending on connection type (sql server, ...)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDefaultSqlSettings()
        {
            InitSqlInfo();
        }
        /// <summary>
        /// Method sets some fields of SqlInfo property depending on connection type (sql server, ...)
        /// </summary>
        protected virtual void InitSqlInfo()
        {
        }

		/// <summary>
		/// The base dialect uses the positional "?" marker and ignores both paramNum and paramName;
		/// subclasses with named parameters override this.
		/// </summary>
		protected internal virtual string GetSqlParamName(int paramNum, string paramName)
		{
			return "?";
		}
		protected internal virtual string GetFullParamName(int paramNum, string paramName)
		{
			return paramName;
		}

        /// <summary>
        /// Returns enumeration type of the native DB type (e.g. SqlDbType for SQL server, OleDbTypeEnum for OleDb, ...)
        /// You don't need to use this method for Express Library on user's side
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Type NativeDBTypeEnum
        {
            get{ return null;}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int GetNativeDBTypeFromInternalType(string internalTypeName)
        {
            // -1 means the base class has no native type mapping.
            return -1;
        }

        /// <summary>
        /// No-op in the base class; subclasses may override it to adjust a parameter's size.
        /// </summary>
        protected internal virtual void TrimParameterSize(IDbDataParameter param, int size)
        {
        }
		#region transactions
        /// <summary>
        /// Starts a transaction on the connection object.
        /// </summary>
        /// <remarks>
        /// BeginTransaction sets the property Transaction of Command object 
        /// tied to the connection object. This Command executes transaction-specific commands.
        /// </remarks>
        [LocalizedDescription("Connection.BeginTransaction", "Starts a transaction on the connection object.")]
        [LocalizedCategory("Data")]
        public virtual void BeginTransaction()
        {
            // Requires a session on this thread, created by Open or by setting DbConnection;
            // otherwise a DbAccessException with ObjectClosedMessage is thrown.
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
            }

            if (objConnection == null)
                throw new DbAccessException(ResourceStrings.ObjectClosedMessage, this);

			// The session pushes each begun transaction onto a stack, so Begin calls nest and each
			// one needs its own Commit or Rollback.
			objConnection.BeginDbTransaction();
        }

        /// <summary>
        /// Commits the current transaction.
        /// </summary>
        [LocalizedDescription("Connection.CommitTransaction", "Commits the current transaction.")]
        [LocalizedCategory("Data")]
        public virtual void CommitTransaction()
        {
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
            }
            if(objConnection == null)
                throw new DbAccessException(ResourceStrings.ObjectClosedMessage, this);

			// Pops one stack level; an outer transaction that was pushed more than once is
			// committed only when its last entry is popped.
			objConnection.CommitDbTransaction();
        }

        /// <summary>
        /// Rolls back the current transaction.
        /// </summary>
        [LocalizedDescription("Connection.RollbackTransaction", "Rolls back the current transaction.")]
        [LocalizedCategory("Data")]
        public virtual void RollbackTransaction()
        {
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
            }
            if (objConnection == null)
                throw new DbAccessException(ResourceStrings.ObjectClosedMessage, this);
            // Uses the same popping rule as commit, calling Rollback instead of Commit.
            objConnection.RollbackDbTransaction();
        }
		#endregion // transactions


        /// <summary>
        /// method for internal use
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDbCommand CreateCommand(CommandTypeEnum commandType, string sql, bool withTimeout)
        {
            ConnectionSession objConnection;
            lock (this)
            {
                objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
            }
            if (objConnection == null)
                throw new DbAccessException(ResourceStrings.ObjectClosedMessage, this);
            // Fails if this thread has no session, and the session fails in turn if its connection
            // is not open.
            return objConnection.CreateCommand(commandType, sql, withTimeout);
        }

        /// <summary>
        /// method for internal use
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Connection CreateConnection(Schema schema, ConnectionTypeEnum connectionType)
		{
			// Every type not listed, including OleDb, gets a C1OleDbConnection.
			switch (connectionType)
			{
				case ConnectionTypeEnum.SqlServer:
					return new C1SqlServerConnection(schema);
				case ConnectionTypeEnum.SqlServerCe:
					return new C1SqlServerCeConnection(schema);
                case ConnectionTypeEnum.Oracle:
					return new C1OracleConnection(schema);
                case ConnectionTypeEnum.MSOracle:
                    return new C1MSOracleConnection(schema);
                default:
					return new C1OleDbConnection(schema);
			}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string InitConnectionStringBeforeEditing(string connStr, ConnectionTypeEnum connType)
        {
            // Uppercasing makes the PROVIDER= check case-insensitive, but it matches only with no
            // space before '='; a null connStr throws here.
            string s = connStr.ToUpper();
            if (s.IndexOf("PROVIDER=") > -1)
                return connStr;
            // Example: SqlServer with "Data Source=x" returns strSqlServerProvider followed
            // directly by "Data Source=x"; only the two Oracle types insert a ';' between the two
            // parts. Types not handled below are returned unchanged.
            if (connType == ConnectionTypeEnum.Oracle || connType == ConnectionTypeEnum.MSOracle)
                return CommonConst.strOracleProvider + ";" + connStr;
            if (connType == ConnectionTypeEnum.SqlServer)
                return CommonConst.strSqlServerProvider + connStr;
            if (connType == ConnectionTypeEnum.SqlServerCe)
                return CommonConst.strSqlServerCeProvider + connStr;
            else if (connType == ConnectionTypeEnum.OleDb)
                return CommonConst.strJetProvider + connStr;
            return connStr;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string FilterConnectionString(string connStr, ConnectionTypeEnum connectionType)
        {
            // OleDb and any other unlisted type leave pnames null, so FilterKeywords returns the
            // string unchanged.
            string[] pnames = null;
            switch(connectionType)
            {
                case ConnectionTypeEnum.SqlServer:
                    pnames = C1SqlServerConnection.SqlServerConnectionKeywords;
                    break;
                case ConnectionTypeEnum.SqlServerCe:
                    pnames = C1SqlServerCeConnection.SqlServerCeConnectionStringKeys;
                    break;
                case ConnectionTypeEnum.Oracle:
                    pnames = C1OracleConnection.OracleConnectionStringKeys;
                    break;
                case ConnectionTypeEnum.MSOracle:
                    pnames = C1MSOracleConnection.MsOracleConnectionStringKeys;
                    break;
            }
            return FilterKeywords(connStr, pnames, false);
        }

        /// <summary>
        /// Keeps only the key=value pairs whose key is in pnames and drops the rest. Example with
        /// pnames {"Data Source","User ID"}: "data source = srv; Pwd=x; user id=u" becomes "Data
        /// Source= srv;User ID=u". When skip is true the keyword, '=' and ';' are not written.
        /// </summary>
        internal static string FilterKeywords(string connstr, string[] pnames, bool skip)
        {
            if (pnames == null)
                return connstr;
            StringBuilder sb = new StringBuilder(connstr.Length);

            // quote and doubleQuote track open quotes so a ';' inside a quoted value does not end
            // a pair; skipLex means a keyword is about to start, and skipTok means the current
            // pair is kept and being copied.
            bool quote = false;
            bool doubleQuote = false;
            bool skipLex = true;
            bool skipTok = false;

            for (int i = 0; i < connstr.Length; i++)
            {
                char c = connstr[i];

                // A quote toggles its state only when the other kind is not open; it then falls
                // through to the final append, so quotes inside a kept value are copied.
                if (c == '\'' && !doubleQuote)
                    quote = !quote;
                else if (c == '\"' && !quote)
                    doubleQuote = !doubleQuote;
                else if (!quote && !doubleQuote)
                {
                    // A ';' outside quotes ends the pair; it is written only after a kept pair,
                    // and the state is reset for the next keyword.
                    if (c == ';')
                    {
                        if (skipTok && !skip)
                            sb.Append(c);
                        skipLex = true;
                        skipTok = false;
                        continue;
                    }
                    // Leading whitespace of a keyword is skipped; the first other character
                    // triggers a case-insensitive prefix comparison against each listed name.
                    if (skipLex && (!char.IsWhiteSpace(c)))
                    {
                        skipLex = false;
                        skipTok = false;
                        int j, k;
                        char c2;
                        foreach (string param in pnames)
                        {
                            if (string.Compare(connstr, i, param, 0, param.Length, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                            {
                                // A match must be followed by optional whitespace and '=', so
                                // "Data Sourcex=" does not match "Data Source"; on success i jumps
                                // to the '=' so the value is copied next.
                                for (j = i + param.Length; j < connstr.Length; j++)
                                {
                                    c2 = connstr[j];
                                    if (c2 == '=')
                                    {
                                        skipTok = true;
                                        i = j;
                                        break;
                                    }
                                    if (!char.IsWhiteSpace(c2))
                                        break;
                                }
                                if (skipTok)
                                {
                                    if (!skip)
                                    {
                                        // The keyword is written as spelled in pnames, not as in
                                        // the input, e.g. "data source" becomes "Data Source".
                                        sb.Append(param);
                                        sb.Append('=');
                                    }
                                    skipLex = false;
                                    break;
                                }
                            }
                        }
                        if (skipTok)
                            continue;
                    }
                }
                // Characters are copied only inside a kept pair, including any whitespace after
                // '='.
                if (skipTok)
                    sb.Append(c);
            }
            return sb.ToString();
        }

		/// <summary> 
		/// Gets the schema to which the connection object belongs.
		/// </summary>
		[LocalizedDescription("Connection.Schema", "Gets the schema to which the connection object belongs.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("Schema")]
        [Browsable(false)]
        public Schema Schema
		{
			get{return sch;}
		}

		/// <summary>
		/// Name of the connection object as it appears in the collection.
		/// </summary>
		[XmlAttribute, LocalizedDescription("Connection.Name", "Gets or sets the name of the connection object."), LocalizedCategory("Data"), Browsable(false)]
		public string Name
		{
			get{return connectionName;}
            set { 
                connectionName = value; 
                // Every assignment is reported to SchemaManager, even when the name does not
                // change.
                SchemaManager.NotifyConnectionNameChanged(this); 
            }
		}

		/// <summary>
		/// Sets the wait time before terminating an attempt to execute a command and generating an error.
		/// </summary>
        [LocalizedDescription("Connection.CommandTimeout", "Gets or sets the wait time before terminating an attempt to execute a command and generating an error."), DefaultValue(30), LocalizedCategory("Data"), XmlAttribute]
		public int CommandTimeout
		{
			get {return commandTimeout;}
			// There is no range check; the value is copied to commands as it is.
			set {commandTimeout = value;}
		}

		[LocalizedDescription("Connection.SqlInfo", "Gets the SqlDialectInfo object containing information about SQL dialect supported by the connection.")]
        [LocalizedCategory("Schema")]
        public SqlDialectInfo SqlInfo
		{
			get{return sqlInfo;}
			set
			{
				sqlInfo = value;
				// AfterDeserialize rebinds the assigned object to this connection; null is stored
				// without that call.
				if (sqlInfo != null)
					sqlInfo.AfterDeserialize(this);
			}
		}

        /// <summary> 
        /// Gets .NET IDbConnection object representing open connection.
		/// </summary>
        [LocalizedDescription("Connection.DbConnection", "Gets .NET IDbConnection object representing open connection."), LocalizedCategory("Data"), Browsable(false), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDbConnection DbConnection
		{
			get
			{
				ConnectionSession objConnection;
				lock (this)
				{
					objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
				}

				// null when this thread has no session or its session has no connection yet.
				if (objConnection == null)
					return null;
				return objConnection.GetDbConnection();
			}
			set
			{
				// Creates a session if needed; SetDbConnection marks the connection as external,
				// so Open, Close and Dispose leave it open, and it throws if the session already
				// opened a connection of its own.
				ConnectionSession objConnection;
				lock (this)
				{
					objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
					if (objConnection == null)
					{
						objConnection = new ConnectionSession(this);
						connectionObjects.Add(System.Threading.Thread.CurrentThread, objConnection);
					}
				}
				objConnection.SetDbConnection(value);
			}
		}

        /// <summary>
		/// Information used to connect to a data source.
		/// </summary>
		[LocalizedDescription("Connection.ConnectionString", "Information used to connect to a data source."), LocalizedCategory("Data"), Browsable(false)]
        public string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                // Before a schema is attached, Schema is still null, so SqlInfo is not
                // reinitialized. Afterwards InitSqlInfo derives the dialect settings again unless
                // the user changed SqlInfo; Express schemas always derive them again.
                if (connSet)
                {
                    if (Schema.IsExpress || !SqlInfo.ChangedByUser)
                    {
                        InitSqlInfo();
                        // Resetting the flag lets later connection string changes keep deriving
                        // the settings.
                        SqlInfo.ChangedByUser = false;
                    }
                }
                SchemaManager.NotifyDirty(sch);
            }
        }


        /// <summary>Gets current transaction.</summary>
        [LocalizedDescription("Connection.DbTransaction", "Gets .NET IDbTransaction object representing current transaction.]"), Browsable(false), LocalizedCategory("Data"), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDbTransaction DbTransaction
		{
			get
			{
				ConnectionSession objConnection;
				lock (this)
				{
					objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
				}

				if (objConnection == null)
					return null;
				return objConnection.GetDbTransaction();
			}
			set
			{
				// An external transaction must belong to the connection set through DbConnection;
				// while it is set, Begin, Commit and Rollback on this thread do nothing. Assigning
				// null clears it.
				ConnectionSession objConnection;
				lock (this)
				{
					objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
					if (objConnection == null)
					{
						objConnection = new ConnectionSession(this);
						connectionObjects.Add(System.Threading.Thread.CurrentThread, objConnection);
					}
				}
				objConnection.SetDbTransaction(value);
			}
		}

		/// <summary>
		/// Contains the information used to initialize a new connection. 
		/// It must contain all of the necessary information that the provider would require to successfully initialize a connection.
        /// </summary>
		protected internal virtual string GetInitialOleDbConnectionString
		{
			get{return "";}
		}

		/// <summary>
		/// Name of select command, that is allowed to fill Dataset object.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string NewSelectCommandName
		{
			get{return "selectCommand";}
		}

		/// <summary>
		/// Says whether a transaction is in progress on the current thread's connection.
		/// </summary>
		internal bool InTransaction
		{
			// True for any transaction on this thread's stack, whether begun here or set through
			// DbTransaction.
			get{
                ConnectionSession objConnection;
                lock (this)
                {
                    objConnection = connectionObjects[System.Threading.Thread.CurrentThread] as ConnectionSession;
                }
                if (objConnection == null)
                    return false;
                return objConnection.HasTransaction();
			}
		}

		/// <summary>
		/// Indicates whether Command.CommandTimeout property is supported by the data provider.
		/// </summary>
		protected internal virtual bool SupportsTimeout
		{
			// When false, CreateCommand sets CommandTimeout to 0, which ADO.NET treats as no
			// limit, even if withTimeout is true.
			get{return true;}
		}

		[XmlAttribute, LocalizedDescription("Connection.Description", "Gets or sets a description for the connection."), LocalizedCategory("Misc"), DefaultValue("")]
		public string Description
		{
			get {return description;}
            // Each assignment marks the owning schema dirty.
            set { description = value; SchemaManager.NotifyDirty(sch); }
		}
        #endregion

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string ConnectionStringDesc
        {
            // subclasses should return a safe connection string without username, schema name, etc.
            get { return ConnectionString; }
        }
        #region abstract methods and properties
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract System.Data.IDbConnection CreateDBConnection();

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public abstract System.Type DataAdapterType
        {
            get;
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public abstract System.Type CommandCompType
        {
            get;
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public abstract System.Type ConnectionCompType
        {
            get;
        }

        [Browsable(false)]
        public abstract ConnectionTypeEnum ConnectionType{ get;}

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public abstract string ConnectionTypeName{ get;}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IDbDataParameter CreateParameter();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetNativeDBType(IDbDataParameter param, int nativeDBType, Type type);

        /// <summary>
        /// Returns the provider's IDbConnection without opening it; OpenConnection assigns
        /// ConnectionString and then calls Open on it.
        /// </summary>
        protected internal abstract IDbConnection InternalOpen();
        #endregion
    }
    /// <summary>
    /// Holds one thread's connection, its transaction stack and two counters; only Connection
    /// creates these sessions and stores them by thread.
    /// </summary>
    class ConnectionSession : IDisposable
    {
        Connection objConnection;
        System.Threading.Thread con;
        IDbConnection dbConn;
        /// <summary>
        /// The top entry is the active transaction; the same object may appear more than once after
        /// a nested Begin.
        /// </summary>
        Stack dbTransactions = new Stack();
        /// <summary>
        /// Counts OpenConnection calls not yet matched by CloseConnection.
        /// </summary>
        long RefCountConnection;
        /// <summary>
        /// True when dbConn came from SetDbConnection; the session then never opens or closes it.
        /// </summary>
        bool ExtDbConn;
        /// <summary>
        /// True while the stacked transaction came from SetDbTransaction.
        /// </summary>
        bool InTransact = false;
        /// <summary>
        /// Counts AcquireSession calls plus one for each stacked transaction begun by
        /// BeginDbTransaction.
        /// </summary>
        long RefCount;
        internal ConnectionSession(Connection owner)
        {
            objConnection = owner;
            con = System.Threading.Thread.CurrentThread;
        }
        /// <summary>
        /// Closes and disposes only a connection the session opened itself, ignoring errors from
        /// that; stacked transactions are dropped without Commit or Rollback, and both counters are
        /// reset.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (dbConn != null)
                if (!ExtDbConn)
                    try
                    {
                        dbConn.Close();
                        dbConn.Dispose();
                    }
                    catch { }
            dbConn = null;
            dbTransactions.Clear();
            RefCountConnection = 0;
            RefCount = 0;
        }



        internal void OpenConnection()
        {
            // The count rises even for an external connection, so Close calls still balance.
            RefCountConnection++;
            if (ExtDbConn)
                return;
            if (RefCountConnection == 1)
            {
                dbConn = objConnection.InternalOpen();
                // The connection string is read when the connection opens, so the latest
                // ConnectionString value is used.
                dbConn.ConnectionString = objConnection.ConnectionString;
                dbConn.Open();
            }
        }
        internal void CloseConnection()
        {
            IDbConnection oldConn;
            // Only the Close that brings the count to zero closes the connection; dbConn is
            // cleared first, so it is already null if Close throws.
            if ((--RefCountConnection) == 0)
            {
                if (!ExtDbConn)
                {
                    oldConn = dbConn;
                    dbConn = null;
                    if (oldConn != null)
                    {
                        oldConn.Close();
                        oldConn.Dispose();
                    }
                }
            }
        }

        internal void AddReference()
        {
            RefCount++;
        }

        internal void ReleaseReference()
        {
            // Reaching zero disposes the session, which closes a connection it opened itself.
            RefCount--;
            if (RefCount == 0)
            {
                ((IDisposable)(this)).Dispose();
            }
        }
        internal bool HasReferences()
        {
            return RefCount > 0;
        }
        public virtual void BeginDbTransaction()
        {
            // While an external transaction is set, Begin does nothing.
            if (InTransact)
                return;
            if (dbConn == null)
                throw new DbAccessException(ResourceStrings.ObjectClosedMessage, objConnection);
            IDbTransaction tx = null;
            try
            {
                // If the provider throws while a transaction is already stacked, the current top
                // is pushed again, so the nested Begin shares the outer transaction; with an empty
                // stack the exception propagates.
                tx = dbConn.BeginTransaction();
            }
            catch (Exception ex)
            {
                if (HasTransaction())
                    tx = this.GetDbTransaction();
                else
                    throw ex;
            }
            if (tx != null)
            {
                // Each stacked entry holds a session reference, which Commit or Rollback releases.
                AddReference();
                dbTransactions.Push(tx);
            }
        }
        public virtual void CommitDbTransaction()
        {
            if (InTransact)
                return;
            if (!HasTransaction())
                return;
            IDbTransaction oldTransaction = (IDbTransaction)dbTransactions.Pop();
            // Commit is skipped when the new top is the same object. Example: Begin pushes tx1, a
            // second Begin fails and pushes tx1 again; the first Commit pops and skips, and the
            // second Commit commits tx1.
            if (!(HasTransaction() && ((object)this.GetDbTransaction() == (object)oldTransaction))) oldTransaction.Commit();
            ReleaseReference();
        }
        public virtual void RollbackDbTransaction()
        {
            if (InTransact)
                return;
            if (!HasTransaction())
                return;
            IDbTransaction oldTransaction = (IDbTransaction)dbTransactions.Pop();
            if (!(HasTransaction() && ((object)this.GetDbTransaction() == (object)oldTransaction))) oldTransaction.Rollback();
            ReleaseReference();
        }
        protected internal IDbCommand CreateCommand(CommandTypeEnum commandType, string sql, bool withTimeout)
        {
            if (dbConn == null)
                throw new DbAccessException(ResourceStrings.ObjectClosedMessage, objConnection);
            IDbCommand cmd = dbConn.CreateCommand();
            // The connection is assigned explicitly if the provider's command is not already bound
            // to dbConn.
            if (cmd.Connection != dbConn)
                cmd.Connection = dbConn;
            cmd.CommandType = (commandType == CommandTypeEnum.StoredProcedure ? CommandType.StoredProcedure : CommandType.Text);
            cmd.CommandText = sql;
            // Commands are given the innermost transaction so they run inside it.
            IDbTransaction tx = this.GetDbTransaction();
            if (tx != null)
                cmd.Transaction = tx;
            if (withTimeout && objConnection.SupportsTimeout)
            {
                cmd.CommandTimeout = objConnection.CommandTimeout;
            }
            else
                cmd.CommandTimeout = 0;
            return cmd;
        }

        internal IDbConnection GetDbConnection()
        {
            return dbConn;
        }
        internal void SetDbConnection(IDbConnection newDbConn)
        {
            // An external connection may be replaced, but a connection the session opened itself
            // may not.
            if (dbConn != null && !ExtDbConn)
                throw new InvalidOperationException(ResourceStrings.SetDbConnectionAfterOpenMessage);
            dbConn = newDbConn;
            ExtDbConn = true;
        }

        internal IDbTransaction GetDbTransaction()
        {
            if (!HasTransaction())
                return null;
            return dbTransactions.Peek() as IDbTransaction;
        }

        internal void SetDbTransaction(IDbTransaction newDbTransaction)
        {
            // A transaction begun by the session cannot be replaced; a previous external one is
            // discarded.
            if (HasTransaction())
            {
                if (!InTransact)
                    throw new InvalidOperationException(ResourceStrings.SetDbTransactionAfterOpenMessage);
                dbTransactions.Clear();
            }
            // null only clears the external flag; the connection itself is left alone.
            if (newDbTransaction == null)
            {
                InTransact = false;
                return;
            }
            if (dbConn == null)
                throw new InvalidOperationException(ResourceStrings.SetConnectionBeforeTransactionMessage);
            // Only an external connection accepts an external transaction, and the transaction
            // must belong to that connection.
            if (!ExtDbConn)
                throw new InvalidOperationException(ResourceStrings.SetTransactionAutoOpenedMessage);
            if (dbConn != newDbTransaction.Connection)
                throw new InvalidOperationException(ResourceStrings.TransactionConnectionMismatchMessage);
            dbTransactions.Push(newDbTransaction);
            InTransact = true;
        }
        internal bool HasTransaction()
        {
            return !(dbTransactions.Count == 0);
        }


    }


}
