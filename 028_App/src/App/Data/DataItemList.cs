using System;
using System.Data;
using System.Collections;
using System.ComponentModel;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Represents the strongly typed list of incoming rows.
    /// </summary>
    internal class DataItemList : System.ComponentModel.ITypedList, System.ComponentModel.IBindingList
    {
        private RowsetBase rowset;

        /// <summary>
        /// The rows in row order. The indexer, Count, enumeration and the IList members all read
        /// this list.
        /// </summary>
        private ArrayList items = new ArrayList();

        private ArrayList tableSources;

        /// <summary>
        /// This is a sorted copy used only by FindRowIndex. It stays valid while sortedFields
        /// matches the requested fields by reference and sortedTimestamp equals the rowset
        /// timestamp.
        /// </summary>
        private ArrayList sortedItems;

        private EntityItem[] sortedFields;

        private long sortedTimestamp;

        internal DataItemList(RowsetBase rowset)
        {
            this.rowset = rowset;
        }

        /// <summary>
        /// Returns the collection of <see cref="T:System.ComponentModel.PropertyDescriptor" /> objects on the specified array of <see cref="T:System.ComponentModel.PropertyDescriptor" /> objects.
        /// </summary>
        /// <param name="listAccessors">An array of <see cref="T:System.ComponentModel.PropertyDescriptor" />.</param>
        /// <returns>Returns <see cref="T:System.ComponentModel.PropertyDescriptorCollection" />.</returns>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // One descriptor is built per column, fresh on each call. listAccessors is ignored, so
            // every call describes the same flat row shape.
            FieldDescriptor[] descriptors = new FieldDescriptor[this.rowset.GetColumnList().Count];
            for (int i = 0; i < this.rowset.GetColumnList().Count; i++)
            {
                descriptors[i] = new FieldDescriptor(this.rowset.GetColumnList().GetItem(i));
            }
            return new PropertyDescriptorCollection(descriptors);
        }

        /// <summary>
        /// Returns the name of the list being represented by the data source.
        /// </summary>
        /// <param name="listAccessors">An array of type <see cref="T:System.ComponentModel.PropertyDescriptor" /> bound to the data source list, or a null reference (<see langword="Nothing" /> in Visual Basic) if the list has no associated <see cref="T:System.ComponentModel.PropertyDescriptor" /> objects.</param>
        /// <returns>Returns the <see langword="string" /> value.</returns>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.rowset.GetTableName();
        }

        /// <summary>
        /// Determines if a <see cref="T:System.Collections.IList" /> has a fixed size.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if a <see cref="T:System.Collections.IList" /> is read-only.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        public bool IsReadOnly
        {
            get
            {
                return this.rowset.IsReadOnly();
            }
        }

        /// <summary>
        /// Indexer.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The item from the list under <paramref name="index" />.</returns>
        public object this[int index]
        {
            get
            {
                return this.items[index];
            }
            set
            {
                // The setter replaces the slot directly. It raises no notification and does not
                // detach the old item.
                this.items[index] = value;
            }
        }

        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.IList" />.
        /// </summary>
        /// <param name="value">The object to add to the <see cref="T:System.Collections.IList" />.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(object value)
        {
            // Add and Insert store the value without notification and without the AllowAddNew2
            // check that AddNew applies.
            return this.items.Add(value);
        }

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.IList" />.
        /// </summary>
        public void Clear()
        {
            // Every item is detached before the list empties. Rows still held elsewhere then read
            // as DBNull through FieldDescriptor.
            foreach (DataItem item in (IEnumerable)this)
            {
                item.SetDetached(true);
            }
            this.items.Clear();
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.IList" /> contains a specific value.
        /// </summary>
        /// <param name="value">The object to locate in the <see cref="T:System.Collections.IList" />.</param>
        /// <returns>
        /// 	<see langword="true" /> if the <see langword="Object" /> is found in the <see cref="T:System.Collections.IList" />; otherwise, <see langword="false" />.</returns>
        public bool Contains(object value)
        {
            return this.items.Contains(value);
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.IList" />.
        /// </summary>
        /// <param name="value">The object to locate in the <see cref="T:System.Collections.IList" />.</param>
        /// <returns>The index of value if found in the list; otherwise, -1.</returns>
        public int IndexOf(object value)
        {
            return this.items.IndexOf(value);
        }

        /// <summary>
        /// Inserts an item to the <see cref="T:System.Collections.IList" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The object to insert into the <see cref="T:System.Collections.IList" />.</param>
        public void Insert(int index, object value)
        {
            this.items.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.IList" />.
        /// </summary>
        /// <param name="value">The object to remove from the <see cref="T:System.Collections.IList" />.</param>
        public void Remove(object value)
        {
            int index = this.IndexOf(value);
            // A value that is not in the list is ignored.
            if (index >= 0)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes an item from the <see cref="T:System.Collections.IList" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            try
            {
                // Deletion is checked against the rowset permission first. The item then commits
                // its own delete rather than being removed here. Any failure, including a bad
                // index, goes to HandleError.
                if (!this.rowset.AllowDelete2())
                {
                    throw new DisabledOperationException(this.rowset.GetExtendedTable(), OperationEnum.Delete);
                }
                DataItem item = (DataItem)this[index];
                item.CommitDelete();
            }
            catch (System.Exception exception)
            {
                this.HandleError(exception);
            }
        }

        /// <summary>
        /// Gets the number of items in the list.
        /// </summary>
        /// <value>The number of items.</value>
        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        /// <summary>
        /// Determines whether access to the list is synchronized.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the list.
        /// </summary>
        /// <value>The list itself.</value>
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.ICollection" /> to an <see cref="T:System.Array" />, starting at a particular <see langword="Array" /> index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array" /> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection" />. The <see cref="T:System.Array" /> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array" /> at which copying begins.</param>
        public void CopyTo(System.Array array, int index)
        {
            // Copying starts at index. The array needs Count slots from there on, or SetValue
            // throws.
            IEnumerator enumerator = this.GetEnumerator();
            while (enumerator.MoveNext())
            {
                array.SetValue(enumerator.Current, index++);
            }
        }

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>Returns a <see cref="T:System.Collections.IEnumerator" /> that can be used to iterate through the collection.</returns>
        public IEnumerator GetEnumerator()
        {
            return new DataItemEnumerator(this);
        }

        /// <summary>
        /// Adds a <see cref="T:System.ComponentModel.PropertyDescriptor" /> to the indexes used for searching.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor" /> to add to the indexes used for searching.</param>
        public void AddIndex(PropertyDescriptor property)
        {
        }

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        /// <returns>The item that was added to the list.</returns>
        public object AddNew()
        {
            try
            {
                // AddNew returns null when the failure was reported to a data set instead of
                // thrown.
                if (!this.rowset.AllowAddNew2())
                {
                    throw new DisabledOperationException(this.rowset.GetExtendedTable(), OperationEnum.AddNew);
                }
                return this.rowset.GetNewItem();
            }
            catch (System.Exception exception)
            {
                this.HandleError(exception);
                return null;
            }
        }

        /// <summary>
        /// Sorts the list based on a <see cref="T:System.ComponentModel.PropertyDescriptor" /> and a <see cref="T:System.ComponentModel.ListSortDirection" />.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor" /> to sort by.</param>
        /// <param name="direction">One of the <see cref="T:System.ComponentModel.ListSortDirection" /> values.</param>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // Sorting and searching are not supported. ApplySort, Find and RemoveSort report
            // NotSupportedException, while AddIndex and RemoveIndex silently do nothing.
            this.HandleError(new NotSupportedException());
        }

        /// <summary>
        /// Returns the index of the row that has the given <see cref="T:System.ComponentModel.PropertyDescriptor" />.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor" /> to search on.</param>
        /// <param name="key">The value of the <paramref name="property" /> parameter to search for.</param>
        /// <returns>The index of the row that has the given <see cref="T:System.ComponentModel.PropertyDescriptor" />.</returns>
        public int Find(PropertyDescriptor property, object key)
        {
            this.HandleError(new NotSupportedException());
            return -1;
        }

        /// <summary>
        /// Removes the <see cref="T:System.ComponentModel.PropertyDescriptor" /> from the indexes used for searching. 
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor" /> to remove from the indexes used for searching.</param>
        public void RemoveIndex(PropertyDescriptor property)
        {
        }

        /// <summary>
        /// Removes any sort applied using <see cref="M:ApplySort(System.ComponentModel.PropertyDescriptor,System.ComponentModel.ListSortDirection)" />.
        /// </summary>
        public void RemoveSort()
        {
            this.HandleError(new NotSupportedException());
        }

        /// <summary>
        /// Gets a value indicating whether you can edit items in the list.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        bool System.ComponentModel.IBindingList.AllowEdit
        {
            get
            {
                return !this.rowset.IsReadOnly();
            }
        }

        /// <summary>
        /// Gets a value indicating whether you can add items to the list using <see cref="M:AddNew" />.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        bool System.ComponentModel.IBindingList.AllowNew
        {
            get
            {
                return this.rowset.AllowAddNew2();
            }
        }

        /// <summary>
        /// Gets a value indicating whether you can remove items from the list using <see cref="M:IList.Remove" /> or <see cref="M:IList.RemoveAt" />.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        bool System.ComponentModel.IBindingList.AllowRemove
        {
            get
            {
                return this.rowset.AllowDelete2();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list is sorted.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        bool System.ComponentModel.IBindingList.IsSorted
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the direction of the sort.
        /// </summary>
        /// <value>Returns one of the <see cref="T:System.ComponentModel.ListSortDirection" /> values.</value>
        ListSortDirection System.ComponentModel.IBindingList.SortDirection
        {
            get
            {
                return ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Gets the <see cref="T:System.ComponentModel.PropertyDescriptor" /> that is being used for sorting.
        /// </summary>
        /// <value>The <see cref="T:System.ComponentModel.PropertyDescriptor" /> that is being used for sorting.</value>
        PropertyDescriptor System.ComponentModel.IBindingList.SortProperty
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports change notification.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        bool System.ComponentModel.IBindingList.SupportsChangeNotification
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports searching using the <see cref="M:IBindingList.Find" /> method.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        bool System.ComponentModel.IBindingList.SupportsSearching
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports sorting.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        bool System.ComponentModel.IBindingList.SupportsSorting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This field backs the ListChanged event. The accessors update it with compare-and-swap so
        /// that concurrent subscribe and unsubscribe calls never drop a handler.
        /// </summary>
        private ListChangedEventHandler listChanged;

        event ListChangedEventHandler System.ComponentModel.IBindingList.ListChanged
        {
            add
            {
                ListChangedEventHandler handler2;
                ListChangedEventHandler list = this.listChanged;
                // Retry until no other thread changed the field between the read and the swap.
                do
                {
                    handler2 = list;
                    ListChangedEventHandler handler3 = (ListChangedEventHandler)System.Delegate.Combine(handler2, value);
                    list = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref this.listChanged, handler3, handler2);
                }
                while ((object)list != (object)handler2);
            }

            remove
            {
                ListChangedEventHandler handler2;
                ListChangedEventHandler list = this.listChanged;
                do
                {
                    handler2 = list;
                    ListChangedEventHandler handler3 = (ListChangedEventHandler)System.Delegate.Remove(handler2, value);
                    list = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref this.listChanged, handler3, handler2);
                }
                while ((object)list != (object)handler2);
            }
        }

        /// <summary>
        /// Errors go to the data set of the rowset's extended table, or propagate to the caller
        /// when there is none.
        /// </summary>
        private void HandleError(System.Exception exception)
        {
            C1DataSet set = this.rowset.GetExtendedTable().DataSet;
            if (set == null)
            {
                throw exception;
            }
            set.HandleError(DataSetEventStatusEnum.ErrorsOccured, exception);
        }

        internal void AddTableSource(BaseDataTableSource source)
        {
            // The source list is created on first use, and a source already present is not added
            // twice.
            if (this.tableSources == null)
            {
                this.tableSources = new ArrayList();
            }
            if (this.tableSources.IndexOf(source) == -1)
            {
                this.tableSources.Add(source);
            }
        }

        internal void RemoveTableSource(BaseDataTableSource source)
        {
            if ((this.tableSources != null) && this.tableSources.Contains(source))
            {
                this.tableSources.Remove(source);
            }
        }

        internal void RefreshTableSources()
        {
            if (this.tableSources != null)
            {
                // Iterate a snapshot so a source can add or remove itself during Refresh.
                object[] dataTableSources = this.tableSources.ToArray();
                foreach (BaseDataTableSource source in dataTableSources)
                {
                    source.Refresh();
                }
            }
        }

        internal void RaiseListChanged(ChangeOrigin origin, ListChangedType changeType, int index)
        {
            // When the session suppresses notifications, everything below is skipped, including
            // referencing rowsets, views and table sources.
            if (this.rowset.GetSession().SuppressNotifications)
            {
                return;
            }
            DataItem item = null;
            if (changeType == ListChangedType.ItemChanged)
            {
                // A change at an index past the end is dropped. Index -1 means the whole list. A
                // detached row raises nothing at all.
                if (index >= this.items.Count)
                {
                    return;
                }
                if (index >= 0)
                {
                    item = (DataItem)this.items[index];
                    if (item.Detached)
                    {
                        return;
                    }
                }
            }
            if (changeType == ListChangedType.Reset)
            {
                // A reset clears the set of editing rows before any listener runs.
                this.rowset.GetEditingRows().Clear();
            }
            if ((this.listChanged != null) && (origin != ChangeOrigin.c))
            {
                ListChangedType type = changeType;
                // ItemChanged with index -1 names no single row, so bound listeners receive it as
                // Reset.
                if ((type == ListChangedType.ItemChanged) && (index == -1))
                {
                    type = ListChangedType.Reset;
                }
                ListChangedEventArgs e = new ListChangedEventArgs(type, index);
                // EndEditing runs even when ShouldNotify declines or a handler throws.
                try
                {
                    if (this.rowset.ShouldNotify(e))
                    {
                        this.listChanged(this, e);
                    }
                }
                finally
                {
                    this.rowset.EndEditing();
                }
            }
            if (origin != ChangeOrigin.e)
            {
                // Referencing rowsets receive a whole-list ItemChanged (index -1), which their own
                // listeners then get as Reset.
                foreach (RowsetBase referencing in this.rowset.GetReferencingRowsets())
                {
                    referencing.GetItems().RaiseListChanged(origin, ListChangedType.ItemChanged, -1);
                }
            }
            // item is non-null here because the same condition assigned it above.
            if (((changeType == ListChangedType.ItemChanged) && (index != -1)) && (item.ProxyRows != null))
            {
                item.ProxyRows.NotifyAll(changeType);
            }
            if (this.rowset.GetViewListeners() != null)
            {
                // This iterates a snapshot, and the Contains check skips a view that an earlier
                // view's handler has removed.
                object[] views = this.rowset.GetViewListeners().ToArray();
                foreach (DerivedView view in views)
                {
                    if (this.rowset.GetViewListeners().Contains(view))
                    {
                        // Views with identical rows get the exact change and index. Other views
                        // get only whole-list or structural notifications, and per-row changes do
                        // not reach them.
                        if (view.HasIdenticalRows)
                        {
                            view.NotifyItemChanged(changeType, index);
                        }
                        else if ((changeType != ListChangedType.ItemChanged) || (index == -1))
                        {
                            view.NotifyRowChanged((changeType == ListChangedType.ItemChanged) ? ListChangedType.ItemChanged : ListChangedType.Reset, null);
                        }
                    }
                }
            }
            if (this.tableSources != null)
            {
                // Snapshot again, so a source can detach itself while handling the event.
                object[] sourceArray = this.tableSources.ToArray();
                foreach (BaseDataTableSource source in sourceArray)
                {
                    source.RaiseListChanged(changeType, index);
                }
            }
        }

        internal void DeleteItemAt(int index)
        {
            DataItem item = (DataItem)this.items[index];
            // The session is read before the row is removed. A pending change is recorded only
            // when there is a session.
            UpdateSession session = this.rowset.GetSession().GetCurrentScope();
            this.rowset.OnItemAdded(item);
            item.ClearEditState();
            item.SetDetached(false);
            this.items.RemoveAt(index);
            // Moving the timestamp invalidates the sorted cache that FindRowIndex keeps.
            this.rowset.MarkTimestamp();
            if (session != null)
            {
                session.CurrentScope.QueueChange(new PendingChange(this.rowset, item, ChangeOrigin.b, ListChangedType.ItemDeleted, null, null, null, null));
            }
        }

        /// <summary>
        /// Returns the row number of a match, or the bitwise complement of a row number when there
        /// is no match. For example, -6 is ~5 and means the key falls before row 5. A key beyond
        /// every row returns ~Count.
        /// </summary>
        internal int FindRowIndex(object[] values, EntityItem[] fields, KeyIndex sortOrder, bool useBinarySearch)
        {
            RowComparer comparer = new RowComparer(this, fields);
            comparer.SetSortOrder(sortOrder);
            // Binary search over items directly requires the rows to already be in key order.
            // While the rowset has a new item, the cached sorted copy is used instead.
            if (useBinarySearch && !this.rowset.GetHasNewItem())
            {
                return this.items.BinarySearch(values, comparer);
            }
            // The cache is rebuilt when it is missing, when the fields differ in length or by
            // reference, or when the rowset timestamp has moved.
            bool stale = ((this.sortedItems == null) || (this.sortedFields == null)) || ((this.sortedFields.Length != fields.Length) || (this.rowset.GetTimestamp() != this.sortedTimestamp));
            for (int i = 0; !stale && (i < fields.Length); i++)
            {
                if (!object.ReferenceEquals(this.sortedFields[i], fields[i]))
                {
                    stale = true;
                }
            }
            if (stale)
            {
                this.sortedItems = new ArrayList(this.items);
                this.sortedItems.Sort(comparer);
                this.sortedFields = new EntityItem[fields.Length];
                // The fields are copied so that a later change to the caller's array cannot hide a
                // change in the key.
                System.Array.Copy(fields, this.sortedFields, fields.Length);
            }
            this.sortedTimestamp = this.rowset.GetTimestamp();
            int index = this.sortedItems.BinarySearch(values, comparer);
            int position = (index >= 0) ? index : ~index;
            if (position >= this.sortedItems.Count)
            {
                return ~this.items.Count;
            }
            DataItem item = (DataItem)this.sortedItems[position];
            // Sorted order differs from row order, so the hit is mapped back to its row through
            // RowNo.
            int rowNo = item.RowNo;
            if (index >= 0)
            {
                return rowNo;
            }
            return ~rowNo;
        }

        internal void ResetSortCache()
        {
            this.sortedItems = null;
            // A null copy with a zero timestamp forces a rebuild on the next FindRowIndex.
            this.sortedTimestamp = 0L;
        }

        internal RowsetBase GetTableSource()
        {
            return this.rowset;
        }

        internal IList GetItems()
        {
            return this.items;
        }
    }
}
