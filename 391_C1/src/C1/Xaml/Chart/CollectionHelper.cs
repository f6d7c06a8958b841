/*
 * Wraps a chart data source and raises CollectionChanged when the source object, or any of its
 * items, reports a property change. The constructor and the ItemsSource setter attach the handlers
 * in two steps. AddNotification subscribes to the source's own change interfaces. AddINPHandlers
 * subscribes to each item that implements INotifyPropertyChanged. Structural collection changes
 * only rebuild the item subscriptions, so newly added items start reporting their property
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.Chart
{
    internal partial class CollectionHelper : IDisposable
    {
        private object _obj;
        private INotifyCollectionChanged _notifyingCollection;
        private INotifyPropertyChanged _notifyingProperty;
        private ICollectionView _notifyingCollectionView;
        /// <summary>
        /// Records every item currently subscribed so RemoveINPHandlers can detach exactly those,
        /// even items that have since left the collection.
        /// </summary>
        private List<INotifyPropertyChanged> listINPs = new List<INotifyPropertyChanged>();

        public event EventHandler CollectionChanged;

        public CollectionHelper(object obj)
        {
            _obj = obj;
            AddNotification();
            AddINPHandlers();
        }

        public object ItemsSource
        {
            get
            {
                return _obj;
            }
            set
            {
                // Reference comparison: assigning the same object again does nothing, so no
                // handlers are attached twice.
                if (_obj != value)
                {
                    RemoveNotification();
                    _obj = value;
                    AddNotification();
                    AddINPHandlers();
                }
            }
        }

        private void AddNotification()
        {
            // Each interface is subscribed only while its field is still null, which keeps a
            // single subscription per kind.
            if (_notifyingCollection == null && _obj is INotifyCollectionChanged)
            {
                _notifyingCollection = _obj as INotifyCollectionChanged;
                _notifyingCollection.CollectionChanged += NotifyingCollection_CollectionChanged;
            }
            if (_notifyingProperty == null && _obj is INotifyPropertyChanged)
            {
                _notifyingProperty = _obj as INotifyPropertyChanged;
                _notifyingProperty.PropertyChanged += NotifyingProperty_PropertyChanged;
            }
            if (_notifyingCollectionView == null && _obj is ICollectionView)
            {
                _notifyingCollectionView = _obj as ICollectionView;
                _notifyingCollectionView.CurrentChanged += NotifyingCollectionView_CurrentChanged;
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
        /// Adds or removes only refresh item subscriptions and raise no CollectionChanged here; an
        /// added item gets its handler attached.
        /// </summary>
        private void NotifyingCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddINPHandlers();
        }

        /// <summary>
        /// Shared by the source and its items, so a property change on either raises
        /// CollectionChanged with the source as sender.
        /// </summary>
        private void NotifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FireCollectionChanged();
        }

        private void NotifyingCollectionView_CurrentChanged(object sender, object e)
        {
        }

        public void Dispose()
        {
            RemoveNotification();
            if (_obj != null)
            {
                RemoveNotification();
                RemoveINPHandlers();
            }
        }

        private void AddINPHandlers()
        {
            // Detaching first lets this run on every collection change without subscribing an item
            // twice; a non-enumerable source ends with no item handlers.
            RemoveINPHandlers();
            var items = _obj as IEnumerable;
            if (items != null)
            {
                foreach (var item in items)
                {
                    var inp = item as INotifyPropertyChanged;
                    if (inp != null)
                    {
                        inp.PropertyChanged += NotifyingProperty_PropertyChanged;
                        listINPs.Add(inp);
                    }
                }
            }
        }

        private void RemoveINPHandlers()
        {
            foreach (var inp in listINPs)
            {
                inp.PropertyChanged -= NotifyingProperty_PropertyChanged;
            }
            listINPs.Clear();
        }
    }
}
