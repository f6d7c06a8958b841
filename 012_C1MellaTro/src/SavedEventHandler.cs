namespace C1.MellaTro
{
	#region SavedEventHandler

	/// <summary>
	/// Represents the method that will handle Saved event.
	/// </summary>
	delegate void SavedEventHandler(Options newValues, Options oldValues);

	#endregion SavedEventHandler
}
