/*
 * Links a parent TableView to a child TableView in a Diagram, usually based on a schema Relation
 * between their tables, or defined in GetChildRows and GetParentRow event code when GetRowsEvent
 * is set. After XML loading, the relation, parent and child are known only by the names stored
 * through RelDefName, ParentName and ChildName. AfterDeserialize resolves those names against the
 * schema and the diagram's table views, so the views must already be in the diagram. The view
 * relation may point the opposite way from the table relation; GetOrientedJoins and Cardinality
 * then swap the join sides and the cardinality to match the view's direction. Setting Parent or
 * Child asks the diagram to update its relations.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Data;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
		/// Represents a single view relation between two <see cref="TableView"></see> objects,
		/// which defines how clild rows are related to parent rows in a relation of two
		/// rowsets retrieved from <see cref="TableView"></see> objects.
		/// </summary>
	public class ViewRelation
	{
		private Diagram diagram;
		private Relation relation;
		private TableView parent;
		private TableView child;
		private bool getRowsEvent;
		private bool oneWay;
		private string name = "";
		/// <summary>
		/// Names stored during loading for AfterDeserialize to resolve; the matching public getters
		/// report the resolved objects' names instead.
		/// </summary>
		private string relName = "";
		private string parentName = "";
		private string childName = "";
		/// <summary>
		/// Defaults match the DefaultValue attributes, so unchanged values are omitted from the
		/// XML.
		/// </summary>
		private bool outerJoin = true;
		private bool exposedInBinding = true;
		private string description = "";

		/// <summary>Initializes a new instance of the <see cref="ViewRelation"></see> class with the specified diagram that the relation belongs to, and the relation between tables.</summary>
        /// <param name="diagram">The diagram that the relation belongs to.</param>
        /// <param name="relation">The relation between tables the new view relation is based on.</param>
		public ViewRelation( Diagram diagram, Relation relation )
		{
			this.diagram = diagram;
			this.relation = relation;			
			// A relation created with a diagram registers itself in that diagram's ViewRelations;
			// the parameterless constructor leaves it unattached.
			if (this.diagram != null)
				this.diagram.ViewRelations.Add( this );
		}		
		/// <summary>Initializes a new instance of the <see cref="ViewRelation"></see> class.</summary>
		public ViewRelation()
		{
		}

		/// <summary>
		/// Reinitializes object references and sets unserializable child
		/// members from serializable ones.
		/// </summary>
		protected internal virtual void AfterDeserialize( Diagram diagram )
		{
			this.diagram = diagram;
			// Each link is replaced only when its stored name is found; a missing name leaves the
			// current reference as it is.
			if ( this.diagram.Schema != null && this.diagram.Schema.Relations.IndexOf( relName ) != -1 )
				this.relation = this.diagram.Schema.Relations[ relName ];
			
			if ( this.diagram.TableViews.IndexOf( this.parentName ) != -1 )
			{
				// Assigning through the Parent and Child properties, not the fields, also runs the
				// diagram update and the change notifications.
				this.Parent = this.diagram.TableViews[ this.parentName ];
			}

			if ( this.diagram.TableViews.IndexOf( childName ) != -1 )
			{
				this.Child = this.diagram.TableViews[ childName ];
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="ToString"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return this.name;
		}

		/// <summary>
		/// Returns join conditions oriented from this view's parent to its child. A relation that
		/// is not a SimpleRelation yields an empty collection. When the parent view's table is the
		/// relation's parent, the relation's own Joins collection is returned. Otherwise a new
		/// collection is built in which each join's ParentField and ChildField are swapped.
		/// </summary>
		internal JoinConditionCollection GetOrientedJoins()
		{
			SimpleRelation rel = this.relation as SimpleRelation;
			if ( rel == null )
				return new JoinConditionCollection( null as Relation );
			if ( this.parent.Table == rel.Parent )
				return rel.Joins;
            JoinConditionCollection collection = new JoinConditionCollection( (Relation)rel, true );
			foreach ( JoinCondition jc in rel.Joins )
			{
                // Each swapped join is constructed with the new collection as its owner.
                JoinCondition newJoin = new JoinCondition( collection );
				newJoin.ParentField = jc.ChildField;
				newJoin.ChildField   = jc.ParentField;
			}
			return collection;
		}		

		internal Schema OwnerSchema
		{
			get
			{
				if ( this.diagram == null )
					return null;
				return this.diagram.Schema;
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="Diagram"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("ViewRelation.Diagram", "Gets the diagram this view relation belongs to.")]
		[LocalizedCategory("Schema")]
		public Diagram Diagram
		{
			get
			{
				return this.diagram;
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="Relation"]/*'/>
		[C1Description("ViewRelation.Relation", "Gets or sets the relation between tables this view relation is based on.")]
		[LocalizedCategory("Schema")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Relation Relation
		{
			get
			{
				return this.relation;
			}
			set
			{
				this.relation = value;
				SchemaManager.NotifyViewRelationChanged( this );
			}
		}
		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="RelDefName"]/*'/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		[XmlAttribute]
		public string RelDefName
		{
			get
			{
				// The getter reports the resolved relation's name, or "" when there is none; the
				// setter only stores the name for AfterDeserialize.
				return (this.relation != null ? this.relation.Name : "");
			}
			set
			{
				relName = value;
				if ( this.diagram != null )
					SchemaManager.NotifyDirty( this.diagram.Schema );
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="Name"]/*'/>
        [C1Description("ViewRelation.Name", "Gets or sets the name of the view relation.")]
        [XmlAttribute]
        [DefaultValue("")]
		[LocalizedCategory("Schema")]
		public string Name
		{
			get{return this.name;}
			set
			{
				this.name = value;
				SchemaManager.NotifyDirty( this.OwnerSchema );
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="Parent"]/*'/>
		[C1Description("ViewRelation.Parent", "Gets or sets the parent table view.")]
		[LocalizedCategory("Schema")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TableView Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
				// The diagram update runs before the notification, and the schema is marked dirty
				// only when a diagram is attached.
				if ( this.diagram != null )
					this.diagram.UpdateRelationsFromSchemaCollection();
				SchemaManager.NotifyViewRelationParentChanged( this );
				if ( this.diagram != null )
					SchemaManager.NotifyDirty( this.diagram.Schema );
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="ParentName"]/*'/>
		[Browsable(false)]
		[DefaultValue("")]
		[XmlAttribute]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string ParentName
		{
			get
			{
				return (this.parent != null ? this.parent.Name : ""); 
			}
			set
			{
				parentName = value;
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="Child"]/*'/>
		[C1Description("ViewRelation.Child", "Gets or sets the child table view.")]
		[LocalizedCategory("Schema")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TableView Child
		{
			get
			{
				return this.child;
			}
			set
			{
				this.child = value;
				if ( this.diagram != null )
					this.diagram.UpdateRelationsFromSchemaCollection();
				SchemaManager.NotifyViewRelationChildChanged( this );
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="ChildName"]/*'/>
		[XmlAttribute]
		[Browsable(false)]
		[DefaultValue("")]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string ChildName
		{
			get
			{
				return (this.child != null ? this.child.Name : "");
			}
			set
			{
				childName = value;
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="OuterJoinInManyToOne"]/*'/>
		[DefaultValue(true)]
		[XmlAttribute]
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual bool OuterJoinInManyToOne
		{
			get
			{
				return this.outerJoin;
			}
			set
			{
				this.outerJoin = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="Cardinality"]/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("ViewRelation.Cardinality", "Gets view relation cardinality, which is determined by the relation cardinality with possible inversion.")]
		[LocalizedCategory("Data")]
		public RelationCardinalityEnum Cardinality
		{
			get
			{
				// With any link missing, the default is OneToMany. When the directions agree, the
				// relation's own cardinality is used. When they are reversed, OneToMany becomes
				// ManyToOne and any other value becomes OneToMany. For example, a OneToMany
				// Customers-to-Orders relation used with the Orders view as parent reports
				// ManyToOne.
				if ( (this.parent == null) || (this.child == null) || (this.relation == null) )
					return RelationCardinalityEnum.OneToMany;
				if (parent.Table == relation.Parent)
					return this.relation.Cardinality;
				if (this.relation.Cardinality == RelationCardinalityEnum.OneToMany)
					return RelationCardinalityEnum.ManyToOne;
				return RelationCardinalityEnum.OneToMany;
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="GetRowsEvent"]/*'/>
        [C1Description("ViewRelation.GetRowsEvent", "Gets or sets a value indicating whether relation is specified in code in GetChildRows and GetParentRow event (and not based on a Relation between tables).")]
        [DefaultValue(false)]
        [XmlAttribute]
		[LocalizedCategory("Misc")]
		public virtual bool GetRowsEvent
		{
			get
			{
				return this.getRowsEvent;
			}
			set
			{
				this.getRowsEvent = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="OneWay"]/*'/>
        [C1Description("ViewRelation.OneWay", "For a relation specified in code in GetChildRows event, indicates whether GetParentRow is not available.")]
        [DefaultValue(false)]
        [XmlAttribute]
		[LocalizedCategory("Misc")]
		public virtual bool OneWay
		{
			get
			{
				return this.oneWay;
			}
			set
			{
				this.oneWay = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="ExposedInBinding"]/*'/>
        [C1Description("ViewRelation.ExposedInBinding", "Gets or sets a value indicating whether relation is used for data binding (shown in the DataMember property of bound controls).")]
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

        /// <include file='..\CodeDoc\ViewRelation.xml' path='doc/members[@name="Description"]/*'/>
        [C1Description("ViewRelation.Description", "Gets or sets a description for the view relation.")]
        [DefaultValue("")]
        [XmlAttribute]
		[LocalizedCategory("Misc")]
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}
	}
}
