/*
 * Watches a chart's items source and raises CollectionChanged when item properties change. A plain
 * IEnumerable is wrapped in a C1CollectionView, and the view's collection and property
 * notifications are subscribed. A source that already is an ICollectionView<object> is stored
 * without subscriptions. Items are hooked through AttachPropertyChangedEvent, unhooked when the
 * view reports them removed, and detached again by Dispose. Each property change is forwarded with
 * the source object as the sender, not this helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.CollectionView;

namespace C1.UWP.Chart
{
    internal class CollectionHelper : IDisposable
    { 

        private object _obj;
        private INotifyCollectionChanged _notifyingCollection;
        private INotifyPropertyChanged _notifyingProperty;
        private ICollectionView<object> _notifyingCollectionView;

        public event EventHandler CollectionChanged;

        public CollectionHelper(object obj)
        {
            _obj = obj;
            HandleNotification();
        }

        /// <summary>
        /// Setting a different reference resubscribes through HandleNotification; assigning the
        /// same object again does nothing.
        /// </summary>
        public object ItemsSource 
        {
            get
            {
                return _obj;
            }
            set
            {
                if (_obj != value)
                {
                    _obj = value;
                    HandleNotification();
                }
            }
        }

        private void AddNotification()
        {
            // A source that is neither a view nor enumerable leaves all three notification fields
            // null.
            _notifyingCollectionView = _obj as ICollectionView<object>;
            if (_notifyingCollectionView == null && _obj is System.Collections.IEnumerable)
            {
                var collection = _obj as System.Collections.IEnumerable;
                _notifyingCollectionView = new C1CollectionView<object>(collection);
                // The casts assume C1CollectionView implements both notification interfaces. The
                // instances are stored so RemoveNotification can unsubscribe the same objects.
                _notifyingCollection = (INotifyCollectionChanged)_notifyingCollectionView;
                _notifyingCollection.CollectionChanged += NotifyingCollection_CollectionChanged;
                _notifyingProperty = (INotifyPropertyChanged)_notifyingCollectionView;
                _notifyingProperty.PropertyChanged += NotifyingProperty_PropertyChanged;
            }
                
        }
        /// <summary>
        /// Unsubscribes from the stored view and clears it, so AddNotification watches the new
        /// source.
        /// </summary>
        private void RemoveNotification()
        {
            if (_notifyingCollectionView != null)
            {
                if (_notifyingCollection != null)
                {
                    _notifyingCollection.CollectionChanged -= NotifyingCollection_CollectionChanged;
                }

                if (_notifyingProperty != null)
                {
                    _notifyingProperty.PropertyChanged -= NotifyingProperty_PropertyChanged;
                }
                _notifyingCollection = null;
                _notifyingProperty = null;
                _notifyingCollectionView = null;
            }
        }

        private void FireCollectionChanged()
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(_obj, new EventArgs());
            }
        }

        /// <summary>
        /// Only Remove actions are handled here: removed items lose their property-changed hook.
        /// Adds, resets and replacements raise nothing, and new items are not attached
        /// automatically.
        /// </summary>
        void NotifyingCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach(var oldItem in e.OldItems)
                {
                    if((oldItem as INotifyPropertyChanged) != null)
                    {
                        DetachPropertyChangedEvent((INotifyPropertyChanged)oldItem);
                    }
                }
            }
           
        }

        void NotifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FireCollectionChanged();
        }

        public void AttachPropertyChangedEvent(INotifyPropertyChanged inp)
        {
            inp.PropertyChanged += NotifyingProperty_PropertyChanged;
        }

        public void DetachPropertyChangedEvent(INotifyPropertyChanged inp)
        {
            inp.PropertyChanged -= NotifyingProperty_PropertyChanged;
        }

        public void HandleNotification()
        {
            RemoveNotification();
            AddNotification();
        }

        /// <summary>
        /// Drops the view subscriptions. Then, when the source enumerates INotifyPropertyChanged
        /// items, it detaches the handler from each one. Removing a handler that was never attached
        /// has no effect, as with any C# event.
        /// </summary>
        public void Dispose()
        {
            RemoveNotification();
            if (_obj != null)
            {
                
                RemoveNotification();
                var colPropNotified = _obj as IEnumerable<INotifyPropertyChanged>;
                if (colPropNotified != null)
                {
                    foreach (var pcItem in colPropNotified)
                    {
                        DetachPropertyChangedEvent(pcItem);
                    }
                }
            }
        }

        
    }
}
