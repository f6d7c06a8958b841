using System;

namespace C1.iOS.Grid
{
	/// <summary>
	/// Specifies automatic resizing behavior when headers or star sized rows or columns change.
	/// </summary>
	[Flags]
	public enum GridAutoSizeMode
	{
		/// <summary>
		/// No automatic resizing.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Automatically change the size of star sized columns or rows when header text change.
		/// </summary>
		Headers = 0x01,

		/// <summary>
		/// Automatically change the size of star sized columns or rows when the cell content changes size.
		/// </summary>
		Cells = 0x02,

		/// <summary>
		/// Automatically change the size of star sized columns or rows when header or cell content change size.
		/// </summary>
		Both = 0x03,
	}
}
