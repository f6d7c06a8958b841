namespace C1.MellaTro
{
	#region Aborter
	
	/// <summary>
	/// Used to tell caller to abort loop.
	/// </summary>
	internal delegate bool Aborter();
	
	#endregion Aborter
}
