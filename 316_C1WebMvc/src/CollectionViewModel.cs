/*
 * Holds only the settings of a view: source, sort and group lists, filter, paging, skip/top and
 * custom edit callbacks. It never runs a query over them. Enumeration always yields nothing and
 * TotalItemCount is always 0, so a caller that lists this view gets an empty result. MoveToPage
 * only records the index, and Create, Update, Delete and BatchEdit throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Web.Mvc
{
    /// <summary>
    /// A lightweight collection view which only keeps the settings of the view.
    /// </summary>
    /// <typeparam name="T">Type of data in the collection.</typeparam>
    internal class CollectionViewModel<T> : IEditablePagedCollectionView<T>, IEditableCollectionView<T>, ICollectionView<T>, IEnumerable<T>, IEnumerable, IPagedCollectionView<T>
    {
        private int _pageIndex;

        public CollectionViewModel(IEnumerable<T> sourceCollection = null)
        {
            SourceCollection = sourceCollection;
            // Both lists are created here so that SortDescriptions and GroupDescriptions are never
            // null; their setters are private, so callers fill these lists in place.
            SortDescriptions = new List<SortDescription>();
            GroupDescriptions = new List<GroupDescription>();
        }

        public Func<BatchOperatingData<T>, CollectionViewResponse<T>> CustomBatchEdit { get; set; }

        public Func<T, CollectionViewItemResult<T>> CustomCreate { get; set; }

        public Func<T, CollectionViewItemResult<T>> CustomDelete { get; set; }

        public Func<T, CollectionViewItemResult<T>> CustomUpdate { get; set; }

        public Predicate<T> Filter { get; set; }

        public IList<GroupDescription> GroupDescriptions { get; private set; }

        public IEnumerable<T> Items
        {
            // Always empty, whatever SourceCollection, Filter, Skip or Top hold, so ToList on this
            // view returns zero items.
            get { return Enumerable.Empty<T>(); }
        }

        public int PageIndex
        {
            get { return _pageIndex; }
        }

        public int PageSize { get; set; }

        public int Skip { get; set; }

        public IList<SortDescription> SortDescriptions { get; private set; }

        public IEnumerable<T> SourceCollection { get; set; }

        public int? Top { get; set; }

        public int TotalItemCount
        {
            get { return 0; }
        }

        public CollectionViewResponse<T> BatchEdit(BatchOperatingData<T> batchData)
        {
            throw new NotSupportedException();
        }

        public CollectionViewItemResult<T> Create(T item)
        {
            throw new NotSupportedException();
        }

        public CollectionViewItemResult<T> Delete(T item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public void MoveToPage(int pageIndex)
        {
            // There is no range check, so any value, including -1 or one past the last page, is
            // stored as given.
            _pageIndex = pageIndex;
        }

        /// <summary>
        /// Does nothing, since the view holds no items to recompute.
        /// </summary>
        public void Refresh()
        {
        }

        public CollectionViewItemResult<T> Update(T item)
        {
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
