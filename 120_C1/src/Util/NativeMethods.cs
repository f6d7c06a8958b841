/*
 * Declares three USER32 calls and converts between a Point and a 32-bit message parameter that
 * holds X in the low 16 bits and Y in the high 16 bits.
 */
namespace C1.Util
{
	using System;
	using System.Runtime.InteropServices;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Security;

	/// <exclude/>
	// Limited exposures of Win32 API
	[SuppressUnmanagedCodeSecurity]
	sealed class NativeMethods
	{
		internal const int Code215	= 215;
		internal const int Code214	= 214;
		internal const int Brisaren93	= 193;
		internal const int Code9	= 9;

		[DllImport("USER32.DLL", EntryPoint = "SendMessageW")]
		internal extern static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
		[DllImport("USER32.DLL", EntryPoint = "MessageBeep")]
		internal extern static int MessageBeep(uint n);
		[DllImport("USER32.DLL", EntryPoint = "GetSystemMetrics")]
		internal extern static int GetSystemMetrics(int nIndex);

		//
		// Win32 API helper methods
		//
		internal static Point PointFromLParam(int l)
		{
			// Casting each half to short restores negative coordinates, e.g. 0x0005FFFF gives X =
			// -1, Y = 5.
			return new Point((short)(l & 0xffff), (short)((l >> 16) & 0xffff));
		}

		internal static int PointToLParam(Point p)
		{
			// Masking X keeps a negative X out of the high half, so (-1, 5) packs back to
			// 0x0005FFFF.
			return ((p.X & 0xffff) | (p.Y << 16));
		}
	}
}
