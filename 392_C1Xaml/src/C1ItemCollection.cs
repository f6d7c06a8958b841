using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using System.Collections.ObjectModel;
using Windows.UI.Xaml.Controls;
using System.Linq;

namespace C1.Xaml
{
    /// <summary>
    /// C1ItemCollection is the logical collection of items within an ItemsControl. 
    /// If ItemsSource is not set, items are maintained in local collection; 
    /// otherwise, items are maintained in the ItemsSource collection. 
    /// </summary>
    public sealed class C1ItemCollection : IList<object>, INotifyCollectionChanged, IList
    {
        /// <summary>
        /// Null whenever an external ItemsSource is bound; being non-null is what marks the
        /// collection as local and writable.
        /// </summary>
        private ObservableCollection<object> _items = null;
        private IEnumerable _itemsSource;
        private ICollectionView _collectionView;

#region ** ctors

        /// <summary>
        /// Creates new insance of C1ItemsCollection.
        /// </summary>
        public C1ItemCollection()
        {
            InitDataSource(null);
        }

#endregion ** ctors

#region ** IList

        /// <summary>
        ///  Determines the index of a specific item in the ItemCollection. 
        /// </summary>
        /// <param name="item">The object to locate in the ItemCollection.</param>
        /// <returns>
        ///  The index of value if found in the list; otherwise, -1.
        /// </returns>
        public int IndexOf(object item)
        {          
             // All reads and writes go through the view, which wraps either the local list or the
             // bound source.
             return _collectionView.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the C1ItemCollection at the specified index. 
        /// If ItemsSource is being used instead of local collection, an InvalidOperationException is thrown.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the C1ItemCollection.</param>
        /// <exception cref="InvalidOperationException">
        /// ItemsSource is being used instead of local collection.
        /// </exception>
        public void Insert(int index, object item)
        {
            // Write operations are allowed only on the local list; the bound source is treated as
            // read-only here.
            CheckIsLocalList();
            _collectionView.Insert(index, item);
        }

        /// <summary>
        /// Removes the item at the specified index from the local collection. 
        /// If ItemsSource is being used instead of local collection, an InvalidOperationException is thrown.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove from the collection.</param>
        /// <exception cref="InvalidOperationException">
        /// ItemsSource is being used instead of local collection.
        /// </exception>
        public void RemoveAt(int index)
        {
            CheckIsLocalList();
            _collectionView.RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <returns>The element at the specified index.</returns>
        /// <exception cref="InvalidOperationException">
        /// ItemsSource is being used instead of local collection.
        /// </exception>
        public object this[int index]
        {
            get
            {
                return _collectionView[index];
            }
            set
            {
                CheckIsLocalList();
                _collectionView[index] = value;
            }
        }

        /// <summary>
        /// Adds an item to the local collection. 
        /// If ItemsSource is being used instead of local collection, an InvalidOperationException is thrown.
        /// </summary>
        /// <param name="item">The object to add to the local list.</param>
        /// <exception cref="InvalidOperationException">
        /// ItemsSource is being used instead of local collection.
        /// </exception>
        public void Add(object item)
        {
            CheckIsLocalList();
            _collectionView.Add(item);
        }

        /// <summary>
        /// Removes all items from the local collection. 
        /// If ItemsSource is being used instead of local collection, an InvalidOperationException is thrown.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// ItemsSource is being used instead of local collection.
        /// </exception>

        public void Clear()
        {
            CheckIsLocalList();
            _collectionView.Clear();
        }

        /// <summary>
        /// Determines whether the local collection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the local collection.</param>
        /// <returns>
        /// true if item is found in the collection; otherwise, false.
        /// </returns>
        public bool Contains(object item)
        {
            return _collectionView.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the collection to an System.Array, starting
        /// at a particular System.Array index.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional System.Array that is the destination of the elements copied from collection. 
        /// The System.Array must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">
        /// The zero-based index in array at which copying begins.
        /// </param>
        public void CopyTo(object[] array, int arrayIndex)
        {
            _collectionView.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of items contained in collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _collectionView.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the local collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return !IsLocalList;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the IList. 
        /// If ItemsSource is being used instead of local collection, an InvalidOperationException is thrown.
        /// </summary>
        /// <param name="item">The object to remove from the IList.</param>
        /// <returns>
        /// true if item was successfully removed from the IList; otherwise, false. 
        /// This method also returns false if item is not found in the original IList.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// ItemsSource is being used instead of local collection.
        /// </exception>
        public bool Remove(object item)
        {
            CheckIsLocalList();
            return _collectionView.Remove(item);
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public IEnumerator<object> GetEnumerator()
        {
            return _collectionView.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion ** IList

        #region ** internal
        /// <summary>
        /// Gets a value that indicates whether more items are available from the source.
        /// </summary>
        /// <returns>
        /// True if there are additional items that can be returned by calling the LoadMoreItemsAsync method; otherwise, false.
        /// </returns>
        public bool HasMoreItems
        {
            get
            {
                // False before any view exists; after construction the view always exists.
                return _collectionView != null ? _collectionView.HasMoreItems : false;
            }
        }

        /// <summary>
        /// Retrieves the specified number of additional items from the source that backs the collection.
        /// </summary>
        /// <param name="count">The number of items to retrieve.</param>
        /// <returns>
        /// Object that supports the IAsyncOperation interface.
        /// </returns>
        public IAsyncOperation<LoadMoreItemsResult> LoadMoreItemsAsync(uint count)
        {
            // Only useful when the underlying view supports incremental loading; otherwise the
            // view decides what happens.
            return _collectionView.LoadMoreItemsAsync(count);
        }

        internal IEnumerable ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                // Reference comparison: setting the same source again does not rebuild the view or
                // raise Reset.
                if (_itemsSource != value)
                {
                    InitDataSource(value);
                    // Reset is raised because the whole content may differ and no finer
                    // description exists.
                    OnCollectionChanged(
                       this,
                       new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)); // unknown changes
                }
            }
        }
 

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        private void OnVectorChanged(object sender, global::Windows.Foundation.Collections.IVectorChangedEventArgs e)
        {
            // Vector changes are translated to collection-change arguments against the view, so
            // listeners get one kind of event whatever the source.
            OnCollectionChanged(sender, e.ToNotifyCollectionChanged<object>((ICollectionView)sender));
        }

        /// <summary>
        /// Occurs when collection is changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
#endregion ** internal

#region ** local properties/methods

        // throws InvalidOperationException if local collection is not in use
        private void CheckIsLocalList()
        {
            if (!IsLocalList)
                throw new InvalidOperationException("Operation is not valid while ItemsSource is in use.");
        }

        private bool IsLocalList { get { return _items != null; } }

        private ObservableCollection<object> CreateLocalList()
        {
            return new ObservableCollection<object>();
        }

        private ICollectionView CreateCollectionView(IEnumerable dataSource)
        {
            // A source that is already a view is used as is; anything else is wrapped through
            // CollectionViewSource.
            return dataSource as ICollectionView ??
                new CollectionViewSource { Source = dataSource }.View;
        }

        private void InitDataSource(IEnumerable dataSource)
        {
            // clean old _collectionView
            if (_collectionView != null)
                _collectionView.VectorChanged -= OnVectorChanged;
            INotifyCollectionChanged oldNotifyCC = _itemsSource as INotifyCollectionChanged;
            if (oldNotifyCC != null)
            {
                oldNotifyCC.CollectionChanged -= OnCollectionChanged;
            }

            // create _collectionView based on new dataSource (use local collection if dataSource is null)
            IEnumerable finalDataSource = dataSource;
            // Null means local mode: a new empty list is created, so switching back from a bound
            // source drops the earlier local items.
            if (dataSource == null)
            {
                // create local collection
                _items = CreateLocalList();
                _collectionView = CreateCollectionView(_items);
            }
            else
            {
                if (dataSource is ICollectionView)
                {
                    _items = null;
                    _collectionView = dataSource as ICollectionView;
                }
                else
                {
                    _items = null;
                    // Sources that are not lists are copied once into a List, so later changes to
                    // them are not seen; the copy avoids enumerating a lazy sequence over and
                    // over.
                    if (!IsIList(dataSource)) // create copy to avoid cycling
                    {
                        var items = new List<object>();
                        foreach (var item in dataSource)
                        {
                            items.Add(item);
                        }
                        finalDataSource = items;
                    }
                    _collectionView = CreateCollectionView(finalDataSource);
                }
            }

            // add new event handlers
            INotifyCollectionChanged notifyCC = _items ?? finalDataSource as INotifyCollectionChanged;
            if (notifyCC != null)
            {
                notifyCC.CollectionChanged += OnCollectionChanged;
            }
            else
            {
                _collectionView.VectorChanged += OnVectorChanged;
            }

            // store props
            _itemsSource = dataSource;
        }

        private static bool IsGenericIList(object obj)
        {
            if (obj != null)
            {
                var interfaces = obj.GetType().GetTypeInfo().ImplementedInterfaces;
                foreach (var i in interfaces)
                    if (i.GetTypeInfo().IsGenericType)
                    {
                        // Compares the open generic definition, so any IList<T> counts even when
                        // it does not also implement the non-generic IList.
                        if (i.GetGenericTypeDefinition() == typeof(IList<>))
                            return true;
                    }
            }
            return false;
        }

        private static bool IsIList(object obj)
        {
            return obj is IList || IsGenericIList(obj);
        }

#endregion ** privates
        #region IList Members

        int IList.Add(object value)
        {
            CheckIsLocalList();
            _collectionView.Add(value);
            // Always -1, so callers of the non-generic Add cannot learn where the item went.
            return -1;
        }

        /// <summary>
        /// Gets a value indicating whether the IList has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get { return false; }
        }

        void IList.Remove(object value)
        {
            CheckIsLocalList();
            _collectionView.Remove(value);
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies the elements of the ICollection to an Array, starting at a particular Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied
        /// from ICollection. The Array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            // array must be large enough from index onward; running past its end throws from
            // SetValue part way through the copy.
            foreach (var item in this)
            {
                array.SetValue(item, index++);
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the ICollection is synchronized (thread safe).
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the ICollection.
        /// </summary>
        public object SyncRoot
        {
            get { return this; }
        }

        #endregion
    }
}
