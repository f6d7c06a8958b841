namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines legend orientation.
	/// </summary>
	public enum LegendOrientationEnum {

		/// <summary>
		/// Auto is 0 and so is the default value of the enum.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Individual legend entries are arranged vertically (default).
		/// </summary>
		Vertical = 1,
		/// <summary>
		/// Individual legend entries are arranged horizontally.
		/// </summary>
		Horizontal = 2,
		/// <summary>
		/// Individual legend entries are arranged horizontally, with varying widths for each item.
		/// </summary>
		HorizontalVariableItemWidth = 3,
		/// <summary>
		/// Individual legend entries are arranged vertically, with varying heights for each item.
		/// </summary>
		VerticalVariableItemHeight = 4,
	}
}
