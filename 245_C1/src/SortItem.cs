/*
 * Pairs a key and text with a TrackedValue and orders items by the entry's Index, breaking ties by
 * a case-sensitive invariant-culture comparison of Text.
 */
using System;
using System.Globalization;

internal class SortItem : IComparable
{
	public object		Key;
	public string		Text;
	public TrackedValue	Entry;

	public SortItem(object key, string text, TrackedValue entry)
	{
		this.Key = key;
		this.Text = text;
		this.Entry = entry;
	}

	public int CompareTo(object obj)
	{
		SortItem other = obj as SortItem;
		// Null or a non-SortItem ranks below this item.
		if (other == null)
		{
			return 1;
		}
		if (this.Entry.Index < other.Entry.Index)
		{
			return -1;
		}
		if (this.Entry.Index > other.Entry.Index)
		{
			return 1;
		}
		return string.Compare(this.Text, other.Text, false, CultureInfo.InvariantCulture);
	}
}
