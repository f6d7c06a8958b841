namespace C1.Win.DorviRo
{
	/// <summary>
	/// Specifies the orientation of the axis tick label text.
	/// </summary>
	public enum TickLabelsEnum
	{
		/// <summary>
		/// Tick labels will not automatically be added to the axis.
		/// </summary>
		None,
		/// <summary>
		/// Axes originating on the left or right will display the tick labels to the right 
		/// of the axis (default); while axes originating on the top or bottom will display the 
		/// tick labels below the axis
		/// </summary>
		High,
		/// <summary>
		/// Axes originating on the left or right will display the tick labels to the left 
		/// of the axis; while axes originating on the top or bottom will display the 
		/// tick labels above the axis.
		/// </summary>
		Low,
		/// <summary>
		/// Tick labels will be positioned next to the axis.
		/// </summary>
		NextToAxis
	}
}
