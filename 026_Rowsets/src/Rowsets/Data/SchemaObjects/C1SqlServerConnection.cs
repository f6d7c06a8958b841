/*
 * Binds the schema layer directly to System.Data.SqlClient: connections, parameters, adapter and
 * command types are all SqlClient classes. Both constructors set SqlInfo to read the new identity
 * with SCOPE_IDENTITY() inside the insert command. Native type codes are SqlDbType values, and
 * parameter names take an '@' prefix. ConnectionStringDesc labels the connection by server and
 * database.
 */
using System;

using System.Data;
using System.Data.SqlClient;

namespace C1.Data.SchemaObjects
{

	public class C1SqlServerConnection : Connection
	{
		/// <summary>
		/// Accepted keywords, with each synonym listed separately, e.g. Server, Address, Addr and
		/// Network Address alongside Data Source.
		/// </summary>
		internal static String[]			SqlServerKeywords = {
													"Application Name",
													"AttachDBFilename",
													"Extended Properties",
													"Initial File Name",
													"Connect Timeout",
													"Connection Timeout",
													"Connection Lifetime",
													"Connection Reset",
													"Current Language",
													"Data Source",
													"Server",
													"Address",
													"Addr",
													"Network Address",
													"Enlist",
													"Initial Catalog",
													"Database",
													"Integrated Security",
													"Trusted_Connection",
													"Max Pool Size",
													"Min Pool Size",
													"Network Library",
													"Net",
													"Packet Size",														
													"Password",					
													"Pwd",						
													"Persist Security Info",	
													"Pooling",					
													"User ID",					
													"Workstation ID"			
		};
		//-----------------------------------------------------------------
		public C1SqlServerConnection(Schema schema)
			: base(schema)
		{
			// Runs in both constructors, so every instance starts with the SQL Server identity
			// settings.
			SqlInfo_dfValues();
		}
		public C1SqlServerConnection()
			: base()
		{
			SqlInfo_dfValues();
		}
		//-----------------------------------------------------------------

		#region Public Functions ---------------------------------------------------------------------
		protected internal override IDbConnection InternalOpen()
		{
			// Returns a new, unopened SqlConnection; no connection string is set here.
			return new SqlConnection();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IDbConnection CreateDBConnection()
		{
			return new SqlConnection();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IDbDataParameter CreateParameter()
		{
			return new SqlParameter();
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type NativeDBTypeEnum
		{
			get
			{
				return typeof(System.Data.SqlDbType);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetNativeDBType(IDbDataParameter param, int nativeDBType,Type type)
		{
			// The cast throws InvalidCastException for anything but a SqlParameter. A defined code
			// such as 12 sets SqlDbType.NVarChar directly. An undefined one such as -1 maps the
			// CLR type to a DbType, and DbType.Object leaves the parameter's type as it was.
			SqlParameter sqlParam = (SqlParameter) param;
			bool			setUp = false;
			SqlDbType		sqlType = SqlDbType.Variant;
			if ( Enum.IsDefined(typeof(SqlDbType), nativeDBType) )
			{
				sqlType = (SqlDbType) Enum.ToObject(typeof(SqlDbType), nativeDBType);
				setUp = true;
			} 
			if (!setUp) 
			{
				DbType	dbType = FieldTypes.StdTypeToDBType(type);
				if (dbType != DbType.Object)
				{
					sqlParam.DbType = dbType;
				}
			}
			else
			{
				sqlParam.SqlDbType = sqlType;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int GetNativeDBTypeFromInternalType(String internalTypeName)
		{
			try
			{
				// The parse ignores case, so 'int' gives SqlDbType.Int, 8, and unknown names
				// return -1.
				object o = Enum.Parse(typeof(System.Data.SqlDbType),internalTypeName,true);
				return (int)o;
			}
			catch
			{
				return -1;
			}
		}

		protected internal override String GetSqlParamName(int paramNum,String paramName)
		{
			// paramNum is unused; the name only gains an '@' prefix, e.g. '@OrderID'.
			return "@" + paramName;
		}

		protected internal override String GetFullParamName(int paramNum,String paramName)
		{
			return "@" + paramName;
		}

		#endregion
		#region Private functions
		private void SqlInfo_dfValues()
		{
			// The new identity is read with SCOPE_IDENTITY() inside the insert command.
			// ChangedByUser is cleared so these are not flagged as user changes.
			SqlInfo.IdentityColumnLastValueSelect = "SELECT SCOPE_IDENTITY()";
			SqlInfo.IdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.InInsertCommand;
			SqlInfo.DefaultInInsertValues = true;
			SqlInfo.ChangedByUser = false;
		}
		#endregion

		public override ConnectionTypeEnum ConnectionType
		{
			get
			{
				return ConnectionTypeEnum.SqlServer;
			}
		}

		protected internal override String GetInitialOleDbConnectionString
		{
			get
			{
				// New connections start from the SQL Server provider string held in CommonConst.
				return CommonConst.strSqlServerProvider;
			} 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override String ConnectionTypeName
		{
			get { return ResourceStrings.SqlServerProviderName; }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type DataAdapterType
		{
			get { return typeof(SqlDataAdapter); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type CommandCompType
		{
			get { return typeof(System.Data.SqlClient.SqlCommand); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type ConnectionCompType
		{
			get { return typeof(SqlConnection); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override String NewSelectCommandName
		{
			get{return "sqlSelectCommand";}
		}
		//-----------------------------------------------------------------
		public override String ConnectionStringDesc
		{
			get
			{
				// A scratch SqlConnection parses ConnectionString, so DataSource and Database can
				// be read without opening it; it is disposed once the label is built.
				IDbConnection	currCon = CreateDBConnection();
				if (currCon == null) return ConnectionString;
				currCon.ConnectionString = ConnectionString;
				SqlConnection	currSqlCon = currCon as SqlConnection;
				if (currSqlCon == null) return ConnectionString;
				// DataSource names the target server, e.g. "SQL Server:SRV1.Sales".
				String			ret = "SQL Server:" + currSqlCon.DataSource + "." + currSqlCon.Database;
				// -----------
				currCon.Dispose();
				return ret;
			}
		}
	}
}
