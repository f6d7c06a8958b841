using System;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
  /// <summary>
  /// Represents a collection of Elements
  /// </summary>
  public class ElementCollection : Collection<BaseElement>
  {
    private ISlideHost owner;

    internal ElementCollection(ISlideHost owner)
    {
      this.owner = owner;
    }

    /// <summary>
    /// Removes all items from the collection. Optionally, it disposes all items in the collection.
    /// </summary>
    /// <param name="dispose">Specifies if items should be disposed</param>
    /// <example>This code example demonstrates the use of Clear methods on a GroupCollection of C1TileControl.
    /// <code>
    /// this.c1TileControl1.Groups.Clear(true);
    /// </code> 
    /// </example> 
    public void Clear(bool dispose)
    {
      // Elements are disposed after they leave the collection, so ClearItems has already cleared
      // their Host and raised the change notice.
      if (dispose)
      {
        var count = this.Count;
        if (count > 0)
        {
          var items = (BaseElement[])Array.CreateInstance(typeof(BaseElement), count);
          this.Items.CopyTo(items, 0);
          base.Clear();
          for (var n = 0; n < count; n++)
          {
					  items[n].Dispose();
				  }
        }
      }
      else
      {
        base.Clear();
      }
    }

    /// <exclude />
    protected override void InsertItem(int index, BaseElement element)
    {
      if (element == null)
        throw new ArgumentNullException("element");
      base.InsertItem(index, element);
      // The host is set after insertion, so the owner sees the element already in the list.
      element.Host = owner;
      owner.OnElementsChanged();
    }

    /// <exclude />
    protected override void SetItem(int index, BaseElement element)
    {
      if (element == null)
        throw new ArgumentNullException("element");
      // Setting the same element again is a no-op and raises no change notice.
      var e = this.Items[index];
      if (!ReferenceEquals(element, e))
      {
        e.Host = null;
        base.SetItem(index, element);
        element.Host = owner;
        owner.OnElementsChanged();
      }
    }

    /// <exclude />
    protected override void RemoveItem(int index)
    {
      var e = this.Items[index];
      base.RemoveItem(index);
      e.Host = null;
      owner.OnElementsChanged();
    }

    /// <exclude />
    protected override void ClearItems()
    {
      // The snapshot lets hosts be cleared after the list is emptied; an empty clear raises no
      // notice.
      var count = this.Items.Count;
      if (count > 0)
      {
        var elements = (BaseElement[])Array.CreateInstance(typeof(BaseElement), count);
        this.Items.CopyTo(elements, 0);
        base.ClearItems();
        for (var i = 0; i < count; i++)
        {
          elements[i].Host = null;
        }
        owner.OnElementsChanged();
      }
    }
  }
}
