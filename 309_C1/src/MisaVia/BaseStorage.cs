using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using C1.Util.Localization;

namespace C1.MisaVia {
    /// <summary>
    /// Stores the list of objects and Synchronizes them with collections of C1.Windows.Controls.MisaVia.Objects collection.
    /// </summary>
    /// <typeparam name="T">Type specified for objects collection.</typeparam>
    /// <typeparam name="TMappingCollection">Type specified for mapping collection.</typeparam>
    public class BaseStorage<T, TMappingCollection>: C1BindingSource
        where T: BasePersistableObject, new()
        where TMappingCollection: MappingCollectionBase<T>, new() {

        #region fields

        TMappingCollection _mappings;
        BaseCollection<T> _objects;

        StorageComponent _scheduleStorage;

        // syncronizer
        readonly SyncBatchInfo _syncBatch = new SyncBatchInfo();
        readonly SourceToCollectionItemsMap _itemsMap = new SourceToCollectionItemsMap();

        #endregion fields

        #region Initialization

        /// <summary>
        /// Initializes a ne instance of the <see cref="BaseStorage">BaseStorage</see> class.
        /// </summary>
        /// <remarks>Internal constructor for this class. Externally we only allow inheriting from it.</remarks>
        /// <param name="scheduleStorage">Storage component.</param>
        protected internal BaseStorage(StorageComponent scheduleStorage) {
            _scheduleStorage = scheduleStorage;
            _mappings = new TMappingCollection();
            _mappings.ScheduleStorage = (MisaViaStorage)scheduleStorage;
        }

        #endregion

        #region public

        #region methods

        /// <summary>
        /// Re-reads underlying data source and updates the storage collection.
        /// </summary>
        public void RefreshData() {
            // Sources that are not a plain IList are rebound by clearing and restoring DataSource;
            // DataMember is saved first because clearing the source can drop it.
            if(!(DataSource is IList)) {
                string dataMember = DataMember;
                object dataSource = DataSource;
                DataSource = null;
                DataSource = dataSource;
                DataMember = dataMember;
            } else {
                ResetBindings(true);
            }
        }

        #endregion methods

        #region properties

        /// <summary>
        /// Gets whether the storage is in the bound mode.
        /// </summary>
        /// <remarks>
        /// Two modes are possible.
        /// The first is called the Underlying data mode (or the Bound mode). At this mode storage objects are contained in a DataSet, or are represented by any other IList, IListSource, or IBindingList.
        /// The second is called the Minimal memory mode. At this mode storage objects are created by storage.
        /// </remarks>
        public bool BoundMode {
            get {
                return DataSource != null;
            }
        }

        /// <summary>
        /// Gets or sets the collection object child bindings.
        /// </summary>
        [C1Category("Data")]
        [C1Description("Storage.Mappings", "The collection of mappings.")]
        public TMappingCollection Mappings {
            get {
                return _mappings;
            }
            set {
                TMappingCollection oldMappings = _mappings;
                _mappings = value;
                if(_mappings != null) {
                    // The Id and Index properties are re-pointed at the entries in the new
                    // collection so they match its keyed items.
                    Mappings.IdMapping = _mappings["Id"];
                    Mappings.IndexMapping = _mappings["Index"];
                } else if(oldMappings != null) {
                    oldMappings.IdMapping = null;
                    oldMappings.IndexMapping = null;
                }
            }
        }

        #endregion properties

        #endregion public

        #region internal

        #region methods

        protected internal bool ShouldSerializeMappings() {
            return BoundMode;
        }

        #endregion methods

        #region properties

        /// <summary>
        /// Allows the designer to serialize related Schedule component.
        /// </summary>
        public StorageComponent ScheduleStorage {
            get {
                return _scheduleStorage;
            }
        }

        /// <summary>
        /// Gets or sets the collection of objects attached to this storage's control.
        /// </summary>
        protected internal BaseCollection<T> Objects {
            get {
                return _objects;
            }
            set {
                // The old collection's handlers are detached before the new one is attached.
                if(_objects != null) {
                    _objects.ItemAdded -= _objects_ItemAdded;
                    _objects.ItemChanged -= _objects_ItemChanged;
                    _objects.ItemRemoved -= _objects_ItemRemoved;
                }
                _objects = value;
                if(_objects != null) {
                    _objects.ItemAdded += _objects_ItemAdded;
                    _objects.ItemChanged += _objects_ItemChanged;
                    _objects.ItemRemoved += _objects_ItemRemoved;
                }
            }
        }

        #region Notifications and refreshing

        void _objects_ItemRemoved(object sender, BaseCollectionEventArgs<T> e) {
            // While a reset refill is running, collection events come from the refill itself and
            // must not be echoed back to the source.
            if(SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished) {
                ProcessChangeEvent(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Delete);
            }
        }

        void _objects_ItemChanged(object sender, BaseCollectionEventArgs<T> e) {
            // Changes during an item's edit are skipped; the change is sent once the edit ends.
            if(SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished &&
                !e.Item.IsEdit) {
                ProcessChangeEvent(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Change);
            }
        }

        void _objects_ItemAdded(object sender, BaseCollectionEventArgs<T> e) {
            if(SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished) {
                ProcessChangeEvent(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Add);
            }
        }

        void ReFillObjects() {
            // In the designer the collection is left untouched.
            if(!Windows.ApplicationModel.DesignMode.DesignModeEnabled) {
                // The refill runs inside BeginUpdate/EndUpdate so listeners see one update instead
                // of one per item. Mappings are reset because the new source items may be of a
                // different type than the cached PropertyInfo expects.
                Objects.BeginUpdate();
                Objects.Clear();
                _mappings.Reset();
                // Map rows are taken by list position, so ItemsMap must already hold the current
                // source list, as the Reset branch of OnListChanged ensures before calling this.
                for(int i = 0; i < List.Count; i++) {
                    // get the source object
                    object boundObject = List[i];
                    // find out the matching row in the item maps
                    ItemsMapTableRow mapRow = ItemsMap.GetMapRowAt(i);
                    // create a new collection item
                    T internalObject = _mappings.NewItem();
                    // set up all the references
                    SetCollectionItemBaseItem(internalObject, boundObject, mapRow);
                    // fill the item's properties by invoking the property accessors via reflection
                    _mappings.ReadObject(internalObject, boundObject, true);
                    // add to the collection
                    Objects.Add(internalObject);
                }
                Objects.EndUpdate();
            }
        }

        #region implementation of IBindingList

        /// <summary>Handles the ListChanged event for the bindingSource, raises the change event of the collection, makes a deferred state if necessary.</summary>
        /// <param name="e">An object that contains event data.</param>
        protected override void OnListChanged(ListChangedEventArgs e) {
            ListChangedType lct = e.ListChangedType;
            switch(lct) {
                case ListChangedType.ItemAdded:
                    bool itemIsNew;
                    // An add that the map recognises as an existing item (for example the row
                    // created by AddNew) is treated as a change rather than a second add.
                    ItemsMapTableRow addedItemMap = ItemsMap.UpdateByListChange(e, List, out itemIsNew);
                    if(addedItemMap != null) {
                        ProcessChangeEvent(false, (T)addedItemMap.CollectionItem,
                            addedItemMap, (itemIsNew ? SyncBatchInfo.ActionEnum.Add : SyncBatchInfo.ActionEnum.Change));
                    }
                    break;
                case ListChangedType.ItemChanged:
                    ItemsMapTableRow changedItemMap = ItemsMap.UpdateByListChange(e, List);
                    if(changedItemMap != null) {
                        ProcessChangeEvent(false, (T)changedItemMap.CollectionItem,
                            changedItemMap, SyncBatchInfo.ActionEnum.Change);
                    }
                    break;
                case ListChangedType.Reset:
                    ItemsMap.SetSourceItems(List);
                    ProcessChangeEvent(false, default(T), null, SyncBatchInfo.ActionEnum.Reset);
                    break;
                case ListChangedType.ItemDeleted:
                    ItemsMapTableRow deletedItemmap = ItemsMap.UpdateByListChange(e, List);
                    if(deletedItemmap != null) {
                        ProcessChangeEvent(false, (T)deletedItemmap.CollectionItem, deletedItemmap, SyncBatchInfo.ActionEnum.Delete);
                    }
                    break;
                case ListChangedType.ItemMoved:
                    ItemsMap.UpdateByListChange(e, List);
                    break;
            }
            // The base notification is raised after the collection is brought in step, so its
            // listeners see synchronized data.
            base.OnListChanged(e);
        }

        #endregion implementation of IBindingList

        #region Remove method, removes item from its source.

        ///<summary>Removes item from its source.</summary>
        public override void Remove(object value) {
            base.Remove(value);
        }

        #endregion Remove method, removes item from its source.

        #region DataKeyNames

        /// <inheritdoc/>
        protected internal override string[] DataKeyNamesInternal {
            get {
                // The key is the Id field if mapped, else the Index field, else none; setting the
                // property has no effect.
                if(!string.IsNullOrEmpty(_mappings.IdMapping.MappingName)) {
                    return new string[] { _mappings.IdMapping.MappingName };
                }
                if(!string.IsNullOrEmpty(_mappings.IndexMapping.MappingName)) {
                    return new string[] { _mappings.IndexMapping.MappingName };
                }
                return new string[0];
            }
            set {
                // all of the above is determined by the mappings
            }
        }

        #endregion DataKeyNames

        #region DataSourceItemSynchronized event

        internal event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized;
        protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e) {
            if(DataSourceItemSynchronized != null) {
                DataSourceItemSynchronized(this, e);
            }
        }

