/*
 * Holds the Win32 codes passed as hCmd or nIndex to the NativeMethods calls, and style bits for
 * testing their results.
 */
using System;

namespace C1.Win.C1Gauge.Design
{
	internal static class Win32
	{
		internal const Int32 GW_HWNDFIRST = 0;
		internal const Int32 GW_HWNDNEXT = 2;
		internal const Int32 GW_OWNER = 4;
		
		internal const Int32 GWL_STYLE = (-16);
		internal const Int32 GWL_EXSTYLE = (-20);

		/// <summary>
		/// unchecked lets the high-bit value 0x80000000 fit into a signed Int32 as a negative
		/// number.
		/// </summary>
		internal const Int32 WS_POPUP = unchecked((Int32)0x80000000);
		internal const Int32 WS_CLIPCHILDREN = 0x02000000;

		internal const Int32 WS_EX_TOPMOST = 0x00000008;

		internal const Int32 LAST_CONST = 0;
	}
}
