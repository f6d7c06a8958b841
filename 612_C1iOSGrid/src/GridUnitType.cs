namespace C1.iOS.Grid
{
	/// <summary>
	///   Represents the length of a <see cref="C1.iOS.Grid.GridColumn"/> or a <see cref="C1.iOS.Grid.GridRow"/>.
	///   Used in conjunction with <see cref="C1.iOS.Grid.GridLength"/>.
	/// </summary>
	public enum GridUnitType
	{
		/// <summary>
		///   The value of a column or row is a fixed height or width.
		/// </summary>
		Absolute,

		/// <summary>
		///   The value of a column or row represents a weighted proportion of available space.
		/// </summary>
		Star,

		/// <summary>
		///   The value of a column or row is set to accommodate its child elements.
		/// </summary>
		Auto,
	}
}
