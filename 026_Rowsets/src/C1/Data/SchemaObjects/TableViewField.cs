using System;
using System.ComponentModel;
using C1.Util.Localization;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// 	<para>Used to declare fields of a composite table.</para>
	/// </summary>
	public class TableViewField : Field
	{
		TableView	m_tableView = null;
		TableField	m_tableField = null;
		private string m_tableFieldName = ""; 
		
		/// <summary>
		/// 	<para>Initializes a new instance of the table view field.</para>
		/// </summary>
		/// <param name="tableView">
		/// 	<para>Table view to which the table view field will be added.</para>
		/// </param>
		public TableViewField(TableView tableView) : base(tableView)
		{
			// Passing a view adds the field to that view's Fields and takes its schema as owner;
			// the parameterless constructor is for the XML serializer and leaves both unset.
			m_tableView = tableView;
			if (m_tableView != null)
			{
				m_tableView.Fields.Add(this);
				OwnerSchema = m_tableView.Schema;
			}
		}

		public TableViewField()
			: base()
		{
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override string ToString()
		{
            if (TableView != null)
            {
                // Qualified as "View.Field" when attached, e.g. "Orders.Id"; a detached field
                // shows only its name.
                return TableView.Name + "." + Name;
            }
			return Name;
		}

		/// <summary>
		/// Rebinds after XML load: sets the owning view, then resolves the stored table field name
		/// against the view's table. An unknown name or a view without a table leaves the field
		/// unbound.
		/// </summary>
		internal protected virtual void AfterDeserialize(TableView diagramEntity)
		{
			m_tableView = diagramEntity;
			BaseEntity = m_tableView;
			if (diagramEntity != null && diagramEntity.Table != null && diagramEntity.Table.Fields.IndexOf(m_tableFieldName) != -1)
				m_tableField = diagramEntity.Table.Fields[m_tableFieldName];
			RefField = m_tableField;
			if (m_tableView != null)
				OwnerSchema = m_tableView.Schema;
		}

		/// <summary>
		/// Unlike the constructor, this does not set OwnerSchema or BaseEntity; tableView must not
		/// be null.
		/// </summary>
		internal void AttachToView(TableView tableView)
		{
			m_tableView = tableView;
			m_tableView.Fields.Add(this);
		}

		/// <summary>
		/// 	<para>Gets the table view to which the field belongs.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("TableViewField.TableView", "Gets the table view to which the field belongs."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TableView TableView
		{
			get
			{
				return m_tableView;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the table field on which this field is based.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("TableViewField.TableField", "Gets or sets the table field on which this field is based."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TableField TableField
		{
			get
			{
				return m_tableField;
			}
			set
			{
				// The table field must belong to the same table as this field's view; this reads
				// m_tableView.Table, so the field must be attached to a view first.
				if (value != null && value.Table != m_tableView.Table)
					throw new ArgumentException(C1.Data.ResourceStrings.TableFieldOwnerMessage);
				m_tableField = value;
				RefField = m_tableField;
				SchemaManager.NotifyDirty(OwnerSchema);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), 
		XmlAttribute()
		]
		public string TableFieldName
		{
			get
			{
				if (m_tableField != null)
					return m_tableField.Name;
				return "";
			}
			set
			{
				m_tableFieldName = value;
			}
		}

		/// <summary>
		/// 	<para>Gets the constraint whether the field value can be changed.</para>
		/// </summary>
		public override bool EffectiveReadOnly
		{
			get
			{
				if (m_tableField != null && m_tableField.EffectiveReadOnly)
					return true;
				// Read-only if the base field, this field's own ReadOnly flag, or the whole view
				// is read-only.
				return ReadOnly || m_tableView.EffectiveReadOnly;
			}
		}

		/// <summary>
		/// 	<para>Gets the value indicating whether the field value can be changed, except by application  code.</para>
		/// </summary>
		public override bool EffectiveUserReadOnly
		{
			get
			{
				if (m_tableField != null && m_tableField.EffectiveUserReadOnly)
					return true;
				return base.EffectiveUserReadOnly;
			}
		}

		/// <summary>
		/// 	<para>Gets the constraint whether the field value can be changed, unless the row is new.</para>
		/// </summary>
		public override bool EffectiveReadOnlyUnlessNew
		{
			get
			{
				if (m_tableField != null && m_tableField.EffectiveReadOnlyUnlessNew)
					return true;
				return base.EffectiveReadOnlyUnlessNew;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the column type, where DataType is Variant.</para>
		/// </summary>
		[
		DefaultValue("Variant"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false), 
		XmlAttribute()
		]
		public override string OleDbDataType
		{
			get
			{
				return base.OleDbDataType;
			}
			set
			{
				base.OleDbDataType = value;
			}
		}

		protected internal override TableViewField TargetDEntityField
		{
			get
			{
				// An unbound field has no target. Otherwise the chain is followed down through the
				// table field, and this field is the target when the table field has none.
				if (m_tableField == null)
					return null;
				if (m_tableField.TargetDEntityField != null)
					return m_tableField.TargetDEntityField;
				return this;
			}
		}

		public override bool Bound
		{
			get
			{
				return m_tableField != null;
			}
		}
	}
}
