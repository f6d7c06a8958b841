namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies the visibility of an item.
	/// </summary>
	public enum Visibility
	{
		/// <summary>
		/// The item is visible.
		/// </summary>
		Visible = 0,
		/// <summary>
		/// The item is hidden but keeps its space.
		/// </summary>
		Hidden = 1,
		/// <summary>
		/// The item is hidden and takes no space.
		/// </summary>
		Collapsed = 2
	}
}
