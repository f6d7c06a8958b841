namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums


	/// <summary>
	/// This enum is used to control how space character is handled in an edit mask.
	/// </summary>
	internal enum AllowSpace
	{
		/// <summary>
		/// Specifies that space character cannot be used in an edit mask.
		/// </summary>
		None,
		/// <summary>
		/// Specifies that a normal space (0x0020) character can be used in an edit mask.
		/// </summary>
		Narrow,
		/// <summary>
		/// Specifies that a full width space character can be used in an edit mask.
		/// </summary>
		Wide,
		/// <summary>
		/// Specifies that both the narrow space and the wide space can be used in an edit mask.
		/// </summary>
		Both
	}
	#endregion
}
