using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// Keeps shared strings.
	/// </summary>
	internal class SharedStringTable: System.Collections.ArrayList
	{
		public override void Clear()
		{
			_total = 0;
			base.Clear();
			_ht.Clear();
		}

		public void Add(string value)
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

		public override int IndexOf(object value)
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
				string str = br.ReadString();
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
				bw.Write((string)this[i]);
			}
			bw.Close();
		}
	}
}
