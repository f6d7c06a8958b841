using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	#region Relation
	/// <summary>
	/// Relation corresponds to a foreign key relationship.
	/// Relation (FOREIGN KEY) is the link between Child and Parent Tables (PRIMARY KEY). 
	/// </summary>
	public class Relation
	{
		#region inital declarations
		private Schema _owner;										
		private string _relationName = "";
		private Table  _parentTable;				//reference to Parent table
		private string _parentTableName = "";
		private Table  _childTable;					//reference to Child table				
		private string _childTableName = "";
		/// <summary>
		/// Must match the DefaultValue on Cardinality for the same reason as the integrity rules
		/// below.
		/// </summary>
		private RelationCardinalityEnum _cardinality = RelationCardinalityEnum.OneToMany;
		private string _description="";
		#endregion

		#region constructors and destructors

		/// <summary>
		/// Construct a new Relation object. The Relation object is created from two given Tables.
		/// </summary>
		public Relation(Schema schema, Table parentTable, Table childTable)
		{						
			// Note that we allow parent and child table to be nil!!!
			if ((parentTable != null) && (childTable != null) && parentTable.Schema != childTable.Schema)
				throw new SchemaException(ErrorMessages.Exc_DifferentSchema, parentTable.Name + ", " + childTable.Name, typeof(Relation));

			// Parent and child may be null; the schema check above applies only when both are
			// given. schema must not be null, since the relation adds itself to schema.Relations,
			// one entry per construction.
			this._owner = schema;
			this._parentTable = parentTable;
			this._childTable = childTable;

			// Register relation (again) with schema, we might have tables that are already present in schema
			this._owner.Relations.Add( this );				
		}

		/// <summary>
		/// Default Constructor (needed for typeof(Relation) != typeof(SimpleRelation))
		/// </summary>				
		public Relation()
		{			
		}
		#endregion
		#region Methods

		/// <summary>
		/// Returns the name of the relation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override string ToString()
		{
			return this._relationName;
		}
		#endregion

		#region Serialization Partners

		/// <summary>
		/// Table names read from XML are resolved against the schema's tables here. A name that is
		/// not found leaves the reference as it was, which is null for a deserialized relation.
		/// Tables must be loaded before this runs.
		/// </summary>
		protected internal virtual void AfterDeserialize(Schema schema)
		{
			_owner = schema;
			// fix missing references
			if (_owner.Tables.IndexOf(this._parentTableName) != -1)
				this._parentTable = _owner.Tables[this._parentTableName];
			if (_owner.Tables.IndexOf(this._childTableName) != -1)
				this._childTable = _owner.Tables[this._childTableName];
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets the associated schema account this child object 
		/// belongs to.
		/// </summary>
		[Browsable( false )]
		[C1Description("Relation.Schema", "Gets the schema the relation belongs to."), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[C1Category("Schema")]
		public Schema Schema
		{
			get { return this._owner; }
		}

		/// <summary>
		/// Name of the relation.
		/// </summary>
		[XmlAttribute]
		[C1Description("Relation.Name", "Gets or sets the relation name.")]
		[C1Category("Schema")]
		public string Name
		{
			get { return this._relationName; }
			set 
			{ 
				this._relationName = value;											
				// Setters store the value first and then notify SchemaManager, so handlers see the
				// new value.
				SchemaManager.OnRelationChanged(this);
			}
		}

		/// <summary>
		/// Parent table of the relation.
		/// </summary>
		[C1Description("Relation.Parent", "Gets or sets the parent table of the relation.")]
		[C1Category("Schema")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Table Parent
		{
			get { return this._parentTable; }
			set 
			{ 
				this._parentTable = value;
				SchemaManager.OnParentTableChanged(this);
			}
		}

		/// <summary>
		/// Name of Parent table. This is only for internal serialization and should not be
		/// used otherwise.
		/// </summary>
		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public string ParentName
		{
			// The getter reports the resolved table, while the setter only stores a name for
			// AfterDeserialize. A value set here is therefore not returned until then, and an
			// unresolved table reads as empty.
			get { return _parentTable == null ? "" : _parentTable.Name; }
			set { this._parentTableName = value; }
		}
																	
		/// <summary>
		/// Child table of the relation.
		/// </summary>
		[C1Description("Relation.Child", "Gets or sets the child table of the relation.")]
		[C1Category("Schema")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Table Child
		{
			get { return this._childTable; }
			set
			{
				this._childTable = value;
				SchemaManager.OnChildTableChanged( this );
			}
		}			

		/// <summary>
		/// Name of Child table. This is only for internal serialization and should not be
		/// used otherwise.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false), XmlAttribute]
		public string ChildName 
		{
			// Same split as ParentName: the getter uses the resolved table and the setter stores
			// the name.
			get { return _childTable == null ? "" : _childTable.Name; }
			set { this._childTableName = value; }
		}			

		/// <summary>
		/// Cardinality of the relation which can either be 1:1 or 1:N.
		/// </summary>
		[DefaultValue(RelationCardinalityEnum.OneToMany)]
		[XmlAttribute]
		[C1Description("Relation.Cardinality", "Gets or sets one of the two RelationCardinalityEnum values.")]
		[C1Category("Data")]
		public RelationCardinalityEnum Cardinality
		{
			get { return _cardinality; }
			set 
			{ 
				this._cardinality = value; 
                SchemaManager.OnSchemaChanged(this.Schema);
			}
		}		
		/// <summary>
		/// This property is needed to access a SimpleRelation class generically
		/// (it is overwritten by this class to immediately return <code>this</code> when
		/// an instance is requested). Needed when iteratiing over Relation instances generically.
		/// </summary>
		protected internal virtual SimpleRelation BaseRelation
		{
			// Null here; subclasses return the SimpleRelation that holds the joins.
			get { return null; }
		}                     

		/// <summary>
		/// Gets or sets a short description for this object.
		/// </summary>
		[XmlAttribute, DefaultValue("")]
        [C1Description("Relation.Description", "Gets or sets a description for the relation.")]
		[C1Category("Misc")]
		public string Description
		{
			get { return this._description; }
			set 
			{ 
				this._description = value;
                SchemaManager.OnSchemaChanged(this._owner);
			}
		}
		#endregion
	}
	#endregion

	#region SimpleRelation
	/// <summary>
	/// This class represents a primary key/foreign key Relation between two Tables by 
	/// means of a set of JoinCondition instances. 
	/// </summary>
	public class SimpleRelation	: Relation
	{
		#region initial declarations
		private JoinConditionCollection _joins;				// Holds all the conditions of the join
		private bool _isOverridable = false;
		private bool _enforceConstraints = true;
		#region referential integrity		
		/// <summary>
		/// Initial values must match the DefaultValue attributes of their properties. XmlSerializer
		/// omits a value equal to the default, and a missing attribute leaves the initializer on
		/// reading, so a mismatch changes loaded rules.
		/// </summary>
		private ReferentialIntegrityRuleEnum _updateCascadeRule = ReferentialIntegrityRuleEnum.Cascade;
		private ReferentialIntegrityRuleEnum _deleteCascadeRule = ReferentialIntegrityRuleEnum.None;
		private bool _updateCascadeServer = true;			// Iff true there is no need to do cascade update by dataset, the database will handle
		#endregion
		#endregion

		#region constructors and destructors
		/// <summary>
		///  Constructs a new SimpleRelation object for the two specified tables.
		/// </summary>
		/// <param name="parentTable">The parent table</param>
		/// <param name="childTable">The child table</param>
		public SimpleRelation(Table parentTable, Table childTable) : 
			base(parentTable.Schema, parentTable, childTable)			
		{	
			// parentTable must not be null, because its Schema is read before the base constructor
			// runs.
			InitCollections();			
		}		

		/// <summary>
		/// Constructs a new default SimpleRelation object for the specified Schema
		/// </summary>
		/// <param name="schema">Schema for which the SimpleRelation object is default constructed</param>
		public SimpleRelation( Schema schema ) : base( schema, null, null )
		{
			// Registered with schema, with no tables yet.
			InitCollections();
		}


		/// <summary>
		/// Default Constructor (needed for XML serialization)
		/// </summary>
		public SimpleRelation ()
		{
			// Not registered with any schema; Schema stays null until AfterDeserialize.
			InitCollections();
		}

		private void InitCollections()
		{
			// The guard keeps existing conditions when this runs more than once.
			if (this._joins==null)
				this._joins = new JoinConditionCollection(this);
		}
		#endregion

		#region Serialization Helpers
		protected internal override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize (schema);
			// Join fields are looked up in Parent and Child, so the base call that resolves those
			// tables must come first.
			foreach (JoinCondition cond in this._joins)
				cond.AfterDeserialize(this._joins);
		}
		#endregion

		#region properties
		/// <summary>
		/// Joins-collection of the relation.
		/// </summary>
		[Browsable(false)]
        [C1Description("SimpleRelation.Joins", "Gets the joins collection of the relation.")]
		[CollectionElementType(typeof(JoinCondition))]
		[C1Category("Data")]
		public JoinConditionCollection Joins 
		{
			get 
			{
				// can be null after deserialization and fixed later
				if (this._joins==null)
					this._joins = new JoinConditionCollection(this);
				return this._joins; 
			}
		}

		/// <summary>
		/// Sets or gets if the relation is overridable.
		/// </summary>
		[XmlAttribute, DefaultValue(false)]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool Overridable
		{
			// Unlike the other setters, this one raises no schema change.
			get { return this._isOverridable; }
			set { this._isOverridable = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the rule prohibiting child rows without parent is enforced.
		/// </summary>
		[DefaultValue(true)]
        [C1Description("SimpleRelation.EnforceConstraints", "Gets or sets a value indicating whether the rule prohibiting child rows without parent is enforced.")]
		[C1Category("Data")]
		public bool EnforceConstraints
		{
			get { return this._enforceConstraints; }
			set 
			{ 
				this._enforceConstraints = value; 
				SchemaManager.OnSchemaChanged(this.Schema);
			}
		}		

		/// <summary>
		/// Actions performed on child column upon update to the parent-table column.
		/// </summary>
		[XmlAttribute, DefaultValue(typeof(ReferentialIntegrityRuleEnum), "Cascade")]
        [C1Description("SimpleRelation.UpdateCascadeRule", "Gets or sets a value specifying the action applied to child rows when their parent key is modified.")]
		[C1Category("Update")]
		public ReferentialIntegrityRuleEnum UpdateCascadeRule
		{
			get { return this._updateCascadeRule; }
			set 
			{ 
				this._updateCascadeRule = value;
				SchemaManager.OnSchemaChanged(this.Schema);
			}
		}

		/// <summary>
		/// Actions performed on child column upon delete to the parent-table column.
		/// </summary>
		[XmlAttribute, DefaultValue(typeof(ReferentialIntegrityRuleEnum), "None")]
        [C1Description("SimpleRelation.DeleteCascadeRule", "Gets or sets a value specifying the action applied to child rows when their parent key is deleted.")]
		[C1Category("Update")]
		public ReferentialIntegrityRuleEnum DeleteCascadeRule
		{
			get { return this._deleteCascadeRule; }
			set 
			{ 
				this._deleteCascadeRule = value; 
				SchemaManager.OnSchemaChanged(this.Schema);
			}
		}
		
		/// <summary>
		/// Boolean operator, if the underling database is doing the update.
		/// </summary>
		[XmlAttribute, DefaultValue(true)]
        [C1Description("SimpleRelation.UpdateCascadeServer", "Gets or sets a value indicating whether the database performs cascade update of child key values when their parent key value is modified.")]
		[C1Category("Update")]
		public bool UpdateCascadeServer
		{
			get { return this._updateCascadeServer; }
			set 
			{ 
				this._updateCascadeServer = value; 
				SchemaManager.OnSchemaChanged(this.Schema);
			}
		}							
		/// <summary>
		/// A SimpleRelation is its own base relation.
		/// </summary>
		protected internal override SimpleRelation BaseRelation { get { return this; } }		
		#endregion
	}
	#endregion

	#region CompositeRelation
	/// <summary>
	/// Represents a relation between a virtual table in one StaticTable and 
	/// a virtual table in another StaticTable
	/// </summary>
	public class CompositeRelation : Relation
	{
		#region Declarations
		private SimpleRelation _simpleRelation;				// The simple relation associated with the composite relation
		private TableView _compositeParent;	// The parent virtual table for the child table						
		private string _parentViewName = "";
		private TableView _compositeChild;	// The child virtual table for the parent table
		private string _childViewName = "";
		private string _simpleRelationName = "";
		#endregion

		#region constructors and destructors

		/// <summary>
		/// Constructor
		/// </summary>
		public CompositeRelation( SimpleRelation simpleRel, Table parentTable, Table childTable ) : 
			base( simpleRel.Schema, parentTable, childTable )
		{
			// Only simpleRel's Schema is read, so simpleRel must not be null. parentTable and
			// childTable are this relation's own tables.
			this._simpleRelation = simpleRel;
		}		

		public CompositeRelation( Schema schema ) : base( schema, null, null )
		{
		}		

		/// <summary>
		/// Default Constructor (needed for XML serialization)
		/// </summary>				
		public CompositeRelation()
		{		
		}

		#endregion

		#region Serialization Partners

		/// <summary>
		/// The base call runs first so that Parent and Child are resolved before their table views
		/// are looked up. The simple relation is found only if it is already in Relations under
		/// that name and is a SimpleRelation; otherwise it stays null. Views are resolved only when
		/// the table is a CompositeTable.
		/// </summary>
		protected internal override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize (schema);
			// fix missing references
			if (this.Schema.Relations.IndexOf(this._simpleRelationName)!=-1)
				this._simpleRelation = this.Schema.Relations[this._simpleRelationName] as SimpleRelation;
			C1.Data.SchemaObjects.CompositeTable ct = this.Parent as C1.Data.SchemaObjects.CompositeTable;
			if ((ct!=null) && (ct.CompositeTableDef.TableViews.IndexOf(this._parentViewName)!=-1))
				this._compositeParent = ct.CompositeTableDef.TableViews[this._parentViewName];
			ct = this.Child as C1.Data.SchemaObjects.CompositeTable;
			if ((ct!=null) && (ct.CompositeTableDef.TableViews.IndexOf(this._childViewName)!=-1))
				this._compositeChild = ct.CompositeTableDef.TableViews[this._childViewName];
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the SimpleRelation on which this composite relation
		/// is based.
		/// </summary>
		/// <remarks>Note that all operations that set the relation need to make sure that the child
		/// and the parent table can be related via the SimpleRelation.</remarks>
		[C1Description("CompositeRelation.SimpleRelation", "Gets or sets the SimpleRelation on which this composite relation is based.")]
		[C1Category("Schema")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public SimpleRelation SimpleRelation
		{
			get { return this._simpleRelation; }
			set 
			{ 
				this._simpleRelation = value; 
                SchemaManager.OnSchemaChanged(this.Schema);
			}
		}

		/// <summary>
		/// Name of SimpleRelation. This is only for internal serialization (XML) and
		/// should not be used otherwise. 
		/// </summary>
		[Browsable(false), XmlAttribute, EditorBrowsable(EditorBrowsableState.Advanced)]
		public string SimpleRelationName 
		{
			get 
			{ 
				return _simpleRelation == null ? "" : _simpleRelation.Name; 
			}
			set 
			{
				_simpleRelationName = value; 
			}
		}

		/// <summary>
		/// Gets or sets the virtual table in ParentTable that is used as the 
		/// Parent table for the Relation SimpleRelation.
		/// </summary>
		/// <remarks>Note that all operations that set the relation need to make sure that the child
		/// and the parent table can be related via the SimpleRelation.</remarks>
		[C1Description("CompositeRelation.ParentTableView", "Gets or sets the table view in the Parent composite table that is used as the parent table for the SimpleRelation.")]
		[C1Category("Schema")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TableView ParentTableView
		{
			get { return this._compositeParent; }			
			set 
			{ 
				this._compositeParent = value; 				
                SchemaManager.OnSchemaChanged(this.Schema);
			}	
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public string ParentTableViewName 
		{
			get 
			{ 
				return _compositeParent == null ? "" : _compositeParent.Name; 
			}
			set 
			{
				_parentViewName = value; 
			}
		}

		/// <summary>
		/// Gets or sets the virtual table in ChildTable that is used as the 
		/// Child table for the Relation SimpleRelation.
		/// </summary>
		/// <remarks>Note that all operations that set the relation need to make sure that the child
		/// and the parent table can be related via the SimpleRelation.</remarks>
		[C1Description("CompositeRelation.ChildTableView", "Gets or sets the table view in the Child composite table that is used as the child table for the SimpleRelation.")]
		[C1Category("Schema")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TableView ChildTableView
		{
			get { return this._compositeChild; }			
			set 
			{ 
				this._compositeChild = value; 				
				SchemaManager.OnSchemaChanged(this.Schema);
			}	
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public string ChildTableViewName 
		{
			get 
			{ 
				return _compositeChild == null ? "" : _compositeChild.Name; 
			}
			set 
			{
				_childViewName = value; 
			}
		}

		/// <summary>
		/// Null until SimpleRelation is set or resolved by name.
		/// </summary>
		protected internal override SimpleRelation BaseRelation { get { return this._simpleRelation; } }		
		#endregion
	}
	#endregion

	#region JoinCondition
	
	/// <summary>
	/// Each JoinCondition instance corresponds to a single join expression of the form X=Y;
	/// a JoinConditionCollection is used to implement a more complex join.
	/// </summary>
	public class JoinCondition
	{
		#region

		private JoinConditionCollection _owner = null;

		private string _parentFieldName = "";

		private string _childFieldName = "";

		private TableField _parentField;

		private TableField _childField;


		#endregion

		#region constructors and destructors
		public JoinCondition(JoinConditionCollection owner)
		{
			// Passing an owner adds the condition to it, which raises a schema change; a null
			// owner leaves it detached.
			this._owner = owner;
			if (this._owner!=null)
				_owner.Add(this);
		}

		/// <summary>
		/// For XML serialization only
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public JoinCondition()
		{
		}
		#endregion
		#region methods
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override string ToString()
		{
			// Builds, for example, "Parent.Id = Child.ParentId". A missing field prints "<?>", as
			// in "<?> = Child.ParentId", and the table prefix is left out when the field has no
			// table.
			string result = "";
			if (this._parentField != null)
			{
				if (this._parentField.Table != null)
				{
					result = result + this._parentField.Table.ToString() + ".";
				}
				result += this._parentField.Name;
			}
			else
				result += "<?>";

			result += " = ";

			if (this._childField != null)
			{
				if (this._childField.Table != null)
				{
					result = result + this._childField.Table.ToString() + ".";
				}
				result += this._childField.Name;
			}
			else
				result += "<?>";
			return result;
		}


		#endregion

		#region Serialization Partners
		
		protected internal virtual void AfterDeserialize(JoinConditionCollection owner)
		{
			// owner.Relation must be set. A name not found in the relation's tables leaves that
			// field unresolved.
			_owner = owner;
			// fix missing references
			if ((_owner.Relation.Parent!=null) && (_owner.Relation.Parent.Fields.IndexOf(this._parentFieldName)!=-1))
				this._parentField = _owner.Relation.Parent.Fields[this._parentFieldName];
			if ((_owner.Relation.Child!=null) && (_owner.Relation.Child.Fields.IndexOf(this._childFieldName)!=-1))
				this._childField = _owner.Relation.Child.Fields[this._childFieldName];
		}
		#endregion

		#region properties
		//---------------------------------------
		// Schema of the relation of the join condition
		//---------------------------------------
		internal Schema RelationSchema
		{
			get { 
				// Null for a detached condition or a collection without a relation.
				if (this._owner == null || this._owner.Relation == null)
					return null;					

				return this._owner.Relation.Schema;
			}
		}


		/// <summary>
		/// Gets or sets the parent field of the join condition
		/// </summary>
		[C1Description("JoinCondition.ParentField", "Gets or sets the parent field of the join condition.")]
		[C1Category("Data")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TableField ParentField
		{
			get { return this._parentField; }
			set 
			{ 
				this._parentField = value; 
				SchemaManager.OnJoinConditionParentFieldChanged( this );
			}
		}

		/// <summary>
		/// Only for internal use!
		/// </summary>
		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public string ParentFieldName 
		{
			get 
			{ 
				// The getter uses the resolved field and the setter stores the name for
				// AfterDeserialize.
				return _parentField == null ? "" : _parentField.Name; 
			}
			set 
			{
				this._parentFieldName = value; 
			}
		}


		/// <summary>
		/// Gets or sets the child field of the join condition
		/// </summary>
		[C1Description("JoinCondition.ChildField", "Gets or sets the child field of the join condition.")]
		[C1Category("Data")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TableField ChildField
		{
			get { return this._childField; }
			set 
			{ 
				this._childField = value; 
				SchemaManager.OnJoinConditionChildFieldChanged( this );
			}
		}
		/// <summary>
		/// Only for internal use!
		/// </summary>
		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public string ChildFieldName 
		{
			get 
			{ 
				return _childField == null ? "" : _childField.Name; 
			}
			set 
			{
				this._childFieldName = value; 
			}
		}

		/// <summary>
		/// Gets the collection, which this join object belongs to
		/// </summary>
		[C1Description("JoinCondition.Owner", "Gets the collection to which the join object belongs.")]
		[C1Category("Schema")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		public JoinConditionCollection Owner
		{
			get { return this._owner; }
		}


		#endregion
	}
	#endregion

	#region JoinConditionCollection
	/// <summary>
	/// Represents a a collection of JoinCondition instances in a Relation
	/// </summary>
	public class JoinConditionCollection : CollectionBase 
	{
		#region

		//---------------------------------------
		// The relation, which the joins belong to
		//---------------------------------------
		Relation _owner = null;			// The relation          
		/// <summary>
		/// Only stored and exposed through IsClone.
		/// </summary>
		bool _isClone;

		internal JoinConditionCollection( Relation owner)
		{
			this._owner = owner;
		}
		internal JoinConditionCollection( Relation owner, bool isClone)
		{
			this._owner = owner;
			this._isClone = isClone;
		}
	
		#endregion

		#region Addition
		/// <summary>
		/// Goes through List so that the CollectionBase insert hooks run.
		/// </summary>
		public void Add( JoinCondition cond )
		{
			base.List.Add( cond );
		}

		public void CopyTo(JoinCondition[] array, int index)
		{
			base.List.CopyTo( array , index );
		}

		public void Insert( int index, JoinCondition join )
		{
			base.List.Insert( index, join );
		}

		#endregion
		#region modifications
		/// <summary>
		/// Every Add or Insert raises a schema change for the owning relation's schema, so _owner
		/// must be set. A relation built with the default constructor has no Schema until
		/// AfterDeserialize.
		/// </summary>
		protected override void OnInsertComplete (int index, object value)
		{
			JoinCondition cond = (JoinCondition) value;
			SchemaManager.OnSchemaChanged(this._owner.Schema);
		}

		/// <summary>
		/// CollectionBase.Clear does not call this, so clearing raises no removal for each
		/// condition.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			JoinCondition cond = (JoinCondition) value;
			SchemaManager.OnJoinConditionRemove( (JoinCondition) value );
		}
		#endregion

		#region misc
		public int IndexOf( JoinCondition join )
		{
			return base.List.IndexOf( join );				
		}

		public bool Contains( JoinCondition join)
		{
			// JoinCondition does not override Equals, so only the same instance matches.
			return this.IndexOf( join ) >= 0;
		}


		public void Remove( JoinCondition join )
		{
			base.List.Remove( join );
		}
		#endregion

		#region properties
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Relation Relation 
		{
			get 
			{
				return this._owner;
			}
		}

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the underlying list.
		/// </summary>
		public JoinCondition this[int index]
		{
			get
			{
				return (JoinCondition) base.List[index];
			}
		}

		internal bool IsClone
		{
			get
			{
				return this._isClone;
			}
		}
		#endregion
	}

	#endregion
}
