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
    /// Throws if Owner is null, since Owner.Dictionary is dereferenced without a check; a missing
    /// or non-image item yields null.
    /// </summary>
    protected override C1Image GetItemData()
    {
        DictionaryImage image = Owner.Dictionary[ItemName] as DictionaryImage;
        return image != null ? image.Image : null;
    }
  }
}
