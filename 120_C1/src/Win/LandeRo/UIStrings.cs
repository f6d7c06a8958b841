using System;
using System.Collections;
using System.ComponentModel;
using C1.Util;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// The user interface strings of a component: each added in order under a key with its default
	/// value and description (UIString, UisSorter), read and set by key; a string changed from its
	/// default is serialized, and Reset restores the defaults.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UIStrings
	{
		private Hashtable _strings = new Hashtable();

		/// <summary>Adds a string after those already added.</summary>
		public void AddInOrder(object key, string value, string description)
		{
			_strings[key] = new UIString(_strings.Count, value, description);
		}

		/// <summary>The string under the key; null for a key never added.</summary>
		public string this[object key]
		{
			get
			{
				UIString uis = (UIString)_strings[key];
				return uis == null ? null : uis.Value;
			}
			set
			{
				UIString uis = (UIString)_strings[key];
				if (uis == null)
					throw new ArgumentException("Unknown key: " + key);
				uis.Value = value;
			}
		}

		public int Count
		{
			get { return _strings.Count; }
		}

		/// <summary>The keys in the order the strings were added.</summary>
		public object[] Keys
		{
			get
			{
				UisSorter[] sorted = new UisSorter[_strings.Count];
				int i = 0;
				foreach (DictionaryEntry de in _strings)
					sorted[i++] = new UisSorter(de.Key, de.Key.ToString(), (UIString)de.Value);
				Array.Sort(sorted);
				object[] keys = new object[sorted.Length];
				for (i = 0; i < sorted.Length; i++)
					keys[i] = sorted[i].Key;
				return keys;
			}
		}

		/// <summary>True when a string differs from its default.</summary>
		public bool ShouldSerialize()
		{
			foreach (UIString uis in _strings.Values)
				if (!uis.IsDefault)
					return true;
			return false;
		}

		/// <summary>Restores every string to its default.</summary>
		public void Reset()
		{
			foreach (UIString uis in _strings.Values)
				uis.Reset();
		}
	}

	/// <summary>The item of a UIStrings that is added or changed.</summary>
	public class UIStringsItemEventArgs : EventArgs
	{
		private object _key;
		private string _value;
		private bool _isDefault;
		private string _description;

		internal UIStringsItemEventArgs(object key, string value, bool isDefault, string description)
		{
			_key = key;
			_value = value;
			_isDefault = isDefault;
			_description = description;
		}

		public object Key { get { return _key; } }
		public string Value { get { return _value; } }
		public bool IsDefault { get { return _isDefault; } }
		public string Description { get { return _description; } }
	}
}
