/*
 * Base for diagram objects: it holds the owning schema, a name, and the table view and view
 * relation collections, which both constructors create and bind to this diagram. An instance built
 * by the parameterless constructor has no schema until AfterDeserialize assigns one, lets each
 * view and relation finish its own loading, and then refreshes view relations.
 * CollectOccurringEntities walks the views, including nested composite table diagrams, to gather
 * the tables in use and the schema relations between them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// The abstract Diagram class is the base of the C1SchemaDiagram and the C1DataSetDiagram classes.
	/// </summary>
	public abstract class Diagram
	{
		#region internal variables

		Schema schema;
		string name = "";
		TableViewCollection tableViews;
		ViewRelationCollection viewRelations;

		#endregion

		#region constructors

		protected Diagram(Schema schema)
		{
			this.schema = schema;
			this.tableViews = new TableViewCollection(this);
			this.viewRelations = new ViewRelationCollection(this);
		}

		/// <summary>
		/// Leaves schema null; AfterDeserialize must run before members that dereference Schema,
		/// such as ReinitializeTableViews.
		/// </summary>
		protected Diagram()
		{
			this.tableViews = new TableViewCollection(this);
			this.viewRelations = new ViewRelationCollection(this);
		}
		#endregion

		#region overrides

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return name;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			return name.GetHashCode();
		}
		#endregion

		#region Methods for internal use

		protected internal virtual void AfterDeserialize(Schema schema)
		{
			this.schema = schema;
			foreach (TableView tableView in tableViews)
				tableView.AfterDeserialize(this);
			foreach (ViewRelation viewRelation in viewRelations)
				viewRelation.AfterDeserialize(this);
			// Runs only after every view and relation has been given this diagram.
			ReinitializeTableViews();
		}

		internal void ReinitializeTableViews()
		{
			// Saves and restores Schema.IsModified so that refreshing view relations does not
			// leave the schema marked as changed.
			bool modified = this.Schema.IsModified;
			foreach (TableView tableView in tableViews)
				tableView.RefreshRelations();
			this.Schema.IsModified = modified;
		}

		internal void CollectOccurringEntities(ArrayList pTables, ArrayList pRelations)
		{
			Table table;
			foreach (TableView tableView in this.tableViews)
			{
				table = tableView.Table;
				if (!pTables.Contains(table))
					pTables.Add(table);
				// Recursion passes null for relations, so nested diagrams contribute only tables;
				// relations are selected once, below, against the full table list.
				if (table is CompositeTable)
					((CompositeTable)table).CompositeTableDef.CollectOccurringEntities(pTables, null);
			}
			if (pRelations != null)
			{
				foreach (Relation rel in schema.Relations)
				{
					// A relation is added only when both its parent and child tables were
					// collected, including tables from nested composite diagrams.
					if (rel.Parent != null && rel.Child != null && 
						pTables.Contains(rel.Parent) && pTables.Contains(rel.Child))
						pRelations.Add(rel);
				}
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets the schema the diagram belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Schema")]
		[C1Description("Diagram.Schema", "Gets the schema the diagram belongs to.")]
		public Schema Schema 
		{
			get { return schema; }
		}

		/// <summary>
		/// Gets or sets the name of the diagram object.
		/// </summary>
		[XmlAttribute()]
		[C1Category("Schema")]
		[C1Description("Diagram.Name", "Gets or sets the name of the diagram object.")]
		public virtual string Name 
		{
			get { return name; }
			// Renaming marks both schema and diagram modified; ToString and GetHashCode follow the
			// current name.
			set { name = value; SchemaManager.MarkSchemaAndDiagramModified(this); }
		}
		
		/// <summary>
		/// Gets the collection of table views.
		/// </summary>
		[CollectionElementType (typeof(TableView))]
		[Browsable (false)]
		[C1Category("Schema")]
		[C1Description("Diagram.TableViews", "Gets the collection of table views.")]
		public virtual TableViewCollection TableViews
		{
			get { return tableViews; }
		}

		/// <summary>
		/// Gets the collection of view relations.
		/// </summary>
		[CollectionElementType (typeof(ViewRelation))]
		[Browsable (false)]
		[C1Category("Schema")]
		[C1Description("Diagram.ViewRelations", "Gets the collection of view relations.")]
		public virtual ViewRelationCollection ViewRelations
		{
			get { return viewRelations; }
		}
		#endregion
	}
}
