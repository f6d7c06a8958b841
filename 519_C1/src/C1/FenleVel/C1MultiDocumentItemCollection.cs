using System;
using C1.Win;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
  /// <summary>
  /// Represents a strongly typed collection of <see cref="C1MultiDocumentItem"/>.
  /// </summary>
  [C1ClassSerialization(true)]
  public class C1MultiDocumentItemCollection : OwnedCollection
  {
    #region Constructors

    internal C1MultiDocumentItemCollection()
    {
    }

    internal C1MultiDocumentItemCollection(ICollectionOwner owner) : base(owner)
    {
    }

    #endregion

    /// <summary>
    /// Gets an item type.
    /// </summary>
    protected internal override Type GetItemType()
    {
      return typeof(C1MultiDocumentItem);
    }

    /// <summary>
    /// Gets the <see cref="C1MultiDocument"/> this collection is owned by.
    /// </summary>
    public C1MultiDocument MultiDocument
    {
      get { return Owner as C1MultiDocument; }
    }

    /// <summary>
    /// Gets or sets an item at specified index.
    /// </summary>
    public C1MultiDocumentItem this[Int32 index]
    {
      get { return (C1MultiDocumentItem)GetByIndex(index); }
      set { SetByIndex(index, value); }
    }

    #region Container members

    /// <summary>
    /// Removes all items from the collection.
    /// </summary>
    public new void Clear()
    {
      // Every item is disposed before it is removed, so each item's temporary storage files are
      // deleted.
      foreach (C1MultiDocumentItem item in this)
      {
        item.Dispose();
      }

      base.Clear();
    }

    /// <summary>
    /// Gets the first item of this collection belonging to the specified outline node.
    /// </summary>
    /// <param name="outlineNode">An outline node.</param>
    /// <returns>The first item of this collection belonging to the outline node, or null if
    /// no items belong to the outline node.</returns>
    public C1MultiDocumentItem FindByOutlineNode(OutlineNode outlineNode)
    {
      foreach (C1MultiDocumentItem item in this)
      {
        if (item.OutlineNode == outlineNode)
          return item;
      }

      return null;
    }

    /// <overloads>
    /// Adds a document to the collection.
    /// </overloads>
    /// <summary>
    /// Adds a document to the collection.
    /// </summary>
    /// <param name="document">The document to be added.</param>
    /// <returns>An item added.</returns>
    public C1MultiDocumentItem Add(C1PrintDocument document)
    {
      // The item is added before SetDocument so that MultiDocument resolves during loading and the
      // dirty flag gets set.
      C1MultiDocumentItem item = new C1MultiDocumentItem();
      Add(item);
      item.SetDocument(document);
      return item;
    }

    /// <summary>
    /// Adds an item to the collection.
    /// </summary>
    /// <param name="item">The item to be added.</param>
    /// <returns>An index of the item in the collection.</returns>
    public int Add(C1MultiDocumentItem item)
    {
      return AddInt(item);
    }

    /// <overloads>
    /// Inserts a document to the specified index.
    /// </overloads>
    /// <summary>
    /// Inserts a document to the specified index.
    /// </summary>
    /// <param name="index">Index to insert this document at.</param>
    /// <param name="document">The document to be inserted.</param>
    /// <returns>An item inserted.</returns>
    public C1MultiDocumentItem Insert(Int32 index, C1PrintDocument document)
    {
      // The item is inserted before SetDocument for the same reason as in Add: the handler needs
      // an owner while the document loads.
      C1MultiDocumentItem item = new C1MultiDocumentItem();
      Insert(index, item);
      item.SetDocument(document);
      return item;
    }

    /// <summary>
    /// Inserts an item to the specified index.
    /// </summary>
    /// <param name="index">Index to insert this document at.</param>
    /// <param name="item">The item to be inserted.</param>
    public void Insert(Int32 index, C1MultiDocumentItem item)
    {
      InsertInt(index, item);
    }

    /// <summary>
    /// Removes an item from the collection.
    /// </summary>
    /// <param name="item">The item to be removed.</param>
    public void Remove(C1MultiDocumentItem item)
    {
      RemoveInt(item);
    }

    #endregion
  }

}
