namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Specifies horizontal alignment for table, cell, hyperlink.
	/// </summary>
    public enum HorizontalAlignment
    {
		/// <summary>
		/// Element alignment is not specified.
		/// </summary>
		Default,
		/// <summary>
		/// Align to the left.
		/// </summary>
		Left,
		/// <summary>
		/// Align to the center.
		/// </summary>
		Center,
		/// <summary>
		/// Align to the right.
		/// </summary>
		Right,
    }
}
