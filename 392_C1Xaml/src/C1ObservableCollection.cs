/*
 * Wraps a Collection<T> so that every insert, set, remove and clear made through its overrides
 * raises two events around the edit. CollectionChanging fires before the underlying list is
 * altered and CollectionChanged fires after, and both receive the same args object. ResetItems
 * replaces the whole contents as a single Reset, so listeners get one pair of events rather than
 * one per item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace C1.Xaml
{
    internal class C1ObservableCollection<T> : Collection<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// CollectionChanging uses the same handler type as CollectionChanged, so a handler can
        /// inspect the pending change while the old contents are still in place.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanging;
        private void OnCollectionChanging(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanging != null)
            {
                CollectionChanging(this, e);
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        public void ResetItems(IEnumerable<T> newItems)
        {
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanging(args);

            base.ClearItems();
            foreach (var newItem in newItems)
            {
                // Calling the base insert skips the override, so no Add events fire for individual
                // items. Appending at Count keeps the input order.
                base.InsertItem(Count, newItem);
            }

            OnCollectionChanged(args);
        }

        protected override void ClearItems()
        {
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanging(args);

            base.ClearItems();

            OnCollectionChanged(args);
        }

        protected override void InsertItem(int index, T item)
        {
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
            OnCollectionChanging(args);

            base.InsertItem(index, item);

            OnCollectionChanged(args);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read first because the Remove args must carry it, and it is gone once
            // base.RemoveItem runs.
            var item = base[index];
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index);
            OnCollectionChanging(args);

            base.RemoveItem(index);

            OnCollectionChanged(args);
        }

        protected override void SetItem(int index, T item)
        {
            var originalItem = base[index];
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, originalItem, index);
            OnCollectionChanging(args);
            
            base.SetItem(index, item);

            OnCollectionChanged(args);
        }
    }
}
