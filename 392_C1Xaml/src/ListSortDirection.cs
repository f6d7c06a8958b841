namespace C1.Xaml
{
	/// <summary>
	/// Specifies the direction of a sort operation.
	/// </summary>
	public enum ListSortDirection
	{
		/// <summary>Sorts from A to Z, or from 0 to 9.</summary>
		Ascending,
		/// <summary>Sorts from Z to A, or from 9 to 0.</summary>
		Descending,
	}
}
