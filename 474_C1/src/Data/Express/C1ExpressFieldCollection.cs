using System;
using C1.Data.SchemaObjects;

using System.Globalization;
using C1.Data.Express.InternalImpl;
using System.ComponentModel;
using C1.Data.Express;

namespace C1.Data.Express 
{
	/// <summary>
	/// Represents a collection of C1ExpressField objects.
	/// </summary>
	public class C1ExpressFieldCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Fields of one C1ExpressTable; adding or removing an item also adds or removes the
		/// matching view field in the schema.
		/// </summary>
		private C1ExpressTable m_table;
		internal C1ExpressFieldCollection(C1ExpressTable table)
		{
			this.m_table=table;
		}
		/// <summary>
		/// Adds a field to the collection of fields in C1ExpressTable. 
		/// This action automatically adds the C1ExpressTable to the Fields collection of the object.
		/// </summary>
		/// <param name="field">The field to add.</param>
		public void Add(C1ExpressField field) 
		{
			List.Add(field);
		}
		/// <summary>
		/// Inserts the specified C1ExpressField into the collection at the specified index.
		/// </summary>
		/// <param name="index">The location in the collection to insert the C1ExpressField.</param>
		/// <param name="field">The C1ExpressField to insert.</param>
		public void Insert(int index, C1ExpressField field)
		{
			List.Insert(index,field);
		}
		/// <summary>
		/// Determines the index of the specified C1ExpressField in the collection.
		/// </summary>
		/// <param name="field">The C1ExpressField for which to search.</param>
		/// <returns>The index of the value parameter if found in the collection; otherwise, -1.</returns>
		public int IndexOf(C1ExpressField field)
		{
			return List.IndexOf(field);
		}
		/// <summary>
		/// Determines the index of the specified C1ExpressField in the collection.
		/// </summary>
		/// <param name="name">The field name for which to search.</param>
		/// <returns>The index of the value parameter if found; otherwise, -1.</returns>
		public int IndexOf(string name)
		{
			// Case-insensitive match, consistent with the uniqueness check in C1ExpressField.Name.
			for(int i=0; i<this.Count; i++)
			{
				if(String.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture)==0)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Removes the C1ExpressField from the collection at the specified index.
		/// </summary>
		/// <param name="index">The index of the C1ExpressField to remove.</param>
		public void RemoveAt(int index)
		{
            // The last primary key field cannot be removed; RemoveAtInternal skips this check.
            if (C1ExpressServices.IsTheOnlyPrimary(this[index]))
                throw new Exception(ExpressResources.DeletePrimaryKeyError);
			List.RemoveAt(index);
		}

		/// <summary>
		/// Removes without the primary key check, for internal rebuilds.
		/// </summary>
		internal void RemoveAtInternal(int index)
		{
			List.RemoveAt(index);
		}

		/// <summary>
		/// Removes the specified C1ExpressField from the collection.
		/// </summary>
		/// <param name="field">The C1ExpressField to remove.</param>
		public void Remove(C1ExpressField field)
		{
            if(C1ExpressServices.IsTheOnlyPrimary(field))
                throw new Exception(ExpressResources.DeletePrimaryKeyError);
			List.Remove(field);
		}
		/// <summary>
		/// Copies the elements of the collection to an array, starting at a particular array index.
		/// </summary>
		/// <param name="array">The one-dimensional array that receives the copied C1ExpressField objects.</param>
		/// <param name="index">The zero-based relative index in array at which copying begins. index is the upper bound of the received array.</param>
		public void CopyTo(C1ExpressField[] array, int index)
		{
			List.CopyTo(array,index);
		}
		/// <summary>
		/// Determines whether the specified C1ExpressField is in the collection.
		/// </summary>
		/// <param name="field">The C1ExpressField to searched for.</param>
		/// <returns>true if the C1ExpressField is in the collection; otherwise, false.</returns>
		public bool Contains(C1ExpressField field)
		{
			return (this.IndexOf(field)>=0);
		}

		protected override void OnInsertComplete(int index, object value) 
		{
			// Sets the owner before EnsureRefField, which needs the table view.
			C1ExpressField field=(C1ExpressField)value;
			field.SetOwningTable(this.m_table);
			field.EnsureRefField();
			string fieldName=ExpressResources.DefaultFieldName;
			if(field.Name.Length!=0)
				fieldName=field.Name;
			// An empty name becomes ExpressField; duplicates get a suffix, for example Name_1; the
			// field itself is excluded from the check.
			field.Name=Schema.GetUniqueName(this,fieldName+"_",fieldName, field);
		}
		protected override void OnRemoveComplete(int index, object value) 
		{
			C1ExpressField field=(C1ExpressField)value;
			field.RemoveRefField();
		}

		/// <summary>
		/// Runs before the list is emptied, while the fields can still be reached, so their view
		/// fields are removed from the schema.
		/// </summary>
		protected override void OnClear() 
		{ 
			for(int i=0;i<this.m_table.Fields.Count;i++)
				this.m_table.Fields[i].RemoveRefField();
		}
		
		/// <summary>
		/// Empties the list without the Clear hooks, so the view fields stay in the schema.
		/// </summary>
		internal void ClearInnerList()
		{
			this.InnerList.Clear();
		}
		
		/// <summary>
		/// Inherited from base class
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Swap(int idx1, int idx2)
		{	
			// Swaps the inner list directly so no insert or remove hooks run, then mirrors the
			// swap in the table view so both orders stay aligned.
			object o=this.InnerList[idx1];
			this.InnerList[idx1]=this.InnerList[idx2];
			this.InnerList[idx2]=o;
			this.Table.TableView.Fields.Swap(idx1, idx2);	
		}
		

		/// <summary>
		/// Represents the entry at the specified index of the C1ExpressField.
		/// </summary>
		/// <param name="index">The zero-based index of the entry to locate in the collection.</param>
		/// <value>The entry at the specified index of the collection.</value>
		/// <exception cref="ArgumentOutOfRangeException">index is outside the valid range of indexes for the collection.</exception>
		public C1ExpressField this[int index] 
		{
			get
			{
				return (C1ExpressField)List[index];
			}
		}
		/// <summary>
		/// Represents the entry at the specified field name of the C1ExpressField.
		/// </summary>
		/// <param name="name">The field name of the entry to locate in the collection.</param>
		/// <value>The entry at the specified name of the collection.</value>
		public C1ExpressField this[string name] 
		{
			get
			{
				// Returns null for an unknown name instead of throwing.
				int i=this.IndexOf(name);
				if(i==-1)
					return null;
				return this[i];
			}
		}
		/// <summary>
		/// Parent field collection's C1ExpressTable.
		/// </summary>
		public C1ExpressTable Table
		{	
			get
			{
				return this.m_table;
			}
		}
	}
}
