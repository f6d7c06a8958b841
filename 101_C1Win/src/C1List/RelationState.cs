namespace C1.Win.C1List
{
	/// <summary>
	/// None is 0, so a column with a default value is not part of a hierarchy.
	/// </summary>
	public enum RelationState
	{
		/// <summary>
		/// Specifies that the column is not hierarchical.
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies that the column is a parent in the hierarchy.
		/// </summary>
		Parent = 1,
		/// <summary>
		/// Specifies that the column is a child in the hierarchy.
		/// </summary>
		Child = 2,
	};
}
