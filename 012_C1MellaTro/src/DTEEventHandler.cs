namespace C1.MellaTro
{
	#region DTEEventHandler

	/// <summary>
	/// Represents the method that will handle event to DTE.
	/// </summary>
	delegate void DTEEventHandler(EnvDTE.DTE dte);

	#endregion DTEEventHandler
}
