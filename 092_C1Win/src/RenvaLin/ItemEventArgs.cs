using System;

namespace C1.Win.RenvaLin
{
  /// <summary>
  /// Represents information for events, which arise on task and assignment actions (inserting new, removing, changing item).
  /// </summary>
  public class ItemEventArgs : EventArgs
  {
    /// <summary>
    /// Index is only what the raiser passed; this type does not check it against any collection.
    /// </summary>
    private int _index;
    private Task _newItem;
    private Task _oldItem;

    /// <summary>
    /// Creates an instance of the ItemEventArgs object.
    /// </summary>
    /// <param name="index">The item index.</param>
    /// <param name="item">The task to be removed or the task which gets removed.</param>
    public ItemEventArgs(int index, Task item)
    {
      this.Index = index;
      // The single-task overload stores the task in NewItem even for removals, leaving OldItem
      // null; handlers must read NewItem in both cases.
      this.NewItem = item;
    }

    /// <summary>
    /// Creates an instance of the ItemEventArgs object.
    /// </summary>
    /// <param name="index">The item index.</param>
    /// <param name="oldItem">The task to be replaced.</param>
    /// <param name="newItem">The task which replaces the task to be replaced.</param>
    public ItemEventArgs(int index, Task oldItem, Task newItem)
    {
      this.Index = index;
      // Only the replace overload fills OldItem.
      this.OldItem = oldItem;
      this.NewItem = newItem;
    }

    /// <summary>
    /// Gets the item index.
    /// </summary>
    /// <returns>The item index.</returns>
    public int Index
    {
      get { return _index; }
      set { _index = value; }
    }

    /// <summary>
    /// Gets or sets a task which gets inserted / set.
    /// </summary>
    public Task NewItem
    {
      get { return _newItem; }
      set { _newItem = value; }
    }

    /// <summary>
    /// Gets or sets a task which gets replaced.
    /// </summary>
    public Task OldItem
    {
      get { return _oldItem; }
      set { _oldItem = value; }
    }
  }
}
