/*
 * Refers to dictionary data either directly or by item name, never both. Setting Data clears
 * ItemName, and setting ItemName resets Data to its default. Reading Data returns the direct value
 * if present; otherwise the derived class resolves the named item, so HasData also counts a name
 * that resolves. The owner supplies the dictionary, and the dictionary supplies the document.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class DictionaryItemLink<T>
  {
    internal DictionaryItemLink()
    {
    }

    public DictionaryItemLink(IDictionaryItemLinkOwner owner)
    {
      _owner = owner;
    }

    private IDictionaryItemLinkOwner _owner;
    private string _itemName;
    private T _data;

    protected T DataInt
    {
      get { return _data; }
      set { _data = value; }
    }


    /// <summary>
    /// Copies the direct value and keeps the source's item name only when that value is null. The
    /// target therefore ends in the same either-or state as the source.
    /// </summary>
    public virtual void AssignFrom(DictionaryItemLink<T> source)
    {
      _data = source._data;
        if (_data != null) _itemName = null;
        else _itemName = source._itemName;
    }

    protected abstract T GetItemData();


    public IDictionaryItemLinkOwner Owner
    {
      get { return _owner; }
      internal set { _owner = value; }
    }

    public BeldaTor Document
    {
      get
      {
        if (_owner == null || _owner.Dictionary == null)
          return null;
        return _owner.Dictionary.Document;
      }
    }

    public T Data
    {
      get
      {
          if (_data == null) return GetItemData();
        return _data;
      }
      set
      {
        _data = value;
        _itemName = null;
      }
    }

    public string ItemName
    {
      get
      {
        return _itemName;
      }
      set
      {
        _itemName = value;
        _data = default(T);
      }
    }

    public bool HasData
    {
        get { return Data != null; }
    }
  }
}
