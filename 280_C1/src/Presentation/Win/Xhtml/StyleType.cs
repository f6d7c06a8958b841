namespace Presentation.Win.Xhtml
{
	using System;

	/// <summary>
	/// The target of the style.
	/// </summary>
	[Flags]
	public enum StyleType
	{
		/// <summary>
		/// Character style.
		/// </summary>
		Character = 0x1,
		
		/// <summary>
		/// Paragraph style.
		/// </summary>
		Paragraph = 0x2,
		
		/// <summary>
		/// Table style.
		/// </summary>
		Table = 0x4,
		
		/// <summary>
		/// List style.
		/// </summary>
		List = 0x8,

		/// <summary>
		/// Any style.
		/// </summary>
		Any = Character | Paragraph | Table | List
	}
}
