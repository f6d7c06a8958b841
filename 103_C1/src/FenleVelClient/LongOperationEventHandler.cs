namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents the method that handles long Renderable operations.
	/// </summary>
	internal delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
}
