/*
 * Keeps objects in one list ordered by IComparable.CompareTo and finds them by binary search. Add
 * inserts each item at its sorted slot and refuses equal items, while IndexOf and Remove locate
 * items the same way. Positional insert and indexer writes throw NotSupportedException. AddItem
 * bypasses the search, so items added through it must already be in ascending order for later
 * lookups to work.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.FenleVel.Util
{
	public class FastList : IList, ICollection, IEnumerable
	{
		private List<object> items = new List<object>();

		public FastList()
		{
		}

		/// <summary>
		/// Returns true with the index of the match, or false with the slot where obj belongs. For
		/// example, with 10, 20, 30 and obj 25, it probes 20 and sets low to 2, then probes 30 and
		/// sets high to 1, ending with index 2. An empty list gives index 0.
		/// </summary>
		protected bool FindObjectIndex(object obj, out int index)
		{
			if (items.Count == 0)
			{
				index = 0;
				return false;
			}
			int low = 0;
			int high = items.Count - 1;
			do
			{
				// Writing the midpoint as (high - low) / 2 + low avoids the overflow that low +
				// high could hit.
				index = (high - low) / 2 + low;
				int cmp = ((IComparable)items[index]).CompareTo(obj);
				if (cmp == 0)
					return true;
				if (cmp < 0)
					low = index + 1;
				else
					high = index - 1;
			} while (low <= high);
			index = low;
			return false;
		}

		/// <summary>
		/// An item that compares equal to one already held throws, so no two items compare equal.
		/// </summary>
		protected int Add(IComparable obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
				throw new Exception("Same object already exists.");
			Insert(index, obj);
			return index;
		}

		/// <summary>
		/// An object that is not found is ignored without an error.
		/// </summary>
		protected void Remove(object obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
				RemoveAt(index);
		}

		protected virtual void Insert(int index, object obj)
		{
			items.Insert(index, obj);
		}

		protected virtual void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		protected List<object> InnerList
		{
			get { return items; }
		}

		/// <summary>
		/// Appends to the end with no search and no duplicate check.
		/// </summary>
		internal void AddItem(object item)
		{
			InnerList.Add(item);
		}

		public virtual void Clear()
		{
			items.Clear();
		}

		public int IndexOf(object obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
				return index;
			return -1;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		void ICollection.CopyTo(Array array, int index)
		{
			items.CopyTo((object[])array, index);
		}

		int ICollection.Count
		{
			get { return items.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)items).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)items).SyncRoot; }
		}

		int IList.Add(object value)
		{
			return Add((IComparable)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		/// <summary>
		/// Uses the inner list's equality scan, not the binary search that IndexOf uses.
		/// </summary>
		bool IList.Contains(object value)
		{
			return items.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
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
			Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		object IList.this[int index]
		{
			get { return items[index]; }
			set { throw new NotSupportedException(); }
		}
	}
}
