/*
 * Exposes the members of one group as a WinRT observable vector. Count and the indexer read the
 * wrapped group directly each time, so they always reflect its current contents. The constructor
 * subscribes to the group's CollectionChanged, and each change is converted by
 * C1CollectionView<object>.ConvertCollectionChanged into VectorChanged events raised with this
 * wrapper as sender. Non-generic enumeration also delegates to the group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices.WindowsRuntime;
using C1.CollectionView;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Data;

namespace C1.UWP.CollectionView
{
    internal class CollectionViewGroupItems : IObservableVector<object>
    {
        /// <summary>
        /// Set once by the constructor; every read and the change subscription go through it.
        /// </summary>
        private ICollectionViewGroup<object, object> Group;

        /// <summary>
        /// Starts null and is created by the first subscribe, unsubscribe or raise.
        /// </summary>
        private EventRegistrationTokenTable<VectorChangedEventHandler<object>> _vectorChangedTable;

        public CollectionViewGroupItems(ICollectionViewGroup<object, object> groupItem)
        {
            Group = groupItem;
            Group.CollectionChanged += OnGroupItemsChanged;
        }

        public object this[int index]
        {
            get
            {
                // Reads the group's current item at that position, with no copying or caching.
                return Group[index];
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public int Count
        {
            get
            {
                return Group.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        private void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A single group change may produce several vector events, for example one per removed
            // item in descending index order.
            C1CollectionView<object>.ConvertCollectionChanged(e, OnVectorChanged);
        }

        private void OnVectorChanged(VectorChangedEventArgs args)
        {
            // InvocationList is null when nobody subscribed, so ?. skips raising.
            EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _vectorChangedTable).InvocationList?.Invoke(this, args);
        }

        public event VectorChangedEventHandler<object> VectorChanged
        {
            add
            {
                EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _vectorChangedTable).AddEventHandler(value);
            }

            remove
            {
                EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _vectorChangedTable).RemoveEventHandler(value);
            }
        }

        public void Add(object item)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(object item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(object[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public IEnumerator<object> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        public int IndexOf(object item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, object item)
        {
            throw new NotImplementedException();
        }

        public bool Remove(object item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerates the wrapped group's members as they are at the time of the call.
            return Group.GetEnumerator();
        }
    }
}
