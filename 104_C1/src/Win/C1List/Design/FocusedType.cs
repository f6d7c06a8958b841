namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Specifies which part of the list has the focus in the designer.
	/// </summary>
	internal enum FocusedType
	{
		/// <summary>
		/// The caption.
		/// </summary>
		Caption				 = 0,
		/// <summary>
		/// A column.
		/// </summary>
		Column				 = 1,
		/// <summary>
		/// The grid area.
		/// </summary>
		GridArea			 = 2
	}
}
