/*
 * Presents a typed, filtered view of a shared list of text elements, in which only the elements
 * that are T can be seen and every index counts only those. Reads filter the underlying list again
 * on each call. Writes go straight to the list through TransformIndex, which maps a view index to
 * a list position, so elements of other types keep their places between the view's items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.RichTextBox.Documents
{
    public class ProxyCollection<T> : IList<T>, IList where T : C1TextElement
    {
        /// <summary>
        /// Held by reference, so a change made through the view or elsewhere shows up at once in
        /// both.
        /// </summary>
        private IList<C1TextElement> _list;

        internal ProxyCollection(IList<C1TextElement> list)
        {
            _list = list;
        }

        #region IList<T>
        /// <summary>
        /// Compares by reference; the position counts only T elements, so it can be smaller than
        /// the item's place in the underlying list.
        /// </summary>
        public int IndexOf(T item)
        {
            int n = 0;
            foreach (var el in EnumerateT())
            {
                if (el == item)
                    return n;
                n++;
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
            get
            {
                // ElementAt walks the filtered sequence, so indexed reads and Count take time
                // linear in the length of the underlying list.
                return EnumerateT().ElementAt(index);
            }
            set
            {
                _list[TransformIndex(index)] = value;
            }
        }
        #endregion

        #region ICollection<T>
        public void Add(T item)
        {
            _list.Add(item);
        }

        public void Clear()
        {
            // optimization for common case
            if (_list.All(e => e is T))
            {
                _list.Clear();
                return;
            }

            // When the list also holds other elements, only the T ones are removed, taken from a
            // snapshot so the list is not changed while it is being enumerated.
            foreach (var el in EnumerateT().ToList())
                _list.Remove(el);
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            EnumerateT().ToList().CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return EnumerateT().Count(); }
        }

        public bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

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
        #endregion

        #region Helpers
        private IEnumerable<T> EnumerateT()
        {
            return _list.Where(el => el is T).Cast<T>();
        }

        /// <summary>
        /// Example: for the list [T, other, T], view index 1 passes the first T and the other
        /// element and returns list position 2.
        /// </summary>
        private int TransformIndex(int index)
        {
            int n = 0;
            foreach (var el in _list)
            {
                if (el is T)
                {
                    if (index == 0)
                        return n;
                    index--;
                }
                n++;
            }
            // Trace with [T, other, T] and index 2: both T's decrement it to 0 without a match, so
            // 3 + 0 is returned; each larger index lands that much further past the end.
            return _list.Count + index; // if index=Count, Insert will append to end
        }
        #endregion

        #region IList

        public int Add(object value)
        {
            if (value is T)
                Add((T) value);
            return Count - 1;
        }

        public bool Contains(object value)
        {
            return (value is T) && Contains((T) value);
        }

        public int IndexOf(object value)
        {
            if (value is T)
                return IndexOf((T) value);
            return -1;
        }

        public void Insert(int index, object value)
        {
            if (value is T)
                Insert(index, (T) value);
        }
        public bool IsFixedSize
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            if (value is T)
                Remove((T) value);
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // As in Add, Insert and Remove, a value that is not T is silently ignored.
            set { if (value is T) this[index] = (T)value; }
        }

        public void CopyTo(Array array, int index)
        {
            if (array == null)
                throw new ArgumentNullException("array");

            // Count and this[n] each filter the list again, so the copy walks the list on every
            // loop test and for every element.
            for (int n = 0; n < Count; n++)
                array.SetValue(this[n], index + n);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }
        #endregion

    }
}
