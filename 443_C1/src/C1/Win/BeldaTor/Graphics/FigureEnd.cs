namespace C1.Win.BeldaTor.Util
{
	/// <summary>
	/// Describes whether the figure is open or closed.
	/// </summary>
	public enum FigureEnd
	{
		/// <summary>
		/// The figure is open.
		/// </summary>
		Open = 0x00000000,
		/// <summary>
		/// The figure is closed.
		/// </summary>
		Closed = 0x00000001,
	}
}
