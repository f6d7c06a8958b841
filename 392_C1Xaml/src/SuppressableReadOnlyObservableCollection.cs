using Windows.Foundation.Collections;

namespace C1.Xaml
{
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A ReadOnlyObservableCollection which attached to given ObservableCollection
    /// and provides ability to suppress and resume events when the list is changed.
    /// </summary>
    internal class SuppressableReadOnlyObservableCollection<T> : ReadOnlyObservableCollection<T>, IObservableVector<T>
    {
        /// <summary>
        /// Suppression calls nest; notifications resume only when the counter drops back to zero.
        /// </summary>
        private int _suppressCounter;
        //Indicates whether any event firing was suppressed since last resume action.
        private bool _pendingNotifications;
        //Whether to generate only single notification since resume
        private bool _singleNotificationMode;
        private NotifyCollectionChangedEventArgs _singleNotificationArgs;
        
        /// <summary>
        /// Initializes a new instance of 
        /// the <see cref="SuppressableReadOnlyObservableCollection{T}"/> class.
        /// </summary>
        /// <param name="baseCollection">The base collection.</param>
        public SuppressableReadOnlyObservableCollection(ObservableCollection<T> baseCollection) : base(baseCollection)
        {
        }

        /// <summary>
        /// Suppresses the notifications until <see cref="ResumeNotifications()"/>
        /// will be called.
        /// </summary>
        public void SuppressNotifications()
        {
            SuppressNotifications(false);
        }

        /// <summary>
        /// Suppresses the notifications until <see cref="ResumeNotifications()"/>
        /// will be called.
        /// </summary>
        ///<param name="singleNotificationMode">
        ///Allows generate only single change notification which will indicate Reset collection change
        /// or single Replace notification if it was single Replace change from the last resume
        ///</param>
        public void SuppressNotifications(bool singleNotificationMode)
        {
            // Only the outermost suppress sets the mode. A nested non-single request turns single
            // mode off for the whole batch.
            if(_suppressCounter == 0)
             {
                _singleNotificationMode = singleNotificationMode;
                _singleNotificationArgs = null;
            }
            //Turn off singleNotificationMode if it isn't requested.
            else if(!singleNotificationMode)
            {
                _singleNotificationMode = false;
            }

            _suppressCounter++;
        }

        /// <summary>
        /// Resumes raising events after suppressions.
        /// </summary>
        public void ResumeNotifications()
        {
            // Nothing is raised unless a change arrived while suppressed. If more resumes than
            // suppresses occur, the counter goes negative and later suppress calls do not take
            // effect until it recovers.
            if (--_suppressCounter <= 0 && _pendingNotifications)
            {
                _pendingNotifications = false;
                NotifyCollectionChangedEventArgs args;
                if (_singleNotificationMode)
                {
                    args = _singleNotificationArgs;
                    _singleNotificationArgs = null;
                    _singleNotificationMode = false;
                }
                else
                {
                    // Without single mode, any batch of changes is reported as one Reset.
                    args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                }
                OnCollectionChanged(args);
            }
        }

        /// <summary>
        /// Gets whether the notifications are suppressed.
        /// </summary>
        public bool IsNotificationSuppressed
        {
            get { return _suppressCounter > 0; }
        }

        /// <summary>
        /// Raises the <see cref="E:CollectionChanged"/> event.
        /// </summary>
        /// <param name="args">The instance containing the event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (IsNotificationSuppressed)
            {
                _pendingNotifications = true;

                if (_singleNotificationMode)
                {
                    // The first change is kept as is; a second change during the batch collapses
                    // everything to Reset.
                    _singleNotificationArgs = _singleNotificationArgs == null ? args : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                }
            }
            else
            {
                base.OnCollectionChanged(args);
                // The same change is raised again as a WinRT vector change for IObservableVector
                // listeners.
                OnVectorChanged(args.AsVectorChanged());
            }
        }

        protected virtual void OnVectorChanged(IVectorChangedEventArgs e)
        {
            VectorChanged?.Invoke(this, e);
        }

        public event VectorChangedEventHandler<T> VectorChanged;
    }
}
