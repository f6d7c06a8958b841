using System;
using System.Data;
using System.ComponentModel;
using C1.Data;
using C1.Util.Localization;
using System.Xml.Serialization;
using C1.Data.Designer;

namespace C1.Data.SchemaObjects
{
	/// <summary>
    /// Represents a table stored in a datasource (typically in a database) within a <see cref="C1.Data.SchemaObjects.Schema"/>.
	/// </summary>
	public class DbTable : SimpleTable
	{
		#region Variables
		private Connection _connection;
		private string _tableName = "";
		private string _connectionName = "";
		private DataModeEnum _dataMode;
		private string _selectCommandText = "";
		private CommandTypeEnum _selectCommandType;
		private IDbDataAdapter _adapter;
        #endregion

        #region construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DbTable"/> class with the specified database schema and user prototype.
        /// </summary>
        public DbTable(Schema schema, C1DataRow userObjPrototype)  : base(schema, userObjPrototype)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="DbTable"/> class with the specified database schema.
        /// </summary>
        public DbTable(Schema schema)  : base(schema)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="DbTable"/> class.
        /// </summary>
        public DbTable() : base()
        {}
#endregion

        #region Field retrieval

        /// <summary>
        /// Retrieves the table fields from the database.
        /// </summary>
        public void RetrieveFields()
		{
			// Without a connection there is nothing to query, so the call silently does nothing.
			if(this.Connection == null)
				return;
            C1.Data.Design.SchemaImporter.RetrieveFields(this, true);
		}
        #endregion

		#region Overriding Table

        /// <summary>
        /// Performs actions that should be done immediately after deserialization.
        /// </summary>
        protected internal override void AfterDeserialize(Schema schema)
		{
			// Base runs first so OwnerSchema is set before connections are looked up.
			base.AfterDeserialize(schema);
			// The stored connection name is resolved against the schema's connections; an unknown
			// name leaves the connection unchanged, usually null.
			if(OwnerSchema != null
                && (OwnerSchema.Connections.IndexOf(_connectionName) != -1))
                _connection = OwnerSchema.Connections[_connectionName];
		}
        #endregion

        #region Public Properties Connection

        /// <summary>
        /// Gets or sets the Connection object used for the table.
        /// </summary>
        [LocalizedCategory("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocDescription("DbTable.Connection", "Gets or sets the Connection object used for the table.")]
        public Connection Connection
        {
            get { return _connection; }
			set
			{
				_connection = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
        }

        /// <summary>
        /// Gets or sets the name of the Connection object used for the table.
        /// </summary>
        [Browsable(false), XmlAttribute, EditorBrowsable(EditorBrowsableState.Never)]
        public string ConnectionName
        {
			get
			{
				// The getter reports the live connection's name, not the value last assigned, so a
				// name set here is visible only after AfterDeserialize resolves it.
				if (_connection != null)
					return _connection.Name;
				else
					return "";
			}
			set
			{
				// Only records the name for later resolution; it does not change Connection or
				// mark the schema dirty.
				_connectionName = value;
            }
        }
		#endregion

		#region Public Properties Source

        /// <summary>
        /// Gets or sets the name of a database table on which the table is based.
        /// </summary>
        [XmlAttribute, LocalizedCategory("Data"), LocDescription("DbTable.DbTableName", "Gets or sets the name of a database table on which the table is based.")]
        public string DbTableName
        {
			get { return _tableName; }
			set
			{
				_tableName = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
        }

        /// <summary>
        /// Gets or sets the table data mode.
        /// </summary>
        [LocalizedCategory("Data"), LocDescription("DbTable.DataMode", "Gets or sets the table data mode."), XmlAttribute, DefaultValue(DataModeEnum.Bound)]
		public DataModeEnum DataMode
		{
			get { return _dataMode; }
			set
			{
				_dataMode = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

        /// <summary>
        /// Gets or sets the command text for fetching data used in DataMode = SqlBased.
        /// </summary>
        [LocalizedCategory("Data"), LocDescription("DbTable.SelectCommandText", "Gets or sets the command text for fetching data used in DataMode = SqlBased."), XmlAttribute,
            DefaultValue("")]
		public string SelectCommandText
		{
			get { return _selectCommandText; }
			set
			{
				_selectCommandText = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

        /// <summary>
        /// How to interpret SelectCommandText in DataMode = SqlBased.
        /// </summary>
        [XmlAttribute, LocalizedCategory("Data"), LocDescription("DbTable.SelectCommandType", "How to interpret SelectCommandText in DataMode = SqlBased."),
            DefaultValue(CommandTypeEnum.Text)]
		public CommandTypeEnum SelectCommandType
		{
			get { return _selectCommandType; }
			set
			{
				_selectCommandType = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
        }

        /// <summary>
        /// Gets the data adapter that can be used for manual manipulations with table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDbDataAdapter DataAdapter
        {
			get { return _adapter; }
			// Not serialized and does not mark the schema dirty, since it is a runtime object
			// rather than part of the schema.
			set { _adapter = value; }
		}
		#endregion
	}
}
