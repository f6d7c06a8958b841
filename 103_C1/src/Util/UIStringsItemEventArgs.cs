using System;

namespace C1.Util
{
	/// <summary>
	/// Holds information passed to the C1UIStrings ItemAdded, ItemRemoved, and ItemChanged events.
	/// </summary>
	public class UIStringsItemEventArgs : EventArgs
	{
		/// <summary>
		/// These fields are set only in the constructor and exposed only through getters, so event
		/// handlers can read the reported item but never change it.
		/// </summary>
		private object _key;
		private string _value;
		private bool _isDefault;
		private string _description;

		/// <summary>
		/// Internal, so only this assembly can create these arguments. Values are stored as passed,
		/// without null checks.
		/// </summary>
		internal UIStringsItemEventArgs(object key, string value, bool isDefault, string description)
		{
			_key = key;
			_value = value;
			_isDefault = isDefault;
			_description = description;
		}
		/// <summary>
		/// The key of the item being added or changed.
		/// </summary>
		[C1.Util.Localization.C1Description("UIStringsItemEventArgs.Key", "The key of the item being added or changed.")]
		public object Key
		{
			// Typed as object rather than string, so handlers should not assume keys are strings.
			get { return _key; }
		}
		/// <summary>
		/// The new string value.
		/// </summary>
		[C1.Util.Localization.C1Description("UIStringsItemEventArgs.Value", "The new string value.")]
		public string Value
		{
			get { return _value; }
		}
		/// <summary>
		/// True if the value is equal to the default string.
		/// </summary>
		[C1.Util.Localization.C1Description("UIStringsItemEventArgs.IsDefault", "True if the value is equal to the default string.")]
		public bool IsDefault
		{
			get { return _isDefault; }
		}
		/// <summary>
		/// The description provided for the item.
		/// </summary>
		[C1.Util.Localization.C1Description("UIStringsItemEventArgs.Description", "The description provided for the item.")]
		public string Description
		{
			get { return _description; }
		}
	}
}
