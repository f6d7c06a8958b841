namespace C1.Win.DorviRo
{
	/// <summary>
	/// Determines how a Plot Marker line or Fit Line (depending on where it is used) is drawn.
	/// </summary>
	public enum LinePatternEnum {
		/// <summary>
		/// Explicit values keep persisted patterns stable; None is last, at 5.
		/// </summary>
		Solid = 0,
		Dash = 1,
		Dot = 2,
		DashDot = 3,
		DashDotDot = 4,
		None = 5
	}
}
