/*
 * Extends ObservableCollection so that a run of changes made between BeginUpdate and EndUpdate is
 * reported as one notification. A nesting counter suppresses every CollectionChanged and
 * PropertyChanged while it is above zero, and records that something was suppressed. The outermost
 * EndUpdate then raises Count, Item[] and a Reset.
 */
namespace C1.Xaml.Calendar
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;

    /// <summary>
    /// Class for deferring methods of ObservableCollection class.
    /// </summary>
    /// <typeparam name="T">The type of collection item.</typeparam>
    public class DeferrableObservableCollection<T> : ObservableCollection<T>
    {
        const string IndexerName = "Item[]";

        private int _updateCounter;
        private bool _hasDeferredChanges;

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
                // Example: BeginUpdate twice, then three adds, then EndUpdate once raises nothing;
                // the second EndUpdate raises one Reset. If nothing was suppressed, nothing is
                // raised. Extra EndUpdate calls at zero are ignored.
                if (_updateCounter == 0 && _hasDeferredChanges)
                {
                    _hasDeferredChanges = false;
                    // Calls the base raisers directly, bypassing the deferring overrides below.
                    base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                    base.OnPropertyChanged(new PropertyChangedEventArgs(IndexerName));
                    base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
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

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
            }
            else
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
            }
            else
            {
                base.OnPropertyChanged(e);
            }
        }
    }
}
