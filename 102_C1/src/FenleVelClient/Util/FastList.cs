/*
 * Keeps objects in a List<object> sorted ascending by IComparable.CompareTo, so lookups, inserts
 * and removals locate positions by binary search. Add rejects an object that compares equal to one
 * already stored. IList insert-at-index and indexer assignment throw NotSupportedException, so
 * callers cannot place items out of order.
 */
using System;
using System.Collections;

using C1.FenleVelClient;
using SmartAssembly.Attributes;
using System.Collections.Generic;

namespace C1.FenleVelClient.Util
{
	/// <summary>
	/// Summary description for FastList.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	internal class FastList : IList
	{
		/// <summary>
		/// Every search in this class assumes this list stays in ascending CompareTo order.
		/// </summary>
		private List<object>		_list = new List<object>();

		protected List<object> InnerList
		{
			get
			{
				return _list;
			}
		}

		// Finds object index via binary search
		// If no object found, returns FALSE and index = position where the object would be inserted
		// If object found, returns TRUE and index = index of object in array
		protected bool FindObjectIndex(object obj, out int index)
		{
			// check
			if(_list.Count == 0)
			{
				// On an empty list, the insertion point is the front.
				index = 0;
				return false;
			}

			int start = 0;
			int end = _list.Count-1;
		
			do 
			{
				// The midpoint is taken as an offset from start, so with start 4 and end 9 the
				// index is 6.
				index = ((end - start) / 2) + start;
				
				// Stored items are cast to IComparable. A negative result means the stored item
				// sorts before obj, so the search continues to the right.
				int res = ((IComparable)_list[index]).CompareTo(obj);
				if(res == 0) 
				{
					// found
					return true;
				}
				else 
				{
					if(res < 0) 
					{
						start = index+1;
					}
					else 
					{
						end = index-1;
					}
				}			
			}
			while(start <= end);
			
			// Once start passes end, start is the insertion point. Searching 5 in [1,3,7] probes 3
			// and then 7, and ends with start 2.
			index = start;
			return false;
		}

		#region protected helpers
		protected int Add(IComparable obj)
		{
			int index;
			if(FindObjectIndex(obj, out index))
				throw new Exception("Same object already exists.");

			// Inserting at the reported point keeps the list sorted.
			_list.Insert(index, obj);
			return index;
		}
		protected void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}
		protected void Remove(object obj)
		{
			int index;
			if(FindObjectIndex(obj, out index))
				RemoveAt(index);
		}
		#endregion

		#region public members
		public void Clear()
		{
			_list.Clear();
		}
		public int IndexOf(object obj)
		{
			int index;
			if(FindObjectIndex(obj, out index))
				return index;
			else
				return -1;
		}
		#endregion

		#region explicit implementation of IEnumerable
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region explicit implementation of ICollection
		void ICollection.CopyTo(Array array, int index)
		{
			// The cast succeeds only when the target array is an object[].
			_list.CopyTo((object[])array, index);
		}

		int ICollection.Count
		{
			get
			{
				return _list.Count;
			}
		}
		bool ICollection.IsSynchronized
		{
			get
			{
				return ((ICollection)_list).IsSynchronized;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return ((ICollection)_list).SyncRoot;
			}
		}

		#endregion
		#region explicit implementation of IList

		int IList.Add(object value)
		{
			return this.Add((IComparable)value);
		}

		void IList.Clear()
		{
			this.Clear();
		}

		bool IList.Contains(object value)
		{
			// Uses a linear Equals search rather than the binary search that IndexOf uses.
			return _list.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return this.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		void IList.Remove(object value)
		{
			this.Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		object IList.this[int index]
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
	}
}
