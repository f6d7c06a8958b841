using System;
using System.Collections.ObjectModel;
using Interop = C1.Win.Interop;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// A path of Index values from the root to an object, used to compare and order page objects by
  /// place in the tree.
  /// </summary>
  internal struct PageObjectKey
  {
    private int[] _indexes;

    public PageObjectKey(IPageObject pageObject)
    {
      // Level is the number of ancestors.
      int level = 0;
      for (IPageObject obj = pageObject.Parent; obj != null; obj = obj.Parent)
        level++;

      // A top-level object gets a path holding only its own Index.
      _indexes = new int[level + 1];
      do
      {
        // Filled from the end backwards, so slot 0 holds the root's index. A child at index 2 of
        // a root at index 5 gives [5, 2].
        _indexes[level] = pageObject.Index;
        level--;
        pageObject = pageObject.Parent;
      } while (pageObject != null);
    }

    public override bool Equals(object obj)
    {
      // A key built by default has a null array; Equals, the operators and GetHashCode would fail
      // on it.
      if (!(obj is PageObjectKey))
        return false;

      int[] indexes2 = ((PageObjectKey)obj)._indexes;
      if (_indexes.Length != indexes2.Length)
        return false;

      for (int i = 0; i < _indexes.Length; i++)
        if (_indexes[i] != indexes2[i])
          return false;

      return true;
    }


    public override int GetHashCode()
    {
      int res = 0;
      for (int i = 0; i < _indexes.Length; i++)
        res ^= _indexes[i];
      return res;
    }

    public static bool operator ==(PageObjectKey left, PageObjectKey right)
    {
      if (left._indexes.Length != right._indexes.Length)
        return false;

      for (int i = 0; i < left._indexes.Length; i++)
        if (left._indexes[i] != right._indexes[i])
          return false;

      return true;
    }

    public static bool operator !=(PageObjectKey left, PageObjectKey right)
    {
      if (left._indexes.Length != right._indexes.Length)
        return true;

      for (int i = 0; i < left._indexes.Length; i++)
        if (left._indexes[i] != right._indexes[i])
          return true;

      return false;
    }

    /// <summary>
    /// Compares paths element by element.
    /// </summary>
    public static bool operator >(PageObjectKey left, PageObjectKey right)
    {
      for (int min = Math.Min(left._indexes.Length, right._indexes.Length), i = 0; i < min; i++)
      {
        if (left._indexes[i] > right._indexes[i])
          return true;

        if (left._indexes[i] < right._indexes[i])
          return false;
      }
      // When one path is a prefix of the other, the longer one counts as greater here.
      return left._indexes.Length > right._indexes.Length;
    }

    public static bool operator <(PageObjectKey left, PageObjectKey right)
    {
      for (int min = Math.Min(left._indexes.Length, right._indexes.Length), i = 0; i < min; i++)
      {
        if (left._indexes[i] < right._indexes[i])
          return true;

        if (left._indexes[i] > right._indexes[i])
          return false;
      }
      // When one path is a prefix of the other, the shorter one counts as less here.
      return left._indexes.Length < right._indexes.Length;
    }
  }

