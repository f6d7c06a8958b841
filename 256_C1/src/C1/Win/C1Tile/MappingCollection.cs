using System;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
  /// <summary>
  /// Represents a collection of <see cref="PropertyMapping"/> objects.
  /// </summary>
  public class MappingCollection : Collection<PropertyMapping>
  {
    private C1TileControl owner;

    internal MappingCollection(C1TileControl owner)
    {
      this.owner = owner;
    }

    #region Getters

    /// <summary>
    /// Gets the <see cref="PropertyMapping"/> by the specified <see cref="TileProperty"/>.
    /// </summary>
    /// <param name="tileProperty">The <see cref="TileProperty"/> to locate in the collection.</param>
    public PropertyMapping this[TileProperty tileProperty]
    {
      get
      {
        var num = this.IndexOf(tileProperty);
        if (num >= 0)
          return this[num];
        return null;
      }
    }

    /// <summary>
    /// Determines whether the collection contains a <see cref="PropertyMapping"/> with the specified <see cref="TileProperty"/>.
    /// </summary>
    /// <param name="tileProperty">The tile property to locate in the collection.</param>
    public bool Contains(TileProperty tileProperty)
    {
      // TileProperty value 0 is never searched for; it always yields not found, or -1.
      if (tileProperty != 0)
      {
        var items = Items;
        for (var n = 0; n < items.Count; n++)
        {
          if (tileProperty == items[n].TileProperty)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Searches for the <see cref="PropertyMapping"/> with the specified <see cref="TileProperty"/>.
    /// and returns the zero-based index of the first 
    /// occurrence within the collection.
    /// </summary>
    /// <param name="tileProperty">The tileProperty to locate in the collection.</param>
    public int IndexOf(TileProperty tileProperty)
    {
      if (tileProperty != 0)
      {
        var items = Items;
        for (var n = 0; n < items.Count; n++)
        {
          if (tileProperty == items[n].TileProperty)
            return n;
        }
      }
      return -1;
    }

    /// <summary>
    /// Removes the first mapping in the collection with the specified <see cref="TileProperty"/>.
    /// </summary>
    /// <param name="tileProperty">The tile property of the mapping to remove.</param>
    /// <returns>True if a mapping was found and removed; otherwise, false.</returns>
    public bool Remove(TileProperty tileProperty)
    {
      var num = this.IndexOf(tileProperty);
      if (num < 0)
        return false;
      RemoveItem(num);
      return true;
    }

    #endregion

    #region Insert, Set Item

    /// <exclude />
    protected override void InsertItem(int index, PropertyMapping pm)
    {
      if (pm == null)
        throw new ArgumentNullException("pm");
      base.InsertItem(index, pm);
      this.AttachMapping(pm);
    }

    /// <exclude />
    protected override void SetItem(int index, PropertyMapping pm)
    {
      if (pm == null)
        throw new ArgumentNullException("pm");
      // Replacing does not detach the old mapping, so it keeps its TileControl reference.
      base.SetItem(index, pm);
      this.AttachMapping(pm);
    }

    #endregion

    private void AttachMapping(PropertyMapping pm)
    {
      var tileControl = pm.TileControl;
      // A mapping can belong to only one control; re-adding it to the same one is allowed.
      if (tileControl != null && tileControl != owner)
      {
        TileHelpers.ThrowAlreadyAdded("PropertyMapping");
      }
      pm.AttachToControl(owner);
    }
  }
}
