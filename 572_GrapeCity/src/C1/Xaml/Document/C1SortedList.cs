/*
 * Keeps values ordered by key in two parallel lists that share indexes, using binary search to
 * find a key or its insertion point. Add inserts into both lists at that point and rejects
 * duplicate keys, and enumeration yields the values in ascending key order.
 */
using System;
using System.Collections.Generic;

namespace C1.Xaml.Document
{
    public class C1SortedList<TKey, TValue> : IEnumerable<TValue>
        where TKey : IComparable<TKey>
    {
        List<TKey> _keys = new List<TKey>();
        List<TValue> _values = new List<TValue>();

        /// <summary>
        /// Returns true with the match index, or false with the insertion index. For keys [2,5,9]
        /// and key 6: mid 1 (5&lt;6) sets left=2, mid 2 (9&gt;6) sets right=1, the loop ends, and
        /// index is 2.
        /// </summary>
        private bool FindIndex(TKey key, out int index)
        {
            if (_keys.Count <= 0)
            {
                index = 0;
                return false;
            }
            int left = 0;
            int right = _keys.Count - 1;
            do
            {
                index = (right - left) / 2 + left;
                int result = _keys[index].CompareTo(key);
                if (result == 0) return true;
                else if (result < 0) left = index + 1;
                else right = index - 1;
            } while (left <= right);
            index = left;
            return false;
        }
        public int Add(TKey key, TValue value)
        {
            int index;
            // A duplicate key throws before either list changes.
            if (FindIndex(key, out index))
                throw new Exception(string.Format("Value with key [{0}] already exists.", key));
            _keys.Insert(index, key);
            _values.Insert(index, value);
            return index;
        }
        public bool TryGetValue(TKey key, out TValue value)
        {
            int index;
            if (FindIndex(key, out index))
            {
                value = _values[index];
                return true;
            }
            value = default(TValue);
            return false;
        }
        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }
        public int Count { get { return _keys.Count; } }
        IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
        {
            return _values.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }
}
