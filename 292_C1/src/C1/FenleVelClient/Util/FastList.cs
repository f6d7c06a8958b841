using System;
using System.Collections;
using System.Collections.Generic;
using App.Attributes;

namespace C1.FenleVelClient.Util
{
	//---------------------------------------------------------------------
	/// <summary>
	/// List of objects that keeps its items sorted.
	/// </summary>
	//---------------------------------------------------------------------
	[Singleton]
	internal class FastList : IList
	{
        List<object> innerList = new List<object>();

		/// <summary>
		/// Binary list search implementation.
		/// </summary>
		/// <param name="value">Value to search for.</param>
		/// <param name="index">Index of found item.</param>
		/// <returns>True if value was found.</returns>
		protected bool TryFindIndex(object value, out int index)
		{
			if(innerList.Count == 0)
			{
				index = 0;
				return false;
			}
			int first = 0;
			int last = innerList.Count - 1;
			do
			{
				// Written as half the distance plus first rather than (first + last) / 2, so the
				// sum cannot overflow.
				index = (last - first) / 2 + first;
				// Every stored item must implement IComparable, or this cast throws.
				int compRes = ((System.IComparable)innerList[index]).CompareTo(value);
				if(compRes == 0)
					return true;
				else if(compRes < 0) 
					first = index + 1;
				else 
					last = index - 1;
			}
			while (first <= last);
			// On a miss, first is the insertion point that keeps the list sorted; for an empty
			// list it is 0.
			index = first;
			return false;
		}

        /// <summary>
        /// Inserts a value using its IComparable interface.
        /// </summary>
        /// <param name="value">The value to insert.</param>
        /// <returns>The index of inserted item.</returns>
        protected int AddSorted(System.IComparable value)
        {
            int index;
            if (TryFindIndex(value, out index))
                throw new Exception("Same object already exists.");
            InsertItem(index, value);
            return index;
        }

        /// <summary>
        /// Removes value using its IComparable interface.
        /// </summary>
        /// <param name="value">The value to remove.</param>
        protected void RemoveSorted(object value)
        {
            int index;
            if (TryFindIndex(value, out index))
                RemoveItemAt(index);
        }

        /// <summary>
        /// Internal insert.
        /// </summary>
        /// <param name="index">Index to insert at.</param>
        /// <param name="value">Item to insert.</param>
        protected virtual void InsertItem(int index, object value)
        {
            innerList.Insert(index, value);
        }
        /// <summary>
        /// Internal RemoveAt.
        /// </summary>
        /// <param name="index">Index to remove from.</param>
        protected virtual void RemoveItemAt(int index)
        {
            innerList.RemoveAt(index);
        }

        protected List<object> InnerList
        {
            get { return innerList; }
        }

        /// <summary>
        /// Appends without searching, so the caller must add in sorted order or later binary
        /// searches can fail.
        /// </summary>
        internal void AddItem(object value)
        {
            InnerList.Add(value);
        }

        #region Members

        /// <summary>
        /// Removes all items.
        /// </summary>
        public virtual void ClearItems()
        {
            innerList.Clear();
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="value">The object to locate in the collection.</param>
        /// <returns>The index of value if found in the collection; otherwise, -1.</returns>
        public int IndexOfItem(object value)
        {
            int index;
            if (TryFindIndex(value, out index))
                return index;
            return -1;
        }

        #endregion

        #region IList Members

        int IList.Add(object value)
        {
            return AddSorted((IComparable)value);
        }

        void IList.Clear()
        {
            ClearItems();
        }

        bool IList.Contains(object value)
        {
            // Uses a linear scan with Equals, unlike IndexOf, which uses the binary search and
            // CompareTo.
            return innerList.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return IndexOfItem(value);
        }

        void IList.Insert(int index, object value)
        {
            // Inserting at an arbitrary index could break the sort order, so only Add is allowed.
            throw new NotSupportedException();
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        void IList.Remove(object value)
        {
            RemoveSorted(value);
        }

        void IList.RemoveAt(int index)
        {
            RemoveItemAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return innerList[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ICollection Members

        void ICollection.CopyTo(Array array, int index)
        {
            // The target array must be an object[], or the cast throws.
            innerList.CopyTo((object[])array, index);
        }

        int ICollection.Count
        {
            get { return innerList.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return ((ICollection)innerList).IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)innerList).SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        #endregion
    }
    //---------------------------------------------------------------------
}
