/*
 * Presents the top-level items of a view as a read-only WinRT vector of CollectionViewGroup
 * objects. The indexer wraps the source item at that position in a new CollectionViewGroup on
 * every read. The constructor subscribes to the source's CollectionChanged, and each change is
 * relayed through C1CollectionView<object>.ConvertCollectionChanged as VectorChanged events with
 * this vector as sender. Count and non-generic enumeration come straight from the source.
 */
using C1.CollectionView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace C1.UWP.CollectionView
{
    internal class CollectionGroupsVector : IObservableVector<object>
    {
        /// <summary>
        /// Created lazily on the first subscribe, unsubscribe or raise.
        /// </summary>
        private EventRegistrationTokenTable<VectorChangedEventHandler<object>> _vectorChangedTable;

        private ICollectionView<object> Source { get; set; }

        public CollectionGroupsVector(ICollectionView<object> source)
        {
            Source = source;
            // Group additions, removals and resets in the source reach VectorChanged subscribers
            // through this handler.
            Source.CollectionChanged += OnSourceChanged;
        }

        private void OnVectorChanged(VectorChangedEventArgs args)
        {
            EventRegistrationTokenTable<VectorChangedEventHandler<object>>.GetOrCreateEventRegistrationTokenTable(ref _vectorChangedTable).InvocationList?.Invoke(this, args);
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            C1CollectionView<object>.ConvertCollectionChanged(e, OnVectorChanged);
        }

        public object this[int index]
        {
            get
            {
                // Each source item must implement ICollectionViewGroup<object, object>; otherwise
                // the cast gives null, and the CollectionViewGroup constructor reads its Group.
                // Each read builds a fresh wrapper, and that wrapper subscribes to the group's
                // changes.
                return new CollectionViewGroup(Source[index] as ICollectionViewGroup<object, object>);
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
                // Mirrors the source, so it is one entry per top-level group.
                return Source.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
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
            // Enumerates the source directly, so it yields the raw group objects rather than
            // CollectionViewGroup wrappers.
            return Source.GetEnumerator();
        }
    }
}
