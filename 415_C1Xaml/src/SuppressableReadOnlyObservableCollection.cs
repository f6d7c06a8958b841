/*
 * Presents an ObservableCollection as a read-only list that raises both the .NET CollectionChanged
 * event and a Windows Runtime VectorChanged event, and lets callers hold notifications back during
 * many changes. SuppressNotifications and ResumeNotifications are meant to be called in pairs.
 * They share a nesting counter, a pending flag and, in single-notification mode, the one stored
 * change. When the outermost pair closes, at most one notification is raised: the stored change if
 * exactly one happened in single mode, otherwise a Reset.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Windows.Foundation.Collections;

namespace C1.Xaml
{
    internal class SuppressableReadOnlyObservableCollection<T> : ReadOnlyObservableCollection<T>, IObservableVector<T>
    {
        /// <summary>
        /// Token table backing the WinRT-style VectorChanged event. The add accessor returns a
        /// registration token, and InvocationList is null while nobody is subscribed.
        /// </summary>
        readonly System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<VectorChangedEventHandler<T>> fq = new System.Runtime.InteropServices.WindowsRuntime.EventRegistrationTokenTable<VectorChangedEventHandler<T>>();
        int _suppressCounter = 0;
        bool _pendingNotifications;
        bool _singleNotificationMode;
        NotifyCollectionChangedEventArgs _singleNotificationArgs;

        public SuppressableReadOnlyObservableCollection(ObservableCollection<T> baseCollection)
            : base(baseCollection)
        {
        }

        /// <summary>
        /// Hides the base event, so handlers go into the token table and receive the converted
        /// vector arguments.
        /// </summary>
        public new event VectorChangedEventHandler<T> VectorChanged
        {
            add
            {
                return this.fq.AddEventHandler(value);
            }
            remove
            {
                fq.RemoveEventHandler(value);
            }
        }

        public void SuppressNotifications()
        {
            SuppressNotifications(false);
        }

        public void SuppressNotifications(bool singleNotificationMode)
        {
            // Only the outermost call chooses the mode. A nested call can switch single mode off
            // but never on, so any caller asking for full resets wins.
            if (_suppressCounter == 0)
            {
                _singleNotificationMode = singleNotificationMode;
                _singleNotificationArgs = null;
            }
            else if (!singleNotificationMode)
            {
                _singleNotificationMode = false;
            }
            _suppressCounter++;
        }

        public void ResumeNotifications()
        {
            _suppressCounter--;
            // The <= 0 test means an unmatched extra resume still flushes pending notifications
            // instead of leaving them held.
            if (_suppressCounter <= 0)
            {
                if (_pendingNotifications)
                {
                    _pendingNotifications = false;
                    NotifyCollectionChangedEventArgs args;

                    // Example: in single mode, one Add made while suppressed is replayed here as
                    // that Add; two or more changes were already collapsed into a Reset.
                    if (_singleNotificationMode)
                    {
                        args = this._singleNotificationArgs;
                        _singleNotificationArgs = null;
                        _singleNotificationMode = false;
                    }
                    else
                    {
                        args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    }

                    // The counter is no longer positive here, so this call takes the unsuppressed
                    // path and raises both events.
                    OnCollectionChanged(args);
                }
            }
        }

        public bool IsNotificationSuppressed
        {
            get { return _suppressCounter > 0; }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (IsNotificationSuppressed)
            {
                _pendingNotifications = true;
                // Outside single mode nothing is stored, because a Reset is raised on resume
                // anyway.
                if (_singleNotificationMode)
                {
                    if (_singleNotificationArgs == null)
                    {
                        _singleNotificationArgs = args;
                    }
                    else
                    {
                        //mark as batched changes
                        _singleNotificationArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    }
                }

                return;
            }
            base.OnCollectionChanged(args);
            // Raised after CollectionChanged; multi-item and move changes arrive here as a vector
            // reset.
            OnVectorChanged(MiscHelpers.AsVectorChanged(args));
        }

        protected virtual void OnVectorChanged(IVectorChangedEventArgs e)
        {
            if (fq.InvocationList != null)
            {
                fq.InvocationList(this, e);
            }
        }
    }
}
