using C1.MisaVia;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Provides a collection of <see cref="CoverElementChunk"/> objects.
  /// </summary>
  public class CoverElementChunkCollection : C1.MisaVia.C1ObservableCollection<CoverElementChunk>
  {
    private readonly CoverElement _owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoverElementChunkCollection"/> class.
    /// </summary>
    /// <param name="owner">Owner <see cref="CoverElement"/> object.</param>
    public CoverElementChunkCollection(CoverElement owner)
    {
      // Every chunk added later is given this owner, so a null owner is rejected here.
      if (owner == null)
        throw new ArgumentNullException("owner");
      _owner = owner;
    }

    /// <summary>
    /// Gets a <see cref="CoverElement"/> object which owns this collection.
    /// </summary>
    public CoverElement Owner
    {
      get { return _owner; }
    }

    /// <summary>
    /// Inserts the <see cref="CoverElementChunk"/> into <see cref="CoverElementChunkCollection"/> at the specified index.
    /// </summary>
    /// <param name="index">The index at which <paramref name="item"/> should be inserted.</param>
    /// <param name="item">The object to insert.</param>
    protected override void InsertItem(int index, CoverElementChunk item)
    {
      // The owner is set before the base insert, so the Add notification already sees a chunk
      // attached to this element.
      item.SetOwner(Owner);
      base.InsertItem(index, item);
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    protected override void RemoveItem(int index)
    {
      CoverElementChunk item = this[index];
      // The owner is detached before removal, while the chunk can still be read at index.
      item.SetOwner(null);
      base.RemoveItem(index);
    }

    /// <summary>
    /// Removes all items from the collection.
    /// </summary>
    protected override void ClearItems()
    {
      // Owners are cleared before base.ClearItems because the Reset event carries no items and
      // afterwards they could no longer be reached.
      for (int i = 0; i < Count; i++)
        this[i].SetOwner(null);
      base.ClearItems();
    }

    /// <summary>
    /// Replaces the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to replace.</param>
    /// <param name="item">The value to set for the element at the specified index.</param>
    protected override void SetItem(int index, CoverElementChunk item)
    {
      CoverElementChunk oldItem = this[index];
      // The old chunk is detached first; if the same chunk is set again at its own index, it ends
      // up attached to the owner again.
      oldItem.SetOwner(null);
      item.SetOwner(Owner);
      base.SetItem(index, item);
    }
  }
}
