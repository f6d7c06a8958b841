using System;
using System.Collections;
using System.Globalization;
using C1.Util.Xml.Serialization;
using C1.Util.Localization;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// A collection of <see cref="Relation"/> objects.
	/// </summary>
	public class RelationCollection : CollectionBase, IMemberTypeEncoder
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
		/// The "composite" alias is also used by the table collection; each collection resolves it
		/// with its own map, so the same text names different types.
		/// </summary>
		private static MemberTypeEncoderHelper _typeToStringHelper = new MemberTypeEncoderHelper(
			// All serializable Relation child types aliases mapping
			new object[,]
			{
				{typeof(SimpleRelation), "simple"},
				{typeof(SimpleRelation), "C1.Data.SchemaObjects.SimpleRelation"},
				{typeof(CompositeRelation), "composite"},
				{typeof(CompositeRelation), "C1.Data.SchemaObjects.CompositeRelation"},
			});

		/// <summary>
		/// Exchanges two items (the designer's move up and down); the order change marks the schema
		/// dirty.
		/// </summary>
		internal void Exchange(int first, int second)
		{
			object o = InnerList[first];
			InnerList[first] = InnerList[second];
			InnerList[second] = o;
			SchemaManager.NotifyDirty(_schema);
		}

		internal RelationCollection(Schema aSchema)
		{
			_schema = aSchema;
		}

		/// <summary>
		/// Gets a <see cref="Relation"/> object at the specified 
		/// index location.
		/// </summary>
		/// <returns>A <see cref="Relation"/> object.</returns>
		public Relation this[int index]
		{
			get { return (Relation)this.List[index]; }
		    // Replacing an item through the indexer raises neither the insert nor the remove
		    // notice here, and the schema is not marked dirty.
		    set { this.List[index] = value; }
		}

		/// <summary>
		/// The index of a specific <see cref="Relation"/> object in the collection.
		/// </summary>
		/// <param name="name">The name of the object to find.</param>
		/// <returns>The index of the object.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				// Case-insensitive under the invariant culture; the first match wins.
				if (string.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The index of a specific <see cref="Relation"/> object in the collection.
		/// </summary>
		/// <param name="relation">The object to find.</param>
		/// <returns>The index of the object.</returns>
		public int IndexOf(Relation relation)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == relation)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Gets a <see cref="Relation"/> object with the specified name.
		/// </summary>
		/// <param name="name">The name of the object to retrieve.</param>
		/// <returns>A <see cref="Relation"/> object.</returns>
		public Relation this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index == -1) return null;
				return this[index];
			}
		}

		/// <summary>
		/// Adds a <see cref="Relation"/> object to the collection.
		/// </summary>
		/// <param name="obj">The object to add.</param>
		public void Add(Relation obj)
		{
			this.List.Add(obj);
		}

		/// <summary>
		/// Inserts a <see cref="Relation"/> object in the collection.
		/// </summary>
		/// <param name="index">The index position at which to insert the object.</param>
		/// <param name="obj">The object to insert.</param>
		public void Insert(int index, Relation obj)
		{
			this.List.Insert(index, obj);
		}

		/// <summary>
		/// Removes an <see cref="Relation"/> object from the collection.
		/// </summary>
		/// <param name="obj">The object to remove.</param>
		public void Remove(Relation obj)
		{
			this.List.Remove(obj);
		}

		/// <summary>
		/// Copies the <see cref="Relation"/> objects to a one-dimensional <see cref="Array"/> instance.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index at which to copy the first element.</param>
		public void CopyTo(Relation[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
			
		/// <summary>
		/// Determines whether a <see cref="Relation"/> object with the specified name belongs 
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
			Relation relation = (Relation)value;
			// Notifies the manager of the new relation, then marks the schema dirty.
			SchemaManager.NotifyRelationshipInserted(relation);
			SchemaManager.NotifyDirty(_schema);
		}

		/// <summary>
		/// Called after removing an item.
		/// </summary>
		/// <param name="index">The index at which the value is located.</param>
		/// <param name="value">The object to remove.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			Relation relation = (Relation)value;
			// Fires only when an item was actually removed.
			SchemaManager.NotifyRelationshipRemoved(relation);
			SchemaManager.NotifyDirty(_schema);
		}
	}
}
