// Written for 595_C1WinTouchToolKit: the Windows API the toolkit calls (user32's window, focus,
// message and pointer functions, uxtheme's panning feedback) with the structures and constants its
// callers name, and the DPI scale of a control.
// These are calls into Windows itself: on other systems they fail as any P/Invoke does.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	internal static class User32
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;
		}

		public enum POINTER_INPUT_TYPE
		{
			PT_NONE = 0,
			PT_POINTER = 1,
			PT_TOUCH = 2,
			PT_PEN = 3,
			PT_MOUSE = 4,
		}

		[Flags]
		public enum PointerFlags
		{
			POINTER_FLAG_NONE = 0,
			POINTER_FLAG_NEW = 0x1,
			POINTER_FLAG_INRANGE = 0x2,
			POINTER_FLAG_INCONTACT = 0x4,
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINTER_INFO
		{
			public POINTER_INPUT_TYPE pointerType;
			public uint pointerId;
			public uint frameId;
			public PointerFlags pointerFlags;
			public IntPtr sourceDevice;
			public IntPtr hwndTarget;
			public POINT ptPixelLocation;
			public POINT ptHimetricLocation;
			public POINT ptPixelLocationRaw;
			public POINT ptHimetricLocationRaw;
			public uint dwTime;
			public uint historyCount;
			public int InputData;
			public uint dwKeyStates;
			public ulong PerformanceCount;
			public int ButtonChangeType;
		}

		public enum SystemMetrics
		{
			SM_MAXIMUMTOUCHES = 95,
		}

		public enum GWL
		{
			WNDPROC = -4,
		}

		/// <summary>The edge of a window being sized (WM_SIZING's wParam).</summary>
		public enum SizingFlags
		{
			WMSZ_LEFT = 1,
			WMSZ_RIGHT = 2,
			WMSZ_TOP = 3,
			WMSZ_TOPLEFT = 4,
			WMSZ_TOPRIGHT = 5,
			WMSZ_BOTTOM = 6,
			WMSZ_BOTTOMLEFT = 7,
			WMSZ_BOTTOMRIGHT = 8,
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct tagWINDOWPOS
		{
			public IntPtr hwnd;
			public IntPtr hwndInsertAfter;
			public int x;
			public int y;
			public int cx;
			public int cy;
			public uint flags;
		}

		public static int LoWord(int value)
		{
			return (short)(value & 0xFFFF);
		}

		public static int HiWord(int value)
		{
			return (short)((value >> 16) & 0xFFFF);
		}

		/// <summary>The pointer id a pointer message carries in the low word of its wParam.</summary>
		public static int GetPointerID(IntPtr wParam)
		{
			return LoWord(wParam.ToInt32Unsafe());
		}

		/// <summary>The scale from the control's logical units to the screen's pixels.</summary>
		public static PointF GetDPIScale(Control control)
		{
			using (Graphics g = control != null && control.IsHandleCreated ? control.CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero))
			{
				return new PointF(g.DpiX / 96f, g.DpiY / 96f);
			}
		}

		/// <summary>A point in screen pixels in the control's logical units.</summary>
		public static Point GetPointByDPI(Control control, Point point)
		{
			PointF scale = GetDPIScale(control);
			return new Point((int)Math.Round(point.X / scale.X), (int)Math.Round(point.Y / scale.Y));
		}

		[DllImport("user32.dll")]
		public static extern bool GetPointerInfo(uint pointerId, out POINTER_INFO pointerInfo);

		[DllImport("uxtheme.dll")]
		public static extern bool BeginPanningFeedback(IntPtr hwnd);

		[DllImport("uxtheme.dll")]
		public static extern bool UpdatePanningFeedback(IntPtr hwnd, int lTotalOverpanOffsetX, int lTotalOverpanOffsetY, bool fInInertia);

		[DllImport("uxtheme.dll")]
		public static extern bool EndPanningFeedback(IntPtr hwnd, bool fAnimateBack);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SendMessageTimeout")]
		private static extern IntPtr SendMessageTimeoutNative(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, int flags, int timeout, out IntPtr result);

		/// <summary>Sends a message, waiting at most timeout milliseconds; result takes the answer.</summary>
		public static IntPtr SendMessageTimeout(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, int flags, int timeout, ref object result)
		{
			IntPtr answer;
			IntPtr ret = SendMessageTimeoutNative(hWnd, msg, wParam, lParam, flags, timeout, out answer);
			result = answer;
			return ret;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int RegisterWindowMessage(string message);

		[DllImport("user32.dll")]
		public static extern IntPtr GetFocus();

		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool CloseWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		public static bool ShowWindow(IntPtr hWnd, ShowWindowFlags flags)
		{
			return ShowWindow(hWnd, (int)flags);
		}

		[DllImport("user32.dll")]
		public static extern int GetSystemMetrics(SystemMetrics index);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		public static extern IntPtr GetWindowLong(HandleRef hWnd, GWL index);

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
	}

	/// <summary>How ShowWindow shows a window.</summary>
	internal enum ShowWindowFlags
	{
		SW_SHOWNOACTIVATE = 4,
		ShowNA = 8,
	}

	internal static class IntPtrHelper
	{
		/// <summary>The low 32 bits of the pointer, without the overflow check of IntPtr.ToInt32.</summary>
		public static int ToInt32Unsafe(this IntPtr value)
		{
			return unchecked((int)value.ToInt64());
		}
	}
}
