/*
 * Defines a field of a composite table that takes its value from a field of one of the table views
 * in that table's composite definition. The link is kept as a TableViewField and mirrored into
 * RefField. On save it is written as a table view name plus a field name, and AfterDeserialize
 * resolves that pair back to the object. Read-only flags combine the linked field's flags with the
 * base ones, and the primary-key flag is computed from the linked table field and the view
 * relations rather than stored.
 */
namespace C1.Data.SchemaObjects
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using C1.Data;
    using C1.Data.Designer;
    using C1.Util.Localization;

	public class CompositeTableField : TableField
	{
		#region Fields

		private TableViewField tableViewField;
		private string tableViewName = "";
		private string tableViewFieldName = "";

		#endregion
		
		#region Construction and Initialization

		public CompositeTableField(CompositeTable table) : base(table) {}
		public CompositeTableField() : base() {}
		internal CompositeTableField(CompositeTable table, string dbFieldName) : base(table, dbFieldName) {}

		#endregion

		#region Virtual functions, events handlers

		/// <summary>
		/// Resolves the view first and then the field within it; if either name is missing,
		/// tableViewField keeps its previous value, null after a fresh load. RefField is assigned
		/// even when nothing was found.
		/// </summary>
		protected internal override void AfterDeserialize(Table entity)
		{
			base.AfterDeserialize(entity);

			// Table is needed to reach the composite definition; the cast that follows throws if
			// the table is not a CompositeTable.
			if(Table == null) return;
			CompositeTableDef d = ((CompositeTable)Table).CompositeTableDef;
			if(d != null && d.TableViews.IndexOf(this.tableViewName) != -1)
			{
				TableView tableView = d.TableViews[this.tableViewName];
				if(tableView.Fields.IndexOf(this.tableViewFieldName) != -1)
				{
					this.tableViewField = tableView.Fields[this.tableViewFieldName];
				}
			}
			RefField = this.tableViewField;
		}

		#endregion

		#region Properties

		#region Read-write

		[Editor(typeof(DiagramFieldEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LocalizedCategory("Data"), LocalizedDescription("CompositeTableField.TableViewField", "Gets or sets the table view field on which this field is based.")]
		public TableViewField TableViewField
		{
			get {return tableViewField;}
			set  
			{
				// Rejects a field whose table view belongs to a different composite definition
				// than this field's table; null is allowed and unbinds the field.
				if(value != null && value.TableView.Diagram != ((CompositeTable)Table).CompositeTableDef)
				throw new ArgumentException(Messages.TableViewFieldOwnershipError);
				this.tableViewField = value; 
				// RefField is kept in step with tableViewField here and in AfterDeserialize.
				RefField = this.tableViewField;
				SchemaManager.NotifyComplexFieldChanged(this);
			}
		}

		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TableViewName
		{
			get { return tableViewField == null?"":tableViewField.TableView.Name;}
			set { this.tableViewName = value; }
		}

		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TableViewFieldName
		{
			get { return this.tableViewField == null?"":this.tableViewField.Name;}
			set { this.tableViewFieldName = value; }
		}

		public override bool EffectiveReadOnly
		{
			get
			{
				// A read-only linked view field makes this field read-only; otherwise the base
				// rule decides, and the two properties below follow the same pattern.
				if(this.tableViewField != null && this.tableViewField.EffectiveReadOnly)
					return true;
				return base.EffectiveReadOnly;
			}
		}

		public override bool EffectiveReadOnlyUnlessNew
		{
			get
			{
				if(this.tableViewField != null && this.tableViewField.EffectiveReadOnlyUnlessNew)
					return true;
				return base.EffectiveReadOnlyUnlessNew;
			}
		}

		public override bool EffectiveUserReadOnly
		{
			get
			{
				if(this.tableViewField != null && this.tableViewField.EffectiveUserReadOnly)
					return true;
				return base.EffectiveUserReadOnly;
			}
		}
		#endregion

		#region Read only

		[DefaultValue(false), Browsable(false), XmlAttribute]
		public override bool PrimaryKey
		{
			get
			{
				// True only when the linked table field is a primary key and no view relation
				// whose child is this field's table view joins on that field as its child side.
				// For example, a key column of a view joined as a child on that very column
				// reports false.
				if(this.tableViewField == null) return false;

				TableField tf = tableViewField.TableField;
				if(tf == null || !tf.PrimaryKey) return false;

				foreach(ViewRelation r in tableViewField.TableView.Diagram.ViewRelations)
				{
					if(r.Child == tableViewField.TableView)
					{
						// Check if a join condition contains it
						foreach(JoinCondition cond in r.BuildJoinConditions())
							if(cond.ChildField == tf)
								return false;
					}
				}

				return true;
			}
            
			// Assignments, including those from XML, have no effect; the getter always computes
			// the value.
			set
			{
			}
		}

		[XmlAttribute, Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue("Variant")]
		public override string OleDbDataType
		{
			get { return base.OleDbDataType; }
			set { base.OleDbDataType = value; }
		}

		protected internal override TableViewField TargetDEntityField
		{
			get
			{
				// Follows the linked view field's own chain; null when unbound.
				return tableViewField == null?null:tableViewField.TargetDEntityField;
			}
		}

		public override bool Bound
		{
			// Bound only means a view field is linked, whether or not that view field has its own
			// table field.
			get {return (tableViewField != null);}
		}
		#endregion

		#endregion	
	}
}
