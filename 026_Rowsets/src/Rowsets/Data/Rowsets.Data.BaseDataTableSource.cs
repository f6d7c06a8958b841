/*
 * Presents one table view of a data set as a list that Windows Forms controls can bind to, through
 * ITypedList, IBindingList and IList. List calls go to a secondary sorted or filtered view
 * (internalView) when Refresh has built one, and to the item list of the table's rowset (dataView)
 * otherwise. Metadata is loaded on demand by EnsureMetadata, which finds the table for the
 * configured view name, registers this source with it and attaches its item list. Until a rowset
 * is attached, firstTime is true and most members either do nothing or answer from the schema
 * view. Navigation and key search move the current row through the CurrencyManager or a virtual
 * row cache, and a set of Raise methods passes row and field change events on to subscribers.
 */
using C1.Data.SchemaObjects;
using C1.Util.Localization;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Data
{
    /// <exclude/>
    public abstract class BaseDataTableSource : BaseDataSourceComponent, IC1DataSource, ITypedList, IBindingList, IC1GetDataSource, IC1DataView
    {
        /// <summary>
        /// Name of the table view this source shows, used to look up both the schema TableView and
        /// the C1DataTable; it is changed through the TableView property so that the loaded
        /// metadata is reset.
        /// </summary>
        private string diagramEntityName = string.Empty;
        /// <summary>
        /// Set between InitBegin and InitEnd; while it is true, changing the view name or the data
        /// set does not load metadata right away.
        /// </summary>
        private bool internalInit;
        /// <summary>
        /// Stored by SetVisibleRowCount and read back through InitialVisibleRowCount.
        /// </summary>
        private int initialVisibleRowCount;
        /// <summary>
        /// When true, TraceNavigation runs a CurrencyPosition on leaving a row that is not newly
        /// added, and OnFormClosed calls Update.
        /// </summary>
        private bool updateLeavingRow = false;
        /// <summary>
        /// One-shot timer created by HandlePositionChanged to apply a position chosen by the
        /// virtual cache; while it is non-null a deferred move is pending and no second one is
        /// scheduled.
        /// </summary>
        private Timer moveTimer;
        /// <summary>
        /// Row index that the pending timer tick assigns to the CurrencyManager.
        /// </summary>
        private int moveRowNum = -1;
        /// <summary>
        /// True while no real rowset is attached (AttachRowset was last called with null); most
        /// list members test it and return a default.
        /// </summary>
        private bool firstTime = true;
        /// <summary>
        /// Item list of the attached rowset; after the first AttachRowset call it is not null,
        /// because a detach installs an empty ItemBindingList(null) instead.
        /// </summary>
        private ItemBindingList dataView;
        /// <summary>
        /// Sorted or filtered view built by Refresh; when it is non-null, list reads and writes go
        /// to it instead of dataView, and Refresh and Dispose release it.
        /// </summary>
        private InternalView internalView;
        /// <summary>
        /// Makes EnsureMetadata run its lookup only once until ResetMetadata or a property setter
        /// clears it.
        /// </summary>
        private bool metadataLoaded;
        /// <summary>
        /// Row filter and sort are only stored here and take effect on the next Refresh.
        /// </summary>
        private string rowFilter = string.Empty;
        private string sortExpression = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BaseDataTableSource"/> class.
        /// </summary>
        protected BaseDataTableSource()
        {
        }

        /// <summary>
        /// Has an empty body, so calls have no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBoundControl(object boundControl, string name)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetVirtualSegmentSize()
        {
            // Returns 0 when the data set is missing or the view name matches no schema view.
            C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
            if (tableView == null) return 0;
            return tableView.EffectiveVirtualSegmentSize;
        }

        /// <summary>
        /// Only the value is kept; the name argument is not used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetVisibleRowCount(int value, string name)
        {
            initialVisibleRowCount = value;
        }

        /// <summary>
        /// Has an empty body, so calls have no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BoundControlScrolled()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IC1DataSource GetDataSource()
        {
            // Loading metadata first makes dataView refer to the table of the current view name;
            // null is returned when no table could be attached.
            EnsureMetadata(true);
            if (dataView.GetTable() != null)
                return dataView.GetTable().GetDiagramTracker();
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IC1DataView GetDataView()
        {
            // The component itself implements IC1DataView, so it returns itself.
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRowFilter(string value)
        {
            // The filter is dropped, not queued, while data is not accessible, for example before
            // a rowset is attached or in a virtual mode that IsDataAccessible rejects.
            if (!IsDataAccessible())
                return;
            // Null becomes an empty string so that Refresh can test Length without a null check.
            if (value == null)
                rowFilter = "";
            else
                rowFilter = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSort(string value)
        {
            // Same rules as SetRowFilter: ignored while data is not accessible, null stored as an
            // empty string, applied only by Refresh.
            if (!IsDataAccessible())
                return;
            if (value == null)
                sortExpression = "";
            else
                sortExpression = value;
        }

        /// <summary>
        /// Resorts/refilters the underlying data set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Refresh()
        {
            // Does nothing, and raises no Reset, while data is not accessible.
            if (!IsDataAccessible())
                return;
            // The old view is released before a new one is built, so at most one internal view is
            // held at a time.
            if (internalView != null)
            {
                internalView.Release();
                internalView = null;
            }
            EnsureMetadata(true);
            C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
            C1DataSet localDataSet = InternalDataSet;
            // The data set's default view for this table; if it has its own filter or sort, an
            // internal view is built even when this source has neither.
            C1DataView tmpView = (localDataSet != null && tableView != null) ? localDataSet.FindDefaultView(tableView) : null;
            bool internalViewNeeded = tmpView != null && (tmpView.RowFilter.Length > 0 || tmpView.Sort.Length > 0);
            // Example: sortExpression "Name DESC" and an empty filter builds an internal view;
            // with both empty and an unfiltered, unsorted default view, internalView stays null
            // and list calls go to dataView.
            if (sortExpression.Length > 0 || rowFilter.Length > 0 || internalViewNeeded)
            {
                // The view is built only once the data set holds its schema; otherwise
                // internalView stays null even though a sort or filter was requested.
                if (tableView != null && localDataSet != null && localDataSet.FilledWithSchema)
                {
                    internalView = new InternalView(InternalDataSet, tableView, null, false, null, null);
                    internalView.RowFilter = rowFilter;
                    internalView.Sort = sortExpression;
                    // Activated only after both filter and sort are assigned, so it starts with
                    // both applied.
                    internalView.Activate();
                }
            }
            // A Reset is raised on every refresh, even when no view was built, so bound controls
            // re-read all rows.
            RaiseListChanged(ListChangedType.Reset, -1);
        }

        /// <summary>
        /// True in Standard mode; in VirtualAutomatic mode only when rows are consolidated and the
        /// table's tracker is absent or materialized; false in any other mode, before a rowset is
        /// attached, or when the view cannot be found.
        /// </summary>
        internal bool IsDataAccessible()
        {
            if (firstTime || dataView.GetTable() == null) return false;
            C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
            if (tableView == null) return false;
            if (tableView.DataAccessMode != DataAccessModeEnum.Standard)
            {
                if (tableView.DataAccessMode != DataAccessModeEnum.VirtualAutomatic || !tableView.VirtualConsolidateRows)
                    return false;
                if (dataView.GetTable().GetDiagramTracker() != null && !dataView.GetTable().GetDiagramTracker().IsMaterialized())
                    return false;
            }
            return true;
        }


        // IBindingList
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // For a nested list the last accessor must be exactly a RelationPropertyDescriptor or
            // a TableViewDescriptor (types are compared exactly, so subclasses do not match); any
            // other accessor yields an empty collection.
            if (listAccessors != null && listAccessors.Length > 0)
            {
                PropertyDescriptor lastAccessor = listAccessors[listAccessors.Length - 1];
                if (lastAccessor.GetType() != typeof(RelationPropertyDescriptor) && lastAccessor.GetType() != typeof(TableViewDescriptor))
                    return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            }

            EnsureMetadata(true);
            // Once a rowset is attached, the item list supplies the properties; before that,
            // descriptors are built from the schema fields so that columns are known before data
            // is loaded.
            if (!firstTime)
                return dataView.GetItemProperties(listAccessors);
            C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
            // A missing view gives zero fields and therefore an empty collection.
            int fieldCount = tableView == null ? 0 : tableView.Fields.Count;
            TableViewPropertyDescriptor[] properties = new TableViewPropertyDescriptor[fieldCount];
            for (int i = 0; i < fieldCount; i++)
                properties[i] = new TableViewPropertyDescriptor(tableView.Fields[i]);
            return new PropertyDescriptorCollection(properties);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            EnsureMetadata(true);
            // Before attachment the schema view's name is returned, or an empty string when the
            // view cannot be found.
            if (!firstTime)
                return dataView.GetListName(listAccessors);
            C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
            if (tableView != null)
                return tableView.Name;
            return "";
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            // Index requests go to whichever view is active and are ignored before attachment.
            if (firstTime)
                return;
            if (internalView != null)
                internalView.AddIndex(property);
            else
                dataView.AddIndex(property);
        }

        object IBindingList.AddNew()
        {
            // Returns null before a rowset is attached.
            if (firstTime)
                return null;
            if (internalView != null)
                return internalView.AddNew();
            else
                return dataView.AddNew();
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // Ignored before attachment; note that RemoveSort and Find do not share every one of
            // these guards.
            if (firstTime)
                return;
            // Example: property "Price" with Descending gives "Price DESC"; SetSort and Refresh
            // then build an internal view, and both do nothing while data is not accessible.
            string sort = property.Name;
            if (direction == ListSortDirection.Descending)
                sort += " DESC";
            SetSort(sort);
            Refresh();
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            // The internal view is asked first, before the attachment check below.
            if (internalView != null)
                return internalView.Find(property, key);

            if (firstTime || dataView.GetTable() == null)
                return -1;
            bool exactMath;
            int rowNum;
            // The key holds one value and is matched against the single field named by the
            // property.
            KeyValue kv = new KeyValue(new object[] { key }, dataView.GetTable());
            RowsetField[] ifs = new RowsetField[]
            {
                dataView.GetTable().GetFieldList().GetRowProp(property.Name)
            };
            // Searches without moving the current position; the exact-match flag is not used, so a
            // nearest match found by SearchKey also returns its row number.
            if (SearchKey(kv, ifs, false, out rowNum, out exactMath))
                return rowNum;
            else
                return -1;
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            // Ignored before attachment; otherwise goes to the active view.
            if (firstTime)
                return;
            if (internalView != null)
                internalView.RemoveIndex(property);
            else
                dataView.RemoveIndex(property);
        }

        void IBindingList.RemoveSort()
        {
            // Only the sort is cleared; the row filter stays, and Refresh runs only when an
            // internal view exists, since without one this source applied no sort.
            if (firstTime)
                return;
            SetSort("");
            if (internalView != null)
                Refresh();
        }

        bool IBindingList.AllowEdit
        {
            get
            {
                // After attachment the item list decides; before it, the schema view's read-only
                // flag does, and a missing view counts as not editable.
                if (!firstTime)
                    return dataView.AllowEditInternal;
                C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
                return tableView != null && !tableView.EffectiveReadOnly;
            }
        }
        bool IBindingList.AllowNew
        {
            get
            {
                // Before attachment the schema view's add-new flag is used; a missing view allows
                // no adds.
                if (!firstTime)
                    return dataView.AllowNewInternal;
                C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
                return tableView != null && tableView.EffectiveAllowAddNew;
            }
        }
        bool IBindingList.AllowRemove
        {
            get
            {
                // Before attachment the schema view's delete flag is used; a missing view allows
                // no deletes.
                if (!firstTime)
                    return dataView.AllowDeleteInternal;
                C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
                return tableView != null && tableView.EffectiveAllowDelete;
            }
        }
        bool IBindingList.IsSorted
        {
            get
            {
                // Before attachment the list reports no sort.
                if (firstTime)
                    return false;
                if (internalView != null)
                    return internalView.IsSorted;
                else
                    return dataView.IsSortedInternal;
            }
        }
        ListSortDirection IBindingList.SortDirection
        {
            get
            {
                // Before attachment Ascending is reported.
                if (firstTime)
                    return ListSortDirection.Ascending;
                if (internalView != null)
                    return internalView.SortDirection;
                else
                    return dataView.SortDirectionInternal;
            }
        }
        PropertyDescriptor IBindingList.SortProperty
        {
            get
            {
                // Before attachment no sort property is reported.
                if (firstTime)
                    return null;
                if (internalView != null)
                    return internalView.SortProperty;
                else
                    return dataView.SortPropertyInternal;
            }
        }
        bool IBindingList.SupportsChangeNotification
        {
            // Reported as true in every state, including before attachment.
            get { return true; }
        }
        bool IBindingList.SupportsSearching
        {
            get
            {
                // False before attachment, when the view is missing, or in the Virtual and
                // VirtualUnlimited modes; true otherwise.
                if (firstTime)
                    return false;
                C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
                if (tableView == null) return false;
                if (tableView.DataAccessMode == DataAccessModeEnum.Virtual || tableView.DataAccessMode == DataAccessModeEnum.VirtualUnlimited)
                    return false;
                return true;
            }
        }
        bool IBindingList.SupportsSorting
        {
            get
            {
                // Same rules as SupportsSearching.
                if (firstTime)
                    return false;
                C1.Data.SchemaObjects.TableView tableView = DiagramEntity;
                if (tableView == null) return false;
                if (tableView.DataAccessMode == DataAccessModeEnum.Virtual || tableView.DataAccessMode == DataAccessModeEnum.VirtualUnlimited)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Backing delegate for the explicitly implemented ListChanged event; RaiseListChanged is
        /// the only code here that invokes it.
        /// </summary>
        private ListChangedEventHandler iblistchanged;
        event ListChangedEventHandler IBindingList.ListChanged
        {
            add { iblistchanged += value; }
            remove { iblistchanged -= value; }
        }

        internal void RaiseListChanged(ListChangedType changeType, int newIndex)
        {
            // Nothing is raised while no table is attached.
            if (dataView.GetTable() == null)
                return;

            if (iblistchanged != null)
            {
                // An ItemChanged with index -1 names no item, so it is sent as a Reset.
                if (changeType == ListChangedType.ItemChanged && newIndex == -1)
                    changeType = ListChangedType.Reset;
                if (internalView != null)
                {
                    // The index refers to dataView; it is mapped to the row's position in the
                    // internal view, for example dataView row 5 shown at position 2 becomes
                    // ItemChanged(2), and a row the filter hides drops the event.
                    if (changeType == ListChangedType.ItemChanged)
                    {
                        if (newIndex >= 0 && newIndex < dataView.Count)
                            newIndex = internalView.IndexOf(dataView[newIndex]);
                        if (newIndex == -1)
                            return;
                    }
                    else
                    {
                        // Other change types are sent as a Reset with index -1 while an internal
                        // view is active.
                        changeType = ListChangedType.Reset;
                        newIndex = -1;
                    }
                }
                // Cleared so that, after the handlers run, the code can tell whether one of them
                // already raised a position change.
                PositionChangedRaised = false;
                bool listChanged;
                ListChangedEventArgs e = new ListChangedEventArgs(changeType, newIndex);
                try
                {
                    // The table may suppress the notification; in that case handlers are not
                    // called and no current-row event follows.
                    listChanged = dataView.GetTable().FilterListChange(e);
                    if (listChanged)
                        iblistchanged(this, e);
                }
                finally
                {
                    // In a finally block, so it runs even when a ListChanged handler throws.
                    dataView.GetTable().BeginPendingEdit();
                }
                // A current-row event is raised only if the list change went out and no position
                // change was raised while the handlers ran.
                if (listChanged && !PositionChangedRaised)
                {
                    var args = GetCurrentRowChangedEventArgs(false, changeType, newIndex, "");
                    if (args != null)
                        OnCurrentRowChanged(args);
                }
                // After deletes and resets the virtual cache, if any, is asked to check its fetch
                // progress.
                if ((changeType == ListChangedType.ItemDeleted || changeType == ListChangedType.Reset))
                {
                    VirtualRowSource c = VirtualCache;
                    if (c != null)
                        c.CheckFetchProgress();
                }
            }
        }

        // IList
        bool IList.IsFixedSize
        {
            // Reported as false in every state.
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            // Mirrors IBindingList.AllowEdit, including its schema-based answer before attachment.
            get { return !((IBindingList)this).AllowEdit; }
        }

        object IList.this[int index]
        {
            get
            {
                // The internal view is read as it is, without loading metadata. Writes go to the
                // internal view when one exists, and to dataView otherwise.
                if (internalView != null)
                    return internalView[index];
                EnsureMetadata(true);
                return dataView[index];
            }
            set
            {
                // The setter has no attachment check and does not load metadata.
                if (internalView != null)
                    internalView[index] = value;
                else
                    dataView[index] = value;
            }
        }

        int IList.Add(object value)
        {
            // Returns -1 and adds nothing before attachment.
            if (firstTime)
                return -1;
            if (internalView != null)
                return internalView.Add(value);
            else
                return dataView.Add(value);
        }

        void IList.Clear()
        {
            // Ignored before attachment; otherwise clears the active view.
            if (firstTime)
                return;
            if (internalView != null)
                internalView.Clear();
            else
                dataView.Clear();
        }

        bool IList.Contains(object value)
        {
            // Answers from whichever view is active without loading metadata.
            if (internalView != null)
                return internalView.Contains(value);
            return dataView.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            // Answers from whichever view is active without loading metadata; CurrentRow and the
            // typed IndexOf rely on this.
            if (internalView != null)
                return internalView.IndexOf(value);
            return dataView.IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            // Ignored before attachment.
            if (firstTime)
                return;
            if (internalView != null)
                internalView.Insert(index, value);
            else
                dataView.Insert(index, value);
        }

        void IList.Remove(object value)
        {
            // Ignored before attachment.
            if (firstTime)
                return;
            if (internalView != null)
                internalView.Remove(value);
            else
                dataView.Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            // Ignored before attachment.
            if (firstTime)
                return;
            if (internalView != null)
                internalView.RemoveAt(index);
            else
                dataView.RemoveAt(index);
        }

        // ICollection
        /// <summary>
        /// Gets the number of rows in the data view.
        /// Use this property to determine when you reach the end of the <see cref="C1DataView"/>.
        /// </summary>
        [Browsable(false)]
        public int Count
        {
            get
            {
                // With an internal view the filtered count is returned; otherwise metadata is
                // loaded first, so reading Count can attach the rowset.
                if (internalView != null)
                    return internalView.Count;
                else
                {
                    // Loading here lets navigation and CurrentRow see rows without an explicit
                    // Refresh.
                    EnsureMetadata(true);
                    return dataView.Count;
                }
            }
        }

        bool ICollection.IsSynchronized
        {
            // Reported as false in every state.
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            // The component itself is the sync root.
            get { return this; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Copies from the active view; only the dataView path loads metadata first.
            if (internalView != null)
                internalView.CopyTo(array, index);
            else
            {
                EnsureMetadata(true);
                dataView.CopyTo(array, index);
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(DataItem[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int IndexOf(DataItem row)
        {
            // Typed wrapper over IList.IndexOf, so it searches the active view.
            return ((IList)this).IndexOf(row);
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Contains(DataItem row)
        {
            // A row counts as contained when the active view gives it a non-negative index.
            return IndexOf(row) >= 0;
        }

        // IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerates the active view; only the dataView path loads metadata first.
            if (internalView != null)
                return internalView.GetEnumerator();
            else
            {
                EnsureMetadata(true);
                return dataView.GetEnumerator();
            }
        }

        /// <summary>
        /// Releases the resources used by the component.
        /// </summary>
        /// <param name="disposing">True if the object is being disposed manually or deterministically, 
        /// false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Unregistering from the data set happens on both the disposing and finalizer paths;
            // the internal view is released only when disposing.
            if (InternalDataSet != null)
                InternalDataSet.UnregisterDataTableSource(this);
            if (disposing)
            {
                if (internalView != null)
                {
                    internalView.Release();
                    internalView = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refreshes the structure of the underlying data set.
        /// </summary>
        protected virtual void RefreshStructure()
        {
            // Called by EnsureMetadata(true) before the table lookup; does nothing without a data
            // set.
            if (InternalDataSet != null)
                InternalDataSet.RefreshStructure();
        }

        protected override void OnFormClosed(object sender, EventArgs e)
        {
            // Runs a pending row update when the form closes, if UpdateLeavingRow is set.
            if (updateLeavingRow)
                Update(true, false, null, -1);
        }

        [
        C1Description("C1DataTableSource.MoveFirst", "Moves to the first row."),
        LocalizedCategory("Data"),
        ]
        public bool MoveFirst()
        {
            // DataTable is null without a data set or before its schema is filled, and navigation
            // then throws.
            if (DataTable == null)
                throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
            // The two flags choose the edge; see MoveFirstLastCore.
            return MoveFirstLastCore(true, false);
        }

        [
        C1Description("C1DataTableSource.MoveLast", "Moves to the last row."),
        LocalizedCategory("Data"),
        ]
        public bool MoveLast()
        {
            // Same guard as MoveFirst, then moves to the last row.
            if (DataTable == null)
                throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
            return MoveFirstLastCore(false, true);
        }

        [
        C1Description("C1DataTableSource.MoveNext", "Moves to the next row."),
        LocalizedCategory("Data"),
        ]
        public bool MoveNext()
        {
            if (DataTable == null)
                throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
            // Moves forward one row; returns false at the end without changing the position.
            return MoveRelativeCore(1);
        }

        [
        C1Description("C1DataTableSource.MovePrevious", "Moves to the previous row."),
        LocalizedCategory("Data"),
        ]
        public bool MovePrevious()
        {
            if (DataTable == null)
                throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
            // Moves back one row; returns false at the start without changing the position.
            return MoveRelativeCore(-1);
        }

        [
        C1Description("C1DataTableSource.Seek", "Seeks a row by its primary key values."),
        LocalizedCategory("Data"),
        ]
        public bool Seek(object[] key, out bool exactMatch)
        {
            // Seek uses the rowset's own columns as the key fields, so the key supplies one value
            // per column in that order.
            C1DataTable dataTable = DataTable;
            if (dataTable == null)
                throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);

            // The row number is not needed here because SearchKey moves the position itself
            // (syncPosition is true); the return is true for a nearest match too, and exactMatch
            // tells the two apart.
            int dummy;
            KeyValue kv = new KeyValue(key, dataTable.InternalRowset);
            return SearchKey(kv, dataTable.InternalRowset.GetColumns(),
                true, out dummy, out exactMatch);
        }

        protected override bool HandlePositionChanged()
        {
            // Virtual handling runs only when the base accepts the change.
            if (!base.HandlePositionChanged())
                return false;
            // While a deferred move is pending, further position changes are accepted without
            // scheduling another.
            if (moveTimer != null)
                return true;
            C1DataTable dataTable = DataTable;
            if (dataTable == null)
                return true;
            RowsetBase rowData = dataTable.InternalRowset;
            VirtualRowSource c = rowData.GetDiagramTracker();
            if (c == null)
                return true;
            // The tracker turns the CurrencyManager position into a row number. Example: -1 ends
            // here with no Reset, any other negative value raises the Reset but schedules no
            // timer, and 7 raises the Reset and moves to row 7 on the next tick.
            moveRowNum = c.SetCurrentRow(CurrencyManager.Position);
            if (moveRowNum == -1)
                return true;
            rowData.GetItems().RaiseListChanged(SortOrder.Option1, ListChangedType.Reset, -1);
            if (moveRowNum < 0)
                return true;
            // The move is deferred by a 20 ms timer rather than assigned during the current
            // position change.
            moveTimer = new Timer();
            moveTimer.Interval = 20;
            moveTimer.Tick += new EventHandler(moveTimer_Tick);
            moveTimer.Enabled = true;
            return true;
        }


        private void moveTimer_Tick(object sender, EventArgs e)
        {
            // Ignores a tick that arrives after the timer field was already cleared.
            if (moveTimer == null) return;
            // The timer is a one-shot: it is stopped on its first tick and disposed before the
            // tick handler returns.
            moveTimer.Enabled = false;

            // Without a CurrencyManager the pending move is dropped and the timer disposed.
            if (CurrencyManager == null)
            {
                moveTimer.Dispose();
                moveTimer = null;
                return;
            }
            C1DataTable dataTable = DataTable;
            // The saved row must still lie inside the table, since rows may change between
            // scheduling and the tick.
            if (dataTable == null || moveRowNum < 0 || moveRowNum >= dataTable.Rows.Count)
            {
                moveTimer.Dispose();
                moveTimer = null;
                return;
            }
            // The counter is raised only for the assignment and lowered in finally, so it stays
            // balanced even if the position setter throws; the timer is cleared on every path.
            InternalChange++;
            try
            {
                CurrencyManager.Position = moveRowNum;
            }
            finally
            {
                InternalChange--;
                moveTimer.Dispose();
                moveTimer = null;
            }
        }

        internal void AttachRowset(ItemBindingList value)
        {
            // Unsubscribes from the previous list only when it belongs to a table and is being
            // replaced by a different list.
            if (dataView != null && dataView.GetTable() != null && dataView != value)
                dataView.RemoveSubscriber(this);
            if (value != null)
            {
                // Attaching a list subscribes this source to it and ends the firstTime state.
                dataView = value;
                dataView.AddSubscriber(this);
                firstTime = false;
            }
            else
            {
                // Detaching installs a fresh empty list unless an empty placeholder is already in
                // place, and puts the source back into the firstTime state.
                if (dataView == null || !firstTime)
                    dataView = new ItemBindingList(null);
                firstTime = true;
            }
        }

        internal bool SearchKey(KeyValue keyValue, RowsetField[] indexedFields, bool syncPosition,
            out int rowNum, out bool exactMatch)
        {
            // Outputs start as "not found" so every false return leaves rowNum -1 and exactMatch
            // false.
            rowNum = -1;
            exactMatch = false;
            C1DataTable dataTable = DataTable;
            // Searching needs a table; without one it throws rather than returning false.
            if (dataTable == null)
                throw new NotSupportedException();
            VirtualRowSource c = VirtualCache;
            if (c == null)
            {
                if (dataTable.Rows.Count == 0)
                    return false;
                // FindRowIndex gives the row index on an exact match, or the bitwise complement of
                // the insertion point otherwise. Example: -3 becomes row 2, an inexact match that
                // is returned if row 2 exists.
                int ri = dataTable.InternalRowset.GetItems().FindRowIndex(keyValue.Values, indexedFields, null, false);
                exactMatch = ri >= 0;
                int r = ri >= 0 ? ri : ~ri;
                // An insertion point past the last row means no row follows the key, so the search
                // fails.
                if (r >= dataTable.InternalRowset.GetItems().Count)
                    return false;
                rowNum = r;
            }
            else
            {
                if (c.SortColumns() == null)
                    throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
                // The key length must equal the cache's sort column count; two sort columns with a
                // one-value key throws ArgumentException.
                if (keyValue.Values == null || keyValue.Values.Length != c.SortColumns().Length)
                    throw new ArgumentException("The search key must consist of " + c.SortColumns().Length + " field values.", "key");
                // The virtual cache positions itself on the found row, and its current row becomes
                // the result.
                if (!c.FindRow(keyValue, out exactMatch))
                    return false;
                rowNum = c.CurrentRow();
            }
            // With syncPosition the CurrencyManager, CurrentRowNum and, for a virtual cache, the
            // scroll position all move to the found row.
            if (syncPosition)
            {
                if (CurrencyManager != null)
                {
                    if (CurrencyManager.Position != rowNum)
                        CurrencyManager.Position = rowNum;
                }
                CurrentRowNum = rowNum;
                if (c != null)
                    c.SyncScrollPosition();
            }
            return true;
        }

        protected void InitBegin()
        {
            // Pairs with InitEnd; while set, the property setters store values without loading
            // metadata.
            internalInit = true;
        }

        protected void InitEnd()
        {
            // Ending initialization forces a fresh metadata load and a Refresh, unless there is no
            // data set or it is a web component.
            internalInit = false;
            metadataLoaded = false;
            if (DataSet != null && !DataSet.IsWebComponent)
            {
                EnsureMetadata(true);
                Refresh();
            }
        }

        internal void ReloadData()
        {
            // A full reload: drops the current table registration, attaches again, then rebuilds
            // the view.
            ResetMetadata();
            EnsureMetadata(true);
            Refresh();
        }

        /// <summary>
        /// Event raising in DataAccessMode = VirtualAutomatic, when all rows are fetched.
        /// </summary>
        [
        C1Description("C1DataTableSource.AsyncFetchComplete", "Fired in DataAccessMode = VirtualAutomatic, when all rows are fetched."),
        LocalizedCategory("Data"),
        ]
        public event EventHandler AsyncFetchComplete;

        /// <summary>
        /// RowChange event raising before a field value is set.
        /// </summary>
        [
        C1Description("C1DataTableSource.BeforeFieldChange", "Fired before a field value is set."),
        LocalizedCategory("Modification"),
        ]
        public event FieldChangeEventHandler BeforeFieldChange;

        /// <summary>
        /// Each row and field event from here on is raised by the matching Raise method below, with
        /// the row's table as sender.
        /// </summary>
        [
        C1Description("C1DataTableSource.AfterFieldChange", "Fired after a field value is set."),
        LocalizedCategory("Modification"),
        ]
        public event FieldChangeEventHandler AfterFieldChange;

        [
        C1Description("C1DataTableSource.BeforeAddNew", "Fired before a new (empty) row is added."),
        LocalizedCategory("AddNew"),
        ]
        public event RowChangeEventHandler BeforeAddNew;

        [
        C1Description("C1DataTableSource.AfterAddNew", "Fired after a new (empty) row is added."),
        LocalizedCategory("AddNew"),
        ]
        public event RowChangeEventHandler AfterAddNew;

        [
        C1Description("C1DataTableSource.AfterChanges", "Fired when all changes initiated by a field change are done and handled by the business logic code."),
        LocalizedCategory("Modification"),
        ]
        public event RowChangeEventHandler AfterChanges;

        [
        C1Description("C1DataTableSource.BeforeBeginEdit", "Fired when the user starts editing a row, before the row enters edit mode."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler BeforeBeginEdit;

        [
        C1Description("C1DataTableSource.AfterBeginEdit", "Fired when the user starts editing a row, after the row enters edit mode."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler AfterBeginEdit;

        [
        C1Description("C1DataTableSource.BeforeEndEdit", "Fired when the user finishes editing a row, before the row leaves edit mode."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler BeforeEndEdit;

        [
        C1Description("C1DataTableSource.AfterEndEdit", "Fired when the user finishes editing a row, after the row leaves edit mode."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler AfterEndEdit;

        [
        C1Description("C1DataTableSource.BeforeCancelEdit", "Fired when the user cancels editing a row, before reverting the changes made to the row."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler BeforeCancelEdit;

        [
        C1Description("C1DataTableSource.AfterCancelEdit", "Fired when the user cancels editing a row, after reverting the changes made to the row."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler AfterCancelEdit;

        [
        C1Description("C1DataTableSource.BeforeEndAddNew", "Fired before a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull=false) fields are specified."),
        LocalizedCategory("AddNew"),
        ]
        public event RowChangeEventHandler BeforeEndAddNew;

        [
        C1Description("C1DataTableSource.AfterEndAddNew", "Fired after a newly added row becomes a regular row in the rowset, that is, when its primary key and other required (AllowDbNull = False) fields are specified."),
        LocalizedCategory("AddNew"),
        ]
        public event RowChangeEventHandler AfterEndAddNew;

        [
        C1Description("C1DataTableSource.BeforeFirstChange", "Fired before first change is made to a row (a field value changes) after the row last entered edit mode."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler BeforeFirstChange;

        [
        C1Description("C1DataTableSource.AfterFirstChange", "Fired after first change is made to a row (a field value changes) after the row last entered edit mode."),
        LocalizedCategory("Edit"),
        ]
        public event RowChangeEventHandler AfterFirstChange;

        [
        C1Description("C1DataTableSource.BeforeDelete", "Fired before a row is deleted."),
        LocalizedCategory("Delete"),
        ]
        public event RowChangeEventHandler BeforeDelete;

        [
        C1Description("C1DataTableSource.AfterDelete", "Fired after a row is deleted."),
        LocalizedCategory("Delete"),
        ]
        public event RowChangeEventHandler AfterDelete;

        /// <summary>
        /// error event raising when updating rows
        /// </summary>
        protected event ErrorEventHandler UpdateErrorEventField;


        /// <summary>
        /// Does nothing unless TraceDataSetNavigation is overridden to true, and returns false on
        /// every path.
        /// </summary>
        internal bool TraceNavigation(CurrencyManager cm,
            string memberName, int position)
        {
            if (!TraceDataSetNavigation)
                return false;

            int prevPosition = cm.Position;
            // A move to the current position raises nothing.
            if (position == prevPosition)
                return false;
            TriggerPositionChanged(position, cm, memberName);

            if (updateLeavingRow && position >= 0 && prevPosition >= 0)
            {
                C1DataTable tb = DataTable;
                // A previous row outside the table counts as not new, so the CurrencyPosition
                // still runs for it.
                bool newRow = prevPosition >= 0 && prevPosition < tb.Rows.Count;
                if (newRow)
                {
                    DataRowStateEnum st = tb.Rows[prevPosition].RowState;
                    // Rows in the Added or Detached state skip the leaving-row step; for example,
                    // leaving a modified row 3 for row 4 runs it, while leaving a just-added row
                    // does not.
                    newRow = st == DataRowStateEnum.Added || st == DataRowStateEnum.Detached;
                }
                if (!newRow)
                {
                    new CurrencyPosition(this, true, true, cm, position, ResizeMode.Option4).Run(false, CellState.State5);
                }
            }
            return false;
        }

        protected internal override bool OnUpdateError(Exception ex)
        {
            // With a subscriber, the handler's ShowMessage decides the result; otherwise the base
            // class decides.
            if (UpdateErrorEventField != null)
            {
                ErrorEventArgs e = new ErrorEventArgs(ex);
                UpdateErrorEventField(this, e);
                return e.ShowMessage;
            }
            else
                return base.OnUpdateError(ex);
        }

        internal void RaiseAsyncFetchComplete()
        {
            // Raised with this source as sender, unlike the row events, which use the table.
            if (AsyncFetchComplete != null)
                AsyncFetchComplete(this, new EventArgs());
        }

        internal void RaiseBeforeAddNew(C1DataTable table)
        {
            if (BeforeAddNew != null)
            {
                // No row exists yet, so the args carry a null row.
                RowChangeEventArgs e = new RowChangeEventArgs(table, null, DataRowActionEnum.AddNew, false);
                BeforeAddNew(table, e);
            }
        }

        internal void RaiseBeforeFieldChange(C1DataRow row, int fieldIndex, ref object newValue)
        {
            // Returns before reading any values when nobody subscribes.
            if (BeforeFieldChange == null)
                return;
            DataField field = row.DataTable.Fields[fieldIndex];
            object oldValue = null;
            // A detached row reports a null old value; an edited row reports its proposed value,
            // and any other row its current value.
            if (row.RowState != DataRowStateEnum.Detached)
            {
                if (row.HasVersion(DataRowVersionEnum.Proposed))
                    oldValue = row[field, DataRowVersionEnum.Proposed];
                else
                    oldValue = row[field, DataRowVersionEnum.Current];
            }
            FieldChangeEventArgs e = new FieldChangeEventArgs(row.DataTable, row, field, newValue, oldValue);
            BeforeFieldChange(row.DataTable, e);
            // Handlers may replace the value through e.NewValue, and the replacement is passed
            // back to the caller through the ref parameter.
            newValue = e.NewValue;
        }

        internal void RaiseAfterFieldChange(C1DataRow row, int fieldIndex, object newValue, object oldValue)
        {
            if (AfterFieldChange == null)
                return;
            // The field is looked up by index in the row's table, and the values are passed
            // through unchanged.
            FieldChangeEventArgs e = new FieldChangeEventArgs(row.DataTable, row, row.DataTable.Fields[fieldIndex], newValue, oldValue);
            AfterFieldChange(row.DataTable, e);
        }

        internal void RaiseAfterChanges(C1DataRow row)
        {
            if (AfterChanges != null)
            {
                // Carries the AfterChanges action for the row whose field change started the
                // chain.
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.AfterChanges, false);
                AfterChanges(row.DataTable, e);
            }
        }

        internal void RaiseBeforeBeginEdit(C1DataRow row)
        {
            if (BeforeBeginEdit != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.BeginEdit, false);
                BeforeBeginEdit(row.DataTable, e);
            }
        }

        internal void RaiseAfterBeginEdit(C1DataRow row)
        {
            if (AfterBeginEdit != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.BeginEdit, false);
                AfterBeginEdit(row.DataTable, e);
            }
        }

        internal void RaiseBeforeEndEdit(C1DataRow row, bool flag)
        {
            if (BeforeEndEdit != null)
            {
                // The flag is passed straight into the event args.
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndEdit, flag);
                BeforeEndEdit(row.DataTable, e);
            }
        }

        internal void RaiseAfterEndEdit(C1DataRow row, bool flag)
        {
            if (AfterEndEdit != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndEdit, flag);
                AfterEndEdit(row.DataTable, e);
            }
        }

        internal void RaiseBeforeCancelEdit(C1DataRow row)
        {
            if (BeforeCancelEdit != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.CancelEdit, false);
                BeforeCancelEdit(row.DataTable, e);
            }
        }

        internal void RaiseAfterCancelEdit(C1DataRow row)
        {
            if (AfterCancelEdit != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.CancelEdit, false);
                AfterCancelEdit(row.DataTable, e);
            }
        }

        internal void RaiseBeforeEndAddNew(C1DataRow row)
        {
            if (BeforeEndAddNew != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndAddNew, false);
                BeforeEndAddNew(row.DataTable, e);
            }
        }

        internal void RaiseAfterEndAddNew(C1DataRow row)
        {
            if (AfterEndAddNew != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.EndAddNew, false);
                AfterEndAddNew(row.DataTable, e);
            }
        }

        internal void RaiseBeforeFirstChange(C1DataRow row)
        {
            if (BeforeFirstChange != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.FirstChange, false);
                BeforeFirstChange(row.DataTable, e);
            }
        }

        internal void RaiseAfterFirstChange(C1DataRow row)
        {
            if (AfterFirstChange != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.FirstChange, false);
                AfterFirstChange(row.DataTable, e);
            }
        }

        internal void RaiseAfterAddNew(C1DataRow row, C1DataRow otherRow)
        {
            if (AfterAddNew != null)
            {
                // The second row is carried in the args next to the new row.
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, otherRow, DataRowActionEnum.AddNew, false);
                AfterAddNew(row.DataTable, e);
            }
        }

        internal void RaiseBeforeDelete(C1DataRow row)
        {
            if (BeforeDelete != null)
            {
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, DataRowActionEnum.Delete, false);
                BeforeDelete(row.DataTable, e);
            }
        }

        internal void RaiseAfterDelete(C1DataRow row, object[] values)
        {
            if (AfterDelete != null)
            {
                // The values array is passed to the args with the deleted row.
                RowChangeEventArgs e = new RowChangeEventArgs(row.DataTable, row, values, DataRowActionEnum.Delete, false);
                AfterDelete(row.DataTable, e);
            }
        }

        /// <summary>
        /// Hook for subclasses; the base adds no child rows and leaves the list unchanged.
        /// </summary>
        protected internal virtual void OnGetChildRows(C1DataRow row, ref ArrayList list, string relationName)
        {
        }

        /// <summary>
        /// Hook for subclasses; the base reports no parent row.
        /// </summary>
        protected internal virtual C1DataRow OnGetParentRow(C1DataRow row, string relationName)
        {
            return null;
        }

        private void EnsureMetadata(bool refreshStructure)
        {
            // Runs at most once until metadataLoaded is cleared.
            if (metadataLoaded)
                return;
            // Resetting first removes any earlier table registration and detaches the old list
            // before a new one is attached.
            ResetMetadata();
            if (refreshStructure)
                RefreshStructure();
            // If the data set is missing or has no schema yet, metadataLoaded is still set, and
            // the source stays detached until a reset.
            if (InternalDataSet != null && InternalDataSet.FilledWithSchema)
            {
                C1DataTable dataTable = InternalDataSet.GetTableForView(diagramEntityName);
                if (dataTable != null)
                {
                    // The table records this source, and its rowset's item list becomes dataView.
                    dataTable.AddDataTableSource(this);
                    AttachRowset(dataTable.InternalRowset.GetItems());
                }
            }
            metadataLoaded = true;
        }

        private void ResetMetadata()
        {
            metadataLoaded = false;
            // Removes this source from the client table that EnsureMetadata registered it with,
            // then detaches.
            if (dataView != null && dataView.GetTable() != null)
                dataView.GetTable().GetClientTable().RemoveDataTableSource(this);
            AttachRowset(null);
        }

        private bool MoveFirstLastCore(bool first, bool last)
        {
            // Without a virtual cache the edge is worked out from Count: with 10 rows, first gives
            // 0 and last gives 9; an empty list returns false.
            int rowNum = CurrentRowNum;
            VirtualRowSource c = VirtualCache;
            if (c == null)
            {
                int count = Count;
                if (count == 0)
                    return false;
                rowNum = first ? 0 : count - 1;
            }
            else
            {
                // With a virtual cache the cache moves to the edge itself, and its current row is
                // used.
                if (!c.MoveToEdge(first, last))
                    return false;
                rowNum = c.CurrentRow();
            }
            // The CurrencyManager is assigned only when its position differs, and CurrentRowNum is
            // updated either way.
            if (CurrencyManager != null && CurrencyManager.Position != rowNum)
                CurrencyManager.Position = rowNum;
            CurrentRowNum = rowNum;
            return true;
        }

        private bool MoveRelativeCore(int offset)
        {
            int rowNum = CurrentRowNum;
            // Without a virtual cache only the sign of the offset matters, so the move is one row;
            // the virtual cache receives the full offset.
            int step = offset > 0 ? 1 : -1;
            VirtualRowSource c = VirtualCache;
            if (c == null)
            {
                int count = Count;
                if (count == 0)
                    return false;
                rowNum += step;
                // Example: at row 9 of 10, MoveNext gives 10, which is out of range, so false is
                // returned and the position is unchanged.
                if (rowNum < 0 || rowNum >= count)
                    return false;
            }
            else
            {
                if (!c.MoveByOffset(offset, rowNum))
                    return false;
                rowNum = c.CurrentRow();
            }
            if (CurrencyManager != null && CurrencyManager.Position != rowNum)
                CurrencyManager.Position = rowNum;
            CurrentRowNum = rowNum;
            return true;
        }

        internal string TableView
        {
            get { return diagramEntityName; }
            // A new name resets metadata; outside initialization it then loads, clears the sort,
            // refreshes, and clears metadataLoaded again so the next access looks the table up
            // afresh.
            set
            {
                bool diagramEntityNameChanged = value != diagramEntityName;
                if (diagramEntityNameChanged)
                    ResetMetadata();
                diagramEntityName = value;
                // Setting the same name changes nothing.
                if (diagramEntityNameChanged && !internalInit && InternalDataSet != null && !InternalDataSet.Initializing)
                {
                    EnsureMetadata(true);
                    SetSort("");
                    Refresh();
                    metadataLoaded = false;
                }
            }
        }

        [DefaultValue(false)]
        [LocalizedCategory("Data")]
        [C1Description("C1DataTableSource.UpdateLeavingRow", "Gets or sets a value indicating whether modified rows are immediately updated to the database when the end user leaves the row.")]
        public bool UpdateLeavingRow
        {
            // Read by TraceNavigation and OnFormClosed.
            get { return updateLeavingRow; }
            set { updateLeavingRow = value; }
        }

        protected internal override bool UpdatingLeavingRow
        {
            get
            {
                // Exposes the same flag to the base class.
                return updateLeavingRow;
            }
        }

        [
        Browsable(false),
        C1Description("C1DataTableSource.DataTable", "Gets the data table object containing the data rows."),
        LocalizedCategory("Data"),
        ]
        public override C1DataTable DataTable
        {
            get
            {
                // Null without a data set or before its schema is filled; navigation and search
                // test for this.
                if (InternalDataSet == null || !InternalDataSet.FilledWithSchema)
                    return null;
                return InternalDataSet.GetTableForView(diagramEntityName);
            }
        }

        /// <exclude/>
        [
        Browsable(false),
        LocalizedCategory("Data"),
        C1Description("C1DataTableSource.CurrentRow", "Gets the C1DataRow object representing the current row.")
        ]
        public C1DataRow CurrentRow
        {
            get
            {
                // Null for an empty list; with an internal view the row is taken from that view at
                // CurrentRowNum, otherwise from the table rows.
                if (Count <= 0) return null;
                if (internalView != null)
                    return ((DataItem)internalView[CurrentRowNum]).UserRowObj;
                C1DataTable dataTable = DataTable;
                if (dataTable == null) return null;
                return dataTable.Rows[CurrentRowNum];
            }
        }

        internal C1.Data.SchemaObjects.TableView DiagramEntity
        {
            get
            {
                // Looked up by name on every call, so a renamed or missing view yields null.
                if (InternalDataSet == null)
                    return null;
                return InternalDataSet.FindTableView(diagramEntityName);
            }
        }

        internal VirtualRowSource VirtualCache
        {
            get
            {
                // Null without a table or tracker; a non-null value switches navigation and search
                // to the virtual paths.
                C1DataTable tb = DataTable;
                if (tb != null)
                    return tb.InternalRowset.GetDiagramTracker();
                return null;
            }
        }

        internal int InitialVisibleRowCount
        {
            // Value last passed to SetVisibleRowCount.
            get { return initialVisibleRowCount; }
        }

        protected internal C1.Data.SchemaObjects.Diagram Diagram
        {
            get
            {
                // Null without a data set.
                if (InternalDataSet == null)
                    return null;
                return InternalDataSet.Diagram;
            }
        }

        /// <exclude/>
        protected internal virtual bool TraceDataSetNavigation
        {
            // False in this class, which turns TraceNavigation into a no-op unless a subclass
            // overrides it.
            get { return false; }
        }

        /// <exclude/>
        protected string DiagramEntityName
        {
            get { return diagramEntityName; }
            // Goes through the TableView setter, so a change resets metadata.
            set { TableView = value; }
        }

        protected internal C1DataSet DataSet
        {
            get { return InternalDataSet; }
            set
            {
                // Changing the data set resets metadata; assigning the same set still unregisters
                // and re-registers this source.
                bool dataSetChanged = value != InternalDataSet;
                if (dataSetChanged) ResetMetadata();
                if (InternalDataSet != null)
                    InternalDataSet.UnregisterDataTableSource(this);
                InternalDataSet = value;
                if (InternalDataSet != null)
                {
                    InternalDataSet.RegisterDataTableSource(this);
                    // Loads and refreshes at once only when the set changed and neither this
                    // source nor the data set is initializing.
                    if (dataSetChanged && !internalInit && !InternalDataSet.Initializing)
                    {
                        EnsureMetadata(true);
                        Refresh();
                    }
                }
            }
        }
    }
}