        #endregion DataSourceItemSynchronized event

        #endregion Notifications and refreshing

        /// <summary>Sincronizer to make the data in this storage in sync with the Schedule Objects collection.</summary>
        SyncBatchInfo SyncBatch {
            get {
                return _syncBatch;
            }
        }

        /// <summary>Returns reserved rows for source objects matching with collection items.</summary>
        SourceToCollectionItemsMap ItemsMap {
            get {
                return _itemsMap;
            }
        }

        /// <summary>handles the changes in items added, changed, deleted or reset</summary>
        void ProcessChangeEvent(bool initiatorIsCollection, T collectionItem, ItemsMapTableRow mapRow, SyncBatchInfo.ActionEnum action) {

            // A reset rebuilds the whole collection in a deferred state so that nothing queued
            // meanwhile runs mid-refill; queued actions run afterwards if this was the outermost
            // deferral.
            if(action == SyncBatchInfo.ActionEnum.Reset) {
                SyncBatch.NotifyReset();
                SyncBatch.StartDeferredState();
                SyncBatch.ResetProcessingStarted();
                ReFillObjects();
                SyncBatch.ResetProcessingFinished();
                if(SyncBatch.FinishDeferredState()) {
                    ProcessSyncBatch();
                }
                return;
            }

            object sourceItem = null;
            if(initiatorIsCollection) {
                if(collectionItem == null || !IsSynchronizable(collectionItem)) {
                    return;
                }
                sourceItem = GetSourceItem(collectionItem.BaseSourceItemMap);
                // Changes and deletes need an existing source item; without one there is nothing
                // to update.
                if(((action == SyncBatchInfo.ActionEnum.Change) || (action == SyncBatchInfo.ActionEnum.Delete))) {
                    if(sourceItem == null) {
                        return;
                    }
                }
                // A change for an item that has already left the collection is ignored.
                if(action == SyncBatchInfo.ActionEnum.Change && !Objects.Contains(collectionItem)) {
                    return;
                }
            } else {//source initiated
                if(mapRow == null) {
                    return;
                }
                sourceItem = GetSourceItem(mapRow);
                collectionItem = (T)mapRow.CollectionItem;
            }

            // find the SyncActionItem in the batch, or create a new one
            var syncActionItem = initiatorIsCollection ? SyncBatch.GetActionItemForCollectionItem(collectionItem) :
                SyncBatch.GetActionItemForSourceItemMap(mapRow);

            bool itemProcessingIsNecessary = false;
            // new item or the existing one?
            if(syncActionItem != null) { // exists 
                // Repeated events from the same side merge into one queued action. An item already
                // processing is set back to pending, so the loop in ProcessSyncBatch runs it again
                // with the latest state instead of re-entering now.
                if(syncActionItem.InitiatorIsCollection == initiatorIsCollection) {
                    switch(syncActionItem.ProcessingState) {
                        case SyncBatchInfo.ProcessingStateEnum.Finished:// reuse this same action item
                            itemProcessingIsNecessary = true;
                            syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
                            break;
                        case SyncBatchInfo.ProcessingStateEnum.Processing:// reuse this same action item
                            syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
                            break;
                        case SyncBatchInfo.ProcessingStateEnum.Pending:
                            itemProcessingIsNecessary = true;
                            break;
                    }
                } else { // new initiator
                    // An event from the opposite side while the item is still pending or
                    // processing is only merged into the action, not run; this is what stops a
                    // change bouncing back and forth.
                    if(syncActionItem.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Finished) {
                        // reuse this same action item
                        itemProcessingIsNecessary = true;
                        syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
                        syncActionItem.InitiatorIsCollection = initiatorIsCollection;
                    }
                }
                // For example, Add then Change stays Add, Add then Delete becomes Delete, and
                // Delete then Add becomes Add.
                syncActionItem.Action = GetComposedAction(syncActionItem.Action, action);
            } else { // do not exist
                if(initiatorIsCollection) {
                    syncActionItem = SyncBatch.AddCollectionAction(action, collectionItem, mapRow);
                } else {
                    syncActionItem = SyncBatch.AddSourceAction(action, mapRow, collectionItem);
                }
                itemProcessingIsNecessary = true;
            }

            // if we are still here can process the action item, if needed
            if(!SyncBatch.IsDeferred && itemProcessingIsNecessary) {
                syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Processing;
                if(initiatorIsCollection) {
                    switch(syncActionItem.Action) {
                        #region collection initiator insert
                        case SyncBatchInfo.ActionEnum.Add:
                            // AddNew raises list notifications, so the batch is deferred around
                            // it; the new source row is linked to the item before those queued
                            // actions are processed.
                            if(AllowNew && sourceItem == null) {
                                SyncBatch.StartDeferredState();
                                try {
                                    sourceItem = AddNew();
                                    SetCollectionItemBaseItem(collectionItem, sourceItem, null);
                                    if(sourceItem != null &&
                                        SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished &&
                                        collectionItem.BaseSourceItemMap != null) {
                                        SyncBatch.NotifyCorrespondence(collectionItem, collectionItem.BaseSourceItemMap);
                                    }
                                    // AllowNew is checked again because the AddNew handling can
                                    // change it.
                                    if(AllowNew) {
                                        _mappings.WriteObject(collectionItem, sourceItem);
                                    }
                                    FinishAddNew();
                                }
                                finally {
                                    if(SyncBatch.FinishDeferredState()) {
                                        ProcessSyncBatch();
                                    }
                                }
                            }
                            break;
                        #endregion collection initiator insert

                        #region collection initiator update
                        case SyncBatchInfo.ActionEnum.Change:
                            if(AllowEdit) {
                                BeginEdit(sourceItem);
                                try {
                                    _mappings.WriteObject(collectionItem, sourceItem);
                                }
                                finally {
                                    EndEdit(sourceItem);
                                }
                            }
                            break;
                        #endregion collection initiator update

                        #region collection initiator delete
                        case SyncBatchInfo.ActionEnum.Delete:
                            if((AllowRemove) && (sourceItem != null)) {
                                // The link is cut before removing, so the source's delete
                                // notification finds no collection item to remove a second time.
                                SetCollectionItemBaseItem(collectionItem, null, null);
                                Remove(sourceItem);
                            }
                            break;
                            #endregion collection initiator delete
                    }
                } else {//source initiated sync
                    switch(syncActionItem.Action) {
                        #region source initiated insert
                        case SyncBatchInfo.ActionEnum.Add:
                            if(collectionItem == null) {
                                var newOb = _mappings.NewItem();
                                SetCollectionItemBaseItem(newOb, sourceItem, mapRow);
                                // The item is linked to the action before Objects.Add, because the
                                // add raises a collection event that must find this action and
                                // merge into it instead of creating a source row.
                                syncActionItem.CollectionItem = newOb;// immediately set this one, collection initiator event can come after by collection modification
                                _mappings.ReadObject(newOb, sourceItem, false);
                                Objects.Add(newOb);
                            }
                            break;
                        #endregion source initiated insert

                        #region source initiated update
                        case SyncBatchInfo.ActionEnum.Change:// update
                            if((collectionItem != null) && Contains(sourceItem) && Objects.Contains(collectionItem)) {
                                // Changes are committed only when the read actually altered the
                                // item.
                                if(_mappings.ReadObject(collectionItem, sourceItem, true)) {
                                    CommitItemChanges(collectionItem);
                                }
                            }
                            break;
                        #endregion source initiated update

                        #region source initiated remove
                        case SyncBatchInfo.ActionEnum.Delete:// delete
                            if(collectionItem != null) {
                                int collectionItemIndex = Objects.IndexOf(collectionItem);
                                if(collectionItemIndex >= 0) {
                                    Objects.RemoveAt(collectionItemIndex);
                                }
                            }
                            break;
                            #endregion source initiated remove
                    }
                }

                // finish processing this action item if it's still in processing state
                if(syncActionItem.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Processing) {
                    syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Finished;
                    SyncBatch.RemoveActionItem(syncActionItem);
                    // raise an event
                    if((syncActionItem.InitiatorIsCollection) && (sourceItem != null)) {
                        SynchronizationActionEnum? syncAction = GetSyncEventAction(syncActionItem.Action);
                        if(syncAction.HasValue) {
                            OnDataSourceItemSynchronized(new ItemSynchronizedEventArgs(this, syncActionItem.CollectionItem, sourceItem, syncAction.Value));
                        }
                    }
                }
            }
        }

