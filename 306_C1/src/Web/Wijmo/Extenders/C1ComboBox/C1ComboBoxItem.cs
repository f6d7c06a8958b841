namespace C1.Web.Wijmo.Extenders.C1ComboBox
{
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using C1.Web.Wijmo.Extenders.Localization;


	/// <summary>
	/// Represents the C1ComboBox basic list item with value and text.
	/// </summary>
	[DefaultProperty("Label")]
	public class C1ComboBoxItem : Settings
	{
		/// <summary>
		/// Value, Cells and Selected are stored in this table rather than in fields, so an unset
		/// entry can be told apart from a set one.
		/// </summary>
		private System.Collections.Hashtable _properties = new System.Collections.Hashtable();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="text">The text shown on page as the item.</param>
		/// <param name="value">The value of the item.</param>
		public C1ComboBoxItem(string text, string value)
		{
			this.Label = text;
			this.Value = value;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public C1ComboBoxItem() { }

		#region ** client options

		/// <summary>
		/// Gets or sets the text of the combobox item.Is rendered by the item template.
		/// </summary>
		[WidgetOption]
		[C1Description("C1ComboBox.C1ComboBoxItem.Label")]
		public string Label { get; set; }

		/// <summary>
		/// Value of the combobox item.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1ComboBox.C1ComboBoxItem.Value")]
		[WidgetOption]
		public string Value 
		{
			get
			{
				if (this._properties["Value"] != null)
				{
					return this._properties["Value"].ToString();
				}
				// A null or unset value reads as an empty string, so SelectedValue lookups compare
				// against "" and not null.
				return "";
			}
			set
			{
				this._properties["Value"] = value;
			} 
		}

		/// <summary>
		/// C1ComboBox column collection data options.
		/// </summary>
		[WidgetOption]
		[C1Description("C1ComboBox.C1ComboBoxItem.Cells")]
		[TypeConverter(typeof(System.Web.UI.WebControls.StringArrayConverter))]
		public string[] Cells
		{
			get
			{
				if (this._properties["Cells"] != null)
				{
					// A value of another type stored here would read as null, not as an empty
					// array.
					return this._properties["Cells"] as string[];
				}
				// Reads of an unset value give a new empty array, so Cells is never null from the
				// getter.
				return new string[] { };
			}
			set
			{
				this._properties["Cells"] = value;
			}
		}

		/// <summary>
		/// Sets the combobox item selected or not.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1ComboBox.C1ComboBoxItem.Selected")]
		[WidgetOption]
		public bool Selected
		{
			get
			{
				if (_properties["Selected"] != null)
				{
					// Only a bool is ever stored through the setter, so the unboxing cast holds.
					return (bool)_properties["Selected"];
				}

				return false;
			}
			set
			{
				_properties["Selected"] = value;
			}
		}

		/// <summary>
		/// Determines whether the Cells property needs to be serialized.
		/// </summary>
		/// <returns>true if the value of the Cells aren't empty, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeCells()
		{
			// Cells only reads as null if the table holds a non-array value; an empty array is not
			// serialized either.
			if (this.Cells == null)
			{
				return false;
			}
			return this.Cells.Length != 0;
		}
		#endregion
	}
}
