// Watches a chart's items source for collection and item changes; no Android file holds it: written as the
// Xamarin.Forms chart (191) has it, over the same data collection (324).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections;
using C1.DataCollection;

namespace C1.Android.Chart
{
    /// <summary>
    /// Events CollectionChanged and PropertyChanged of IEnumerable class and IDataCollection{object}
    /// </summary>
    class CollectionHelper : IDisposable
    {
        /// <summary>
        /// Raised with the source object as sender whenever a watched collection or item reports a
        /// property change.
        /// </summary>
        public event EventHandler CollectionChanged;

        object _obj;
        INotifyCollectionChanged _notifyingCollection;
        INotifyPropertyChanged _notifyingProperty;
        IDataCollection<object> _notifyingDataCollection;

        public CollectionHelper(object obj)
        {
            _obj = obj;
            HandleNotification();
        }

        public object ItemsSource
        {
            get { return _obj; }
            set
            {
                if (_obj != value)
                {
                    _obj = value;
                    HandleNotification();
                }
            }
        }

        void AddNotification()
        {
            // A source that already is IDataCollection<object> is stored without handlers; only a
            // plain IEnumerable is wrapped and subscribed. Null or non-enumerable sources get nothing.
            _notifyingDataCollection = (_obj as IDataCollection<object>);
            if (_notifyingDataCollection == null && _obj is IEnumerable)
            {
                IEnumerable ie = (_obj as IEnumerable);
                // Wrapping gives one object that reports both collection and property changes.
                _notifyingDataCollection = new C1.DataCollection.C1DataCollection<object>(ie);
                _notifyingCollection = _notifyingDataCollection;
                _notifyingCollection.CollectionChanged +=
                    new NotifyCollectionChangedEventHandler(NotifyingCollection_CollectionChanged);
                _notifyingProperty = _notifyingDataCollection as INotifyPropertyChanged;
                _notifyingProperty.PropertyChanged +=
                    new PropertyChangedEventHandler(NotifyingProperty_PropertyChanged);
            }
        }

        void RemoveNotification()
        {
            if (_notifyingDataCollection != null)
            {
                if (_notifyingCollection != null)
                {
                    // Removing through a new delegate works because delegates compare equal by
                    // target and method.
                    _notifyingCollection.CollectionChanged -=
                        new NotifyCollectionChangedEventHandler(NotifyingCollection_CollectionChanged);
                }
                if (_notifyingProperty != null)
                {
                    _notifyingProperty.PropertyChanged -=
                        new PropertyChangedEventHandler(NotifyingProperty_PropertyChanged);
                }
                _notifyingCollection = null;
                _notifyingProperty = null;
                _notifyingDataCollection = null;
            }
        }

        void FireCollectionChanged()
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(_obj, new EventArgs());
            }
        }

        void NotifyingCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            // Removed items are detached, so they stop raising CollectionChanged (items are attached
            // through AttachPropertyChangedEvent); every change of the collection is then passed on.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    foreach (var i in e.OldItems)
                    {
                        var npc = i as INotifyPropertyChanged;
                        if (npc != null)
                        {
                            DetachPropertyChangedEvent(npc);
                        }
                    }
                    break;
            }
            FireCollectionChanged();
        }

        void NotifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FireCollectionChanged();
        }

        /// <summary>
        /// Attaching the same item twice subscribes twice, so each change fires CollectionChanged
        /// twice; each detach removes one subscription.
        /// </summary>
        public void AttachPropertyChangedEvent(INotifyPropertyChanged inp)
        {
            inp.PropertyChanged += new PropertyChangedEventHandler(NotifyingProperty_PropertyChanged);
        }

        public void DetachPropertyChangedEvent(INotifyPropertyChanged inp)
        {
            inp.PropertyChanged -= new PropertyChangedEventHandler(NotifyingProperty_PropertyChanged);
        }

        public void HandleNotification()
        {
            // Old handlers must be removed before new ones are added, or a replaced source keeps
            // firing.
            RemoveNotification();
            AddNotification();
        }

        public void Dispose()
        {
            RemoveNotification();
            if (_obj != null)
            {
                RemoveNotification();
                // Per-item handlers are detached only when the source is an
                // IEnumerable<INotifyPropertyChanged>.
                IEnumerable<INotifyPropertyChanged> enumerable = _obj as IEnumerable<INotifyPropertyChanged>;
                if (enumerable != null)
                {
                    foreach (var i in enumerable)
                    {
                        DetachPropertyChangedEvent(i);
                    }
                }
            }
        }
    }
}
