/*
 * Holds the data set definitions of one Schema as a typed list with case-insensitive name lookup.
 * After every insert or removal, the item is reported to SchemaManager and then the owning schema
 * is invalidated, whatever IList path made the change. A static type-name table lets the XML
 * serializer map names to DataSetDef or CompositeTableDef.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

using C1.Util.Xml.Serialization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	public class DataSetDefCollection : CollectionBase, IMemberTypeEncoder
	{
		/// <summary>
		/// Owning schema, passed to SchemaManager.OnInvalidated after each insert or removal.
		/// </summary>
		private Schema _schema;
		private static MemberTypeEncoderHelper _memberTypeHelper;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o) { return (string)_memberTypeHelper.TypeToString(o); }		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type StringToType(string str) { return (Type)_memberTypeHelper.StringToType(str); }

		internal DataSetDefCollection (Schema schema)
		{
			_schema = schema;
		}

		public DataSetDef this [int index]
		{
			get
			{
				return (DataSetDef)List[index];
			}
		}
		
		/// <summary>
		/// Linear scan that returns the first index whose Name matches ignoring case under the
		/// invariant culture, or -1; for example, "orders" finds "Orders".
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
		
		/// <summary>
		/// Compares with == and returns the first matching index, or -1 when the item is absent.
		/// </summary>
		public int IndexOf (DataSetDef dataSetDef)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == dataSetDef)
					return i;
			}
			return -1;
		}
		
		/// <summary>
		/// Returns null rather than throwing when no definition has the name.
		/// </summary>
		public DataSetDef this [string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index == -1)
					return null;
				return this[index];
			}
		}
		
		public void Add (DataSetDef obj)
		{
			List.Add(obj);
		}
		
		public void Insert (int index, DataSetDef obj)
		{
			List.Insert(index, obj);
		}

		public void Remove (DataSetDef obj)
		{
			List.Remove(obj);
		}
				
		public void CopyTo (DataSetDef[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}
		
		public bool Contains (string name)
		{
			return IndexOf(name) >= 0;
		}
		
		/// <summary>
		/// Runs after CollectionBase has stored the item, for Add, Insert and any other IList
		/// insert; the item is reported before the schema is invalidated.
		/// </summary>
		protected override void OnInsertComplete (int index, object value)
		{
			DataSetDef o = (DataSetDef)value;
			SchemaManager.OnTableEntryInserted(o);
			SchemaManager.OnInvalidated(_schema);
		}
		
		protected override void OnRemoveComplete (int index, object value)
		{
			DataSetDef o = (DataSetDef)value;
			SchemaManager.OnTableEntryRemoved(o);
			SchemaManager.OnInvalidated(_schema);
		}
		
		static DataSetDefCollection()
		{
			// Each type is listed under a short name and a namespace-qualified name, so either
			// spelling maps to the same type.
			object[,] memberTypes = new object[,] {
				{typeof(DataSetDef), "DataSetDef"},
				{typeof(DataSetDef), "C1.Data.DataSetDef"},
				{typeof(CompositeTableDef), "CompositeTableDef"},
				{typeof(CompositeTableDef), "C1.Data.CompositeTableDef"}
				};

			_memberTypeHelper = new MemberTypeEncoderHelper(memberTypes);
		}
	}
}
