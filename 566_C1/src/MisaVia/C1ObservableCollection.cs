using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Windows.UI.Xaml.Data;

namespace C1.MisaVia
{
  /// <summary>
  /// Represents a dynamic data collection that provides notifications when items get added, removed, or when the whole list is refreshed.
  /// </summary>
  /// <typeparam name="T">The type of elements in the collection.</typeparam>
  /// <remarks>
  /// Specialized version of <see cref="ObservableCollection{T}"/> not dependent on WPF-specific bindings.
  /// </remarks>
  public class C1ObservableCollection<T> : Collection<T>, INotifyCollectionChanged
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1ObservableCollection{T}"/> ObservableCollection class.
    /// </summary>
    public C1ObservableCollection()
      : base()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1ObservableCollection{T}"/> class.
    /// </summary>
    /// <param name="list">
    /// The <see cref="IList{T}"/> from which the items are copied. The collection itself cannot be null
    /// but it can contain elements that are null, if type <typeparamref name="T"/> is a reference type.
    /// </param>
    public C1ObservableCollection(IList<T> list) : base(list)
    {
    }

    /// <summary>
    /// Occurs when an item is added, removed, or when the whole list is refreshed.
    /// </summary>
    private event NotifyCollectionChangedEventHandler CollectionChanged;
    
    /// <summary>
    /// The event is exposed only through the interface, so callers must cast to
    /// INotifyCollectionChanged to subscribe; the private field holds the handlers.
    /// </summary>
    event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
    {
      add
      {
        CollectionChanged += value;
      }

      remove
      {
        CollectionChanged -= value;
      }
    }

    /// <summary>
    /// Clears the items.
    /// </summary>
    protected override void ClearItems()
    {
      base.ClearItems();
      // Clear raises a single Reset with no item list, so listeners cannot see which items were
      // removed and must re-read the collection.
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Inserts the item.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="item">The item.</param>
    protected override void InsertItem(int index, T item)
    {
      base.InsertItem(index, item);
      // The event is raised after the base insert, so a handler that reads the collection already
      // sees the new item at index.
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
    }

    /// <summary>
    /// Removes the item.
    /// </summary>
    /// <param name="index">The index.</param>
    protected override void RemoveItem(int index)
    {
      // The item is read before removal because after base.RemoveItem the index refers to a
      // different element or is out of range.
      T item = this[index];
      base.RemoveItem(index);
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
    }

    /// <summary>
    /// Sets the item.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="item">The item.</param>
    protected override void SetItem(int index, T item)
    {
      // The old item is captured first so the Replace event can report both the new and the
      // replaced item.
      T originalItem = this[index];
      base.SetItem(index, item);
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, originalItem, index));
    }

    /// <summary>
    /// Raises the <see cref="CollectionChanged"/> event. 
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      // Nothing is raised when there are no subscribers.
      if (CollectionChanged != null)
        CollectionChanged.Invoke(this, e);
    }
  }

}
