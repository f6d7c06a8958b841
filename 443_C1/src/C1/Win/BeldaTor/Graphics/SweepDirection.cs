namespace C1.Win.BeldaTor.Util
{
	/// <summary>
	/// Describes whether the direction of the arc should be clockwise or counterclockwise.
	/// </summary>
	public enum SweepDirection
	{
		/// <summary>
		/// Specifies counterclockwise arc sweep.
		/// </summary>
		CounterClockwise = 0x00000000,
		/// <summary>
		/// Specifies clockwise arc sweep.
		/// </summary>
		Clockwise = 0x00000001,
	}
}
