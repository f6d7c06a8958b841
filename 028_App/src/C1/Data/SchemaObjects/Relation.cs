/*
 * Base type for a named link between a parent table and a child table within a schema, carrying a
 * cardinality and a description. Tables are held as objects but saved as their names. After
 * loading, AfterDeserialize sets the schema and resolves those names against schema.Tables, and
 * subclasses extend it to resolve their own references. Each setter hands the change to
 * SchemaManager, either as a specific notification or as a dirty mark.
 */
namespace C1.Data.SchemaObjects
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Xml.Serialization;
    using C1.Data;
    using C1.Data.Designer;
    using C1.Util.Localization;

	public class Relation
	{
		#region Fields

		private Schema schema;
		private string relationName = "";
		private Table parentTable = null;
		private string parentTableName = "";
		private Table childTable = null;
		private string childTableName = "";
		private RelationCardinalityEnum cardinality;
		private string description = "";

		#endregion
		#region Construction and Initialization

		/// <summary>
		/// Throws SchemaException when both tables are given and belong to different schemas; a
		/// null table skips the check. Schema must not be null, because the relation adds itself to
		/// schema.Relations, so callers must not add it again.
		/// </summary>
		public Relation(Schema schema, Table parentTable, Table childTable)
		{
			if(parentTable != null && childTable != null && parentTable.Schema != childTable.Schema)
				throw new SchemaException(Messages.RelationSchemaMismatchError, parentTable.Name + ", " + childTable.Name, typeof(Relation));
			this.schema = schema;
			this.parentTable = parentTable;
			this.childTable = childTable;
			this.schema.Relations.Add(this);
		}
		/// <summary>
		/// Leaves schema and tables unset until AfterDeserialize.
		/// </summary>
		public Relation(){}

		#endregion

		#region Overrides


		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			// Returns the name as set, which is empty for a new relation.
			return this.relationName;
		}

		#endregion

		#region Events handlers

		/// <summary>
		/// A table name not found in the schema leaves the matching table unchanged, null after a
		/// fresh load. Overrides call this first so that Schema, Parent and Child are ready before
		/// they resolve their own names.
		/// </summary>
		protected internal virtual void AfterDeserialize(Schema schema)
		{
			this.schema = schema;
			if(this.schema.Tables.IndexOf(this.parentTableName) != -1)
				this.parentTable = this.schema.Tables[this.parentTableName];
			if( this.schema.Tables.IndexOf(childTableName) != -1)
				this.childTable = this.schema.Tables[childTableName];
		}

		#endregion
		#region Properties

		#region Read-write

		[Browsable(false), LocalizedCategory("Schema"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LocalizedDescription("Relation.Schema", "Gets the schema the relation belongs to.")]
		public Schema Schema
		{
			get {return schema;}
		}

		[XmlAttribute, LocalizedCategory("Schema"), LocalizedDescription("Relation.Name", "Gets or sets the relation name.")]
		public string Name
		{
			get {return relationName;}
			set 
			{
				relationName = value;
				SchemaManager.NotifyRelationshipNameChanged(this);
			}
		}

		[Editor(typeof(EntityEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LocalizedCategory("Schema"), LocalizedDescription("Relation.Parent", "Gets or sets the parent table of the relation.")]
		public Table Parent
		{
			get {return parentTable;}
			set 
			{
				parentTable = value;
				SchemaManager.NotifyRelationshipParentChanged(this);
			}
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ParentName
		{
			// Reads the live table's name for saving; a value set here is kept only for
			// AfterDeserialize, so reading right after setting still returns the current table's
			// name, or an empty string.
			get { return this.parentTable == null?"":this.parentTable.Name;}
			set { this.parentTableName = value; }
		}

		[Editor(typeof(EntityEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LocalizedCategory("Schema"), LocalizedDescription("Relation.Child", "Gets or sets the child table of the relation.")]
		public Table Child
		{
			get {return childTable;}
			set {childTable = value; SchemaManager.NotifyRelationshipChildChanged(this);}
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ChildName
		{
			get { return childTable == null?"":childTable.Name; }
			set { childTableName = value; }
		}

		[LocalizedCategory("Data"), XmlAttribute, DefaultValue(RelationCardinalityEnum.OneToMany), 
		LocalizedDescription("Relation.Cardinality", "Gets or sets one of the two RelationCardinalityEnum values.")]
		public RelationCardinalityEnum Cardinality
		{
			get {return cardinality;}
			set {cardinality = value; SchemaManager.NotifyDirty(this.Schema);}
		}

		/// <summary>
		/// Null here; SimpleRelation returns itself and CompositeRelation its wrapped relation, so
		/// callers reach the relation that holds the join conditions the same way for either kind.
		/// </summary>
		protected internal virtual SimpleRelation BaseRelation
		{
			get {return null;}
		}

		[XmlAttribute, DefaultValue(""), LocalizedCategory("Misc"), 
		LocalizedDescription("Relation.Description", "Gets or sets a description for the relation.")]
		public string Description
		{
			get {return description;}
			set {description = value; SchemaManager.NotifyDirty(this.schema);}
		}
		#endregion

		#endregion
	}
}
