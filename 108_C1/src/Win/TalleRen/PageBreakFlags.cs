using System;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Bit values: Break uses the low byte, ForcePage and Post the next byte, so they combine with
	/// Break.
	/// </summary>
	[Flags()]
	internal enum PageBreakFlags
	{
		/// <summary>
		/// Разрыв страницы.
		/// </summary>
		Break = 0x0001,
		/// <summary>
		/// Принудительная смена страницы.
		/// </summary>
		ForcePage = 0x0100,
		/// <summary>
		/// Разрыв после вывода объекта.
		/// </summary>
		Post = 0x0200,
	}
}
