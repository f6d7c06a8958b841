namespace C1.MellaTro
{
	#region EmptyEventHandler

	/// <summary>
	/// Represents the method that will handle event which
	/// have no parameters.
	/// </summary>
	delegate void EmptyEventHandler();

	#endregion EmptyEventHandler
}
