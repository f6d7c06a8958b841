using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// .NET Oracle connection (Oracle.DataAccess.Client.OracleConnection). 
	/// Available only if Oracle client installed.
	/// </summary>
	public class C1OracleConnection : Connection
	{
		#region Fields
		
		internal static string[] ConnectionKeywords = {
														"Connection Lifetime",
														"Connect Timeout",
														"Connection Timeout",
														"Data Source",
														"Enlist",
														"Max Pool Size",
														"Min Pool Size",
														"OS Authent",
														"Password",
														"Persist Security Info",
														"Pooling",
														"User ID",
													  };
		
		/// <summary>
		/// Maps Oracle SQL type names to OracleDbType member names. Lookup stops at the first
		/// match, so for FLOAT the "Double" row is used. Names not listed are parsed as given.
		/// </summary>
		private static string[,] OracleToDbTypeMapping = {
			{"NUMBER",			"Decimal"},
			{"FLOAT",			"Double"},
			{"INTEGER",			"Int64"},
			{"INTERVAL DAY TO SECOND",	"IntervalDS"},
			{"INTERVAL YEAR TO MONTH",	"IntervalYM"},
			{"LONG RAW",		"LongRaw"},
			{"REF CURSOR",		"RefCursor"},
			{"FLOAT",			"Single"},
			{"TIMESTAMP WITH LOCAL TIME ZONE","TimeStampLTZ"},
			{"TIMESTAMP WITH TIME ZONE","TimeStampTZ"}
		};
		
		/// <summary>
		/// Filled together by InitClrAccess. fNewConnectionMethod is set last and marks the load as
		/// done.
		/// </summary>
		private ConstructorInfo fNewConnectionMethod;
		private ConstructorInfo fNewParameterMethod;
		private PropertyInfo fParamSetNativeProperty;
		private System.Type fNativeTypeEnumType;
		private System.Type fConnectionType;
		private System.Type fDataAdapterType;
		private System.Type fCommandType;

		#endregion

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the C1OracleConnection class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public C1OracleConnection(Schema schema) : base(schema)
		{
			// Runs after the base constructor, so these syntax settings replace any the base set.
			InitSqlSyntax();
		}

		/// <summary>
		/// Initializes a new instance of the C1OracleConnection class.
		/// </summary>
		public C1OracleConnection()
		{
			InitSqlSyntax();
		}

		#endregion

		#region Reflection CLR access functions
		/// <summary>
		/// As above, but uses reflection to generate a value of type System.Data.IDbConnection with the specified connection string.
		/// Used to allow generic access to the .NET OleDb, System.Data.SqlClient, Microsoft.Oracle.Client.OracleConnection, 
		/// System.Data.OracleClient.OracleConnection, IBM.Data.DB2.DB2Connection OLEDB and ODBC connections.
		/// </summary>
		/// <returns>System.Data.IDbConnection with the specified connection string</returns>
		protected internal override IDbConnection InternalOpen()
		{
			InitClrAccess();
			// Uses the parameterless constructor; the caller applies the connection string.
			object o = fNewConnectionMethod.Invoke(null);
			IDbConnection i = o as IDbConnection;
			if (i == null)
				throw new InvalidCastException(ResourceStrings.OpenConnectionFailedMessage);
			else
				return i;
		}

		/// <summary>
		/// Creates and returns an object representing the data source connection; 
		/// this will be an .NET OleDb, System.Data.SqlClient, Microsoft.Oracle.Client.OracleConnection, 
		/// System.Data.OracleClient.OracleConnection or IBM.Data.DB2.DB2Connection object.
		/// </summary>
		/// <returns>System.Data.IDbConnection with the specified connection string</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IDbConnection CreateDBConnection()
		{
			InitClrAccess();
			object o = fNewConnectionMethod.Invoke(null);
			IDbConnection i = o as IDbConnection;
			if (i == null)
				throw new InvalidCastException(ResourceStrings.OpenConnectionFailedMessage);
			else
				return i;
		}

		/// <summary>
		/// Creates and returns an object representing the data source parameter;
		/// this will be an .NET OleDb, System.Data.SqlClient, Microsoft.Oracle.Client.OracleConnection, 
		/// System.Data.OracleClient.OracleConnection or IBM.Data.DB2.DB2Connection object parameter.
		/// </summary>
		/// <returns>data source parameter</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IDbDataParameter CreateParameter()
		{
			InitClrAccess();
			object o = fNewParameterMethod.Invoke(null);
			return o as IDbDataParameter;
		}

		/// <summary>
		/// Type of database specific native data type enumeration (for example, OleDbType, SqlDbType or OracleDbType).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Type NativeDBTypeEnum
		{
			get 
			{
				InitClrAccess();
				return fNativeTypeEnumType;
			}
		}

		/// <summary>
		/// Sets the parameter DbType or SqlDbType/OleDbType/OracleDbType/DB2DbType property using passed in native/generic parameter.
		/// </summary>
		/// <param name="param">Parameter object which DbType or SqlDbTypeype/OleDbType/OracleDbType/DB2DbType property will be set</param>
		/// <param name="nativeDBType">Native/generic parameter type</param>
		/// <param name="type">.NET type of the parameter</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetNativeDBType(IDbDataParameter param, int nativeDBType, Type type)
		{
			InitClrAccess();
			object nativeType = null;
			// A value that is not a named OracleDbType member falls back to a DbType derived from
			// the .NET type. If that is DbType.Object, the parameter is left unchanged.
			if (Enum.IsDefined(fNativeTypeEnumType, nativeDBType))
				nativeType = Enum.ToObject(fNativeTypeEnumType, nativeDBType);

			if (nativeType != null)
			{
				fParamSetNativeProperty.SetValue(param, nativeType, null);
				return;
			}

			DbType dbType = FieldTypes.StdTypeToDBType(type);
			if (dbType != DbType.Object)
			{
				param.DbType = dbType;
				return;
			}
		}

		/// <summary>
		/// Gets native/generic data type from internal data type name.
		/// </summary>
		/// <param name="internalTypeName">Internal type name</param>
		/// <returns>Native/generic data type</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetNativeDBTypeFromInternalType(string internalTypeName)
		{
			// For example, "number" matches the NUMBER row case-insensitively and "Decimal" is
			// parsed. "VARCHAR2" is not listed and is parsed as given.
			InitClrAccess();
			string nativeName = internalTypeName;
			for (int i = 0; i < OracleToDbTypeMapping.GetLength(0); i++)
			{
				if (string.Compare(OracleToDbTypeMapping[i, 0], internalTypeName, true, CultureInfo.InvariantCulture) == 0)
				{
					nativeName = OracleToDbTypeMapping[i, 1];
					break;
				}
			}
			// Any parse failure, including an unknown name, yields -1.
			try{return (int)Enum.Parse(fNativeTypeEnumType, nativeName, true);}
			catch { return -1; }
		}

		#endregion

		#region Miscellaneous Functions and Overriden Methods

		/// <summary>
		/// Gives chance to initialize syntax information appropriate for this ConnectionType.
		/// </summary>
		protected override void InitSqlInfo()
		{
		}

		void InitSqlSyntax()
		{
			SqlInfo.Syntax = SqlSyntaxEnum.Oracle;
			SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;
			// CURRVAL returns the value the current session last drew from the sequence, so this
			// query holds only on the same connection after the insert.
			SqlInfo.IdentityColumnLastValueSelect = "SELECT %AUTOINCREMENTSEQUENCENAME%.CURRVAL FROM DUAL";
			SqlInfo.DefaultInInsertValues = true;
			SqlInfo.ChangedByUser = false;
		}
	
		/// <summary>
		/// Override in derived classes. Used to generate SQL statements with original parameter number and name.
		/// </summary>
		/// <param name="paramNum">Parameter number of the parameter</param>
		/// <param name="paramName">Natural/preferred name of the parameter</param>
		/// <returns>SQL parameter name</returns>
		protected internal override string GetSqlParamName(int paramNum, string paramName)
		{
			// Bind names are positional and use only the number: paramNum 3 gives ":3", and the
			// name is ignored.
			return ":" + paramNum.ToString(CultureInfo.InvariantCulture);
		}


		void InitClrAccess()
		{
			if (fNewConnectionMethod != null) return;
			// Needs the vendor client assembly to be installed. Every missing piece is reported
			// with the same load error.
			Assembly a = Assembly.LoadWithPartialName("Oracle.DataAccess");
			if (a == null)
				throw new DbAccessException(ResourceStrings.OracleLoadErrorMessage);
			fConnectionType = a.GetType("Oracle.DataAccess.Client.OracleConnection", false);
			System.Type parameterType = a.GetType("Oracle.DataAccess.Client.OracleParameter", false);
			fNativeTypeEnumType = a.GetType("Oracle.DataAccess.Client.OracleDbType", false);
			fDataAdapterType = a.GetType("Oracle.DataAccess.Client.OracleDataAdapter", false);
			fCommandType = a.GetType("Oracle.DataAccess.Client.OracleCommand", false);
			// The data adapter and command types are not checked and may stay null.
			if (fConnectionType == null || parameterType == null || fNativeTypeEnumType == null)
				throw new DbAccessException(ResourceStrings.OracleLoadErrorMessage);
			fNewConnectionMethod = fConnectionType.GetConstructor(Type.EmptyTypes);
			fNewParameterMethod = parameterType.GetConstructor(Type.EmptyTypes);
			// Native types are applied through the OracleParameter.OracleDbType property.
			fParamSetNativeProperty = parameterType.GetProperty("OracleDbType");
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Type of this connection.
		/// </summary>
		public override ConnectionTypeEnum ConnectionType
		{
			get
			{
				return ConnectionTypeEnum.Oracle;
			}
		}

		/// <summary>
		/// Initial value of the OleDbConnectionString for this connection type.
		/// </summary>
		protected internal override string GetInitialOleDbConnectionString
		{
			get
			{
				return CommonConst.strOracleProvider;
			}
		}

		/// <summary>
		/// Type of the connection (for example, OleDb, Sql, Oracle or custom). This property is read-only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ConnectionTypeName
		{
			get { return ResourceStrings.OracleProviderName; }
		}

		/// <summary>
		/// Type of data adapter object - System.Data.OleDb.OleDbDataAdapter, System.Data.SqlClient.SqlDataAdapter, 
		/// Oracle.DataAccess.Client.OracleDataAdapter, System.Data.OracleClient.OracleDataAdapter or IBM.Data.DB2.DB2DataAdapter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type DataAdapterType
		{
			get
			{
				InitClrAccess();
				return fDataAdapterType;
			}
		}

		/// <summary>
		/// Type of data adapter command object - System.Data.OleDb.OleDbCommand, System.Data.SqlClient.SqlCommand, 
		/// Oracle.DataAccess.Client.OracleCommand, System.Data.OracleClient.OracleCommand or IBM.Data.DB2.DB2Command).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type CommandCompType
		{
			get
			{
				InitClrAccess();
				return fCommandType;
			}
		}

		/// <summary>
		/// Type of data adapter connection object - System.Data.OleDb.OleDbConnection, System.Data.SqlClient.SqlConnection, 
		/// Oracle.DataAccess.Client.OracleConnection or System.Data.OracleClient.OracleConnection, .
		/// IBM.Data.DB2.DB2Connection).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type ConnectionCompType
		{
			get
			{
				InitClrAccess();
				return fConnectionType;
			}
		}

		/// <summary>
		/// Name for new connection select command (used after SqlQuery is instantiated).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override String NewSelectCommandName
		{
			get
			{
				return "oracleSelectCommand";
			}
		}

		/// <summary>
		/// Represents connection string in short something readable manner.
		/// </summary>
		public override string ConnectionStringDesc
		{
			get
			{
				// A provider connection is created only to parse the string and read Database,
				// then disposed without being opened. This throws when the driver cannot be
				// loaded. The result is "Oracle:" followed by the database value.
				IDbConnection con = CreateDBConnection();
				if (con == null)
					return ConnectionString;
				con.ConnectionString = ConnectionString;
				string res = "Oracle:" + con.Database;
				con.Dispose();
				return res;
			}
		}

		#endregion
	}
}