/// <summary>
/// Represents an object on a document page.
/// </summary>
  public abstract class PageObject : IPageObject, ICloneableObject
  {
    private IPageObject _parent;
    private int _index;

    /// <summary>
    /// Returns a value indicatiing whether this instance is parent to the specified <paramref name="child"/> object.
    /// </summary>
    /// <param name="child">Child page object.</param>
    /// <returns><b>true</b> if this object is a parent to the specified object; otherwise <b>false</b>.</returns>
    public bool IsParentFor(IPageObject child)
    {
      // Starts from the parent, so an object is never a parent for itself.
      child = child.Parent;
      while (child != null)
      {
        // The cast to object makes this a reference comparison.
        if (child == (object)this)
          return true;
        child = child.Parent;
      }
      return false;
    }

    /// <summary>
    /// Returns a <see cref="PageObject"/> object of the same type.
    /// </summary>
    /// <returns>An instance of <see cref="PageObject"/> object.</returns>
    public abstract PageObject CreateSame();

    /// <summary>
    /// Copies properties (including sub-objects) from the specified instance to this one.
    /// </summary>
    /// <param name="source">Source object.</param>
    public abstract void AssignFrom(PageObject source);

    /// <summary>
    /// Gets parent <see cref="IPageObject"/> object.
    /// </summary>
    public virtual IPageObject Parent
    {
      get { return _parent; }
      internal set { _parent = value; }
    }

    /// <summary>
    /// Gets index of this object within the parent.
    /// </summary>
    public int Index
    {
      get { return _index; }
      internal set { _index = value; }
    }

    #region Explicit Interfaces

    object ICloneableObject.CreateSame()
    {
      return CreateSame();
    }

    void ICloneableObject.AssignFrom(object source)
    {
      AssignFrom((PageObject)source);
    }

    IPageObject IPageObject.Parent
    {
      get { return _parent; }
    }

    int IPageObject.Index
    {
      get { return _index; }
    }
    #endregion
  }

  /// <summary>
  /// Represenst a collection of <see cref="PageObject"/> objects.
  /// </summary>
  public abstract class PageObjectCollection<TItem> : Collection<TItem>, ICloneableObject where TItem : PageObject
  {
    /// <summary>
    /// The owner given to every item as its Parent.
    /// </summary>
    IPageObject _owner;

    /// <summary>
    /// Returns a new instance of the collection.
    /// </summary>
    /// <returns>An object representing a new instance of the collection.</returns>
    public abstract object CreateSame();

    /// <summary>
    /// Initializes a new instance of the collection.
    /// </summary>
    public PageObjectCollection()
    {
    }

    #region Overrides

    /// <summary>
    /// Clears the collection, sotting <see cref="PageObject.Parent"/> and <see cref="PageObject.Index"/>
    /// properties of the items to null and -1 respectively. 
    /// </summary>
    protected override void ClearItems()
    {
      // Items are detached before the base clears, since afterwards the loop would see no items.
      foreach (TItem item in this)
      {
        item.Parent = null;
        item.Index = -1;
      }
      base.ClearItems();
    }
    /// <summary>
    /// Inserts the item to a specified position in the collection.
    /// </summary>
    /// <param name="index">Zero-based insertion index.</param>
    /// <param name="item"><typeparamref name="TItem"/> type object to insert.</param>
    protected override void InsertItem(int index, TItem item)
    {
      // Index is the insertion position; items already after it are renumbered.
      base.InsertItem(index, item);
      for (int i = index + 1; i < Count; i++)
        this[i].Index = i;
      item.Parent = _owner;
      item.Index = index;
    }

    /// <summary>
    /// Removes an item at the specified position from the collection.
    /// </summary>
    /// <param name="index">Zero-based index of the object to remove.</param>
    protected override void RemoveItem(int index)
    {
      // Read the item before removal, as its slot is gone afterwards. Later items keep their old
      // Index values.
      TItem item = this[index];
      base.RemoveItem(index);
      item.Parent = null;
      item.Index = -1;
    }

    /// <summary>
    /// Replaces an item at the specified position with a new item.
    /// </summary>
    /// <param name="index">Zero-based index of the object to replace with the <paramref name="item"/>.</param>
    /// <param name="item"><typeparamref name="TItem"/> type object to replace an object at specified position.</param>
    protected override void SetItem(int index, TItem item)
    {
      // The replaced item is read first so it can be detached after the new one is placed.
      TItem old = this[index];
      base.SetItem(index, item);
      item.Parent = _owner;
      item.Index = index;
      old.Parent = null;
      old.Index = -1;
    }
    #endregion

    /// <summary>
    /// Copies the items contained in the <paramref name="source"/> collection to this collection.
    /// </summary>
    /// <param name="source">Source collection.</param>
    public void AssignFrom(PageObjectCollection<TItem> source)
    {
      // Clear resets Parent and Index on current items before copies are added.
      this.Clear();
      foreach (TItem item in source)
      {
        // Each item is deep-copied through CreateSame and AssignFrom, so the two collections share
        // no items.
        TItem item2 = (TItem)item.CreateSame();
        item2.AssignFrom(item);
        base.Add(item2);
      }
    }

    /// <summary>
    /// Makes dst mirror src: a null src detaches dst and returns null; a null dst is created from
    /// src and owned by owner.
    /// </summary>
    internal static PageObjectCollection<TItem> Assign(IPageObject owner, PageObjectCollection<TItem> dst, PageObjectCollection<TItem> src)
    {
      if (src == null)
      {
        if (dst != null)
          dst.Owner = null;
        return null;
      }

      if (dst == null)
      {
        dst = (PageObjectCollection<TItem>)src.CreateSame();
        // Owner is set only on a new collection; an existing dst keeps its owner.
        dst.Owner = owner;
      }

      dst.AssignFrom(src);
      return dst;
    }

    /// <summary>
    /// Gets or sets owner object.
    /// </summary>
    public IPageObject Owner
    {
      get
      {
        return _owner;
      }
      set
      {
        // Reparents current items; their Index values are left unchanged.
        _owner = value;
        foreach (TItem item in this)
          item.Parent = _owner;
      }
    }

    #region Explicit Interface ICloneableObject

    object ICloneableObject.CreateSame()
    {
      return CreateSame();
    }

    void ICloneableObject.AssignFrom(object source)
    {
      AssignFrom((PageObjectCollection<TItem>)source);
    }
    #endregion
  }
}
