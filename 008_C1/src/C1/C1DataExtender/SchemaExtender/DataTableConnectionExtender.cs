using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Xml.Serialization;
using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender.Design;
using C1.C1DataExtender.Design;

namespace C1.C1DataExtender.SchemaExtender
{
    /// <summary>
    /// 	<para>Contains information about data extension parameters specific to a <see cref="DataTable">DataTable</see> component.</para>
    /// </summary>
    /// <seealso cref="C1.C1DataExtender.SchemaExtender.DataTableExtender">DataTableExtender Class</seealso>
    /// <seealso cref="SchemaExtender.DataTableExtender.ConnectionInfo">DataTableExtender.ConnectionInfo Property</seealso>
    [DesignerSerializer(typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
    public class DataTableConnectionExtender:DataConnectionExtenderBase
    {
        #region Initializing
        /// <summary>
        /// Initializes <see cref="DataTableSchemaConnection">SchemaTable</see> with 
        /// the specified <see cref="DataTableExtender">DataTableExtender</see>.
        /// </summary>
        /// <param name="owner">An instance of <see cref="DataTableExtender">DataTableExtender</see></param>
        internal DataTableConnectionExtender(DataTableExtender owner)
        {
            // The owner gives access to the data table and its DataSetExtender, and it never
            // changes afterwards.
            if (owner == null)
            {
                throw new ArgumentNullException();
            }
            _owner = owner;
            // Table-level connections start with auto-detection off, matching DefaultValue(false)
            // below, while the base class starts with true. The base setter is called so the
            // override's link clearing does not run.
            base.AutoDetect = false;
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether type of server and appropriate settings are detected automatically.
        /// </summary>
        [DefaultValue(false)]
        public override bool AutoDetect
        {
            get
            {
                return base.AutoDetect;
            }
            set
            {
                if (AutoDetect != value)
                {
                    // Turning auto-detection on drops the base connection link; the getters ignore
                    // that link anyway while auto-detection is on.
                    if (value) _baseConnection = null;
                    base.AutoDetect = value;
                }
            }
        }

        #region Main section

        /// <summary>
        /// Gets or sets base <see cref="DataSetConnectionExtender">DataSetConnectionExtender</see>, 
        /// which cantains major information about connection.
        /// </summary>
        [Editor(typeof(SchemaBaseConnectionNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataSetConnectionExtender BaseConnection
        {
            get
            {
                // Resolved lazily from the stored name, because during loading the name can be set
                // before the DataSetExtender or its connection list is available. Once found, the
                // object is cached.
                if (_baseConnection == null && !NullHelper.IsNullOrEmptyString(_baseConnectionName) && SchemaTable.DataSchema != null)
                {
                    _baseConnection = SchemaTable.DataSchema.ConnectionInfos[_baseConnectionName];
                }
                return _baseConnection;
            }
            set
            {
                if (_baseConnection != value)
                {
                    _baseConnection = value;
                    // An assigned object replaces any pending name.
                    _baseConnectionName = "";
                    if(value != null)
                    {
                        // A linked base connection takes effect only with auto-detection off. The
                        // cached state is dropped whether or not AutoDetect changes.
                        AutoDetect = false;
                        Invalidate();
                    }
                    else
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// <para>Specifies the name of data extender connection.</para>
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string BaseConnectionNameStored
        {
            get
            {
                // This is the persisted form of the link: the linked object's name when it is
                // resolved, otherwise the pending name.
                if (_baseConnection != null)
                {
                    return _baseConnection.ConnectionName;
                }
                else
                {
                    return _baseConnectionName;
                }
            }
            set
            {
                string val = NullHelper.ToNotNullString(value);
                if (_baseConnectionName != val)
                {
                    bool foundConnectionInfo = false;
                    // The name is resolved at once when possible. Otherwise it is kept and
                    // BaseConnection retries on read. An empty name clears the link.
                    if (val != "" && SchemaTable.DataSchema != null)
                    {
                        DataSetConnectionExtender ci = SchemaTable.DataSchema.ConnectionInfos[val];
                        if (ci != null)
                        {
                            _baseConnection = ci;
                            _baseConnectionName = "";
                            foundConnectionInfo = true;
                        }
                    }
                    if (!foundConnectionInfo)
                    {
                        _baseConnection = null;
                        _baseConnectionName = val;
                    }
                    Invalidate();
                }
            }
        }
        #endregion

        private DataSet DataSet
        {
            get
            {
                if (SchemaTable.DataTable != null)
                {
                    return SchemaTable.DataTable.DataSet;
                }
                else
                {
                    return null;
                }
            }
        }

        #region Internals
        /// <summary>
        /// Gets or sets the name of the data extension table.
        /// </summary>
        internal string DataTableName
        {
            get
            {
                return _dataTableName;
            }
            set
            {
                string val = NullHelper.ToNotNullString(value);
                if (_dataTableName != val)
                {
                    _dataTableName = val;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="DataTable">DataTable</see>, which corresponds to current Schema table info object.
        /// </summary>
        /// <returns>A <see cref="DataTable">DataTable</see> if the corresponding object was found; otherwise, Null 
        /// (Nothing in Visual Basic).</returns>
        internal DataTable DataTable
        {
            get
            {
                // Null when the owner has no data set yet or no table name is set.
                if (DataSet == null || NullHelper.IsNullOrEmptyString(DataTableName))
                {
                    return null;
                }
                else
                {
                    return DataSet.Tables[DataTableName];
                }
            }
        }

        #endregion

        #region Protected section
        /// <summary>
        /// Gets the connection object associated with the DataTable being current for connection info object.
        /// </summary>
        /// <returns>
        /// An <see cref="IDbConnection">IDbConnection</see>
        /// if any is associated; otherwise, Null (Nothing in Visual Basic).
        /// </returns>
        /// 
        protected internal override DbConnection DbConnection
        {
            get
            {
                // The connection is cached once found; Invalidate clears it.
                _PopulateDbConnection();
                return _connection;
            }
        }
        #endregion

        #region Implementation

        #region Invalidating
        /// <summary>
        /// Removes the cached server type and connection.
        /// </summary>
        protected override void Invalidate()
        {
            base.Invalidate();
            // Dropping the connection along with the server type makes both be found again on next
            // use.
            _connection = null;
        }
        #endregion

        #region Auto Detection

        protected override DataConnectionExtenderBase BaseConnectionInternal
        {
            get
            {
                // Lets the base class take its identity settings from the linked data-set
                // connection.
                return BaseConnection;
            }
        }

        #endregion

        #region Connections resolution
        private void _PopulateDbConnection()
        {
            // A failed lookup leaves _connection null, so it is retried on every read.
            if (_connection != null)
            {
                return;
            }

            DataTable dataTable = this.DataTable;
            if (dataTable == null)
            {
                return;
            }

            DataSetExtender dataSchema = this.SchemaTable.DataSchema;
            DbDataAdapter dataAdapter = null;
            if (dataSchema != null)
            {
                // An adapter map given to ApplyDataSet takes priority, and an adapter is searched
                // for only without one. Without a DataSetExtender there is no adapter and so no
                // connection.
                if (dataSchema.TableAdapters != null)
                {
                    dataSchema.TableAdapters.TryGetValue(this.DataTable, out dataAdapter);
                }
                else
                {
                    dataAdapter = DataUtils.FindDataAdapter(dataTable);
                }
            }
            if (dataAdapter == null || dataAdapter.SelectCommand == null)
            {
                return;
            }
            // The connection comes from the adapter's select command; an adapter without one
            // yields no connection.
            _connection = dataAdapter.SelectCommand.Connection;
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Gets the <see cref="SchemaTable">SchemaTable</see> this 
        /// <see cref="SchemaTableConnection">SchemaTableConnection</see> belongs to.
        /// </summary>
        internal DataTableExtender SchemaTable
        {
            get
            {
                return _owner;
            }
        }

        private readonly DataTableExtender _owner;
        private string _dataTableName = "";

        private DbConnection _connection;
        private DataSetConnectionExtender _baseConnection;
        private string _baseConnectionName = "";

        #endregion
    }
}
