namespace C1.Web.Wijmo.Extenders.C1ComboBox
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Represents client side widget options type.
	/// </summary>
	public class DataSourceOption : ICustomOptionType
	{
		private List<C1ComboBoxItem> _items;

		/// <summary>
		/// Get or set items of the combobox.
		/// </summary>
		[Description("combobox item array")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public List<C1ComboBoxItem> Items
		{
			get
			{
				if (_items == null)
				{
					_items = new List<C1ComboBoxItem>();
				}
				return _items;
			}
		}

		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		[NotifyParentProperty(true)]
		public string DataSourceID {get;set;}

		/// <summary>
		/// Custom serialize client options.
		/// </summary>
		/// <returns>A string represents client options.</returns>
		string ICustomOptionType.SerializeValue()
		{
			// A data source ID takes precedence: the items are then ignored and the ID is sent
			// instead.
			if (string.IsNullOrEmpty(this.DataSourceID))
			{
				return Wijmo.Extenders.WidgetObjectBuilder.SerializeOption(Items);
			}
			else
			{
				// Since IncludeQuotes is false, the ID is written unquoted, as a client-side
				// expression and not a string literal.
				return this.DataSourceID;
			}
		}

		/// <summary>
		/// Gets value determine to include quotes or not.
		/// </summary>
		bool ICustomOptionType.IncludeQuotes
		{
			get
			{
				// Both results are written as raw script, the serialized item array or the ID
				// name, so quotes must not be added.
				return false;
			}
		}
	}
}
