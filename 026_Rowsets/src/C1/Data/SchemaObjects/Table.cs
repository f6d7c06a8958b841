using C1.Data;
using System.ComponentModel;
using C1.Util.Localization;
using System.Xml.Serialization;
using C1.Data.Designer;

namespace C1.Data.SchemaObjects
{
	/// <summary>
    /// Represents a table within a <see cref="C1.Data.SchemaObjects.Schema"/>.
	/// </summary>
	public abstract class Table : BaseTable
	{
		#region Variables
		private TableFieldCollection _tableFields;
		private DesignTimeInfo _designTimeInfo;
		private string _name = "";
		private TableUpdateLocateModeEnum _updateLocateMode = TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields;
		private TableUpdateRefreshModeEnum _updateRefreshMode = TableUpdateRefreshModeEnum.IfPossible;
		private bool _ignoreDeleteError = true;
		#endregion

		#region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Table"/> class with the specified database schema and user prototype.
        /// </summary>
		protected Table(Schema schema, C1DataRow userObjPrototype) : base(schema, userObjPrototype)
		{
			Initialize();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Table"/> class with the specified database schema.
        /// </summary>
		protected Table(Schema schema) : base(schema)
		{
			Initialize();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Table"/> class.
        /// </summary>
		protected Table() : base()
		{
			Initialize();
		}

        private void Initialize()
        {
        	// Design info and the field collection are created before the table registers with its
        	// schema, so anything reacting to Tables.Add sees a fully initialized table.
        	_designTimeInfo = new DesignTimeInfo();
			_designTimeInfo.Owner = this;
			_tableFields = new TableFieldCollection(this);

			// A table built with the parameterless constructor has no owner schema and is added to
			// none until AfterDeserialize assigns one.
			if(OwnerSchema != null)
				OwnerSchema.Tables.Add(this);
		}

        #endregion

        #region Overriding

		/// <summary>
		/// The <see cref="Name"/> of the Table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return _name;
		}

        /// <summary>
        /// Performs actions that should be done immediately after deserialization.
        /// </summary>
		protected internal virtual void AfterDeserialize(Schema schema)
		{
			// The owner schema is set before the fields are fixed up, so each field can reach the
			// schema through this table.
			this.OwnerSchema = schema;
			foreach(TableField tableField in _tableFields)
				tableField.AfterDeserialize(this);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the schema to which the table belongs.
        /// </summary>
        [LocalizedCategory("Schema"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocDescription("Table.Schema", "Gets the schema to which the table belongs."), Browsable(false)]
		public Schema Schema
		{
			get{return OwnerSchema;}
		}

        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
		[XmlAttribute, LocDescription("Table.Name", "Gets or sets the name of the table."), LocalizedCategory("Data")]
		public override string Name
		{
			get{return _name;}
			set
			{
				// The new name is stored first so the name-change handler reads the updated value.
				_name = value;
				SchemaManager.NotifyEntityNameChanged(this);
			}
		}

        /// <summary>
        /// Gets the collection of table fields.
        /// </summary>
		[LocalizedCategory("Data"), Browsable(false), LocDescription("Table.Fields", "Gets the collection of table fields.")]
        public TableFieldCollection Fields
		{
			get{return  _tableFields;}
		}

        /// <summary>
        /// Gets or sets a value specifying which field values participate in locating the database record for update.
        /// </summary>
        [LocalizedCategory("Update"), LocDescription("Table.UpdateLocateMode", "Gets or sets a value specifying which field values participate in locating the database record for update."), XmlAttribute, DefaultValue(TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields)]
		public virtual TableUpdateLocateModeEnum UpdateLocateMode
		{
			get { return _updateLocateMode; }
			set
			{
				_updateLocateMode = value;
				// OwnerSchema may be null here, for example during deserialization before
				// AfterDeserialize runs.
				SchemaManager.NotifyDirty(OwnerSchema);
			}
		}

        /// <summary>
        /// Gets or sets a value specifying how refresh after updating the database is done.
        /// </summary>
        [LocalizedCategory("Update"), XmlAttribute, DefaultValue(TableUpdateRefreshModeEnum.IfPossible), LocDescription("Table.UpdateRefreshMode", "Gets or sets a value specifying how refresh after updating the database is done.")]
		public virtual TableUpdateRefreshModeEnum UpdateRefreshMode
		{
			get { return _updateRefreshMode; }
			set
			{
				_updateRefreshMode = value;
				SchemaManager.NotifyDirty(OwnerSchema);
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the absence of a record to delete
        /// in the database is interpreted as an error.
        /// </summary>
        [LocalizedCategory("Update"), DefaultValue(true), LocDescription("Table.IgnoreDeleteError", "Gets or sets a value indicating whether the absence of a record to delete in the database is interpreted as an error."), XmlAttribute]
		public virtual bool IgnoreDeleteError
		{
			get { return _ignoreDeleteError; }
			set
			{
				_ignoreDeleteError = value;
				SchemaManager.NotifyDirty(OwnerSchema);
			}
		}

        /// <summary>
        /// Gets the names of key fields in the table.
        /// </summary>
        /// <remarks>Key fields are enumerated using commas as separators.</remarks>
        public override string PrimaryKey
		{
            get
            {
                // Joins primary-key field names in collection order, e.g. fields Id and Code both
                // marked as keys give "Id, Code"; no key fields give an empty string.
                string key = "";
                foreach (TableField  field in _tableFields)
                    if (field.PrimaryKey)
                    {
                        if (key.Length != 0)
							key += ", ";
                        key += field.Name;
                    }
                return key;
			}
		}

		/// <summary>
		/// Gets or sets the table design information.
		/// </summary>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public DesignTimeInfo DesignInfo
		{
			get
			{
				return _designTimeInfo;
			}
			// Copies only position and size into the existing instance, so its Owner link to this
			// table is kept; a null value throws NullReferenceException.
			set
			{
				_designTimeInfo.Left = value.Left;
				_designTimeInfo.Top = value.Top;
				_designTimeInfo.Width = value.Width;
				_designTimeInfo.Height = value.Height;
			}
		}

		#endregion
    }
}
