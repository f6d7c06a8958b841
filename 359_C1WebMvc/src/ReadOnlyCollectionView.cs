/*
 * Serves a read-only, pageable view over an in-memory sequence, with a regex search over column
 * text, a predicate filter, multi-key sorting, paging and an optional skip/top window. Results are
 * computed lazily: setters only record settings, and the first read of Items, TotalItemCount or
 * PageIndex after Refresh or MoveToPage rebuilds the list through EnsureReadDataSource. The
 * enumerators return that same rebuilt list, so enumerating also triggers a pending rebuild.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc
{
    internal class ReadOnlyCollectionView<T> : IPagedCollectionView<T>
    {
        private List<T> _items;
        private int _totalItemCount;
        private int _pageIndex;
        private int _skip;
        /// <summary>
        /// Starts true so the first read builds the list; only Refresh and MoveToPage set it again,
        /// so changes to Filter, sorting or search settings take effect only after one of them is
        /// called.
        /// </summary>
        private bool _requireReadDataSource = true;

        public ReadOnlyCollectionView(IEnumerable<T> sourceCollection = null)
        {
            SourceCollection = sourceCollection;

            SortDescriptions = new List<SortDescription>();
            GroupDescriptions = new List<GroupDescription>();
            CalculatedFields = new List<CalculatedField>();
        }

        public IEnumerable<T> SourceCollection { get; set; }
        public IList<SortDescription> SortDescriptions { get; private set; }
        public IList<GroupDescription> GroupDescriptions { get; private set; }
        public IList<CalculatedField> CalculatedFields { get; private set; }
        public bool SearchAllColumns { get; set; }
        public bool CaseSensitive { get; set; }
        public string RegexPattern { get; set; }
        public List<ColumnInfo> ColumnInfo { get; set; }

        public int PageIndex
        {
            get
            {
                EnsureReadDataSource();
                return _pageIndex;
            }
        }

        public int Skip
        {
            get
            {
                return _skip;
            }
            set
            {
                // Negative values are clamped to zero.
                _skip = Math.Max(0, value);
            }
        }

        public int? Top { get; set; }

        public int PageSize { get; set; }

        public Predicate<T> Filter { get; set; }

        public int TotalItemCount
        {
            get
            {
                EnsureReadDataSource();
                return _totalItemCount;
            }
        }

        public IEnumerable<T> Items
        {
            get
            {
                EnsureReadDataSource();
                return _items;
            }
        }

        public void MoveToPage(int pageIndex)
        {
            // The index is stored unclamped; DoPage clamps it into range on the next rebuild, and
            // PageIndex then reports the clamped value.
            _pageIndex = pageIndex;
            Refresh();
        }

        public void Refresh()
        {
            _requireReadDataSource = true;
        }

        private void EnsureReadDataSource()
        {
            if (!_requireReadDataSource)
                return;

            if (_items == null)
            {
                _items = new List<T>();
            }
            else
            {
                _items.Clear();
            }

            _totalItemCount = 0;
            if (SourceCollection != null)
            {
                // The source is copied once per rebuild, and the steps run in a fixed order:
                // search and filter first, so the total counts only matching items, then sort,
                // page and the skip/top window.
                IEnumerable<T> items = SourceCollection.ToList();
                items = DoSearching(items);
                items = DoFilter(items);
                // Count and the later AddRange each enumerate the deferred search and filter
                // chain, so the regex and Filter run twice for every source item.
                _totalItemCount = items.Count();
                items = DoSort(items);
                items = DoPage(items);
                items = DoPartialSelect(items);
                _items.AddRange(items);
            }
            _requireReadDataSource = false;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        private IEnumerable<T> DoPage(IEnumerable<T> items)
        {
            if (PageSize <= 0)
                return items;
            // Example: 25 matching items with PageSize 10 give 3 pages; a requested index of 5 is
            // clamped to 2, and the page skips 20 and takes the last 5.
            var count = (int)Math.Ceiling((float)_totalItemCount / PageSize);
            _pageIndex = Math.Min(count - 1, Math.Max(0, _pageIndex));
            return items.Skip(_pageIndex * PageSize).Take(PageSize);
        }

        private IEnumerable<T> DoSort(IEnumerable<T> items)
        {
            if (SortDescriptions != null)
            {
                SupportNullsFistComparer<object> nullsFirstComparer = new SupportNullsFistComparer<object>(true);
                SupportNullsFistComparer<object> nullsLastComparer = new SupportNullsFistComparer<object>(false);
                // LINQ ordering is stable, so applying the keys from last to first leaves the
                // first description as the primary key and later ones as tie-breakers.
                foreach (var sortDescription in SortDescriptions.Reverse())
                {
                    var propertyName = sortDescription.Property;
                    var propertyInfo = typeof(T).GetNestedProperty(propertyName);
                    // Natural treats null as the smallest value in both directions; First puts
                    // nulls first in both directions; any other value puts them last in both.
                    switch (sortDescription.SortNulls)
                    {
                        case CollectionViewSortNulls.Natural:
                            items = sortDescription.Ascending
                            ? items.OrderBy(i => GetValue(i), nullsFirstComparer)
                            : items.OrderByDescending(i => GetValue(i), nullsFirstComparer);
                            break;
                        case CollectionViewSortNulls.First:
                            items = sortDescription.Ascending
                            ? items.OrderBy(i => GetValue(i), nullsFirstComparer)
                            : items.OrderByDescending(i => GetValue(i), nullsLastComparer);
                            break;
                        default:
                            items = sortDescription.Ascending
                            ? items.OrderBy(i => GetValue(i), nullsLastComparer)
                            : items.OrderByDescending(i => GetValue(i), nullsFirstComparer);
                            break;
                    }

                    object GetValue(T i)
                    {
                        // When the lookup on T finds nothing, the item's runtime type is tried,
                        // and a property that is still missing sorts as null.
                        var p = propertyInfo ?? i.GetType().GetNestedProperty(propertyName);
                        object v = (p == null) ? null : p.GetValue(i);
                        if (sortDescription.SortConverter != null)
                            v = sortDescription.SortConverter(v);
                        return v;
                    }
                }
            }
            return items;
        }

        private IEnumerable<T> DoSearching(IEnumerable<T> items)
        {
            if (!string.IsNullOrEmpty(RegexPattern))
            {
                Regex pattern = new Regex(RegexPattern, CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
                // An item passes when the pattern matches anywhere in the text that GetItemText
                // builds from its columns.
                items = items.Where(x => pattern.IsMatch(GetItemText(x)));
            }
            return items;
        }

        private string GetItemText(T item)
        {
            string result = "";
            for (int i = 0; i < ColumnInfo.Count; i++)
            {
                ColumnInfo column = ColumnInfo[i];
                // Hidden columns are searched only when SearchAllColumns is set; columns without a
                // binding are skipped.
                if (column.Visible || SearchAllColumns)
                {
                    var binding = column.Binding;
                    if (!string.IsNullOrEmpty(binding))
                    {
                        object value = GetValue(binding, item);
                        // Get the display value by mapping
                        object mapValue = value;
                        if (column.DataMap != null)
                        {
                            mapValue = column.DataMap.GetDisplayValue(value);
                        }
                        // Apply format
                        if (object.Equals(value, mapValue) && !string.IsNullOrEmpty(column.Format))
                        {
                            // The format applies only when the data map left the value unchanged;
                            // a mapped display value is used as it is.
                            value = string.Format("{0:" + column.Format + "}", value);
                        }
                        else
                        {
                            value = mapValue;
                        }
                        // Booleans are written as lower-case "true" or "false", and each value is
                        // prefixed with a space, so visible values true and 42 give " true 42"; a
                        // null value adds only the space.
                        if (value is bool)
                        {
                            if ((bool)value)
                            {
                                result = string.Format("{0} {1}", result, "true");
                            }
                            else
                            {
                                result = string.Format("{0} {1}", result, "false");
                            }
                        }
                        else
                        {
                            result = string.Format("{0} {1}", result, $"{value}");
                        }
                    }
                }
            }
            return result;
        }

        private object GetValue(string proName, Object item)
        {
            // Only public properties of the item's runtime type whose name matches exactly are
            // found; any other name yields null, which searches as empty text.
            List<PropertyInfo> properties = new List<PropertyInfo>(item.GetType().GetProperties());
            foreach (PropertyInfo pro in properties)
            {
                if (pro.Name == proName)
                {

                    return pro.GetValue(item, null);
                }

            }

            return null;

        }
        private IEnumerable<T> DoFilter(IEnumerable<T> items)
        {
            if (Filter != null)
            {
                items = items.Where(i => Filter(i));
            }
            return items;
        }

        /// <summary>
        /// Skip and take items from underlying sequence by Skip and Top if DynamicalLoading is enabled.
        /// </summary>
        private IEnumerable<T> DoPartialSelect(IEnumerable<T> items)
        {
            // Applies only when PageSize is exactly zero and Top is set, so it never combines with
            // paging; a negative Top takes no items.
            if (!IsDynamicalLoadingEnabled())
                return items;

            return items.Skip(Skip).Take(Math.Max(0, Top.Value));
        }

        private bool IsDynamicalLoadingEnabled()
        {
            return PageSize == 0 && Top != null;
        }
    }
}
