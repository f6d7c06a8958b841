/*
 * Keeps a template's slides and each slide's back-reference to that template in step. Inserting or
 * replacing sets the slide's Template; removing or clearing sets it back to null, and each actual
 * change is reported through the owner's OnSlidesChanged. A slide whose Template is already set is
 * rejected, even one already in this same collection.
 */
using System;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
  ///<summary>
  /// Represents a collection of slides
  ///</summary>
  public class SlideCollection : Collection<Slide>
  {
    private Template owner;

    internal SlideCollection(Template owner)
    {
      this.owner = owner;
    }

    /// <summary>
    /// Removes all items from the collection. Optionally, it disposes all items in the collection.
    /// </summary>
    /// <param name="dispose">Specifies if items should be disposed</param>
    public void Clear(bool dispose)
    {
      // The list is cleared first, which detaches every slide through ClearItems, and only then
      // are the copied slides disposed.
      if (dispose)
      {
        var count = Count;
        if (count > 0)
        {
          var items = (Slide[])Array.CreateInstance(typeof(Slide), count);
          Items.CopyTo(items, 0);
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
    protected override void InsertItem(int index, Slide slide)
    {
      if (slide == null)
      {
        throw new ArgumentNullException("slide");
      }
      // The slide is attached before it is inserted, so a slide that already has a template throws
      // and the list is left unchanged.
      AttachSlide(slide);
      base.InsertItem(index, slide);
      owner.OnSlidesChanged();
    }

    /// <exclude />
    protected override void SetItem(int index, Slide slide)
    {
      if (slide == null)
      {
        throw new ArgumentNullException("slide");
      }
      var item = Items[index];
      // Reassigning the same slide does nothing, which also avoids the already-added exception.
      if (!ReferenceEquals(slide, item))
      {
        // The new slide is attached before the old one is detached, so a rejected slide leaves the
        // old one in place.
        AttachSlide(slide);
        base.SetItem(index, slide);
        DetachSlide(item);
        owner.OnSlidesChanged();
      }
    }

    /// <exclude />
    protected override void RemoveItem(int index)
    {
      var item = Items[index];
      base.RemoveItem(index);
      DetachSlide(item);
      owner.OnSlidesChanged();
    }

    /// <exclude />
    protected override void ClearItems()
    {
      // The slides are copied so their back-references can be cleared after the list is emptied;
      // an empty collection sends no notification.
      var count = Items.Count;
      if (count > 0)
      {
        var items = (Slide[])Array.CreateInstance(typeof(Slide), count);
        Items.CopyTo(items, 0);
        base.ClearItems();
        for (var n = 0; n < count; n++)
        {
          DetachSlide(items[n]);
        }
        owner.OnSlidesChanged();
      }
    }

    private void DetachSlide(Slide slide)
    {
      slide.SetTemplate(null);
    }

    private void AttachSlide(Slide slide)
    {
      if (slide.Template != null)
      {
        TileHelpers.ThrowAlreadyAdded("Slide");
      }
      slide.SetTemplate(owner);
    }
  }
}
