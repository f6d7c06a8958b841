using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Represents an open connection to a SQL Server Compact (SQL Server CE) database.
    /// </summary>
    public class C1SqlServerCeConnection : Connection
    {
        /// <summary>
        /// list of object properties that are part of the connection string
        /// </summary>
        internal static string[] SqlServerCeConnectionStringKeys =
															  {   "Autoshrink Threshold", "Data Source",	"Default Lock Escalation",
																  "Encryption Mode", "Locale Identifier", "Max Database Size",	"Password", "Pwd", "Persist Security Info",
																  "Temp File Directory"
															  };

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Data.SchemaObjects.C1SqlServerCeConnection"/> class.
        /// </summary>
        /// <param name="schema">The <see cref="C1.Data.SchemaObjects.Schema"/> which owns the data connection.</param>
        public C1SqlServerCeConnection(Schema schema) : base(schema)
        {
            // Both constructors run the same setup, so SqlInfo gets the SQL Server CE identity and
            // insert defaults whichever one is used.
            _C1SqlServerCeConnection_Init();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Data.SchemaObjects.C1SqlServerCeConnection"/> class.
        /// </summary>
        public C1SqlServerCeConnection()
        {
            _C1SqlServerCeConnection_Init();
        }

        /// <summary>
        /// Opens a database connection using the SQL Server Compact provider.
        /// </summary>
        /// <returns>an IDbConnection object representing a SQL ServerCE connection.</returns>
        protected internal override IDbConnection InternalOpen()
        {
            IDbConnection connection = null;
            try
            {
                // The SQL Server CE provider is reached only through SqlCeReflection, so this file
                // has no compile-time reference to it. A failure to find or invoke the constructor
                // is shown in a message box and is not thrown.
                connection = (IDbConnection)SqlCeReflection.GetSqlCeConnectionConstructor().Invoke(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

            }

            // Null when construction failed; callers such as ConnectionStringDesc must check for
            // it.
            return connection;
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
        public override System.Data.IDbConnection CreateDBConnection()
        {
            IDbConnection connection = null;
            try
            {
                // Same as InternalOpen: a failure is shown to the user and null is returned
                // instead of an exception.
                connection = (IDbConnection)SqlCeReflection.GetSqlCeConnectionConstructor().Invoke(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }

            return connection;
        }

        /// <summary>
        /// Creates a <see cref="System.Data.IDbDataParameter"/> instance corresponding
        /// to the Connection's type.
        /// </summary>
        /// <remarks>
        /// Users usually don't need to use this method, which is to be used by derived classes .
        /// </remarks>
        /// <returns>the database data parameter object</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IDbDataParameter CreateParameter()
        {
            // Unlike the two connection factories, a failure here is not caught and reaches the
            // caller.
            return (IDbDataParameter)SqlCeReflection.GetSqlCeParameterConstructor().Invoke(null);
        }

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
            get { return typeof(SqlDbType); }
        }
        /// <summary>
        /// Sets the SQL Server CE type of the parameter object.
        /// </summary>
        /// <param name="param">target database parameter</param>
        /// <param name="nativeDBType">SQL Server CE parameter type</param>
        /// <param name="type">Parameter native type</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNativeDBType(IDbDataParameter param, Int32 nativeDBType, Type type)
        {
            // The integer is first tried as a SqlDbType value. If it is not a defined member, for
            // example -1 from GetNativeDBTypeFromInternalType, the CLR type is mapped to a DbType
            // instead. When that mapping gives DbType.Object, the parameter is left unchanged.
            bool found = false;
            SqlDbType sqlDbType = SqlDbType.Variant;

            if (Enum.IsDefined(typeof(SqlDbType), nativeDBType))
            {
                sqlDbType = (SqlDbType)Enum.ToObject(typeof(SqlDbType), nativeDBType);
                found = true;
            }

            if (!found)
            {
                DbType dt = FieldTypes.StdTypeToDBType(type);
                if (dt != DbType.Object)
                {
                    // Both type properties are set through reflection because the parameter class
                    // belongs to the provider that is loaded on demand.
                    SqlCeReflection.GetSqlCeDbTypeProperty().SetValue(param, dt, null);
                    return;
                }
            }
            else
            {
                SqlCeReflection.GetSqlCeSqlDbTypeProperty().SetValue(param, sqlDbType, null);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetNativeDBTypeFromInternalType(string internalTypeName)
        {
            try
            {
                // The parse ignores case, so "nvarchar" gives SqlDbType.NVarChar. A null, empty or
                // unknown name throws and becomes -1. A numeric string parses even when the number
                // is not a defined member, and SetNativeDBType then treats it as unknown.
                return (int)Enum.Parse(typeof(SqlDbType), internalTypeName, true);
            }
            catch
            {
                return -1; // don't know how to convert
            }
        }

        protected internal override string GetSqlParamName(int paramNum, string paramName)
        {
            return "@" + paramName;
        }
        protected internal override string GetFullParamName(int paramNum, string paramName)
        {
            return "@" + paramName;
        }
        private void _C1SqlServerCeConnection_Init()
        {
            // The new identity value is read with a separate query that runs after the insert
            // command.
            this.SqlInfo.IdentityColumnLastValueSelect = "SELECT @@IDENTITY";
            this.SqlInfo.IdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
            this.SqlInfo.DefaultInInsertValues = true;
            this.SqlInfo.ChangedByUser = false;
        }
        /// <summary>
        /// Gets the type of the data connection.
        /// </summary>
        public override ConnectionTypeEnum ConnectionType
        {
            get { return ConnectionTypeEnum.SqlServerCe; }
        }

        protected internal override string GetInitialOleDbConnectionString
        {
            get
            {
                return CommonConst.strSqlServerCeProvider;
            }
        }
        /// <summary>
        /// Gets the type name of the data connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ConnectionTypeName
        {
            get { return Messages.SqlServerCeProviderName; }
        }
        /// <summary>
        /// Gets the type which represents the data adapter of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type DataAdapterType
        {
            get { return SqlCeReflection.GetSqlCeDataAdapterType(); }
        }

        /// <summary>
        /// Gets the type which represents the command component of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type CommandCompType
        {
            get { return SqlCeReflection.GetSqlCeCommandType(); }
        }

        /// <summary>
        /// Gets the type which represents the connection component of this connection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type ConnectionCompType
        {
            get { return SqlCeReflection.GetSqlCeConnectionType(); }
        }

        /// <summary>
        /// Gets the new select command name.
        /// </summary>
        /// <value>The new select command name.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string NewSelectCommandName
        {
            get { return "sqlCeSelectCommand"; }
        }
        protected internal override bool SupportsTimeout
        {
            get { return false; }
        }
        public override string ConnectionStringDesc
        {
            get
            {
                // Falls back to the raw connection string when no provider connection can be
                // created. The connection object is only used to parse the string for its Database
                // value and is not opened here.
                IDbConnection conn = CreateDBConnection();
                if (conn == null) return this.ConnectionString;
                conn.ConnectionString = this.ConnectionString;
                // Gives "SQL Server Compact:" followed by whatever Database reports for the
                // configured string.
                string connString = "SQL Server Compact:" + conn.Database;
                conn.Dispose();
                return connString;
            }
        }
    }
}
