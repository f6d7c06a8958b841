namespace C1.Win.C1BarCode {
	/// <summary>
	/// Represents the <see cref="BarCode"/> bar direction.
	/// </summary>
	public enum BarDirectionEnum {
		/// <summary>
		/// Normal (auto) bar direction.
		/// </summary>
		Normal,
		/// <summary>
		/// Up bar direction.
		/// </summary>
		Up,
		/// <summary>
		/// Down bar direction.
		/// </summary>
		Down
	}
}
