/*
 * Adds a CollectionResetting event to ObservableCollection, raised in ClearItems before the items
 * are removed. FilterCollection specializes it for filters and converts implicitly from
 * List<Filter>.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
namespace C1.WPF.DataFilter
{
    #region Collection
    public class FilterCollection : ObservableCollectionBase<Filter>
    {

        public FilterCollection()
        {
        }

        public FilterCollection(IEnumerable<Filter> filters) : base(filters)
        {
        }

        /// <summary>
        /// Builds a new collection from the list's items.
        /// </summary>
        public static implicit operator FilterCollection(List<Filter> filters)
        {
            return new FilterCollection(filters);
        }
    }

    public class ObservableCollectionBase<T> : ObservableCollection<T>
    {
        public ObservableCollectionBase()
        {
        }

        public ObservableCollectionBase(IEnumerable<T> items) : base(items)
        {
        }

        public event EventHandler CollectionResetting;

        private void OnCollectionResetting(EventArgs e)
        {
            CollectionResetting?.Invoke(this, e);
        }

        protected override void ClearItems()
        {
            // Raised first, so handlers can still see the items that the Reset notification will
            // not list.
            OnCollectionResetting(EventArgs.Empty);
            base.ClearItems();
        }
    }
    #endregion
}
