using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Represents an Open connection to an Oracle Database using ODP.NET driver.
    /// </summary>
    /// <remarks>
    /// This is the official Oracle .NET Provider.
    /// </remarks>
    public class C1OracleConnection : Connection
    {
        /// <summary>
        /// list of object properties that are part of the connection string
        /// </summary>
        internal static string[] OracleConnectionStringKeys =
		{ "Connection Lifetime", "Connect Timeout", "Connection Timeout", "Data Source", "Enlist", "Max Pool Size",
		"Min Pool Size", "OS Authent", "Password", "Persist Security Info", "Pooling", "User ID" };

        /// <summary>
        /// These are filled by checkReflectionClasses. oracleConnectionConstructor is assigned only
        /// after the required types are found, so it being non-null marks a completed load. After a
        /// failed load it stays null, and the load is tried again on the next call.
        /// </summary>
        private ConstructorInfo oracleConnectionConstructor;
        private ConstructorInfo oracleParamConstructor;
        private PropertyInfo setOracleParamTypeMethod;
        private Type _nativeDBTypeEnum;
        private Type dataAdapterType;
        private Type commandType;
        private Type Connection_Type;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Data.SchemaObjects.C1OracleConnection"/> class.
        /// </summary>
        /// <param name="schema">The <see cref="C1.Data.SchemaObjects.Schema"/> which owns the data connection.</param>
        public C1OracleConnection(Schema schema)
            : base(schema)
        {
            _C1OracleConnection_Init();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Data.SchemaObjects.C1OracleConnection"/> class.
        /// </summary>
        public C1OracleConnection()
        {
            _C1OracleConnection_Init();
        }

        /// <summary>
        /// Opens a database connection using the C1OracleConnection object.
        /// </summary>
        /// <returns>an IDbConnection object representing an Oracle connection.</returns>
        protected internal override System.Data.IDbConnection InternalOpen()
        {
            // Loads the ODP.NET types on first use. When the assembly or a required type is
            // missing, this throws DbAccessException instead of returning null. The result is a
            // new provider connection object that is not opened here.
            this.checkReflectionClasses();
            object oraConnection = oracleConnectionConstructor.Invoke(null);
            // Checked with "as", so a type that does not implement IDbConnection fails with a
            // clear message instead of a raw cast error.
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
        /// Holds an array of two-element arrays: Oracle type name -> Native type name
        /// </summary>
        static string[,] _typeConvert =
		{	{ "NUMBER", "Decimal" },
			{ "FLOAT", "Double" },
			{ "INTEGER", "Int64" },
			{ "INTERVAL DAY TO SECOND", "IntervalDS" },
			{ "INTERVAL YEAR TO MONTH", "IntervalYM" },
			{ "LONG RAW", "LongRaw" },
			{ "REF CURSOR","RefCursor" },
			{ "FLOAT", "Single" },
			{ "TIMESTAMP WITH LOCAL TIME ZONE", "TimeStampLTZ"},
			{ "TIMESTAMP WITH TIME ZONE", "TimeStampTZ"}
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
            // Reading this property may load the provider assembly, and it throws if the assembly
            // is missing.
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
            // The enum is only known at run time, so the value is checked against the loaded
            // OracleDbType type. The Int32 passed must match the enum's underlying type, or
            // Enum.IsDefined throws.
            this.checkReflectionClasses();

            object oraDbType = null;

            if (Enum.IsDefined(this._nativeDBTypeEnum, nativeDBType))
            {
                oraDbType = Enum.ToObject(this._nativeDBTypeEnum, nativeDBType);
            }
            // Undefined values fall back to a DbType derived from the CLR type. DbType.Object
            // means there is no usable mapping, and the parameter is left as it is.
            if (oraDbType == null)
            {
                DbType dt = FieldTypes.StdTypeToDBType(type);
                if (dt != DbType.Object)
                {
                    // DbType is part of IDbDataParameter, so it needs no reflection, unlike
                    // OracleDbType.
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
            // Designer type names are first translated through _typeConvert and then parsed
            // against OracleDbType, ignoring case. For example, "interval day to second" becomes
            // "IntervalDS". "Varchar2" has no row and is parsed as given. Anything that doesn't
            // parse gives -1.
            string typeName = internalTypeName;
            // convert the type name to an Oracle type name 
            // if the conversion table contains it (and use it in the Enum.Parse below)
            for (int i = 0; i < _typeConvert.GetLength(0); i++)
            {
                // The comparison ignores case and uses the invariant culture, so the result does
                // not depend on the machine's locale.
                if (String.Compare(_typeConvert[i, 0], internalTypeName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    typeName = _typeConvert[i, 1];
                    // The scan stops at the first matching row, so for a key listed twice the
                    // earlier row wins: "FLOAT" always becomes "Double".
                    break;
                }
            }
            try
            {
                return (int)Enum.Parse(this.NativeDBTypeEnum, typeName, true);
            }
            catch
            {
                return -1; // don't know how to convert 
            }
        }
        /// <summary>
        /// Empty, so the base SqlInfo setup does not run for this type. The Oracle settings come
        /// from _C1OracleConnection_Init instead.
        /// </summary>
        protected override void InitSqlInfo()
        {
        }

        /// <summary>
        /// Parameters bind by position: paramNum 3 gives ":3", and the name is ignored.
        /// GetFullParamName is not overridden here and comes from the base class.
        /// </summary>
        protected internal override string GetSqlParamName(int paramNum, string paramName)
        {
            return ":" + paramNum.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        private void _C1OracleConnection_Init()
        {
            this.SqlInfo.Syntax = SqlSyntaxEnum.Oracle;
            this.SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;
            // The %AUTOINCREMENTSEQUENCENAME% token is literal text here. The query is valid only
            // after a sequence name replaces it.
            this.SqlInfo.IdentityColumnLastValueSelect = "SELECT %AUTOINCREMENTSEQUENCENAME%.CURRVAL FROM DUAL";
            // Oracle doesn't have a static identity column, it uses a SEQUENCE, therefore we need to add
            // the default values ourselves in the InsertValues if it's not defined anywhere manually.
            this.SqlInfo.DefaultInInsertValues = true;
            this.SqlInfo.ChangedByUser = false;
        }
        /// <summary>
        /// The early return fires after a successful load, so the assembly is loaded at most once
        /// per instance.
        /// </summary>
        private void checkReflectionClasses()
        {
            if (this.oracleConnectionConstructor != null) return;
            // load the Oracle Data Access assembly
            Assembly assembly = Assembly.LoadWithPartialName("Oracle.DataAccess");
            // LoadWithPartialName returns null, rather than throwing, when no matching assembly is
            // found.
            if (assembly == null)
                throw new DbAccessException(Messages.OracleConnectionError);

            this.Connection_Type = assembly.GetType("Oracle.DataAccess.Client.OracleConnection", false);
            Type parameterType = assembly.GetType("Oracle.DataAccess.Client.OracleParameter", false);
            this._nativeDBTypeEnum = assembly.GetType("Oracle.DataAccess.Client.OracleDbType", false);
            // The data adapter and command types are not required by the check below, so
            // DataAdapterType and CommandCompType can return null.
            this.dataAdapterType = assembly.GetType("Oracle.DataAccess.Client.OracleDataAdapter", false);
            this.commandType = assembly.GetType("Oracle.DataAccess.Client.OracleCommand", false);

            if (this.Connection_Type == null || parameterType == null || _nativeDBTypeEnum == null)
                throw new DbAccessException(Messages.OracleConnectionError);

            this.oracleConnectionConstructor = this.Connection_Type.GetConstructor(System.Type.EmptyTypes);
            this.oracleParamConstructor = parameterType.GetConstructor(System.Type.EmptyTypes);
            // ODP.NET parameters expose their provider-specific type through the OracleDbType
            // property, which SetNativeDBType assigns.
            this.setOracleParamTypeMethod = parameterType.GetProperty("OracleDbType");
        }
        /// <summary>
        /// Gets the type of the data connection.
        /// </summary>
        public override ConnectionTypeEnum ConnectionType
        {
            get { return ConnectionTypeEnum.Oracle; }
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
            get { return Messages.OracleProviderName; }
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
                // Gives "Oracle:" followed by the Database value the provider parses from the
                // connection string.
                string connString = "Oracle:" + conn.Database;
                conn.Dispose();
                return connString;
            }
        }
    }
}
