using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.FlexPivot
{
	/// <summary>
	/// The <see cref="ValueSet{T}"/> class helps to get cached collection of values efficiently.
	/// </summary>
	/// <typeparam name="T">
	/// Type of items to include in collection.
	/// </typeparam>
	public class ValueSet<T> : IEnumerable<T>
	{
		/// <summary>
		/// Only the keys matter; the dictionary gives uniqueness and fast lookup.
		/// </summary>
		private Dictionary<T, bool> _d;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueSet{T}"/> class used to get a cached collection of values efficiently.
		/// </summary>
		public ValueSet() {
			_d = new Dictionary<T, bool>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueSet{T}"/> class using comparer to handle unique value comparisons.
		/// </summary>
		/// <param name="comparer">
		/// Custom <see cref="IEqualityComparer{T}"/> object to use when comparing items.
		/// </param>
		public ValueSet(IEqualityComparer<T> comparer) {
			_d = new Dictionary<T, bool>(comparer);
		}

		/// <summary>
		///  Adds an object to the end of the value set.
		/// </summary>
		/// <param name="value">Object to be added.</param>
		public void Add(T value) {
			// Adding a duplicate overwrites the entry, so Count does not grow.
			_d[value] = true;
		}

		/// <summary>
		/// Determines whether an element is in the collection.
		/// </summary>
		/// <param name="value">The value to locate in the collection.</param>
		/// <returns>True if item is found or false if it is not.</returns>
		public bool Contains(T value) {
			return _d.ContainsKey(value);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear() {
			_d.Clear();
		}

		/// <summary>
		/// Gets the number of items contained in the collection.
		/// </summary>
		public int Count {
			get {
				return _d.Count;
			}
		}

		/// <summary>
		/// Sorts the ValueSet&lt;T&gt;.
		/// </summary>
		public void Sort() {
			// Sorting rebuilds the dictionary in sorted order, and enumeration then follows
			// insertion order only as long as nothing has been removed.
			List<T> l = new List<T>();
			foreach (T u in this) { l.Add(u); }
			l.Sort(new Comparer());
			Clear();
			foreach (T v in l) { Add(v); }
		}

		/// <summary>
		/// Determines whether the collection holds exactly the specified values.
		/// </summary>
		/// <param name="values">The values to compare with the collection.</param>
		public bool SameValues(T[] values) {
			// The lengths are compared first, so duplicates in values can still pass only if every
			// value is contained.
			if (values == null || values.Length != Count) {
				return false;
			}
			for (int i = 0; i < values.Length; i++) {
				if (!Contains(values[i])) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Converts the ValueSet&lt;T&gt; to a List.
		/// </summary>
		/// <returns>
		/// A List&lt;T&gt; equls to ValueSet&lt;T&gt;.
		/// </returns>
		public List<T> ToList() {
			List<T> list = new List<T>();
			foreach (T v in this) { list.Add(v); }
			return list;
		}

		/// <summary>
		/// Converts the ValueSet&lt;T&gt; to an array.
		/// </summary>
		/// <returns>
		/// A T[] equls to ValueSet&lt;T&gt;.
		/// </returns>
		public T[] ToArray() {
			T[] r = new T[Count];
			int i = 0;
			foreach (T v in this) {
				r[i++] = v;
			}
			return r;
		}

		#region IEnumerable<T> Members

		IEnumerator<T> IEnumerable<T>.GetEnumerator() {
			return _d.Keys.GetEnumerator();
		}

		#endregion
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator() {
			return _d.Keys.GetEnumerator();
		}

		#endregion

		private class Comparer : IComparer<T> {
			/// <summary>
			/// Non-comparable items sort after comparable ones, and two non-comparable items count
			/// as equal.
			/// </summary>
			public int Compare(T x, T y) {
				IComparable a = x as IComparable;
				IComparable b = y as IComparable;
				if (a != null && b != null) {
					return a.CompareTo(b);
				}
				else if (a == null && b == null) {
					return 0;
				}
				else if (a != null) {
					return -1;
				}
				else {
					return 1;
				}
			}
		}
	}
}
