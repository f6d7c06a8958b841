namespace C1.WPF.Extended
{
	/// <summary>
	/// Defines the possible <see cref="C1.WPF.Extended.C1Flyout.PageMode"/> values for <see cref="C1.WPF.Extended.C1Flyout"/> (CTP).
	/// </summary>
	public enum PageMode
	{
		/// <summary>
		/// One page mode.
		/// </summary>
		OnePage,

		/// <summary>
		/// Two pages mode.
		/// </summary>
		TwoPage
	}

	/// <summary>
	/// Defines the possible <see cref="C1.WPF.Extended.C1Flyout.PageFoldAction"/> values for <see cref="C1.WPF.Extended.C1Flyout"/> (CTP).
	/// </summary>
	public enum PageFoldAction
	{
		/// <summary>
		/// Turns the page when clicking on the folding corner.
		/// </summary>
		TurnPageOnClick,

		/// <summary>
		/// Turns the page when double clicking on the folding corner.
		/// </summary>
		TurnPageOnDoubleClick,

		/// <summary>
		/// Does not turn the page when the user clicks on or double clicks on the folding corner.
		/// </summary>
		None
	}

	/// <summary>
	/// Defines the possible <see cref="C1.WPF.Extended.C1Flyout.PageFoldVisibility"/> values for <see cref="C1.WPF.Extended.C1Flyout"/> (CTP).
	/// </summary>
	public enum PageFoldVisibility
	{
		/// <summary>
		/// The folding corner is displayed when the mouse is over.
		/// </summary>
		OnMouseOver,

		/// <summary>
		/// Never displayed.
		/// </summary>
		Never,

		/// <summary>
		/// Always displayed.
		/// </summary>
		Always
	}
}
