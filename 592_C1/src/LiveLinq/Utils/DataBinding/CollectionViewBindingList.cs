/*
 * Adapts a WPF ICollectionView to the Windows Forms IBindingListView and ICancelAddNew contracts;
 * the casts below require the view to also be an IEditableCollectionView and an IList. Plain list
 * calls go to the view as IList, new-item and removal calls go to its editable interface, and
 * sorts and string filters are turned into the view's SortDescriptions and Filter predicate. A
 * per-item listener watches item property changes. It is subscribed to every item in the
 * constructor and kept in step with the view's CollectionChanged events, which are also forwarded
 * as ListChanged with the configured sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Utils.DataBinding
{
    internal class CollectionViewBindingList : IBindingListView, ICancelAddNew
    {
        /// <summary>
        /// Sender used when forwarding collection changes as ListChanged; it falls back to this
        /// wrapper when the constructor gets null. ItemChanged events are always raised with this
        /// wrapper as sender.
        /// </summary>
        private object _eventSender;

        private ICollectionView CollectionView;

        /// <summary>
        /// A hard cast, so a view without IEditableCollectionView throws InvalidCastException the
        /// first time AllowNew, AddNew, EndNew, CancelNew, AllowRemove, Remove or RemoveAt is used.
        /// </summary>
        private IEditableCollectionView EditableCollectionView
        {
            get { return (IEditableCollectionView)CollectionView; }
        }

        /// <summary>
        /// Enumeration, Count, IndexOf and indexing all go through this cast, so positions are
        /// positions in the view, after its sorting and filtering.
        /// </summary>
        private IList List
        {
            get { return (IList)CollectionView; }
        }

        /// <summary>
        /// getPropertyValue is passed to the StringFilter that backs the Filter property.
        /// </summary>
        public CollectionViewBindingList(ICollectionView collectionView, Func<object, string, object> getPropertyValue, object eventSender = null)
        {
            CollectionView = collectionView;
            _eventSender = eventSender ?? this;
            _filter = new StringFilter(getPropertyValue);

            // Turns an item's property change into ItemChanged at the item's current view index.
            // Nothing is raised when there are no subscribers or when the item is not in the view
            // (index below zero). The delegate is copied to a local before the null check, so it
            // cannot become null between the check and the call.
            _itemListener.PropertyChanged += (s, e) =>
            {
                var changed = _listChanged;
                if (changed == null) return;
                var index = IndexOf(s);
                if (index < 0) return;

                changed(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            };

            // Items added later are picked up only by OnCollectionChanged, which is attached only
            // while ListChanged has subscribers.
            foreach (var item in this)
            {
                _itemListener.StartListening(item);
            }
        }

        #region IBindingListView impl

        public bool SupportsSearching { get { return true; } }

        public void AddIndex(PropertyDescriptor property)
        {
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
        }

        public int Find(PropertyDescriptor property, object key)
        {
            // Scans the items in view order and compares key with object.Equals against each
            // item's property value; the result is the view position of the first match.
            return this.Cast<object>().IndexOf(x => Equals(key, property.GetValue(x)));
        }

        public bool AllowNew { get { return EditableCollectionView.CanAddNew; } }

        public object AddNew()
        {
            return EditableCollectionView.AddNew();
        }

        /// <summary>
        /// Commits only when index is the pending new item's view position; calls for any other row
        /// do nothing.
        /// </summary>
        public void EndNew(int index)
        {
            if (index == IndexOf(EditableCollectionView.CurrentAddItem))
            {
                EditableCollectionView.CommitNew();
            }
        }

        /// <summary>
        /// Cancels only when index matches the pending new item, mirroring EndNew.
        /// </summary>
        public void CancelNew(int index)
        {
            if (index == IndexOf(EditableCollectionView.CurrentAddItem))
            {
                EditableCollectionView.CancelNew();
            }
        }

        public bool AllowEdit { get { return true; } }

        public bool AllowRemove { get { return EditableCollectionView.CanRemove; } }

        public void Remove(object value)
        {
            EditableCollectionView.Remove(value);
        }

        public void RemoveAt(int index)
        {
            EditableCollectionView.RemoveAt(index);
        }

        public bool SupportsSorting { get { return CollectionView.CanSort; } }

        public bool SupportsAdvancedSorting { get { return CollectionView.CanSort; } }

        private ListSortDescriptionCollection _sortDescriptions;

        /// <summary>
        /// Wraps the single property in a one-element collection so both overloads follow the same
        /// path.
        /// </summary>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            Argument.NotNull(property, "property");
            var sorts = new ListSortDescriptionCollection(new ListSortDescription[] { new ListSortDescription(property, direction) });
            ApplySort(sorts);
        }

        /// <summary>
        /// Rebuilds the view's sort inside a DeferRefresh scope, so the view re-sorts once when the
        /// scope ends. Descriptions without a PropertyDescriptor are dropped. If none remain, or
        /// sorts is null, the view is left unsorted and _sortDescriptions becomes null. For
        /// example, two descriptions where one has a null property yield one SortDescription, using
        /// the other property's Name.
        /// </summary>
        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            using (this.CollectionView.PreserveCurrentItem())
            using (CollectionView.DeferRefresh())
            {
                this.CollectionView.SortDescriptions.Clear();
                if (sorts != null)
                {
                    sorts = new ListSortDescriptionCollection(
                        sorts.Cast<ListSortDescription>()
                        .Where(d => d.PropertyDescriptor != null)
                        .ToArray());

                    if (sorts.Count == 0)
                    {
                        sorts = null;
                    }
                }
                if (sorts != null)
                {
                    foreach (ListSortDescription s in sorts)
                    {
                        this.CollectionView.SortDescriptions.Add(new SortDescription(s.PropertyDescriptor.Name, s.SortDirection));
                    }
                }

                // The filtered copy is what IsSorted, SortDirection, SortProperty and
                // SortDescriptions report.
                _sortDescriptions = sorts;
            }
        }

        public bool IsSorted
        {
            get { return _sortDescriptions != null && _sortDescriptions.Count > 0; }
        }

        public void RemoveSort()
        {
            ApplySort(null);
        }

        public ListSortDirection SortDirection
        {
            // With no sort this reports Ascending; otherwise it reports the direction of the first
            // description.
            get { return (_sortDescriptions == null || _sortDescriptions.Count == 0) ? ListSortDirection.Ascending : _sortDescriptions[0].SortDirection; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return (_sortDescriptions == null || _sortDescriptions.Count == 0) ? null : _sortDescriptions[0].PropertyDescriptor; }
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get { return _sortDescriptions; }
        }

        public bool SupportsFiltering { get { return CollectionView.CanFilter; } }

        public void RemoveFilter()
        {
            Filter = null;
        }

        private StringFilter _filter;

        /// <summary>
        /// The string is kept in StringFilter. Null or empty removes the view's predicate entirely;
        /// any other value installs StringFilter.PassesFilter as the view's Filter.
        /// </summary>
        public string Filter
        {
            get { return _filter.Filter; }
            set
            {
                _filter.Filter = value;

                if (string.IsNullOrEmpty(value))
                {
                    CollectionView.Filter = null;
                }
                else
                {
                    CollectionView.Filter = _filter.PassesFilter;
                }
            }
        }

        #endregion

        /// <summary>
        /// Watches property changes on individual items; the handler added in the constructor turns
        /// them into ItemChanged events.
        /// </summary>
        private PropertyChangeListener<object> _itemListener = new SafePropertyChangeListener<object>(new DynamicPropertyChangeListener<object>());

        public bool SupportsChangeNotification { get { return true; } }

        /// <summary>
        /// True while OnCollectionChanged is attached to the view: it is attached with the first
        /// ListChanged handler and detached when the last one is removed.
        /// </summary>
        private bool _isListeningChanges;

        private event ListChangedEventHandler _listChanged;

        public event ListChangedEventHandler ListChanged
        {
            add
            {
                // Null handlers are ignored, so they never cause the view subscription to be
                // attached.
                if (value == null) return;

                _listChanged += value;

                if (!_isListeningChanges)
                {
                    CollectionView.CollectionChanged += OnCollectionChanged;
                    _isListeningChanges = true;
                }
            }

            remove
            {
                _listChanged -= value;

                if (_listChanged == null && _isListeningChanges)
                {
                    CollectionView.CollectionChanged -= OnCollectionChanged;
                    _isListeningChanges = false;
                }
            }
        }

        /// <summary>
        /// Keeps the item listener matched to the view's contents. Outgoing items stop being
        /// watched and incoming ones start. Reset clears every subscription and subscribes again to
        /// each current item. Move changes no subscriptions. Every action, including Move, is then
        /// forwarded through BindingHelper.RaiseListChanged.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            _itemListener.StopListening(item);
                        }
                    }
                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            _itemListener.StartListening(item);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    _itemListener.Clear();
                    foreach (var item in this)
                    {
                        _itemListener.StartListening(item);
                    }
                    break;
            }

            BindingHelper.RaiseListChanged(_listChanged, _eventSender, e);
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        public int Count
        {
            get { return List.Count; }
        }

        public object SyncRoot
        {
            get { return List.SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return List.IsSynchronized; }
        }

        public int Add(object value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Contains asks the view directly, while the other list members use the IList cast.
        /// </summary>
        public bool Contains(object value)
        {
            return CollectionView.Contains(value);
        }

        public void Clear()
        {
            List.Clear();
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            List.Insert(index, value);
        }

        public bool IsReadOnly
        {
            get { return List.IsReadOnly; }
        }

        public bool IsFixedSize
        {
            get { return List.IsFixedSize; }
        }

        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }
    }
}
