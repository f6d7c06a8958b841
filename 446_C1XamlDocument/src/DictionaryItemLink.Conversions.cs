using System.ComponentModel;

namespace C1.Xaml.Document
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class DictionaryImageLink : DictionaryItemLink<C1Image>
  {
    internal DictionaryImageLink()
    {
    }

    public DictionaryImageLink(IDictionaryItemLinkOwner owner)
      : base(owner)
    {
    }

    /// <summary>
    /// Returns null if Owner or its Dictionary is null; a missing
    /// or non-image item yields null.
    /// </summary>
    protected override C1Image GetItemData()
    {
        if (Owner == null || Owner.Dictionary == null)
            return null;
        DictionaryImage image = Owner.Dictionary[ItemName] as DictionaryImage;
        return image != null ? image.Image : null;
    }
  }
}
