using System;
using System.Data;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// 	<para>Simple (primitive) relation for DbSchema entities.</para>
	/// 	<para>It indicates that a record in a parent dtable is associated with a record in child table.
	/// 			A SimpleRelation is mostly used to generate a relation in a DataSet.</para>
	/// </summary>
	public class Relation
	{
		/// <summary>
		/// Each reference is paired with a name string filled from XML; the reference is resolved
		/// from the name in AfterDeserialize.
		/// </summary>
		private Schema m_schema;
		private string m_name = "";

		private Table m_parent = null;
		private string m_parentName = "";

		private Table m_child = null;
		private string m_childName = "";

		private RelationCardinalityEnum m_cardinality = RelationCardinalityEnum.OneToMany;

		private string m_description = "";

		public Relation(Schema schema, Table parentTable, Table childTable)
		{
			// Both tables must belong to the same schema; the check is skipped if either is null.
			if (parentTable != null && 
				childTable != null &&
				parentTable.Schema != childTable.Schema
				)
					throw new SchemaException(C1.Data.ResourceStrings.RelationSchemaMismatchMessage, 
						parentTable.Name + ", " + childTable.Name, typeof(Relation));

			m_schema = schema;
			m_parent = parentTable;
			m_child = childTable;
			// The constructor registers the relation in the schema, so the schema must not be
			// null; the parameterless constructor is for the XML serializer and registers nothing.
			m_schema.Relations.Add(this);
		}

		public Relation()
		{
		}

		[
		EditorBrowsable (EditorBrowsableState.Never)
		]
		public override string ToString()
		{
			return m_name;
		}

		/// <summary>
		/// Resolves parent and child by name; names not found in the schema leave the current
		/// reference unchanged.
		/// </summary>
		internal protected virtual void AfterDeserialize(Schema schema)
		{
			m_schema = schema;

			if (m_schema.Tables.IndexOf(m_parentName) != -1)
				m_parent = m_schema.Tables[m_parentName];

			if (m_schema.Tables.IndexOf(m_childName) != -1) 
				m_child = m_schema.Tables[m_childName];
		}

		/// <summary>
		/// 	<para>Gets the schema the relation belongs to.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("Relation.Schema", "Gets the schema the relation belongs to."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Schema Schema
		{
			get
			{
				return m_schema;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the relation name.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("Relation.Name", "Gets or sets the relation name."), 
		XmlAttribute()
		]
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
				// Name, Parent and Child use their own notifications, not NotifyDirty, so the
				// schema manager can react to the specific change.
				SchemaManager.NotifyRelationshipNameChanged(this);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the parent table of the relation.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("Relation.Parent", "Gets or sets the parent table of the relation."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Table Parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				m_parent = value;
				SchemaManager.NotifyRelationshipParentChanged(this);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable (false), 
		XmlAttribute()
		]
		public string ParentName
		{
			get
			{
				if (m_parent != null)
					return m_parent.Name;
				return "";
			}
			set
			{
				m_parentName = value;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the child table of the relation.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("Relation.Child", "Gets or sets the child table of the relation."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Table Child
		{
			get
			{
				return m_child;
			}
			set
			{
				m_child = value;
				SchemaManager.NotifyRelationshipChildChanged(this);
			}
		}

		[
		EditorBrowsable (EditorBrowsableState.Never),
		Browsable(false), 
		XmlAttribute()
		]
		public string ChildName
		{
			get
			{
				if (m_child != null)
					return m_child.Name;
				return "";
			}
			set
			{
				m_childName = value;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets one of the two <see langword="RelationCardinalityEnum" /> values.</para>
		/// 	<para>Default value is RelationCardinalityEnum.OneToMany.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("Relation.Cardinality", "Gets or sets one of the two RelationCardinalityEnum values."),
		DefaultValue(RelationCardinalityEnum.OneToMany), 
		XmlAttribute()
		]
		public RelationCardinalityEnum Cardinality
		{
			get
			{
				return m_cardinality;
			}
			set
			{
				m_cardinality = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// Null on a plain Relation; SimpleRelation returns itself and CompositeRelation returns
		/// the relation it is built on.
		/// </summary>
		protected internal virtual SimpleRelation BaseRelation
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a description for the relation.</para>
		/// </summary>
		[
		LocalizedCategory("Misc"),
		LocalizedDescription("Relation.Description", "Gets or sets a description for the relation."),
		DefaultValue(""), 
		XmlAttribute()
		]
		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
				SchemaManager.NotifyDirty(m_schema);
			}
		}
	}

	public class SimpleRelation : Relation
	{
		/// <summary>
		/// Created lazily by Init and by the Joins getter, so Joins is never null after
		/// construction.
		/// </summary>
		private JoinConditionCollection	m_joins = null;
		private bool m_overridable = false;

		private bool m_enforceConstraints = true;
		/// <summary>
		/// Defaults: parent key updates cascade to children, parent deletes do not, matching the
		/// DefaultValue attributes.
		/// </summary>
		private ReferentialIntegrityRuleEnum m_updateCascadeRule = ReferentialIntegrityRuleEnum.Cascade;
		private ReferentialIntegrityRuleEnum m_deleteCascadeRule = ReferentialIntegrityRuleEnum.None;
		private bool m_updateCascadeServer = true;

		/// <summary>
		/// parentTable must not be null, because its Schema is read before the base constructor
		/// runs.
		/// </summary>
		public SimpleRelation(Table parentTable, Table childTable) : base(parentTable.Schema, parentTable, childTable)
		{
			Init();
		}

		public SimpleRelation(Schema schema) : base(schema, null, null)
		{
			Init();
		}

		public SimpleRelation()
		{
			Init();
		}

		private void Init()
		{
			if (null == m_joins)
				m_joins = new JoinConditionCollection(this);
		}
			

		/// <summary>
		/// The base call must run first, so joins resolve field names against the already resolved
		/// Parent and Child tables.
		/// </summary>
		internal protected override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize (schema);
			foreach(JoinCondition cond in m_joins)
			{
				cond.AfterDeserialize(m_joins);
			}
		}

		/// <summary>
		/// 	<para>Gets the joins collection of the relation.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		Browsable(false),
		LocalizedDescription("SimpleRelation.Joins", "Gets the joins collection of the relation."), 
		CollectionElementType(typeof(JoinCondition))
		]
		public JoinConditionCollection Joins
		{
			get
			{
				if (null == m_joins)
					m_joins = new JoinConditionCollection(this);
				return m_joins;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the relation can be changed by user code.</para>
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false), 
		XmlAttribute(),
		Browsable(false)
		]
		public bool Overridable
		{
			get
			{
				return m_overridable;
			}
			set
			{
				// No dirty notification here, unlike the other settings of this class.
				m_overridable = value;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the rule prohibiting child rows without parent is enforced.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("SimpleRelation.EnforceConstraints", "Gets or sets a value indicating whether the rule prohibiting child rows without parent is enforced."),
		DefaultValue(true)
		]
		public bool EnforceConstraints
		{
			get
			{
				return m_enforceConstraints;
			}
			set
			{
				m_enforceConstraints = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value specifying the action applied to child rows when their parent key is modified.</para>
		/// </summary>
		[
		LocalizedCategory("Update"),
		LocalizedDescription("SimpleRelation.UpdateCascadeRule", "Gets or sets a value specifying the action applied to child rows when their parent key is modified."),
		DefaultValue(ReferentialIntegrityRuleEnum.Cascade), 
		XmlAttribute()
		]
		public ReferentialIntegrityRuleEnum UpdateCascadeRule
		{
			get
			{
				return m_updateCascadeRule;
			}
			set
			{
				m_updateCascadeRule = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value specifying the action applied to child rows when their parent key is deleted.</para>
		/// </summary>
		[
		LocalizedCategory("Update"),
		LocalizedDescription("SimpleRelation.DeleteCascadeRule", "Gets or sets a value specifying the action applied to child rows when their parent key is deleted."),
		DefaultValue(ReferentialIntegrityRuleEnum.None), 
		XmlAttribute()
		]
		public ReferentialIntegrityRuleEnum DeleteCascadeRule
		{
			get
			{
				return m_deleteCascadeRule;
			}
			set
			{
				m_deleteCascadeRule = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the database performs cascade update of child key values when their parent key value is modified.</para>
		/// </summary>
		[
		LocalizedCategory("Update"), 
		DefaultValue(true), 
		XmlAttribute(),
		LocalizedDescription("SimpleRelation.UpdateCascadeServer", "Gets or sets a value indicating whether the database performs cascade update of child key values when their parent key value is modified.")
		]
		public bool UpdateCascadeServer
		{
			get
			{
				return m_updateCascadeServer;
			}
			set
			{
				m_updateCascadeServer = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		protected internal override SimpleRelation BaseRelation
		{
			get
			{
				return this;
			}
		}
	}

	public class CompositeRelation : Relation
	{
		private SimpleRelation m_simpleRel = null;
		private string m_simpleRelName = "";

		private TableView m_parentTableView = null;
		private string m_parentTableViewName = "";

		private TableView m_childTableView = null;
		private string m_childTableViewName = "";

		/// <summary>
		/// simpleRel must not be null, since its Schema becomes this relation's schema.
		/// </summary>
		public CompositeRelation(SimpleRelation simpleRel, Table parentTable, Table childTable) : base(simpleRel.Schema, parentTable, childTable)
		{
			m_simpleRel = simpleRel;
		}

		public CompositeRelation(Schema schema) : base(schema, null, null)
		{
		}

		public CompositeRelation()
		{
		}

		/// <summary>
		/// The base call sets Schema, Parent and Child first; the view names are looked up only in
		/// a parent or child that is a composite table.
		/// </summary>
		internal protected override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize (schema);
			if (Schema.Relations.IndexOf(m_simpleRelName) != -1)
				m_simpleRel = Schema.Relations[m_simpleRelName] as SimpleRelation;

			CompositeTable ct = Parent as CompositeTable;
			if (ct != null && ct.CompositeTableDef.TableViews.IndexOf(m_parentTableViewName) != -1)
				m_parentTableView = ct.CompositeTableDef.TableViews[m_parentTableViewName];
			
			ct = Child as CompositeTable;
			if (ct != null && ct.CompositeTableDef.TableViews.IndexOf(m_childTableViewName) != -1)
				m_childTableView = ct.CompositeTableDef.TableViews[m_childTableViewName];
		}

		/// <summary>
		/// 	<para>Gets or sets the SimpleRelation on which this composite relation is based.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("CompositeRelation.SimpleRelation", "Gets or sets the SimpleRelation on which this composite relation is based."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public SimpleRelation SimpleRelation
		{
			get
			{
				return m_simpleRel;
			}
			set
			{
				m_simpleRel = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), 
		XmlAttribute()
		]
		public string SimpleRelationName
		{
			get
			{
				if (m_simpleRel != null)
					return m_simpleRel.Name;
				return "";
			}
			set
			{
				m_simpleRelName = value;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the table view in the Parent composite table that is used as the parent table for the SimpleRelation.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("CompositeRelation.ParentTableView", "Gets or sets the table view in the Parent composite table that is used as the parent table for the SimpleRelation."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TableView ParentTableView
		{
			get
			{
				return m_parentTableView;
			}
			set
			{
				m_parentTableView = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), 
		XmlAttribute()
		]
		public string ParentTableViewName
		{
			get
			{
				if (m_parentTableView != null)
					return m_parentTableView.Name;
				return "";
			}
			set
			{
				m_parentTableViewName = value;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the table view in the Child composite table that is used as the child table for the SimpleRelation.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("CompositeRelation.ChildTableView", "Gets or sets the table view in the Child composite table that is used as the child table for the SimpleRelation."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TableView ChildTableView
		{
			get
			{
				return m_childTableView;
			}
			set
			{
				m_childTableView = value;
				SchemaManager.NotifyDirty(Schema);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		XmlAttribute()
		]
		public string ChildTableViewName
		{
			get
			{
				if (m_childTableView != null)
					return m_childTableView.Name;
				return "";
			}
			set
			{
				m_childTableViewName = value;
			}
		}

		protected internal override SimpleRelation BaseRelation
		{
			get
			{
				return m_simpleRel;
			}
		}
	}
}
