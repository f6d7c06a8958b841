// Written from its callers (131's Util/etc.cs: the drag window and the drag image over the screen; 131's cell
// editors C1EmbeddedEditor, GridEditor and MaskedTextBox: messages, window styles, the edit rectangle): the grid
// assembly's own Win32 declarations (the list's C1.Util.Win32 is internal to C1.Win.C1List.4). Only the members
// they call, with the signatures and values of 101's copy where it has them.
using System;
using System.Runtime.InteropServices;

namespace C1.Util
{
	internal class Win32
	{
		internal const int SRCCOPY = 13369376;
		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int SWP_NOACTIVATE = 0x0010;
		internal const int SWP_SHOWWINDOW = 0x0040;
		internal const int HWND_TOPMOST = -1;

		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr GetFocus();
		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SetFocus(IntPtr hWnd);
		[DllImport("USER32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
		[DllImport("GDI32.DLL", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
			internal const int WM_PASTE = 0x0302;
		internal const int EM_CHARFROMPOS = 0x00d7;
		internal const int EM_LINEFROMCHAR = 0x00c9;
		internal const int EM_GETLINECOUNT = 0x00BA;

		[DllImport("USER32.DLL", EntryPoint = "SendMessageW", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessageW", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr SendMessageRect(IntPtr hWnd, int wMsg, IntPtr wParam, ref RECT lParam);
		[DllImport("USER32.DLL", EntryPoint = "PostMessageW", CharSet = CharSet.Auto, ExactSpelling = true)]
		internal static extern IntPtr PostMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
		[DllImport("USER32.DLL", CharSet = CharSet.Auto)]
		internal static extern bool SetWindowText(IntPtr hWnd, string text);
		// the editors read and write the style word (GWL_STYLE) as an int
		[DllImport("USER32.DLL")]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
		[DllImport("USER32.DLL")]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		// X in the low 16 bits and Y in the high 16 bits, as a mouse message's lParam
		internal static IntPtr IntPtrFromPoint(System.Drawing.Point pt)
		{
			return (IntPtr)((pt.X & 0xFFFF) | pt.Y << 16);
		}

		internal static int HIWORD(int n)
		{
			return (n >> 16) & 0xffff;
		}

		internal static int LOWORD(int n)
		{
			return n & 0xffff;
		}

		internal static int LOWORD(IntPtr n)
		{
			return (int)((long)n & 0xffff);
		}

		// left, top, right, bottom (right and bottom exclusive), as EM_SETRECT takes it
		internal struct RECT
		{
			internal int left;
			internal int top;
			internal int right;
			internal int bottom;

			internal RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			internal int Height
			{
				get { return bottom - top; }
			}

			// moves the rectangle (GridEditor shifts the edit rectangle down to align the text)
			internal void Offset(int dx, int dy)
			{
				left += dx;
				right += dx;
				top += dy;
				bottom += dy;
			}
		}
	}
}
