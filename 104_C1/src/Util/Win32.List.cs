using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
	// The members of the Win32 helper (103_C1's Win32, under the C1.Util.Win name its callers use) that the list and the combo call and no
	// copy holds: the message parameter macros of windowsx.h and the owner-window SetWindowLong.
	internal partial class Win32
	{
		internal const int WS_THICKFRAME = 0x00040000;

		/// <summary>The signed x coordinate in the low word of a mouse message's lParam.</summary>
		internal static int GET_X_LPARAM(IntPtr lParam)
		{
			return (short)((long)lParam & 0xFFFF);
		}

		/// <summary>The signed y coordinate in the high word of a mouse message's lParam.</summary>
		internal static int GET_Y_LPARAM(IntPtr lParam)
		{
			return (short)(((long)lParam >> 16) & 0xFFFF);
		}

		/// <summary>The wheel delta in the high word of WM_MOUSEWHEEL's wParam.</summary>
		internal static int GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
		{
			return (short)(((long)wParam >> 16) & 0xFFFF);
		}

		/// <summary>BitBlt with the raster operation as the unsigned value the drag image passes.</summary>
		internal static bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, uint dwRop)
		{
			return BitBlt(hDC, x, y, nWidth, nHeight, hSrcDC, xSrc, ySrc, unchecked((int)dwRop));
		}

		/// <summary>SendMessage with the message as the unsigned value the drop-down passes.</summary>
		internal static IntPtr SendMessage(IntPtr hWnd, uint wMsg, IntPtr wParam, IntPtr lParam)
		{
			return SendMessage(hWnd, (int)wMsg, wParam, lParam);
		}

		/// <summary>Sets a window's long value to a handle (GWL_HWNDPARENT: the owner window).</summary>
		internal static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
		{
			return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, dwNewLong) : new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
		}

		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
		private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
		private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);
	}
}

namespace C1.Win.C1List.Util
{
	// The window messages, styles and commands the drop-down container names (Windows' values).

	internal enum WindowsMessages
	{
		WM_SETFOCUS = 0x0007,
		WM_CANCELMODE = 0x001F,
		WM_MOUSEACTIVATE = 0x0021,
		WM_NCACTIVATE = 0x0086,
		WM_KEYDOWN = 0x0100,
		WM_SYSCOMMAND = 0x0112,
		WM_MOUSEMOVE = 0x0200,
		WM_LBUTTONDOWN = 0x0201,
		WM_LBUTTONUP = 0x0202
	}

	[Flags]
	internal enum WindowStyles : uint
	{
		WS_THICKFRAME = 0x00040000,
		WS_CLIPCHILDREN = 0x02000000,
		WS_CLIPSIBLINGS = 0x04000000,
		WS_CHILD = 0x40000000
	}

	[Flags]
	internal enum WindowExStyles
	{
		WS_EX_TOPMOST = 0x00000008,
		WS_EX_TOOLWINDOW = 0x00000080
	}

	internal enum SystemCommands
	{
		SC_CLOSE = 0xF060,
		SC_KEYMENU = 0xF100
	}

	internal enum WindowMouseActivate
	{
		MA_NOACTIVATE = 3
	}

	[Flags]
	internal enum ClassStyles
	{
		CS_SAVEBITS = 0x0800
	}
}
