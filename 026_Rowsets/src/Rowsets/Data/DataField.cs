using System;
using System.Collections;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Represents the schema of a column or a computed field in a <see cref="C1DataTable"/> object.
	/// </summary>
	public class DataField
	{
		private RowsetField m_fieldEditor;
		private PropertyCollection m_extendedProperties =
			new PropertyCollection();

		internal DataField(RowsetField aFieldEditor)
		{
			m_fieldEditor = aFieldEditor;
		}

		internal RowsetField InternalFieldObj
		{
			get
			{
				return m_fieldEditor;
			}
		}

		/// <summary>
		/// Gets the schema <see cref="C1.Data.SchemaObjects.Field"/> object on which this field is based.
		/// </summary>
		[C1Description("DataField.SchemaField", "Gets the schema Field object on which the field is based.")]
		public C1.Data.SchemaObjects.Field SchemaField
		{
			get
			{
				return m_fieldEditor.SchemaField;
			}
		}

		/// <summary>
		/// Gets the name of the field within the <see cref="DataFieldCollection"/>.
		/// </summary>
		[C1Description("DataField.Name", "Gets the name of the field in the DataFieldCollection.")]
		public string Name
		{
			get
			{
				return m_fieldEditor.FieldName;
			}
		}

		/// <summary>
		/// Gets the type of data for this field.
		/// </summary>
		[C1Description("DataField.DataType", "Gets the type of field data.")]
		public Type DataType
		{
			get
			{
				return m_fieldEditor.FieldType;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DataTable"/> to which the field belongs.
		/// </summary>
		[C1Description("DataField.DataTable", "Gets the C1DataTable to which the field belongs.")]
		public C1DataTable DataTable
		{
			get
			{
				return m_fieldEditor.Rowset.GetClientTable();
			}

		}

		/// <summary>
		/// Gets the position of the field within the <see cref="DataFieldCollection"/>.
		/// </summary>
		[C1Description("DataField.Ordinal", "Gets the position of the field in the DataFieldCollection.")]
		public int Ordinal
		{
			// The ordinal is looked up by name each time, so it follows the current order of the
			// field list.
			get {return m_fieldEditor.Rowset.GetFieldList().GetFieldIndex(m_fieldEditor.FieldName);}
		}

		/// <summary>
		/// Gets a collection of custom user information associated with the 
		/// field.
		/// </summary>
		[C1Description("DataField.ExtendedProperties", "Gets a collection of custom user information associated with the field.")]
		public PropertyCollection ExtendedProperties
		{
			get
			{
				return m_extendedProperties;
			}
		}

		/// <summary> 
		/// Data storage column.
		/// Intended for internal use only.
		/// </summary>
		public System.Data.DataColumn StorageDataColumn
		{
			get
			{
				// Only a SimpleTable rowset whose field resolves to a ColumnField has a single
				// storage column; every other field returns null.
				if (!(m_fieldEditor.Rowset.SchemaObject is C1.Data.SchemaObjects.SimpleTable))
					return null;

				ColumnField nfe = m_fieldEditor.Self as ColumnField;
				if (nfe == null)
					return null;
				
				return nfe.Rowset.GetStorageTable().Columns[nfe.ColumnIndex];
			}
		}
	}

	/// <summary>
	/// Starts before the first item at -1; Current is valid only after MoveNext has returned true.
	/// </summary>
	internal class DataFieldEnumerator : IEnumerator
	{
		private DataFieldCollection m_collection;
		private int m_index;

		internal DataFieldEnumerator(
			DataFieldCollection collection)
		{
			m_collection = collection;
			m_index = -1;
		}

		public bool MoveNext()
		{
			// Count is read on every step, so fields added or removed during enumeration change
			// where it stops.
			return (++m_index) < m_collection.Count;
		}

		public void Reset()
		{
			m_index = -1;
		}

		object IEnumerator.Current
		{
			get
			{
				return m_collection[m_index];
			}
		}
	}

	/// <summary>
	/// Implements a collection of <see cref="DataField"/> objects.
	/// </summary>
	public class DataFieldCollection : ICollection
	{
		private RowsetBase m_rowset;

		internal DataFieldCollection(RowsetBase rowset)
		{
			m_rowset = rowset;
		}

		/// <summary>
		/// Gets the number of objects in the collection.
		/// </summary>
		public int Count
		{
			get	{return m_rowset.GetFieldList().Count;}
		}

		/// <summary>
		/// Not synchronized; SyncRoot is the collection itself.
		/// </summary>
		bool ICollection.IsSynchronized {get{return false;}}
		object ICollection.SyncRoot {get{return this;}}

		/// <summary>
		/// Writes items one by one starting at index; the array must have Count free slots from
		/// there, or SetValue throws part-way through.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			IEnumerator e = ((IEnumerable)this).GetEnumerator();
			while (e.MoveNext())
				array.SetValue(e.Current, index++);
		}

		/// <summary>
		/// Copies the contents of the collection to a one-dimensional array, at the specified index.
		/// </summary>
		/// <remarks>
		/// The <see cref="DataField"/> objects are copied in their natural order,
		/// the order that they are stored in the collection.
		/// </remarks>
		/// <param name="array">Destination array</param>
		/// <param name="index">Starting (zero-based) index in the array</param>
		public void CopyTo(DataField[] array, int index)
		{
			IEnumerator e = ((IEnumerable)this).GetEnumerator();
			while (e.MoveNext())
				array.SetValue(e.Current, index++);
		}

		/// <summary>
		/// Gets the position of the <see cref="DataField"/> object with the specified 
		/// name.
		/// </summary>
		public int IndexOf(string name)
		{
			return m_rowset.GetFieldList().GetFieldIndex(name);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new DataFieldEnumerator(this);
		}

		/// <summary>
		/// Returns the <see cref="DataField"/> object specified by the numerical index (0-based).
		/// </summary>
		public DataField this[int index]
		{
			// Each call looks the field up in the rowset's current field list and returns its
			// public DataField.
			get {return m_rowset.GetFieldList().GetFieldEditorAt(index).PublicField;}
		}

		/// <summary>
		/// Gets an <see cref="DataField"/> object with the specified 
		/// name.
		/// </summary>
		public DataField this[string name]
		{
			// Looks the field up by exact name.
			get {return m_rowset.GetFieldList().GetFieldEditorDirect(name).PublicField;}
		}
	}
}
