using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the line style.
	/// </summary>
	public enum LineStyleEnum
	{
		/// <summary>
		/// The control does not draw lines.
		/// </summary>
		None = 0,
		/// <summary>
		/// The control draws lines using a normal line style.
		/// </summary>
		Single = 1,
		/// <summary>
		/// The control draws lines using a heavy line style.
		/// </summary>
		Double = 2,
		/// <summary>
		/// The control draws lines using a raised line style.
		/// </summary>
		Raised = 3,
		/// <summary>
		/// The control draws lines using an inset line style.
		/// </summary>
		Inset = 4,
	};
}