        /// <summary>Scans over the sync batch and processes all the items that are pending.</summary>
        void ProcessSyncBatch() {
            bool hasChanges = true;
            // Any processed item can change the batch, so the scan restarts from the start after
            // each one and stops as soon as a deferral begins.
            while(hasChanges && !SyncBatch.IsDeferred) {
                hasChanges = false;
                // calling this method until there are no more updates
                for(int i = 0; (i < SyncBatch.Count) && !SyncBatch.IsDeferred && !hasChanges; i++) {
                    SyncBatchInfo.SyncActionItem item = SyncBatch.GetItemAt(i);
                    if(item.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Pending) {
                        ProcessChangeEvent(item.InitiatorIsCollection, (T)item.CollectionItem, item.SourceItemMap, item.Action);
                        hasChanges = true;// can't continue, the list has changed
                    }
                }
            }
        }

        /// <summary>Calculates composed action.</summary>
        static SyncBatchInfo.ActionEnum GetComposedAction(SyncBatchInfo.ActionEnum currentAction, SyncBatchInfo.ActionEnum newAction) {
            // current missed, new
            if(currentAction == SyncBatchInfo.ActionEnum.None) {
                return newAction;
            }
            // current exiss, new missed
            if(newAction == SyncBatchInfo.ActionEnum.None) {
                return currentAction;
            }
            // both exists

            // we already have the current action assigned, 
            // now sumize the current action with the new action
            SyncBatchInfo.ActionEnum replacement = currentAction;
            switch(newAction) {
                case SyncBatchInfo.ActionEnum.Delete:
                    replacement = SyncBatchInfo.ActionEnum.Delete;
                    break;
                case SyncBatchInfo.ActionEnum.Change:
                    replacement = currentAction;
                    break;
                case SyncBatchInfo.ActionEnum.Add:
                    if(currentAction == SyncBatchInfo.ActionEnum.Delete) {
                        replacement = SyncBatchInfo.ActionEnum.Add;
                    } else {
                        replacement = currentAction;
                    }
                    break;
            }
            return replacement;
        }

