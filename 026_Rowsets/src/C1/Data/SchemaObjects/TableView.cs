/*
 * Holds the design-time settings of one table view: a rowset built over a Table inside a Diagram,
 * with fill options, virtual-mode paging limits, binding exposure and its own field list. Most
 * setters store the value and then call SchemaManager.NotifyDirty on the owning schema, so the
 * change is recorded. After XML loading, the table is known only by the name stored through
 * TableName. AfterDeserialize must then run to attach the diagram, resolve the table and rebind
 * the fields, and RefreshRelations rebuilds Parents and Children from the diagram's view
 * relations. The Effective properties combine this view's own settings with limits taken from the
 * underlying table.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Data;
using C1.Util.Localization;
using C1.Data.Designer;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Represents a single table view object.
	/// </summary>
	public class TableView : BaseTable
	{
		private Diagram diagram;
		private Table table;
		/// <summary>
		/// Backs FillIgnore; when true, this view is skipped when the data set is filled.
		/// </summary>
		private bool tempTableView;
		private ViewRelationCollection parentRelations;
		private ViewRelationCollection childRelations;
		private TableViewFieldCollection fields;
		private DataAccessModeEnum dataAccess;
		/// <summary>
		/// Set only through the EffectiveVirtualSegmentSize setter; it can raise the effective
		/// segment size above virtualSegmentSize.
		/// </summary>
		private int fetchedRows;
		private bool memoryResident;
		private C1.Data.Designer.DesignTimeInfo designInfo;
		private System.Type rowType;
		/// <summary>
		/// Name written by the TableName setter during loading and used by AfterDeserialize to look
		/// up the table; the TableName getter never returns it.
		/// </summary>
		private string tableName = "";
		private string name = "";
		private string alias = "";
		private string sort = "";
		private bool autoEndAddNew = true;
		/// <summary>
		/// Defaults below match the DefaultValue attributes on the matching properties, so XML
		/// serialization omits them when unchanged.
		/// </summary>
		private int virtualSegmentSize = 400;
		private int virtualSegmentCount = 4;
		private int preemptiveThreshold = 30;
		private int fetchThreshold = 12;
		private bool consolidateRows = true;
		private bool exposedInBinding = true;
		/// <summary>
		/// -1 means no fetch order has been assigned yet; AfterDeserialize replaces it with the
		/// view's position in the diagram.
		/// </summary>
		private int fetchIndex = -1;

		/// <summary>Initializes a new instance of the <see cref="TableView"></see> class with the speciifed diagram, table and user object prototype.</summary>
        /// <param name="diagram">The diagram the table view belongs to.</param>
        /// <param name="table">The table the table view is based on.</param>
        /// <param name="userObjPrototype">The representation of table view user schema object, which enables database generation and use of user objects the client applications to work with data.</param>
		public TableView( Diagram diagram, Table table, C1DataRow userObjPrototype ) : base( diagram.Schema, userObjPrototype )
		{
			// Both fields must be set before Initialize, because Initialize registers the view
			// with the diagram only when diagram is non-null.
			this.diagram = diagram;
			this.table = table;
			this.Initialize();
		}		
		/// <summary>Initializes a new instance of the <see cref="TableView"></see> class with the speciifed diagram, and table.</summary>
        /// <param name="diagram">The diagram the table view belongs to.</param>
        /// <param name="table">The table the table view is based on.</param>
		public TableView( Diagram diagram, Table table ) : base( diagram.Schema )
		{
			this.diagram = diagram;
			this.table = table;
			this.Initialize();
		} 
		/// <summary>Initializes a new instance of the <see cref="TableView"></see> class.</summary>
		public TableView() 
		{
			// With no diagram, Initialize leaves parentRelations and childRelations null until
			// AfterDeserialize or RefreshRelations creates them.
			this.Initialize();
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="ToString"]/*'/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// AfterDeserialize re-establishes links between child schema objects that couldn't
		/// be serialized, and initializes the object as not serializable ones.
		/// </summary>
		protected internal virtual void AfterDeserialize( Diagram diagram )
		{
			// Only an unset index is replaced, so a fetch order loaded from XML is kept.
			if ( fetchIndex == -1 )
			{
				fetchIndex = diagram.TableViews.IndexOf( this );
			}

			this.diagram = diagram;
			
			// The relation lists start empty here; RefreshRelations fills them from the diagram's
			// ViewRelations.
			parentRelations = new ViewRelationCollection( this.diagram );
			childRelations  = new ViewRelationCollection( this.diagram );

			// The table is resolved only if the schema has one with the stored name; otherwise the
			// current table reference is left as it is.
			if ( this.diagram.Schema != null && this.diagram.Schema.Tables.IndexOf( tableName ) != -1 )
				this.table = this.diagram.Schema.Tables[ tableName ];

			foreach ( TableViewField f in fields )
			{
				f.AfterDeserialize(this);
			}
		}

		/// <summary>
		/// Rebuilds both relation lists from scratch, creating them first if this view was built
		/// without a diagram. The lists are named from this view's side: a relation whose Parent is
		/// this view leads to a child, so it goes into childRelations, and the other way round. A
		/// relation whose parent and child are both this view lands in both lists.
		/// </summary>
		internal void RefreshRelations()
		{
			if ( parentRelations == null )
				parentRelations = new ViewRelationCollection( this.diagram );
			if ( childRelations == null )
				childRelations  = new ViewRelationCollection( this.diagram );

			parentRelations.Clear();
			childRelations.Clear();

			foreach ( ViewRelation r in diagram.ViewRelations )
			{
				if ( r.Parent == this )
					childRelations.Add( r );

				if ( r.Child == this )
					parentRelations.Add( r );
			}
		}


        /// <summary>
        /// Populates the table view with fields depending on the fields of the table the table view is based on.
        /// </summary>
		public void RetrieveFields()
		{
			// Existing fields are always discarded, so with no table the view ends up with no
			// fields.
			this.fields.Clear();
			if (this.table == null)
				return;
			for (int i = 0; i < table.Fields.Count; i++)
			{
				TableField srcField = table.Fields[i];
				// Each new field takes the source field's name and data type and keeps a link to
				// it through TableField, which SetTable later uses to remap it.
				TableViewField newField = new TableViewField(this);
				newField.Name     = srcField.Name;				
				newField.DataType = srcField.DataType;
                newField.TableField = srcField;
			}
			// With no diagram there is no schema to notify, so the designer and dirty calls below
			// are skipped.
			if (diagram == null)
				return;
			Schema s = null;
			// A CompositeTableDef diagram takes its schema from its CompositeTable, which may be
			// null, and then the designer call is skipped; any other diagram uses its own Schema.
			if (diagram is CompositeTableDef)
			{
				CompositeTable cTable = ((CompositeTableDef)diagram).CompositeTable;
				if (cTable != null)
					s = cTable.Schema;
			}
			else
				s = diagram.Schema;
			if (s != null && s.Designer != null)
                s.Designer.SuppressUserInteraction(this);
			SchemaManager.NotifyDirty(this.Schema);
		}

		/// <summary>
		/// Shared by all constructors. It creates the design info owned by this view and the empty
		/// field collection, and adds the view to its diagram when there is one.
		/// </summary>
		private void Initialize()
		{
			designInfo = new C1.Data.Designer.DesignTimeInfo();
			designInfo.Owner = this;
			fields = new TableViewFieldCollection( this );	
			if ( diagram != null )
			{
				diagram.TableViews.Add( this );
				parentRelations = new ViewRelationCollection( this.diagram );
				childRelations  = new ViewRelationCollection( this.diagram );
			}
		}

		internal void SetDiagram( Diagram diagram )
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Switches the view to another table and remaps every field by database field name. A
		/// DbTableField is matched by its own DbFieldName. A CompositeTableField is matched through
		/// its TableViewField's TableField, which is cast to DbTableField. A field with no match,
		/// or with a composite link that has no inner table field, gets a null TableField. For
		/// example, a field bound to a column whose DbFieldName is "CustID" is rebound to the new
		/// table's field found by IndexOf("CustID"), or set to null if that lookup returns -1.
		/// </summary>
		internal void SetTable( Table table )
		{
			this.table = table;
			for( int i =0; i < this.Fields.Count; i++ )
			{
				TableViewField field = this.Fields[i];
				TableField tableField = field.TableField;
				if ( tableField != null &&
					tableField is DbTableField )
				{
					string dbName = ((DbTableField)tableField).DbFieldName;
					int index = table.Fields.IndexOf( dbName );
					if ( index > -1 )
						field.TableField = table.Fields[ index ];
					else
						field.TableField = null;
				}
				else if ( tableField != null &&
					tableField is CompositeTableField )
				{
					CompositeTableField cTableField = (CompositeTableField)tableField;
					if ( cTableField.TableViewField != null &&
						cTableField.TableViewField.TableField != null )
					{
						DbTableField dbField = (DbTableField)cTableField.TableViewField.TableField;
						string dbName = dbField.DbFieldName;
						int index = table.Fields.IndexOf( dbName );
						if ( index > -1 )
							field.TableField = table.Fields[ index ];
						else
							field.TableField = null;
					}
					else
					{
						field.TableField = null;
					}
				}
			}
			SchemaManager.NotifyDirty(this.Schema);
		}

		/// <summary>
		/// Returns null when the view has no diagram, so NotifyDirty calls made before the view is
		/// attached receive null.
		/// </summary>
		internal Schema Schema
		{
			get
			{
				if(this.diagram == null)
					return null;
				return this.diagram.Schema;
			}
		}
	
		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="Diagram"]/*'/>
		[C1Description("TableView.Diagram", "Gets the diagram this table view belongs to.")]
		[Browsable(false)]
		[LocalizedCategory("Schema")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Diagram Diagram
		{
			get
			{
				return this.diagram;
			}
		}


		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="Table"]/*'/>
		[C1Description("TableView.Table", "Gets the table this table view is based on.")]
		[LocalizedCategory("Schema")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Table Table
		{
			get
			{
				return table;
			}
			set
			{
				this.table = value;
                // Besides marking the schema dirty, this reports to SchemaManager that the view's
                // underlying definition changed.
                SchemaManager.NotifyDiagramEntityDefChanged( this, null );
				SchemaManager.NotifyDirty(this.Schema);
			}
		}


        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="Name"]/*'/>
		[C1Description("TableView.Name", "Gets or sets the name of the table view.")]
		[XmlAttribute]
		[LocalizedCategory("Schema")]
		public override string Name
		{
			get {return this.name;}
			set
			{
				this.name = value;
				// Unlike most setters here, this raises a name-change notification instead of
				// calling NotifyDirty.
				SchemaManager.NotifyDiagramEntityNameChanged( this );
			}
		}		

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="Alias"]/*'/>
		[XmlAttribute]
		[Browsable(false)]
		[DefaultValue("")]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual string Alias
		{
			get
			{
				return this.alias;
			}
			set
			{
				this.alias = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}


		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="FillSort"]/*'/>
        [C1Description("TableView.FillSort", "Gets or sets the sort field or fields, and sort order for filling the table view with data.")]
        [XmlAttribute]
        [DefaultValue("")]
		[LocalizedCategory("Fill")]
		public virtual string FillSort
		{
			get
			{
				return this.sort;
			}
			set
			{
                // A null sort is stored as an empty string and surrounding spaces are removed, so
                // "  Name DESC " is stored as "Name DESC".
                if ( value == null )
                    value = "";
				this.sort = value.Trim();
				SchemaManager.NotifyDirty(this.Schema);
			}
		}


        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="FillIgnore"]/*'/>
        [C1Description("TableView.FillIgnore", "Gets or sets a value indicating whether this table view is skipped when the data set is filled with data.")]
        [DefaultValue(false)]
        [XmlAttribute]
		[LocalizedCategory("Fill")]
		public virtual bool FillIgnore
		{
			get
			{
				return this.tempTableView;
			}
			set
			{
				this.tempTableView = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}


		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="AutoEndAddNew"]/*'/>
		[C1Description("TableView.AutoEndAddNew", "Gets or sets a value indicating whether EndEdit must be called automatically for newly added rows once their primary key is defined.")]
		[DefaultValue(true)]
		[LocalizedCategory("AddNew")]			
		[XmlAttribute]
		public virtual bool AutoEndAddNew
		{
			get
			{
				return autoEndAddNew;
			}
			set
			{
				autoEndAddNew = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="Parents"]/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public ViewRelationCollection Parents
		{
			get{return this.parentRelations;}
		}		
	
		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="Children"]/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		public ViewRelationCollection Children
		{
			get{return this.childRelations;}
		}
		
		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="Fields"]/*'/>
		[C1Description("TableView.Fields", "Gets the field collection of the table view.")]
		[CollectionElementType( typeof( TableViewField ) )]
		[LocalizedCategory("Data")]
		[Browsable(false)]
		[Description( "TableView fields" )]
		public TableViewFieldCollection Fields
		{
			get{return this.fields;}
		}		

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="DesignInfo"]/*'/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		public C1.Data.Designer.DesignTimeInfo DesignInfo
		{
			get
			{
				return this.designInfo;
			}
			// Copies the four position and size values into the existing object instead of
			// replacing it, so the Owner link set in Initialize is kept.
			set
			{
				this.designInfo.Left = value.Left;
				this.designInfo.Top = value.Top;
				this.designInfo.Width = value.Width;
				this.designInfo.Height = value.Height;
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="TableName"]/*'/>
		[XmlAttribute]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		public string TableName
		{
			// The getter reports the resolved table's name, or "" when there is none; the setter
			// only stores a name for AfterDeserialize to look up.
			get{return (this.table != null ? this.table.Name : "");}
			set{tableName = value;SchemaManager.NotifyDirty(this.Schema);}
		}	

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="DataAccessMode"]/*'/>
		[DefaultValue(DataAccessModeEnum.Static)]
        [XmlAttribute]
        [C1Description("TableView.DataAccessMode", "Gets or sets a value specifying how data is fetched from the database to the table view.")]
		[LocalizedCategory("Data")]		
		public virtual DataAccessModeEnum DataAccessMode
		{
			get
			{
				return this.dataAccess;
			}
			set
			{
				this.dataAccess = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="VirtualSegmentCount"]/*'/>
		[DefaultValue(4)]
        [XmlAttribute]
        [C1Description("TableView.VirtualSegmentCount", "Gets or sets the maximum number of segments in the cache in virtual mode.")]
		[LocalizedCategory("Data")]		
		public virtual int VirtualSegmentCount
		{
			get
			{
				return this.virtualSegmentCount;
			}
			set
			{
				// Negative counts are clamped to 0.
				if (value < 0)
					value = 0;
				this.virtualSegmentCount = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
		/// <summary>
		/// The two unlimited virtual modes report 0 segments; every other mode reports the
		/// configured count.
		/// </summary>
		internal int EffectiveVirtualSegmentCount
		{
			get
			{
				if ( (dataAccess == DataAccessModeEnum.VirtualUnlimited) ||
					 (dataAccess == DataAccessModeEnum.VirtualAutomatic) )
						return 0;
				return this.virtualSegmentCount;
			}
		}


        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="VirtualSegmentSize"]/*'/>
        [DefaultValue(400)]
        [XmlAttribute]
        [C1Description("TableView.VirtualSegmentSize", "Gets or sets the size (number of rows) of a segment of rows fetched from the database in virtual mode.")]
		[LocalizedCategory("Data")]		
		public virtual int VirtualSegmentSize
		{
			get
			{
				return this.virtualSegmentSize;
			}
			set
			{
				// A negative size becomes 0 and an odd size is rounded up to the next even number,
				// so 401 is stored as 402.
				if (value < 0)
					value = 0;
				if ( (value % 2) != 0)
					value++;
				this.virtualSegmentSize = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
		/// <summary>
		/// Static mode reports 0. Other modes report the larger of fetchedRows and the configured
		/// size; for example, 1000 fetched rows against a segment size of 400 yields 1000. The
		/// setter writes fetchedRows, not the segment size.
		/// </summary>
		internal int EffectiveVirtualSegmentSize
		{
			get
			{
				if ( dataAccess == DataAccessModeEnum.Static )
					return 0;
				if ( this.fetchedRows > this.virtualSegmentSize)
					return this.fetchedRows;
				return this.virtualSegmentSize;
			}
			set
			{
				this.fetchedRows = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="VirtualAsyncThreshold"]/*'/>
        [DefaultValue(30)]
        [XmlAttribute]
        [C1Description("TableView.VirtualAsyncThreshold", "Gets or sets a percent value from 0 to 100 determining (in virtual mode) the distance to the end of a segment that is considered a \"preemptive fetch zone\".")]
		[LocalizedCategory("Data")]		
		public virtual int VirtualAsyncThreshold
		{
			get
			{
				return this.preemptiveThreshold;
			}
			set
			{
				// The value is clamped to 0..100. A non-zero async threshold below the sync
				// threshold pulls the sync threshold down to it: setting 10 while the sync
				// threshold is 12 makes both 10. An async threshold of 0 leaves the sync threshold
				// unchanged.
				if (value < 0)
					value = 0;
				if (value > 100)
					value = 100;
				this.preemptiveThreshold = value;
				if ( (value != 0) && (value < this.fetchThreshold))
					this.fetchThreshold = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}


        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="VirtualSyncThreshold"]/*'/>
        [DefaultValue(12)]
        [XmlAttribute]
        [C1Description("TableView.VirtualSyncThreshold", "Gets or sets a percent value from 0 to 100 determining (in virtual mode) the distance to the end of a segment that is considered a \"mandatory fetch zone\".")]
		[LocalizedCategory("Data")]		
		public virtual int VirtualSyncThreshold
		{
			get
			{
				return this.fetchThreshold;
			}
			set
			{
				// The value is clamped to 0..100; unlike VirtualAsyncThreshold, this setter does
				// not adjust the other threshold.
				if (value < 0)
					value = 0;
				if (value > 100)
					value = 100;
				this.fetchThreshold = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="VirtualConsolidateRows"]/*'/>
        [DefaultValue(true)]
        [XmlAttribute]
        [C1Description("TableView.VirtualConsolidateRows", "Gets or sets a value indicating (in VirtualAutomatic mode) whether the table view rebuilds its rowset after all rows are fetched.")]
		[LocalizedCategory("Data")]		
		public virtual bool VirtualConsolidateRows
		{
			get
			{
				return this.consolidateRows;
			}
			set
			{
				this.consolidateRows = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="MemoryResident"]/*'/>
		[XmlAttribute]
		[DefaultValue(false)]
        [C1Description("TableView.MemoryResident", "Gets or sets a value indicating whether this table view data must be kept in its entirety in memory at all times, to optimize performance (can only be used in read-only mode).")]
		[LocalizedCategory("Data")]		
		public bool MemoryResident
		{
			get
			{
				return this.memoryResident;
			}
			set
			{
				this.memoryResident = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}
		
		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="EffectiveReadOnly"]/*'/>
		public override bool EffectiveReadOnly
		{
			get
			{
				// A read-only underlying table makes the view read-only whatever its own settings;
				// otherwise the base class decides.
				if ( this.table != null && this.table.EffectiveReadOnly )
					return true;
				return base.EffectiveReadOnly;
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="EffectiveUserReadOnly"]/*'/>
		public override bool EffectiveUserReadOnly
		{
			get
			{
				if ( this.table != null && this.table.EffectiveUserReadOnly )
					return true;
				return base.EffectiveUserReadOnly;
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="EffectiveAllowAddNew"]/*'/>
		public override bool EffectiveAllowAddNew
		{
			get
			{
				// The table can only withhold permission here; when it allows adding, the base
				// class setting decides.
				if ( this.table != null && this.table.EffectiveAllowAddNew == false )
					return false;
				return base.EffectiveAllowAddNew;
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="EffectiveAllowDelete"]/*'/>
		public override bool EffectiveAllowDelete
		{
			get
			{
				if ( this.table != null && this.table.EffectiveAllowDelete == false )
					return false;
				return base.EffectiveAllowDelete;
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="PrimaryKey"]/*'/>
		public override string PrimaryKey
		{
			get
			{
				// Joins the names of the primary-key fields in field order with ", ", for example
				// "OrderID, ProductID", and returns "" when no field is marked.
				string value = "";
				foreach ( TableViewField field in this.fields )
				{
					if ( field.PrimaryKey )
					{
						if ( value.Length > 0 )
							value += ", ";
						value += field.Name;
					}
				}
				return value;
			}
		}

		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="EffectiveAutoEndAddNew"]/*'/>
		protected internal override bool EffectiveAutoEndAddNew
		{
			get
			{
				return AutoEndAddNew;
			}
		}

        /// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="ExposedInBinding"]/*'/>
        [C1Description("TableView.ExposedInBinding", "Gets or sets a value indicating whether table view is used for data binding (shown in the DataMember property of bound controls).")]
        [DefaultValue(true)]
        [XmlAttribute]
		[LocalizedCategory("Misc")]
		public virtual bool ExposedInBinding
		{
			get
			{
				return this.exposedInBinding;
			}
			set
			{
				this.exposedInBinding = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}
		
		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="RowType"]/*'/>
		public override System.Type RowType
		{
			get
			{
				// An explicitly set row type wins, then the table's row type, then the base class
				// value.
				if (this.rowType != null)
					return this.rowType;
				else if (this.Table != null)
					return this.Table.RowType;
				return base.RowType;
			}
			set
			{
				// The type is stored both in the base class and locally, so the local value
				// overrides the table's type in the getter.
				base.RowType = value;
				this.rowType = value;
			}
		}
		
		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="InternalFetchIndex"]/*'/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		public int InternalFetchIndex
		{
			get
			{
				return this.fetchIndex;
			}
			set
			{
				this.fetchIndex = value;
			}
		}
		/// <include file='..\CodeDoc\TableView.xml' path='doc/members[@name="FetchIndex"]/*'/>
        [C1Description("TableView.FetchIndex", "Gets or sets the fetch order of the table view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FetchIndex
		{
			get
			{
				return this.fetchIndex;
			}
			set
			{
				// Indexes outside 0..Count-1 of the diagram's views are ignored silently.
				if (value < 0)
					return;
				if (value > this.Diagram.TableViews.Count-1)
					return;
				// Builds the views in fetch order 0, 1, 2 and so on, up to the highest index in use;
				// views left out (unset, duplicate or skipped indexes) follow in diagram order.
				ArrayList a = new ArrayList();
				int idx = -1;
				int maxIdx = -1;
				for (int i=0; i < this.Diagram.TableViews.Count; i++)
					maxIdx = Math.Max(maxIdx, this.Diagram.TableViews[i].InternalFetchIndex);
				while (a.Count < this.Diagram.TableViews.Count && idx < maxIdx)
				{
					idx++;
					for (int i=0; i < this.Diagram.TableViews.Count; i++)
					{
						if (this.Diagram.TableViews[i].InternalFetchIndex == idx)
						{
							a.Add(this.Diagram.TableViews[i]);
							break;
						}
					}
				}
				// Every view not yet placed is appended, so the list holds each view of the
				// diagram exactly once and a[value] is always in range.
				for (int i=0; i < this.Diagram.TableViews.Count; i++)
				{
					if (!a.Contains(this.Diagram.TableViews[i]))
						a.Add(this.Diagram.TableViews[i]);
				}
				// Swaps positions with the view currently at the target slot. For example, with
				// views A, B and C at 0, 1 and 2, setting A.FetchIndex to 2 gives C index 0 and A
				// index 2. When the target is this view itself, its index is left unchanged.
				TableView tblTemp = a[value] as TableView;
				tblTemp.InternalFetchIndex = this.fetchIndex;
				this.fetchIndex = value;				
			}
		}
	}
}
