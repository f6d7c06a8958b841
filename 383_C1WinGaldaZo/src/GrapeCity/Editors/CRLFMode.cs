namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums
	/// <summary>
	/// This enum represents how the newline characters handled when users
	/// input or paste some text into the control.
	/// </summary>
	internal enum CrLfMode
	{
		/// <summary>
		/// Specifes that the control should allow the newline characters to be input or pasted.
		/// </summary>
		NoControl,
		/// <summary>
		/// Specifies that the control should filter the text and remove the newline characters if they are input or pasted.
		/// </summary>
		Filter,
		/// <summary>
		/// Specifies that the control should cut off the text when meeting the newline characters.
		/// </summary>
		Cut
	}
	#endregion
}
