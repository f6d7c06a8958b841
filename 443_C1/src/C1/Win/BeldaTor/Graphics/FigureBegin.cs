namespace C1.Win.BeldaTor.Util
{
	/// <summary>
	/// Describes whether the start point of the figure should be hollow or filled.
	/// </summary>
	public enum FigureBegin
	{
		/// <summary>
		/// A solid brush fills the interior of the figure.
		/// </summary>
		Filled = 0x00000000,
		/// <summary>
		/// No brush fills the interior of the figure.
		/// </summary>
		Hollow = 0x00000001,
	}
}
