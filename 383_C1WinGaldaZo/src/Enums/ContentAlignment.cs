namespace C1.Win.GaldaZo.Enums
{
	using System.ComponentModel;
	/// <summary>
	/// Specifies the alignment of the control contents.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ContentAlignment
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
		/// Distribute the contents fully across the available control width.
		/// </summary>
		Spread = 4
	}
}
