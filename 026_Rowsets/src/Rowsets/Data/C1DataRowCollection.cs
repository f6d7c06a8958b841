using System;
using System.Collections;

namespace C1.Data
{
	/// <summary>
	/// Positional enumerator over the collection; it reads the rowset through the indexer on every
	/// step, so rows added or removed during enumeration shift what it returns instead of throwing.
	/// </summary>
	class RowCollectionEnumerator : IEnumerator
	{
		private C1DataRowCollection c;
		private int i=-1;

		internal RowCollectionEnumerator(C1DataRowCollection c) 
		{
			this.c = c;
			this.i = -1;
		}

		public bool MoveNext()
		{
			// Count is re-read on each call, so the bound follows the current size of the rowset's
			// item list.
			return ++i < c.Count;
		}
		
		public void Reset()
		{
			i = -1;
		}
		
        object IEnumerator.Current 
        {
			// Before the first MoveNext or after the end, i is out of range and the indexer
			// throws.
			get {return c[i];}
		}	
	}
	
	/// <summary>
	/// Provides an indexed container that stores C1DataRow objects.
	/// </summary>
	public class C1DataRowCollection : ICollection
	{
		private RowsetBase rowset;
		
        #region Public methods and properties

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
		public int Count
		{
			get 
			{
			    // The collection keeps no rows of its own; every member goes back to the rowset's
			    // item list, so it is always a live view.
			    return rowset.GetItems().Count;
			}
		}
		
		bool ICollection.IsSynchronized
		{
			get {return false;}
		}
		
		object ICollection.SyncRoot
		{
			get {return this;}
		}

        /// <summary>
        /// Copies the elements of the collection to an array, starting at a particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the elements copied from the collection. The array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
		void ICollection.CopyTo(Array array, int index)
		{
			// Copies as many rows as the collection holds; the destination must have room from
			// index onward or SetValue throws.
			foreach (object row in (IEnumerable)this)
			{
				array.SetValue(row, index++);
			}
		}
		
        /// <summary>
        /// Copies the elements of the collection to an array, starting at a particular array index.
        /// </summary>
		public void CopyTo(C1DataRow[] array, int index)
		{
			foreach (C1DataRow row in (IEnumerable)this)
			{
				array.SetValue(row, index++);
			}
		}

        /// <summary>
        /// Returns the zero-based index of the specified item.
        /// </summary>
		public int IndexOf(C1DataRow row)
		{
			// The item list holds internal row objects, so the lookup uses the row's internal
			// object and returns -1 when it is absent.
			return rowset.GetItems().IndexOf(row.InternalRowObj);
		}
		
        /// <summary>
        /// Returns a value indicating whether the specified item is in the List.
        /// </summary>
		public bool Contains(C1DataRow row)
		{
			return IndexOf(row) >= 0;
		}

		#endregion
		
        /// <summary>
        /// Returns an enumerator that can iterate through the collection.
        /// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new RowCollectionEnumerator(this);
		}

		internal C1DataRowCollection(RowsetBase rowset)
		{
			this.rowset = rowset;
		}

		/// <summary>
		/// Gets the row with the specified key.
		/// </summary>
		/// <param name="key">The primary key to search for.</param>
		/// <returns>The row with the specified key, or <I>NULL</I> if no such row is found.</returns>
		public C1DataRow Find(object key) 
		{
			return (Find(new object[] { key }));
		}
        
		/// <summary>
		/// Gets the row with the specified keys.
		/// </summary>
		/// <param name="keys">The primary key values to search for.</param>
		/// <returns>The row with the specified keys, or <I>NULL</I> if no such row is found.</returns>
		public C1DataRow Find(object[] keys) 
		{
			// A -1 result means no match; any other value is used as a position in this
			// collection.
			int iVisibleRecord = rowset.IndexOfValues(keys);
			if (iVisibleRecord == -1)
				return (null);
			return (this[iVisibleRecord]);
		}

		/// <summary>
		/// Gets the item at the specified index.
		/// </summary>
		public C1DataRow this[int index] 
		{
			get 
			{
				// Items are stored as DataItem, and the user-facing row object is the one handed
				// out.
				return ((DataItem)rowset.GetItems()[index]).UserRowObj;
			}
		}
	}
}
