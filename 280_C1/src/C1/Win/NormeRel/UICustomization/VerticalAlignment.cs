namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Specifies vertical alignment for table, row, cell.
	/// </summary>
    public enum VerticalAlignment
    {
		/// <summary>
		/// Element alignment is not specified.
		/// </summary>
		Default,
		/// <summary>
		/// Align to the top.
		/// </summary>
		Top,
		/// <summary>
		/// Align to the middle.
		/// </summary>
		Middle,
		/// <summary>
		/// Align to the bottom.
		/// </summary>
		Bottom,
    }
}
