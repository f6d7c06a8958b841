// The combo box's enumerations and event delegates stand in no part; written here from their callers (C1ComboBox,
// and the tooltip, which shares its trigger position).
namespace C1.Web.UI.Controls.C1ComboBox
{
	/// <summary>Where the drop-down list opens beside the input.</summary>
	public enum PositioningMode
	{
		BottomLeft,
		BottomRight,
		TopLeft,
		TopRight
	}

	/// <summary>Where the drop-down button stands.</summary>
	public enum TriggerPosition
	{
		Left,
		Right
	}

	/// <summary>How the typed text filters the items.</summary>
	public enum FilterSetting
	{
		/// <summary>Items that start with the text.</summary>
		StartWith,
		/// <summary>Items that contain the text.</summary>
		Contains,
		/// <summary>No filtering.</summary>
		None
	}

	/// <summary>How many items can be selected.</summary>
	public enum C1ComboBoxSelectionMode
	{
		Single,
		Multiple
	}

	/// <summary>The order of the items.</summary>
	public enum SortType
	{
		None,
		Asc,
		Desc
	}

	/// <summary>Handles an event about one item.</summary>
	public delegate void C1ComboBoxItemEventHandler(object sender, C1ComboBoxItemEventArgs e);

	/// <summary>Handles an event of the combo box.</summary>
	public delegate void C1ComboBoxEventHandler(object sender, C1ComboBoxEventArgs e);

	/// <summary>Handles the client's request for items.</summary>
	public delegate void C1ComboBoxItemsRequestedHandler(object sender, C1ComboBoxItemsRequestedEventArgs e);
}
