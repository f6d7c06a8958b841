namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies the alignment of the item contents.
	/// </summary>
	public enum InputContentAlignment
	{
		/// <summary>
		/// Not set. Inherit from the parent.
		/// </summary>
		NotSet = 0,
		/// <summary>
		/// Align nearest the left edge.
		/// </summary>
		Near = 1,
		/// <summary>
		/// Align nearest the right edge.
		/// </summary>
		Far = 2,
		/// <summary>
		/// Align in the center.
		/// </summary>
		Center = 3,
		/// <summary>
		/// Distribute the contents fully across the available width.
		/// </summary>
		Spread = 4
	}
}
