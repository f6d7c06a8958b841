/*
 * Holds the objects being edited in the property grid and passes their change notifications on to
 * the grid. Items live in a cache collection. When the cache loads an item, the collection
 * subscribes to its PropertyChanged and ErrorsChanged events if it implements those interfaces,
 * and it unsubscribes when the item is unloaded. The two internal events therefore report changes
 * from loaded items only. A name-based property comparer is also defined here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections;
using C1.DataCollection;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents a collection of objects to be edited in C1PropertyGrid.
    /// </summary>
    public class PropertyGridObjectCollection : C1DataCollectionList<object>
    {
        /// <summary>
        /// One cache instance is created per collection and returned by DataCollection on every
        /// get, so the load and unload handlers attached in the constructor stay on the collection
        /// that is in use.
        /// </summary>
        private C1CacheDataCollection<object> _selectedItemsCollection = new C1.DataCollection.C1CacheDataCollection<object>(new ObservableCollection<object>().AsDataCollection());

        internal PropertyGridObjectCollection() : base(null)
        {
            _selectedItemsCollection.ItemLoaded += new EventHandler<CacheDataCollectionItemEventArgs<object>>(OnItemLoaded);
            _selectedItemsCollection.ItemUnloaded += new EventHandler<CacheDataCollectionItemEventArgs<object>>(OnItemUnloaded);
        }

        private void OnItemLoaded(object sender, CacheDataCollectionItemEventArgs<object> e)
        {
            var obj = e.Item as INotifyPropertyChanged;
            if (obj != null)
                obj.PropertyChanged += new PropertyChangedEventHandler(OnSelectedItemPropertyChanged);
            var errObj = e.Item as INotifyDataErrorInfo;
            if (errObj != null)
                errObj.ErrorsChanged += new EventHandler<DataErrorsChangedEventArgs>(OnSelectedItemErrorsChanged);
        }

        private void OnItemUnloaded(object sender, CacheDataCollectionItemEventArgs<object> e)
        {
            var obj = e.Item as INotifyPropertyChanged;
            if (obj != null)
                obj.PropertyChanged -= new PropertyChangedEventHandler(OnSelectedItemPropertyChanged);
            var errObj = e.Item as INotifyDataErrorInfo;
            if (errObj != null)
                errObj.ErrorsChanged -= new EventHandler<DataErrorsChangedEventArgs>(OnSelectedItemErrorsChanged);
        }

        internal event PropertyChangedEventHandler SelectedObjectsPropertyChanged;

        private void OnSelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The original item is passed on as sender, so listeners can tell which edited object
            // changed.
            SelectedObjectsPropertyChanged?.Invoke(sender, e);
        }

        internal event EventHandler<DataErrorsChangedEventArgs> SelectedObjectsErrorsChanged;

        private void OnSelectedItemErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            SelectedObjectsErrorsChanged?.Invoke(sender, e);
        }

        #region Override
        /// <summary>
        /// Gets collection view for the items in the source collection
        /// </summary>
        protected override IDataCollection<object> DataCollection
        {
            get { return _selectedItemsCollection; }
        }
        #endregion
    }
    internal class PropertyComparer : System.Collections.Generic.IEqualityComparer<System.Reflection.PropertyInfo>
    {
        public bool Equals(System.Reflection.PropertyInfo x, System.Reflection.PropertyInfo y)
        {
            // Properties count as equal by Name alone, so same-named properties declared on
            // different types match, and GetHashCode hashes that same name to stay consistent.
            return x.Name == y.Name;
        }

        public int GetHashCode(System.Reflection.PropertyInfo prop)
        {
            return prop.Name.GetHashCode();
        }
    }
}
