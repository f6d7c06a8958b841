using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
  ///<summary>
  /// Represents a collection of groups
  ///</summary>
  public class GroupCollection : Collection<Group>
  {
    /// <summary>
    /// Groups carry a back-reference to this control, set through SetTileControl.
    /// </summary>
    private C1TileControl owner;

    internal GroupCollection(C1TileControl owner)
    {
      this.owner = owner;
    }

    /// <summary>
    /// Gets the group with the specified name in the collection.
    /// </summary>
    public Group this[string name]
    {
      get
      {
        var num = this.IndexOf(name);
        if (num >= 0)
          return this[num];
        return null;
      }
    }

    /// <summary>
    /// Determines whether the collection contains a group with the specified name.
    /// </summary>
    /// <param name="name">The group name to locate in the collection.</param>
    public bool Contains(string name)
    {
      if (name != null)
      {
        var items = Items;
        for (var n = 0; n < items.Count; n++)
        {
          // Names are compared ordinally and case-sensitively; the first match wins for
          // duplicates.
          if (name.Equals(items[n].Name))
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Searches for the specified group and returns the zero-based index of the first 
    /// occurrence within the collection.
    /// </summary>
    /// <param name="name">The group name to locate in the collection.</param>
    public int IndexOf(string name)
    {
      if (name != null)
      {
        var items = Items;
        for (var n = 0; n < items.Count; n++)
        {
          if (name.Equals(items[n].Name))
            return n;
        }
      }
      return -1;
    }

    /// <summary>
    /// Removes the first occurrence of a group in the collection with the specified name.
    /// </summary>
    /// <param name="name">The name of the group to remove in the collection.</param>
    /// <returns>True if the specified group is found and element removed; 
    /// otherwise, false.</returns>
    public bool Remove(string name)
    {
      var num = this.IndexOf(name);
      if (num < 0)
        return false;
      RemoveItem(num);
      return true;
    }

    /// <summary>
    /// Removes all groups from the collection. Optionally, it disposes all groups in the collection
    /// </summary>
    /// <param name="dispose">Specifies if items should be disposed</param>
    public void Clear(bool dispose)
    {
      if (dispose)
      {
        var count = this.Count;
        if (count > 0)
        {
          var items = (Group[])Array.CreateInstance(typeof(Group), count);
          this.Items.CopyTo(items, 0);
          base.Clear();
          for (var n = 0; n < count; n++)
          {
            var item = items[n];
            // Ownership is cleared before Dispose, so disposal does not reach back into this
            // control.
            item.SetTileControl(null);
					  item.Dispose();
				  }
        }
      }
      else if (this.Count > 0)
      {
        base.Clear();
      }
    }

    /// <summary>
    /// These internal helpers call the base methods directly, bypassing the validation, site
    /// registration and checked-tile bookkeeping in the overrides.
    /// </summary>
    internal void AddGroup(Group group)
    {
      base.InsertItem(this.Count, group);
      group.SetTileControl(this.owner);
    }

    internal void RemoveGroupAt(int index)
    {
      base.RemoveItem(index);
    }

    internal void SortGroups(Comparison<Group> comparison)
    {
      var count = this.Count;
      if (count > 1)
      {
        var groups = (Group[])Array.CreateInstance(typeof(Group), count);
        this.Items.CopyTo(groups, 0);
        Array.Sort(groups, comparison);
        for (var n = 0; n < count; n++)
        {
          // base.SetItem is used so reordering does not re-run the attach logic or raise
          // checked-tile notices.
          base.SetItem(n, groups[n]);
        }
      }
    }

    /// <exclude />
    protected override void InsertItem(int index, Group group)
    {
      if (group == null)
        throw new ArgumentNullException("group");
      // Runs before insertion, so checked-tile observers are notified when a visible group brings
      // checked tiles.
      this.UpdateCheckedTiles(group, false);
      base.InsertItem(index, group);
      this.AttachGroup(group);
    }

    /// <exclude />
    protected override void SetItem(int index, Group group)
    {
      if (group == null)
        throw new ArgumentNullException("group");
      var num = this.Items[index];
      if (!ReferenceEquals(group, num))
      {
        this.UpdateCheckedTiles(group, false);
        this.UpdateCheckedTiles(num, true);
        base.SetItem(index, group);
        this.AttachGroup(group);
      }
    }

    /// <exclude />
    protected override void RemoveItem(int index)
    {
      var group = this.Items[index];
      this.UpdateCheckedTiles(group, true);
      base.RemoveItem(index);
      // The removed group's TileControl reference is cleared, then layout is updated.
      group.SetTileControl(null);
      this.owner.UpdateGroupLayout(false, false);
    }

    /// <exclude />
    protected override void ClearItems()
    {
      // State is reset and notified before the list empties, unlike removal of a single group.
      this.owner.ResetGroupState();
      this.owner.OnCheckedTilesChanged();
      base.ClearItems();
      this.owner.UpdateGroupLayout(false, false);
    }

    private void AttachGroup(Group group)
    {
      var c = group.TileControl;
      // A group belongs to at most one control; adding it to a second one throws.
      if (c != null && c != this.owner)
      {
        TileHelpers.ThrowAlreadyAdded("Group");
      }
      group.SetTileControl(this.owner);
      // At design time the group is added to the owner's container under a unique name, so it gets
      // a site.
      if ((group.Site == null) && (this.owner.Site != null))
      {
        var container = this.owner.Site.Container;
        if (container != null)
        {
          container.Add(group, TileHelpers.MakeUniqueName(container, group.RawName));
        }
      }
      group.Refresh(true, true);
    }

    /// <summary>
    /// Raises a checked-tiles notice for the first visible checked tile. When resetting, it keeps
    /// scanning to stop every visible tile's slideshow, which can raise repeated notices.
    /// </summary>
    private void UpdateCheckedTiles(Group group, bool resetChecked)
    {
      if (group.Visible)
      {
        var tiles = group.Tiles;
        for (var i = 0; i < tiles.Count; i++)
        {
          var tile = tiles[i];
          if (tile.Visible)
          {
            if (tile.Checked)
            {
              owner.OnCheckedTilesChanged();
              if (!resetChecked)
                break;
            }
            if (resetChecked)
            {
              tile.StopSlideShow();
            }
          }
        }
      }
    }
  }
}
