namespace C1.WPF.Docking
{
	/// <summary>
	/// Specifies the position of drop where an element can be dropped.
	/// </summary>
	public enum DropPosition
	{
		/// <summary>
		/// Drop element to left side of the target element.
		/// </summary>
		Left,
		/// <summary>
		/// Drop element to top side of the target element.
		/// </summary>
		Top,
		/// <summary>
		/// Drop element to right side of the target element.
		/// </summary>
		Right,
		/// <summary>
		/// Drop element to bottom side of the target element.
		/// </summary>
		Bottom,
		/// <summary>
		/// Drop element to over of the target element.
		/// </summary>
		Over
	}
}
