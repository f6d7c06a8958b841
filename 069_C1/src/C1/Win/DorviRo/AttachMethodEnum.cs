namespace C1.Win.DorviRo
{
	/// <summary>
	/// Describes the attach method of an annotation
	/// </summary>
	public enum AttachMethodEnum {

		/// <summary>
		/// Coordinate
		/// </summary>
		Coordinate,
		/// <summary>
		/// DataCoordinate
		/// </summary>
		DataCoordinate,
		/// <summary>
		/// DataIndex
		/// </summary>
		DataIndex,
		/// <summary>
		///  DataIndexY
		/// </summary>
		DataIndexY
	}
}
