using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using C1.Util.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// A collection of <see cref="DataSetDef"/> objects.
	/// </summary>
	public class DataSetDefCollection : CollectionBase, IMemberTypeEncoder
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
		/// Both the short alias and the full type name map to the same type, so items saved under
		/// either name still load, and a rename of either breaks reading older files.
		/// </summary>
		private static MemberTypeEncoderHelper _typeToStringHelper = new MemberTypeEncoderHelper(
			// All serializable DataSetDef child types aliases mapping
			new object[,]
			{
				{typeof(DataSetDef), "DataSetDef"},
				{typeof(DataSetDef), "C1.Data.SchemaObjects.DataSetDef"},
				{typeof(CompositeTableDef), "CompositeTableDef"},
				{typeof(CompositeTableDef), "C1.Data.SchemaObjects.CompositeTableDef"},
			});

		internal DataSetDefCollection(Schema aSchema)
		{
			_schema = aSchema;
		}

		/// <summary>
		/// Gets a <see cref="DataSetDef"/> object at the specified 
		/// index location.
		/// </summary>
		/// <returns>A <see cref="DataSetDef"/> object.</returns>
		public DataSetDef this[int index]
		{
			get { return (DataSetDef)this.List[index]; }
		}

		/// <summary>
		/// The index of a specific <see cref="DataSetDef"/> object in the collection.
		/// </summary>
		/// <param name="name">The name of the object to find.</param>
		/// <returns>The index of the object.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				// Name lookup ignores case under the invariant culture, so "Orders" and "ORDERS"
				// count as the same name; the first match wins when names repeat.
				if (string.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The index of a specific <see cref="DataSetDef"/> object in the collection.
		/// </summary>
		/// <param name="dataSetDef">The object to find.</param>
		/// <returns>The index of the object.</returns>
		public int IndexOf(DataSetDef dataSetDef)
		{
			for (int i = 0; i < Count; i++)
			{
				// Matches by reference, not by name, so an equal-looking copy is not found.
				if (this[i] == dataSetDef)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Gets a <see cref="DataSetDef"/> object with the specified name.
		/// </summary>
		/// <param name="name">The name of the object to retrieve.</param>
		/// <returns>A <see cref="DataSetDef"/> object.</returns>
		public DataSetDef this[string name]
		{
			get
			{
				int index = IndexOf(name);
				// A name that is not found yields null rather than an exception, so callers must
				// check the result.
				if (index == -1) return null;
				return this[index];
			}
		}

		/// <summary>
		/// Adds a <see cref="DataSetDef"/> object to the collection.
		/// </summary>
		/// <param name="obj">The object to add.</param>
		public void Add(DataSetDef obj)
		{
			this.List.Add(obj);
		}

		/// <summary>
		/// Inserts a <see cref="DataSetDef"/> object in the collection.
		/// </summary>
		/// <param name="index">The index position at which to insert the object.</param>
		/// <param name="obj">The object to insert.</param>
		public void Insert(int index, DataSetDef obj)
		{
			this.List.Insert(index, obj);
		}

		/// <summary>
		/// Removes an <see cref="DataSetDef"/> object from the collection.
		/// </summary>
		/// <param name="obj">The object to remove.</param>
		public void Remove(DataSetDef obj)
		{
			this.List.Remove(obj);
		}

		/// <summary>
		/// Copies the <see cref="DataSetDef"/> objects to a one-dimensional <see cref="Array"/> instance.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index at which to copy the first element.</param>
		public void CopyTo(DataSetDef[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
			
		/// <summary>
		/// Determines whether a <see cref="DataSetDef"/> object with the specified name belongs 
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
			DataSetDef ds = (DataSetDef)value;
			// Runs after every insert, including those made while loading or merging, so a
			// registered manager also hears about items that are only being moved between schemas.
			SchemaManager.NotifyDiagramInserted(ds);
			// Marks the owning schema dirty after the item notice, so the manager sees the new
			// item before the dirty flag.
			SchemaManager.NotifyDirty(_schema);
		}

		/// <summary>
		/// Called after removing an item.
		/// </summary>
		/// <param name="index">The index at which the value is located.</param>
		/// <param name="value">The object to remove.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			DataSetDef ds = (DataSetDef)value;
			// Runs only when the item was actually removed; removing an object not in the list
			// raises no notice.
			SchemaManager.NotifyDiagramRemoved(ds);
			SchemaManager.NotifyDirty(_schema);
		}
	}
}
