namespace C1.Win.TreeView
{
	/// <summary>
	/// Specifies the glyph type for expression definition.
	/// </summary>
	public enum GlyphType
	{
		/// <summary>
		/// Expression definition icon.
		/// </summary>
		ExpressionEditor,
		/// <summary>
		/// Shows select column icon 
		/// </summary>
		SelectColumnPositionIndicator ,
		/// <summary>
		/// Shows icon of select column side.
		/// </summary>
		SelectColumnDirectionIndicator

	}
}
