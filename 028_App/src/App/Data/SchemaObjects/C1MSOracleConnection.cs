using System;
using System.Data;
using System.Reflection;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Represents an open connection to an Oracle Database using the .NET Framework Data Provider for Oracle.
    /// </summary>
    public class C1MSOracleConnection : Connection
    {

        /// <summary>
        /// list of object properties that are part of the connection string
        /// </summary>
        internal static string[] MsOracleConnectionStringKeys =
		{ "Data Source", "Server", "Integrated Security", "Password", "Persist Security Info", "Unicode",
								  "User ID", "Connection Lifetime", "Enlist", "Max Pool Size", "Min Pool Size", "Pooling" };

        /// <summary>
        /// These are filled by checkReflectionClasses. oracleConnectionConstructor is set only
        /// after the required types are found, so it being non-null marks a completed load. After a
        /// failed load it stays null, and the load is retried on the next call.
        /// </summary>
        private ConstructorInfo oracleConnectionConstructor;
        private ConstructorInfo oracleParamConstructor;
        private PropertyInfo setOracleParamTypeMethod;
        private Type _nativeDBTypeEnum;
        private Type dataAdapterType;
        private Type commandType;
        private Type Connection_Type;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Data.SchemaObjects.C1MSOracleConnection"/> class.
        /// </summary>
        /// <param name="schema">The <see cref="C1.Data.SchemaObjects.Schema"/> which owns the data connection.</param>
        public C1MSOracleConnection(Schema schema)
            : base(schema)
        {
            _C1MSOracleConnection_Init();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Data.SchemaObjects.C1MSOracleConnection"/> class.
        /// </summary>
        public C1MSOracleConnection()
        {
            _C1MSOracleConnection_Init();
        }

        /// <summary>
        /// Opens a database connection using the .NET Framework Data Provider for Oracle.
        /// </summary>
        /// <returns>an IDbConnection object representing an Oracle connection.</returns>
        protected internal override System.Data.IDbConnection InternalOpen()
        {
            // Loads System.Data.OracleClient on first use. If the assembly or a required type is
            // missing, this throws DbAccessException with the Microsoft-specific message instead
            // of returning null. The new connection object is not opened here.
            this.checkReflectionClasses();
            object oraConnection = oracleConnectionConstructor.Invoke(null);
            // Checked with "as", so a constructor result that is not an IDbConnection is reported
            // with a clear message.
            IDbConnection conn1 = oraConnection as IDbConnection;
            if (conn1 == null)
                throw new InvalidCastException(Messages.DatabaseOpenFailedError);
            return conn1;
        }

        /// <summary>
        /// Creates a <see cref="System.Data.IDbConnection"/> instance corresponding
        /// to the Connection's type.
        /// </summary>
        /// <remarks>
        /// Users usually don't need to use this method, which is to be used by derived classes 
        /// </remarks>
        /// <returns>the database connection object</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IDbConnection CreateDBConnection()
        {
            this.checkReflectionClasses();
            object oraConnection = oracleConnectionConstructor.Invoke(null);
            IDbConnection conn1 = oraConnection as IDbConnection;
            if (conn1 == null)
                throw new InvalidCastException(Messages.DatabaseOpenFailedError);
            return conn1;
        }

        /// <summary>
        /// Creates a <see cref="System.Data.IDbDataParameter"/> instance corresponding
        /// to the Connection's type.
        /// </summary>
        /// <remarks>
        /// Users usually don't need to use this method, which is to be used by derived classes.
        /// </remarks>
        /// <returns>the database data parameter object</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IDbDataParameter CreateParameter()
        {
            this.checkReflectionClasses();
            // Null if the provider's parameter class does not implement IDbDataParameter.
            return oracleParamConstructor.Invoke(null) as IDbDataParameter;
        }

        /// <summary>
        /// Holds an array of two-element arrays: MSOracle type name -> Native type name
        /// </summary>
        static string[,] _typeConvert =
		{	{ "DATE", "DateTime" },
			{ "FLOAT", "Double" },
			{ "INTEGER", "Number" },
			{ "INTERVAL DAY TO SECOND", "IntervalDayToSecond" },
			{ "INTERVAL YEAR TO MONTH", "IntervalYearToMonth" },
			{ "LONG", "LongVarChar" },
			{ "LONG RAW", "LongRaw" },
			{ "NVARCHAR2", "NVarChar" },
			{ "REF CURSOR", "Cursor"},
			{ "TIMESTAMP WITH LOCAL TIME ZONE", "TimestampLocal"},
			{ "TIMESTAMP WITH TIME ZONE", "TimestampWithTz"},
			{ "UNSIGEND INTEGER", "Number" }
		};
        /// <summary>
        /// Returns the <see cref="System.Type"/> of the database-specific type 
        /// enumeration associated with the connection. The type will be an enumeration as well.
        /// </summary>
        /// <remarks>
        /// Users usually don't need to use this method, which is to be used by derived classes.
        /// </remarks>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type NativeDBTypeEnum
        {
            // Reading this property may load the provider assembly and can throw if it is missing.
            get { this.checkReflectionClasses(); return this._nativeDBTypeEnum; }
        }

        /// <summary>
        /// Sets the native database type.
        /// </summary>
        /// <param name="param">the target database parameter</param>
        /// <param name="nativeDBType">the native type integer representation</param>
        /// <param name="type">Parameter native type</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNativeDBType(IDbDataParameter param, Int32 nativeDBType, Type type)
        {
            // The value is checked against the OracleType enum loaded at run time. The Int32
            // passed must match that enum's underlying type, or Enum.IsDefined throws.
            this.checkReflectionClasses();

            object oraDbType = null;

            if (Enum.IsDefined(this._nativeDBTypeEnum, nativeDBType))
            {
                oraDbType = Enum.ToObject(this._nativeDBTypeEnum, nativeDBType);
            }
            // Undefined values fall back to a DbType taken from the CLR type. If that gives
            // DbType.Object, nothing is assigned and the parameter keeps its current type.
            if (oraDbType == null)
            {
                DbType dt = FieldTypes.StdTypeToDBType(type);
                if (dt != DbType.Object)
                {
                    // DbType belongs to IDbDataParameter, so it is set directly. Only OracleType
                    // needs reflection.
                    param.DbType = dt;
                    return;
                }
            }
            else
            {
                setOracleParamTypeMethod.SetValue(param, oraDbType, null);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetNativeDBTypeFromInternalType(string internalTypeName)
        {
            // Oracle column type names are first translated through _typeConvert and then parsed
            // against OracleType, ignoring case. For example, "nvarchar2" becomes "NVarChar", and
            // both integer rows become "Number". A name without a row is parsed as given. A name
            // that fails to parse gives -1.
            string typeName = internalTypeName;
            // convert the type name to an OracleType name 
            // if the conversion table contains it (and use it in the Enum.Parse below)
            for (int i = 0; i < _typeConvert.GetLength(0); i++)
            {
                // The comparison uses the invariant culture and ignores case, so the same name
                // matches on any locale.
                if (String.Compare(_typeConvert[i, 0], internalTypeName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    typeName = _typeConvert[i, 1];
                    // Only the first matching row is used.
                    break;
                }
            }
            try
            {
                this.checkReflectionClasses();
                return (int)Enum.Parse(this._nativeDBTypeEnum, typeName, true);
            }
            catch
            {
                return -1; // don't know how to convert 
            }
        }
        /// <summary>
        /// Empty, so the base SqlInfo setup is not applied. The Oracle settings are made in
        /// _C1MSOracleConnection_Init.
        /// </summary>
        protected override void InitSqlInfo()
        {
        }

        protected internal override string GetSqlParamName(int paramNum, string paramName)
        {
            // This provider binds by name, so paramNum is ignored: "EMPNO" becomes ":EMPNO". The
            // ODP.NET class uses the position instead.
            return ":" + paramName;
        }
        private void _C1MSOracleConnection_Init()
        {
            this.SqlInfo.Syntax = SqlSyntaxEnum.Oracle;
            this.SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;
            // The %AUTOINCREMENTSEQUENCENAME% token stays literal here. A real sequence name has
            // to replace it before the query is valid.
            this.SqlInfo.IdentityColumnLastValueSelect = "SELECT %AUTOINCREMENTSEQUENCENAME%.CURRVAL FROM DUAL";
            // Oracle doesn't have a static identity column, it uses a SEQUENCE, therefore we need to add
            // the default values ourselves in the InsertValues if it's not defined anywhere manually.
            this.SqlInfo.DefaultInInsertValues = true;
            this.SqlInfo.ChangedByUser = false;
        }
        private void checkReflectionClasses()
        {
            // The early return fires once a load has succeeded, so the types are looked up only
            // once per instance.
            if (this.oracleConnectionConstructor != null) return;
            // load the .NET Framework Oracle client assembly
            Assembly assembly = Assembly.LoadWithPartialName("System.Data.OracleClient");
            // LoadWithPartialName returns null instead of throwing when the assembly cannot be
            // found.
            if (assembly == null)
                throw new DbAccessException(Messages.MicrosoftOracleConnectionError);

            this.Connection_Type = assembly.GetType("System.Data.OracleClient.OracleConnection", false);
            Type parameterType = assembly.GetType("System.Data.OracleClient.OracleParameter", false);
            this._nativeDBTypeEnum = assembly.GetType("System.Data.OracleClient.OracleType", false);
            // The adapter and command types are not checked below, so DataAdapterType and
            // CommandCompType may return null.
            this.dataAdapterType = assembly.GetType("System.Data.OracleClient.OracleDataAdapter", false);
            this.commandType = assembly.GetType("System.Data.OracleClient.OracleCommand", false);

            if (this.Connection_Type == null || parameterType == null || _nativeDBTypeEnum == null)
                throw new DbAccessException(Messages.MicrosoftOracleConnectionError);

            this.oracleConnectionConstructor = this.Connection_Type.GetConstructor(System.Type.EmptyTypes);
            this.oracleParamConstructor = parameterType.GetConstructor(System.Type.EmptyTypes);
            // The .NET Framework Oracle parameter exposes its provider type through the OracleType
            // property, which SetNativeDBType writes.
            this.setOracleParamTypeMethod = parameterType.GetProperty("OracleType");
        }
        /// <summary>
        /// Gets the type of the data connection.
        /// </summary>
        public override ConnectionTypeEnum ConnectionType
        {
            get { return ConnectionTypeEnum.MSOracle; }
        }
        protected internal override string GetInitialOleDbConnectionString
        {
            get
            {
                return CommonConst.strOracleProvider;
            }
        }
        /// <summary>
        /// Gets the type name of the data connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ConnectionTypeName
        {
            get { return Messages.MicrosoftOracleProviderName; }
        }
        /// <summary>
        /// Gets the type which represents the data adapter of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type DataAdapterType
        {
            get { this.checkReflectionClasses(); return this.dataAdapterType; }
        }

        /// <summary>
        /// Gets the type which represents the command component of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type CommandCompType
        {
            get { this.checkReflectionClasses(); return this.commandType; }
        }

        /// <summary>
        /// Gets the type which represents the connection component of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type ConnectionCompType
        {
            get { this.checkReflectionClasses(); return this.Connection_Type; }
        }

        /// <summary>
        /// Gets the new select command name.
        /// </summary>
        /// <value>The new select command name.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string NewSelectCommandName
        {
            get { return "oracleSelectCommand"; }
        }
        public override string ConnectionStringDesc
        {
            get
            {
                IDbConnection conn = CreateDBConnection();
                if (conn == null) return this.ConnectionString;
                conn.ConnectionString = this.ConnectionString;
                // Gives "Oracle:" followed by the Database value parsed from the configured
                // connection string.
                string connString = "Oracle:" + conn.Database;
                conn.Dispose();
                return connString;
            }
        }
    }
}
