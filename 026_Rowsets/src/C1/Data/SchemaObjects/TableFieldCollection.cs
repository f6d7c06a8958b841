using System;
using System.Collections;
using C1.Util.Xml.Serialization;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Represents a collection of <see cref="TableField"/> objects.
	/// </summary>
	public class TableFieldCollection : CollectionBase, IMemberTypeEncoder
	{
        #region MemberTypeEncoderHelper

        /// <summary>
        /// Each type has a short alias and its full type name; both strings map back to the same
        /// type when reading XML.
        /// </summary>
        static MemberTypeEncoderHelper _memberTypeEncoderHelper = new MemberTypeEncoderHelper(
            new object[,]
			{
                {typeof(DbTableField),      "dbtable"},
                {typeof(DbTableField),      "C1.Data.SchemaObjects.DbTableField"},
                {typeof(CompositeTableField),"complex"},
                {typeof(CompositeTableField),"C1.Data.SchemaObjects.CompositeTableField"}
			}
            );

		/// <summary>
		/// Converts field type to XML type attribute value.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o)
		{
			return _memberTypeEncoderHelper.TypeToString(o);
		}

		/// <summary>
		/// Converts XML type attribute value to field type.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public Type StringToType(string str)
		{
			return _memberTypeEncoderHelper.StringToType(str);
		}
        #endregion

        private Table _table;

		/// <summary>
		/// Construction.
		/// </summary>
        internal TableFieldCollection(Table table)
        {
			_table = table;
		}

		/// <summary>
		/// The index of the TableField with the name "Name"
		/// </summary>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				// Case-insensitive, culture-invariant comparison: "ID" and "id" match. The first
				// match wins if names differ only by case.
				if (string.Compare(this[i].Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The index of the TableField
		/// </summary>
		public int IndexOf(TableField field)
		{
			return List.IndexOf(field);
		}

		/// <summary>
		/// if the TableField with the name "Name" is contained.
		/// </summary>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		/// <summary>
        /// Gets the <see cref="TableField"/> object with the specified index.
		/// </summary>
		public TableField this[int index]
		{
			get
			{
				return (TableField) List[index];
			}
		}


		/// <summary>
		/// Gets the <see cref="TableField"/> object with the specified name.
		/// </summary>
		public TableField this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index == -1) return null;
				return (TableField)List[index];
			}
		}

		/// <summary>
		/// Adds the specified object.
		/// </summary>
		public void Add(TableField obj)
		{
			// The field is bound before it enters the list, so the insert notification sees a
			// field already attached to this table.
			obj.BindToTable(this._table);
			List.Add(obj);
		}

		/// <summary>
		/// Copies the collection to an array, starting at the specified index.
		/// </summary>
		public void CopyTo(TableField[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Inserts the specified TableField object.
		/// </summary>
		public void Insert(int index, TableField field)
		{
			// Same ordering as Add: bind first, then insert, so OnInsertComplete sees the bound
			// field.
			field.BindToTable(this._table);
			List.Insert(index, field);
		}

		/// <summary>
		/// Removes the specified TableField object.
		/// </summary>
		public void Remove(TableField obj)
		{
			// Does not unbind the field from the table; it only leaves the list and raises the
			// removal notification.
			List.Remove(obj);
		}

        /// <summary>
        /// Gets the <see cref="Table"/> object to which this collection belongs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Table Table
		{
			get { return _table; }
		}

		/// <summary>
		/// The OnInsertComplete scheme.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			TableField tableField = (TableField)value;
			SchemaManager.NotifyEntityFieldInserted(tableField);
		}

		/// <summary>
		/// The OnRemoveComplete scheme.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			TableField tableField = (TableField)value;

			SchemaManager.NotifyEntityFieldRemoved(tableField);
		}

		/// <summary>
		/// The OnClearComplete scheme.
		/// </summary>
		protected override void OnClearComplete()
		{
			// Clear raises this single notification instead of one removal per field.
			SchemaManager.NotifyEntityFieldsCleared(this._table);
		}
    }
}
