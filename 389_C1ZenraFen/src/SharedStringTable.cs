// Moved from part 017_C1 (src/ZenraFen/SharedStringTable.cs), where nothing used it; joined with
// the book the library passes it, which its strings with formatting runs (rich text) need, and typed
// as a list of strings, as the Open XML writer reads it.
using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// Keeps shared strings.
	/// </summary>
	internal class SharedStringTable: System.Collections.Generic.List<string>
	{
		// the book whose fonts the formatted (rich text) strings refer to
		private C1XLBook _book;

		internal SharedStringTable(C1XLBook book)
		{
			_book = book;
		}

		public new void Clear()
		{
			_total = 0;
			base.Clear();
			_ht.Clear();
		}

		public new void Add(string value)
		{
			_total++;
			if (!_ht.Contains(value))
			{
				// Count before base.Add is the new string's position; the hashtable maps each
				// distinct text to its list index.
				_ht.Add(value, Count);
				base.Add(value);
			}
		}

		public int IndexOf(object value)
		{
			// Unboxing throws when the value was never added, since the hashtable returns null.
			return (int)_ht[value];
		}

		internal int _total;
		private System.Collections.Hashtable _ht = new System.Collections.Hashtable();

		// convert table between binary records and structured representations

		internal void Load(BiffReader br)
		{
			Clear();
			_total = br.ReadInt32();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string str = br.ReadString(_book);
				// Indexer assignment keeps the first-read position unique per text.
				_ht[str] = Count;
				base.Add(str);
			}
		}

		internal void Save(BiffWriter bw)
		{
			bw.Open(BiffCode.SST);
			bw.Write(_total);
			bw.Write(Count);
			for (int i = 0; i < Count; i++)
			{
				bw.Write(_book, this[i]);
			}
			bw.Close();
		}
	}
}
