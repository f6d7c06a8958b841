using System;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.Data;
using C1.Data.SchemaObjects;		
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Determines the relationship between the rows in two table views.
	/// </summary>
	public class ViewRelation
	{
		#region Fields
		/// <summary>
		/// Filled from the constructor or in AfterDeserialize; many members below dereference it
		/// without a null check.
		/// </summary>
		private Diagram m_diagram;
		private Relation m_relation;
		private string m_name = "";
		private TableView m_parent;
		private TableView m_child;
		/// <summary>
		/// Pending names read from XML. They are resolved to objects only in AfterDeserialize and
		/// are not kept in step with later edits.
		/// </summary>
		private string m_relDefName = "";
		private string m_parentName = "";
		private string m_childName = "";
		private bool m_outerJoinInManyToOne = true;
		private bool m_getRowsEvent;
		private bool m_oneWay;
		private bool m_exposedInBinding = true;
		private string m_description = "";
		#endregion

		/// <summary>
		/// Initializes a new instance of the ViewRelation class.
		/// </summary>
		public ViewRelation(Diagram diagram, Relation relation)
		{
			// The diagram and relation are set before registering, so the collection sees a
			// complete object.
			this.m_diagram = diagram;
			this.m_relation = relation;
			if( m_diagram != null )
				m_diagram.ViewRelations.Add( this );
		}
		/// <summary>
		/// Parameterless constructor for XmlSerializer. It does not register with any diagram;
		/// AfterDeserialize supplies the diagram later.
		/// </summary>
		public ViewRelation()
		{}
		/// <summary>
		/// Resolves the names stored during XML loading. A name with no match leaves the link null
		/// instead of throwing. The diagram must not be null, because it is dereferenced right
		/// away.
		/// </summary>
		internal protected virtual void AfterDeserialize( Diagram diagram )
		{
			m_diagram = diagram;
			if( m_diagram.Schema != null && m_diagram.Schema.Relations.IndexOf( m_relDefName ) != -1 )
				m_relation = m_diagram.Schema.Relations[ m_relDefName ];
			// Goes through the Parent and Child setters, so table views are reinitialized and
			// change notifications are raised once per resolved end.
			if( m_diagram.TableViews.IndexOf( m_parentName ) != -1 )
				this.Parent = m_diagram.TableViews[ m_parentName ];
			if( m_diagram.TableViews.IndexOf( m_childName ) != -1 )
				this.Child = m_diagram.TableViews[ m_childName ];
		}

		/// <summary>
		/// Returns the name of this view relation.
		/// </summary>
		/// <returns>The name of this view relation.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return this.m_name;
		}

		internal JoinConditionCollection BuildJoinConditions()
		{
			// Only a SimpleRelation carries join pairs. Any other relation, or none, gives an
			// empty collection with no owner.
			SimpleRelation r = this.m_relation as SimpleRelation;
			if( r == null )
				return new JoinConditionCollection( null );

			// The parent must be set here. When the view runs in the relation's own direction, the
			// relation's own collection is returned, not a copy, so callers must not modify it.
			if( this.m_parent.Table == r.Parent )
				return r.Joins;

			// The view runs against the relation, so each pair is swapped. Parent.A = Child.B
			// becomes Parent.B = Child.A, matching the inverted Cardinality.
			JoinConditionCollection retVal =
				new JoinConditionCollection( r, true );
			foreach( JoinCondition joinCondition in r.Joins )
			{
				// Each condition is created against retVal; nothing else in the loop adds it.
				JoinCondition join = new JoinCondition( retVal );
				join.ParentField = joinCondition.ChildField;
				join.ChildField = joinCondition.ParentField;
			}
			return retVal;
		}

		/// <summary>
		/// Null while the relation is detached from a diagram. Change notifications then receive a
		/// null schema.
		/// </summary>
		internal Schema DiagramSchema
		{
			get
			{
				if( this.m_diagram == null )
					return null;
				return this.m_diagram.Schema;
			}
		}

		/// <summary>
		/// Diagram this view relation belongs to.
		/// </summary>
		[ C1Description( "ViewRelation.Diagram", "Gets the diagram this view relation belongs to." )]
		[ C1Category( "Schema" )]
		[ Browsable( false )]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Diagram Diagram
		{
			get
			{
				return this.m_diagram;
			}
		}

		/// <summary>
		/// Relation between tables this view relation is based on.
		/// </summary>
		[ C1Description( "ViewRelation.Relation", "Gets or sets the relation between tables this view relation is based on." )]
		[ C1Category( "Schema" )]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Relation Relation
		{
			get
			{
				return this.m_relation;
			}
			set
			{
				this.m_relation = value;
				// The Relation setter raises only the relation-changed notification. It does not
				// reinitialize table views.
				SchemaManager.OnViewRelationRelationChanged( this );
			}
		}
		
		/// <summary>
		/// Name of the relation this view relation is based on, used for serialization.
		/// </summary>
		[ Browsable( false )]
		[ XmlAttribute ]
		[ EditorBrowsable(EditorBrowsableState.Never)]
		public string RelDefName
		{
			// The getter and setter differ on purpose. Saving writes the live relation's name;
			// loading stores only the pending name for AfterDeserialize. A value that is set is
			// therefore not read back.
			get
			{
				if( this.m_relation == null )
					return "";
				return this.m_relation.Name;
			}
			set
			{
				this.m_relDefName = value;
				if( this.m_diagram != null )
					SchemaManager.OnSchemaChanged( this.m_diagram.Schema );
			}
		}
		
		#region Properties
		
		/// <summary>
		/// Name of the view relation.
		/// </summary>
		[ C1Description( "ViewRelation.Name", "Gets or sets the name of the view relation." )]
		[ XmlAttribute]
		[ System.ComponentModel.DefaultValue( "" )]
		[ C1Category( "Schema" )]
		public string Name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
				SchemaManager.OnSchemaChanged( this.DiagramSchema );
			}
		}
		/// <summary>
		/// Parent table view.
		/// </summary>
		[ C1Description( "ViewRelation.Parent", "Gets or sets the parent table view." )]
		[ C1Category( "Schema" )]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TableView Parent
		{
			get
			{
				return this.m_parent;
			}
			set
			{
				// The field is set before the diagram is reinitialized and listeners are notified,
				// so they see the new parent.
				this.m_parent = value;
				if( this.m_diagram != null )
					this.m_diagram.ReinitializeTableViews();
				SchemaManager.OnViewRelationParentChanged( this );
				if( this.m_diagram != null )
					SchemaManager.OnSchemaChanged( this.m_diagram.Schema );
			}
		}

		/// <summary>
		/// Name of the parent table view, used for serialization.
		/// </summary>
		[ Browsable( false )]
		[ XmlAttribute ]
		[ DefaultValue( "" )]
		[ EditorBrowsable(EditorBrowsableState.Never)]
		public string ParentName
		{
			// As with RelDefName, the getter reports the linked view's name and the setter only
			// stores a pending name. The setter raises no notifications.
			get
			{
				if( this.m_parent == null )
					return "";
				return this.m_parent.Name;
			}
			set
			{
				this.m_parentName = value;
			}
		}

		/// <summary>
		/// Child table view.
		/// </summary>
		[ C1Description( "ViewRelation.Child", "Gets or sets the child table view." )]
		[ C1Category( "Schema" )]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TableView Child
		{
			get
			{
				return this.m_child;
			}
			// Unlike Parent, this setter raises no schema-changed notification of its own.
			set
			{
				this.m_child = value;
				if( this.m_diagram != null )
					this.m_diagram.ReinitializeTableViews();
				SchemaManager.OnViewRelationChildChanged( this );
			}
		}

		/// <summary>
		/// Name of the child table view, used for serialization.
		/// </summary>
		[ Browsable( false )]
		[ XmlAttribute ]
		[ DefaultValue( "" )]
		[ EditorBrowsable(EditorBrowsableState.Never)]
		public string ChildName
		{
			get
			{
				if( this.m_child == null )
					return "";
				return this.m_child.Name;
			}
			set
			{
				this.m_childName = value;
			}
		}

		/// <summary>
		/// Indicates whether to use outer join if the cardinality is many-to-one.
		/// </summary>
		[ XmlAttribute ]
		[ DefaultValue( true )]
		[ EditorBrowsable(EditorBrowsableState.Never)]
		[ Browsable( false )]
		public virtual bool OuterJoinInManyToOne
		{
			get
			{
				return this.m_outerJoinInManyToOne;
			}
			set
			{
				this.m_outerJoinInManyToOne = value;
				SchemaManager.OnSchemaChanged( this.DiagramSchema );
			}
		}

		/// <summary>
		/// Cardinality of the view relation, determined by the relation cardinality with possible inversion.
		/// </summary>
		[ C1Description( "ViewRelation.Cardinality", "Gets view relation cardinality, which is determined by the relation cardinality with possible inversion." )]
		[ C1Category( "Data" )]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public RelationCardinalityEnum Cardinality
		{
			get
			{
				// An incomplete relation reports OneToMany by default, so callers always get a
				// value.
				if( this.m_parent == null || this.m_child == null
					|| this.m_relation == null )
					return RelationCardinalityEnum.OneToMany;

				// The view follows the relation's direction, so its cardinality is unchanged.
				if( this.m_parent.Table == this.m_relation.Parent )
					return this.m_relation.Cardinality;
				else if( this.m_relation.Cardinality == RelationCardinalityEnum.OneToMany )
					return RelationCardinalityEnum.ManyToOne;
				else
					return RelationCardinalityEnum.OneToMany;
			}
		}

		/// <summary>
		/// Indicates whether the relation is specified in code in the GetChildRows and GetParentRow events.
		/// </summary>
		[ XmlAttribute ]
		[ System.ComponentModel.DefaultValue( false )]
		[ C1Description( "ViewRelation.GetRowsEvent", "Gets or sets a value indicating whether relation is specified in code in GetChildRows and GetParentRow event (and not based on a Relation between tables)." )]
		[ C1Category( "Misc" )]
		public virtual bool GetRowsEvent
		{
			get
			{
				return this.m_getRowsEvent;
			}
			set
			{
				this.m_getRowsEvent = value;
				SchemaManager.OnSchemaChanged( this.DiagramSchema );
			}
		}

		/// <summary>
		/// For a relation specified in code, indicates whether GetParentRow is not available.
		/// </summary>
		[ XmlAttribute ]
		[ System.ComponentModel.DefaultValue( false )]
		[ C1Description( "ViewRelation.OneWay", "For a relation specified in code in GetChildRows event, indicates whether GetParentRow is not available." )]
		[ C1Category( "Misc" )]
		public virtual bool OneWay
		{
			get
			{
				return this.m_oneWay;
			}
			set
			{
				this.m_oneWay = value;
				SchemaManager.OnSchemaChanged( this.DiagramSchema );
			}
		}

		/// <summary>
		/// Indicates whether the relation is used for data binding.
		/// </summary>
		[ XmlAttribute ]
		[ System.ComponentModel.DefaultValue( true )]
		[ C1Description( "ViewRelation.ExposedInBinding", "Gets or sets a value indicating whether relation is used for data binding (shown in the DataMember property of bound controls)." )]
		[ C1Category( "Misc" )]
		public virtual bool ExposedInBinding
		{
			get
			{
				return this.m_exposedInBinding;
			}
			set
			{
				this.m_exposedInBinding = value;
				SchemaManager.OnSchemaChanged( this.DiagramSchema );
			}
		}
		
		/// <summary>
		/// Description of the view relation.
		/// </summary>
		[ System.ComponentModel.DefaultValue( "" )]
		[ C1Description( "ViewRelation.Description", "Gets or sets a description for the view relation." )]
		[ XmlAttribute ]
		[ C1Category( "Misc" )]
		public string Description
		{
			get
			{
				return this.m_description;
			}
			set
			{
				this.m_description = value;
				SchemaManager.OnSchemaChanged( this.DiagramSchema );
			}
		}
		
		#endregion
	}

	/// <summary>
	/// Special ViewRelation that hides unused properties.
	/// </summary>
	public class CompositeDefRelation : ViewRelation
	{
		/// <summary>
		/// Initializes a new instance of the CompositeDefRelation class.
		/// </summary>
		public CompositeDefRelation( Diagram diagram, Relation relation ) : base( diagram, relation )
		{}
		/// <summary>
		/// Needed by XmlSerializer. Like the base constructor, it does not register with a diagram.
		/// </summary>
		public CompositeDefRelation() : base()
		{}
		/// <summary>
		/// Indicates whether to use outer join in generated SQL if the cardinality is many-to-one.
		/// </summary>
		[ Browsable( true )]
		[ XmlAttribute ]
		[ DefaultValue( true )]
		[ C1Description( "CompositeDefRelation.OuterJoinInManyToOne", "Gets or sets a value indicating whether to use outer join in generated SQL, if Cardinality=ManyToOne." )]
		[ C1Category( "Data" )]
		[ EditorBrowsable(EditorBrowsableState.Always)]
		public override bool OuterJoinInManyToOne
		{
			get
			{
				return base.OuterJoinInManyToOne;
			}
			set
			{
				base.OuterJoinInManyToOne = value;
			}
		}

		/// <summary>
		/// Overridden only to hide this property in the designer. Behaviour is the base behaviour.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never )]
		[ Browsable( false )]
		public override bool GetRowsEvent
		{
			get
			{
				return base.GetRowsEvent;
			}
			set
			{
				base.GetRowsEvent = value;
			}
		}

		[ EditorBrowsable( EditorBrowsableState.Never )]
		[ Browsable( false )]
		public override bool OneWay
		{
			get
			{
				return base.OneWay;
			}
			set
			{
				base.OneWay = value;
			}
		}

		[ EditorBrowsable( EditorBrowsableState.Never )]
		[ Browsable( false )]
		public override bool ExposedInBinding
		{
			get
			{
				return base.ExposedInBinding;
			}
			set
			{
				base.ExposedInBinding = value;
			}
		}
	}
}
