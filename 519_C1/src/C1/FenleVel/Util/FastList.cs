/*
 * Keeps objects in a List sorted by their IComparable order and locates them by binary search. Add
 * inserts a value at its sorted position and rejects one that compares equal to an existing item,
 * and Remove and IndexOf use the same search. Insert and RemoveAt are virtual hooks through which
 * every sorted insertion and removal passes. AppendInner skips the search and adds to the end, so
 * its caller must supply items already in order. Positional writes through IList (Insert and the
 * indexer setter) throw NotSupportedException, so the order is changed only by sorted insertion or
 * appending.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.FenleVel.Util
{
	public class FastList : IList, ICollection, IEnumerable
	{
		private List<object> _items = new List<object>();

		public FastList()
		{
		}

		/// <summary>
		/// Returns true with the index of an item that compares equal, or false with the index
		/// where obj would have to be inserted to keep the order. Example: for items [10, 20, 30]
		/// and obj 25, the first probe is index 1 (20 &lt; 25, so low = 2), the next is index 2 (30
		/// &gt; 25, so high = 1), the loop ends, and index = low = 2, which is just before 30.
		/// </summary>
		protected bool FindObjectIndex(object obj, out int index)
		{
			if (_items.Count == 0)
			{
				index = 0;
				return false;
			}

			int low = 0;
			int high = _items.Count - 1;
			do
			{
				// This form keeps the midpoint computation from overflowing when low + high would
				// exceed int.MaxValue.
				index = (high - low) / 2 + low;
				// Every stored item must implement IComparable and accept obj as an argument,
				// otherwise the cast or CompareTo throws.
				int cmp = ((IComparable)_items[index]).CompareTo(obj);
				if (cmp == 0)
					return true;
				if (cmp < 0)
					low = index + 1;
				else
					high = index - 1;
			}
			while (low <= high);

			// After a miss, low is the first position whose item is greater than obj, or Count if
			// obj is larger than all items.
			index = low;
			return false;
		}

		/// <summary>
		/// The index returned is the position where the item now sits, and the positions of the
		/// items after it shift by one.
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
		/// Removing a value that is not present does nothing and raises no error.
		/// </summary>
		protected void Remove(object obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
				RemoveAt(index);
		}

		protected virtual void Insert(int index, object obj)
		{
			_items.Insert(index, obj);
		}

		protected virtual void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		protected List<object> InnerList
		{
			get { return _items; }
		}

		/// <summary>
		/// Because nothing is compared here, items appended out of order would make later binary
		/// searches give wrong results.
		/// </summary>
		internal void AppendInner(object obj)
		{
			InnerList.Add(obj);
		}

		public virtual void Clear()
		{
			_items.Clear();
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
			return _items.GetEnumerator();
		}

		void ICollection.CopyTo(Array array, int index)
		{
			// The cast requires the target to be an object[]; a typed array such as string[] makes
			// it throw InvalidCastException.
			_items.CopyTo((object[])array, index);
		}

		int ICollection.Count
		{
			get { return _items.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)_items).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)_items).SyncRoot; }
		}

		int IList.Add(object value)
		{
			return Add((IComparable)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			// Unlike IndexOf, this is a linear scan that uses Equals, so it can disagree with
			// IndexOf for types whose Equals and CompareTo do not match.
			return _items.Contains(value);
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
			get { return _items[index]; }
			set { throw new NotSupportedException(); }
		}
	}
}
