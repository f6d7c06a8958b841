namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region CompareStringOperator
	/// <summary>
	/// Use this when you want to compare strings to a constant.
	/// </summary>
	internal enum CompareStringOperator
	{
		// comparison operators
		/// <summary>
		/// Two strings are the same.
		/// </summary>
		Equals,
		/// <summary>
		/// Two strings are not the same.
		/// </summary>
		NotEquals,
		/// <summary>
		/// Check whether string contains a search value.
		/// </summary>
		Contains,
		/// <summary>
		/// Check whether string begins with a search value.
		/// </summary>
		StartsWith,
		/// <summary>
		/// Check whether string ends with a search value.
		/// </summary>
		EndsWith
	}
	#endregion
}
