/*
 * Adapts the schema connection base class to SQL Server through System.Data.SqlClient, supplying
 * its connection, parameter, adapter and command types. Both constructors call SetDefault, so SQL
 * generation starts out reading identities with SCOPE_IDENTITY() in the insert command and putting
 * defaults in the INSERT values. Parameters are named with an '@' prefix, native types are
 * SqlDbType values, and ConnectionStringDesc turns the connection string into a "SQL
 * Server:server.database" label.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using C1.Util.Xml.Serialization;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Connection for Microsoft SQL server
	/// </summary>
	public class C1SqlServerConnection : Connection
	{
		/// <summary>
		/// Constructor with schema as parameter
		/// </summary>
		public C1SqlServerConnection( Schema schema): base(schema)
		{
            // Runs after the base constructor, so these assignments replace any values the base
            // set for the same SqlInfo properties.
            SetDefault();
		}

        /// <summary>
        /// Constructor
        /// </summary>
        public C1SqlServerConnection()
        {
            SetDefault();
        }

        /// <summary>
        /// Returns a new SqlConnection that has no connection string and is not opened here.
        /// </summary>
        protected internal override System.Data.IDbConnection InternalOpen()
        {
            return new SqlConnection();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Data.IDbConnection CreateDBConnection()
        {
            return new SqlConnection();
        }

        /// <summary>
        /// SetNativeDBType casts its parameter to SqlParameter, the type produced here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Data.IDbDataParameter CreateParameter()
        {
            return new SqlParameter();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type NativeDBTypeEnum
        {
            get
            {
                return typeof(SqlDbType);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNativeDBType(System.Data.IDbDataParameter param, int nativeDBType, Type type)
        {
            SqlParameter dbParam = (SqlParameter)param;
            bool sqlDbTypeSet = false;
            System.Data.SqlDbType sqlDbType = System.Data.SqlDbType.Variant;
            // A defined SqlDbType value is set directly. Otherwise the CLR type is mapped to a
            // DbType, and a result of DbType.Object leaves the parameter's type untouched.
            if (Enum.IsDefined(typeof(SqlDbType), nativeDBType))
            {
                sqlDbType = (System.Data.SqlDbType)Enum.ToObject(typeof(System.Data.SqlDbType), nativeDBType);
                sqlDbTypeSet = true;
            }
            if (!sqlDbTypeSet)
            {
                DbType dbType = FieldTypes.StdTypeToDBType(type);
                if (dbType != System.Data.DbType.Object)
                    dbParam.DbType = dbType;
            }
            else
                dbParam.SqlDbType = sqlDbType;
        }

        /// <summary>
        /// Parses the name case-insensitively, so "nvarchar" gives the NVarChar value. An unknown
        /// name makes Enum.Parse throw, and the catch turns that into -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetNativeDBTypeFromInternalType(string internalTypeName)
        {
            try
            {
                return (int)System.Enum.Parse(typeof(SqlDbType), internalTypeName, true);
            }
            catch
            {
                return -1;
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
        
        /// <summary>
        /// Sets the same identity and default-value options that C1OleDbConnection.InitSqlInfo uses
        /// for SQLOLEDB, then resets ChangedByUser to false after those assignments.
        /// </summary>
        private void SetDefault()
        {
            SqlInfo.IdentityColumnLastValueSelect = "SELECT SCOPE_IDENTITY()";
            SqlInfo.IdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.InInsertCommand;
            SqlInfo.DefaultInInsertValues = true;
            SqlInfo.ChangedByUser = false;
        }

        ///<summary>
        /// Returns the connection type as inferred from connection class type (OleDb, etc.)
        /// </summary>
        public override ConnectionTypeEnum ConnectionType
        {
            get{return ConnectionTypeEnum.SqlServer;}
        }
		
		protected internal override string GetInitialOleDbConnectionString
		{
			get { return CommonConst.strSqlServerProvider; }
		}
		
		/// <summary>
		/// Returns the connection type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ConnectionTypeName
		{
			get { return Messages.SqlServerProviderName; }
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type DataAdapterType
		{
			get { return typeof(System.Data.SqlClient.SqlDataAdapter); }
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type CommandCompType
        {
            get { return typeof(System.Data.SqlClient.SqlCommand); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type ConnectionCompType
        {
            get { return typeof(System.Data.SqlClient.SqlConnection); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string NewSelectCommandName
        {
            get 
            {
                return "sqlSelectCommand";
            }
        }
        override public string ConnectionStringDesc
        {
            get
            {
                // The SqlConnection only parses the string for its DataSource and Database values;
                // it is never opened.
                System.Data.IDbConnection con = this.CreateDBConnection();
                if ( con == null )
                    return ConnectionString;

                con.ConnectionString = ConnectionString;
                System.Data.SqlClient.SqlConnection conn = con as SqlConnection;
                if ( conn == null )
                    return ConnectionString;

                // DataSource names the target server. For example,
                // "Data Source=SRV1;Database=Sales" gives "SQL Server:SRV1.Sales".
                string retStr = "SQL Server:" + conn.DataSource + "." + conn.Database;
                con.Dispose();
                return retStr;
            }
        }

        /// <summary>
        /// Keyword names, including several alternate spellings of one setting, such as Password
        /// and Pwd or Database and Initial Catalog.
        /// </summary>
        internal static string[] SqlServerConnectionKeywords = new string[]
        {
            "Application Name", "AttachDBFilename", "Extended Properties", 
            "Initial File Name", "Connect Timeout", "Connection Timeout", 
            "Connection Lifetime", "Connection Reset", "Current Language", 
            "Data Source", "Server", "Address", "Addr", "Network Address", 
            "Enlist", "Initial Catalog", "Database", "Integrated Security", 
            "Trusted_Connection", "Max Pool Size", "Min Pool Size", 
            "Network Library", "Net", "Packet Size", "Password", "Pwd", "Persist Security Info", 
            "Pooling", "User ID", "Workstation ID"}; 
	}
}
