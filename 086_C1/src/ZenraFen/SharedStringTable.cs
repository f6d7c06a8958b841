/*
 * Keeps a workbook's shared strings as an ordered list of distinct texts, a dictionary from each
 * text to its list position, and a running count of every add, repeats included. Add appends only
 * unseen texts, so a string's index is its list position. Read replaces the contents from a
 * stream, and Write emits them as an SST record in index order.
 */
using System.Collections.Generic;

namespace C1.ZenraFen
{
	/// <summary>
	/// Table of shared text strings of a workbook.
	/// </summary>
	[System.Reflection.DefaultMember("Item")]
	internal class SharedStringTable
	{
		#region ** core implementation

		/// <summary>
		/// Total quantity of all text strings.
		/// </summary>
		/// <remarks>
		/// Saved in shared string table.
		/// </remarks>
		internal int Occurrences;

		/// <summary>
		/// Maps each distinct text to its position in _totalList.
		/// </summary>
		private Dictionary<string, int> _dic;
		private List<string> _totalList;
		private Workbook _book;
		private SharedStringTable()
		{
			_dic = new Dictionary<string, int>();
			_totalList = new List<string>();
			Occurrences = 0;
		}

		#endregion

		#region ** ctor

		public SharedStringTable(Workbook book)
			: this()
		{
			_book = book;
		}

		#endregion

		#region ** internal code

		public int UniqueCount
		{
			get { return _totalList.Count; }
		}

		public int TotalCount
		{
			get { return Occurrences; }
		}

		public string this[int index]
		{
			get { return _totalList[index]; }
		}

		public void Clear()
		{
			Occurrences = 0;
			_totalList.Clear();
			_dic.Clear();
		}

		public void Add(string name)
		{
			Occurrences++;
			if (!_dic.ContainsKey(name))
			{
				// UniqueCount is read before the append, so the first string gets 0 and the next
				// new one 1.
				_dic.Add(name, UniqueCount);
				_totalList.Add(name);
			}
		}

		public int IndexOf(string key)
		{
			// Throws KeyNotFoundException for a text never added.
			int index = _dic[key];
			return index;
		}

		internal void Read(BiffReader stream)
		{
			Clear();

			// The total is taken as stored, not recounted from the strings.
			Occurrences = stream.ReadInt32();
			int count = stream.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string text = stream.ReadStringWithContext(_book);
				// The indexer assignment keeps the later index if the stream repeats a text.
				_dic[text] = UniqueCount;
				_totalList.Add(text);
			}
		}

		internal void Write(BiffWriter stream)
		{
			stream.BeginRecord(RecordType.SST);
			stream.WriteInt32(Occurrences);
			stream.WriteInt32(UniqueCount);

			for (int i = 0; i < UniqueCount; i++)
			{
				stream.WriteStringWithContext(_book, this[i]);
			}

			stream.EndRecord();
		}
		#endregion
	}
}
