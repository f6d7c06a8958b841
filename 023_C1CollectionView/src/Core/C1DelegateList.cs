// Written for the build from its callers: the C1.Core read-only list whose items are computed on
// demand by a delegate; the views hand it as NewItems/OldItems of their change notifications.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Core
{
    /// <summary>
    /// Read-only list whose count and items come from delegates.
    /// </summary>
    public class C1DelegateList<T> : IReadOnlyList<T>, IList
    {
        private readonly Func<int> _count;
        private readonly Func<int, T> _getItem;

        public C1DelegateList(int count, Func<int, T> getItem) : this(() => count, getItem) { }

        public C1DelegateList(Func<int> getCount, Func<int, T> getItem)
        {
            _count = getCount;
            _getItem = getItem;
        }

        public C1DelegateList(IReadOnlyList<T> list) : this(() => list.Count, index => list[index]) { }

        public C1DelegateList(IList list) : this(() => list.Count, index => (T)list[index]) { }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return _getItem(index);
            }
        }

        public int Count => _count();

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        object IList.this[int index] { get => this[index]; set => throw new NotSupportedException(); }
        bool IList.IsReadOnly => true;
        bool IList.IsFixedSize => true;
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;
        int IList.Add(object value) => throw new NotSupportedException();
        void IList.Clear() => throw new NotSupportedException();
        bool IList.Contains(object value) => ((IList)this).IndexOf(value) >= 0;
        int IList.IndexOf(object value)
        {
            for (int i = 0; i < Count; i++)
            {
                if (Equals(this[i], value))
                    return i;
            }
            return -1;
        }
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
        void IList.RemoveAt(int index) => throw new NotSupportedException();
        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }
    }
}
