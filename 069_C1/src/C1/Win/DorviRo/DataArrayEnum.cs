namespace C1.Win.DorviRo
{
	/// <summary>
	/// Enumerates the components of a the chart data arrays (X,Y).
	/// </summary>
	public enum DataArrayEnum {
		/// <summary>
		/// Members are numbered implicitly from 0, so reordering them changes their values.
		/// </summary>
		Y,
		Y1,
		Y2,
		Y3}
}