        /// <summary>Sets the base item of the collectionItem and restores the correspondence between the item and its source object.</summary>
        void SetCollectionItemBaseItem(BasePersistableObject collectionItem, object sourceItem, ItemsMapTableRow mapRow) {
            // Without a given map row, the row at the source item's list position is used; an item
            // not in the list gets a null link.
            if(mapRow == null && sourceItem != null) {
                // find out the row reserved for this source item
                int i = IndexOf(sourceItem);
                if(i >= 0) {
                    mapRow = ItemsMap.GetMapRowAt(i);
                }
            }
            if(collectionItem != null) {
                collectionItem.SetBaseSourceItemMap(mapRow);
            }
            if(mapRow != null) {
                mapRow.CollectionItem = collectionItem;
            }
        }

        /// <summary>Safely gets a row in the syncronization table by the row index.</summary>
        object GetSourceItem(ItemsMapTableRow mapRow) {
            if(mapRow == null) {
                return null;
            }
            int index = mapRow.Index;
            // A stale map index outside the current list yields null instead of throwing.
            if(index < 0 || index >= List.Count) {
                return null;
            }
            return List[index];
        }

        /// <summary>Converts internal sync action to an event arg to be raised after the synchronization.</summary>
        static SynchronizationActionEnum? GetSyncEventAction(SyncBatchInfo.ActionEnum action) {
            SynchronizationActionEnum? result = null;
            switch(action) {
                case SyncBatchInfo.ActionEnum.Add:
                    result = SynchronizationActionEnum.Added;
                    break;
                case SyncBatchInfo.ActionEnum.Delete:
                    result = SynchronizationActionEnum.Deleted;
                    break;
                case SyncBatchInfo.ActionEnum.Change:
                    result = SynchronizationActionEnum.Changed;
                    break;
            }
            return result;
        }

