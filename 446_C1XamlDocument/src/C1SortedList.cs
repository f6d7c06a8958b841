/*
 * Keeps values ordered by key in two parallel lists that always share indexes. Binary search
 * serves both lookup and insertion, and enumeration yields the values in ascending key order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.Document
{
    public class C1SortedList<TKey, TValue> : IEnumerable<TValue> where TKey : IComparable<TKey>
    {
        /// <summary>
        /// Binary search that, on a miss, leaves index at the insertion point that keeps the keys
        /// sorted. For keys 2, 5, 9 and key 6: index 1 holds 5, less than 6, so l becomes 2; index
        /// 2 holds 9, greater than 6, so u becomes 1; the loop ends with index 2.
        /// </summary>
        bool FindIndex(TKey key, out int index)
        {
            if (_keys.Count <= 0)
            {
                index = 0;
                return false;
            }

            int l = 0;
            int u = _keys.Count - 1;
            do
            {
                index = (u - l) / 2 + l;
                var compare = _keys[index].CompareTo(key);
                if (compare == 0)
                    return true;
                if (compare < 0)
                    l = index + 1;
                else
                    u = index - 1;
            } while (l <= u);

            index = l;
            return false;
        }

        /// <summary>
        /// A duplicate key throws; otherwise the key and its value are inserted at the same index,
        /// which is returned.
        /// </summary>
        public int Add(TKey key, TValue value)
        {
            int index;
            if (FindIndex(key, out index))
            {
                throw new Exception(string.Format("Value with key [{0}] already exists.", key));
            }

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

        List<TKey> _keys = new List<TKey>();
        List<TValue> _values = new List<TValue>();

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
