namespace C1.Xaml.Document
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.Contracts;
    using System.Linq;

    /// <summary>
    /// This class is used for internal purposes only.
    /// </summary>
    public class C1KeyedList<TKey, TItem> : IList<TItem> where TKey : IComparable<TKey> where TItem : IC1KeyedItem<TKey>
    {
        /// <summary>
        /// Items stay sorted ascending by GetKey() with no two equal keys; every lookup depends on
        /// this.
        /// </summary>
        List<TItem> _items = new List<TItem>();


        /// <summary>
        /// Returns true with the matching position, or false with the position where the key would
        /// be inserted.
        /// </summary>
        bool FindIndex(TKey key, out int index)
        {
            // An empty list gives insertion position 0, so the first Add puts the item at the
            // front.
            if (_items.Count <= 0)
            {
                index = 0;
                return false;
            }

            var loInd = 0; // smallest index
            var hiInd = _items.Count - 1; // biggest index
            do
            {
                // Midpoint is taken as half the distance added to the low end, so it never exceeds
                // the range; for example loInd 4 and hiInd 9 give 6.
                index = (hiInd - loInd) / 2 + loInd;
                var item = _items[index];
                var itemKey = item.GetKey();
                int cond = itemKey.CompareTo(key);

                if (cond == 0)
                {
                    return true;
                }
                else if (cond < 0)
                {
                    loInd = index + 1;  // index too small
                }
                else
                {
                    hiInd = index - 1; // index too big
                }
            } while (loInd <= hiInd);// the key was not found, this range contains no items

            // On a miss, loInd is where the key would go to keep the order; for keys 10, 20, 30
            // and key 25 this is 2.
            index = loInd;
            return false;
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        public TItem GetByIndex(int index)
        {
            return _items[index];
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        public int IndexOf(TItem item)
        {
            int index;
            // The match is by key, so a different item with an equal key yields that item's
            // position.
            if (FindIndex(item.GetKey(), out index))
            {
                return index;
            }
            return -1;
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        public int Add(TItem item)
        {
            int index;
            if (FindIndex(item.GetKey(), out index))
            {
                // The list is left unchanged when the key is already present.
                throw new Exception(string.Format("Value with key [{0}] already exists.", item.GetKey()));
            }

            // Inserting at the found position keeps the list sorted without re-sorting.
            _items.Insert(index, item);
            return index;
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        public bool TryGetValue(TKey key, out TItem item)
        {
            int index;
            if (FindIndex(key, out index))
            {
                item = _items[index];
                return true;
            }
            item = default(TItem);
            return false;
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        public void RemoveAt(int index)
        {
            // Removing keeps the remaining items in order.
            _items.RemoveAt(index);
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        #region IList<TItem> 

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        int IList<TItem>.IndexOf(TItem item)
        {
            return IndexOf(item);
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        void IList<TItem>.Insert(int index, TItem item)
        {
            // Inserting at a chosen position could break the key order, so it is refused.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        void IList<TItem>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        TItem IList<TItem>.this[int index]
        {
            get
            {
                return _items[index];
            }
            set
            {
                // Replacing an item could change the key at that position and break the order.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        void ICollection<TItem>.Add(TItem item)
        {
            Add(item);
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        void ICollection<TItem>.Clear()
        {
            Clear();
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        bool ICollection<TItem>.Contains(TItem item)
        {
            int index;
            // True for any stored item whose key equals this item's key.
            return FindIndex(item.GetKey(), out index);
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        void ICollection<TItem>.CopyTo(TItem[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        int ICollection<TItem>.Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        bool ICollection<TItem>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        bool ICollection<TItem>.Remove(TItem item)
        {
            int index;
            // Removes the item stored under this key, which may not be the same instance.
            if (FindIndex(item.GetKey(), out index))
            {
                RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
        {
            return (IEnumerator<TItem>)_items.GetEnumerator();
        }

        /// <summary>
        /// This method is used for internal purposes only.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)_items.GetEnumerator();
        }

        #endregion
    }
}
