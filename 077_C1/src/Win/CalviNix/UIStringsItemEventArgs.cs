using System;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Arguments raised for handling the <see cref="UIStringsEditor"/> events.
	/// </summary>
	public class UIStringsItemEventArgs : EventArgs
	{
		/// <summary>
		/// The key is typed as object, so keys of any type can be carried.
		/// </summary>
		private object key;
		private string value;
		private bool isDefault;
		private string description;

		/// <summary>
		/// Internal, so only this assembly raises these events; all values are fixed at
		/// construction.
		/// </summary>
		internal UIStringsItemEventArgs(object key, string value, bool isDefault, string description)
		{
			this.key = key;
			this.value = value;
			this.isDefault = isDefault;
			this.description = description;
		}

		/// <summary>
		/// Gets the UIStrings key.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.Key", "The key of the item being added or changed.")]
		public object Key
		{
			get{ return key; }
		}

		/// <summary>
		/// Gets the UIStrings value.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.Value", "The new string value.")]
		public string Value
		{
			get{ return value; }
		}

		/// <summary>
		/// Gets the value indicating that current value of string is default or not.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.IsDefault", "True if the value is equal to the default string.")]
		public bool IsDefault
		{
			get{ return isDefault; }
		}

		/// <summary>
		/// Gets the UIStrings value's description.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.Description", "The description provided for the item.")]
		public string Description
		{
			get{ return description; }
		}
	}
}
