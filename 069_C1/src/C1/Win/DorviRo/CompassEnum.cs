namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines the compass sides (traditional 4-sides of a 2D object).
	/// </summary>
	public enum CompassEnum {
		/// <summary>
		/// Top of an object.
		/// </summary>
		North,
		/// <summary>
		/// Bottom of an object.
		/// </summary>
		South,
		/// <summary>
		/// Right of an object.
		/// </summary>
		East,
		/// <summary>
		/// Left of an object.
		/// </summary>
		West,
	}
}
