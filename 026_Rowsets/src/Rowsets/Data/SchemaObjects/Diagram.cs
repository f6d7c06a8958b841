using System;
using System.Collections;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Base diagram class. Contains collections of tables and table-view relation objects
	/// of the database.
	/// </summary>
	public abstract class Diagram
	{
		#region Fields

		/// <summary>
		/// Null for a diagram built with the parameterless constructor until AfterDeserialize
		/// assigns it.
		/// </summary>
		Schema	fSchema;
		TableViewCollection fTableViews;
		ViewRelationCollection fViewRelations;
		string fName = "";

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the Diagram class.
		/// </summary>
		/// <param name="schema">Schema the diagram belongs to</param>
		protected Diagram(Schema schema)
		{
			fSchema		= schema;
			fTableViews	= new TableViewCollection(this);
			fViewRelations = new ViewRelationCollection(this);
		}

		/// <summary>
		/// Initializes a new instance of the Diagram class.
		/// </summary>
		protected Diagram()
		{
			// Used for deserialization. The collections exist at once so items can be added before
			// the schema is known.
			fTableViews	= new TableViewCollection(this);
			fViewRelations = new ViewRelationCollection(this);
		}

		#endregion

		#region Miscellaneous Functions

		/// <summary>
		/// Returns a string representing the Diagram object.
		/// </summary>
		/// <returns>A string representing the Diagram object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return fName;
		}

		/// <summary>
		/// Serves as a hash function for a Diagram instance.
		/// </summary>
		/// <returns>Hash function for a Diagram instance</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			// The hash follows the name. Renaming a diagram held in a hash-based collection leaves
			// it stored under its old hash.
			return fName.GetHashCode();
		}


		/// <summary>
		/// Used internally to do something after deserialization.
		/// Can be overridden in derived classes to do something after deserialization.
		/// </summary>
		/// <param name="schema">Schema the diagram is part of</param>
		protected internal virtual void AfterDeserialize(Schema schema)
		{
			// The schema is assigned before the children are fixed up, because
			// RefreshPreservingModified reads Schema.
			fSchema = schema;
			foreach (TableView aTableView in fTableViews)
				aTableView.AfterDeserialize(this);
			foreach (ViewRelation aViewRelation in fViewRelations)
				aViewRelation.AfterDeserialize(this);
			RefreshPreservingModified();
	}

		internal void RefreshPreservingModified()
		{
			// Refreshing relations can mark the schema modified. The flag is restored so that
			// loading or refreshing alone does not leave the schema dirty.
			bool oldModified = Schema.IsModified;
			foreach (TableView aTableView in fTableViews)
				aTableView.RefreshRelations();
			Schema.IsModified = oldModified;
		}

		/// <summary>
		/// Adds each table once, and a composite table also contributes its underlying tables. A
		/// relation is added only when both of its ends are in the list, including tables the
		/// caller put there beforehand. Pass null for rels to collect tables only.
		/// </summary>
		internal void CollectTablesAndRelations(ArrayList tables, ArrayList rels)
		{
			foreach (TableView aTableView in fTableViews)
			{
				Table table = aTableView.Table;
				if (!tables.Contains(table))
					tables.Add(table);
				CompositeTable ct = table as CompositeTable;
				if (ct != null)
					ct.CompositeTableDef.FillTables(tables, null);
			}
			if (rels != null)
				foreach (Relation rel in fSchema.Relations)
				{
					if (rel.Parent != null && rel.Child != null &&
						tables.Contains(rel.Parent) && tables.Contains(rel.Child))
						rels.Add(rel);
				}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the schema the diagram belongs to.
		/// </summary>
		[LocalizedCategory("Schema")]
		[Browsable(false)]
		[LocalizedDescription("Diagram.Schema", "Gets the schema the diagram belongs to.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Schema Schema
		{
			get { return fSchema; }
		}
		
		/// <summary>
		/// Gets or sets the name of the diagram object.
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Diagram.Name", "Gets or sets the name of the diagram object.")]
		[LocalizedCategory("Schema")]
		public virtual string Name
		{
			get { return fName; }
			set
			{
				fName = value;
				SchemaManager.NotifyDiagramNameChanged(this);
			}
		}

		/// <summary>
		/// Gets the collection of table views.
		/// </summary>
		[LocalizedCategory("Schema")]
		[Browsable(false)]
		[CollectionElementType(typeof(TableView))]
		[LocalizedDescription("Diagram.TableViews", "Gets the collection of table views.")]
		public virtual TableViewCollection TableViews
		{
			get { return fTableViews; }
		}

		/// <summary>
		/// Gets the collection of view relations.
		/// </summary>
		[LocalizedCategory("Schema")]
		[Browsable(false)]
		[LocalizedDescription("Diagram.ViewRelations", "Gets the collection of view relations.")]
		[CollectionElementType(typeof(ViewRelation))]
		public virtual ViewRelationCollection ViewRelations
		{
			get { return fViewRelations; }
		}

		#endregion
	}
}
