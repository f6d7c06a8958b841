/*
 * Abstract base for schema tables, holding the name, the field collection, designer layout and
 * update options. Every constructor runs init, which creates the fields and layout objects and
 * registers the table with its schema when one is already known. After deserialization the caller
 * must run AfterDeserialize to set the owner schema and let each field attach back to this table.
 * Setters notify SchemaManager so that name changes and other edits reach listeners.
 */
using System.Xml.Serialization;
using C1.Data;
using C1.Data.Designer;
using C1.Util.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects {
	public abstract class Table : BaseTable
	{
		private string name = "";
		private TableFieldCollection fields;
		private C1.Data.Designer.DesignTimeInfo designTimeInfo;
		/// <summary>
		/// These field initializers match the DefaultValue attributes below, so an attribute
		/// omitted from XML and a freshly built table agree.
		/// </summary>
		private TableUpdateLocateModeEnum updateLocateMode =  TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields;
        private TableUpdateRefreshModeEnum updateRefreshMode =  TableUpdateRefreshModeEnum.IfPossible;
		private bool ignoreDeleteError = true;

		protected Table( Schema schema, C1DataRow userObjPrototype ) :
			base( schema, userObjPrototype )
		{
			this.init();
		}

		protected Table( Schema schema ) :
			base( schema )
		{
			this.init();
		}

		protected Table()
		{
			this.init();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return name;
		}
 
		/// <summary>
		/// Sets OwnerSchema without adding the table to the schema's Tables, then hands each field
		/// this table as its owner.
		/// </summary>
		protected internal virtual void AfterDeserialize( Schema schema )
		{
			this.OwnerSchema = schema;
			foreach( TableField field in this.fields )
				field.AfterDeserialize( this );
		}
 
		private void init()
		{
			this.designTimeInfo = new DesignTimeInfo();
			this.designTimeInfo.Owner = this;
			this.fields = new TableFieldCollection( this );
			// A table built with a schema adds itself to that schema's Tables here, so callers
			// need not add it themselves.
			if( this.OwnerSchema != null )
				this.OwnerSchema.Tables.Add( this );
		}

		[Browsable(false), LocalizedDescription("Table.Schema", "Gets the schema to which the table belongs.")]
		[LocalizedCategory("Schema")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Schema Schema
		{
			get { return OwnerSchema; }
		}

		[LocalizedDescription("Table.Name", "Gets or sets the name of the table."), XmlAttribute]
		[LocalizedCategory("Data")]
		public override string Name
		{
			get { return this.name; }
			set
			{
				this.name = value;
				SchemaManager.NotifyEntityNameChanged( this ); 
			}
		}

		[LocalizedDescription("Table.Fields", "Gets the collection of table fields.")]
		[LocalizedCategory("Data")]
		[Browsable(false)]
		public TableFieldCollection Fields
		{
			get { return this.fields; }
		}
    
		[XmlAttribute, DefaultValue(TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields)]
		[LocalizedDescription("Table.UpdateLocateMode", "Gets or sets a value specifying which field values participate in locating the database record for update.")]
        [LocalizedCategory("Update")]
		public virtual TableUpdateLocateModeEnum UpdateLocateMode
		{
			get { return this.updateLocateMode; }
            set { this.updateLocateMode = value; SchemaManager.NotifyDirty(this.OwnerSchema); }
		}

		[XmlAttribute, DefaultValue(TableUpdateRefreshModeEnum.IfPossible)]
		[LocalizedDescription("Table.UpdateRefreshMode", "Gets or sets a value specifying how refresh after updating the database is done.")]
        [LocalizedCategory("Update")]
		public virtual TableUpdateRefreshModeEnum UpdateRefreshMode
		{
			get { return this.updateRefreshMode; }
			set { this.updateRefreshMode = value; SchemaManager.NotifyDirty(this.OwnerSchema); }
		}

	    [XmlAttribute, DefaultValue(true)]
	    [LocalizedDescription("Table.IgnoreDeleteError", "Gets or sets a value indicating whether the absence of a record to delete in the database is interpreted as an error.")]
        [LocalizedCategory("Update")]
	    public virtual bool IgnoreDeleteError
	    {
            get { return this.ignoreDeleteError; }
            set { this.ignoreDeleteError = value; SchemaManager.NotifyDirty(this.OwnerSchema); }
	    }
    
		public override string PrimaryKey
		{
			get
			{
				// Joins the names of primary-key fields in collection order, separated by a comma
				// and a space. Fields Id (key), Name and Code (key) give "Id, Code"; with no key
				// fields the result is empty.
				string key = "";
				foreach (TableField @field in this.fields)
				{
					if (@field.PrimaryKey)
					{
						if (key.Length != 0) key += ", ";
						key += @field.Name;
					}
				}
				return key;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1.Data.Designer.DesignTimeInfo DesignInfo
		{
			get { return this.designTimeInfo; }
			// Copies position and size into the existing DesignTimeInfo instead of replacing it,
			// so its Owner link to this table stays intact. A null value throws.
			set
			{
				designTimeInfo.Left = value.Left;
				designTimeInfo.Top = value.Top;
				designTimeInfo.Width = value.Width;
				designTimeInfo.Height = value.Height;
			}
		}
	}
}
