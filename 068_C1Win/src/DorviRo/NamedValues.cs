/*
 * Stores named values and expands templates: each stored key found in the text is replaced by a
 * positional index, then string.Format fills each index with its stored value.
 */
using System;
using System.Collections;

namespace C1.Win.DorviRo
{
	internal class NamedValues
	{
		private Hashtable _keys = new Hashtable();
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public object this[string str]
		{
			get
			{
				return _keys[str];
			}
			set
			{
				_keys[str] = value;
			}
		}
		public void Clear()
		{
			_keys.Clear();
		}
		public string FormatTemplate(string s)
		{
			string formatted = s;
			int presentCount = 0;
			foreach (string key in _keys.Keys)
			{
				if (formatted.IndexOf(key) != -1)
					presentCount++;
			}
			if (presentCount > 0)
			{
				object[] vals = (object[])Array.CreateInstance(typeof(object), presentCount);
				presentCount = 0;
				// Both loops walk the same table unchanged, so counts match; e.g. key "Name" in
				// "{Name}" becomes "{0}", filled from vals[0].
				foreach (string key in _keys.Keys)
				{
					if (formatted.IndexOf(key) != -1)
					{
						vals[presentCount] = _keys[key];
						formatted = formatted.Replace(key, presentCount.ToString());
						presentCount++;
					}
				}
				// If formatting throws, the text with indexes already substituted is returned.
				try
				{
					formatted = string.Format(formatted, vals);
				}
				catch { }
			}
			return formatted;
		}
	}
}
