namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region ComparedOperator
	/// <summary>
	/// Use this when you want to compare values to a constant.
	/// </summary>
	internal enum ComparedOperator
	{
		// comparison operators
		/// <summary>
		/// Two value are the same
		/// </summary>
		Equals,
		/// <summary>
		/// Two value are not the same
		/// </summary>
		NotEquals,
		/// <summary>
		/// The first value is greater than the second value.
		/// </summary>
		GreaterThan,
		/// <summary>
		/// The first value is greater than or equal to the second value.
		/// </summary>
		GreaterThanOrEquals,
		/// <summary>
		/// The first value is smaller than the second value.
		/// </summary>
		SmallerThan,
		/// <summary>
		/// The first value is smaller than or equal to the second value.
		/// </summary>
		SmallerThanOrEquals
	}
	#endregion
}
