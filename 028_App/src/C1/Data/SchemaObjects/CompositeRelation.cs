/*
 * Describes a relation between two composite tables that reuses an existing simple relation. Its
 * parent and child sides point at particular table views inside each composite table's definition.
 * The live references are held as objects, while the paired Name properties expose and accept
 * plain strings for XML. After loading, AfterDeserialize turns the stored names back into objects,
 * so it needs the schema's relations and the composite tables' table views to be in place already.
 * Setters of the object properties mark the schema dirty through SchemaManager.
 */
namespace C1.Data.SchemaObjects
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using C1.Data.Designer;
    using C1.Util.Localization;

	public class CompositeRelation : Relation
	{
		#region Fields

		private SimpleRelation simpleRelation;
		/// <summary>
		/// Name read from XML, held only until AfterDeserialize resolves it; the SimpleRelationName
		/// getter never returns it but derives the name from the resolved object.
		/// </summary>
		private string simpleRelationName = "";
		private TableView parentTableView;
		private string parentTablewViewName = "";
		private TableView childTableView;
		private string childTableViewName = "";

		#endregion
		
		#region Construction and Initialization

		/// <summary>
		/// Takes the schema from the simple relation, so simpleRel must not be null; the base
		/// constructor also adds this relation to that schema's Relations and throws if the two
		/// tables belong to different schemas.
		/// </summary>
		public CompositeRelation(SimpleRelation simpleRel, Table parentTable, Table childTable) : base(simpleRel.Schema, parentTable, childTable)
		{
			this.simpleRelation = simpleRel;
		}
		/// <summary>
		/// Leaves parent and child null, but the base still registers the relation in the given
		/// schema.
		/// </summary>
		public CompositeRelation(Schema schema) : base(schema, null, null){}
		/// <summary>
		/// Leaves schema, tables and simple relation unset until AfterDeserialize fills them from
		/// the stored names.
		/// </summary>
		public CompositeRelation() : base()	{}

		#endregion Construction and Initialization

		#region Events handlers

		/// <summary>
		/// The base call comes first because it sets Schema, Parent and Child, which the lookups
		/// below read. A name that is not found leaves the matching field unchanged, so it stays
		/// null after a fresh load.
		/// </summary>
		protected internal override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize(schema);
			// If the named relation exists but is not a SimpleRelation, the as-cast stores null.
			if(this.Schema.Relations.IndexOf(this.simpleRelationName) != -1)
				this.simpleRelation = this.Schema.Relations[this.simpleRelationName] as SimpleRelation;

			// Table views are looked up only when the side is a CompositeTable; for any other
			// table the as-cast gives null and the view stays unset.
			CompositeTable parent = this.Parent as CompositeTable;
			if(parent != null && parent.CompositeTableDef.TableViews.IndexOf(this.parentTablewViewName) != -1)
				this.parentTableView = parent.CompositeTableDef.TableViews[this.parentTablewViewName];
		
			CompositeTable child = this.Child as CompositeTable;
			if(child != null && child.CompositeTableDef.TableViews.IndexOf(this.childTableViewName) != -1)
				this.childTableView = child.CompositeTableDef.TableViews[this.childTableViewName];
		}
		#endregion

		#region Properties

		#region Read-write

		[Editor(typeof(RelationshipEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LocalizedCategory("Schema"), LocalizedDescription("CompositeRelation.SimpleRelation", "Gets or sets the SimpleRelation on which this composite relation is based.")]
		public SimpleRelation SimpleRelation
		{
			get {return simpleRelation;}
			set {this.simpleRelation = value; SchemaManager.NotifyDirty(this.Schema);}
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string SimpleRelationName
		{
			// The saved name comes from the live object, so a renamed simple relation is saved
			// under its new name; with none set an empty string is written.
			get {return simpleRelation == null?"":simpleRelation.Name;}
			set {this.simpleRelationName = value;}
		}

		[Editor(typeof(DiagramEntityEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LookupSource("Parent"), 
		LocalizedCategory("Schema"), LocalizedDescription("CompositeRelation.ParentTableView", "Gets or sets the table view in the Parent composite table that is used as the parent table for the SimpleRelation.")]
		public TableView ParentTableView
		{
			get {return parentTableView;}
			set
			{
				this.parentTableView = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ParentTableViewName
		{
			get {return parentTableView == null?"":parentTableView.Name;}
			set {parentTablewViewName = value;}
		}

		[Editor(typeof(DiagramEntityEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LookupSource("Child"), 
		LocalizedCategory("Schema"), LocalizedDescription("CompositeRelation.ChildTableView", "Gets or sets the table view in the Child composite table that is used as the child table for the SimpleRelation.")]
		public TableView ChildTableView
		{
			get {return childTableView;}
			set 
			{
				this.childTableView = value;
				SchemaManager.NotifyDirty(this.Schema);
			}
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ChildTableViewName
		{
			get {return childTableView == null ? "": childTableView.Name;}
			set {childTableViewName = value;}
		}

		#endregion

		#region Read only

		/// <summary>
		/// Gives code that handles any Relation the underlying simple relation, here the wrapped
		/// one, which may be null.
		/// </summary>
		protected internal override SimpleRelation BaseRelation
		{
			get {return simpleRelation;}
		}
		#endregion

		#endregion
	}
}
