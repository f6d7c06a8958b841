/*
 * Builds lookup data for a navigation property or an entity type: static GetFrom methods resolve
 * the target table group, pick a display property and a single key, and build a LookupInfo over a
 * live view of that table's base query. The constructor wraps that view in a collection view
 * sorted by the display property. FillDataMap later walks the table and maps each entity to its
 * display text in a dictionary that lists its entries ordered by that text. DisplayPath and
 * ValuePath give the member names a bound list needs, or empty strings when no property applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.LiveViews;
using C1.Data.ClientDb;
using C1.Data.ClientDb.Metadata;

namespace C1.Data.DataSource
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LookupInfo
    {
        /// <summary>
        /// For internal use only.
        /// </summary>
        public readonly IClientView ItemsSource;
        /// <summary>
        /// For internal use only.
        /// </summary>
        public readonly ICollectionView ItemsSourceView;
        /// <summary>
        /// For internal use only.
        /// </summary>
        public readonly ClientTable Table;
        /// <summary>
        /// For internal use only.
        /// </summary>
        public readonly ClientEntityProperty DisplayProperty;
        /// <summary>
        /// For internal use only.
        /// </summary>
        public readonly ClientEntityProperty IdProperty;
        /// <summary>
        /// For internal use only.
        /// </summary>
        public readonly ClientEntityProperty ForeignKeyProperty;
        /// <summary>
        /// For internal use only.
        /// </summary>
        public readonly string SortPath;
        /// <summary>
        /// For internal use only.
        /// </summary>
        public LookupInfo(IClientView itemsSource, ClientTable table, ClientEntityProperty displayProperty, ClientEntityProperty idProperty, ClientEntityProperty foreignKeyProperty, string sortPath)
        {
            // The collection view is created once here and kept, so the sort added below stays on
            // the view that consumers read.
            ItemsSource = itemsSource;
            ItemsSourceView = ItemsSource.CreateCollectionView();
            // A null display property leaves the view in the source's own order rather than adding
            // a sort on an empty name.
            if (displayProperty != null)
                ItemsSourceView.SortDescriptions.Add(new SortDescription(displayProperty.Name, ListSortDirection.Ascending));
            Table = table;
            DisplayProperty = displayProperty;
            IdProperty = idProperty;
            ForeignKeyProperty = foreignKeyProperty;
            SortPath = sortPath;
        }

        #region implementation

        /// <summary>
        /// Iterates the table directly, not the sorted view, and relies on DictionarySortedByValue
        /// for ordering, so callers see entries ordered by display text.
        /// </summary>
        internal IDictionary FillDataMap()
        {
            // Each entity is a key, so adding the same entity twice throws from the underlying
            // Dictionary.
            var map = new DictionarySortedByValue();
            foreach (var item in (IEnumerable)Table)
            {
                string displayValue = null;
                if (DisplayProperty != null)
                    displayValue = Convert.ToString(DisplayProperty.GetValue(item));
                // Falls back to the entity's own ToString when there is no display property or its
                // value converts to null or an empty string, so every entry has some text.
                if (string.IsNullOrEmpty(displayValue))
                    displayValue = item.ToString();
                map.Add(item, displayValue);
            }
            return map;
        }

        #endregion

        #region public API

        /// <summary>
        /// For internal use only.
        /// </summary>
        public string DisplayPath
        {
            // Returns an empty string, not null, so callers can assign it to a display member path
            // without a null check.
            get
            {
                if (DisplayProperty == null)
                    return string.Empty;
                return DisplayProperty.Name;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public string ValuePath
        {
            // Returns an empty string when the key is not a single property, because the factories
            // pass null for such keys.
            get
            {
                if (IdProperty == null)
                    return string.Empty;
                return IdProperty.Name;
            }
        }

        #endregion

        #region static part

        /// <summary>
        /// Yields a table group only for a single-valued navigation property of a known entity
        /// type; every other case returns null with the out key left null.
        /// </summary>
        private static ClientTableGroup GetTableGroup(ClientScope scope, Type itemType, string propertyName, out ClientEntityProperty foreignKeyProperty)
        {
            foreignKeyProperty = null;
            var db = scope.ClientCache.Database;
            var entityType = db.GetEntityType(itemType);
            if (entityType == null)
                return null;
            var prop = entityType.Properties[propertyName];
            // Collection navigations and plain scalar properties have no single related entity to
            // look up, so they are rejected.
            if (prop == null || prop.IsCollection || !prop.IsNavigationProperty)
                return null;
            // The foreign key is set before the table group is fetched, so a caller that gets a
            // group also gets the key that links the two tables.
            foreignKeyProperty = prop.NavigationPropertyKey;
            // Resolves the group by the navigation property's CLR type, which is the related
            // entity's type.
            return db.GetOrCreateTableGroup(prop.ClrPropertyType, true);
        }

        /// <summary>
        /// Builds a lookup for a navigation property of itemType, returning null when the property,
        /// its table, or a display property cannot be resolved.
        /// </summary>
        internal static LookupInfo GetFrom(ClientScope scope, Type itemType, string propertyName)
        {
            ClientEntityProperty foreignKeyProperty;
            var tableGroup = GetTableGroup(scope, itemType, propertyName, out foreignKeyProperty);
            if (tableGroup == null || tableGroup.DefaultTable == null)
                return null;
            ClientEntityProperty displayProperty;
            // A false result rejects the type, while a true result may still leave displayProperty
            // null.
            if (!tableGroup.EntityType.TryChooseDisplayProperty(out displayProperty))
                return null;
            // The sort path runs through the navigation property: for property "Category" and
            // display property "Name" it becomes "Category.Name"; with no display property it is
            // just "Category".
            var sortPath = propertyName;
            if (displayProperty != null)
                sortPath += "." + displayProperty.Name;
            return new LookupInfo(scope.CreateViewLateBound(tableGroup.DefaultTable.BaseQuery), tableGroup.DefaultTable, displayProperty, SingleKey(tableGroup.EntityType.KeyProperties), foreignKeyProperty, sortPath);
        }

        /// <summary>
        /// Builds a lookup over the entity type itself, so there is no foreign key and no sort
        /// path.
        /// </summary>
        internal static LookupInfo GetFrom(ClientScope scope, Type itemType)
        {
            var tableGroup = scope.ClientCache.Database.GetOrCreateTableGroup(itemType, true);
            if (tableGroup == null || tableGroup.DefaultTable == null)
                return null;
            ClientEntityProperty displayProperty;
            if (!tableGroup.EntityType.TryChooseDisplayProperty(out displayProperty))
                return null;
            return new LookupInfo(scope.CreateViewLateBound(tableGroup.DefaultTable.BaseQuery), tableGroup.DefaultTable, displayProperty, SingleKey(tableGroup.EntityType.KeyProperties), null, null);
        }

        // A composite or empty key gives null, which leaves ValuePath empty.
        private static ClientEntityProperty SingleKey(IEnumerable<ClientEntityProperty> keyProperties)
        {
            // For keys {OrderId, ProductId} the count is 2 and the result is null.
            return keyProperties.Count() == 1 ? keyProperties.First() : null;
        }

        #endregion

        #region sub types

        #region DictionarySortedByValue

        /// <summary>
        /// A Dictionary whose enumeration, Keys, Values and CopyTo follow ascending value order;
        /// lookups, adds and removes go straight to the inner Dictionary.
        /// </summary>
        private class DictionarySortedByValue : IDictionary
        {
            private Dictionary<object, object> _dic = new Dictionary<object, object>();
            /// <summary>
            /// Exposes the inner Dictionary through the non-generic IDictionary interface so the
            /// object-keyed members can forward to it.
            /// </summary>
            private IDictionary _idic { get { return _dic; } }

            /// <summary>
            /// Compares the boxed key-value pairs that the copy step puts in the array, ordering
            /// them by value with the non-generic default comparer.
            /// </summary>
            private class ValueComparer : IComparer
            {
                public static readonly ValueComparer Instance = new ValueComparer();

                public int Compare(object x, object y)
                {
                    var kvp1 = (KeyValuePair<object, object>)x;
                    var kvp2 = (KeyValuePair<object, object>)y;
                    return Comparer.Default.Compare(kvp1.Value, kvp2.Value);
                }
            }

            public void CopyTo(Array array, int index)
            {
                _idic.CopyTo(array, index);
                // Sorts only the Count slots just written from index, leaving the rest of the
                // array untouched.
                Array.Sort(array, index, Count, ValueComparer.Instance);
            }

            private IEnumerable<KeyValuePair<object, object>> OrderedPairs()
            {
                // Orders lazily on each enumeration, so every call sees current contents sorted
                // afresh rather than a cached order.
                return _dic.OrderBy(p => p.Value);
            }

            public IDictionaryEnumerator GetEnumerator()
            {
                return new Enumerator(OrderedPairs().GetEnumerator());
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return OrderedPairs().GetEnumerator();
            }

            public int Count { get { return _idic.Count; } }

            public object SyncRoot { get { return _idic.SyncRoot; } }

            public bool IsSynchronized { get { return _idic.IsSynchronized; } }

            public bool Contains(object key)
            {
                return _idic.Contains(key);
            }

            public void Add(object key, object value)
            {
                _idic.Add(key, value);
            }

            public void Clear()
            {
                _idic.Clear();
            }

            public void Remove(object key)
            {
                _idic.Remove(key);
            }

            public object this[object key]
            {
                get
                {
                    return _idic[key];
                }
                set
                {
                    _idic[key] = value;
                }
            }

            public ICollection Keys
            {
                get
                {
                    // Returns a new list each call, so the result is a snapshot that later changes
                    // to the dictionary do not alter.
                    return OrderedPairs().Select(p => p.Key).ToList();
                }
            }

            public ICollection Values
            {
                get
                {
                    return OrderedPairs().Select(p => p.Value).ToList();
                }
            }

            public bool IsReadOnly { get { return _idic.IsReadOnly; } }

            public bool IsFixedSize { get { return _idic.IsFixedSize; } }

            /// <summary>
            /// Adapts the ordered pair sequence to IDictionaryEnumerator, turning each pair into a
            /// DictionaryEntry on demand.
            /// </summary>
            private class Enumerator : IDictionaryEnumerator
            {
                private IEnumerator<KeyValuePair<object, object>> _iter;

                public Enumerator(IEnumerator<KeyValuePair<object, object>> iter)
                {
                    _iter = iter;
                }

                public bool MoveNext()
                {
                    return _iter.MoveNext();
                }

                public void Reset()
                {
                    _iter.Reset();
                }

                /// <summary>
                /// Current is the boxed DictionaryEntry, which is the item type non-generic
                /// dictionary enumeration exposes.
                /// </summary>
                public object Current { get { return Entry; } }

                public DictionaryEntry Entry
                {
                    get { return new DictionaryEntry(_iter.Current.Key, _iter.Current.Value); }
                }

                public object Key { get { return Entry.Key; } }

                public object Value { get { return Entry.Value; } }
            }
        }

        #endregion

        #endregion
    }
}
