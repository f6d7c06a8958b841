using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Provides data for the UIStringsItemEvent event.
	/// </summary>
	public class UIStringsItemEventArgs:EventArgs
	{
		/// <summary>
		/// The fields are never reassigned after construction, so a handler only reads what the
		/// raiser supplied.
		/// </summary>
		private object	key;
		private string	value;
		/// <summary>
		/// Supplied by the raiser as it stands and never compared against any default here.
		/// </summary>
		private bool	isDefault;
		private string	description;
		
		/// <summary>
		/// Internal, so only this library raises the event; no argument is checked, so key, value
		/// and description may be null.
		/// </summary>
		internal UIStringsItemEventArgs(object key, string val, bool isDefault, string desc)
		{
			this.key = key;
			this.value = val;
			this.isDefault = isDefault;
			this.description = desc;
		}

		/// <summary>
		/// The key of the item being added or changed.
		/// </summary>
		[Documentation.ItemDocumentation("UIStringsItemEventArgs.Key", "The key of the item being added or changed.")]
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
		[Documentation.ItemDocumentation("UIStringsItemEventArgs.Value", "The new string value.")]
		public string Value
		{
			get
			{
				return value;
			}
		}

		/// <summary>
		/// True if the value is equal to the default string.
		/// </summary>
		[Documentation.ItemDocumentation("UIStringsItemEventArgs.IsDefault", "True if the value is equal to the default string.")]
		public bool IsDefault
		{
			get
			{
				return isDefault;
			}
		}

		/// <summary>
		/// The description provided for the item.
		/// </summary>
		[Documentation.ItemDocumentation("UIStringsItemEventArgs.Description", "The description provided for the item.")]
		public string Description
		{
			get
			{
				return description;
			}
		}
	}
}
