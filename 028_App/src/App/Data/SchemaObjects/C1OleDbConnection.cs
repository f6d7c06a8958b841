/*
 * Adapts the schema connection base class to OLE DB. It hands out System.Data.OleDb connection,
 * parameter, adapter and command objects. It also reads the Provider part of the connection string
 * to tune SQL generation and to build a short display label. InitSqlInfo and ConnectionStringDesc
 * recognise the same provider substrings in the same order, so a given string is classified alike
 * by both only while the two lists stay in step. A static table, built lazily under a lock, maps
 * each OleDbSchemaGuid to a restriction count, which GetOleDbSchemaTableColumnCount reads with 0
 * for GUIDs it does not hold.
 */
using System;
using System.Data;
using System.Data.OleDb;
using C1.Util.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// A connection for Ole DB databases
	/// </summary>
	public class C1OleDbConnection : Connection
	{
		/// <summary>
		/// Restriction counts per OLE DB schema rowset. Each one is stored in
		/// SchemaColumnCountMappings under its matching OleDbSchemaGuid, and the two that are 0
		/// give the same lookup result as an unknown GUID.
		/// </summary>
		const int aRestrictionCount = 3;
		const int cRestrictionCount = 1;
		const int catRestrictionCount = 3;
		const int chRestrictionCount = 3;
		const int ckRestrictionCount = 6;
		const int collRestrictionCount = 3;
		const int cdomRestrictionCount = 4;
		const int cpRestrictionCount = 6;
		const int columnsRestrictionCount = 4;
		const int conColUsageRestrictionCount = 4;
		const int conTabUsageRestrictionCount = 3;
		const int dbLiteralsCount = 0;
		const int foreignKeysCount = 6;
		const int indexesCount = 5;
		const int kcuRestrictionCount = 7;
		const int pkRestrictionCount = 3;
		const int procColRestrictionCount = 4;
		const int procParRestrictionCount = 4;
		const int procRestrictionCount = 4;
		const int ptRestrictionCount = 2;
		const int refConstRestrictionCount = 3;
		const int scRestrictionCount = 3;
		const int slRestrictionCount = 0;
		const int statRestrictionCount = 3;
		const int tabConstRestrictionCount = 7;
		const int tabPrivRestrictionCount = 5;
		const int tabStatRestrictionCount = 7;
		const int tabRestrictionCount = 4;
		const int tabInfoRestrictionCount = 4;
		const int transRestrictionCount = 3;
		const int trusRestrictionCount = 4;
		const int usagePrivRestrictionCount = 6;
		const int vcuRestrictionCount = 3;
		const int vtuRestrictionCount = 3;
		const int viewRestrictionCount = 3;
		/// <summary>
		/// Stays null until the first read of SchemaColumnCountMappings, which fills it once and
		/// then shares it.
		/// </summary>
		static System.Collections.Hashtable schemaColumnCountMappings;


		/// <summary>
		/// The constructor with the schema as parameter.
		/// </summary>
		public C1OleDbConnection( Schema schema ): base(schema)
		{}

        /// <summary>
        /// The constructor
        /// </summary>
        public C1OleDbConnection()
        {
        }

        /// <summary>
        /// Returns a new OleDbConnection that has no connection string and is not opened here.
        /// </summary>
        protected internal override System.Data.IDbConnection InternalOpen()
        {
            return new System.Data.OleDb.OleDbConnection();
        }
        /// <summary>
        /// ConnectionStringDesc calls this to get an object that parses the connection string for
        /// its DataSource and Database values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Data.IDbConnection CreateDBConnection()
        {
            return new System.Data.OleDb.OleDbConnection();
        }

        /// <summary>
        /// SetNativeDBType casts its parameter to OleDbParameter, which is the type produced here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Data.IDbDataParameter CreateParameter()
        {
            return new System.Data.OleDb.OleDbParameter();
        }

        /// <summary>
        /// Names the enum whose integer values SetNativeDBType accepts as native types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Type NativeDBTypeEnum
        {
            get
            {
                return typeof(OleDbType);
            }
        }

        /// <summary>
        /// The param argument must be an OleDbParameter, because the cast at the end throws
        /// InvalidCastException for any other parameter class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNativeDBType(System.Data.IDbDataParameter param, int nativeDBType, Type type)
        {
            // Variant is only a starting value; either the enum branch or the fallback below
            // replaces it.
            System.Data.OleDb.OleDbType t = System.Data.OleDb.OleDbType.Variant;
            bool oleDbTypeSet = false;
            // An integer that is a defined OleDbType value is used as is. Any other integer, for
            // example -1, falls back to mapping the CLR type through
            // FieldTypes.StdTypeToOleDBType.
            if (Enum.IsDefined(typeof(OleDbType), nativeDBType))
            {
                t = (OleDbType)Enum.ToObject(typeof(OleDbType), nativeDBType);
                oleDbTypeSet = true;
            }
            if (!oleDbTypeSet)
            {
                t = FieldTypes.StdTypeToOleDBType(type);
            }
            ((System.Data.OleDb.OleDbParameter)param).OleDbType = t;
        }
        /// <summary>
        /// Applies the size exactly as given, with no clamping against the parameter's type.
        /// </summary>
        protected internal override void TrimParameterSize(System.Data.IDbDataParameter param, int size)
        {
            param.Size = size;
        }
        /// <summary>
        /// Initializes the SqlInfo according to the current connection string.
        /// </summary>
        protected override void InitSqlInfo()
        {
            // Defaults are restored first. A string with no recognised provider, or an ODBC one,
            // therefore leaves SqlInfo at its defaults rather than at values set for an earlier
            // string.
            SqlInfo.ResetToDefaults();
            bool isOleDb = false, isAccess = false, isOdbc = false, isOracle = false, isMySql= false;
            // Uppercasing with the invariant culture makes the keyword and provider tests
            // case-insensitive and independent of the current culture.
            string cstr = this.ConnectionString.ToUpper(CultureInfo.InvariantCulture);
            int i = cstr.IndexOf("PROVIDER");
            if ( i== -1 ) 
                return;

            cstr = cstr.Trim();
            // Only the presence of an '=' is checked; the position found is not used, so the
            // provider tests below search the whole string, not just the Provider value.
            i = cstr.IndexOf("=");
            if (i == -1 )
                return;
            cstr = cstr.Trim();

            // The tests run in this order and the first hit wins, and a name appearing anywhere in
            // the string can match. Example: "Provider=SQLOLEDB;Data Source=srv" sets isOleDb and
            // takes the first branch below.
            if ( cstr.IndexOf("SQLOLEDB") != -1 )
                isOleDb = true;
            else if ( cstr.IndexOf("MICROSOFT.JET.OLEDB") != -1 )
                isAccess = true;
            else if ( cstr.IndexOf("MSDASQL") != -1 )
                isOdbc = true;
            else if ( cstr.IndexOf("MSDAORA") != -1 
                || cstr.IndexOf("ORAOLEDB") != -1 )
                isOracle = true;
            else if ( cstr.IndexOf("MYSQLPROV") != -1 ) 
                isMySql = true;

            if ( isOleDb ) 
            {
                // SQLOLEDB reads the new identity with SCOPE_IDENTITY() inside the insert command
                // and puts defaults in the INSERT values; C1SqlServerConnection applies these same
                // settings in SetDefault.
                SqlInfo.IdentityColumnLastValueSelect = "SELECT SCOPE_IDENTITY()";
                SqlInfo.IdentityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.InInsertCommand;
                SqlInfo.DefaultInInsertValues = true;
                return;
            }
            if ( isAccess ) 
            {
                // Jet escapes every name and reads the identity through @@IDENTITY, leaving the
                // retrieve mode at its default.
                SqlInfo.AlwaysEscapeNames = true;
                SqlInfo.IdentityColumnLastValueSelect = "SELECT @@IDENTITY";
                return;
            }
            // ODBC keeps every default.
            if ( isOdbc )
                return;
            if ( isOracle ) 
            {
                // Oracle gets Oracle syntax, double-quoted names, and an identity query on a
                // sequence CURRVAL whose text holds the %AUTOINCREMENTSEQUENCENAME% token where
                // the sequence name goes.
                SqlInfo.Syntax = SqlSyntaxEnum.Oracle;
                SqlInfo.NameQuote = SqlQuoteEnum.DoubleQuote;
                SqlInfo.IdentityColumnLastValueSelect = "SELECT %AUTOINCREMENTSEQUENCENAME%.CURRVAL FROM DUAL";
                SqlInfo.DefaultInInsertValues = true;
                return;
            }
            if ( isMySql ) 
            {
                // MySQL uses the single-quote name setting and LAST_INSERT_ID(). As the last
                // branch, it needs no return.
                SqlInfo.NameQuote = SqlQuoteEnum.SingleQuote;
                SqlInfo.IdentityColumnLastValueSelect = "SELECT LAST_INSERT_ID()";
            }
        }

        /// <summary>
        /// Locks on the class's Type so concurrent first reads build the table only once. Every
        /// later read also takes the lock before returning the shared table.
        /// </summary>
        static System.Collections.Hashtable SchemaColumnCountMappings
        {
            get
            {
                lock(typeof(C1OleDbConnection))
                {
                    if (schemaColumnCountMappings == null)
                    {
                        schemaColumnCountMappings = new Hashtable();
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Assertions, aRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Catalogs, cRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Character_Sets, catRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Check_Constraints, chRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Check_Constraints_By_Table, ckRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Collations, collRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Column_Domain_Usage, cdomRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Column_Privileges, cpRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Columns, columnsRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Constraint_Column_Usage, conColUsageRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Constraint_Table_Usage, conTabUsageRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.DbInfoLiterals, dbLiteralsCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Foreign_Keys, foreignKeysCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Indexes, indexesCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Key_Column_Usage, kcuRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Primary_Keys, pkRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Procedure_Columns, procColRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Procedure_Parameters, procParRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Procedures, procRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Provider_Types, ptRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Referential_Constraints, refConstRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Schemata, scRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Sql_Languages, slRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Statistics, statRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Constraints, tabConstRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Privileges, tabPrivRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Statistics, tabStatRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Tables, tabRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Tables_Info, tabInfoRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Translations, transRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Trustee, trusRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Usage_Privileges, usagePrivRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.View_Column_Usage, vcuRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.View_Table_Usage, vtuRestrictionCount);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Views, viewRestrictionCount);
                    }
                    return schemaColumnCountMappings;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int GetOleDbSchemaTableColumnCount(Guid schemaTableGuid)
        {
            // Hashtable returns null for a missing key, which becomes 0. Catalogs gives 1 and
            // Foreign_Keys gives 6, but DbInfoLiterals also gives 0, so a 0 result does not tell a
            // known GUID from an unknown one.
            object result = SchemaColumnCountMappings[schemaTableGuid];
            if (result == null)
                return 0;
            return (int)result;
        }

        ///<summary>
        /// Returns the connection type as inferred from connection class type (OleDb, etc.)
        /// </summary>
        public override ConnectionTypeEnum ConnectionType
        {
            get{return ConnectionTypeEnum.OleDb;}
        }

        protected internal override string GetInitialOleDbConnectionString
        {
            get { return CommonConst.strJetProvider; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ConnectionTypeName
        {
            get { return Messages.OleDbProviderName;}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type DataAdapterType
        {
            get { return typeof(System.Data.OleDb.OleDbDataAdapter);}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type CommandCompType
        {
            get { return typeof(System.Data.OleDb.OleDbCommand);}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type ConnectionCompType
        {
            get { return typeof(System.Data.OleDb.OleDbConnection);}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string NewSelectCommandName
        {
            get 
            {
                // Default name for the select command component of this connection type;
                // C1SqlServerConnection uses "sqlSelectCommand" instead.
                return "oleDbSelectCommand";
            }
        }

        override public string ConnectionStringDesc
        {
            get
            {
                bool isOleDb=false, isAccess=false, isOdbc=false, isOracle=false, isMySql = false;
                // Provider detection reads the uppercased base.ConnectionStringDesc, while the
                // early returns and the parser below use ConnectionString.
                string cstr = base.ConnectionStringDesc.ToUpper(CultureInfo.InvariantCulture);
                int i = cstr.IndexOf("PROVIDER");
                // With no PROVIDER keyword, the original-case ConnectionString is returned
                // unchanged.
                if ( i== -1 ) 
                    return ConnectionString;
                cstr = cstr.Trim();
                i = cstr.IndexOf("=");
                // With PROVIDER present but no '=', the uppercased, trimmed text is returned.
                if (i == -1 )
                    return cstr;
                cstr = cstr.Trim();
                // Same provider tests, in the same order, as InitSqlInfo, so the label and the SQL
                // settings agree on which provider a string names.
                if ( cstr.IndexOf("SQLOLEDB") != -1 )
                    isOleDb = true;
                else if ( cstr.IndexOf("MICROSOFT.JET.OLEDB") != -1 )
                    isAccess = true;
                else if ( cstr.IndexOf("MSDASQL") != -1 )
                    isOdbc = true;
                else if ( cstr.IndexOf("MSDAORA") != -1 
                        || cstr.IndexOf("ORAOLEDB") != -1 )
                    isOracle = true;
                else if ( cstr.IndexOf("MYSQLPROV") != -1 ) 
                    isMySql = true;

                string retStr = "";
                // The connection object is created only to parse ConnectionString; it is never
                // opened, and it is disposed once retStr is built.
                System.Data.IDbConnection con = this.CreateDBConnection();
                if ( con == null )
                    return ConnectionString;

                // Assigning the string makes OleDbConnection parse it, and a malformed string
                // makes the setter throw.
                con.ConnectionString = ConnectionString;
                System.Data.OleDb.OleDbConnection conn = con as OleDbConnection;
                if ( conn == null )
                    return ConnectionString;

                // Access and ODBC show the DataSource, while SQL Server, Oracle and MySQL show the
                // Database. Example: "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=app.mdb" gives
                // "Access:app.mdb".
                if (isAccess)
                {
                    retStr = "Access:" + conn.DataSource;
                }
                else if (isOleDb)
                {
                    retStr = "SQL Server:" + conn.Database;
                }
                else if (isOracle)
                {
                    retStr = "Oracle:" + conn.Database;
                }
                else if (isMySql)
                {
                    retStr = "MySQL:" + conn.Database;
                }
                else if (isOdbc)
                {
                    retStr = "ODBC:" + conn.DataSource;
                }
                con.Dispose();
                // An unrecognised provider leaves retStr empty, so the uppercased description is
                // shown instead.
                if (retStr.Length == 0)
                    retStr = cstr;

                return retStr;
            }
        }
    }
}
