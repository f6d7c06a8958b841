/*
 * Represents a field of a composite table that takes its data from a field of one of the composite
 * definition's table views. The link is held as a TableViewField object while in use and as a pair
 * of names in XML. The name setters only store text, and AfterDeserialize later resolves those
 * names against the CompositeTableDef's TableViews and copies the result into RefField. The
 * read-only flags are true when the linked view field says so and otherwise fall back to the base
 * rules, while PrimaryKey is worked out from the view relations rather than stored.
 */
using System;
using System.ComponentModel;
using C1.Util.Localization;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// 	<para>Used to declare view fields in CompositeSchema.</para>
	/// </summary>
	public class CompositeTableField : TableField
	{
		/// <summary>
		/// Null until the link is set or resolved; Bound, TargetDEntityField, PrimaryKey and the
		/// effective read-only flags all test it.
		/// </summary>
		private TableViewField	m_tableViewField = null;
		/// <summary>
		/// Names read from XML; only AfterDeserialize uses them, while the name getters report the
		/// live link instead.
		/// </summary>
		private string m_tableViewName = "";
		private string m_tableViewFieldName = "";

		/// <summary>
		/// 	<para>Initializes a new instance of the CompositeTableField class.</para>
		/// </summary>
		public CompositeTableField(CompositeTable table) : base(table)
		{
		}

		/// <summary>
		/// 	<para>Initializes a new instance of the CompositeTableField class.</para>
		/// </summary>
		public CompositeTableField()
			: base()
		{
		}

		internal CompositeTableField(CompositeTable table, string name)
			: base(table, name)
		{
		}

		internal protected override void AfterDeserialize(Table entity)
		{
			base.AfterDeserialize(entity);
			// A field with no table skips resolution and also leaves RefField untouched.
			if (Table == null)
				return;
			CompositeTableDef def = ((CompositeTable)Table).CompositeTableDef;
			// The IndexOf checks keep a missing view or field name from reaching the indexers; on
			// a miss m_tableViewField keeps whatever it held before.
			if (def != null && def.TableViews.IndexOf(m_tableViewName) != -1)
			{
				TableView view = def.TableViews[m_tableViewName];
				if (view.Fields.IndexOf(m_tableViewFieldName) != -1)
					m_tableViewField = view.Fields[m_tableViewFieldName]; 
			}
			// Runs even when resolution failed, so RefField always mirrors the current link.
			RefField = m_tableViewField;
		}


		/// <summary>
		/// 	<para>Gets or sets the table view field on which this field is based.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("CompositeTableField.TableViewField", "Gets or sets the table view field on which this field is based."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TableViewField TableViewField
		{
			get
			{
				return m_tableViewField;
			}
			set
			{
				// Only fields of views in this table's own CompositeTableDef are accepted; null
				// clears the link. Table must be a CompositeTable for the cast.
				if (value != null && value.TableView.Diagram != ((CompositeTable)Table).CompositeTableDef)
					throw new ArgumentException(C1.Data.ResourceStrings.TableViewFieldOwnerMessage);

				m_tableViewField = value;
				RefField = m_tableViewField;
				SchemaManager.NotifyComplexFieldChanged(this);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		XmlAttribute()
		]
		public string TableViewName
		{
			// Returns the name of the linked view, not the stored m_tableViewName, so saving
			// writes out the live link; "" when unlinked.
			get
			{
				if (m_tableViewField != null)
					return m_tableViewField.TableView.Name;
				return "";
			}
			set
			{
				m_tableViewName = value;
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), 
		XmlAttribute()
		]
		public string TableViewFieldName
		{
			get
			{
				if (m_tableViewField != null)
					return m_tableViewField.Name;
				return "";
			}
			set
			{
				m_tableViewFieldName = value;
			}
		}

		public override bool EffectiveReadOnly
		{
			get
			{
				if (m_tableViewField != null && m_tableViewField.EffectiveReadOnly)
					return true;
				return base.EffectiveReadOnly;
			}
		}

		/// <summary>
		/// 	<para>Gets the constraint whether the field value can be changed, unless the row is new.</para>
		/// </summary>
		public override bool EffectiveReadOnlyUnlessNew
		{
			get
			{
				if (m_tableViewField != null && m_tableViewField.EffectiveReadOnlyUnlessNew)
					return true;
				return base.EffectiveReadOnlyUnlessNew;
			}
		}

		/// <summary>
		/// 	<para>Gets the value indicating whether the field value can be changed.</para>
		/// </summary>
		public override bool EffectiveUserReadOnly
		{
			get
			{
				if (m_tableViewField != null && m_tableViewField.EffectiveUserReadOnly)
					return true;
				return base.EffectiveUserReadOnly;
			}
		}

		[
		DefaultValue(false),
		Browsable(false),
		XmlAttribute()
		]
		public override bool PrimaryKey
		{
			// True only when the linked view field's underlying TableField is a primary key and is
			// not the child field of a join in any view relation whose child is that field's view.
			// Example: a view Lines joined as child to Orders on Lines.OrderID, where OrderID is a
			// key of Lines, reports false for OrderID.
			get
			{
				if (m_tableViewField == null)
					return false;
				TableField dbfield = m_tableViewField.TableField;
				if (dbfield == null ||
					dbfield.PrimaryKey == false)
					return false;

				foreach(ViewRelation rel in m_tableViewField.TableView.Diagram.ViewRelations)
				{
					if (rel.Child == m_tableViewField.TableView)
					{
						foreach(JoinCondition cond in rel.GetOrientedJoins())
							if (cond.ChildField == dbfield)
								return false;
					}
				}
				return true;

			}
			set
			{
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

		/// <summary>
		/// Delegates to the linked view field; null when there is no link.
		/// </summary>
		protected internal override TableViewField TargetDEntityField
		{
			get
			{
				if (m_tableViewField == null)
					return null;
				return m_tableViewField.TargetDEntityField;
			}
		}

		public override bool Bound
		{
			get
			{
				return m_tableViewField != null;
			}
		}

	}
}
