/*
 * Adapts the schema Connection base to ADO.NET OLE DB: it hands out OleDbConnection,
 * OleDbParameter, adapter and command types, and maps numeric type codes onto OleDbType. One OLE
 * DB class serves many engines, so InitSqlInfo and ConnectionStringDesc both scan the upper-cased
 * connection string for provider names. Both take the first match in the order SQL Server, Jet,
 * ODBC, Oracle, MySQL. InitSqlInfo resets SqlInfo and then tunes identity retrieval and name
 * quoting for the match, while ConnectionStringDesc builds a short label from a scratch
 * connection. A lazily built static table gives a fixed count for each OleDbSchemaGuid schema
 * rowset.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;

using System.Data;
using System.Data.OleDb;

namespace C1.Data.SchemaObjects
{
	public class C1OleDbConnection : Connection
	{
		/// <summary>
		/// Stays null until SchemaColumnCountMappings is first read, then holds one table shared by
		/// every instance.
		/// </summary>
		private static Hashtable s_OleDbSchemaColumnCountMappings;

		public C1OleDbConnection(Schema schema)
			: base(schema)
		{
		}
		public C1OleDbConnection()
			: base()
		{
		}

#region Overrides ---------------------------------------------------------------------

		/// <summary>
		/// Gives back a new, unopened OleDbConnection; this method sets no connection string and
		/// does not open it.
		/// </summary>
		protected internal override IDbConnection InternalOpen()
		{
			return new OleDbConnection();
		}

		/// <summary>
		/// ConnectionStringDesc below uses the object returned here as a throwaway parser for the
		/// connection string.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IDbConnection CreateDBConnection()
		{
			return new System.Data.OleDb.OleDbConnection();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IDbDataParameter CreateParameter()
		{
			return new System.Data.OleDb.OleDbParameter();
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type NativeDBTypeEnum
		{
			// Tells callers that the native type codes handed to SetNativeDBType are OleDbType
			// values.
			get
			{
				return typeof(OleDbType);
			}
		}
		/// <summary>
		/// A nativeDBType that names a defined OleDbType member wins; otherwise the CLR type is
		/// mapped by FieldTypes.StdTypeToOleDBType. For example 3 becomes OleDbType.Integer, while
		/// -1, which OleDbType does not define, falls through to the mapping. The param must be an
		/// OleDbParameter, or the cast throws InvalidCastException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetNativeDBType(IDbDataParameter param, int nativeDBType, System.Type type)
		{
            // Variant is only a starting value; one of the two branches below always overwrites
            // it.
            OleDbType dbType = OleDbType.Variant;
			bool	  dbTypeSet=false;

			if ( Enum.IsDefined(typeof(OleDbType), nativeDBType) )
			{
				dbType = (OleDbType)Enum.ToObject(typeof(OleDbType), nativeDBType);
				dbTypeSet = true;
			} 
			if (!dbTypeSet)
			{
				dbType = FieldTypes.StdTypeToOleDBType(type);
			}
			((OleDbParameter)param).OleDbType = dbType;
		}
		//-----------------------------------------------------------------

		protected internal override void TrimParameterSize(IDbDataParameter param, int size)
		{
			// The size is applied exactly as given, with no clamping to the column or type.
			param.Size = size;
		}

		/// <summary>
		/// Resets SqlInfo first, then tunes it by the provider named in the connection string. If
		/// there is no PROVIDER keyword or no '=', it returns right after the reset, so SqlInfo
		/// keeps its defaults.
		/// </summary>
		protected override void InitSqlInfo()
		{
			// -------------------------------
			SqlInfo.DefaultValues();
			// define the database kind---------------
			bool	useSqlServer=false,useJet=false,useODBC=false,useOracle=false,
					useMySql=false;

			// Invariant upper-casing lets the keyword checks match any letter case, e.g.
			// 'Provider=sqloledb' still finds SQLOLEDB.
			string	cnstr = this.ConnectionString.ToUpper(CultureInfo.InvariantCulture);
			// find Provider Index
			int	prvind = cnstr.IndexOf("PROVIDER");
			if (prvind == -1)	return;
			cnstr = cnstr.Trim();			// cleanup spaces!
			prvind = cnstr.IndexOf("=");
			if (prvind == -1)	return;
			// Provider names are searched anywhere in the text, and the first match in this chain
			// wins: a string holding both SQLOLEDB and MSDASQL counts as SQL Server. The MSDASQL
			// match only blocks the later checks, and its branch below keeps the defaults.
			cnstr = cnstr.Trim();
			// use Sql-Server OleDb Provider ------------------------
			if (cnstr.IndexOf("SQLOLEDB")!=-1)
			{
				useSqlServer = true;
			}
				// Use Jet-Engine OleDb Provider ------------------------
			else if (cnstr.IndexOf("MICROSOFT.JET.OLEDB")!=-1)
			{
				useJet = true;
			}
				// Use Odbc OleDb Provider ------------------------
			else if (cnstr.IndexOf("MSDASQL")!=-1)
			{
				useODBC = true;
			}
				// Use Oracle Provider------------------------
			else if (cnstr.IndexOf("MSDAORA")!=-1 || cnstr.IndexOf("ORAOLEDB") !=-1)
			{
				useOracle = true;
			}
				// Use MySql Provider------------------------
			else if (cnstr.IndexOf("MYSQLPROV")!=-1)
			{
				useMySql = true;
			}
			// init the sql Information settings ----------------------
			if (useSqlServer)
			{
				// SQL Server reads the new identity inside the insert command itself, via
				// SCOPE_IDENTITY().
				SqlInfo.IdentityColumnLastValueSelect = "SELECT SCOPE_IDENTITY()";
				SqlInfo.IdentityColumnRetrieveMode	  = IdentityColumnRetrieveModeEnum.InInsertCommand;
				SqlInfo.DefaultInInsertValues = true;
			}
			else if (useJet)
			{
				// Jet always escapes names and reads @@IDENTITY, keeping the retrieve mode set by
				// DefaultValues.
				SqlInfo.AlwaysEscapeNames  = true;
				SqlInfo.IdentityColumnLastValueSelect = "SELECT @@IDENTITY";
			}
			else if (useODBC)
			{
			}
			else if (useOracle)
			{
				// Oracle switches to Oracle syntax and double-quoted names; its identity query
				// holds the %AUTOINCREMENTSEQUENCENAME% token instead of a fixed sequence name.
				SqlInfo.Syntax                  = SqlSyntaxEnum.Oracle;
				SqlInfo.NameQuote               = SqlQuoteEnum.DoubleQuote;
				SqlInfo.IdentityColumnLastValueSelect = "SELECT %AUTOINCREMENTSEQUENCENAME%.CURRVAL FROM DUAL";
				SqlInfo.DefaultInInsertValues = true;
			}
			else if (useMySql)
			{
				// MySQL quotes names with single quotes and reads LAST_INSERT_ID(), keeping the
				// default retrieve mode.
				SqlInfo.NameQuote               = SqlQuoteEnum.SingleQuote;
				SqlInfo.IdentityColumnLastValueSelect = "SELECT LAST_INSERT_ID()";
			}
	
		}
		//-----------------------------------------------------------------
		private static Hashtable SchemaColumnCountMappings
		{
			get
			{
				// The lock lets only one caller build the table; later calls still take the lock
				// but find it filled and skip the build.
				lock( typeof(C1OleDbConnection) )
				{
					if (s_OleDbSchemaColumnCountMappings == null)
					{
						s_OleDbSchemaColumnCountMappings = new Hashtable();
						// Keys are boxed Guid values, so any Guid equal to OleDbSchemaGuid.Tables
						// finds its entry; values are boxed ints.
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Assertions,3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Catalogs, 1);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Character_Sets, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Check_Constraints, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Check_Constraints_By_Table, 6);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Collations, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Column_Domain_Usage, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Column_Privileges, 6);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Columns, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Constraint_Column_Usage, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Constraint_Table_Usage, 3);
						// Zero is stored as a real entry, so DbInfoLiterals and Sql_Languages read
						// 0, the same as an unlisted Guid.
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.DbInfoLiterals, 0);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Foreign_Keys, 6);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Indexes,5);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Key_Column_Usage, 7);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Primary_Keys, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Procedure_Columns, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Procedure_Parameters, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Procedures, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Provider_Types, 2);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Referential_Constraints, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Schemata, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Sql_Languages, 0);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Statistics, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Constraints, 7);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Privileges, 5);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Statistics, 7);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Tables, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Tables_Info, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Translations, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Trustee, 4);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Usage_Privileges, 6);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.View_Column_Usage, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.View_Table_Usage, 3);
						s_OleDbSchemaColumnCountMappings.Add(OleDbSchemaGuid.Views, 3);
					}
				}
				return s_OleDbSchemaColumnCountMappings;
			}
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int GetOleDbSchemaTableColumnCount(Guid schemaTableGuid)
		{
			// The Hashtable indexer yields null for an unlisted Guid, which becomes 0; a listed
			// one unboxes to its count, e.g. Indexes gives 5.
			Object mapValue = SchemaColumnCountMappings[schemaTableGuid];
			if (mapValue == null) 
				return 0;
			 return (int)mapValue;
		}
		//-----------------------------------------------------------------
		public override ConnectionTypeEnum ConnectionType
		{
			get
			{
				return ConnectionTypeEnum.OleDb;
			}
		}
		//-----------------------------------------------------------------
		protected internal override string GetInitialOleDbConnectionString
		{
			get
			{
				// A new OLE DB connection starts from the Jet provider string held in CommonConst.
				return CommonConst.strJetProvider;
			} 
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ConnectionTypeName
		{
			get { return ResourceStrings.OleDbProviderName; }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type DataAdapterType
		{
			get { return typeof(OleDbDataAdapter); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type CommandCompType
		{
			get { return typeof(System.Data.OleDb.OleDbCommand); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Type ConnectionCompType
		{
			get { return typeof(System.Data.OleDb.OleDbConnection); }
		}
		//-----------------------------------------------------------------
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string NewSelectCommandName
		{
			get{return "oleDbSelectCommand";}
		}
		//-----------------------------------------------------------------
		public override string ConnectionStringDesc
		{
			get
			{
				// Detects the provider with the same chain as InitSqlInfo, but scans
				// base.ConnectionStringDesc. Without PROVIDER it returns the raw ConnectionString,
				// and without '=' it returns the upper-cased description.
				bool	useSqlServer=false,useJet=false,useODBC=false,useOracle=false,
						useMySql=false;
		
				string	cnstr = base.ConnectionStringDesc.ToUpper(CultureInfo.InvariantCulture);
				// find Provider Index
				int	prvind = cnstr.IndexOf("PROVIDER");
				if (prvind == -1)	return ConnectionString;
				cnstr = cnstr.Trim();			// cleanup spaces!
				prvind = cnstr.IndexOf("=");
				if (prvind == -1)	return cnstr;
				cnstr = cnstr.Trim();
				// use Sql-Server OleDb Provider ------------------------
				if (cnstr.IndexOf("SQLOLEDB")!=-1)
				{
					useSqlServer = true;
				}
					// Use Jet-Engine OleDb Provider ------------------------
				else if (cnstr.IndexOf("MICROSOFT.JET.OLEDB")!=-1)
				{
					useJet = true;
				}
					// Use Odbc OleDb Provider ------------------------
				else if (cnstr.IndexOf("MSDASQL")!=-1)
				{
					useODBC = true;
				}
					// Use Oracle Provider------------------------
				else if (cnstr.IndexOf("MSDAORA")!=-1 || cnstr.IndexOf("ORAOLEDB") !=-1)
				{
					useOracle = true;
				}
					// Use MySql Provider------------------------
				else if (cnstr.IndexOf("MYSQLPROV")!=-1)
				{
					useMySql = true;
				}
				string	ret="";
				// A scratch connection parses ConnectionString, so its DataSource and Database can
				// be read without opening it.
				IDbConnection	currCon = CreateDBConnection();
				if (currCon == null) return ConnectionString;
				currCon.ConnectionString = ConnectionString;
				System.Data.OleDb.OleDbConnection	currOleDbCon = currCon as System.Data.OleDb.OleDbConnection;
				if (currOleDbCon == null) return ConnectionString;
				// Jet and ODBC are labelled by DataSource, the others by Database; a Jet string
				// gives 'Access:' followed by its data source.
				if(useJet)
					ret = "Access:" + currOleDbCon.DataSource;
				else if(useSqlServer)
					ret = "SQL Server:" + currOleDbCon.Database;
				else if(useOracle)
					ret = "Oracle:" + currOleDbCon.Database;					
				else if(useMySql)
					ret = "MySQL:" + currOleDbCon.Database;
				else if(useODBC)
					ret = "ODBC:" + currOleDbCon.DataSource;
				// -----------
				currCon.Dispose();
				// No provider in the chain matched, e.g. an unlisted provider name, so the
				// upper-cased description comes back as is.
				if (ret.Length == 0)
					ret = cnstr;
				return ret;
			}
		}
#endregion
	}
}