        /// <summary>Identifies whether the collection item is one that should be synchronized with the storage below</summary>
        protected virtual bool IsSynchronizable(BasePersistableObject collectionItem) {
            return collectionItem != null;
        }

        /// <summary>
        /// Pointless for all storages except for the Appointment storage.<br/>
        /// The overridden derivative class must commit changes made by the control in the object being edited.
        /// </summary>
        /// <param name="item">The item whose changes are to be committed.</param>
        protected virtual void CommitItemChanges(T item) { }

        #endregion properties
        #endregion internal

        /// <summary>Releases resources used by this collection.</summary>
        internal override void Dispose() {
            base.Dispose();
            BaseCollection<T> oldObjects = Objects;
            if(oldObjects != null) {
                Objects = null;
                (oldObjects as IDisposable)?.Dispose();
            }
            _mappings.Clear();
            _mappings.ScheduleStorage = null;
            _mappings = default(TMappingCollection);
            _scheduleStorage = null;
        }
    }

    /// <include file='..\..\docs\BaseStorage.xml' path='doc/members[@name="ItemSynchronizedEventArgs"]/*'/>
    public class ItemSynchronizedEventArgs : EventArgs {
        #region ctor
        /// <include file='..\..\docs\BaseStorage.xml' path='doc/members[@name="ItemSynchronizedEventArgs.-ctor(C1.MisaVia.C1BindingSource,C1.MisaVia.BasePersistableObject,System.Object,C1.MisaVia.SynchronizationActionEnum)"]/*'/>
        public ItemSynchronizedEventArgs(C1BindingSource storage, BasePersistableObject collectionItem, object dataSourceItem, SynchronizationActionEnum action) {
            _storage = storage;
            _collectionItem = collectionItem;
            _dataSourceItem = dataSourceItem;
            _action = action;
        }
        #endregion ctor

        #region Fields

        readonly object _dataSourceItem;
        readonly SynchronizationActionEnum _action;
        readonly C1BindingSource _storage;
        readonly BasePersistableObject _collectionItem;
        #endregion Fields

        #region Properties

        /// <include file='..\..\docs\BaseStorage.xml' path='doc/members[@name="ItemSynchronizedEventArgs.Storage"]/*'/>
        public C1BindingSource Storage {
            get {
                return _storage;
            }
        }

        /// <include file='..\..\docs\BaseStorage.xml' path='doc/members[@name="ItemSynchronizedEventArgs.DataSourceItem"]/*'/>
        public object DataSourceItem {
            get {
                return _dataSourceItem;
            }
        }

        /// <include file='..\..\docs\BaseStorage.xml' path='doc/members[@name="ItemSynchronizedEventArgs.CollectionItem"]/*'/>
        public BasePersistableObject CollectionItem {
            get {
                return _collectionItem;
            }
        }

        /// <include file='..\..\docs\BaseStorage.xml' path='doc/members[@name="ItemSynchronizedEventArgs.Action"]/*'/>
        public SynchronizationActionEnum Action {
            get {
                return _action;
            }
        }
        #endregion Properties

    }
}
