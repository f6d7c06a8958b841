using System.Collections.Generic;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Represents a sorted index list.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class IndexList<T> : List<T>, IIndexList
    {
        /// <summary>
        /// Creates a new instance of the <see cref="IndexList&lt;T&gt;"/> class.
        /// </summary>
        public IndexList()
        {

        }

        bool InsertItem(T item)
        {
            // A negative result is the bitwise complement of the insertion point that keeps the
            // list sorted.
            int index = BinarySearch(item);
            if (index >= 0)
            {
                // Duplicates are rejected; the return value reports whether the item was added.
                return false;
            }
            index = ~index;
            Insert(index, item);
            return true;
        }

        #region IIndexList Members

        /// <summary>
        /// Inserts an item to the sorted list.
        /// </summary>
        /// <param name="item"></param>
        public bool InsertItem(object item)
        {
            // The cast throws InvalidCastException if the item is not a T.
            return InsertItem((T)item);
        }

        #endregion
    }
}
