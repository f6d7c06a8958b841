/*
 * Presents the entities tracked by an ObjectContext as an observable list, wrapping each state
 * entry in a TrackedEntry that forwards the entity's property-change events. The constructor fills
 * the list from Added, Modified and Unchanged entries and then follows ObjectStateManagerChanged
 * to add, reload or remove wrappers. The IObservableList members act on a wrapper's state entry:
 * Add rolls back pending changes, Contains and Remove test its state, and Resolve and Replace read
 * and write its current values as object arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Common;
using System.Linq;
using C1.Data;
using C1.LiveLinq;

class ObjectStateCollection : IObservableList, INotifyCollectionChanged, IEnumerable<object>
{
  /// <summary>
  /// Version starts at zero, and only Refresh changes it.
  /// </summary>
  int _revision;
  public int Version { get { return _revision; } private set { _revision = value; } }
  public void Refresh() { Version += 1; }

  // Wrapper to track the ObjectEntityState
  class TrackedEntry : INotifyPropertyChanged
  {
    public readonly ObjectStateEntry stateEntry;
    public readonly object entity2;
    /// <summary>
    /// Starting with an empty handler lets PropertyChanged be raised without a null check.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };
    public TrackedEntry(ObjectStateEntry entry)
    {
      this.stateEntry = entry;
      // The entity is kept so that removal can match wrappers to it by reference.
      this.entity2 = entry.Entity;
      var inpc = entry.Entity as INotifyPropertyChanged;
      // Entities that do not implement INotifyPropertyChanged cannot be wrapped, and this
      // exception propagates out of CreateWrapper.
      if (inpc == null)
        throw new InvalidCastException(EMData.ItemDoesntImplementINotifyPropertyChanged);
      // Events are raised again with the wrapper as sender, so listeners see the list item rather
      // than the entity.
      inpc.PropertyChanged += (s, e) =>
      {
        PropertyChanged(this, e);
      };
    }

    public override string ToString()
    {
      return stateEntry.Entity.ToString();
    }
  }

  // Wrapper that covers objects which implement INotifyPropertyChanging
  class ChangingTrackedEntry : TrackedEntry, INotifyPropertyChanging
  {
    public event PropertyChangingEventHandler PropertyChanging = (sender, e) => { };
    public ChangingTrackedEntry(ObjectStateEntry entry) : base(entry)
    {
      ((INotifyPropertyChanging)entry.Entity).PropertyChanging += (s, e) =>
      {
        PropertyChanging(this, e);
      };
    }
  }
  ObservableCollection<TrackedEntry> _queryResult;
  ObjectContext _context;
  public ObjectStateCollection(ObjectContext context)
  {
    _context = context;
    _queryResult = new ObservableCollection<TrackedEntry>();
    RetrieveItems();
    _context.ObjectStateManager.ObjectStateManagerChanged += OnObjectStateManagerChanged;
  }
  TrackedEntry CreateWrapper(ObjectStateEntry entry)
  {
    // Entities that also raise PropertyChanging get the wrapper that forwards that event as well.
    if (entry.Entity is INotifyPropertyChanging)
      return new ChangingTrackedEntry(entry);
    return new TrackedEntry(entry);
  }
  void OnObjectStateManagerChanged(object sender, CollectionChangeEventArgs e)
  {
    var entity = e.Element;
    switch (e.Action)
    {
      case CollectionChangeAction.Add:
        var ose = _context.ObjectStateManager.GetObjectStateEntry(entity);
        _queryResult.Add(CreateWrapper(ose));
        break;
      case CollectionChangeAction.Refresh:
        // Refresh reloads all entries from the state manager.
        _queryResult.Clear();
        RetrieveItems();
        break;
      case CollectionChangeAction.Remove:
        // Removal matches by entity reference, and an entity not in the list is ignored.
        var index = _queryResult.IndexOf(x => x.entity2 == entity);
        if(index != -1)
          _queryResult.RemoveAt(index);
        break;
      default:
        break;
    }
  }
  void RetrieveItems()
  {
    var list = _context.ObjectStateManager.GetObjectStateEntries(
        EntityState.Added | EntityState.Modified | EntityState.Unchanged);
    foreach (var item in list)
    {
      _queryResult.Add(CreateWrapper(item));
    }
  }
  public void Clear()
  {
    // Clear does not empty the list. It only asks the context to detect changes.
    _context.DetectChanges();
  }
  public void Add(object item)
  {
    var ose = ((TrackedEntry)item).stateEntry;
    switch (ose.State)
    {
      case EntityState.Added:
        ose.Delete(); // This will cause a StateManagerChanged a the object will be removed
        break;
      case EntityState.Detached:
      case EntityState.Deleted:
        // A deleted or detached entry is first marked Modified, so it takes the same restore path.
        ose.ChangeState(EntityState.Modified);
        goto case EntityState.Modified;
      case EntityState.Modified:
        // Current values are overwritten with the original ones and then accepted, which leaves
        // the entry Unchanged with its original data.
        Replace(item, GetCurrentValues(ose.OriginalValues));
        ose.AcceptChanges();
        break;
      default:
        break;
    }
  }
  public bool Contains(object item)
  {
    // Membership is judged by state, not by list content: only Unchanged entries count.
    return ((TrackedEntry)item).stateEntry.State == EntityState.Unchanged;
  }
  public bool Remove(object item)
  {
    // Remove changes nothing. It only reports whether the entry is already Detached.
    return ((TrackedEntry)item).stateEntry.State == EntityState.Detached;
  }
  public object Resolve(object item)
  {
    var current = ((TrackedEntry)item).stateEntry.CurrentValues;
    return GetCurrentValues(current);
  }
  static object GetCurrentValues(DbDataRecord current)
  {
    // Values are copied into an array in field order, the format Replace expects.
    var values = new object[current.FieldCount];
    current.GetValues(values);
    return values;
  }
  public void Replace(object item, object newValues)
  {
    var ose = ((TrackedEntry)item).stateEntry;
    var values = (object[])newValues;
    var current = ose.CurrentValues;
    // Only the fields both sides have are compared, and a field is written only when its value
    // differs. Example: 5 values against 4 fields touch at most the first 4.
    var numberOfFields = Math.Min(values.Length, current.FieldCount);
    for (var i = 0; i < numberOfFields; i++)
    {
      if (!values[i].Equals(current.GetValue(i)))
        current.SetValue(i, values[i]);
    }
  }
  public event NotifyCollectionChangedEventHandler CollectionChanged
  {
    // Handlers attach directly to the inner collection, so events arrive with that collection as
    // sender.
    add { _queryResult.CollectionChanged += value; }
    remove { _queryResult.CollectionChanged -= value; }
  }

  public IEnumerator<object> GetEnumerator()
  {
    return _queryResult.Cast<object>().GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
