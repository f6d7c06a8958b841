/*
 * Collects the items the grid currently shows and answers ordered queries about them. The caller
 * clears the set, then adds each shown item. Each add drops the sorted cache, and Items rebuilds
 * it by the index function on its next read. The first and last visible indexes cover only
 * non-frozen items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.DataGrid
{
    internal class DataGridVisibleItems<T>
    {
        private T[] _orderedVisibleItems;

        private List<T> _visibleItems = new List<T>();

        private int _firstVisibleItem = -1;
        private int _lastVisibleItem = -1;

        private Func<T, int> _index;
        private Func<T, bool> _isFrozen;

        public DataGridVisibleItems(Func<T, int> index, Func<T, bool> isFrozen)
        {
            _index = index;
            _isFrozen = isFrozen;
        }

        public int FirstVisibleItem
        {
            get
            {
                // After a clear with no non-frozen item added, the MaxValue and MinValue sentinels
                // both come out as -1.
                return _firstVisibleItem != int.MaxValue && _firstVisibleItem >= 0 ? _firstVisibleItem : -1;
            }
        }

        public int LastVisibleItem
        {
            get
            {
                return _lastVisibleItem >= 0 ? _lastVisibleItem : -1;
            }
        }
        internal int GetIndexFromItem(T item)
        {
            // Binary search over the sorted Items by index; returns the position in that array, or
            // a negative complement when no item has that index.
            return Array.BinarySearch(Items, item, new Comparer() { parent = this});
        }

        public T[] Items
        {
            get
            {
                if (_orderedVisibleItems == null)
                {
                    _orderedVisibleItems = _visibleItems.OrderBy(_index).ToArray();
                }
                return _orderedVisibleItems;
            }
        }
        private class Comparer : IComparer<T>
        {
            public DataGridVisibleItems<T> parent;
            public int Compare(T x, T y)
            {
                return parent._index(x).CompareTo(parent._index(y));
            }
        }
        public bool HasItems
        {
            get
            {
                return _visibleItems.Count > 0;
            }
        }

        internal void ClearVisibleItems()
        {
            _orderedVisibleItems = null;
            _visibleItems.Clear();
            // The sentinels let the first Math.Min and Math.Max take any real index; for example,
            // adding non-frozen items with indexes 5 then 3 gives first 3 and last 5.
            _firstVisibleItem = int.MaxValue;
            _lastVisibleItem = int.MinValue;
        }

        internal void AddVisibleItem(T item)
        {
            _orderedVisibleItems = null;
            _visibleItems.Add(item);

            if (!_isFrozen(item))
            {
                var index = _index(item);
                _firstVisibleItem = Math.Min(_firstVisibleItem, index);
                _lastVisibleItem = Math.Max(_lastVisibleItem, index);
            }
        }
    }
}
