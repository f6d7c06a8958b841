using System;

namespace C1.Win.GaldaZo
{
	using C1.Win.GaldaZo.Localization;

	/// <summary>
	/// Provides data for events raised when a UI string item is added or changed.
	/// </summary>
	public class UIStringsItemEventArgs : EventArgs
	{
		private object key;
		private string stringValue;
		private bool stringIsDefalut;
		private string description;

		/// <summary>
		/// Internal, so only this assembly creates these arguments. Each value is set once here and
		/// has no setter, so handlers read a fixed snapshot of the item.
		/// </summary>
		internal UIStringsItemEventArgs(object key, string stringValue, bool stringIsDefalut, string description)
		{
			this.key = key;
			this.stringValue = stringValue;
			this.stringIsDefalut = stringIsDefalut;
			this.description = description;
		}

		/// <summary>
		/// The key of the item being added or changed.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.Key", "The key of the item being added or changed.")]
		public object Key
		{
			get
			{
				return key;
			}
		}

		/// <summary>
		/// The new string value.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.Value", "The new string value.")]
		public string Value
		{
			get
			{
				return stringValue;
			}
		}

		/// <summary>
		/// True if the value is equal to the default string.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.IsDefault", "True if the value is equal to the default string.")]
		public bool IsDefault
		{
			// Returns the flag supplied by whoever raised the event. No comparison with a default
			// string happens here.
			get
			{
                return stringIsDefalut;
			}
		}
		
		/// <summary>
		/// The description provided for the item.
		/// </summary>
		[C1Description("UIStringsItemEventArgs.Description", "The description provided for the item.")]
		public string Description
		{
			get
			{
                return description;
			}
		}
	}
}
