/*
 * Holds the input settings for a list-type tag: the list control type, how many items show at once
 * and the items themselves. The item collection is created lazily, by the items constructor or on
 * first read of Items, and this class acts as its owner through ICollectionOwner callbacks that do
 * nothing. Serialization writes base properties first and then its own by id, and AssignFrom
 * replaces the item list with clones.
 */
using System;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
  [DoNotObfuscate]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  internal class TagListInputParams : TagInputParams, ICollectionOwner
  {
    internal const TagListInputParamsTypeEnum c_DefType = TagListInputParamsTypeEnum.ComboBox;
    internal const int c_DefVisibleItemCount = 8;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal new const int c_pidFirst = 1001;
    private const int c_pidType = 1001;
    private const int c_pidVisibleItemCount = 1002;
    private const int c_pidItems = 1003;

    [XmlAttribute("Type")]
    [DefaultValue(c_DefType)]
    private TagListInputParamsTypeEnum _type = c_DefType;
    [XmlAttribute("VisibleItemCount")]
    [DefaultValue(c_DefVisibleItemCount)]
    private int _visibleItemCount = c_DefVisibleItemCount;
    [XmlElement("Items")]
    [C1TypeSerialization(C1TypeSerializationEnum.None)]
    private TagListInputParamsItemCollection _items;

    public TagListInputParams()
      : base()
    {
    }
    /// <summary>
    /// A null items array leaves the collection unallocated, while an empty array creates an empty
    /// one; both give HasItems false.
    /// </summary>
    public TagListInputParams(TagListInputParamsTypeEnum type, params TagListInputParamsItem[] items)
      : this()
    {
      _type = type;
      if (items != null)
      {
        _items = new TagListInputParamsItemCollection(this);
        foreach (TagListInputParamsItem item in items)
        {
          _items.Add(item);
        }
      }
    }

    #region Serialization
    internal override void NS_Serialize(C1WriterBase writer)
    {
      base.NS_Serialize(writer);
      writer.WriteEnumProp(c_pidType, (long)_type, (long)c_DefType);
      writer.WriteIntProp(c_pidVisibleItemCount, _visibleItemCount, c_DefVisibleItemCount);
      // The collection is written only when it is not empty, through the shared
      // OwnedCollectionBaseItemsNoReferencedSerializer instance that the read side also uses.
      writer.WriteListPropIfNotEmpty(c_pidItems, _items, OwnedCollectionBaseItemsNoReferencedSerializer.Instance, false);
    }

    internal override void NS_DeserializeProp(C1ReaderBase reader)
    {
      switch (reader.PropId)
      {
        case c_pidType: _type = (TagListInputParamsTypeEnum)reader.ReadEnum(); break;
        case c_pidVisibleItemCount: _visibleItemCount = reader.ReadInt(); break;
        // The current _items, which may be null, is passed to ReadObject with the expected
        // collection type, and the returned object replaces the field.
        case c_pidItems: _items = (TagListInputParamsItemCollection)reader.ReadObject(_items, OwnedCollectionBaseItemsNoReferencedSerializer.Instance, typeof(TagListInputParamsItemCollection)); break;
        default: base.NS_DeserializeProp(reader); break;
      }
    }
    #endregion

    public override void AssignFrom(TagInputParams source)
    {
      base.AssignFrom(source);
      TagListInputParams obj = source as TagListInputParams;
      if (obj != null)
      {
        _type = obj._type;
        _visibleItemCount = obj._visibleItemCount;
        // A source with no collection leaves this one with none as well, not an empty list.
        if (obj._items == null)
        {
          _items = null;
        }
        else
        {
          // Reading Items here creates the collection if it was null; clearing first keeps old
          // items from mixing with the copied ones.
          this.Items.Clear();
          foreach (TagListInputParamsItem item in obj._items)
          {
            // Each item is cloned, so the two parameter objects do not share item instances and
            // later edits to one list leave the other alone.
            this.Items.Add((TagListInputParamsItem)item.Clone());
          }
        }
      }
    }

    public TagListInputParamsTypeEnum Type
    {
      get { return _type; }
      set { _type = value; }
    }
    public bool HasItems
    {
      // Checks the field rather than Items so that asking does not allocate an empty collection.
      get { return _items != null && _items.Count > 0; }
    }
    public TagListInputParamsItemCollection Items
    {
      get
      {
        if (_items == null)
        {
          _items = new TagListInputParamsItemCollection(this);
        }
        return _items;
      }
    }

    #region ICollectionOwner support
    /// <summary>
    /// With these callbacks empty, adding, removing or replacing items triggers no extra work in
    /// this class.
    /// </summary>
    void ICollectionOwner.OnClear(object sender)
    {
    }
    void ICollectionOwner.OnClearComplete(object sender)
    {
    }
    void ICollectionOwner.OnInsert(object sender, int index, object item)
    {
    }
    void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
    {
    }
    void ICollectionOwner.OnRemove(object sender, int index, object item)
    {
    }
    void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
    {
    }
    void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
    {
    }
    void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
    {
    }
    #endregion
  }
}
