using System;

namespace C1.TalleRen
{
	[Flags]
	internal enum PageBreakFlags
	{
		/// <summary>
		/// The same bits as C1.FenleVel.Import.PageBreakFlags. They combine into the
		/// ForcePageBreakEnum values.
		/// </summary>
		Break = 0x0001,
		ForcePage = 0x0100,
		Post = 0x0200
	}
}
