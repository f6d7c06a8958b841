/*
 * Maps placeholder keys to values and substitutes them into a template. FormatTemplate replaces
 * each key found with a numeric index and then runs string.Format; if formatting fails, it returns
 * the rewritten string.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace C1.Win.DorviRo
{
	[System.Reflection.DefaultMember("Item")]
	internal class TemplateDictionary
	{
		private Hashtable _map = new Hashtable();

		internal object GetItem(string key)
		{
			return _map[key];
		}

		internal void SetItem(string key, object value)
		{
			_map[key] = value;
		}

		internal void Clear()
		{
			_map.Clear();
		}

		/// <summary>
		/// Keys become bare indexes, so braces in the template form the format items: key "#V"
		/// mapped to 3.5 turns "y={#V}" into "y={0}", then "y=3.5".
		/// </summary>
		internal string FormatTemplate(string str)
		{
			string str2 = str;
			int count = 0;
			foreach(string key in _map.Keys)
				if (str2.IndexOf(key) != -1)
					count++;
			if (count > 0)
			{
				object[] args = (object[])Array.CreateInstance(typeof(object), count);
				
				count = 0;
				foreach(string key in _map.Keys)
				{
					if (str2.IndexOf(key) != -1)
					{
						args[count] = _map[key];
						str2 = str2.Replace(key, count.ToString());
						count++;
					}
				}

				try
				{
					str2 = string.Format(str2, args);
				}
				catch
				{
					// Don't do anything
				}
			}
			return str2;
		}
	}
}
