using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Olap
{
	/// <summary>
	/// Represents an unordered collection of members of a set based on their values.
	/// </summary>
	/// <typeparam name="T">Type of members.</typeparam>
	public class ValueSet<T> : IEnumerable<T>
	{
		Dictionary<T, bool> _dic;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueSet{T}"/> class.
		/// </summary>
		public ValueSet()
		{
			_dic = new Dictionary<T, bool>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueSet{T}"/> class with specified 
		/// <see cref="IEqualityComparer{T}"/>.
		/// </summary>
		/// <param name="comparer">The <see cref="IEqualityComparer{T}"/> implementation to use.</param>
		public ValueSet(IEqualityComparer<T> comparer)
		{
			_dic = new Dictionary<T, bool>(comparer);
		}

		/// <summary>
		/// Inserts an member to the set.
		/// </summary>
		/// <param name="value">The member to insert.</param>
		public void Add(T value)
		{
			// Adding an existing member overwrites it, so duplicates are ignored and Count is
			// unchanged.
			_dic[value] = true;
		}

		/// <summary>
		/// Gets a value indicating whether this instance contains the specified member.
		/// </summary>
		/// <param name="value">The member to locate.</param>
		/// <returns>True if the <see cref="ValueSet{T}"/> contains the specified member.</returns>
		public bool Contains(T value)
		{
			return _dic.ContainsKey(value);
		}

		/// <summary>
		/// Clears all the members in this set.
		/// </summary>
		public void Clear()
		{
			_dic.Clear();
		}

		/// <summary>
		/// Returns the number of members contained in the set.
		/// </summary>
		public int Count
		{
			get { return _dic.Count; }
		}

		/// <summary>
		/// Sorts the members  using the specified type implementation when compare two values.
		/// </summary>
		public void Sort()
		{
			var list = new List<T>();
			foreach (T item in this)
			{
				list.Add(item);
			}
            // Re-adding in sorted order relies on the dictionary enumerating keys in insertion
            // order after Clear, which holds while nothing is removed.
            list.Sort(new NullSafeComparer());
			Clear();
			foreach (T item in list)
			{
				Add(item);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance contains all members specified in the input array.
		/// </summary>
		/// <param name="values">The array of member to locate.</param>
		/// <returns>True if this <see cref="ValueSet{T}"/> contains all members specified in the input array.</returns>
		public bool SameValues(T[] values)
		{
			if (values == null || values.Length != Count)
				return false;
			for (int i = 0; i < values.Length; i++)
			{
				if (!Contains(values[i])) return false;
			}
			return true;
		}

		/// <summary>
		/// Converts the set to list.
		/// </summary>
		/// <returns>A list.</returns>
		public List<T> ToList()
		{
			var list = new List<T>();
			foreach (T item in this)
			{
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Copies the elements contained in the set to new array.
		/// </summary>
		/// <returns>An array of elements.</returns>
		public T[] ToArray()
		{
			T[] items = new T[Count];
			int i = 0;
			foreach (T item in this)
			{
				items[i++] = item;
			}
			return items;
		}

		#region IEnumerable<T> Members

		System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
		{
			return _dic.Keys.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _dic.Keys.GetEnumerator();
		}

		#endregion

        class NullSafeComparer : IComparer<T>
        {
            /// <summary>
            /// Comparable items sort first and non-comparable or null items last; two such items
            /// are treated as equal.
            /// </summary>
            public int Compare(T x, T y)
            {
                var ic1 = x as IComparable;
                var ic2 = y as IComparable;
                if (ic1 != null && ic2 != null)
                {
                    return ic1.CompareTo(ic2);
                }
                if (ic1 == null && ic2 == null) 
                    return 0;
                if (ic1 != null)
                    return -1;
                return 1;
            }
        }
	}
}
