using System;
using System.Collections.ObjectModel;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents a strongly typed collection of <see cref="CoverElement"/> objects that are  indexed by the <see cref="DataObject"/> objects.
  /// </summary>
  public class CoverElementCollection : C1ObservableKeyedCollection<object, CoverElement>
  {
    private readonly CoverElementsPane _owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoverElementCollection"/> class.
    /// </summary>
    /// <param name="owner">The <see cref="CoverElementsPane"/> object that	uses this <see cref="CoverElementCollection"/> collection.</param>
    public CoverElementCollection(CoverElementsPane owner)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");

      _owner = owner;
    }

    /// <summary>
    /// Gets the pane that owns this collection.
    /// </summary>
    public CoverElementsPane Owner { get { return _owner; } }

    /// <summary>
    /// Gets the element of type <see cref="CoverElement"/> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to get. </param>
    /// <returns>The element at the specified index.</returns>
    public new CoverElement this[int index] { get { return base[index]; } }

    /// <summary>
    /// Returns the data object for the specified cover element.
    /// </summary>
    /// <param name="item">The cover element for which to return the index.</param>
    /// <returns>The data object if the specified cover element exists; otherwise, null.</returns>
    protected override object GetKeyForItem(CoverElement item)
    {
      return item.DataObject;
    }

    internal void CalculateUI()
    {
      // Uses the base Collection indexer, which the new int indexer hides.
      Collection<CoverElement> colls = this;

      int count = Count;
      for (int i = 0; i < count; i++)
      {
        colls[i].BuildChunks(_owner);
      }

      // Chunks for every element are built before any lanes are assigned.
      for (int i = 0; i < count; i++)
      {
        colls[i].AssignLanes(this);
      }

      //prevent spiral increases sizes of lanes 
      for (int i = 0; i < count; i++)
      {
        colls[i].AdjustLanes();
      }

      // The backward pass spreads lane counts raised late in the forward pass back to the elements
      // that came earlier.
      for (int i = count - 1; i >= 0; i--)
      {
        colls[i].AdjustLanes();
      }
    }
  }
}
