namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies Ellipsis setting
	/// </summary>
	internal enum EllipsisMode
	{
		/// <summary>
		/// No ellisis setting
		/// </summary>
		None,
		/// <summary>
		/// The last part of the string is replaced with an Ellipsis (...).
		/// </summary>
		EllipsisEnd,
		/// <summary>
		/// The center part of the string is replaced with an Ellipsis (...) while preserving the file path root and the filename.
		/// </summary>
		EllipsisPath
	}
	#endregion
}
