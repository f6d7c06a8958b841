using System;

using System.Collections.Generic;
using System.Collections;

namespace C1.Olap
{
    /// <summary>
    /// Represents a set of unique values that keeps the order in which they were added.
    /// </summary>
    public class ValueSet<T> : IEnumerable<T>
    {
        Dictionary<T, bool> _d;

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="ValueSet{T}"/> class.
        /// </summary>
        public ValueSet()
        {
            _d = new Dictionary<T, bool>();
        }
        /// <summary>
        /// Initializes a new, empty instance of the <see cref="ValueSet{T}"/> class
        /// that uses the given comparer to compare values.
        /// </summary>
        /// <param name="comparer">The comparer used to compare values.</param>
        public ValueSet(IEqualityComparer<T> comparer)
        {
            _d = new Dictionary<T, bool>(comparer);
        }
        /// <summary>
        /// Adds a value to the set.
        /// </summary>
        /// <param name="value">The value to add.</param>
        public void Add(T value)
        {
            // Adding an existing value keeps its original position. A null key throws for
            // reference types.
            _d[value] = true;
        }
        /// <summary>
        /// Determines whether the set contains a value.
        /// </summary>
        /// <param name="value">The value to look for.</param>
        /// <returns>True if the value is in the set.</returns>
        public bool Contains(T value)
        {
            return _d.ContainsKey(value);
        }
        /// <summary>
        /// Removes all values from the set.
        /// </summary>
        public void Clear()
        {
            _d.Clear();
        }
        /// <summary>
        /// Gets the number of values in the set.
        /// </summary>
        public int Count
        {
            get { return _d.Count; }
        }
        /// <summary>
        /// Sorts the values in the set.
        /// </summary>
        public void Sort()
        {
            // create list, copy to list and sort it
            var akl = new List<T>();
            foreach (var key in this)
            {
                akl.Add(key);
            }
            // A comparer is passed in, so a mix of comparable and non-comparable items sorts
            // without throwing.
            akl.Sort(new Comparer());

            // clear this, copy keys from list
            this.Clear();
            foreach (var key in akl)
            {
                this.Add(key);
            }
        }
        /// <summary>
        /// Determines whether an array holds the same values as this set.
        /// </summary>
        /// <param name="values">The values to compare with this set.</param>
        /// <returns>True if the array has as many values as the set and all of them are in the set.</returns>
        public bool SameValues(T[] values)
        {
            if (values == null || values.Length != this.Count)
            {
                return false;
            }
            for (int i = 0; i < values.Length; i++)
            {
                if (!this.Contains(values[i]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Copies the values in the set to a list.
        /// </summary>
        /// <returns>A list with the values in the set.</returns>
        public List<T> ToList()
        {
            var list = new List<T>();
            foreach (T str in this)
            {
                list.Add(str);
            }
            return list;
        }
        /// <summary>
        /// Copies the values in the set to an array.
        /// </summary>
        /// <returns>An array with the values in the set.</returns>
        public T[] ToArray()
        {
            var list = new T[this.Count];
            var index = 0;
            foreach (T str in this)
            {
                list[index++] = str;
            }
            return list;
        }
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        // comparer that puts comparable items before items that are not comparable
        class Comparer : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                var c1 = x as IComparable;
                var c2 = y as IComparable;
                // Comparable values of different types can still throw in CompareTo, for example
                // int against string.
                if (c1 != null && c2 != null)
                {
                    return c1.CompareTo(c2);
                }
                if (c1 == null && c2 == null) return 0;
                // Comparable items sort before non-comparable ones.
                if (c1 != null) return -1;
                return +1;
            }
        }
    }
}
