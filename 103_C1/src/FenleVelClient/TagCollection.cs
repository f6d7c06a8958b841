using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
  /// <summary>
  /// TagCollection represents collection of tags. It is used to manage
  /// tags within the document.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagCollection : NamedCollection
  {
    public TagCollection(ICollectionOwner owner)
      : base(owner)
    {
    }

    #region Public interface
    public int Add(Tag tag)
    {
      // Returns the index the tag was stored at.
      return AddInt(tag);
    }
    public void Remove(Tag tag)
    {
      RemoveInt(tag);
    }

    public int IndexByName(string name)
    {
      return IndexOfName(name);
    }

    public Tag this[int index]
    {
      get
      {
        return (Tag)InnerList[index];
      }
      set
      {
        // Replaces the slot through the set notifications, so the names and owners follow, as
        // with Add and Remove.
        SetByIndex(index, value);
      }
    }
    public Tag this[string tagName]
    {
      get
      {
        int index = this.IndexByName(tagName);
        // An unknown name yields null instead of throwing, unlike the integer indexer.
        return index != -1 ? this[index] : null;
      }
    }
    #endregion
  }
}
