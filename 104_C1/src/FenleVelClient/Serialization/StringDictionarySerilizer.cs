using System.Collections.Generic;

namespace C1.FenleVelClient.Serialization
{
	/// <summary>
	/// One key and value of a string dictionary as the XML serializer writes it.
	/// </summary>
	internal class StringDictionarySerilizerItem
	{
		public string Key;
		public string Value;

		public StringDictionarySerilizerItem()
		{
		}

		public StringDictionarySerilizerItem(string key, string value)
		{
			Key = key;
			Value = value;
		}
	}

	/// <summary>
	/// A string dictionary (the document information's user data) as a list of items that the XML
	/// serializer can write and read; CopyTo hands the items read back to the dictionary. Written from
	/// its callers (DocumentInfo, the serializer's type aliases).
	/// </summary>
	internal class StringDictionarySerilizer
	{
		private List<StringDictionarySerilizerItem> _items = new List<StringDictionarySerilizerItem>();

		public StringDictionarySerilizer()
		{
		}

		public StringDictionarySerilizer(IDictionary<string, string> dictionary)
		{
			foreach (KeyValuePair<string, string> kv in dictionary)
				_items.Add(new StringDictionarySerilizerItem(kv.Key, kv.Value));
		}

		public List<StringDictionarySerilizerItem> Items
		{
			get { return _items; }
		}

		/// <summary>Adds (or replaces) each item in the dictionary.</summary>
		public void CopyTo(IDictionary<string, string> dictionary)
		{
			foreach (StringDictionarySerilizerItem item in _items)
				dictionary[item.Key] = item.Value;
		}
	}
}
