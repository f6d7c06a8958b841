namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Represents the method that handles the event raised during a long operation.
	/// </summary>
	public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);
}
