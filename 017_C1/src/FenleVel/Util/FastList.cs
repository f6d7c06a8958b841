using System;
using System.Collections.Generic;

using System.Collections;

namespace C1.FenleVel.Util
{
	/// <summary>
	/// Represents a sorted list.
	/// It is assumed you add only objects derived from IComparable.
	/// Items are allowed to be null.
	/// </summary>
	public class FastList : IList
	{
		/// <summary>
		/// Gets the internal list.
		/// </summary>
		protected List<object> InnerList
		{
			get { return this._list; }
		}
		/// <summary>
		/// The internal list that holds items.
		/// </summary>
		private List<object> _list = new List<object>();

		#region Protected

		/// <summary>
		/// Finds an index of given object in the internal list.
		/// </summary>
		/// <param name="obj">Item for finding.</param>
		/// <param name="index">Output index of the object if found,
		/// otherwise the index where the object should be inserted.</param>
		/// <returns>true - the object is found,
		/// false - the is not found.</returns>
		protected bool FindObjectIndex(object obj, out int index)
		{
			// An empty list gives insertion point 0 without comparing.
			if (this._list.Count == 0)
			{
				index = 0;
				return false;
			}
			int l = 0;
			int r = this._list.Count - 1;
			do
			{
				// Written as (r - l) / 2 + l, so the midpoint never overflows int.
				index = (r - l) / 2 + l;
				// Items must implement IComparable; a null item here throws
				// NullReferenceException.
				int compare = ((IComparable)this._list[index]).CompareTo(obj);
				if (compare == 0)
				{
					return true;
				}
				else if (compare < 0)
				{
					l = index + 1;
				}
				else
				{
					r = index - 1;
				}
			} while (l <= r);
			// On a miss l is the insertion point that keeps the list sorted, e.g. 5 in {2,4,8}
			// gives 2.
			index = l;
			return false;
		}

		/// <summary>
		/// Adds an item to list.
		/// </summary>
		/// <param name="obj">An item to add to list.</param>
		/// <returns>Index of the added item.</returns>
		protected int Add(IComparable obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
			{
				// Duplicate:
				throw new Exception("Same object already exists.");
			}
			this._list.Insert(index, obj);
			return index;
		}

		/// <summary>
		/// Removes item at specified index.
		/// </summary>
		/// <param name="index">Index of the item to remove.</param>
		protected void RemoveAt(int index)
		{
			this._list.RemoveAt(index);
		}

		/// <summary>
		/// Removes an item from list.
		/// </summary>
		/// <param name="obj">An item to remove from list.</param>
		protected void Remove(object obj)
		{
			int index;
			if (this.FindObjectIndex(obj, out index))
			{
				this.RemoveAt(index);
			}
		}

		#endregion

		#region IList Members

		#region Public members making difference with traditional IList

		/// <summary>
		/// Clears all elements.
		/// </summary>
		public void Clear()
		{
			this._list.Clear();
		}

		/// <summary>
		/// Gets index of an object in list.
		/// </summary>
		/// <param name="obj">Object to find.</param>
		/// <returns>0-based index or"-1" if an object was not found in the list.</returns>
		public int IndexOf(object obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
			{
				return index;
			}
			return -1;
		}

		#endregion

		#region Explicit IList implementation

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)this._list).GetEnumerator();
		}

		void ICollection.CopyTo(Array array, int index)
		{
			this._list.CopyTo((object[])array, index);
		}

		int ICollection.Count
		{
			get { return this._list.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)this._list).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)this._list).SyncRoot; }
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
			// Uses a linear List.Contains, unlike IndexOf, which uses binary search.
			return this._list.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return this.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			// Inserting at an arbitrary index could break the sort order, so it is refused.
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
			this.Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get { return this._list[index]; }
			set { throw new NotSupportedException(); }
		}

		#endregion

		#endregion
	}
}
