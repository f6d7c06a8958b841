namespace C1.Win.C1BarCode {
	/// <summary>
	/// Represents the <see cref="BarCode"/> control code types.
	/// </summary>
	public enum CodeTypeEnum {
		/// <summary>
		/// Code 3 of 9 (or Code 39).
		/// </summary>
		Code39,
		/// <summary>
		/// Code 93.
		/// </summary>
		Code93,
		/// <summary>
		/// Code 128.
		/// </summary>
		Brisaren28,
		/// <summary>
		/// Interleaved 2 of 5 (UPC ITF).
		/// </summary>
		CodeI2of5,
		/// <summary>
		/// Code Codabar.
		/// </summary>
		Codabar,
		/// <summary>
		/// Postnet.
		/// </summary>
		PostNet,
		/// <summary>
        /// Ean 13.
		/// </summary>
		Ean13,
		/// <summary>
		/// Ean 8.
		/// </summary>
		Ean8,
		/// <summary>
        /// UPC-A.
		/// </summary>
		UpcA,
		/// <summary>
        /// UPC-E.
		/// </summary>
		UpcE
	}
}
