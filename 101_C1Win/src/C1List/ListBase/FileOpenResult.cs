namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Result of the C1DataSource.Load or C1DataSource.LoadString operation.
	/// </summary>
	internal enum FileOpenResult
	{
		/// <summary>Provided file is successfully opened and loaded.</summary>
		Success = 0,
		/// <summary> Provided file doesn't exist.</summary>
		CanNotFindFile = 1,
		/// <summary>Provided file there are some problems with opening.</summary>
		CanNotOpenFile = 2,
	}
}
