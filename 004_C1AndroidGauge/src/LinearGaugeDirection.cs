namespace C1.Android.Gauge
{
	/// <summary>
	/// Specifies which direction the fill starts from.
	/// </summary>
	public enum LinearGaugeDirection
	{
		/// <summary>
		/// Fill starts from the top.
		/// </summary>
		Down,
		/// <summary>
		/// Fill starts from the right.
		/// </summary>
		Left,
		/// <summary>
		/// Fill starts from the left.
		/// </summary>
		Right,
		/// <summary>
		/// Fill starts from the bottom.
		/// </summary>
		Up
	}
}
