using System;

namespace C1.C1Schedule
{
  /// <summary>
  /// ItemSynchronizedEventArgs class contains event data for the <see cref="BaseStorage{T,TMappingCollection}.DataSourceItemSynchronized"/> event.
  /// It provides information about reason of changing of the synchronized item and the item itself.
  /// </summary>
  public class ItemSynchronizedEventArgs : EventArgs
  {
    private readonly object _dataSourceItem;
    private readonly SynchronizationActionEnum _action;
    private readonly C1BindingSource _storage;
    private readonly BasePersistableObject _collectionItem;

    /// <summary>
    /// Raised only after a collection-initiated Add, Change or Delete that had a source item;
    /// collectionItem is the item that initiated it.
    /// </summary>
    public ItemSynchronizedEventArgs(C1BindingSource storage, BasePersistableObject collectionItem, object dataSourceItem, 
                                SynchronizationActionEnum action)
    {
      this._storage = storage;
      this._collectionItem = collectionItem;
      this._dataSourceItem = dataSourceItem;
      this._action = action;
    }

    /// <summary>
    /// Gets the Storage that caused the event (was sender of the event).
    /// </summary>
    public C1BindingSource Storage
    {
      get { return this._storage; }
    }
    /// <summary>
    /// Gets the item connected with the data source. In other words, it is the event originator.
    /// </summary>
    public object DataSourceItem
    {
      get { return this._dataSourceItem; }
    }
    /// <summary>
    /// Gets the collection item connected with the <see cref="DataSourceItem"/> to be changed – the event goal object.
    /// </summary>
    public BasePersistableObject CollectionItem
    {
      get { return this._collectionItem; }
    }
    /// <summary>
    /// Gets the synchronization action.
    /// </summary>
    public SynchronizationActionEnum Action
    {
      get { return this._action; }
    }

  }

}
