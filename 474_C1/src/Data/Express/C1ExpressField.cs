using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using C1.Data.Express.InternalImpl;
using C1.Data.Express;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Data.Designer;
using Action = System.Action;

namespace C1.Data.Express
{
	/// <summary>
	/// Represents a C1ExpressField object.
	/// </summary>
	public class C1ExpressField : Field
	{
		/// <summary>
		/// Owning table; null until the field is added to a table's Fields collection.
		/// </summary>
		private C1ExpressTable m_table;
		private string m_dbTableName="";
		private string m_dbFieldName="";
		private string m_fieldName="";

		//********************************************
		//Constructor
		/// <summary>
		/// Creates a new instance of C1ExpressField class.
		/// </summary>
		public C1ExpressField()
		{
			// Allows RefField to be assigned, which EnsureRefField and BindRefField rely on.
			this.AllowSetRefField=true;
		}
		/// <summary>
		/// Creates a new instance of C1ExpressField class, and adds it to the specified table.
		/// </summary>
		/// <param name="table">Table to which to add a new field.</param>
		public C1ExpressField(C1ExpressTable table)
		{
			this.AllowSetRefField=true;
			this.m_table=table;
			// Adding to the collection sets the owner, creates the RefField and makes the name
			// unique.
			this.m_table.Fields.Add(this);
		}
	
		//********************************************
		//Internal methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			if(this.Name!=null)
				return this.Name;
			return "";
		}
		internal void SetOwningTable(C1ExpressTable table)
		{
			this.m_table=table;
		}

		/// <summary>
		/// Creates a view field named like ExpressField, ExpressField_1, and so on, unique within
		/// the table view; an existing RefField is kept.
		/// </summary>
		internal void EnsureRefField()
		{
			if(this.RefField==null)
			{
				this.RefField=new TableViewField(m_table.TableView);
				this.RefField.Name=Schema.GetUniqueName(this.m_table.TableView.Fields, 
					ExpressResources.DefaultFieldName+"_", ExpressResources.DefaultFieldName);
				m_fieldName=this.RefField.Name;
			}
		}
		internal void RemoveRefField()
		{
			C1ExpressServices.RemoveField(this.RefField);
		}
		internal void BindRefField(TableViewField refField)
		{
			// The previous view field is removed from the schema before the new one is attached.
			this.RemoveRefField();
			this.RefField=refField;
			m_fieldName=refField.Name;
			// For a composite field the database table is the name of the table view inside the
			// composite; a simple field keeps DbTableName empty because it follows the owning
			// table.
			if(refField.TableField is CompositeTableField)
			{
				TableViewField refRelField=(refField.TableField as CompositeTableField).TableViewField;
				m_dbTableName=refRelField.TableView.Name;
				m_dbFieldName=refRelField.TableField.Name;
			}
			else if(refField.TableField!=null)
			{
				m_dbTableName="";
				m_dbFieldName=refField.TableField.Name;
			}
		}
		/// <summary>
		/// Finds or creates the schema field for the given database table and column, and removes
		/// the previous field when nothing else uses it.
		/// </summary>
		internal DbTableField ResolveDbTableField(string dbTableName, string dbFieldName)
		{
			TableField refTblFld=null;
			refTblFld=this.RefField.TableField;
			DbTableField oldDbTableField=this.UnderlyingDbTableField;
			// Detached first so the old field no longer counts as in use by this field in the
			// checks below.
			this.RefField.TableField=null;

			DbTable dbTable=this.m_table.Schema.Tables[dbTableName] as DbTable;
			// Throws if dbTableName is not a DbTable in the schema.
			TableField tableField=dbTable.Fields[dbFieldName];

			if(tableField==null && oldDbTableField!=null)
			{
				// A shared field or one from another table is copied rather than renamed, so other
				// users keep their binding.
				if(C1DataSchemaManager.IsFieldInUse(oldDbTableField) || oldDbTableField.Table!=dbTable)
				{
					tableField=Design.DesignTimeHelper.CopyTableFieldTo(oldDbTableField, dbTable);
					DbTableField newDbTableField=tableField as DbTableField;
					newDbTableField.DbFieldName=dbFieldName;
					newDbTableField.Name=dbFieldName;
				}
				else if(oldDbTableField.Table==dbTable)		
				{
					// The old field is unused and already in the right table, so it is renamed in
					// place.
					oldDbTableField.Name=dbFieldName;
					oldDbTableField.DbFieldName=dbFieldName;
					tableField=oldDbTableField;
				}
				else
				{
					oldDbTableField.Table.Fields.Remove(oldDbTableField);
					tableField=C1ExpressServices.RefreshSimpleTable(this.m_table.Schema, 
						dbTableName, dbFieldName);
				}
			}
			else if(tableField==null)
				tableField=C1ExpressServices.RefreshSimpleTable(this.m_table.Schema, dbTableName, dbFieldName);
			else if(oldDbTableField!=null && !C1DataSchemaManager.IsFieldInUse(oldDbTableField))
				oldDbTableField.Table.Fields.Remove(oldDbTableField);
			return tableField as DbTableField;
		}
		/// <summary>
		/// The database field behind this field, looked through a composite field if needed; null
		/// for local-only or unbound fields.
		/// </summary>
		internal DbTableField UnderlyingDbTableField
		{
			get
			{
				DbTableField dbTableField=null;
				if(this.RefField.TableField is CompositeTableField)
				{
					CompositeTableField c=this.RefField.TableField as CompositeTableField;
					dbTableField=c.TableViewField!=null ? c.TableViewField.TableField as DbTableField : null;
				}
				else if(this.RefField.TableField is DbTableField)
				{
					dbTableField=this.RefField.TableField as DbTableField;		//Simple field
				}
				return dbTableField;
			}
		}
		//********************************************
		//Public properties
		/// <summary>
		/// Read-only. Returns table to which this field belongs.
		/// </summary>
		[Browsable(false)]
		public C1ExpressTable Table { get { return this.m_table; } }
		/// <summary>
		/// Inherited, read-only.
		/// </summary>
		public override bool Bound
		{
			get
			{
				return true;
			}
		}
		internal TableViewField RefField
		{
			get
			{
				return base.RefField as TableViewField; 
			}
			set 
			{ 
				base.RefField=value; 
			}
		}

