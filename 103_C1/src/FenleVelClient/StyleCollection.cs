using System;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
  /// <summary>
  /// StyleCollection represents collections of styles. It is used to manage
  /// styles within the document.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class StyleCollection : OwnedCollectionBase
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal StyleCollection() : base()
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    internal StyleCollection(Style owner) : base(owner)
    {
    }

    /// <summary>
    /// <para>Add a new <see cref="Style"/> to the collection.</para>
    /// </summary>
    /// <returns>Newly created, added to the collection and returned.</returns>
    public Style Add()
    {
      // The new style is created for the owner's owner, so both links must be set; a collection
      // built with the parameterless constructor cannot add styles.
      if (Owner == null || Owner.Owner == null)
      {
        throw new Exception("StyleCollection object has no owner.");
      }

      Style style = new Style(Owner.Owner);
      AddInt(style);
      return style;
    }

    /// <summary>
    /// Returns collection owner (document object).
    /// </summary>
    public new Style Owner
    {
      // The cast assumes the base owner is a Style or null; any other owner type throws
      // InvalidCastException here.
      get { return (Style)base.Owner; }
    }

    /// <summary>
    /// Indexer (get only)
    /// </summary>
    public Style this[int index]
    {
      get { return (Style)InnerList[index]; }
    }
  }
}
