using System;

namespace C1.Framework
{
	/// <summary>
	/// Additional style flags.
	/// </summary>
	[Flags]
	public enum StyleFlags : byte
	{
		/// <summary>
		/// No style flags.
		/// </summary>
		None,
		/// <summary>
		/// Indicates that there is a page break before this element.
		/// </summary>
		PageBreakBefore = 0x01,
		/// <summary>
		/// Indicates that there is a page break after this element.
		/// </summary>
		PageBreakAfter = 0x02
	}
}
