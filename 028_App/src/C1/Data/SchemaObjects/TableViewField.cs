/*
 * Defines a field of a table view that maps onto a field of the table underlying that view. The
 * link is kept both in tableField and in RefField and is saved as a field name, which
 * AfterDeserialize resolves against the view's table. TargetDEntityField follows these links to
 * find the view field at the end of a chain. Read-only flags combine the linked table field's
 * flags with the field's own and its view's.
 */
namespace C1.Data.SchemaObjects
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using System.Drawing.Design;
    using C1.Data;
    using C1.Data.Designer;
    using C1.Util.Localization;

	public class TableViewField : Field
	{
		#region Fields

		private TableView tableView;
		private TableField tableField;
		private string tableFieldName = "";

		#endregion
		
		#region Construction and Initialization

		/// <summary>
		/// Registers itself in the view's Fields and takes the view's schema; with a null view it
		/// is left detached.
		/// </summary>
		public TableViewField(TableView tableView) : base(tableView)
		{
			this.tableView = tableView;
			if(this.tableView != null) 
			{
				this.tableView.Fields.Add(this);
				this.OwnerSchema = this.tableView.Schema;
			}
		}
		public TableViewField() : base() {}

		#endregion
		
		#region Override

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			if(this.TableView == null) return Name;
			return this.TableView.Name + "." + Name;
		}
		#endregion

		#region Virtual functions, events handlers

		/// <summary>
		/// Also sets BaseEntity and OwnerSchema, which the parameterless constructor leaves unset.
		/// A missing table field name leaves tableField as before, and RefField follows it.
		/// </summary>
		protected internal virtual void AfterDeserialize(TableView diagramEntity)
		{
			this.tableView = diagramEntity;
			this.BaseEntity = this.tableView;
			// Resolve the table fields
			if(diagramEntity != null && diagramEntity.Table != null && diagramEntity.Table.Fields.IndexOf(this.tableFieldName) != -1)
			{
					this.tableField = diagramEntity.Table.Fields[this.tableFieldName];
			}
			RefField = this.tableField;
			if(this.tableView != null)
				this.OwnerSchema = this.tableView.Schema;
		}

		#endregion

		#region Internals
		/// <summary>
		/// Unlike the constructor, sets neither OwnerSchema nor BaseEntity, and tableView must not
		/// be null.
		/// </summary>
		internal void AttachTo(TableView tableView)
		{
			this.tableView = tableView;
			this.tableView.Fields.Add(this);
		}
		#endregion Internals

		#region Properties

		#region Read-write

		[LocalizedCategory("Data"), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false), 
		LocalizedDescription("TableViewField.TableView", "Gets the table view to which the field belongs.")]
		public TableView TableView
		{
			get { return tableView; }
		}

		[Editor(typeof(EntityFieldEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LookupSource("Table"), 
		LocalizedCategory("Data"), LocalizedDescription("TableViewField.TableField", "Gets or sets the table field on which this field is based.")]
		public TableField TableField
		{
			get {return tableField;}
			set  
			{
				// Only fields of the view's own table are accepted, and null unbinds; this reads
				// tableView, so the field must already belong to a view.
				if(value != null && value.Table != this.tableView.Table)
					throw new ArgumentException(Messages.TableFieldOwnershipError);
				this.tableField = value; 
				RefField = this.tableField;
				SchemaManager.NotifyDirty(OwnerSchema);
			}
		}

		[XmlAttribute, Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TableFieldName
		{
			get {return this.tableField == null?"":this.tableField.Name;}
			set { this.tableFieldName = value; }
		}

		public override bool EffectiveReadOnly
		{
			get
			{
				if(this.tableField != null && this.tableField.EffectiveReadOnly)
					return true;
				// Without a read-only table field, the field is read-only when it is marked
				// read-only itself or its view is; tableView must be set here.
				return this.ReadOnly || this.tableView.EffectiveReadOnly;
			}
		}

		public override bool EffectiveUserReadOnly
		{
			get
			{
				if(tableField != null && tableField.EffectiveUserReadOnly)
					return true;
				return base.EffectiveUserReadOnly;
			}
		}

		public override bool EffectiveReadOnlyUnlessNew
		{
			get
			{
				if(this.tableField != null && this.tableField.EffectiveReadOnlyUnlessNew)
					return true;
				return base.EffectiveReadOnlyUnlessNew;
			}
		}

		#endregion

		#region Read only

		[DefaultValue(typeof(string), "Variant"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlAttribute]
		public override string OleDbDataType
		{
			get { return base.OleDbDataType; }
			set { base.OleDbDataType = value; }
		}

		protected internal override TableViewField TargetDEntityField
		{
			get
			{
				// If TableField is a CompositeTableField bound to view field V, the result is V's
				// own target, so the walk goes on through V's table field; whenever the table
				// field reports no target, this field is returned, and an unbound field gives
				// null.
				if(TableField == null) return null;
				if(TableField.TargetDEntityField != null) return TableField.TargetDEntityField;
				return this;
			}
		}

		public override bool Bound
		{
			// Bound only when a table field is linked.
			get {return (tableField != null);}
		}
		#endregion

		#endregion
	}
}
