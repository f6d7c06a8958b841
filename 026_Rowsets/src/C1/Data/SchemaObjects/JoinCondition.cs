/*
 * Represents one equality between a parent field and a child field, held in the
 * JoinConditionCollection of a Relation. Fields are kept as objects while in use and as names in
 * XML. The name setters only store the text, and AfterDeserialize resolves it against the
 * relation's Parent and Child tables once the owning collection is known. Field changes,
 * insertions and removals are reported to SchemaManager; the collection reaches its schema through
 * its Relation.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// 	<para>Defines the join using on which a SimpleRelation is based.</para>
	/// </summary>
	public class JoinCondition
	{
		/// <summary>
		/// Resolved field; ParentFieldName reports its name rather than m_parentFieldName.
		/// </summary>
		private TableField m_parentField = null;
		private string m_parentFieldName = "";

		private TableField m_childField = null;
		private string m_childFieldName = "";

		/// <summary>
		/// Set by the owner constructor or by AfterDeserialize; the parameterless constructor
		/// leaves it null, so Schema returns null.
		/// </summary>
		private JoinConditionCollection m_owner = null;

        /// <summary>
        /// Initializes a new instance of the JoinCondition class.
        /// </summary>
        /// <param name="owner">Collection to which the join condition will be added.</param>
		public JoinCondition(JoinConditionCollection owner)
		{
			// The condition adds itself to the owner, which raises the collection's insert hook; a
			// null owner makes a detached condition.
			m_owner = owner;
			if (m_owner != null) 
			{
				m_owner.Add(this);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public JoinCondition()
		{
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override string ToString()
		{
			// Builds "Table.Field = Table.Field", writing "<?>" for an unset side and dropping the
			// table prefix when a field has no table; e.g. a parent Orders.ID with a child field
			// lacking a table gives "Orders.ID = OrderID".
			string str = "";
			if (m_parentField != null)
			{
				if (m_parentField.Table != null)
					str += m_parentField.Table.ToString() + ".";
				str += m_parentField.Name;
			}
			else
				str += "<?>";
			str += " = ";
			if (m_childField != null)
			{
				if (m_childField.Table != null)
					str += m_childField.Table.ToString() + ".";
				str += m_childField.Name;
			}
			else
				str += "<?>";

			return str;
		}

		/// <summary>
		/// Needs an owner with a non-null Relation, because both are dereferenced. A name not found
		/// in its table leaves that field as it was.
		/// </summary>
		internal protected virtual void AfterDeserialize(JoinConditionCollection owner)
		{
			m_owner = owner;
			if (m_owner.Relation.Parent != null && m_owner.Relation.Parent.Fields.IndexOf(m_parentFieldName) != -1)
				m_parentField = m_owner.Relation.Parent.Fields[m_parentFieldName];
			
			if (m_owner.Relation.Child != null && m_owner.Relation.Child.Fields.IndexOf(m_childFieldName) != -1)
				m_childField = m_owner.Relation.Child.Fields[m_childFieldName];
		}

		internal Schema Schema
		{
			get
			{
				// Null for a detached condition or a collection with no relation.
				if (m_owner == null || m_owner.Relation == null)
					return null;
				return m_owner.Relation.Schema;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the parent field of the join condition.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("JoinCondition.ParentField", "Gets or sets the parent field of the join condition."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TableField ParentField
		{
			get
			{
				return m_parentField;
			}
			set
			{
				m_parentField = value;
				SchemaManager.NotifyJoinParentFieldChanged(this);
			}
		}

		[
		EditorBrowsable (EditorBrowsableState.Never),
		Browsable(false), 
		XmlAttribute()
		]
		public string ParentFieldName
		{
			get
			{
				if (m_parentField != null)
					return m_parentField.Name;
				return "";
			}
			set
			{
				m_parentFieldName = value;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the child field of the join condition.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("JoinCondition.ChildField", "Gets or sets the child field of the join condition."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TableField ChildField
		{
			get
			{
				return m_childField;
			}
			set
			{
				m_childField = value;
				SchemaManager.NotifyJoinChildFieldChanged(this);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), 
		XmlAttribute()
		]
		public string ChildFieldName
		{
			get
			{
				if (m_childField != null)
					return m_childField.Name;
				return "";
			}
			set
			{
				m_childFieldName = value;
			}
		}

		/// <summary>
		/// 	<para>Gets the collection to which the join object belongs.</para>
		/// </summary>
		[
		LocalizedCategory("Schema"),
		LocalizedDescription("JoinCondition.Owner", "Gets the collection to which the join object belongs."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public JoinConditionCollection Owner
		{
			get
			{
				return m_owner;
			}
		}

	}

	/// <summary>
	/// Typed wrapper over CollectionBase. Add, Insert and Remove go through List so that the insert
	/// and remove hooks run. Duplicates are not rejected.
	/// </summary>
	public class JoinConditionCollection : CollectionBase
	{
		private Relation m_owner;
		/// <summary>
		/// Set only by the two-argument constructor and read through IsClone.
		/// </summary>
		private bool m_clone;

		internal JoinConditionCollection(Relation owner)
		{
			m_owner = owner;
		}

		internal JoinConditionCollection(Relation owner, bool clone)
		{
			m_owner = owner; 
			m_clone = clone;
		}

		public void Add(JoinCondition cond)
		{
			List.Add(cond);
		}

		public void CopyTo(JoinCondition[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public void Insert(int index, JoinCondition join) 
		{
			List.Insert(index, join);
		}

		/// <summary>
		/// Marks the owning relation's schema dirty after each insertion; m_owner must be non-null
		/// here. CollectionBase.Clear does not call this hook or the remove hook.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			JoinCondition newJoinCond = (JoinCondition)value;
			SchemaManager.NotifyDirty(m_owner.Schema);
		}

		/// <summary>
		/// Runs for each single removal, through Remove or RemoveAt, passing the removed condition.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			SchemaManager.NotifyJoinRemoved((JoinCondition)value);
		}

		public int IndexOf(JoinCondition join)
		{
			return List.IndexOf(join);
		}

		/// <summary>
		/// JoinCondition does not override Equals, so this matches by reference.
		/// </summary>
		public bool Contains(JoinCondition join)
		{
			return (IndexOf(join) >= 0);
		}

		public void Remove(JoinCondition join) 
		{
			List.Remove(join);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Relation Relation
		{
			get
			{
				return m_owner;
			}
		}

		/// <summary>
		/// Read-only indexer; an index outside the list throws ArgumentOutOfRangeException.
		/// </summary>
		public JoinCondition this[ int index  ] 
		{
			get 
			{
				return (JoinCondition) List[index];
			}
		}

		internal bool IsClone
		{
			get
			{
				return m_clone;
			}
		}
	}
}
