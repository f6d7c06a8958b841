/*
 * Holds the tables of one Schema as a typed list with case-insensitive name lookup. Every insert
 * or removal reports the table to SchemaManager and then invalidates the owning schema. The static
 * type-name table lets the serializer map short or qualified names to DbTable or CompositeTable.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using C1.Util.Xml.Serialization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	public class TableCollection :CollectionBase, IMemberTypeEncoder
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
		
		internal TableCollection (Schema schema)
		{
			_schema = schema;
		}
		
		public Table this [int index]
		{
			get
			{
				return (Table)List[index];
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
		
		public int IndexOf (Table table)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == table)
					return i;
			}
			
			return -1;
		}
		
		/// <summary>
		/// Yields null instead of throwing when no table has the name.
		/// </summary>
		public Table this [string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index == -1)
					return null;
				return this[index];
			}
		}
		
		public void Add (Table obj)
		{
			List.Add(obj);
		}
		
		public void Insert (int index, Table obj)
		{
			List.Insert(index, obj);
		}

		public void Remove (Table obj)
		{
			List.Remove(obj);
		}
				
		public void CopyTo (Table[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}
		
		public bool Contains (string name)
		{
			return IndexOf(name) >= 0;
		}
		
		/// <summary>
		/// Runs after the item is stored, for Add, Insert and any other IList insert; the table is
		/// reported before the schema is invalidated.
		/// </summary>
		protected override void OnInsertComplete (int index, object value)
		{
			Table o = (Table)value;
			SchemaManager.OnEntryInserted(o);
			SchemaManager.OnInvalidated(_schema);
		}
		
		protected override void OnRemoveComplete (int index, object value)
		{
			Table o = (Table)value;
			SchemaManager.OnEntryRemoved(o);
			SchemaManager.OnInvalidated(_schema);
		}
		
		static TableCollection()
		{
			// Short and qualified names both map to each table type.
			object[,] memberTypes = new object[,] {
				{typeof(DbTable), "dbtable"},
				{typeof(DbTable), "C1.Data.DbTable"},
				{typeof(CompositeTable), "composite"},
				{typeof(CompositeTable), "C1.Data.CompositeTable"}
				};

			_memberTypeHelper = new MemberTypeEncoderHelper(memberTypes);
		}
	}
}
