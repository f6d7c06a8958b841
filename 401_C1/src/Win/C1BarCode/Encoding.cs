using System;

namespace C1.Win.C1BarCode {
	/// <summary>
	/// Represents the encoding mode used for the QRCode barcode.
	/// </summary>
	public enum Encoding {
		/// <summary>
		/// Automatic encoding mode.
		/// </summary>
		Automatic,
		/// <summary>
		/// Alphanumeric encoding mode.
		/// </summary>
		AlphaNumeric,
		/// <summary>
		/// Numeric encoding mode.
		/// </summary>
		Numeric,
		/// <summary>
		/// Byte encoding mode.
		/// </summary>
		Byte
	}
}
