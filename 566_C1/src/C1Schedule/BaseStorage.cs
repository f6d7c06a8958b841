/*
 * Keeps a collection of persistable objects in two-way sync with the list of a binding source.
 * Source changes arrive in OnListChanged, are matched to items through a row map, and reach
 * ProcessChangeEvent with the source as initiator. Collection add, change and remove events reach
 * it with the collection as initiator. Each action is recorded in a shared batch and merged with
 * any earlier action on the same item. While the batch is deferred (during AddNew or a reset
 * refill), actions are only queued, and ProcessSyncBatch drains them afterwards. The mappings read
 * source rows into objects and write objects back into rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using C1.Util.Localization;

namespace C1.C1Schedule
{
  /// <summary>
  /// T must be creatable with a parameterless constructor, and the mapping collection creates items
  /// through NewItem.
  /// </summary>
  public class BaseStorage<T, TMappingCollection> : C1BindingSource where T : BasePersistableObject, new()
                                                                    where TMappingCollection : MappingCollectionBase<T>, new()
  {
    #region Fields
    //--------------------------------------------------------------------------------------------------

    private TMappingCollection _mappings;
    /// <summary>
    /// This is the mirrored collection; its setter manages the event subscriptions.
    /// </summary>
    private BaseCollection<T> _objects;
    private StorageComponent _scheduleStorage;
    
    /// <summary>
    /// Holds the queue of sync actions plus the reset and deferred states that all handlers consult
    /// before acting.
    /// </summary>
    private readonly  SyncBatchInfo _syncBatch = new SyncBatchInfo();
    /// <summary>
    /// Links each position in the source list to its collection item. OnListChanged updates it
    /// before any sync runs.
    /// </summary>
    private readonly  SourceToCollectionItemsMap _itemsMap = new SourceToCollectionItemsMap();


    #endregion Fields

    #region ctors
    //--------------------------------------------------------------------------------------------------

    protected internal BaseStorage(StorageComponent scheduleStorage)
    {
      this._scheduleStorage = scheduleStorage;
      this._mappings = new TMappingCollection();
      // The cast means scheduleStorage must be a C1ScheduleStorage at run time.
      this._mappings.ScheduleStorage = (C1ScheduleStorage)scheduleStorage;
    }

    #endregion ctors

    /// <summary>
    /// A source that is not an IList is rebound by clearing and restoring DataSource; DataMember is
    /// saved first and reassigned afterwards. An IList source only needs ResetBindings. Either path
    /// ends in a Reset list change, which refills Objects.
    /// </summary>
    public void RefreshData()
    {
      if (!(DataSource is IList))
      {
        string dataMember = this.DataMember;
        object dataSource = this.DataSource;
        this.DataSource = (object) null;
        this.DataSource = dataSource;
        this.DataMember = dataMember;
      }
      else
        this.ResetBindings(true);
    }

    /// <summary>
    /// Bound mode is true whenever any DataSource is assigned.
    /// </summary>
    public bool BoundMode {
      get { return (DataSource != null); }
    }

    #region public

    //--------------------------------------------------------------------------------------------------

    /// <summary>
    /// Gets or sets the object containing mappings between object's class properties and the storage table's columns.
    /// This property makes sense only in the 'unbound' mode, when the storage's type is specified. 
    /// In the 'bound' mode, when the appropriate collection is specified, the mappings are applied automatically according to dataKeyNames.
    /// </summary>
    [C1Description("Storage.Mappings", "The collection of mappings.")]
    [C1Category("Data")]
    public TMappingCollection Mappings
    {
      get { return _mappings; }
      set
      {
        _mappings = value;
        if (_mappings != null)
        {
          // The Id and Index entries are looked up by name; DataKeyNamesInternal reads them.
          Mappings.IdMapping = _mappings["Id"];
          Mappings.IndexMapping = _mappings["Index"];
        }
        else
        {
          Mappings.IdMapping = null;
          Mappings.IndexMapping = null;
        }
      }
    }
    protected internal bool ShouldSerializeMappings()
    {
      // Mappings are serialized only in bound mode.
      return BoundMode;
    }

    public StorageComponent ScheduleStorage
    {
      get { return _scheduleStorage; }
    }

    #endregion public

    #region non-public
    //--------------------------------------------------------------------------------------------------

    protected internal BaseCollection<T> Objects
    {
      get { return _objects; }
      set 
      { 
        // Handlers are detached only when the collection is set to null, which Dispose does.
        if (_objects != null && value == null)
        {
          _objects.ItemAdded -= _objects_ItemAdded;
          _objects.ItemChanged -= _objects_ItemChanged;
          _objects.ItemRemoved -= _objects_ItemRemoved;
        }
        _objects = value;

        if (_objects != null)
        {
          _objects.ItemAdded += _objects_ItemAdded;
          _objects.ItemChanged += _objects_ItemChanged;
          _objects.ItemRemoved += _objects_ItemRemoved;
        }
      }
    }

    void _objects_ItemRemoved(object sender, BaseCollectionEventArgs<T> e)
    {
      // Collection events are forwarded only while no reset is running. Otherwise the Clear and
      // Add calls of ReFillObjects would be echoed back into the source.
      if (this.SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished)
        this.ProcessChangeEvent(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Delete);
    }

    void _objects_ItemChanged(object sender, BaseCollectionEventArgs<T> e)
    {
      // Changes are also ignored while the item is inside an edit scope.
      if (SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished && !e.Item.IsEdit)
        this.ProcessChangeEvent(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Change);
    }

    void _objects_ItemAdded(object sender, BaseCollectionEventArgs<T> e)
    {
      if (this.SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished)
        this.ProcessChangeEvent(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Add);
    }

    /// <summary>
    /// Rebuilds Objects from List in list order, binding each new item to the map row at the same
    /// index. It returns early in design mode. BeginUpdate and EndUpdate bracket the refill, and
    /// the mappings are reset before any row is read.
    /// </summary>
    private void ReFillObjects()
    {
      if (Windows.ApplicationModel.DesignMode.DesignModeEnabled) return;
      Objects.BeginUpdate();
      this.Objects.Clear();
      this._mappings.Reset();

      for (int index = 0; index < this.List.Count; index++)
      {
        T collectionItem = this._mappings.NewItem();
        object source = this.List[index];
        ItemsMapTableRow  mapRow = ItemsMap.GetMapRowAt(index);
        SetCollectionItemBaseItem(collectionItem, source, mapRow);
        _mappings.ReadObject(collectionItem, source, true);
        this.Objects.Add(collectionItem);
      }

      Objects.EndUpdate();
    }

    /// <summary>
    /// The row map is updated before syncing, so that row indexes match the changed list. The base
    /// handler runs last.
    /// </summary>
    protected override void OnListChanged(ListChangedEventArgs e)
    {
      switch (e.ListChangedType)
      {
      case ListChangedType.ItemAdded:
        bool mapRowAdded;
        // If the added source row already had a map row, the event is treated as a Change rather
        // than an Add.
        ItemsMapTableRow row = ItemsMap.UpdateByListChange(e, List, out mapRowAdded);
        if (row != null)
          ProcessChangeEvent(false, (T)row.CollectionItem, row, mapRowAdded ? SyncBatchInfo.ActionEnum.Add: SyncBatchInfo.ActionEnum.Change);
        break;
      case ListChangedType.ItemChanged:
        ItemsMapTableRow row1 = ItemsMap.UpdateByListChange(e, List);
        if (row1 != null)
          ProcessChangeEvent(false, (T)row1.CollectionItem, row1, SyncBatchInfo.ActionEnum.Change);
        break;
      case ListChangedType.Reset:
        // On a reset, the map is rebuilt from the whole list, and then the Reset action refills
        // Objects.
        ItemsMap.SetSourceItems(List);
        ProcessChangeEvent(false, null, null, SyncBatchInfo.ActionEnum.Reset);
        break;
      case ListChangedType.ItemDeleted:
        ItemsMapTableRow row2 = ItemsMap.UpdateByListChange(e, List);
        if (row2 != null)
          ProcessChangeEvent(false, (T)row2.CollectionItem, row2, SyncBatchInfo.ActionEnum.Delete);
        break;
      case ListChangedType.ItemMoved:
        // A move only shifts map rows; no values change, so nothing is synced.
        ItemsMap.UpdateByListChange(e, List);
        break;
      }
      base.OnListChanged(e);
    }

    public override void Remove(object value)
    {
      base.Remove(value);
    }

    /// <summary>
    /// The Id mapping name is preferred, then the Index mapping name; otherwise the result is
    /// empty. For example, an empty Id name and an Index name of "Index" give {"Index"}.
    /// </summary>
    protected internal override string[] DataKeyNamesInternal
    {
      get
      {
        string mappingName = Mappings.IdMapping.MappingName;
        if (!string.IsNullOrEmpty(mappingName))
          return new string[1]
          {
            Mappings.IdMapping.MappingName
          };
        string mappingName1 = Mappings.IndexMapping.MappingName;
        if (!string.IsNullOrEmpty(mappingName1))
          return new string[1] {
            Mappings.IndexMapping.MappingName
          };
        else
          return new string[0];
      }
      set
      {
      }
    }

    #endregion non-public

    #region DataSourceSynchronized Event
    //--------------------------------------------------------------------------------------------------

    internal event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized;
    /// <summary>
    /// Raised only when a collection-initiated action finishes and a source item exists.
    /// </summary>
    protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e)
    {
      if (DataSourceItemSynchronized != null)
        DataSourceItemSynchronized(this, e);
    }

    #endregion DataSourceSynchronized Event

    #region Synchronization

    private SyncBatchInfo SyncBatch
    {
      get { return _syncBatch; }
    }

    private SourceToCollectionItemsMap ItemsMap
    {
      get { return _itemsMap; }
    }

    // Метод, который занимается установкой соответствия одного элемента одной коллекции к элементу
    // другой коллекции (для коллекции объектов хранилища или для источника данных).
    // Существует 2 sequence synchronization for "not state" sorces:
    // 1) when originator is collection (variant initiatorIsCollection == true, then collectionItem should be not null)
    // 2) when originator is source (variant initiatorIsCollection == false, then mapRow should be not null)
    private void ProcessChangeEvent(bool initiatorIsCollection, T collectionItem, ItemsMapTableRow mapRow, SyncBatchInfo.ActionEnum action)
    {
      // reset
      if (action == SyncBatchInfo.ActionEnum.Reset)
      {
        // Deferral queues the actions raised during the refill. ResetProcessingStarted makes
        // ResetState not Finished, so the collection handlers ignore the Clear and Add calls. The
        // queue is drained only if FinishDeferredState returns true.
        this.SyncBatch.NotifyReset();
        this.SyncBatch.StartDeferredState();

        this.SyncBatch.ResetProcessingStarted();
        this.ReFillObjects();
        this.SyncBatch.ResetProcessingFinished();

        if (this.SyncBatch.FinishDeferredState())
          this.ProcessSyncBatch();
        return;
      }

      object sourceItem = null;

      //BaseStorage.CollectionItemsChanged
      if (initiatorIsCollection)
      {
        // On the collection side, Change and Delete need an existing source row, and Change also
        // needs the item to still be in Objects.
        if (collectionItem == null || !IsSynchronizable(collectionItem))
          return;
        sourceItem = GetSourceItem(collectionItem.BaseSourceItemMap);
        if (action == SyncBatchInfo.ActionEnum.Change ||
            action == SyncBatchInfo.ActionEnum.Delete)
          if (sourceItem == null)
            return;

        if (action == SyncBatchInfo.ActionEnum.Change)
          if (!this.Objects.Contains(collectionItem))
            return;
      }
      //OnListChanged
      else // initiatorIsCollection == false
      {
        if (mapRow == null)
          return;
        sourceItem = GetSourceItem(mapRow); // mapRow should be not null
        // On the source side, the collection item comes from the map row and is null for a source
        // row not yet mirrored.
        collectionItem = (T)mapRow.CollectionItem;
      }

      // Looks for a batch entry for the same item, keyed by the collection item or by the map row
      // depending on the initiator.
      SyncBatchInfo.SyncActionItem item = initiatorIsCollection ?
                                          this.SyncBatch.GetActionItemForCollectionItem(collectionItem) : 
                                          this.SyncBatch.GetActionItemForSourceItemMap(mapRow);
      bool actionToBeProcessed = false;
      if (item != null)
      {
        // For the same initiator: Finished means reprocess, Processing means mark Pending for
        // later without processing now, and Pending means process. An event from the other side
        // takes the entry over only when it is Finished. This stops writes from echoing: writing a
        // row back raises a list change while the entry is still Processing, so the value is not
        // read again.
        if (item.InitiatorIsCollection == initiatorIsCollection)
        {
          switch (item.ProcessingState)
          {
            case SyncBatchInfo.ProcessingStateEnum.Finished:
              actionToBeProcessed = true;
              item.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
              break;
            case SyncBatchInfo.ProcessingStateEnum.Processing:
              item.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
              break;
            case SyncBatchInfo.ProcessingStateEnum.Pending:
              actionToBeProcessed = true;
              break;
          }
        }
        else if (item.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Finished)
        {
          actionToBeProcessed = true;
          item.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
          item.InitiatorIsCollection = initiatorIsCollection;
        }

        // Even when nothing is processed now, the action is merged so that a later pass sees the
        // combined result.
        item.Action = GetComposedAction(item.Action, action);
      }
      else
      {
        // A new entry is always processed at once unless the batch is deferred.
        if (initiatorIsCollection)
          item = SyncBatch.AddCollectionAction(action, collectionItem, mapRow);
        else
          item = SyncBatch.AddSourceAction(action, mapRow, collectionItem);
        actionToBeProcessed = true;
      }

      // While deferred, entries stay queued until ProcessSyncBatch runs.
      if (SyncBatch.IsDeferred == true)
        return;

      if (!actionToBeProcessed)
        return;

      // Marking the entry Processing first lets re-entrant events on the same item be recognized.
      item.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Processing;

      if (initiatorIsCollection)
      {
        switch (item.Action)
        {
          case SyncBatchInfo.ActionEnum.Add:
            if (!this.AllowNew)
              break;
            
            // A source row is created only if the item has none yet. Deferral queues the events
            // raised while AddNew creates the row.
            if (sourceItem == null)
            {
              this.SyncBatch.StartDeferredState();
              try
              {
                sourceItem = this.AddNew();
                // Links the item to the new row through the map row found by the row's index.
                this.SetCollectionItemBaseItem(collectionItem, sourceItem, null);
                if ((sourceItem != null) && 
                    (this.SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished) &&
                    collectionItem.BaseSourceItemMap != null)
                  this.SyncBatch.NotifyCorrespondence(collectionItem, collectionItem.BaseSourceItemMap);

                if (this.AllowNew)// AddNew ожет изменить это свойство
                  this._mappings.WriteObject(collectionItem, sourceItem);
                // Commits the pending new row.
                FinishAddNew();
              }
              finally
              {
                // The deferral is ended even if AddNew throws, and any queued actions are then
                // drained.
                if (SyncBatch.FinishDeferredState())
                  ProcessSyncBatch();
              }
            }
            break;

          case SyncBatchInfo.ActionEnum.Change:
            if (!AllowEdit)
              break;

            // EndEdit in the finally block closes the edit even if WriteObject throws.
            BeginEdit(sourceItem);
            try
            {
              _mappings.WriteObject(collectionItem, sourceItem);
            }
            finally
            {
              EndEdit(sourceItem);
            }
            break;

          case SyncBatchInfo.ActionEnum.Delete:
            if (this.AllowRemove && sourceItem != null)
            {
              // The item's link to its map row is cleared before the source row is removed.
              this.SetCollectionItemBaseItem(collectionItem, null, null);
              this.Remove(sourceItem);
            }
            break;
        }
      }
      else
      {
        switch (item.Action)
        {
          case SyncBatchInfo.ActionEnum.Add:
            // A collection item is created only if the map row has none. Its entry records it so
            // that the ItemAdded event from Objects.Add can match this entry.
            if (collectionItem == null)
            {
              T newCollectionItem = this._mappings.NewItem();
              this.SetCollectionItemBaseItem(newCollectionItem, sourceItem, mapRow);
              item.CollectionItem = newCollectionItem;
              this._mappings.ReadObject(newCollectionItem, sourceItem, false);
              this.Objects.Add(newCollectionItem);
            }
            break;

          case SyncBatchInfo.ActionEnum.Change:
            bool reallyChanged;
            // Values are read only while both the source row and the item are still present.
            // CommitItemChanges runs only when ReadObject reports a real change.
            if (collectionItem != null && Contains(sourceItem) && this.Objects.Contains(collectionItem))
            {
              reallyChanged = this._mappings.ReadObject(collectionItem, sourceItem, true);
              if (reallyChanged)
                CommitItemChanges(collectionItem);
            } 
            break;

          case SyncBatchInfo.ActionEnum.Delete:
            if (collectionItem != null)
            {
              int index = this.Objects.IndexOf(collectionItem);
              // An index below zero means the item is already gone, so nothing is removed.
              if (index >= 0)
                this.Objects.RemoveAt(index);
            }
            break;
        }
      }

      // If a re-entrant event reset the entry to Pending, it is kept for ProcessSyncBatch.
      // Otherwise it is removed and, for collection-initiated actions, the synchronized event is
      // raised.
      if (item.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Processing)
      {
        item.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Finished;
        this.SyncBatch.RemoveActionItem(item);

        if (item.InitiatorIsCollection && sourceItem != null)
        {
          var act = GetSyncEventAction(item.Action);
          if (act.HasValue)
            this.OnDataSourceItemSynchronized(new ItemSynchronizedEventArgs(this, item.CollectionItem, sourceItem, act.Value));
        }
      }
    }

    /// <summary>
    /// After each processed entry the scan restarts from the start, because processing can add or
    /// remove entries. It stops when a full scan finds nothing Pending or the batch becomes
    /// deferred again.
    /// </summary>
    private void ProcessSyncBatch()
    {
      bool wasDone = true;
      while (wasDone && (this.SyncBatch.IsDeferred == false))
      {
        wasDone = false;
        for (int i = 0; i < this.SyncBatch.Count && this.SyncBatch.IsDeferred == false && !wasDone; i++)
        {
          SyncBatchInfo.SyncActionItem item = this.SyncBatch.GetItemAt(i);
          if (item.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Pending)
          {
            this.ProcessChangeEvent(item.InitiatorIsCollection, (T)item.CollectionItem, item.SourceItemMap, item.Action);
            wasDone = true;
          }
        }
      }
    }

    /// <summary>
    /// Merges a queued action with a new one. None yields the other action, and a later Delete
    /// always wins. Change keeps the earlier action, and Add replaces only a Delete. For example,
    /// Add then Change gives Add, Add then Delete gives Delete, and Delete then Add gives Add.
    /// </summary>
    private static SyncBatchInfo.ActionEnum GetComposedAction(SyncBatchInfo.ActionEnum currentAction, SyncBatchInfo.ActionEnum newAction)
    {
      SyncBatchInfo.ActionEnum result = currentAction;
      if (currentAction == SyncBatchInfo.ActionEnum.None)
        return newAction;
      else if (newAction == SyncBatchInfo.ActionEnum.None)
        return currentAction;

      switch (newAction)
      {
        case SyncBatchInfo.ActionEnum.Delete:
          result = SyncBatchInfo.ActionEnum.Delete;
          break;

        case SyncBatchInfo.ActionEnum.Change:
          result = currentAction;
          break;

        case SyncBatchInfo.ActionEnum.Add:
          if (currentAction == SyncBatchInfo.ActionEnum.Delete)
            result = SyncBatchInfo.ActionEnum.Add;
          else
            result = currentAction;
          break;
      }
      return result;
    }

    internal override void Dispose()
    {
      base.Dispose();
      // Objects is set to null before the collection is disposed, so that the storage's handlers
      // are detached first.
      var objs = Objects;
      if (objs != null)
      {
        Objects = null;
        objs.Dispose();
      }
      _mappings.Clear();
      _mappings.ScheduleStorage = null;
      _mappings = null;
      _scheduleStorage = null;
    }

    /// <summary>
    /// When no row is given, the row is found by the source item's position in the list. The item
    /// and the row are then linked both ways. A null source and a null row clear the item's link.
    /// </summary>
    private void SetCollectionItemBaseItem(BasePersistableObject collectionItem, object sourceItem, ItemsMapTableRow mapRow)
    {
      if (mapRow == null && sourceItem != null)
      {
        int index = IndexOf(sourceItem);
        if (index >= 0)
          mapRow = this.ItemsMap.GetMapRowAt(index);
      }
      if (collectionItem != null)
        collectionItem.SetBaseSourceItemMap(mapRow);
      if (mapRow != null)
        mapRow.CollectionItem = collectionItem;
    }

    /// <summary>
    /// Returns null for a null row or an index outside List; for example, index 5 in a five-item
    /// list gives null.
    /// </summary>
    private object GetSourceItem(ItemsMapTableRow mapRow)
    {
      if (mapRow == null)
        return null;
      int index = mapRow.Index;
      if (index < 0 || index >= this.List.Count)
        return null;
      return this.List[index];
    }

    /// <summary>
    /// None and Reset map to null, so no synchronized event is raised for them.
    /// </summary>
    private static SynchronizationActionEnum? GetSyncEventAction(SyncBatchInfo.ActionEnum action)
    {
      SynchronizationActionEnum? result = null;
      switch (action)
      {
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

    /// <summary>
    /// By default every non-null item is synchronized; subclasses can exclude some items.
    /// </summary>
    protected virtual bool IsSynchronizable(BasePersistableObject collectionItem)
    {
      return (collectionItem != null);
    }

    /// <summary>
    /// Called after a source change really altered an item; the base version does nothing.
    /// </summary>
    protected virtual void CommitItemChanges(T item)
    {
    }
    #endregion // Synchronization
  }
}
