using System;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Web;
using System.Xml;
using System.Xml.Serialization;

using System.Windows.Forms;

using C1.Data.SchemaObjects;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Represents a field in a table that is directly related to the database table.
	/// </summary>
	public class DbTableField : TableField
	{
		/// <summary>
		/// Constructs a <see cref="DbTableField"/> object.
		/// </summary>
		/// <param name="table">The table to be related with this field.</param>
		public DbTableField(Table table) : base(table)
		{
		}
		/// <summary>
		/// Constructs a <see cref="DbTableField"/> object.
		/// </summary>
		public DbTableField() : base ()
		{
		}

		/// <summary>
		/// Gets a value indicating whether the column is bound.
		/// </summary>
		public override bool Bound
		{
			// Every database table field maps directly to a database column, so it is always
			// bound.
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the name of the database field this column is based on.
		/// </summary>
		[XmlAttribute]
		[C1.Util.Localization.LocalizedDescription("DbTableField.DbFieldName", "Gets or sets the name of the database field this field is based on.")]
		[C1.Util.Localization.LocalizedCategory("Data")]
		public string DbFieldName 
		{
			get
			{
				return m_dbFieldName;
			}
			set 
			{
				m_dbFieldName = value;
				// Each settable option below notifies the schema so dependent schema state
				// reflects the change.
				SchemaManager.NotifySchemaChanged(OwningSchema);
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the field value in the database can be changed.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[XmlAttribute]
		[C1.Util.Localization.LocalizedDescription("DbTableField.DataSourceReadOnly", "Gets or sets the value indicating whether the field value in the database can be changed.")]
		[C1.Util.Localization.LocalizedCategory("Data")]
		public bool DataSourceReadOnly 
		{
			get
			{
				return m_dataSourceReadOnly;
			}
			set 
			{
				m_dataSourceReadOnly = value;
				SchemaManager.NotifySchemaChanged(OwningSchema);
            }
		}

		[Browsable(false)]
		public override bool EffectiveReadOnlyUnlessNew 
		{
			get 
			{
				// A database value that is read-only, or that the server generates (Server or
				// ClientAndServer auto-increment), cannot be written on an existing row, so either
				// rule wins over the base setting.
				if (DataSourceReadOnly ||
					AutoIncrement == AutoIncrementEnum.Server || AutoIncrement == AutoIncrementEnum.ClientAndServer)
				{
					return true;
				}
				return base.EffectiveReadOnlyUnlessNew;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field value is sent to the database
		/// (to the server) for insert.
		/// </summary>
		[XmlAttribute]
		[System.ComponentModel.DefaultValue(false)]
		[C1.Util.Localization.LocalizedDescription("DbTableField.InsertIgnore", "Gets or sets a value indicating whether the field value is sent to the database (to the server) for insert.")]
		[C1.Util.Localization.LocalizedCategory("Update")]
		public bool InsertIgnore
		{
			get { return m_insertIgnore; }
			set
			{
				m_insertIgnore = value;
				SchemaManager.NotifySchemaChanged(OwningSchema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field value is sent to the database
		/// (to the server) for update.
		/// </summary>
		[XmlAttribute]
		[System.ComponentModel.DefaultValue(false)]
		[C1.Util.Localization.LocalizedDescription("DbTableField.UpdateIgnore", "Gets or sets a value indicating whether the field value is sent to the database (to the server) for update.")]
		[C1.Util.Localization.LocalizedCategory("Update")]
		public bool UpdateIgnore
		{
			get
			{
				return m_updateIgnore;
			}
			set 
			{
				m_updateIgnore = value;
				SchemaManager.NotifySchemaChanged(OwningSchema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field value is used to locate
		/// the database record that is going to be updated.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[XmlAttribute]
		[C1.Util.Localization.LocalizedDescription("DbTableField.UpdateLocate", "Gets or sets a value indicating whether the field value is used to locate the database record that is going to be updated.")]
		[C1.Util.Localization.LocalizedCategory("Update")]
		public bool UpdateLocate
		{
			get
			{
				return m_updateLocate;
			}
			set 
			{
				m_updateLocate = value;
				SchemaManager.NotifySchemaChanged(OwningSchema);
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether the field value is set in the database record.
		/// </summary>
		[System.ComponentModel.DefaultValue(FieldUpdateSetModeEnum.IfChanged)]
		[XmlAttribute]
		[C1.Util.Localization.LocalizedDescription("DbTableField.UpdateSet", "Gets or sets a value indicating whether the field value is set in the database record.")]
		[C1.Util.Localization.LocalizedCategory("Update")]
		public FieldUpdateSetModeEnum UpdateSet
		{
			get
			{
				return m_updateSet;
			}
			set
			{
				m_updateSet = value;
				SchemaManager.NotifySchemaChanged(OwningSchema);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field value 
		/// is refreshed, retrieved from the database
		/// after updating the database record. 
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[XmlAttribute]
		[C1.Util.Localization.LocalizedDescription("DbTableField.UpdateRefresh", "Gets or sets a value indicating whether the field value is refreshed, retrieved from the database after updating the database record.")]
		[C1.Util.Localization.LocalizedCategory("Update")]
		public bool UpdateRefresh 
		{
			get
			{
				return m_updateRefresh;
			}
			set 
			{
				m_updateRefresh = value;
				SchemaManager.NotifySchemaChanged(OwningSchema);
			}
		}

		#region private properties

		private bool m_dataSourceReadOnly = false;
		private bool m_insertIgnore = false;
		private bool m_updateIgnore = false;
		private string m_dbFieldName = "";
		private bool m_updateLocate = true;
		FieldUpdateSetModeEnum m_updateSet = FieldUpdateSetModeEnum.IfChanged;
		private bool m_updateRefresh = true;

		#endregion
	}


    /// <summary>
    /// Represents a table field that is based on something other than database field.
    /// For example a section of the hierarchical query or an outer join.
    /// </summary>
    public class CompositeTableField : TableField
    {
        /// <summary>
        /// Constructs a <see cref="CompositeTableField"/> object.
        /// </summary>
        /// <param name="table">CompositeTable object that is the owner.</param>
        public CompositeTableField(CompositeTable table) : base(table)
        {
        }
        /// <summary>
        /// Constructs a <see cref="CompositeTableField"/> object.
        /// </summary>
        public CompositeTableField() : base()
        {
        }

        internal CompositeTableField(CompositeTable table, string fieldName) : base(table, fieldName)
        {
        }

		protected internal override void AfterDeserialize(SchemaObjects.Table entity)
		{
			base.AfterDeserialize (entity);

			if (Table == null)
				return;

			// The view and field names captured during deserialization are resolved here; if
			// either name is not found, the field stays unbound (null) rather than failing.
			CompositeTableDef compositeTableDef = ((CompositeTable)Table).CompositeTableDef;
			if (compositeTableDef != null && compositeTableDef.TableViews.IndexOf(m_refTableViewName)!=-1)
			{
				TableView tableView = compositeTableDef.TableViews[m_refTableViewName];
				if (tableView.Fields.IndexOf(m_refTableViewFieldName)!=-1)
					m_tableViewField = tableView.Fields[m_refTableViewFieldName];
			}
			// RefField is updated even when resolution failed, so it never points to a field left
			// over from an earlier binding.
			RefField = m_tableViewField;
		}


		/// <summary>
		/// Gets or sets the table view field on which this field is based.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1.Util.Localization.LocalizedDescription("CompositeTableField.TableViewField", "Gets or sets the table view field on which this field is based.")]
		[C1.Util.Localization.LocalizedCategory("Data")]
		public TableViewField TableViewField
		{
			get
			{
				return m_tableViewField;
			}
			set
			{
				// A view field from another diagram would tie this field to rows that this
				// composite table never loads.
				if (value != null && value.TableView.Diagram != ((CompositeTable)Table).CompositeTableDef)
					throw new ArgumentException(ErrorMessages.TableViewMustBelongToCompositeTableDef);

				m_tableViewField = value;
				RefField = m_tableViewField;
				SchemaManager.NotifyFieldChanged(this);
			}
		}

		[XmlAttribute]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TableViewName
		{
			get	
			{
				if (m_tableViewField != null)
				{
					return m_tableViewField.TableView.Name;
				}
				return "";
			}
			set 
			{
				// The setter only records the name for AfterDeserialize; the getter reports the
				// bound field, so the two can differ until resolution runs.
				m_refTableViewName = value;					
			}
		}

		[XmlAttribute]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TableViewFieldName
		{
			get	
			{
				if (m_tableViewField != null)
				{
					return m_tableViewField.Name;
				}
				return "";
			}
			set 
			{
				// Same split as TableViewName: the name is kept until AfterDeserialize binds the
				// field.
				m_refTableViewFieldName = value;
			}
		}

        /// <summary>
		/// Gets a value indicating whether the field is read-only.
		/// </summary>
		public override bool EffectiveReadOnly 
		{
			get 
			{
				if (m_tableViewField != null && m_tableViewField.EffectiveReadOnly)
					return true;
				return base.EffectiveReadOnly;
			}
		}
		public override bool EffectiveReadOnlyUnlessNew
		{
			get 
			{
				if (m_tableViewField != null && m_tableViewField.EffectiveReadOnlyUnlessNew)
					return true;
				return base.EffectiveReadOnlyUnlessNew;
			}
		}
		public override bool EffectiveUserReadOnly
		{
			get 
			{
				if (m_tableViewField != null && m_tableViewField.EffectiveUserReadOnly)
					return true;
				return base.EffectiveUserReadOnly;
			}
		}

		[Browsable(false)]
		[XmlAttribute]
		[DefaultValue(false)]
		public override bool PrimaryKey
		{
			get
			{
				if (m_tableViewField == null)
					return false;
				
				TableField tableField = m_tableViewField.TableField;
				if (tableField == null || !tableField.PrimaryKey)
					return false;
				
				// A table primary-key field stops being a key of this composite field when the
				// view's table is the child of a relation and the field is joined to the parent,
				// because its value then comes from the parent row.
				foreach (ViewRelation viewRelation in m_tableViewField.TableView.Diagram.ViewRelations)
				{
					if (viewRelation.Child == m_tableViewField.TableView)
					{
						JoinConditionCollection jcc = viewRelation.BuildJoinConditions();
						foreach (JoinCondition joinCondition in jcc)
						{
							if (joinCondition.ChildField == tableField)
								return false;
						}
					}
				}
				return true;
			}
			// The key is derived from the underlying view field and relations, so assigned values
			// are ignored; the setter exists only so XML serialization accepts the attribute.
			set { }
		}

		/// <summary>
		/// Gets or sets an ODBC based data type, as a string.
		/// </summary>
		/// <seealso cref="OleDbDataType"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlAttribute]
		[Browsable(false)]
		[DefaultValue(typeof(string), "Variant")]
		public override string OleDbDataType
		{
			get 
			{
				return base.OleDbDataType;
			}
			set
			{
				base.OleDbDataType = value;
			}
		}

		internal protected override TableViewField TargetDEntityField
		{
			get
			{
				if (m_tableViewField == null)
					return null;
				return m_tableViewField.TargetDEntityField;
			}
		}

        /// <summary>
        /// Gets a value indicating whether the field is bound.
        /// </summary>
        public override bool Bound
        {
            get
            {
                // A composite field is bound only after a view field is resolved, whereas a
                // database table field is always bound.
                return m_tableViewField != null;
            }
        }

		#region private members

		private TableViewField m_tableViewField;
		private string m_refTableViewName = "";
		private string m_refTableViewFieldName = "";

		#endregion
    }

	//--------------------------------------------------

    /// <summary>
    /// Represents a field of a <see cref="TableView"/>.
    /// </summary>
    public class TableViewField : Field
    {
        //--------------------------------------------------------------
        #region object model

        /// <summary>
        /// Constructs a <see cref="TableViewField"/> object.
        /// </summary>
        /// <param name="tableView">The table view to attach the field to.</param>
        public TableViewField(TableView tableView)
            : base(tableView)
        {
            m_tableView = tableView;
            // With a null view the field is created detached; AttachToTableView or
            // AfterDeserialize must set the view before TableField, EffectiveReadOnly or ToString
            // (via TableView) are used.
            if (m_tableView != null)
            {
				m_tableView.Fields.Add(this);
				OwningSchema = m_tableView.DiagramSchema;
            }
        }
        /// <summary>
        /// Constructs a <see cref="TableViewField"/> object.
        /// </summary>
        public TableViewField()
            : base()
        {
        }
		/// <summary>
		/// Returns the string representation of this field.
		/// </summary>
		/// <returns>Returns the name of this field. If the table view has been defined, 
		/// the returned name is the table view's name suffixed with the field name.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			// For example, view "Orders" and field "Id" give "Orders.Id"; a detached field gives
			// just "Id".
			return TableView == null ? Name : TableView.Name + "." + Name;
		}

		#endregion

        internal void AttachToTableView(TableView tableView)
        {
            m_tableView = tableView;
            // Unlike the constructor, this does not set OwningSchema, so the caller must set it.
            m_tableView.Fields.Add(this);
        }


		internal protected virtual void AfterDeserialize(TableView diagramEntity)
		{
			m_tableView = diagramEntity;
			OwningTable = m_tableView;
			
			// A name that is not present in the view's table leaves the field unbound instead of
			// throwing.
			if (diagramEntity != null && diagramEntity.Table != null && diagramEntity.Table.Fields.IndexOf(m_refTableFieldName)!=-1)
				m_tableField = diagramEntity.Table.Fields[m_refTableFieldName];

			RefField = m_tableField;

            if (m_tableView != null) OwningSchema = m_tableView.DiagramSchema;
		}

		/// <summary>
		/// Gets the table view to which the field belongs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1.Util.Localization.LocalizedDescription("TableViewField.TableView", "Gets the table view to which the field belongs.")]
		[C1.Util.Localization.LocalizedCategory("Data")]
		public TableView TableView
		{
			get
			{
				return m_tableView;
			}
		}

		/// <summary>
		/// Gets or sets the table field on which this field is based.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1.Util.Localization.LocalizedDescription("TableViewField.TableField", "Gets or sets the table field on which this field is based.")]
		[C1.Util.Localization.LocalizedCategory("Data")]
		public TableField TableField
		{
			get
			{
				return m_tableField;
			}
			set
			{
				// Requires m_tableView to be set; a field from another table would make the view
				// read columns it does not contain.
				if (value != null && value.Table != m_tableView.Table)
					throw new ArgumentException(ErrorMessages.FieldMustBelongToTheSameTable);

				m_tableField = value;
				RefField = m_tableField;
				SchemaManager.NotifySchemaChanged(OwningSchema);
			}
		}

		[XmlAttribute]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TableFieldName
		{
			get	
			{
				if (m_tableField != null)
				{
					return m_tableField.Name;
				}
				return "";
			}
			set 
			{
				m_refTableFieldName = value;					
			}
		}

		/// <summary>
		/// Gets a value indicating whether the field is read-only.
		/// </summary>
		public override bool EffectiveReadOnly 
		{
			get 
			{
				if (m_tableField != null && m_tableField.EffectiveReadOnly)
					return true;
				// Read-only if the table field is, if this field is marked so, or if the whole
				// view is.
				return ReadOnly || m_tableView.EffectiveReadOnly;
			}
		}

		public override bool EffectiveUserReadOnly
		{
			get 
			{
				if (m_tableField != null && m_tableField.EffectiveUserReadOnly)
					return true;
				return base.EffectiveUserReadOnly;
			}
		}

		
		public override bool EffectiveReadOnlyUnlessNew
		{
			get 
			{
				if (m_tableField != null && m_tableField.EffectiveReadOnlyUnlessNew)
					return true;
				return base.EffectiveReadOnlyUnlessNew;
			}
		}

		/// <summary>
		/// Gets or sets an ODBC based data type, as a string.
		/// </summary>
		/// <seealso cref="OleDbDataType"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlAttribute]
		[Browsable(false)]
		[DefaultValue(typeof(string), "Variant")]
		public override string OleDbDataType
		{
			get 
            { 
                return base.OleDbDataType; 
            }
			set
			{
                base.OleDbDataType = value;
			}
		}

		internal protected override TableViewField TargetDEntityField
		{
			get
			{
				// An unbound field has no target; otherwise the deepest target along the table
				// field wins, and this field is the target only when the table field reports none.
				if (m_tableField == null)
				{
					return null;
				}
				if (m_tableField.TargetDEntityField != null)
				{
					return m_tableField.TargetDEntityField;
				}
				return this;
			}
		}

        /// <summary>
        /// Gets a value indicating whether the field is bound.
        /// </summary>
        public override bool Bound
        {
            get
            {
                return m_tableField != null;
            }
        }

		#region private members

		private TableView m_tableView = null;
		private TableField m_tableField = null;
		private string m_refTableFieldName = "";

		#endregion
	}
	//--------------------------------------------------

}
