/*
 * Connects a tree of filter nodes to a data source and applies it. Setting ItemsSource or
 * MemberPath, or a change reported by a BindingSource source, runs UpdateDataCollection. That
 * method resolves the actual source, wraps it as an IDataCollection, records its item type and
 * moves the FilterChanged subscription to the new collection. GetPropertyList reflects over that
 * item type to offer filterable properties, with nested ones when asked, and ListingProperty lets
 * handlers hide or rename each one. SetExpression rebuilds the node tree under Filter from an
 * expression, and ApplyFilterAsync turns the tree into a filter expression and applies or removes
 * it once FilterChanging allows it.
 */
using C1.DataCollection;
using C1.DataCollection.BindingList;
using C1.Win.DataFilter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace C1.Win.DataFilter.Model
{
    internal class FilterEditorModel : IDisposable
    {
        #region Fields (4)

        /// <summary>
        /// Raw source as assigned, before resolution; GetItemsSource turns it into what
        /// UpdateDataCollection wraps.
        /// </summary>
        private object _itemsSource;
        /// <summary>
        /// Collection that filtering runs against; it stays null until a source matching one of the
        /// cases in UpdateDataCollection has been resolved.
        /// </summary>
        private IDataCollection<object> _dataCollection;
        /// <summary>
        /// Item type read from the current collection; while it is null GetPropertyList returns an
        /// empty list.
        /// </summary>
        private Type _sourceItemType;
        /// <summary>
        /// Starts as an empty string, so an unset path skips both member lookups in GetItemsSource.
        /// </summary>
        private string _memberPath = string.Empty;

        #endregion Fields

        #region Constructors (1)

        public FilterEditorModel()
        {
            Filter = new CombinationFilterNodeModel();
        }

        #endregion Constructors

        #region Properties (6)

        public bool NestedPropertiesVisibility { get; set; }

        /// <summary>
        /// Root combination node of the editable tree; SetExpression replaces this instance when it
        /// is given a combination expression.
        /// </summary>
        public CombinationFilterNodeModel Filter { get; private set; }

        /// <summary>
        /// Null until a source has been resolved into a collection.
        /// </summary>
        public IReadOnlyList<object> View => _dataCollection;


        public object ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Object comparison by reference, so assigning the same object again does not
                // rebuild the collection.
                if (value != _itemsSource)
                {
                    // Must run before the field changes, because RemoveBSHandlers reads
                    // ItemsSource to find the old BindingSource.
                    RemoveBSHandlers();

                    _itemsSource = value;

                    UpdateDataCollection();

                    // These handlers let later changes to the BindingSource's DataSource or
                    // DataMember rebuild the collection without reassigning ItemsSource.
                    if (_itemsSource is BindingSource bs)
                    {
                        bs.DataMemberChanged += ItemsSource_DataMemberChanged;
                        bs.DataSourceChanged += ItemsSource_DataSourceChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Either BindingSource change can alter what GetItemsSource resolves, so both handlers
        /// rebuild the collection.
        /// </summary>
        private void ItemsSource_DataSourceChanged(object sender, EventArgs e)
        {
            UpdateDataCollection();
        }

        private void ItemsSource_DataMemberChanged(object sender, EventArgs e)
        {
            UpdateDataCollection();
        }

        public string MemberPath
        {
            get { return _memberPath; }
            set
            {
                if (value != _memberPath)
                {
                    _memberPath = value;

                    // GetItemsSource reads the path, so the source is resolved again with the new
                    // value.
                    UpdateDataCollection();
                }
            }
        }

        public bool IsSupportedNestedProperties
        {
            get
            {
                // Only the C1BindingListDataCollection wrapper turns nested properties off; a null
                // collection counts as supported.
                var enableNestedProperties = !(_dataCollection is C1BindingListDataCollection);

                return enableNestedProperties;             
            }
        }

        #endregion Properties

        #region Methods (11)

        // Public Methods (5) 

        public async Task ApplyFilterAsync()
        {
            // Three outcomes: a null expression from the tree removes a filter the collection
            // already has; a non-null one that CanFilter accepts is applied; anything else does
            // nothing and raises no FilterChanging.
            if (ItemsSource != null && _dataCollection != null)
            {
                var filter = Filter.GetFilterExpression();

                CancelEventArgs e = new CancelEventArgs();

                if (filter == null && _dataCollection.GetFilterExpression() != null)
                {
                    // FilterChanging is raised only when a change is about to be made; a handler
                    // that sets Cancel leaves the current filter in place.
                    OnFilterChanging(e);

                    if (!e.Cancel)
                    {
                        await _dataCollection.RemoveFilterAsync();
                    }
                }
                else if (filter != null && _dataCollection.CanFilter(filter))
                {
                    OnFilterChanging(e);

                    if (!e.Cancel)
                    {
                        await _dataCollection.FilterAsync(filter);
                    }
                }
            }
        }

        public void ClearFilter()
        {
            // Only empties the node tree; the collection keeps its filter until ApplyFilterAsync
            // runs.
            Filter.Filters.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IEnumerable<PropertyItem> GetPropertyList()
        {
            var list = new List<PropertyItem>();

            if (_sourceItemType != null)
            {
                // The top level lists public instance properties; a ListingProperty handler can
                // drop one by setting Cancel or change its display name through Name.
                var props = _sourceItemType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                foreach (var prop in props)
                {
                    var ev = new ListingPropertyEventArgs(prop);

                    OnListingProperty(ev);

                    if (ev.Cancel)
                    {
                        continue;
                    }

                    var item = new PropertyItem(prop, ev.Name);

                    list.Add(item);

                    // Nested levels are added only when the caller asked for them and the current
                    // collection supports them.
                    if (NestedPropertiesVisibility && IsSupportedNestedProperties)
                    {
                        GetNestedProperties(item);
                    }
                }
            }

            return list;
        }

        public void SetExpression(C1.DataFilter.Expression expression)
        {
            // A combination root becomes the new Filter and its children are added beneath it; any
            // other expression is appended to the existing root's children without clearing them.
            if (expression is C1.DataFilter.CombinationExpression ce)
            {
                Filter = new CombinationFilterNodeModel(ce);

                foreach (var ex in ce.Expressions)
                {
                    SetExpression(ex, Filter.Filters);
                }
            }
            else
            {
                SetExpression(expression, Filter.Filters);
            }
        }

        // Protected Methods (1) 

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The BindingSource event handlers are removed here, so the source no longer calls
                // back into this model.
                RemoveBSHandlers();
            }
        }

        // Private Methods (5) 

        private object GetItemsSource()
        {
            // Resolution order: a BindingSource is returned as it is, ignoring MemberPath; a
            // DataSet yields the table named by MemberPath; otherwise a public property named
            // MemberPath is read from the source. The source itself is returned when there is no
            // path or no such property. For example, MemberPath "Orders" on an object with an
            // Orders property yields that property's value.
            object itemsSource = ItemsSource;

            if (itemsSource is BindingSource bs)
            {
                return bs;
            }

            if (itemsSource is DataSet ds && !string.IsNullOrEmpty(MemberPath))
            {
                return ds.Tables[MemberPath];
            }

            if (!string.IsNullOrEmpty(MemberPath) && itemsSource != null)
            {
                var mi = itemsSource.GetType().GetProperty(MemberPath);

                if (mi != null)
                {
                    itemsSource = mi.GetValue(itemsSource, null);
                }
            }

            return itemsSource;
        }

        private void GetNestedProperties(PropertyItem item)
        {
            // Chain holds the path from the top-level property down to this item and is used to
            // stop cycles.
            var chain = new List<System.Reflection.PropertyInfo>
            {
                item.Property
            };

            for (var parent = item.Parent; parent != null; parent = parent.Parent)
            {
                chain.Insert(0, parent.Property);
            }

            var type = item.Property.PropertyType;
            var props = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // A property is skipped when it repeats the item itself (same name and type) or
            // already appears on the path, so a type that points back to an ancestor stops instead
            // of recursing forever.
            foreach (var prop in props)
            {
                //// Ignore recursive property loops
                if ((prop.PropertyType == type && prop.Name == item.Property.Name) || chain.Contains(prop))
                {
                    continue;
                }

                // The chain is passed along so ListingProperty handlers can see where the nested
                // property sits.
                var ev = new ListingPropertyEventArgs(prop, chain);

                OnListingProperty(ev);

                if (ev.Cancel)
                {
                    continue;
                }

                // Path is the parent's PropertyName joined to the property name with a dot, e.g.
                // Customer and City give Customer.City.
                var propertyItem = new PropertyItem(prop, ev.Name, item.PropertyName + "." + prop.Name, item);

                // The list is created on first use, so items with no accepted children keep
                // NestedProperties null.
                if (item.NestedProperties == null)
                {
                    item.NestedProperties = new List<PropertyItem>();
                }

                item.NestedProperties.Add(propertyItem);

                // Depth-first: each accepted property is expanded fully before its next sibling.
                GetNestedProperties(propertyItem);
            }
        }

        private void RemoveBSHandlers()
        {
            if (ItemsSource is BindingSource bs)
            {
                bs.DataMemberChanged -= ItemsSource_DataMemberChanged;
                bs.DataSourceChanged -= ItemsSource_DataSourceChanged;
            }
        }

        private void SetExpression(C1.DataFilter.Expression expression, System.Collections.ObjectModel.Collection<FilterNodeModel> list)
        {
            // Operation expressions become leaves, combinations add a node and recurse into their
            // children, and any other expression type is skipped.
            switch (expression)
            {
                case C1.DataFilter.OperationExpression op:
                    list.Add(new OperationFilterNodeModel(op));

                    break;
                case C1.DataFilter.CombinationExpression ex:
                    var ce = new CombinationFilterNodeModel(ex);

                    list.Add(ce);

                    foreach (var c in ex.Expressions)
                    {
                        SetExpression(c, ce.Filters);
                    }

                    break;
            }
        }

        private void UpdateDataCollection()
        {
            // Detach from the old collection first so it no longer raises FilterChanged through
            // this model.
            if (_dataCollection != null)
            {
                _dataCollection.DetachFilterChanged(ItemsSource_FilterChanged);
            }

            var itemsSource = GetItemsSource();

            // The first matching case wins, so an object that already is an IDataCollection is
            // used directly instead of being wrapped.
            switch (itemsSource)
            {
                case IDataCollection<object> dc:
                    _dataCollection = dc;

                    break;
                case IBindingListView bls:
                    _dataCollection = bls.AsDataCollection();

                    break;
                case DataTable dt:
                    _dataCollection = dt.AsDataCollection();

                    break;
                case IEnumerable enObj:
                    _dataCollection = new C1FilterDataCollection<object>(enObj);

                    break;
            }

            // Comparing the old and new type raises ItemTypeChanged only on a real change;
            // switching between two sources with the same item type does not raise it.
            var oldSourceItemType = _sourceItemType;

            _sourceItemType = _dataCollection?.GetItemType();

            if (_sourceItemType != oldSourceItemType)
            {
                OnItemTypeChanged();
            }

            // Attached last, to whichever collection is now current.
            if (_dataCollection != null)
            {
                _dataCollection.AttachFilterChanged(ItemsSource_FilterChanged);
            }
        }

        #endregion Methods

        #region Events (4)

        // Events (4) 

        public event EventHandler<EventArgs> ItemTypeChanged;
        protected void OnItemTypeChanged(EventArgs e)
        {
            ItemTypeChanged?.Invoke(this, e);
        }
        private void OnItemTypeChanged()
        {
            OnItemTypeChanged(EventArgs.Empty);
        }

        public event EventHandler<ListingPropertyEventArgs> ListingProperty;
        protected void OnListingProperty(ListingPropertyEventArgs e)
        {
            ListingProperty?.Invoke(this, e);
        }

        public event EventHandler<CancelEventArgs> FilterChanging;
        protected void OnFilterChanging(CancelEventArgs e)
        {
            FilterChanging?.Invoke(this, e);
        }

        public event EventHandler FilterChanged;
        protected void OnFilterChanged(EventArgs e)
        {
            FilterChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Relays the collection's FilterChanged as this model's own, with the same arguments.
        /// </summary>
        private void ItemsSource_FilterChanged(object sender, EventArgs e)
        {
            OnFilterChanged(e);
        }

        #endregion Events
    }
}
