/*
 * Holds localizable UI strings, each with an ordinal, a current value, the default it can return
 * to and a description. UisSorter orders these entries by ordinal and then by string key.
 * UIStringsItemEventArgs carries a read-only copy of one entry's key, value, default flag and
 * description.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.C1TrueDBGrid.Localization;

namespace C1.Win.C1TrueDBGrid
{
	internal class UIString
	{
		public int Ordinal;
		public string Value = string.Empty;

		public string DefaultValue = string.Empty;
		public string Description = string.Empty;

		public UIString(int ordinal, string value, string description)
		{
			this.Ordinal = ordinal;
			// Value starts equal to DefaultValue, so a new entry reports IsDefault until Value is
			// changed.
			this.Value = this.DefaultValue = value;
			this.Description = description;
		}

		/// <summary>
		/// String == compares contents, so an equal string assigned later still counts as the
		/// default.
		/// </summary>
		public bool IsDefault { get { return Value == DefaultValue; } }
		public void Reset() { Value = DefaultValue; }
	}

	// provides sorting by key
	internal class UisSorter : IComparable
	{
		public object Key; public string StrKey; public UIString Uis;
		public UisSorter(object key, string strKey, UIString uis)
		{
			this.Key = key; this.StrKey = strKey; this.Uis = uis;
		}
		/// <summary>
		/// Any object that is not a UisSorter sorts before this one. Ordinals decide first, so
		/// ordinal 2 sorts before ordinal 5. Equal ordinals fall back to a case-sensitive
		/// comparison of StrKey in the invariant culture.
		/// </summary>
		public int CompareTo(object obj)
		{
			UisSorter us = obj as UisSorter;
			if (us == null) return 1;
			if (this.Uis.Ordinal < us.Uis.Ordinal) return -1;
			if (this.Uis.Ordinal > us.Uis.Ordinal) return 1;
			return string.Compare(this.StrKey, us.StrKey, false, CultureInfo.InvariantCulture);
		}
	}

	public class UIStringsItemEventArgs : EventArgs
	{
		private object  _key;
		private string	_value;
		private bool	_isDefault;
		private string  _description;

		internal UIStringsItemEventArgs(object key, string value, bool isDefault, string description)
		{
			_key		= key;
			_value		= value;
			_isDefault	= isDefault;
			_description = description;
		}

		[C1Description("UIStringsItemEventArgs.Key", "The key of the item being added or changed.")]
		public object Key
		{
			get { return _key; }
		}

		[C1Description("UIStringsItemEventArgs.Value", "The new string value.")]
		public string Value
		{
			get { return _value; }
		}

		[C1Description("UIStringsItemEventArgs.IsDefault", "True if the value is equal to the default string.")]
		public bool IsDefault
		{
			get { return _isDefault; }
		}

		[C1Description("UIStringsItemEventArgs.Description", "The description provided for the item.")]
		public string Description
		{
			get { return _description; }
		}
	}
}
