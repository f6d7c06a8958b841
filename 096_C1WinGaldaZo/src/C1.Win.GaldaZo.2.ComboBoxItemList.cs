using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.GaldaZo.Localization;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Collection of objects.
    /// </summary>
    [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
    public class ComboBoxItemList : List<object>
    {
        /// <summary>
        /// Adds an object to the ComboBoxItemList. 
        /// </summary>
        /// <param name="item">The object to be added to the end of the item list.</param>
        public new void Add(object item)
        {
            base.Add(item);
            OnListChanged();
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the item list. 
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to the end of the item list. 
        /// The collection itself cannot be null, but it can contain elements that are null.</param>
        public new void AddRange(IEnumerable<object> collection)
        {
            // Each change method compares counts before and after, so an empty range or a failed
            // change raises no event.
            int c = Count;
            base.AddRange(collection);
            if (Count != c)
            {
                OnListChanged();
            }
        }

        /// <summary>
        /// Removes all of the elements from the item list.
        /// </summary>
        public new void Clear()
        {
            int c = Count;
            base.Clear();
            if (Count != c)
            {
                OnListChanged();
                // Reports the range of removed indexes inclusively, from 0 to the old count minus
                // one, after the change event has been raised.
                OnRemoved(0, c - 1);
            }
        }

        /// <summary>
        /// Inserts an element into the item list at the specified index. 
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to be inserted.</param>
        public new void Insert(int index, object item)
        {
            int c = Count;
            base.Insert(index, item);
            if (Count != c)
            {
                OnListChanged();
            }
        }

        /// <summary>
        /// Inserts the elements of a collection into the item list at the specified index. 
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="collection">The collection whose elements should be inserted into the list. 
        /// The collection itself cannot be null, but it can contain elements that are null.</param>
        public new void InsertRange(int index, IEnumerable<object> collection)
        {
            int c = Count;
            base.InsertRange(index, collection);
            if (Count != c)
            {
                OnListChanged();
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the item list. 
        /// </summary>
        /// <param name="item">The object to remove from the item list.
        /// The value can be null for reference types.</param>
        public new bool Remove(object item)
        {
            int c = Count;
            // The event is raised in the finally block, so it fires only when the count really
            // dropped, and the result is still returned.
            try
            {
                return base.Remove(item);
            }
            finally
            {
                if (Count != c)
                {
                    OnListChanged();
                }
            }
        }

        /// <summary>
        /// Removes all the elements that match the conditions defined by the specified predicate. 
        /// </summary>
        /// <param name="match">The System.Predicate`1 delegate that defines the conditions of the elements to remove. </param>
        public new int RemoveAll(Predicate<object> match)
        {
            int c = Count;
            try
            {
                return base.RemoveAll(match);
            }
            finally
            {
                if (Count != c)
                {
                    OnListChanged();
                }
            }
        }

        /// <summary>
        /// Removes the item list element at the specified index. 
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public new void RemoveAt(int index)
        {
            int c = Count;
            base.RemoveAt(index);
            if (Count != c)
            {
                OnListChanged();
                // Reports a single removed index as a range that starts and ends at that index.
                OnRemoved(index, index);
            }
        }

        /// <summary>
        /// Removes a range of elements from the item list. 
        /// </summary>
        /// <param name="index">The zero-based starting index of the range of elements to remove.</param>
        /// <param name="count">The number of elements to remove.</param>
        public new void RemoveRange(int index, int count)
        {
            int c = Count;
            base.RemoveRange(index, count);
            if (Count != c)
            {
                OnListChanged();
                // The end index here is index plus count minus one, the last removed element,
                // like the inclusive ranges reported by Clear and RemoveAt.
                OnRemoved(index, index + count - 1);
            }
        }

        private EventHandler _list_changed;

        /// <summary>
        /// Raised when the contents of the list changed.
        /// </summary>
        public event EventHandler ListChanged
        {
            // The handler is updated lock-free: it retries the compare-and-swap until no other
            // thread has replaced the delegate between the read and the write.
            add
            {
                EventHandler tmp = _list_changed;
                EventHandler tmp2;
                do
                {
                    tmp2 = tmp;
                    EventHandler tmp3 = (EventHandler)Delegate.Combine(tmp2, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _list_changed, tmp3, tmp2);
                } while (tmp != tmp2);
            }
            remove
            {
                EventHandler tmp = _list_changed;
                EventHandler tmp2;
                do
                {
                    tmp2 = tmp;
                    EventHandler tmp3 = (EventHandler)Delegate.Remove(tmp2, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _list_changed, tmp3, tmp2);
                } while (tmp != tmp2);
            }
        }

        /// <summary>
        /// Raises the ListChanged event.
        /// </summary>
        protected virtual void OnListChanged()
        {
            // Reads the field once for the check and again for the call, so a handler removed in
            // between on another thread can leave it null.
            if (_list_changed != null)
            {
                _list_changed(this, new EventArgs());
            }
        }

        private ListEventHandler _removed;

        internal event ListEventHandler Removed
        {
            add
            {
                ListEventHandler tmp = _removed;
                ListEventHandler tmp2;
                do
                {
                    tmp2 = tmp;
                    ListEventHandler tmp3 = (ListEventHandler)Delegate.Combine(tmp2, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _removed, tmp3, tmp2);
                } while (tmp != tmp2);
            }
            remove
            {
                ListEventHandler tmp = _removed;
                ListEventHandler tmp2;
                do
                {
                    tmp2 = tmp;
                    ListEventHandler tmp3 = (ListEventHandler)Delegate.Remove(tmp2, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _removed, tmp3, tmp2);
                } while (tmp != tmp2);
            }
        }

        /// <summary>
        /// Internal removal notification carrying the range of removed indexes; it is not raised by
        /// Remove or RemoveAll.
        /// </summary>
        internal void OnRemoved(int from, int to)
        {
            if (_removed != null)
            {
                _removed(this, new ListEventArgs(from, to));
            }
        }
    }
}
