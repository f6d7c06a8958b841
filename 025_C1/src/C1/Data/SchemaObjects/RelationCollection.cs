/*
 * Holds the relations of one Schema as a typed list with case-insensitive name lookup. Inserts and
 * removals report the relation to SchemaManager and then invalidate the owning schema. The static
 * type-name table lets serialized relations be mapped to SimpleRelation or CompositeRelation by a
 * short or a qualified name.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

using C1.Util.Xml.Serialization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	public class RelationCollection: CollectionBase, IMemberTypeEncoder
	{
		/// <summary>
		/// Owning schema, invalidated after every insert or removal.
		/// </summary>
		private Schema _schema;
		private static MemberTypeEncoderHelper _memberTypeHelper;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o) { return (string)_memberTypeHelper.TypeToString(o); }		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type StringToType(string str) { return (Type)_memberTypeHelper.StringToType(str); }
		
		internal RelationCollection (Schema schema)
		{
			_schema = schema;
		}
		
		public Relation this [int index]
		{
			get
			{
				return (Relation)List[index];
			}
			set
			{
				// Replacing an item goes through CollectionBase's set path, which runs neither
				// OnInsertComplete nor OnRemoveComplete below.
				List[index] = value;
			}
		}		
		
		/// <summary>
		/// Returns the first index whose Name matches ignoring case under the invariant culture, or
		/// -1 when none does.
		/// </summary>
		public int IndexOf (string name)
		{
			for (int i = 0; i < Count; i++ )
			{
				if (string.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
					return i;
			}
			
			return -1;
		}
		
		public int IndexOf (Relation relation)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == relation)
					return i;
			}
			return -1;
		}
		
		/// <summary>
		/// Yields null instead of throwing when no relation has the name.
		/// </summary>
		public Relation this [string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index == -1)
					return null;
				return this[index];
			}
		}
		
		public void Add (Relation obj)
		{
			List.Add(obj);
		}
		
		public void Insert (int index, Relation obj)
		{
			List.Insert(index, obj);
		}

		public void Remove (Relation obj)
		{
			List.Remove(obj);
		}
				
		public void CopyTo (Relation[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}
		
		public bool Contains (string name)
		{
			return IndexOf(name) >= 0;
		}
		
		/// <summary>
		/// The relation is reported first, then the whole schema is invalidated; the removal hook
		/// below keeps the same order.
		/// </summary>
		protected override void OnInsertComplete (int index, object value)
		{
			Relation o = (Relation)value;
			SchemaManager.OnEntryInserted(o);
			SchemaManager.OnInvalidated(_schema);
		}
		
		protected override void OnRemoveComplete (int index, object value)
		{
			Relation o = (Relation)value;
			SchemaManager.OnEntryRemoved(o);
			SchemaManager.OnInvalidated(_schema);
		}
		
		static RelationCollection()
		{
			// Short and qualified names both map to each relation type.
			object[,] memberTypes = new object[,] {
				{typeof(SimpleRelation), "simple"},
				{typeof(SimpleRelation), "C1.Data.SimpleRelation"},
				{typeof(CompositeRelation), "composite"},
				{typeof(CompositeRelation), "C1.Data.CompositeRelation"}
				};

			_memberTypeHelper = new MemberTypeEncoderHelper(memberTypes);
		}
	}
}
