using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The collection view service that holds its data on the server: the items bound controls make one by default
    /// (ItemsSource) and read its items and its collection view. Written from its callers (the design-time model in
    /// 316 holds the same members under its own constructor).
    /// </summary>
    public partial class CollectionViewService<T> : BaseCollectionViewService<T>
    {
        private CollectionView<T> _collectionView;

        public CollectionViewService(IHtmlHelper helper, IEnumerable<T> sourceCollection = null)
            : base(helper)
        {
            if (sourceCollection != null)
            {
                SourceCollection = sourceCollection;
            }
        }

        /// <summary>
        /// Gets the server-side view of the source collection, with the service's sorting, filter and paging.
        /// </summary>
        internal ICollectionView<T> CollectionView
        {
            get
            {
                if (_collectionView == null)
                {
                    _collectionView = new CollectionView<T>();
                }
                _collectionView.SourceCollection = SourceCollection;
                _collectionView.Filter = Filter;
                _collectionView.PageSize = PageSize;
                _collectionView.MoveToPage(PageIndex);
                _collectionView.SortDescriptions.Clear();
                foreach (var sd in SortDescriptions)
                {
                    _collectionView.SortDescriptions.Add(sd);
                }
                return _collectionView;
            }
        }

        /// <summary>
        /// Gets the items the view shows, written with the options when the service reads no data from the server.
        /// </summary>
        [Json(1)]
        public IEnumerable<T> Items
        {
            get
            {
                if (SourceCollection == null)
                {
                    return null;
                }
                var view = CollectionView;
                view.Refresh();
                return view.Items;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItems()
        {
            return SourceCollection != null && !DisableServerRead && string.IsNullOrEmpty(ReadActionUrl);
        }
    }

    /// <summary>
    /// A server-side view of a collection: the items that pass the filter and the search, sorted by the sort
    /// descriptions, one page at a time (or Skip and Top).
    /// </summary>
    internal class CollectionView<T> : IPagedCollectionView<T>
    {
        private readonly List<SortDescription> _sortDescriptions = new List<SortDescription>();
        private readonly List<GroupDescription> _groupDescriptions = new List<GroupDescription>();
        private readonly List<CalculatedField> _calculatedFields = new List<CalculatedField>();
        private List<T> _items;

        public IEnumerable<T> SourceCollection { get; set; }
        public IList<SortDescription> SortDescriptions { get { return _sortDescriptions; } }
        public IList<GroupDescription> GroupDescriptions { get { return _groupDescriptions; } }
        public IList<CalculatedField> CalculatedFields { get { return _calculatedFields; } }
        public Predicate<T> Filter { get; set; }
        public bool SearchAllColumns { get; set; }
        public bool CaseSensitive { get; set; }
        public string RegexPattern { get; set; }
        public List<ColumnInfo> ColumnInfo { get; set; }
        public int Skip { get; set; }
        public int? Top { get; set; }
        public int PageIndex { get; private set; }
        public int PageSize { get; set; }
        public int TotalItemCount { get; private set; }
        // the data maps of the sorted properties that sort by display value (SortHelper.ExecuteWithRequest)
        public IDictionary<string, DataMapInfo> DisplayMaps { get; set; }

        public IEnumerable<T> Items
        {
            get
            {
                if (_items == null)
                {
                    Refresh();
                }
                return _items;
            }
        }

        public void MoveToPage(int pageIndex)
        {
            PageIndex = Math.Max(0, pageIndex);
            _items = null;
        }

        public void Refresh()
        {
            IEnumerable<T> items = SourceCollection ?? Enumerable.Empty<T>();
            if (Filter != null)
            {
                items = items.Where(i => Filter(i));
            }
            if (!string.IsNullOrEmpty(RegexPattern))
            {
                var regex = new Regex(RegexPattern, CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
                items = items.Where(i => Matches(i, regex));
            }
            IOrderedEnumerable<T> sorted = null;
            foreach (var sd in _sortDescriptions.Where(s => !string.IsNullOrEmpty(s.Property)))
            {
                var comparer = new SupportNullsFistComparer<object>(NullsFirst(sd));
                DataMapInfo map = null;
                if (DisplayMaps != null)
                {
                    DisplayMaps.TryGetValue(sd.Property, out map);
                }
                Func<T, object> key = i => map == null ? GetValue(i, sd.Property) : map.GetDisplayValue(GetValue(i, sd.Property));
                sorted = sorted == null
                    ? (sd.Ascending ? items.OrderBy(key, comparer) : items.OrderByDescending(key, comparer))
                    : (sd.Ascending ? sorted.ThenBy(key, comparer) : sorted.ThenByDescending(key, comparer));
            }
            var list = (sorted ?? items).ToList();
            TotalItemCount = list.Count;
            if (PageSize > 0)
            {
                list = list.Skip(PageIndex * PageSize).Take(PageSize).ToList();
            }
            else
            {
                list = list.Skip(Skip).Take(Top ?? int.MaxValue).ToList();
            }
            _items = list;
        }

        // Nulls go first when the description asks for it, or when they sort as the smallest value in ascending order.
        private static bool NullsFirst(SortDescription sd)
        {
            switch (sd.SortNulls)
            {
                case CollectionViewSortNulls.First:
                    return sd.Ascending;
                case CollectionViewSortNulls.Last:
                    return !sd.Ascending;
                default:
                    return true;
            }
        }

        // The search looks in the columns named (ColumnInfo), or in every property when SearchAllColumns is set.
        private bool Matches(T item, Regex regex)
        {
            IEnumerable<string> names = SearchAllColumns || ColumnInfo == null
                ? typeof(T).GetProperties().Select(p => p.Name)
                : ColumnInfo.Select(c => c.Binding).Where(b => !string.IsNullOrEmpty(b));
            return names.Any(n =>
            {
                var value = GetValue(item, n);
                return value != null && regex.IsMatch(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            });
        }

        // The value of a property path ("Customer.Name") of an item.
        private static object GetValue(object item, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (item == null)
                {
                    return null;
                }
                var dictionary = item as IDictionary;
                if (dictionary != null)
                {
                    item = dictionary.Contains(name) ? dictionary[name] : null;
                    continue;
                }
                var property = item.GetType().GetProperty(name);
                item = property == null ? null : property.GetValue(item);
            }
            return item;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
