// Written from its callers (CalviNixHolder, C1DockingTab, C1NavBar and the bars' add-ins): the table of user
// interface strings that a component shows, keyed by UIStringsEnum, each with its default and its description.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents the user interface strings of a component.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UIStrings
	{
		private readonly List<UIStringsEnum> _keys = new List<UIStringsEnum>();
		private readonly Dictionary<UIStringsEnum, string> _values = new Dictionary<UIStringsEnum, string>();
		private readonly Dictionary<UIStringsEnum, string> _defaults = new Dictionary<UIStringsEnum, string>();
		private readonly Dictionary<UIStringsEnum, string> _descriptions = new Dictionary<UIStringsEnum, string>();

		/// <summary>
		/// Occurs when a string is changed or the strings are reset.
		/// </summary>
		public event EventHandler CollectionChanged;

		/// <summary>
		/// Adds a string with its default value and description after the strings added before it.
		/// </summary>
		internal void AddInOrder(UIStringsEnum key, string value, string description)
		{
			if (!_values.ContainsKey(key))
				_keys.Add(key);
			_values[key] = value;
			_defaults[key] = value;
			_descriptions[key] = description;
		}

		/// <summary>
		/// Gets or sets the string for the specified key.
		/// </summary>
		public string this[UIStringsEnum key]
		{
			get
			{
				string value;
				return _values.TryGetValue(key, out value) ? value : string.Empty;
			}
			set
			{
				if (!_values.ContainsKey(key))
					throw new ArgumentOutOfRangeException("key");
				if (_values[key] != value)
				{
					_values[key] = value;
					OnCollectionChanged();
				}
			}
		}

		/// <summary>
		/// Gets the number of strings.
		/// </summary>
		[Browsable(false)]
		public int Count
		{
			get { return _keys.Count; }
		}

		/// <summary>
		/// Gets the string at the specified position.
		/// </summary>
		public string GetValueAt(int index)
		{
			return _values[_keys[index]];
		}

		/// <summary>
		/// Sets the string at the specified position.
		/// </summary>
		public void SetValueAt(int index, string value)
		{
			this[_keys[index]] = value;
		}

		/// <summary>
		/// Gets the description of the string for the specified key.
		/// </summary>
		public string GetDescription(UIStringsEnum key)
		{
			string description;
			return _descriptions.TryGetValue(key, out description) ? description : string.Empty;
		}

		/// <summary>
		/// Returns true if any string differs from its default.
		/// </summary>
		internal bool ShouldSerialize()
		{
			foreach (UIStringsEnum key in _keys)
				if (_values[key] != _defaults[key])
					return true;
			return false;
		}

		/// <summary>
		/// Restores the default of every string.
		/// </summary>
		internal void Reset()
		{
			foreach (UIStringsEnum key in _keys)
				_values[key] = _defaults[key];
			OnCollectionChanged();
		}

		private void OnCollectionChanged()
		{
			if (CollectionChanged != null)
				CollectionChanged(this, EventArgs.Empty);
		}
	}
}
