using System.ComponentModel;

namespace C1.Xaml.Document
{
  // DocumentObjectCollection.
  // Represents the generic collection of the document objects with a unique name for each object.
  // The object deriven from DocumentObject that have a "Name" property.

  /// <summary>
  /// Represents the generic collection of the document objects with a unique name for each object.
  /// The object deriven from DocumentObject that have a "Name" property.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class DocumentObjectCollection<TItem> : NamedCollection<TItem>, IDocumentObjectOwner
    where TItem : DocumentObject
  {
    /// <summary>
    /// Gets the document where the object is.
    /// </summary>
    public IDocumentObjectOwner Owner
    {
      get
      {
        return (IDocumentObjectOwner)base.Owner;
      }
      internal set
      {
        base.Owner = value;
      }
    }

    /// <summary>
    /// Gets the document where the object is.
    /// </summary>
    BeldaTor IDocumentObjectOwner.Document
    {
      // Returns null when the collection has no owner.
      get
      {
        if (Owner != null)
          return Owner.Document;
        return null;
      }
    }
  }
}
