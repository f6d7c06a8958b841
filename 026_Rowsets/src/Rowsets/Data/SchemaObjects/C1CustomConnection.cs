using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Reflection;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Connection for generic .NET data provider.
	/// </summary>
	public class C1CustomConnection : Connection
	{
		/// <summary>
		/// Created in both constructors with a back-reference to this connection. The
		/// CustomProviderInfo setter restores that link for an info object assigned later, such as
		/// one read from XML.
		/// </summary>
		private CustomProviderInfo fCustomProviderInfo;

		/// <summary>
		/// All of these are filled together by InitClrAccess. fNewConnectionMethod is assigned last
		/// and serves as the "already loaded" flag, so a load that throws partway leaves it null
		/// and the next call starts over.
		/// </summary>
		private ConstructorInfo fNewConnectionMethod;
		private ConstructorInfo fNewParameterMethod;
		private PropertyInfo fParamSetNativeProperty;
		private Type fNativeTypeEnumType;
		private Type fConnectionType;
		private Type fDataAdapterType;
		private Type fCommandType;

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the C1CustomConnection class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public C1CustomConnection(Schema schema) : base(schema)
		{
			fCustomProviderInfo = new CustomProviderInfo(this);
		}

		/// <summary>
		/// Initializes a new instance of the C1CustomConnection class.
		/// </summary>
		public C1CustomConnection()
		{
			fCustomProviderInfo = new CustomProviderInfo(this);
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
			// Loads the provider types on first use. The connection is built with the provider's
			// public parameterless constructor, and no connection string is applied here.
			InitClrAccess();
			// ConstructorInfo.Invoke(null) calls the constructor with no arguments.
			object o = fNewConnectionMethod.Invoke(null);
			// A provider type that does not implement IDbConnection is reported as an
			// InvalidCastException with a localized message rather than returned as null.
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
			// Returns null, without throwing, when the parameter type does not implement
			// IDbDataParameter.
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
			// Only named members of the native enumeration are accepted. When NativeTypeTypeName
			// is blank the enumeration is DbType, so nativeDBType is then read as a DbType value.
			if (Enum.IsDefined(fNativeTypeEnumType, nativeDBType))
				nativeType = Enum.ToObject(fNativeTypeEnumType, nativeDBType);

			// The native value is applied only if the parameter type exposes the property named by
			// ParameterNativeTypeProperty. Otherwise the parameter type is derived from the .NET
			// type below.
			if (nativeType != null && fParamSetNativeProperty != null)
			{
				fParamSetNativeProperty.SetValue(param, nativeType, null);
				return;
			}

			// When the .NET type maps only to DbType.Object, the parameter keeps the type the
			// provider gave it.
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
			// Generic providers have no table of internal type names, so this always returns -1,
			// the same value the Oracle connections return for an unknown name.
			return -1;
		}

		#endregion

		#region Miscellaneous Functions and Overriden Methods

		/// <summary>
		/// Gives chance to initialize syntax information appropriate for this ConnectionType.
		/// </summary>
		protected override void InitSqlInfo()
		{
		}

		/// <summary>
		/// Override in derived classes. Used to generate SQL statements with original parameter number and name.
		/// </summary>
		/// <param name="paramNum">Parameter number of the parameter</param>
		/// <param name="paramName">Natural/preferred name of the parameter</param>
		/// <returns>SQL parameter name</returns>
		protected internal override string GetSqlParamName(int paramNum, string paramName)
		{
			// {0} receives the parameter number as an invariant-culture string and {1} the name.
			// The default "?" ignores both and gives the same positional marker for every
			// parameter; "@p{0}" with paramNum 3 gives "@p3". An empty format defers to the base
			// class.
			string res = CustomProviderInfo.SqlParameterNameFormat;
			if (res.Length > 0)
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, res, paramNum.ToString(System.Globalization.CultureInfo.InvariantCulture), paramName);
			else
				return base.GetSqlParamName(paramNum, paramName);
		}

		/// <summary>
		/// Override in derived classes. Used to generate unique name for parameters to comply with .NET Data Provider requirements.
		/// </summary>
		/// <param name="paramNum">Parameter number of the parameter</param>
		/// <param name="paramName">Natural/preferred name of the parameter</param>
		/// <returns>Unique name for generic DataReader parameter</returns>
		protected internal override string GetFullParamName(int paramNum, string paramName)
		{
			// Arguments are in the same order as in GetSqlParamName. With the default "Param{0}",
			// paramNum 2 gives "Param2", so parameter names stay distinct even when the SQL uses
			// "?".
			string res = CustomProviderInfo.ParameterNameFormat;
			if (res.Length > 0)
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, res, paramNum.ToString(System.Globalization.CultureInfo.InvariantCulture), paramName);
			else
				return base.GetFullParamName(paramNum, paramName);
		}

		/// <summary>
		/// Runs once per connection; later calls stop at the first check. Nothing is loaded while
		/// CustomProviderInfo is null, and the cached members then stay null.
		/// </summary>
		void InitClrAccess()
		{
			if (fNewConnectionMethod != null) return;
			CustomProviderInfo info = CustomProviderInfo;
			if (info == null)
				return;
			if (info.AssemblyName.Length == 0)
				throw new DbAccessException(ResourceStrings.ProviderAssemblyNameMissingMessage);
			// LoadWithPartialName resolves a simple assembly name and returns null rather than
			// throwing when nothing matches.
			Assembly a = Assembly.LoadWithPartialName(info.AssemblyName);
			if (a == null)
				throw new DbAccessException(ResourceStrings.ProviderAssemblyNotFoundMessage + info.AssemblyName);
			fConnectionType = a.GetType(info.ConnectionTypeName, false);
			Type parameterType = a.GetType(info.ParameterTypeName, false);
			// A blank native type name makes DbType the native enumeration, so SetNativeDBType
			// still has an enum to test values against.
			if (info.NativeTypeTypeName == null || info.NativeTypeTypeName.Length == 0)
				fNativeTypeEnumType = typeof(DbType);
			else
			{
				// The provider assembly is searched first. Type.GetType then resolves
				// assembly-qualified names or types in core assemblies.
				fNativeTypeEnumType = a.GetType(info.NativeTypeTypeName, false);
				if (fNativeTypeEnumType == null)
					fNativeTypeEnumType = Type.GetType(info.NativeTypeTypeName, false);
			}
			// The data adapter type is not required; DataAdapterType returns null when it is not
			// found.
			fDataAdapterType = a.GetType(info.DataAdapterTypeName, false);
			fCommandType = a.GetType(info.CommandTypeName, false);
			// Connection, command and parameter types are required, and each failure message names
			// the type that was not found.
			if (fConnectionType == null)
				throw new DbAccessException(ResourceStrings.ProviderConnectionTypeNotFoundMessage + info.ConnectionTypeName);
			if (fCommandType == null)
				throw new DbAccessException(ResourceStrings.ProviderCommandTypeNotFoundMessage + info.CommandTypeName);
			if (parameterType == null)
				throw new DbAccessException(ResourceStrings.ProviderParameterTypeNotFoundMessage + info.ParameterTypeName);
			fNewConnectionMethod = fConnectionType.GetConstructor(Type.EmptyTypes);
			fNewParameterMethod = parameterType.GetConstructor(Type.EmptyTypes);
			// Null when the parameter type has no property of that name; SetNativeDBType checks
			// for this.
			fParamSetNativeProperty = parameterType.GetProperty(info.ParameterNativeTypeProperty);
		}

		#endregion
	
		#region Properties

		/// <summary>
		/// Gets the CustomProviderInfo object containing information necessary to access a generic .NET data provider.
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("C1CustomConnection.CustomProviderInfo", "Gets the CustomProviderInfo object containing information necessary to access a generic .NET data provider.")]
		public CustomProviderInfo CustomProviderInfo
		{
			get { return fCustomProviderInfo; }
			set
			{
				// Reattaches the info object so that its setters mark this connection's schema
				// dirty.
				fCustomProviderInfo = value;
			    if (fCustomProviderInfo != null)
			        fCustomProviderInfo.Connection = this;
			}
		}

		/// <summary>
		/// Type of this connection.
		/// </summary>
		public override ConnectionTypeEnum ConnectionType
		{
			get { return ConnectionTypeEnum.Custom; }		
		}
		
		/// <summary>
		/// Type of the connection (for example, OleDb, Sql, Oracle or custom). This property is read-only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ConnectionTypeName
		{
			get { return ResourceStrings.CustomProviderName; }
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

		#endregion
	}
}
