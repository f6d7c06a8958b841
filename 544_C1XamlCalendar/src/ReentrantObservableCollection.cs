/*
 * Implements an observable collection on top of Collection<T>, with its own CollectionChanged and
 * PropertyChanged events. It has no ObservableCollection<T> reentrancy guard, so handlers may
 * modify the collection while an event is being raised, and those nested changes raise their own
 * notifications synchronously. Each overridden mutator raises property notifications first, then
 * the collection notification. BeginUpdate and EndUpdate nest like a counter: while it is above
 * zero every notification is swallowed and remembered, and the outermost EndUpdate raises Count,
 * Item[] and a single Reset.
 */
namespace C1.Xaml.Calendar
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Class based on <see cref="System.Collections.ObjectModel.ObservableCollection{T}"/>
    /// which can be modified from PropertyChanged and CollectionChanged events handlers.
    /// </summary>
    /// <typeparam name="T">The type of collection items.</typeparam>
    public class ReentrantObservableCollection<T> : System.Collections.ObjectModel.Collection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        const string IndexerName = "Item[]";

        private int _updateCounter;
        private bool _hasDeferredChanges;

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                _collectionChanged += value;
            }
            remove
            {
                _collectionChanged -= value;
            }
        }

        private NotifyCollectionChangedEventHandler _collectionChanged;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        protected event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Routes the interface event to the protected event, so outside code subscribes only
        /// through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChanged += value;
            }
            remove
            {
                PropertyChanged -= value;
            }
        }

        /// <summary>
        /// Begins the update.
        /// </summary>
        public void BeginUpdate()
        {
            _updateCounter++;
        }

        /// <summary>
        /// Ends the update.
        /// </summary>
        public void EndUpdate()
        {
            if (_updateCounter > 0)
            {
                _updateCounter--;
                // The counter is zero at this point, so the calls below are raised instead of
                // being deferred again.
                if (_updateCounter == 0 && _hasDeferredChanges)
                {
                    _hasDeferredChanges = false;
                    OnPropertyChanged();
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        public bool InUpdate
        {
            get
            {
                return _updateCounter > 0;
            }
        }

        /// <summary>
        /// Raises the <see cref="ReentrantObservableCollection{T}.CollectionChanged"/> event with the specified arguments.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
            }
            else
            {
                if (_collectionChanged != null)
                {
                    _collectionChanged(this, e);
                }
            }
        }

        private void OnPropertyChanged()
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
            }
            else
            {
                if (PropertyChanged != null)
                {
                    // Both are raised for inserts, removals and clears, since those change the
                    // count as well as the indexed contents.
                    PropertyChanged(this, new PropertyChangedEventArgs("Count"));
                    PropertyChanged(this, new PropertyChangedEventArgs(IndexerName));
                }
            }
        }

        private void OnPropertyChanged(string propName)
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
            }
            else
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propName));
                }
            }
        }

        protected override void RemoveItem(int index)
        {
            // Checked only in debug builds.
            Debug.Assert(index >= 0 && index < Count);

            // Captured before removal so the Remove notification can carry the removed item and
            // its former index.
            T item = this[index];
            base.RemoveItem(index);

            OnPropertyChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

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

        protected override void SetItem(int index, T item)
        {
            Debug.Assert(index >= 0 && index < Count);

            T oldItem = this[index];
            base.SetItem(index, item);

            // Replacing an item leaves Count unchanged, so only Item[] is raised.
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
        }

        protected override void InsertItem(int index, T item)
        {
            Debug.Assert(index >= 0 && index <= Count);

            base.InsertItem(index, item);

            OnPropertyChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public void Move(int oldIndex, int newIndex)
        {
            MoveItem(oldIndex, newIndex);
        }

        protected virtual void MoveItem(int oldIndex, int newIndex)
        {
            Debug.Assert(oldIndex >= 0 && oldIndex < Count);
            Debug.Assert(newIndex >= 0 && newIndex < Count);

            T item = this[oldIndex];
            // Uses the base Collection<T> methods so the overridden RemoveItem and InsertItem do
            // not raise their own Remove and Add notifications. Example: [a, b, c] with Move(0, 2)
            // becomes [b, c] and then [b, c, a]. newIndex is checked against the count before the
            // removal.
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, item);

            OnPropertyChanged(IndexerName);
            // Reports the move as a Reset rather than a Move action, so listeners rebuild from the
            // whole list.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
