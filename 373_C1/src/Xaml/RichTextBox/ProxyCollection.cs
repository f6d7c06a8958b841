/*
 * Presents only the elements of type T from a shared list of text elements as a list of their own,
 * and leaves other elements in place. Reads filter the underlying list again on each call. Indices
 * count T elements only and are mapped back to underlying positions before inserts, removals and
 * assignments. Add appends to the end of the underlying list. The non-generic IList members skip
 * values that are not T without raising an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    public class ProxyCollection<T> : IList, IList<T> where T : C1TextElement
    {
        private IList<C1TextElement> _list;

        internal ProxyCollection(IList<C1TextElement> list)
        {
            _list = list;
        }

        public int IndexOf(T item)
        {
            var i = 0;
            foreach (var b in EnumerateT())
            {
                // The casts to object make this a reference comparison, so an equal but distinct
                // element is not found.
                if ((object)b == (object)item)
                {
                    return i;
                }
                i++;
            }

            return -1;
        }

        public void Insert(int index, T item)
        {
            _list.Insert(TransformIndex(index), item);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(TransformIndex(index));
        }

        public T this[int index]
        {
            // Indexed reads and Count walk the filtered sequence, so each access scans the
            // underlying list from the start.
            get => EnumerateT().ElementAt(index);
            set => _list[TransformIndex(index)] = value;
        }

        public void Add(T item)
        {
            _list.Add(item);
        }

        public void Clear()
        {
            // When every element is T, the whole list is cleared at once. Otherwise only the T
            // elements are removed, one by one, taking them from a snapshot so that the underlying
            // list is not changed while it is being enumerated.
            if (_list.All(e => e is T))
            {
                _list.Clear();
                return;
            }
            foreach (var item in EnumerateT().ToList())
            {
                _list.Remove(item);
            }
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            EnumerateT().ToList().CopyTo(array, arrayIndex);
        }

        public int Count => EnumerateT().Count();

        public bool IsReadOnly => _list.IsReadOnly;

        public bool Remove(T item)
        {
            return _list.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return EnumerateT().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<T> EnumerateT()
        {
            return _list.Where(el => el is T).Cast<T>();
        }

        /// <summary>
        /// Counts T elements to map an index to its underlying position; with [P, T0, P, T1], index
        /// 1 maps to 3. An index past the last T lands beyond the underlying count by the
        /// remainder, so an index equal to Count gives the underlying count and Insert appends.
        /// </summary>
        private int TransformIndex(int index)
        {
            var i = 0;
            foreach (var element in _list)
            {
                if (element is T)
                {
                    if (index == 0)
                    {
                        return i;
                    }
                    index--;
                }
                i++;
            }
            return _list.Count + index;
        }

        #region IList Implementation

        int IList.Add(object value)
        {
            if (value is T)
            {
                Add((T)value);
            }
            // Returns the last T index even when the value was not T and nothing was added.
            return Count - 1;
        }

        public bool Contains(object value)
        {
            return value is T && Contains((T)value);
        }

        public int IndexOf(object value)
        {
            if (value is T)
            {
                return IndexOf((T)value);
            }
            return -1;
        }

        public void Insert(int index, object value)
        {
            if (value is T)
            {
                Insert(index, (T)value);
            }
        }

        public bool IsFixedSize => false;

        public void Remove(object value)
        {
            if (value is T)
            {
                Remove((T)value);
            }
        }

        object IList.this[int index]
        {
            get => this[index];
            set
            {
                if (value is T)
                {
                    this[index] = (T)value;
                }
            }
        }

        public void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            for (var i = 0; i < Count; i++)
            {
                array.SetValue(this[i], index + i);
            }
        }

        public bool IsSynchronized => false;
        public object SyncRoot => null;

        #endregion
    }
}
