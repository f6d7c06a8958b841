namespace C1.Win.C1List
{
	/// <summary>
	/// Column resize type.
	/// </summary>
	internal enum ResizeType
	{
		/// <summary>No resize.</summary>
		None = 0, 
		/// <summary>Pre resize horizontal state.</summary>
		PreHorizontal = 1, 
		/// <summary>Horizontal resizing state.</summary>
		Horizontal = 2, 
		/// <summary>Vertical resizing state.</summary>
		Vertical = 3,
		/// <summary>Column moving.</summary>
		ColMoving = 4,
		/// <summary>Column move.</summary>
		ColMove = 5,
		/// <summary>Pre selecting state.</summary>
		PreSelecting = 6, 
		/// <summary>Selecting state.</summary>
		Selecting = 7
	}
}
