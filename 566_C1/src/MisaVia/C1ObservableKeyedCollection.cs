using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Specialized;

namespace C1.MisaVia
{
    /// <summary>
    /// Provides generic collection suitable for sorted and fast searchable storage.
    /// </summary>
    /// <typeparam name="TKey">Type of the key.</typeparam>
    /// <typeparam name="TItem">Type the item.</typeparam>
    public abstract class C1ObservableKeyedCollection<TKey, TItem> : KeyedCollection<TKey, TItem>, INotifyCollectionChanged
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ObservableKeyedCollection{TKey, TItem}"/> class.
        /// </summary>
        protected C1ObservableKeyedCollection()
            : this(null, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ObservableKeyedCollection{TKey, TItem}"/> class.
        /// </summary>
        /// <param name="comparer">The implementation of the <see cref="T:System.Collections.Generic.IEqualityComparer`1"/> generic interface to use when comparing keys, or null to use the default <see cref="T:System.Collections.Generic.EqualityComparer`1"/> for the type of the key.</param>
        protected C1ObservableKeyedCollection(IEqualityComparer<TKey> comparer)
            : this(comparer, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ObservableKeyedCollection{TKey, TItem}"/> class.
        /// </summary>
        /// <param name="comparer">The implementation of the <see cref="T:System.Collections.Generic.IEqualityComparer`1"/> generic interface to use when comparing keys, or null to use the default <see cref="T:System.Collections.Generic.EqualityComparer`1"/> for the type of the key.</param>
        /// <param name="dictionaryCreationThreshold">The number of elements the collection can hold without creating a lookup dictionary (0 creates the lookup dictionary when the first item is added), or -1 to specify that a lookup dictionary is never created.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="dictionaryCreationThreshold"/> is less than -1.</exception>
        protected C1ObservableKeyedCollection(IEqualityComparer<TKey> comparer, int dictionaryCreationThreshold)
            : base(comparer, dictionaryCreationThreshold)
        {
        }
        #endregion

        #region INotifyCollectionChanged Members

        private NotifyCollectionChangedEventHandler _collectionChangedHandler;

        /// <summary>
        /// Handlers are combined and removed with a compare-and-swap retry loop, so concurrent
        /// subscribers never lose each other's changes.
        /// </summary>
        private event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                NotifyCollectionChangedEventHandler oldHandler;
                NotifyCollectionChangedEventHandler currentHandler = _collectionChangedHandler;
                do
                {
                    oldHandler = currentHandler;
                    NotifyCollectionChangedEventHandler newHandler = (NotifyCollectionChangedEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _collectionChangedHandler, newHandler, oldHandler);
                } while (currentHandler != oldHandler);

            }
            remove
            {
                NotifyCollectionChangedEventHandler oldHandler;
                NotifyCollectionChangedEventHandler currentHandler = _collectionChangedHandler;
                do
                {
                    oldHandler = currentHandler;
                    NotifyCollectionChangedEventHandler newHandler = (NotifyCollectionChangedEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _collectionChangedHandler, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// The public interface event forwards to the private event, so subscription works only
        /// through INotifyCollectionChanged.
        /// </summary>
        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add
            {
                CollectionChanged += value;
            }
            remove
            {
                CollectionChanged -= value;
            }
        }

        /// <summary>
        /// Removes the item at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"/> is less than zero.-or-<paramref name="index"/> is equal to or greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.</exception>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal so the Remove notification can carry it with its
            // former index.
            var oldItem = base[index];
            base.RemoveItem(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, index));
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert. The value can be null for reference types.</param>
        /// <exception cref="T:System.NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"/> is less than zero.-or- <paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.</exception>
        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index. The value can be null for reference types.</param>
        /// <exception cref="T:System.NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index"/> is less than zero.-or-<paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.</exception>
        protected override void SetItem(int index, TItem item)
        {
            var oldItem = base[index];
            base.SetItem(index, item);
            // The Replace notification carries the new item, then the old one, with the shared
            // index.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">The collection is read-only.</exception>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clear raises a single Reset event with no item list, so listeners must rebuild their
            // state from the collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        #endregion

        #region Protected

        /// <summary>
        /// Collection Changed event handler.
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // This raises the event with the handler field read at the moment of the check.
            if (_collectionChangedHandler != null)
            {
                _collectionChangedHandler(this, e);
            }
        }
        #endregion
    }
}
