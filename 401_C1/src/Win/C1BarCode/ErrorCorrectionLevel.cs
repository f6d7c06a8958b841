namespace C1.Win.C1BarCode {
	/// <summary>
	/// An enumeration type that represents what ECC (error correction codewords) level will be used in the encoding process.
	/// </summary>
	public enum ErrorCorrectionLevel {
		/// <summary>
		/// About 7% or less errors can be corrected.
		/// </summary>
		L,
		/// <summary>
		/// About 15% or less errors can be corrected.
		/// </summary>
		M,
		/// <summary>
		/// About 25% or less errors can be corrected.
		/// </summary>
		Q, 

		/// <summary>
		/// About 30% or less errors can be corrected.
		/// </summary>
		H
	}
}
