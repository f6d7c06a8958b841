/*
 * Makes a BindingList sortable by one or more property descriptions, keeping tied items in their
 * prior order. ApplySortCore, the single-property path, and ApplySort both store the descriptions.
 * They then sort the underlying List<T> in place with Compare and raise one Reset notification.
 * Compare walks the descriptions in order. When every description reports equal, it falls back to
 * each item's index captured just before the sort, because List.Sort alone does not keep equal
 * items in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
    public class SortableBindingList<T>: BindingList<T>, IBindingListView where T : class
    {
        #region ** fields

        // original indices for Stable sorting
        IDictionary<T, int> _dctStable;
        // original index of a null item, which cannot be a dictionary key
        int _nullStable;
        /// <summary>
        /// Current sort keys, with the first one primary; null or empty means unsorted.
        /// </summary>
        ListSortDescriptionCollection _sortDescriptions;
        /// <summary>
        /// Set while a sort and its Reset notification run. An ApplySort call made from a
        /// ListChanged handler during that time only stores its descriptions.
        /// </summary>
        bool _sorting;
        #endregion

        #region ** ctor
        public SortableBindingList()
            : base() { }
        public SortableBindingList(IList<T> list)
            : base(list) { }
        #endregion

        #region ** IBindingListView stuff
        bool IBindingListView.SupportsFiltering
        {
            get { return false; }
        }
        string IBindingListView.Filter
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        void IBindingListView.RemoveFilter()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ** ISortableBindingList implementation
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }
        protected override bool IsSortedCore
        {
            get { return _sortDescriptions != null && _sortDescriptions.Count > 0; }
        }
        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                return IsSortedCore ? _sortDescriptions[0].SortDirection : ListSortDirection.Ascending;
            }
        }
        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                return IsSortedCore ? _sortDescriptions[0].PropertyDescriptor : null;
            }
        }


    #endregion

    #region ** IBindingListView implementation
    public bool SupportsAdvancedSorting
        {
            get { return true; }
        }
        public ListSortDescriptionCollection SortDescriptions
        {
            get { return _sortDescriptions; }
        }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            _sortDescriptions = sorts;

            // Sorting relies on List<T>.Sort. If the wrapped list is some other IList<T>, the
            // descriptions are stored but the item order is unchanged.
            var list = Items as List<T>;

            if (list != null && !_sorting)
            {
                // prepare dictionary of original indices to stable sort
                _dctStable = new Dictionary<T, int>();
                // Items equal under Equals share one key and get the index of the last of them. In
                // the same way, only the last null item's index is kept.
                for (var i = 0; i < list.Count; i++)
                {
                    if (list[i] == null)
                        _nullStable = i;
                    else
                        _dctStable[list[i]] = i;
                }

                // sort it
                _sorting = true;
                list.Sort(Compare);

                // Reset with index -1 tells bound controls to reread the whole list.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));

                _sorting = false;
            }
        }

        /// <summary>
        /// Only the descriptions are cleared, so IsSortedCore turns false while the items stay in
        /// their sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            _sortDescriptions = null;
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            var sorts = new ListSortDescription[]
            {
                new ListSortDescription(prop, direction)
            };
            ApplySort(new ListSortDescriptionCollection(sorts));
        }
        #endregion

        #region ** implementation

        int Compare(T lhs, T rhs)
        {
            foreach (ListSortDescription sort in _sortDescriptions)
            {
                int c = Compare(sort, lhs, rhs);
                if (c != 0)
                {
                    // Direction applies per key. Sorting by Name ascending then Age descending,
                    // two items with the same Name and Ages 30 and 25 give c = 1, which is negated
                    // to -1, so the item with 30 comes first.
                    if (sort.SortDirection == ListSortDirection.Descending)
                        c = -c;

                    return c;
                }
            }

            // KIDS AT HOME: if we don't do this, resulting order is not stable!!
            return StableIndex(lhs) - StableIndex(rhs);
        }

        int StableIndex(T item)
        {
            return item == null ? _nullStable : _dctStable[item];
        }

        /// <summary>
        /// Null items and null property values sort before any non-null value, and two nulls
        /// compare as equal.
        /// </summary>
        int Compare(ListSortDescription sort, T lhs, T rhs)
        {
            var lVal = lhs == null ? null : sort.PropertyDescriptor.GetValue(lhs);
            var rVal = rhs == null ? null : sort.PropertyDescriptor.GetValue(rhs);

            if (lVal == null)
            {
                return rVal == null ? 0 : -1;
            }
            else if (rVal == null)
            {
                return 1;
            }

            if (lVal is IComparable)
                return ((IComparable)lVal).CompareTo(rVal);

            // Values that lack IComparable and are not Equal are ordered by their ToString text.
            if (lVal.Equals(rVal))
                return 0;

            return lVal.ToString().CompareTo(rVal.ToString());
        }
        #endregion
    }
}
