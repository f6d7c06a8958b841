/*
 * Builds a flat list of view items from a source sequence, filtered and sorted, and rebuilds it in
 * full whenever the source, filter or sort changes or the source raises CollectionChanged. Each
 * source item passes through GetViewObject, then the filter, then a sort that compares reflected
 * property values key by key. The rebuilt items are added between BeginUpdate and EndUpdate. Sort
 * strings are resolved against the type of the first view item, so they only take effect once a
 * non-empty source has been set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Provides a view of a data collection.
    /// </summary>
    public class CollectionView : UpdatableCollection<object>, IComparer<object>
    {
        /// <summary>
        /// Subclasses can override this to wrap each source item; the filter and the sort both
        /// operate on the returned object, not on the raw item.
        /// </summary>
        protected virtual object GetViewObject(object item)
        {
            return item;
        }

        /// <summary>
        /// Setting the same reference does nothing; otherwise the handler is removed from the old
        /// source before being added to the new one, so a replaced source no longer triggers
        /// rebuilds.
        /// </summary>
        protected void SetSource(IEnumerable source)
        {
            if (source != _source)
            {
                INotifyCollectionChanged incc = _source as INotifyCollectionChanged;
                if (incc != null)
                {
                    incc.CollectionChanged -= new NotifyCollectionChangedEventHandler(source_CollectionChanged);
                }

                _source = source;

                incc = _source as INotifyCollectionChanged;
                if (incc != null)
                {
                    incc.CollectionChanged += new NotifyCollectionChangedEventHandler(source_CollectionChanged);
                }
                RebuildView();
            }
        }

        protected void SetSortDescriptions(SortDescriptionCollection sortDescriptions)
        {
            _sortDescriptions = sortDescriptions;
            RebuildView();
        }

        protected void SetFilter(Predicate<object> filter)
        {
            _filter = filter;
            RebuildView();
        }

        /// <summary>
        /// Parses text such as "Name, Age desc" into Name ascending and Age descending: entries
        /// split on commas, the first word is the property name and a second word starting with
        /// "desc" (any case) means descending. Unknown property names are dropped, and an empty
        /// string yields an empty collection, which turns sorting off.
        /// </summary>
        protected void SetSortDescriptions(string sortString)
        {
            SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
            if (!string.IsNullOrEmpty(sortString))
            {
                // _objectType is only assigned in RebuildView from the first item, so before then
                // every sort entry is discarded.
                if (_objectType != null)
                {
                    string[] sorts = sortString.Split(',');
                    foreach (string sort in sorts)
                    {
                        SortDescription sortDescription = new SortDescription();
                        string[] sortParts = sort.Trim().Split(' ');
                        if (sortParts.Length > 0)
                        {
                            string propertyName = sortParts[0].Trim();
                            sortDescription.PropertyInfo = _objectType.GetProperty(propertyName);
                            if (sortDescription.PropertyInfo != null)
                            {
                                if (sortParts.Length > 1)
                                {
                                    sortDescription.Descending = sortParts[1].Trim().StartsWith("desc", StringComparison.OrdinalIgnoreCase);
                                }
                                sortDescriptions.Add(sortDescription);
                            }
                        }
                    }
                }
            }
            SetSortDescriptions(sortDescriptions);
        }

        #region Source

        private IEnumerable _source;

        #endregion

        #region Filtering

        private Predicate<object> _filter;

        #endregion

        #region Sorting

        private SortDescriptionCollection _sortDescriptions;
        #endregion

        #region Internal

        void source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildView();
        }

        /// <summary>
        /// Type of the first view item seen; it is not reset when the source later becomes empty.
        /// </summary>
        private Type _objectType;

        private void RebuildView()
        {
            BeginUpdate();
            Clear();
            if (_source != null)
            {
                // Reads just the first item to record its type, then breaks.
                foreach (object sourceItem in _source)
                {
                    object viewItem = GetViewObject(sourceItem);
                    _objectType = viewItem.GetType();
                    break;
                }

                // Items are gathered and sorted in a side list so that Add only ever sees the
                // final order.
                List<object> items = new List<object>();
                foreach (object sourceItem in _source)
                {
                    object viewItem = GetViewObject(sourceItem);
                    if ((_filter == null) || (_filter(viewItem)))
                    {
                        items.Add(viewItem);
                    }
                }

                // With no sort keys the source order is kept.
                if ((_sortDescriptions != null) && (_sortDescriptions.Count > 0))
                {
                    items.Sort(this);
                }

                foreach (object item in items)
                {
                    Add(item);
                }
            }
            EndUpdate();
        }
        #endregion

        #region IComparer

        /// <summary>
        /// Keys are tried in order and the first non-zero result decides. A null value sorts last
        /// when ascending and first when descending, e.g. null against 5 ascending returns 1; two
        /// nulls defer to the next key.
        /// </summary>
        int IComparer<object>.Compare(object obj1, object obj2)
        {
            foreach (SortDescription sortDescription in _sortDescriptions)
            {
                object value1 = sortDescription.PropertyInfo.GetValue(obj1, null);
                object value2 = sortDescription.PropertyInfo.GetValue(obj2, null);

                if (value1 == null && value2 == null)
                    continue;
                if (value1 == null)
                    return sortDescription.Descending ? -1 : 1;
                if (value2 == null)
                    return sortDescription.Descending ? 1 : -1;

                IComparable comp1 = value1 as IComparable;
                int compareValue = comp1.CompareTo(value2);
                if (compareValue != 0)
                { 
                    // Negating the result reverses the order for a descending key.
                    return sortDescription.Descending ? -compareValue : compareValue;
                }
            }
            return 0;
        }
        #endregion
    }
}
