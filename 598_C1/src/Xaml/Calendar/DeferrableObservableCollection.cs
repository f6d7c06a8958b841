using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Represents a collection that notifies listeners of dynamic changes, and can defer notifying changes until EndUpdate() is called.
    /// </summary>
    /// <typeparam name="T">Generic type parameter.</typeparam>
    public class DeferrableObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Binding listeners treat this name as a change to the indexer.
        /// </summary>
        private const string IndexerName = "Item[]";

        /// <summary>
        /// This is a nesting depth. Each BeginUpdate needs a matching EndUpdate, and held notices
        /// are released only when the depth is back at zero.
        /// </summary>
        private int _updateCounter;
        private bool _hasDeferredChanges;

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
            // An EndUpdate with no open BeginUpdate is ignored, so the counter never goes
            // negative.
            if (_updateCounter > 0)
            {
                _updateCounter--;
                if (_updateCounter == 0 && _hasDeferredChanges)
                {
                    // The details of the held changes are dropped. Listeners get Count, Item[] and
                    // a single Reset, however many changes were deferred.
                    _hasDeferredChanges = false;

                    // fire all notifications we could be holding off
                    base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                    // These calls go to the base methods directly. At depth zero the overrides
                    // would pass them through anyway.
                    base.OnPropertyChanged(new PropertyChangedEventArgs(IndexerName));
                    base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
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
        /// Raises a <see cref="ObservableCollection{T}.CollectionChanged"/> event or defers raising it until <see cref="EndUpdate"/> is called.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updateCounter > 0)
            {
                // Only the fact that something changed is kept; e is discarded.
                _hasDeferredChanges = true;
                return;
            }
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Raises a PropertyChanged event or defers raising it until <see cref="EndUpdate"/> is called.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }
            base.OnPropertyChanged(e);
        }
    }
}
