/*
 * Keeps a list of fonts with a dictionary from each font's UniqueCode to its index, so GetIndex
 * finds a font with the same attributes without scanning and returns -1 when no entry exists. The
 * Collection overrides update the dictionary on every insert, replace, removal and clear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Xaml.Excel
{
	internal class XLFontList : Collection<XLFont>
	{
		Dictionary<String, int> _cache;

		internal XLFontList()
		{
			_cache = new Dictionary<string, int>();
		}

		public int GetIndex(string code)
		{
			if (_cache.ContainsKey(code))
				return _cache[code];
			return -1;
		}

		protected override void InsertItem(int index, XLFont item)
		{
			string code = item.UniqueCode;
			base.InsertItem(index, item);
			// Shifting runs before the new code is cached, so only later items move; cache {A:0,
			// B:1} plus C inserted at 1 gives B:2, C:1.
			if (index < Count - 1)
				ShiftIndices(index, 1);
			if (!_cache.ContainsKey(code))
				_cache.Add(code, index);
		}

		protected override void SetItem(int index, XLFont item)
		{
			string code = this.Items[index].UniqueCode;
			if (_cache.ContainsKey(code))
				_cache.Remove(code);
			base.SetItem(index, item);
			// If another item already holds the new code, the earliest index is kept.
			if (!_cache.ContainsKey(item.UniqueCode) || _cache[item.UniqueCode] > index)
				_cache[item.UniqueCode] = index;
		}

		protected override void RemoveItem(int index)
		{
			string code = this.Items[index].UniqueCode;
			base.RemoveItem(index);
			if (_cache.ContainsKey(code))
				_cache.Remove(code);
			// Cached items after the removed one move down a place, so index 2 becomes 1.
			ShiftIndices(index + 1, -1);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			_cache.Clear();
		}

		/// <summary>
		/// Adds delta to every cached index at or after start.
		/// </summary>
		void ShiftIndices(int start, int delta)
		{
			foreach (string k in new List<string>(_cache.Keys))
			{
				if (_cache[k] >= start)
					_cache[k] += delta;
			}
		}
	}
}
