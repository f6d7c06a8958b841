/*
 * Works out which kind of database server a connection talks to, and from that how the last
 * generated identity value should be read back. The concrete DbConnection comes from a derived
 * class, and the detected server type is cached until Invalidate clears it. Each identity setting
 * is resolved in a fixed order: detection from the server type when AutoDetect is on, otherwise a
 * base connection exposed through BaseConnectionInternal, otherwise the values stored on this
 * instance. A lazily built static table maps OLE DB schema GUIDs to integer counts for use
 * elsewhere in the assembly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Xml.Serialization;
using C1.C1DataExtender;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.C1DataExtender.SchemaExtender.Design;
using C1.C1DataExtender.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace C1.C1DataExtender.SchemaExtender
{
    /// <summary>
    /// Contains a base class for data connection extenders.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class DataConnectionExtenderBase : MarshalByValueComponent
    {
        #region Public section

        /// <summary>
        /// Returns the full marker of the sequence name.
        /// </summary>
        public const string SequenceNameMarkerFull = "%AUTOINCREMENTSEQUENCENAME%";
        /// <summary>
        /// Returns the brief marker of the sequence name.
        /// </summary>
        public const string SequenceNameMarkerBrief = "%%";

        /// <summary>
        /// Initializes a new instance of the <see cref="DataConnectionExtenderBase">DataConnectionExtenderBase</see> class.
        /// </summary>
        public DataConnectionExtenderBase()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether type of server and appropriate settings are detected automatically.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public virtual bool AutoDetect
        {
            get
            {
                return _autoDetect;
            }
            set
            {
                // Assigning the current value again is a no-op, so the cached server type survives
                // and is not needlessly re-detected.
                if (_autoDetect != value)
                {
                    _autoDetect = value;
                    // Invalidate is virtual, so turning detection on or off also clears any cache
                    // a derived class adds on top of the server type.
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets a select SQL statement to extract the last value of the identity column.
        /// </summary>
        [NotifyParentProperty(true)]
        public string IdentityColumnLastValueSelect
        {
            get
            {
                // Resolution order: auto-detect wins, then a base connection, then the stored
                // field. A base connection applies the same rules to itself, so a chain of
                // extenders resolves recursively to the first one that is auto-detecting or has no
                // base.
                return AutoDetectModeInternal ? AutoDetectedLastIdentitySelect : BaseConnectionInternal == null ? _identityColumnLastValueSelect : BaseConnectionInternal.IdentityColumnLastValueSelect;
            }
            set
            {
                // A null value is stored as a non-null string. The stored value is only read back
                // while AutoDetect is off and no base connection is present.
                _identityColumnLastValueSelect = NullHelper.ToNotNullString(value);
            }
        }

        /// <summary>
        /// Gets a value indicating how to extract the identity column's last value.
        /// </summary>
        [NotifyParentProperty(true)]
        public IdentityColumnRetrieveModeEnum IdentityColumnRetrieveMode
        {
            get
            {
                // Same three-step resolution as IdentityColumnLastValueSelect. For example, with
                // AutoDetect off and no base connection, the stored field is returned, which
                // defaults to AfterInsertCommand.
                return AutoDetectModeInternal ? AutoDetectedRetrieveMode : BaseConnectionInternal == null ? _identityColumnRetrieveMode : BaseConnectionInternal.IdentityColumnRetrieveMode;
            }
            set
            {
                // The value is kept even while auto-detection is on; it only takes effect once
                // AutoDetect is false and BaseConnectionInternal is null.
                _identityColumnRetrieveMode = value;
            }
        }

        #endregion

        #region ServerType

        /// <summary>
        /// Specifies the connection type.
        /// </summary>
        public enum ConnectionTypeEnum
        {
            /// <summary>
            /// Custom.
            /// </summary>
            Custom,

            /// <summary>
            /// OLEDB.
            /// </summary>
            OleDb,

            /// <summary>
            /// SQL Server.
            /// </summary>
            SqlServer,

            /// <summary>
            /// Oracle.
            /// </summary>
            Oracle,

            /// <summary>
            /// Microsoft OLEDB for Ordcle.
            /// </summary>
            MSOracle,

            /// <summary>
            /// Borland Data Provider Connection.
            /// </summary>
            BorlandDataProvider
        }

        /// <summary>
        /// Specifies the server type.
        /// </summary>
        public enum ServerTypeEnum
        {
            /// <summary>
            /// Microsoft SQL Server.
            /// </summary>
            MSSql,

            /// <summary>
            /// Microsoft Access.
            /// </summary>
            Access,

            /// <summary>
            /// Oracle.
            /// </summary>
            Oracle,

            /// <summary>
            /// MySQL Server.
            /// </summary>
            MySql,

            /// <summary>
            /// Unknown server.
            /// </summary>
            Unknown
        }

        /// <summary>
        /// Gets server type.
        /// </summary>
        public ServerTypeEnum ServerType
        {
            get
            {
                // Fills the cache on first use, and resets it whenever the derived class currently
                // reports no connection.
                PopulateServerTypeIfNeeded();
                // A missing connection and an unrecognized provider both surface as Unknown.
                return _serverType == null ? ServerTypeEnum.Unknown : _serverType.Value;
            }
        }

        #endregion

        #region Algorithms

        internal void InvalidateCache()
        {
            // Gives code elsewhere in the assembly a way to call the protected, virtual
            // Invalidate, so any derived-class caches are cleared as well.
            Invalidate();
        }

        /// <summary>
        /// Gets or sets if the parameters of DataConnectionExtender are defined automatically.
        /// </summary>
        protected bool AutoDetectModeInternal
        {
            get
            {
                // Kept separate from the virtual AutoDetect so the resolution logic reads one
                // protected property; it currently mirrors AutoDetect exactly.
                return AutoDetect;
            }
        }

        /// <summary>
        /// When ovrriden in derived class, gets <see cref="DataConnectionExtenderBase">DataConnectionExtenderBase</see>. 
        /// </summary>
        protected virtual DataConnectionExtenderBase BaseConnectionInternal
        {
            get
            {
                // In the base class there is never a base connection, so resolution falls straight
                // from auto-detection to the instance's own fields.
                return null;
            }
        }

        /// <summary>
        /// Invalidates cache and removes ServerType.
        /// </summary>
        protected virtual void Invalidate()
        {
            // Clearing the nullable makes the next ServerType read call GetServerType again
            // against whatever connection is current at that time.
            _serverType = null;
        }

        #endregion

        #region Internals

        internal static int GetSchemaColumnCount(Guid schemaGuid)
        {
            // Hashtable returns null for a key it does not hold, rather than throwing.
            object obj = SchemaColumnCountMappings[schemaGuid];
            // An unknown GUID yields 0, the same as the entries that are explicitly mapped to 0,
            // so callers cannot tell the two cases apart.
            return obj == null ? 0 : (int)obj;
        }

        private static Hashtable SchemaColumnCountMappings
        {
            get
            {
                // Both the null check and the construction happen inside the lock, so at most one
                // thread builds and fills the table.
                lock (typeof(DataConnectionExtenderBase))
                {
                    // The table is built on first access and is never rebuilt or modified
                    // afterwards.
                    if (schemaColumnCountMappings == null)
                    {
                        schemaColumnCountMappings = new Hashtable();

                        // Each Add uses a distinct OleDbSchemaGuid key. A duplicate key would make
                        // Hashtable.Add throw in the middle of initialization.
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Assertions, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Catalogs, 1);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Character_Sets, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Check_Constraints, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Check_Constraints_By_Table, 6);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Collations, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Column_Domain_Usage, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Column_Privileges, 6);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Columns, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Constraint_Column_Usage, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Constraint_Table_Usage, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.DbInfoLiterals, 0);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Foreign_Keys, 6);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Indexes, 5);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Key_Column_Usage, 7);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Primary_Keys, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Procedure_Columns, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Procedure_Parameters, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Procedures, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Provider_Types, 2);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Referential_Constraints, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Schemata, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Sql_Languages, 0);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Statistics, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Constraints, 7);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Privileges, 5);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Table_Statistics, 7);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Tables, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Tables_Info, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Translations, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Trustee, 4);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Usage_Privileges, 6);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.View_Column_Usage, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.View_Table_Usage, 3);
                        schemaColumnCountMappings.Add(OleDbSchemaGuid.Views, 3);
                    }
                }
                // Read outside the lock; by this point the field has already been assigned a fully
                // populated table.
                return schemaColumnCountMappings;
            }
        }

        #endregion

        #region Protected section

        /// <summary>
        /// When overriden in derived class, provides access to <see cref="System.Data.IDbConnection">IDbConnection</see> instance.
        /// </summary>
        protected internal abstract DbConnection DbConnection
        {
            // Derived classes decide where the connection comes from and whether it can change; a
            // null result means no server can be detected.
            get;
        }

        private void PopulateServerTypeIfNeeded()
        {
            // When no connection is available the cache is emptied instead of keeping a stale
            // type, so ServerType reports Unknown.
            if (DbConnection == null)
            {
                _serverType = null;
                return;
            }
            // Detection runs only once per cache lifetime; later calls reuse the value until
            // Invalidate clears it.
            if (_serverType == null)
            {
                // The property is read again here, so a derived getter that resolves the
                // connection lazily is invoked a second time.
                _serverType = GetServerType(DbConnection);
            }
        }

        private ServerTypeEnum GetServerType(DbConnection connection)
        {
            // This guards on the DbConnection property rather than on the connection argument.
            if (DbConnection == null)
            {
                return ServerTypeEnum.Unknown;
            }
            // Native client connection types are matched directly; only OleDbConnection requires
            // inspecting the connection string.
            if (connection is OracleConnection)
            {
                return ServerTypeEnum.Oracle;
            }
            else if (connection is SqlConnection)
            {
                return ServerTypeEnum.MSSql;
            }
            else if (connection is OleDbConnection)
            {
                // Parses the connection string so the Provider keyword can be read on its own.
                OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder(connection.ConnectionString);
                // Normalizes the provider name for prefix matching. For example, " sqloledb "
                // becomes "SQLOLEDB", which matches MSSqlProvider.
                string provider = NullHelper.ToNotNullString(builder.Provider).Trim().ToUpper(CultureInfo.InvariantCulture);
                // Prefix matching accepts versioned provider names that begin with a known name.
                // The branches are checked in order, and the first match wins.
                if (provider.StartsWith(MSSqlProvider))
                {
                    return ServerTypeEnum.MSSql;
                }
                else if (provider.StartsWith(AccessProvider))
                {
                    return ServerTypeEnum.Access;
                }
                else if (provider.StartsWith(OracleProvider) || provider.StartsWith(OraOLEDBProvider))
                {
                    return ServerTypeEnum.Oracle;
                }
                else if (provider.StartsWith(MySqlProvider))
                {
                    return ServerTypeEnum.MySql;
                }
            }
            // Reached for other connection classes and for OLE DB providers that match none of the
            // prefixes.
            return ServerTypeEnum.Unknown;
        }

        private string AutoDetectedLastIdentitySelect
        {
            get
            {
                // Reading ServerType here may trigger server detection and fill the cache.
                ServerTypeEnum serverType = ServerType;
                string returnValue = "";
                switch (serverType)
                {
                    case ServerTypeEnum.Access:
                        returnValue = "SELECT @@IDENTITY";
                        break;
                    case ServerTypeEnum.MSSql:
                        returnValue = "SELECT SCOPE_IDENTITY()";
                        break;
                    case ServerTypeEnum.MySql:
                        returnValue = "SELECT LAST_INSERT_ID()";
                        break;
                    case ServerTypeEnum.Oracle:
                        // The returned text contains SequenceNameMarkerFull where a sequence name
                        // belongs, rather than a real sequence name.
                        returnValue = "SELECT " + SequenceNameMarkerFull + ".CURRVAL FROM DUAL";
                        break;
                    default:
                        returnValue = "";
                        break;
                }
                return returnValue;
            }
        }

        private IdentityColumnRetrieveModeEnum AutoDetectedRetrieveMode
        {
            get
            {
                ServerTypeEnum serverType = ServerType;
                IdentityColumnRetrieveModeEnum returnValue;
                // Only MSSql maps to InInsertCommand. Every other server, including Unknown, gets
                // AfterInsertCommand.
                switch (serverType)
                {
                    case ServerTypeEnum.Access:
                        returnValue = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
                        break;
                    case ServerTypeEnum.MSSql:
                        returnValue = IdentityColumnRetrieveModeEnum.InInsertCommand;
                        break;
                    case ServerTypeEnum.MySql:
                        returnValue = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
                        break;
                    case ServerTypeEnum.Oracle:
                        returnValue = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
                        break;
                    default:
                        returnValue = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
                        break;
                }
                return returnValue;
            }
        }

        #endregion

        #region Serialization/Deserialization

        /// <summary>
        /// Found by name through the designer serialization convention; the value is persisted only
        /// when it is the one actually in effect and differs from the empty default.
        /// </summary>
        bool ShouldSerializeIdentityColumnLastValueSelect()
        {
            return !AutoDetectModeInternal && BaseConnectionInternal == null && !NullHelper.IsNullOrEmptyString(_identityColumnLastValueSelect);
        }

        bool ShouldSerializeIdentityColumnRetrieveMode()
        {
            // AfterInsertCommand matches the field initializer, so only a non-default manual
            // choice is written out.
            return !AutoDetectModeInternal && BaseConnectionInternal == null && _identityColumnRetrieveMode != IdentityColumnRetrieveModeEnum.AfterInsertCommand;
        }

        #endregion

        #region Fields

        /// <summary>
        /// The empty default is the value that ShouldSerializeIdentityColumnLastValueSelect treats
        /// as not needing to be persisted.
        /// </summary>
        private string _identityColumnLastValueSelect = "";
        private IdentityColumnRetrieveModeEnum _identityColumnRetrieveMode = IdentityColumnRetrieveModeEnum.AfterInsertCommand;
        /// <summary>
        /// Null means either not yet detected or invalidated; it is not the same as a cached
        /// Unknown.
        /// </summary>
        private Nullable<ServerTypeEnum> _serverType = null;
        /// <summary>
        /// Matches the DefaultValue(true) attribute on AutoDetect, so a fresh base instance starts
        /// in detection mode.
        /// </summary>
        private bool _autoDetect = true;
        #endregion

        #region Constants

        /// <summary>
        /// Shared by all instances and filled once under the type lock by
        /// SchemaColumnCountMappings.
        /// </summary>
        private static Hashtable schemaColumnCountMappings;

        /// <summary>
        /// The provider prefixes are uppercase because GetServerType uppercases the provider name
        /// with the invariant culture before comparing.
        /// </summary>
        private const string MSSqlProvider = "SQLOLEDB";
        private const string AccessProvider = "MICROSOFT.JET.OLEDB";
        private const string OracleProvider = "MSDAORA";
        private const string OraOLEDBProvider = "ORAOLEDB";
        private const string MySqlProvider = "MYSQLPROV";
        #endregion
    }
}
