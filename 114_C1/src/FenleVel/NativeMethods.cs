/*
 * Declares Win32 interop: structs that mirror native point, rectangle and blend layouts, named
 * integer constants, and P/Invoke signatures into gdi32, user32 and kernel32. Values move from
 * System.Drawing into the structs through SetFrom or FromRectangle, pass by reference into calls
 * such as GetWindowRect and UpdateLayeredWindow, and come back through WriteTo. The class holds no
 * state, and the device contexts and GDI objects these calls return are native resources the
 * caller must release.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.FenleVel
{
	internal static class NativeMethods
	{
		/// <summary>
		/// C# structs default to sequential layout, so the field order X then Y is the memory
		/// layout the by-ref native calls read; reordering or adding fields would break them.
		/// </summary>
		internal struct NativePoint
		{
			public int X;

			public int Y;

			public void SetFrom(System.Drawing.Point point)
			{
				X = point.X;
				Y = point.Y;
			}

			public void Set(NativePoint other)
			{
				X = other.X;
				Y = other.Y;
			}

			public void WriteTo(ref System.Drawing.Point point)
			{
				point.X = X;
				point.Y = Y;
			}
		}

		/// <summary>
		/// Stores edges rather than origin and size, in native rectangle order, so GetWindowRect
		/// fills it directly. Width and Height are properties and add nothing to the layout.
		/// </summary>
		internal struct NativeRect
		{
			public int Width
			{
				get
				{
					return Right - Left;
				}
			}

			public int Height
			{
				get
				{
					return Bottom - Top;
				}
			}

			public int Left;

			public int Top;

			public int Right;

			public int Bottom;

			public void SetFrom(System.Drawing.Rectangle rect)
			{
				Left = rect.Left;
				Top = rect.Top;
				Right = rect.Right;
				Bottom = rect.Bottom;
			}

			public void Set(NativeRect other)
			{
				Left = other.Left;
				Top = other.Top;
				Right = other.Right;
				Bottom = other.Bottom;
			}

			/// <summary>
			/// Converts edges back to origin plus size: Left 10, Top 20, Right 110, Bottom 70 gives
			/// X 10, Y 20, Width 100, Height 50.
			/// </summary>
			public void WriteTo(ref System.Drawing.Rectangle rect)
			{
				rect.X = Left;
				rect.Y = Top;
				rect.Width = Right - Left;
				rect.Height = Bottom - Top;
			}

			public static NativeRect FromRectangle(System.Drawing.Rectangle rect)
			{
				NativeRect result = default(NativeRect);
				result.SetFrom(rect);
				return result;
			}
		}

		/// <summary>
		/// UpdateLayeredWindow takes this as its size argument, so there X and Y carry a width and
		/// a height.
		/// </summary>
		internal struct PackedPoint
		{
			public int X;

			public int Y;

			public void SetFrom(System.Drawing.Point point)
			{
				X = point.X;
				Y = point.Y;
			}
		}

		/// <summary>
		/// Pack=1 keeps the four bytes contiguous with no padding, so the struct is exactly four
		/// bytes long.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		internal struct BlendFunction
		{
			public byte BlendOp;

			public byte BlendFlags;

			public byte SourceConstantAlpha;

			public byte AlphaFormat;
		}

		internal static class WindowHandles
		{
			/// <summary>
			/// IntPtr cannot be a const, so the value is set once in the static constructor; -1 is
			/// sign-extended to the full pointer width.
			/// </summary>
			public static readonly IntPtr Topmost;

			static WindowHandles()
			{
				Topmost = new IntPtr(-1);
			}
		}

		internal static class AccessFlags
		{
			public const uint Zero = 0u;

			public const uint One = 1u;
		}

		internal static class WindowStyles
		{
			public const int Border = 8388608;

			public const int Popup = -2147483648;
		}

		internal static class NoneFlags
		{
			public const int None = 0;
		}

		internal static class ShowCommands
		{
			public const int Maximize = 3;

			public const int ShowNoActivate = 4;
		}

		internal static class MessageCodes
		{
			public const int WmActivate = 6;

			public const int WmShowWindow = 28;

			public const int WmEraseBackground = 20;

			public const int WmMouseActivate = 33;

			public const int WmNcActivate = 134;

			public const int WmPaint = 15;

			public const int ExtendedFlag = 1024;
		}

		internal static class AlphaFlags
		{
			public const uint Alpha = 2u;
		}

		internal static class ExtendedStyles
		{
			public const int Layered = 524288;

			public const int Disabled = 134217728;

			public const int Compact = 128;
		}

		internal static class UpdateModes
		{
			public const uint Opaque = 1u;

			public const uint AlphaBlend = 3u;
		}

		internal static class SelectionFlags
		{
			public const uint Primary = 1u;

			public const uint Secondary = 2u;

			public const uint Extended = 16u;

			public const uint Tertiary = 64u;
		}

		/// <summary>
		/// A DC from CreateCompatibleDC is freed with DeleteDC, whereas one from GetDC goes back
		/// through ReleaseDC with the same window handle.
		/// </summary>
		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr DeleteDC(IntPtr hdc);

		[DllImport("Gdi32.DLL", CharSet=CharSet.Auto)]
		public static extern IntPtr DeleteObject(System.IntPtr hObject);

		[DllImport("user32.dll")]
		public static extern IntPtr GetAncestor(IntPtr hWnd, uint flags);

		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		public static extern int GetCurrentProcessId();

		[DllImport("user32.DLL", CharSet=CharSet.Auto)]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr GetFocus();

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref NativeRect rect);

		/// <summary>
		/// Returns the thread id and writes the owning process id into processId, which can be
		/// compared with GetCurrentProcessId.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, ref int processId);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto)]
		public static extern IntPtr PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.DLL", CharSet=CharSet.Auto)]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

		/// <summary>
		/// Returns the previously selected object; reselecting it before DeleteObject avoids
		/// deleting an object still selected into a DC.
		/// </summary>
		[DllImport("Gdi32.DLL", CharSet=CharSet.Auto)]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

		/// <summary>
		/// Waits until the target window has processed the message, while PostMessage only queues
		/// it and returns.
		/// </summary>
		[DllImport("USER32.DLL", CharSet=CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int width, int height, uint flags);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern bool ShowWindow(IntPtr hWnd, int command);

		[DllImport("User32.dll", CharSet=CharSet.Auto)]
		internal static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr hdcDest, ref NativePoint destPoint, ref PackedPoint size, IntPtr hdcSource, ref NativePoint sourcePoint, int colorKey, ref BlendFunction blend, int flags);
	}
}
