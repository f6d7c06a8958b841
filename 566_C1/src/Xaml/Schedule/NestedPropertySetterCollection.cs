using System;
using System.Collections.ObjectModel;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents a collection of <see cref="NestedPropertySetter"/> for a particular object.
  /// </summary>
  public class NestedPropertySetterCollection : ObservableCollection<NestedPropertySetter>
  {
    private readonly object _owner;

	  /// <summary>
	  /// Initializes a new instance of the <see cref="NestedPropertySetterCollection"/> class.
	  /// </summary>
	  /// <param name="owner">Owner of this collection.</param>
	  public NestedPropertySetterCollection(object owner)
    {
      _owner = owner;
    }

    /// <summary>
    /// Gets a reference to the owner of this collection.
    /// </summary>
    public object Owner
    {
      get { return _owner; }
    }

    /// <summary>
    /// Applies setting for specified object.
    /// </summary>
    /// <param name="item">NestedPropertySetter to insert.</param>
    /// <param name="index">Index.</param>
    protected override void InsertItem(int index, NestedPropertySetter item)
    {
      base.InsertItem(index, item);
      Attach(item);
    }

    /// <summary>
    /// Removes item.
    /// </summary>
    /// <param name="index">Index.</param>
    protected override void RemoveItem(int index)
    {
      NestedPropertySetter setter = this[index];
      // The target is cleared before removal so later changes to PropertyName or Value no longer
      // write to the owner. Values already written stay in place.
      setter.TargetObject = null;
      base.RemoveItem(index);
    }

    /// <summary>
    /// Replaces item.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="item">NestedPropertySetter to set.</param>
    protected override void SetItem(int index, NestedPropertySetter item)
    {
      NestedPropertySetter oldSetter = this[index];
      oldSetter.TargetObject = null;
      base.SetItem(index, item);
      Attach(item);
    }

    // Called by InsertItem and SetItem once the setter is in the collection.
    private void Attach(NestedPropertySetter item)
    {
			// Only a MisaViar owner gets the setter as a logical child, which lets it take part
			// in that scheduler's element tree.
			MisaViar owner = Owner as MisaViar;
			if (owner != null)
				owner.AddLogicalChildInternal(item);

			// The target is assigned last, after the setter has been added to the collection and
			// to the tree, and this assignment triggers the first Apply.
			item.TargetObject = Owner;
    }

    /// <summary>
    /// Removes all items.
    /// </summary>
    protected override void ClearItems()
    {
      // Targets are detached before the base Reset, because the cleared items cannot be reached
      // afterwards.
      for (int i = 0; i < Count; i++)
        this[i].TargetObject = null;
      base.ClearItems();
    }
  }
}
