using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// CompositeDef is used to describe a composite table.
	/// </summary>
	public class CompositeTableDef : Diagram
	{
		#region internal variables

		/// <summary>
		/// During deserialization only the name is read; the table reference is resolved in
		/// AfterDeserialize.
		/// </summary>
		CompositeTable compositeTable;
		string compositeTableName = "";

		#endregion

		#region constructors

		/// <summary>
		/// Takes its schema from the composite table, so compositeTable must not be null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CompositeTableDef(CompositeTable compositeTable) : base(compositeTable.Schema)
		{
			this.compositeTable = compositeTable;
		}

		// Note: this overload is used only for de-serialization.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CompositeTableDef()
		{
		}
		#endregion

		#region Methods for internal use

		/// <summary>
		/// Resolves the stored composite table name only if the schema has a table with that name;
		/// otherwise compositeTable keeps its previous value.
		/// </summary>
		protected internal override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize(schema);
			// A table with that name which is not a CompositeTable yields null from the as cast.
			if (this.Schema != null && this.Schema.Tables.IndexOf(compositeTableName) != -1)
				this.compositeTable = this.Schema.Tables[compositeTableName] as CompositeTable;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets the composite table the diagram belongs to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("CompositeTableDef.CompositeTable", "Gets the composite table the diagram belongs to.")]
		[C1Category("Schema")]
		public CompositeTable CompositeTable 
		{
			get { return compositeTable; }
		}

		/// <summary>
		/// Read and write are not symmetric: the getter reports the linked table's name, while the
		/// setter only stores a name for AfterDeserialize.
		/// </summary>
		[Browsable(false)]
		[XmlAttribute()]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string CompositeTableName
		{
			// Empty while no composite table is linked, for example before AfterDeserialize.
			get { return compositeTable != null ? compositeTable.Name : ""; }
			set { compositeTableName = value; }
		}
		#endregion

		#region overrides

		/// <summary>
		/// Gets or sets the collection of C1.Data.SchemaObjects.CompositeDefView objects.
		/// </summary>
		[CollectionElementType (typeof(CompositeDefView))]
		public override TableViewCollection TableViews
		{
			// Overridden only to declare CompositeDefView as the element type for serialization.
			get { return base.TableViews; }
		}

		/// <summary>
		/// Gets the collection of C1.Data.SchemaObjects.CompositeDefRelation objects.
		/// </summary>
		[CollectionElementType (typeof(CompositeDefRelation))]
		public override ViewRelationCollection ViewRelations
		{
			// Overridden only to declare CompositeDefRelation as the element type for
			// serialization.
			get { return base.ViewRelations; }
		}
		#endregion
	}
}
