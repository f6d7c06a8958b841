namespace C1.Win.BeldaTor.Util
{
	/// <summary>
	/// Describes whether an arc is small or large.
	/// </summary>
	public enum ArcSize
	{
		/// <summary>
		/// Small arc.
		/// </summary>
		Small = 0x00000000,
		/// <summary>
		/// Large arc.
		/// </summary>
		Large = 0x00000001,
	}
}
