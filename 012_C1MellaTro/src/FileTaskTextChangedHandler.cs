namespace C1.MellaTro
{
	#region FileTaskTextChangedHandler

	/// <summary>
	/// Represents the method that will handle Text property changing event.
	/// </summary>
	delegate void FileTaskTextChangedHandler(FileTask ft);

	#endregion FileTaskTextChangedHandler
}
