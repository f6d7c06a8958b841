/*
 * Keeps objects sorted in a List<object> and finds them by binary search, using each stored item's
 * IComparable.CompareTo. Add inserts an item at its sorted position and rejects one that compares
 * equal to an existing item. Remove and IndexOf use the same search. Insert and RemoveAt are
 * virtual so subclasses can wrap each change. IList.Insert and the indexer setter throw
 * NotSupportedException. AddWhenDeserialize appends directly and bypasses both the search and the
 * virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient.Util
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class FastList : IList
	{
		private List<object> _list = new List<object>();

		public FastList()
		{
		}

		/// <summary>
		/// Returns true with the index of an equal item, or false with the index where obj belongs.
		/// For example, with {2,5,9} and 6, the first step has index 1 and 5&lt;6 sets l=2. The
		/// next step has index 2 and 9&gt;6 sets r=1. The loop ends with index=l=2, before 9.
		/// </summary>
		protected bool FindObjectIndex(object obj, out int index)
		{
			if (_list.Count == 0)
			{
				index = 0;
				return false;
			}

			int l = 0;
			int r = _list.Count - 1;
			do
			{
				// Computing the midpoint as (r-l)/2+l avoids the overflow that l+r could cause.
				index = (r - l) / 2 + l;

				// Stored items must implement IComparable, or this cast throws
				// InvalidCastException.
				int res = ((IComparable)_list[index]).CompareTo(obj);
				if (res == 0)
					return true;
				else if (res < 0)
					l = index + 1;
				else
					r = index - 1;
			} while (l <= r);
			index = l;
			return false;
		}

		protected int Add(IComparable obj)
		{
			int index;
			// An item that compares equal to an existing one is rejected, so the list never holds
			// two equal items.
			if (FindObjectIndex(obj, out index))
				throw new Exception("Same object already exists.");
			Insert(index, obj);
			return index;
		}

		protected void Remove(object obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
				RemoveAt(index);
		}

		protected virtual void Insert(int index, object obj)
		{
			_list.Insert(index, obj);
		}

		protected virtual void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		protected List<object> InnerList
		{
			get
			{
				return _list;
			}
		}

		internal void AddWhenDeserialize(object item)
		{
			// This appends without sorting, so callers must add items in ascending order or later
			// searches give wrong results.
			InnerList.Add(item);
		}

		#region IList Members

		int IList.Add(object value)
		{
			return Add((IComparable)value);
		}

		public virtual void Clear()
		{
			_list.Clear();
		}

		void System.Collections.IList.Clear()
		{
			Clear();
		}

		public int IndexOf(object obj)
		{
			int index;
			if (FindObjectIndex(obj, out index))
				return index;
			else
				return -1;
		}

		bool System.Collections.IList.Contains(object value)
		{
			// Contains scans linearly with Equals, not the binary search, so it can disagree with
			// IndexOf when Equals and CompareTo differ.
			return _list.Contains(value);
		}

		int System.Collections.IList.IndexOf(object value)
		{
			return IndexOf(value);
		}

		void System.Collections.IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		bool System.Collections.IList.IsFixedSize
		{
			get { return false; }
		}

		bool System.Collections.IList.IsReadOnly
		{
			get { return false; }
		}

		void System.Collections.IList.Remove(object value)
		{
			Remove(value);
		}

		void System.Collections.IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		object System.Collections.IList.this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		#endregion

		#region ICollection Members

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			// The array is cast to object[], so an array of any other element type makes this
			// throw.
			_list.CopyTo((object[])array, index);
		}

		int System.Collections.ICollection.Count
		{
			get { return _list.Count; }
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get { return ((ICollection)_list).IsSynchronized; }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { return ((ICollection)_list).SyncRoot; }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion
	}
}
