using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Represents a collection that notifies listeners of dynamic changes.
    /// </summary>
    /// <typeparam name="T">Generic type parameter.</typeparam>
    public class ReentrantObservableCollection<T> : Collection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Binding listeners treat this name as a change to the indexer.
        /// </summary>
        private const string IndexerName = "Item[]";

        /// <summary>
        /// This is a nesting depth for BeginUpdate/EndUpdate pairs. Notices are raised only at
        /// zero, and _hasDeferredChanges records whether any were held back.
        /// </summary>
        private int _updateCounter;
        private bool _hasDeferredChanges;

        /// <summary>
        /// Occurs when an item is added, removed, changed, moved, or the entire collection is refreshed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        protected event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event itself is protected, so outside code can subscribe only through
        /// INotifyPropertyChanged. This accessor forwards to it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }

        /// <summary>
        /// Defers firing any notifications until <see cref="EndUpdate"/> is called.
        /// </summary>
        public void BeginUpdate()
        {
            _updateCounter++;
        }

        /// <summary>
        /// Ends deferring of notifications and raises a final notification if any are pending.
        /// </summary>
        public void EndUpdate()
        {
            // An unmatched EndUpdate is ignored. After the last one, one Count/Item[] pair and one
            // Reset stand in for every change held back.
            if (_updateCounter > 0)
            {
                _updateCounter--;
                if (_updateCounter == 0 && _hasDeferredChanges)
                {
                    _hasDeferredChanges = false;

                    // fire all deferred notifications
                    OnPropertyChanged();
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// Gets whether the collection is currently being updated.
        /// </summary>
        public bool InUpdate
        {
            get
            {
                return _updateCounter > 0;
            }
        }

        /// <summary>
        /// Raises a <see cref="CollectionChanged"/> event or defers raising it until <see cref="EndUpdate"/> is called.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // defer raising collection changed
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }

            // raise collection changed
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises a PropertyChanged event or defers raising it until <see cref="EndUpdate()"/> is called.
        /// </summary>
        private void OnPropertyChanged()
        {
            // defer raising property changed(s)
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }

            // raise property changed(s)
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Both names are raised because the callers add or remove items, which changes
                // Count as well as the indexer.
                handler(this, new PropertyChangedEventArgs("Count"));
                handler(this, new PropertyChangedEventArgs(IndexerName));
            }
        }

        /// <summary>
        /// This single-name variant is used where Count stays the same, as in SetItem and MoveItem.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }

            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        #region protected overrides

        /// <summary>
        /// Removes the element at a specified index from the <see cref="ReentrantObservableCollection{T}"/>.
        /// </summary>
        /// <param name="index">Zero-based index of element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal because the Remove notice needs it together with its
            // old index.
            T removedItem = this[index];
            base.RemoveItem(index);
            OnPropertyChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
        }

        /// <summary>
        /// Clears all elements from the <see cref="ReentrantObservableCollection{T}"/>.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing an empty collection raises nothing.
            if (Count > 0)
            {
                base.ClearItems();
                OnPropertyChanged();
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Replaces the item at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index of element to replace.</param>
        /// <param name="item">New item.</param>
        protected override void SetItem(int index, T item)
        {
            // The original item is kept for the Replace notice, which carries both the new and the
            // old item.
            T originalItem = this[index];
            base.SetItem(index, item);

            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, originalItem, index));
        }

        /// <summary>
        /// Adds an element at the specified index to the <see cref="ReentrantObservableCollection{T}"/>.
        /// </summary>
        /// <param name="index">Zero-based index at which item is added.</param>
        /// <param name="item">Item to add.</param>
        protected override void InsertItem(int index, T item)
        {
            // Count, Item[] and Add are all raised, or all deferred together while an update is
            // open.
            base.InsertItem(index, item);
            OnPropertyChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Moves an element at an index to another index.
        /// </summary>
        /// <param name="oldIndex">The old position index.</param>
        /// <param name="newIndex">The new position index.</param>
        public void Move(int oldIndex, int newIndex)
        {
            MoveItem(oldIndex, newIndex);
        }

        /// <summary>
        /// Moves an element at an index to another index.
        /// </summary>
        /// <param name="oldIndex">The old position index.</param>
        /// <param name="newIndex">The new position index.</param>
        protected virtual void MoveItem(int oldIndex, int newIndex)
        {
            T removedItem = this[oldIndex];

            // Calling the base methods skips this class's RemoveItem and InsertItem, so a move
            // raises no Remove or Add notices. newIndex applies to the list after the item has
            // been taken out.
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, removedItem);
            OnPropertyChanged(IndexerName);
            // A move is reported as a Reset, not a Move, so listeners rebuild from the whole list.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion
    }
}
