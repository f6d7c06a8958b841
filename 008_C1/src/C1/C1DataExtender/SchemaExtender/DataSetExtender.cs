using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;

using C1.C1DataExtender;
using C1.C1DataExtender.Design;
using C1.C1DataExtender.SchemaExtender.Design;

namespace C1.C1DataExtender.SchemaExtender
{
    /// <summary>
    /// Contains information about data extension features and structure,
    /// allows to apply appropriate data extenders in future, contains runtime information about the processing.
    /// </summary>
    /// <remarks>
    /// The settings must be applied before opening a <see cref="DataSet"/> to have an effect.
    /// </remarks>
    [ToolboxItem(false)]
    [Designer(typeof(SchemaExtenderHost), typeof(IRootDesigner))]
    public class DataSetExtender : Component, ISupportInitialize
    {
        private DataSet _dataSet;
        private readonly C1SchemaTableCollection _tables;
        private readonly DefaultColumnStyles _styleHost;
        /// <summary>
        /// Set between ISupportInitialize.BeginInit and EndInit. While it is true, ApplyDataSet
        /// leaves the rebuild to EndInit.
        /// </summary>
        private bool _initializing = false;
        private SchemaExtenderHost _rootDesigner;
        private bool _defaultsSaved = false;
        private readonly DataSetConnectionCollection _connectionInfos;
        private string _dataSetName = "";

        /// <summary>
        /// Initializes a new instance of <see cref="DataSetExtender">DataSetExtender</see> class.
        /// </summary>
        public DataSetExtender()
        {
            _tables = new C1SchemaTableCollection(this);
            _styleHost = new DefaultColumnStyles(this);
            _connectionInfos = new DataSetConnectionCollection(this);
        }

        #region Public section

        #region Data source

        /// <summary>
        /// Optional map from table to adapter, supplied through ApplyDataSet. When it is null,
        /// DataUtils.FindDataAdapter is used per table instead.
        /// </summary>
        private Dictionary<DataTable, DbDataAdapter> _tableAdapters;

