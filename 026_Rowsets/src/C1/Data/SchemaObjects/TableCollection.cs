using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using C1.Util.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// A collection of <see cref="Table"/> objects.
	/// </summary>
	public class TableCollection : CollectionBase, IMemberTypeEncoder
	{
		#region IMemberTypeEncoder

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o)
		{
			return _typeToStringHelper.TypeToString(o);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type StringToType(string str)
		{
			return _typeToStringHelper.StringToType(str);
		}

		#endregion IMemberTypeEncoder

		private Schema _schema;
		/// <summary>
		/// Both the short alias and the full type name map to the same type; changing either one
		/// stops files that used it from loading their tables.
		/// </summary>
		private static MemberTypeEncoderHelper _typeToStringHelper = new MemberTypeEncoderHelper(
			// All serializable Table child types aliases mapping
			new object[,]
			{
				{typeof(DbTable), "dbtable"},
				{typeof(DbTable), "C1.Data.SchemaObjects.DbTable"},
				{typeof(CompositeTable), "composite"},
				{typeof(CompositeTable), "C1.Data.SchemaObjects.CompositeTable"},
			});

		/// <summary>
		/// Exchanges two items (the designer's move up and down); the order change marks the schema
		/// dirty.
		/// </summary>
		internal void Swap(int first, int second)
		{
			object o = InnerList[first];
			InnerList[first] = InnerList[second];
			InnerList[second] = o;
			SchemaManager.NotifyDirty(_schema);
		}

		internal TableCollection(Schema aSchema)
		{
			_schema = aSchema;
		}

		/// <summary>
		/// Gets a <see cref="Table"/> object at the specified 
		/// index location.
		/// </summary>
		/// <returns>A <see cref="Table"/> object.</returns>
		public Table this[int index]
		{
			get { return (Table)this.List[index]; }
		}

		/// <summary>
		/// The index of a specific <see cref="Table"/> object in the collection.
		/// </summary>
		/// <param name="name">The name of the object to find.</param>
		/// <returns>The index of the object.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				// Name comparison ignores case under the invariant culture; with duplicate names
				// only the first index is returned.
				if (string.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The index of a specific <see cref="Table"/> object in the collection.
		/// </summary>
		/// <param name="table">The object to find.</param>
		/// <returns>The index of the object.</returns>
		public int IndexOf(Table table)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == table)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Gets a <see cref="Table"/> object with the specified name.
		/// </summary>
		/// <param name="name">The name of the object to retrieve.</param>
		/// <returns>A <see cref="Table"/> object.</returns>
		public Table this[string name]
		{
			get
			{
				int index = IndexOf(name);
				// A missing name gives null, not an exception.
				if (index == -1) return null;
				return this[index];
			}
		}

		/// <summary>
		/// Adds a <see cref="Table"/> object to the collection.
		/// </summary>
		/// <param name="obj">The object to add.</param>
		public void Add(Table obj)
		{
			this.List.Add(obj);
		}

		/// <summary>
		/// Inserts a <see cref="Table"/> object in the collection.
		/// </summary>
		/// <param name="index">The index position at which to insert the object.</param>
		/// <param name="obj">The object to insert.</param>
		public void Insert(int index, Table obj)
		{
			this.List.Insert(index, obj);
		}

		/// <summary>
		/// Removes an <see cref="Table"/> object from the collection.
		/// </summary>
		/// <param name="obj">The object to remove.</param>
		public void Remove(Table obj)
		{
			this.List.Remove(obj);
		}

		/// <summary>
		/// Copies the <see cref="Table"/> objects to a one-dimensional <see cref="Array"/> instance.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index at which to copy the first element.</param>
		public void CopyTo(Table[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
			
		/// <summary>
		/// Determines whether a <see cref="Table"/> object with the specified name belongs 
		/// to the collection.
		/// </summary>
		/// <param name="name">The name of the object to find.</param>
		/// <returns>A value indicating whether the object was found.</returns>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		/// <summary>
		/// Called after inserting an item.
		/// </summary>
		/// <param name="index">The index at which to insert the object.</param>
		/// <param name="value">The object to insert.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			Table table = (Table)value;
			// Called after every insert, including during load and merge, before the schema is
			// marked dirty.
			SchemaManager.NotifyEntityInserted(table);
			SchemaManager.NotifyDirty(_schema);
		}

		/// <summary>
		/// Called after removing an item.
		/// </summary>
		/// <param name="index">The index at which the value is located.</param>
		/// <param name="value">The object to remove.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			Table table = (Table)value;
			// Fires only for items really removed; Clear goes through a different CollectionBase
			// hook and does not reach this method.
			SchemaManager.NotifyEntityRemoved(table);
			SchemaManager.NotifyDirty(_schema);
		}
	}
}
