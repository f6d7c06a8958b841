/*
 * Holds winuser.h constants: GetWindow commands, GetWindowLong indexes and window style bits.
 */
namespace C1.Win.C1Gauge.Design
{
	/// <summary>winuser.h declarations</summary>
	static class Win32
	{
		internal const int GW_HWNDFIRST = 0;
		internal const int GW_HWNDNEXT = 2;
		internal const int GW_OWNER = 4;
		internal const int GWL_STYLE = -16;
		internal const int GWL_EXSTYLE = -20;
		/// <summary>
		/// unchecked lets the high-bit value 0x80000000 be stored in an int as a negative number.
		/// </summary>
		internal const int WS_POPUP = unchecked((int)0x80000000);
		internal const int WS_CLIPCHILDREN = 0x02000000;
		internal const int WS_EX_TOPMOST = 0x00000008;
        internal const int LAST_CONST = 0;
	}
}
