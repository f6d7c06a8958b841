/*
 * Reaches the BDP provider only through BdpServices. Each member that needs a provider type first
 * calls BdpServices.Init, then builds connections and parameters with the cached parameterless
 * constructors or returns the cached types. Name quoting, identity retrieval and syntax are chosen
 * from markers in the connection string, and parameters are written as positional "?"
 * placeholders.
 */
using System;
using System.Reflection;
using System.Data;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	///	C1BorlandDPConnection class implements the IDbConnection interface to connect with Borland ADO.NET Data Providers.
	/// </summary>
	public class C1BorlandDPConnection : Connection
	{
		/// <summary>
		/// Both constructors set the default double-quote name quoting through InternalInit.
		/// </summary>
		public C1BorlandDPConnection(Schema schema) : base(schema)
		{
			InternalInit();
		}

		public C1BorlandDPConnection()
		{
			InternalInit();
		}

		#region Abstract method implementation

		/// <summary>
		/// Creates a new provider connection through the cached parameterless constructor and
		/// throws InvalidCastException if it does not implement IDbConnection. CreateDBConnection
		/// below does the same.
		/// </summary>
		protected internal override IDbConnection InternalOpen()
		{
			InternalEnsureRefs();

			object o = BdpServices.ConnectionConstructor.Invoke(null);
			IDbConnection connection = o as IDbConnection;
			if(connection == null)
				throw new InvalidCastException(Strings.CantCastToType);
			return connection;
		}

		#endregion

		#region Virtual methods implementation

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IDbConnection CreateDBConnection()
		{
			InternalEnsureRefs();

			object o = BdpServices.ConnectionConstructor.Invoke(null);
			IDbConnection connection = o as IDbConnection;
			if(connection == null)
				throw new InvalidCastException(Strings.CantCastToType);
			return connection;
		}

		/// <summary>
		/// Parameters come from the cached parameterless parameter constructor and must implement
		/// IDbDataParameter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IDbDataParameter CreateParameter()
		{
			InternalEnsureRefs();
			object o = BdpServices.DataParameterConstructor.Invoke(null);
			IDbDataParameter p = o as IDbDataParameter;
			if(p == null)
				throw new InvalidCastException(Strings.CantCastToType);
			return p;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type NativeDBTypeEnum
		{
			get
			{
				InternalEnsureRefs();
				return BdpServices.BdpTypeType;
			}
		}

		/// <summary>
		/// A value defined in the provider's type enum is assigned through the BdpType property.
		/// Otherwise the parameter falls back to the standard DbType mapped from type, and is left
		/// unchanged when that mapping gives DbType.Object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetNativeDBType(IDbDataParameter param, int nativeDBType, Type type)
		{
			InternalEnsureRefs();
			object bdpType = null;
			if(Enum.IsDefined(BdpServices.BdpTypeType, nativeDBType))
				bdpType = Enum.ToObject(BdpServices.BdpTypeType, nativeDBType);
			if (bdpType == null)
			{
				// supported type?
				DbType t = FieldTypes.StdTypeToDBType(type);
				if(t != DbType.Object)
					param.DbType = t;
			}
			else
				BdpServices.Param_BdpType.SetValue(param, bdpType, null);
		}

		/// <summary>
		/// Parses the name against the provider type enum, ignoring case, and returns the member's
		/// numeric value. Any failure, including a failing Init, returns -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetNativeDBTypeFromInternalType(string internalTypeName)
		{
			try
			{
				InternalEnsureRefs();
				return (int)Enum.Parse(BdpServices.BdpTypeType, internalTypeName, true);
			}
			catch
			{
				return -1;
			}
		}

		#endregion
	
		#region Initializing constructor properties
		
		/// <summary>
		/// Starts from defaults with double-quoted names, then checks the upper-cased connection
		/// string for three markers in order. The first marker found wins, and a string with none
		/// keeps the defaults. The %AUTOINCREMENTSEQUENCENAME% token is kept as written in the
		/// select text.
		/// </summary>
		protected override void InitSqlInfo()
		{
			SqlInfo.ResetToDefaults();

			SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;
			// Analyze connection string for determining DB
			string cs = ConnectionString.ToUpper();
			if (cs.IndexOf("INTERBASE") != -1)
			{				
				//bdp_interbase sets on own
				SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;		
				SqlInfo.IdentityColumnLastValueSelect = "SELECT GEN_ID(%AUTOINCREMENTSEQUENCENAME%, 0) FROM RDB$DATABASE";
			}
			else if ( cs.IndexOf("MSSQL") != -1)
			{
				//bdp_mssql sets on own		
				SqlInfo.NameQuote = SqlQuoteEnum.Brackets;		
				SqlInfo.IdentityColumnLastValueSelect = "SELECT SCOPE_IDENTITY()";
				SqlInfo.IdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.InInsertCommand;
			}
			else if ( cs.IndexOf("ORACLE") != -1)
			{
				SqlInfo.Syntax = SqlSyntaxEnum.Oracle;
				//bdp_oracle sets on own			
				SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;					
				SqlInfo.IdentityColumnLastValueSelect = "SELECT %AUTOINCREMENTSEQUENCENAME%.CURRVAL FROM DUAL";
				SqlInfo.DefaultInInsertValues = true;
			}
		}
		#endregion

		#region Native DB type customizing
		/// <summary>
		/// Every parameter becomes a positional "?", ignoring both its number and its name, so only
		/// their order tells them apart.
		/// </summary>
		protected internal override string GetSqlParamName(int paramNum, string paramName)
		{
			return "?";
		}
		#endregion

		#region Private helper methods

		void InternalInit()
		{
			// default properties need setting to BDP RTM
			SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;
			// Resets ChangedByUser after the assignment above, leaving the flag false for this
			// default.
			SqlInfo.ChangedByUser = false;
		}

		/// <summary>
		/// Init returns at once once the provider assembly is loaded, so calling this before each
		/// provider access costs little after the first call.
		/// </summary>
		void InternalEnsureRefs()
		{
			BdpServices.Init ();
		}
		#endregion

		#region Connection properties

		public override ConnectionTypeEnum ConnectionType
		{
			get
			{
				return ConnectionTypeEnum.BorlandDataProvider;
			}
		}

		protected internal override string GetInitialOleDbConnectionString
		{
			get
			{
				return "";
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ConnectionTypeName
		{
			get
			{
				return Strings.BorlandDataProvider;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type DataAdapterType
		{
			get
			{
				InternalEnsureRefs();
				return BdpServices.BdpDataAdapterType;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type CommandCompType
		{
			get
			{
				InternalEnsureRefs();
				return BdpServices.BdpCommandType;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type ConnectionCompType
		{
			get
			{
				InternalEnsureRefs();
				return BdpServices.BdpConnectionType;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string NewSelectCommandName
		{
			get
			{
				return "selectCommand"; // null means new select command cannot be created
			}
		}

		protected internal override bool SupportsTimeout
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Joins Provider and Database with a colon; for example, provider P and database D give
		/// "P:D". When the provider's connection string type isn't available, the raw connection
		/// string is returned.
		/// </summary>
		public override string ConnectionStringDesc
		{
			get
			{
				InternalEnsureRefs();
				object connString = BdpServices.CreateConnectionString(ConnectionString);
				if(connString == null)
					return ConnectionString;
				string csDesc = BdpServices.GetConnStrProperty(connString, "Provider");
				csDesc += ":";
				csDesc += BdpServices.GetConnStrProperty(connString, "Database");
				return csDesc;
				
			}
		}

		#endregion
	}

}