		/// <summary>
		/// Gets or sets database table name to which the field is bound.
		/// This property is applicable only to composite tables.
		/// </summary>
		[Browsable(false)]
		public string DbTableName
		{
			// For a simple table this follows the table's DbTableName, or is empty when
			// DbFieldName is empty.
			get
			{
				if(this.m_table.IsComposite)
					return this.m_dbTableName;

				//Check whether normal field is DB-bound or local only.
				if(this.DbFieldName.Trim().Length==0)
					return "";

				return this.m_table.DbTableName;
			}
			// Only composite tables accept a value; for simple tables the setter does nothing.
			set
			{
				if(this.m_table.IsComposite)
				{
					bool found=false;
					CompositeTable compTable=this.m_table.TableView.Table as CompositeTable;
					for(int i=0;i<compTable.CompositeTableDef.TableViews.Count;i++)
					{
						if(compTable.CompositeTableDef.TableViews[i].Name==value)
						{
							// Changing the table clears the field binding; DbFieldName must be set
							// again afterwards.
							if(value!=this.m_dbTableName)
							{
								this.m_dbTableName=value;
								this.m_dbFieldName="";
								this.RefField.TableField=null;
							}
							found=true;
							break;
						}
					}
					if(!found)
					{
						//If user set unknown table name
						if(!DbValueHelper.IsNullOrEmptyValue(value))
							throw new Exception(ExpressResources.InvalidTableNameError);
						this.m_dbTableName=value;
						this.m_dbFieldName="";
						TableField tableField=this.RefField.TableField;
						this.RefField.TableField=null;
						if(tableField!=null && !C1DataSchemaManager.IsFieldInUse(tableField))
							tableField.Table.Fields.Remove(tableField);
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets database field name to which the field is bound. 
		/// If DbFieldName is empty field will be table-independent.
		/// </summary>
		[Browsable(false)]
		public string DbFieldName
		{
			get{return this.m_dbFieldName;}
			set
			{
				// Setting the same value does nothing, which also avoids rebinding.
				if(value==this.m_dbFieldName)
					return;
				// An empty value makes the field local only and drops the schema field when it is
				// no longer used.
				if(value.Length==0)
				{
					if(this.m_table.IsComposite)
						this.DbTableName=null;
					else
					{
						TableField tableField=this.RefField.TableField;
						this.RefField.TableField=null;
						if(!C1DataSchemaManager.IsFieldInUse(tableField))
							tableField.Table.Fields.Remove(tableField);
					}
					this.m_dbFieldName=value;
					return;
				}
				//Bind field to another database table and field.
				if(this.m_table.IsComposite)
				{
					CompositeTable compositeTable=(CompositeTable)this.m_table.Schema.Tables[this.m_table.SchemaTableName];
					if(compositeTable==null)
						return;
					// Uses the table view chosen through DbTableName, so DbTableName must be set
					// before DbFieldName.
					TableView dbTableView=compositeTable.CompositeTableDef.TableViews[this.m_dbTableName];
					if(dbTableView==null)
					{
						//Should exists because if changed DbTableName then this.m_dbFieldName=""
						throw new Exception(ExpressResources.TableNotInCompositeError);
					}
					//Check whether dbFieldName is hidden or Composite
					if(dbTableView.Fields[value]!=null && C1DataSchemaManager.IsHiddenRelatedField(dbTableView.Fields[value]))
						throw new Exception(ExpressResources.InvalidFieldNameError);
					string dbTableName=(dbTableView.Table as DbTable).DbTableName;
					CompositeTableField oldCompositeTableField=this.RefField.TableField as CompositeTableField;
					// Detached so the in-use check does not count this field; it is restored so
					// ResolveDbTableField can read the old binding.
					this.RefField.TableField=null;
					if(oldCompositeTableField!=null && !C1DataSchemaManager.IsFieldInUse(oldCompositeTableField))
						oldCompositeTableField.Table.Fields.Remove(oldCompositeTableField);
					this.RefField.TableField=oldCompositeTableField;
					DbTableField newDbTableField=this.ResolveDbTableField(dbTableName, value);
					// Reuses an existing composite field that already points to the same database
					// field through the same table view.
					for(int i=0; i<compositeTable.Fields.Count; i++)
					{
						CompositeTableField curField=(CompositeTableField)compositeTable.Fields[i];
						if(curField.TableViewField!=null)
						{
							TableViewField curViewField=curField.TableViewField;
							if(curViewField.TableField==newDbTableField && curViewField.TableView.Name==this.m_dbTableName)
							{
								this.RefField.TableField=curField;
								break;
							}
						}
					}
					if(this.m_dbTableName.Length!=0 && this.RefField.TableField==null)
					{
						//Create a new CompositeTableField in CompositeTable.
						CompositeTableField newField=new CompositeTableField(compositeTable);
						// Name is made unique in the composite, for example Price, then Price_1.
						newField.Name=Schema.GetUniqueName(compositeTable.Fields, 
							dbTableView.Fields[value].Name+"_", 
							dbTableView.Fields[value].Name);
						newField.TableViewField=dbTableView.Fields[value];
						this.RefField.TableField=newField;
					}
					// Throws when no binding could be made for a non-empty column name.
					if(this.RefField.TableField==null && !DbValueHelper.IsNullOrEmptyValue(value))
						throw new Exception(ExpressResources.InvalidFieldNameError);
				}
				else
				{
					// A simple field binds directly into the table's own schema table.
					this.RefField.TableField=this.ResolveDbTableField(this.m_table.SchemaTableName, value);
				}
				this.m_dbFieldName=value;
			}
		}

		/// <summary>
		/// Unique field name within C1ExpressTable.
		/// </summary>
		[Browsable(true)]
		public string Name		
		{
			get
			{
				return this.m_fieldName;
			}
			set 
			{ 
				if(this.m_table==null)
					return;

				// Blank names throw; uniqueness is checked case-insensitively on the trimmed
				// value, but the untrimmed value is stored.
				if(value.Trim().Length==0)
					throw new Exception(ExpressResources.EmptyFieldNameError);
				for(int i=0; i<this.m_table.Fields.Count; i++)
				if(String.Compare(this.m_table.Fields[i].Name, value.Trim(), true, CultureInfo.InvariantCulture)==0
					&& this.m_table.Fields[i]!=this)
					throw new Exception(ExpressResources.FieldNameNotUniqueError);
				this.m_fieldName=value;						//TableViewField name
				// Kept equal to the view field name so lookups by either name agree.
				this.RefField.Name=value;					//Sync TableViewField and C1ExpressField names.
			}
		}
		/// <summary>
		/// If true, field can contain the DBNull.Value.
		/// </summary>
		public override bool AllowDbNull			
		{ 
			get
			{
				// Properties read the database field when there is one, and otherwise the view
				// field.
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					return dbTableField.AllowDbNull;
				return this.RefField.AllowDbNull;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.AllowDbNull=value;
				// Written to the view field as well, so the value holds if the field is later
				// unbound.
				this.RefField.AllowDbNull=value;
			}
		}
		/// <summary>
		/// If true, the default value of the field is specified on the database level, and you cannot overwrite it on the client.
		/// </summary>
		public override bool HasDefaultValueOnServer	
		{
			get
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					return dbTableField.HasDefaultValueOnServer;
				return this.RefField.HasDefaultValueOnServer;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.HasDefaultValueOnServer=value;
				this.RefField.HasDefaultValueOnServer=value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the field is part of the table's primary key.
		/// </summary>
		public override bool PrimaryKey  
		{
			get
			{
				return base.PrimaryKey;
			}
			set
			{
				//If field is composite and underlying field is null, we have nothing to do.
				if(this.RefField.TableField!=null)
					this.RefField.TableField.PrimaryKey=value;
			}
		}
		/// <summary>
		/// Gets or sets a value which indicates whether the field can be changed.
		/// </summary>
        [DefaultValue(false)]
        public override bool ReadOnly
		{
			get{return base.ReadOnly;}
			set
			{
				base.ReadOnly=value;
				//If field is composite and underlying field is null, we have nothing to do.
				if(this.RefField.TableField!=null)
					this.RefField.TableField.ReadOnly=value;
			}
		}
		/// <summary>
		/// Gets or sets a value which indicates whether the field can be changed once a record is added.
		/// </summary>
        [DefaultValue(false)]
        public override bool ReadOnlyUnlessNew
		{
			get{return base.ReadOnlyUnlessNew;}
			set
			{
				base.ReadOnlyUnlessNew=value;
				//If field is composite and underlying field is null, we have nothing to do.
				if(this.RefField.TableField!=null)
					this.RefField.TableField.ReadOnlyUnlessNew=value;
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether a user can manually insert a value into DataSource field. This is a common field.
		/// </summary>
        [DefaultValue(false)]
        public bool DataSourceReadOnly 
		{
			get
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				// Unbound fields report false, while UpdateLocate below reports true, matching
				// their default values.
				return dbTableField!=null && dbTableField.DataSourceReadOnly;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.DataSourceReadOnly=value;
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether a user can manually insert a value into UserDataSource field. This is a common field.
		/// </summary>
        [DefaultValue(false)]
        public override bool UserReadOnly
		{
			get
			{
				return base.UserReadOnly;
			}
			set
			{
				base.UserReadOnly=value;
				//If field is composite and underlying field is null, we have nothing to do.
				if(this.RefField.TableField!=null)
					this.RefField.TableField.UserReadOnly=value;
			}
		}
		/// <summary>
		/// Is field autoincrement.
		/// </summary>
        public override AutoIncrementEnum AutoIncrement 
		{
			get
			{
				return this.RefField.AutoIncrement; 
			}
			set
			{
				// The getters read the view field but the setters write only the database field,
				// so on an unbound field set values are lost.
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.AutoIncrement=value;
			}
		}
		/// <summary>
		/// Autoincrement seed value.
		/// </summary>
        public override long AutoIncrementSeed 
		{
			get
			{
				return this.RefField.AutoIncrementSeed; 
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.AutoIncrementSeed=value;
			}
		}
		/// <summary>
		/// Autoincrement identity generator or sequence generator name.
		/// </summary>
        public override string AutoIncrementSequenceName
		{
			get
			{  
				return this.RefField.AutoIncrementSequenceName;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.AutoIncrementSequenceName=value;
			}
		}
		
		/// <summary>
		/// Autoincrement identity generator or sequence generator step value.
		/// </summary>
        public override long AutoIncrementStep 
		{
			get
			{
				return this.RefField.AutoIncrementStep; 
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.AutoIncrementStep=value;
			}
		}
		/// <summary>
		/// Is field unique.
		/// </summary>
        public override bool Unique	
		{
			get
			{
				return this.RefField.Unique; 
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.Unique=value;
			}
		}

		/// <summary>
		/// Length of value.
		/// </summary>
        public override int MaxLength 
		{
			get
			{
				return this.RefField.MaxLength;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.MaxLength=value;
			}
		}
		/// <summary>
		/// Numeric precision.
		/// </summary>
        public override byte Precision
		{
			get
			{
				return this.RefField.Precision;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.Precision=value;
			}
		}
		/// <summary>
		/// Numeric scale.
		/// </summary>
        public override byte Scale
		{
			get
			{
				return this.RefField.Scale;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.Scale=value;
			}
		}

        [TypeConverter(typeof(FieldNativeDBTypeConverter))]
		public override int NativeDbType 
		{
			get
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					return dbTableField.NativeDbType;
				return this.RefField.NativeDbType;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.NativeDbType=value;
				else
					this.RefField.NativeDbType=value;
			}

		}

        [DefaultValue(false)]
        public bool UpdateIgnore
		{
			get
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				return dbTableField!=null && dbTableField.UpdateIgnore;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.UpdateIgnore=value;
			}
		}

        [DefaultValue(true)]
        public bool UpdateLocate
		{
			get
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				return dbTableField==null || dbTableField.UpdateLocate;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.UpdateLocate=value;
			}
		}
        [DefaultValue(true)]
        public bool UpdateRefresh
		{
			get
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				return dbTableField!=null && dbTableField.UpdateRefresh;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.UpdateRefresh=value;
			}
		}
        [DefaultValue(FieldUpdateSetModeEnum.IfChanged)]
        public FieldUpdateSetModeEnum UpdateSet
		{
			get
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					return dbTableField.UpdateSet;
				return FieldUpdateSetModeEnum.IfChanged;
			}
			set
			{
				DbTableField dbTableField=this.UnderlyingDbTableField;
				if(dbTableField!=null)
					dbTableField.UpdateSet=value;
			}
		}


		/// <summary>
		/// Field type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Editor("C1.Data.Express.Designers.C1ExpressFieldTypeEditor, C1.Data.Design.2", typeof(UITypeEditor))]
		public string DataType		
		{
			get
			{
				return base.DataType; 
			}
			set
			{
				base.DataType=value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Connection Connection
		{
			get
			{
				// Null for an unbound field; composite fields report the connection of the
				// underlying database field.
				if(this.RefField.TableField==null)
					return null;

				if(this.m_table.IsComposite && this.RefField.TableField is CompositeTableField)
				{
					return (this.RefField.TableField as CompositeTableField).TableViewField.TableField.Connection;
				}
				else
				{
					return this.RefField.TableField.Connection;
				}
			}
		}
	}
}
