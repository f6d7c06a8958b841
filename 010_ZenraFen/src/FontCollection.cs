/*
 * Keeps FontInfo items in list order plus a dictionary from each item's CacheKey to its index, so
 * IndexOfName can find a font without scanning. Inserting, replacing, removing and clearing each
 * update the dictionary alongside the list.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

internal class FontCollection : Collection<FontInfo>
{
	private Dictionary<string, int> _dic;

	// constructor
	internal FontCollection()
		: base()
	{
		_dic = new Dictionary<string, int>();
	}

	// gets the index of the font with the given key
	public int IndexOfName(string name)
	{
		// Returns -1 when no item with this key has been registered.
		return (_dic.ContainsKey(name)) ? _dic[name] : -1;
	}

	// overrides to maintain index
	protected override void InsertItem(int index, FontInfo item)
	{
		string nm = item.CacheKey;
		base.InsertItem(index, item);
		// When keys repeat, the index of the first item added stays registered and later
		// duplicates are not indexed.
		if (!_dic.ContainsKey(nm)) // duplicated styles may exist!
		{
			_dic.Add(nm, index);
		}
	}
	protected override void SetItem(int index, FontInfo item)
	{
		// The outgoing item's key is removed before the incoming item's key is registered at the
		// same index.
		string nm = this.Items[index].CacheKey;
		if (_dic.ContainsKey(nm)) _dic.Remove(nm);
		base.SetItem(index, item);
		if (!_dic.ContainsKey(item.CacheKey)) _dic.Add(item.CacheKey, index);
	}
	protected override void RemoveItem(int index)
	{
		string nm = this.Items[index].CacheKey;
		base.RemoveItem(index);
		if (_dic.ContainsKey(nm)) _dic.Remove(nm);
	}
	protected override void ClearItems()
	{
		base.ClearItems();
		_dic.Clear();
	}
}