        /// <summary>
        /// Gets or sets the DataSet's name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Editor(typeof(TypedDataSetNamesEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [DisplayName("DataSet")]
        public string DataSetName
        {
            get
            {
                return _dataSetName;
            }
            set
            {
                // Null counts as empty. An empty name detaches the data set together with its
                // adapter map.
                string name = NullHelper.ToNotNullString(value);
                if (_dataSetName != name)
                {
                    if (name == "")
                    {
                        _dataSetName = "";
                        ApplyDataSet(null, null);
                        return;
                    }

                    // The type is looked up before any field changes, so an unknown name throws
                    // and leaves the current name and data set as they were.
                    Type type = GetDataSetType(name);
                    if (type == null)
                    {
                        throw new ArgumentException(RootDesigner == null ? "Typed DataSet with the specified name is not found." : "Typed DataSet with the specified name is not found. Try to rebuild your project to resolve the problem.");
                    }
                    // The typed DataSet needs a public parameterless constructor. Every name
                    // change creates a fresh instance and drops any adapter map.
                    DataSet dataSet = (DataSet)Activator.CreateInstance(type);
                    _dataSetName = name;
                    ApplyDataSet(dataSet, null);
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="DataSet"/> the schema information is related to.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataSet DataSet
        {
            get
            {
                return _dataSet;
            }
        }

        #endregion

        #region Data Extension Information

        /// <summary>
        ///		<para>Returns a collection that contains information about extended <see cref="DataTable">DataTable</see> objects of the <see cref="DataSet">DataSet</see>.</para>
        /// </summary>
        /// <returns>
        ///		<para>A <see cref="C1SchemaTableCollection">C1SchemaTableCollection</see> object that represents the collection of <see cref="DataTableExtender">DataTableExtender</see> objects that contain
        ///		information about the extended tables in the <see cref="DataSet">DataSet</see>.</para>
        /// </returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public C1SchemaTableCollection Tables
        {
            get
            {
                return _tables;
            }
        }

        /// <summary>
        /// Gets an <see cref="DataSchemaColumnStyleCollection">DataSchemaColumnStyleCollection</see> that is used to define look-up presentation settings for <see cref="DataColumn">DataColumn</see> objects. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataSchemaColumnStyleCollection ColumnStyles
        {
            get
            {
                return (DataSchemaColumnStyleCollection)ColumnStyleHost.GetGlobalStyles();
            }
        }

        /// <summary>
        /// Gets an <see cref="ColumnStyleRuleCollection">ColumnStyleRuleCollection</see> collection that is used to define the rules of applying <see cref="ColumnStyle">ColumnStyle</see> objects to columns having specific properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColumnStyleRuleCollection ColumnStyleRules
        {
            get
            {
                return ColumnStyleHost.GetRules();
            }
        }

        /// <summary>
        /// Gets the connection info.
        /// </summary>
        /// <returns>A <see cref="DataSetConnectionCollection">DataSetConnectionCollection</see>.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataSetConnectionCollection ConnectionInfos
        {
            get
            {
                return _connectionInfos;
            }
        }

        #endregion

        #endregion

        #region Protected section

        #region Data source

        /// <summary>
        /// Sets a value indicating whether the schema has the default settings.
        /// </summary>
        /// <remarks>
        /// The designer uses this option to decide whether scheme persistance is needed or not.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DefaultsSaved
        {
            get
            {
                return _defaultsSaved;
            }
            set
            {
                _defaultsSaved = true;
            }
        }

        internal event EventHandler SchemaChanged;

        internal DefaultColumnStyles ColumnStyleHost
        {
            get
            {
                return _styleHost;
            }
        }

        /// <summary>
        /// Gets or sets the designer of the extender's parent.
        /// </summary>
        internal SchemaExtenderHost RootDesigner
        {
            get
            {
                return _rootDesigner;
            }
            set
            {
                _rootDesigner = value;
            }
        }

        private bool _designerInitializing;

        internal bool DesignerInitializing
        {
            get
            {
                return _designerInitializing;
            }
            set
            {
                _designerInitializing = value;
            }
        }
        internal Dictionary<DataTable, DbDataAdapter> TableAdapters
        {
            get { return _tableAdapters; }
        }

        internal void ApplyDataSet(DataSet dataSet, Dictionary<DataTable, DbDataAdapter> tableAdapters)
        {
            // Reference comparison: passing the same data set and map again does nothing.
            if (_dataSet != dataSet || _tableAdapters != tableAdapters)
            {
                _dataSet = dataSet;
                _tableAdapters = tableAdapters;
                // During initialization the rebuild is left to EndInit, which runs it once all
                // settings are loaded.
                if (!Initializing)
                {
                    RebuildTables();
                }
            }
        }

        internal void RebuildTables()
        {
            if (DataSet != null)
            {
                // Existing extenders are placed at the position of their table in the data set.
                // Extenders whose table is gone are dropped, and if two share a table name the
                // later one wins. The rebuilt list follows the data set's table order.
                DataTableExtender[] oldTables = new DataTableExtender[DataSet.Tables.Count];
                foreach (DataTableExtender sch in Tables)
                {
                    int index = DataSet.Tables.IndexOf(sch.DataTableName);
                    if (index != -1)
                    {
                        oldTables[index] = sch;
                    }
                }

                // Clear detaches every extender from this owner; Add below attaches it again.
                Tables.Clear();
                for (int i = 0; i < oldTables.Length; i++)
                {
                    DataTableExtender sch = oldTables[i];
                    bool newSchV = sch == null;
                    if (newSchV)
                    {
                        // A table without a kept extender gets a new one named after the table.
                        sch = new DataTableExtender();
                        sch.DataTableName = DataSet.Tables[i].TableName;
                    }

                    Tables.Add(sch);
                    // Columns are synchronized only after Add, when the extender is already
                    // attached to this owner.
                    sch.SyncColumns();

                    // Resolving the connection relies on the extender being attached, which Add
                    // above ensured.
                    if (sch.ConnectionInfo.DbConnection != null)
                    {
                        string connectionString = sch.ConnectionInfo.DbConnection.ConnectionString;
                        // One DataSetConnectionExtender is kept per distinct connection string.
                        // For example, three tables on the same string share one entry.
                        int index = (ConnectionInfos.IndexOfConnectionString(connectionString));
                        if (index < 0)
                        {
                            DataSetConnectionExtender newConnection = new DataSetConnectionExtender();
                            newConnection.RepresentsDataSetConnection = connectionString;
                            index = (ConnectionInfos.Add(newConnection));
                        }
                        // Only new extenders are linked to the shared connection; kept extenders
                        // keep their own BaseConnection setting.
                        if (newSchV)
                        {
                            sch.ConnectionInfo.BaseConnection = ConnectionInfos[index];
                        }
                    }
                }
                // Raised only after a rebuild. With no data set nothing is rebuilt or raised.
                OnSchemaChanged();
            }
        }

        /// <summary>
        /// Returns <see cref="DataColumnExtender"/> for given <see cref="DataColumn"/>.
        /// </summary>
        /// <param name="column">DataColumn.</param>
        /// <returns>A <see cref="DataColumnExtender"/> that corresponds to the specified <see cref="DataColumn"/>.</returns>
        internal DataColumnExtender GetColumnExtender(DataColumn column)
        {
            // Returns null when the column is detached or its table has no extender. The table
            // name lookup ignores case.
            if (column == null || column.Table == null)
            {
                return null;
            }
            DataTableExtender table = Tables[column.Table.TableName];
            if (table == null)
            {
                return null;
            }
            return table.Columns[column.ColumnName];
        }

        #endregion

        #endregion

        #region Implementation

        #region Initialization

        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
            ColumnStyleHost.Initialize();
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            ColumnStyleHost.Refresh();
            DefaultsSaved = true;
            // A data set applied during initialization is rebuilt once here.
            if (DataSet != null)
            {
                RebuildTables();
            }
        }

        internal bool Initializing
        {
            get
            {
                return _initializing;
            }
        }

        private void OnSchemaChanged()
        {
            if (SchemaChanged != null)
            {
                SchemaChanged(this, new EventArgs());
            }
        }

        private Type GetDataSetType(string typeName)
        {
            // At design time the root designer resolves the name; otherwise TypeLocator does. Both
            // are limited to types derived from DataSet.
            if (RootDesigner != null)
            {
                return RootDesigner.GetType(typeName, typeof(DataSet));
            }
            else
            {
                return TypeLocator.FindType(typeName, true, typeof(DataSet));
            }
        }

        #endregion

        #endregion 
    }
}
