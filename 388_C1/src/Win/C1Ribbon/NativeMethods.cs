/*
 * Declares the Win32 functions the ribbon calls directly, from the DWM, GDI, NT runtime, window
 * manager and visual styles libraries. Three wrapper methods at the end read and write class and
 * window data through one signature, whatever the process bitness. The `_x64` flag is computed
 * once when the class is initialized, and all three wrappers share it to choose between the
 * pointer-sized exports and the 32-bit ones. Callers reach the pointer-sized functions only
 * through these wrappers, because their native entry points are private.
 */
using System;
using System.Drawing;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Security;
using System.Windows.Forms;
using NativeDrawingRectangle = System.Drawing.Rectangle;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// With this attribute, calls into these extern methods skip the per-call stack walk for
	/// unmanaged code permission. Only the immediate caller is checked, at link time.
	/// </summary>
	[global::System.Security.SuppressUnmanagedCodeSecurityAttribute]
	internal static class NativeMethods
	{
		/// <summary>
		/// `IntPtr.Size` is 8 in a 64-bit process and 4 in a 32-bit one. The flag reflects the
		/// process, not the OS, so a 32-bit process on 64-bit Windows gets false and uses the
		/// 32-bit exports.
		/// </summary>
		private static bool _x64 = (System.IntPtr.Size == 8);
		/// <summary>
		/// The native call returns a BOOL and writes the pointer-sized LRESULT through its last
		/// argument; the Int32 returned here is the API's boolean result.
		/// </summary>
		[DllImport("dwmapi.dll", ExactSpelling = true, EntryPoint = "DwmDefWindowProc")]
		internal static extern System.Int32 DwmDefWindowProc(System.IntPtr hWnd, System.Int32 msg, System.IntPtr wParam, System.IntPtr lParam, out System.IntPtr plResult);
		/// <summary>
		/// Declared void with the default PreserveSig, so the HRESULT is discarded and a failure
		/// here goes unnoticed by the caller.
		/// </summary>
		[DllImport("dwmapi.dll", ExactSpelling = true, EntryPoint = "DwmExtendFrameIntoClientArea")]
		internal static extern void DwmExtendFrameIntoClientArea(System.IntPtr hWnd, ref C1.Win.C1Ribbon.Win32.MARGINS pMarInset);
		/// <summary>
		/// Returns the HRESULT as an Int32, with 0 meaning success. cbAttribute must equal the
		/// marshaled size of RECT for the native side to accept the buffer.
		/// </summary>
		[DllImport("dwmapi.dll", ExactSpelling = true, EntryPoint = "DwmGetWindowAttribute")]
		internal static extern System.Int32 DwmGetWindowAttribute(System.IntPtr hwnd, System.Int32 dwAttribute, ref C1.Win.C1Ribbon.Win32.RECT pvAttribute, System.Int32 cbAttribute);
		/// <summary>
		/// PreserveSig = false makes the runtime throw on a failing HRESULT and return the native
		/// out BOOL as this method's result. If dwmapi.dll is absent, the call fails at load time
		/// instead.
		/// </summary>
		[DllImport("dwmapi.dll", ExactSpelling = true, PreserveSig = false, EntryPoint = "DwmIsCompositionEnabled")]
		internal static extern System.Boolean DwmIsCompositionEnabled();
		/// <summary>
		/// dwRop is the raster operation code that decides how source and destination pixels
		/// combine.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "BitBlt")]
		internal static extern System.Boolean BitBlt(System.IntPtr hdcDest, System.Int32 nXDest, System.Int32 nYDest, System.Int32 nWidth, System.Int32 nHeight, System.IntPtr hdcSource, System.Int32 nXSrc, System.Int32 nYSrc, System.Int32 dwRop);
		/// <summary>
		/// A DC made here must be freed with DeleteDC, not ReleaseDC.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "CreateCompatibleDC")]
		internal static extern System.IntPtr CreateCompatibleDC(System.IntPtr hDC);
		/// <summary>
		/// ppvBits is a raw pointer, so callers pass IntPtr.Zero or the address of a pointer-sized
		/// slot that receives the bits address. The returned bitmap is freed with DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "CreateDIBSection")]
		internal static extern System.IntPtr CreateDIBSection(System.IntPtr hdc, ref C1.Win.C1Ribbon.Win32.BITMAPINFO pbmi, System.UInt32 iUsage, System.IntPtr ppvBits, System.IntPtr hSection, System.UInt32 dwOffset);
		/// <summary>
		/// Only the driver name is marshaled as a Unicode string; the other arguments are raw
		/// pointers, typically IntPtr.Zero.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "CreateICW")]
		internal static extern System.IntPtr CreateIC(System.String lpszDriverName, System.IntPtr lpszDeviceName, System.IntPtr lpszOutput, System.IntPtr lpInitData);
		/// <summary>
		/// The returned region is owned by the caller and must be released with DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "CreateRectRgnIndirect")]
		internal static extern System.IntPtr CreateRectRgnIndirect(ref C1.Win.C1Ribbon.Win32.RECT rect);
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "DeleteDC")]
		internal static extern System.Boolean DeleteDC(System.IntPtr hDC);
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "DeleteObject")]
		internal static extern System.Boolean DeleteObject(System.IntPtr hObject);
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "GetDeviceCaps")]
		internal static extern System.Int32 GetDeviceCaps(System.IntPtr hDC, System.Int32 index);
		/// <summary>
		/// The DC keeps its own copy of the region, so the caller still owns hRgn and must delete
		/// it.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "SelectClipRgn")]
		internal static extern System.Int32 SelectClipRgn(System.IntPtr hDC, System.IntPtr hRgn);
		/// <summary>
		/// Returns the object previously selected into the DC. Restore it before deleting either
		/// the DC or the new object.
		/// </summary>
		[DllImport("gdi32.dll", ExactSpelling = true, EntryPoint = "SelectObject")]
		internal static extern System.IntPtr SelectObject(System.IntPtr hDC, System.IntPtr hObject);
		/// <summary>
		/// Returns an NTSTATUS, with 0 meaning success. The structure's size field must be set
		/// before the call.
		/// </summary>
		[DllImport("ntdll.dll", ExactSpelling = true, EntryPoint = "RtlGetVersion")]
		internal static extern System.Int32 RtlGetVersion(ref C1.Win.C1Ribbon.Win32.RTL_OSVERSIONINFOW lpVersionInformation);
		/// <summary>
		/// lpPrevWndFunc is the procedure pointer returned when a window procedure was replaced
		/// through SetWindowLongPtr; messages not handled locally go on to it.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "CallWindowProcW")]
		internal static extern System.IntPtr CallWindowProc(System.IntPtr lpPrevWndFunc, System.IntPtr hWnd, System.Int32 wMsg, System.IntPtr wParam, System.IntPtr lParam);
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "DefWindowProcW")]
		internal static extern System.IntPtr DefWindowProc(System.IntPtr hWnd, System.Int32 wMsg, System.IntPtr wParam, System.IntPtr lParam);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "DisableProcessWindowsGhosting")]
		internal static extern void DisableProcessWindowsGhosting();
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "EnableMenuItem")]
		internal static extern System.Boolean EnableMenuItem(System.IntPtr hMenu, System.UInt32 itemId, System.UInt32 uEnable);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetAncestor")]
		internal static extern System.IntPtr GetAncestor(System.IntPtr hWnd, System.UInt32 gaFlags);
		/// <summary>
		/// The 32-bit export, used by GetClassLongPtr only when the process is not 64-bit.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "GetClassLongW")]
		internal static extern System.Int32 GetClassLong(System.IntPtr hWnd, System.Int32 nIndex);
		/// <summary>
		/// Private because 32-bit user32 does not export the Ptr variant; reach it through
		/// GetClassLongPtr.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "GetClassLongPtrW")]
		private static extern System.IntPtr GetClassLongPtr64(System.IntPtr hWnd, System.Int32 nIndex);
		/// <summary>
		/// The argument is a window handle. The DC returned must be given back with ReleaseDC for
		/// the same handle.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetDC")]
		internal static extern System.IntPtr GetDC(System.IntPtr hdc);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetFocus")]
		internal static extern System.IntPtr GetFocus();
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetForegroundWindow")]
		internal static extern System.IntPtr GetForegroundWindow();
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetParent")]
		internal static extern System.IntPtr GetParent(System.IntPtr hWnd);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetSystemMenu")]
		internal static extern System.IntPtr GetSystemMenu(System.IntPtr hWnd, System.Boolean revert);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetSystemMetrics")]
		internal static extern System.Int32 GetSystemMetrics(System.Int32 nIndex);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindow")]
		internal static extern System.IntPtr GetWindow(System.IntPtr hWnd, System.Int32 uCmd);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindowDC")]
		internal static extern System.IntPtr GetWindowDC(System.IntPtr hWnd);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindowInfo")]
		internal static extern System.Boolean GetWindowInfo(System.IntPtr hWnd, ref C1.Win.C1Ribbon.Win32.WINDOWINFO pwi);
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "GetWindowLongW")]
		internal static extern System.Int32 GetWindowLong(System.IntPtr hWnd, System.Int32 nIndex);
		/// <summary>
		/// Private for the same reason as GetClassLongPtr64; use GetWindowLongPtr.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "GetWindowLongPtrW")]
		private static extern System.IntPtr GetWindowLongPtr64(System.IntPtr hWnd, System.Int32 nIndex);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindowRect")]
		internal static extern System.Boolean GetWindowRect(System.IntPtr hWnd, ref C1.Win.C1Ribbon.Win32.RECT lpRect);
		/// <summary>
		/// Returns the thread id and writes the owning process id through lpdwProcessId.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindowThreadProcessId")]
		internal static extern System.Int32 GetWindowThreadProcessId(System.IntPtr hWnd, ref System.Int32 lpdwProcessId);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "IsChild")]
		internal static extern System.Boolean IsChild(System.IntPtr hWndParent, System.IntPtr hWnd);
		/// <summary>
		/// Only one window can be locked at a time; passing IntPtr.Zero unlocks it.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "LockWindowUpdate")]
		internal static extern System.Boolean LockWindowUpdate(System.IntPtr hWndLock);
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "MapVirtualKeyW")]
		internal static extern System.Int32 MapVirtualKey(System.Int32 uCode, System.Int32 uMapType);
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "PostMessageW")]
		internal static extern System.Boolean PostMessage(System.IntPtr hWnd, System.Int32 wMsg, System.IntPtr wParam, System.IntPtr lParam);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "RedrawWindow")]
		internal static extern System.Boolean RedrawWindow(System.IntPtr hWnd, System.IntPtr lprcUpdate, System.IntPtr hrgnUpdate, System.UInt32 flags);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "ReleaseCapture")]
		internal static extern System.Boolean ReleaseCapture();
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "ReleaseDC")]
		internal static extern System.Int32 ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
		internal static extern System.IntPtr SendMessage(System.IntPtr hWnd, System.Int32 wMsg, System.IntPtr wParam, System.IntPtr lParam);
		/// <summary>
		/// This overload marshals lParam as a Unicode string pointer that is valid only for the
		/// duration of the call.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
		internal static extern System.IntPtr SendMessage(System.IntPtr hWnd, System.Int32 wMsg, System.IntPtr wParam, System.String lParam);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "SetCapture")]
		internal static extern System.IntPtr SetCapture(System.IntPtr hWnd);
		/// <summary>
		/// Has effect only on a window that carries the layered extended style.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "SetLayeredWindowAttributes")]
		internal static extern System.Boolean SetLayeredWindowAttributes(System.IntPtr hWnd, System.Int32 crKey, System.Int32 bAlpha, System.Int32 dwFlags);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "SetParent")]
		internal static extern System.IntPtr SetParent(System.IntPtr hWndChild, System.IntPtr hWndNewParent);
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "SetWindowLongW")]
		internal static extern System.Int32 SetWindowLong(System.IntPtr hWnd, System.Int32 nIndex, System.Int32 dwNewLong);
		/// <summary>
		/// Private because 32-bit user32 lacks this export; reach it through SetWindowLongPtr.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "SetWindowLongPtrW")]
		private static extern System.IntPtr SetWindowLongPtr64(System.IntPtr hWnd, System.Int32 nIndex, System.IntPtr dwNewLong);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "MoveWindow")]
		internal static extern System.Boolean MoveWindow(System.IntPtr hWnd, System.Int32 X, System.Int32 Y, System.Int32 nWidth, System.Int32 nHeight, System.Boolean bRepaint);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "SetWindowPos")]
		internal static extern System.Boolean SetWindowPos(System.IntPtr hWnd, System.IntPtr hWndInsertAfter, System.Int32 X, System.Int32 Y, System.Int32 cx, System.Int32 cy, System.Int32 uFlags);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "ShowWindow")]
		internal static extern System.Boolean ShowWindow(System.IntPtr hWnd, System.Int32 nCmdShow);
		/// <summary>
		/// Each overload passes a different structure, and its size field must be filled in before
		/// the call.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "SystemParametersInfoW")]
		internal static extern System.Boolean SystemParametersInfo(System.Int32 Action, System.Int32 uiParam, ref C1.Win.C1Ribbon.Win32.ANIMATIONINFO pvParam, System.Int32 fWinIni);
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "SystemParametersInfoW")]
		internal static extern System.Boolean SystemParametersInfo(System.Int32 Action, System.Int32 uiParam, ref C1.Win.C1Ribbon.Win32.MINIMIZEDMETRICS pvParam, System.Int32 fWinIni);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "TrackMouseEvent")]
		internal static extern System.Boolean TrackMouseEvent(ref C1.Win.C1Ribbon.Win32.TRACKMOUSEEVENT lpEventTrack);
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "TrackPopupMenu")]
		internal static extern System.Int32 TrackPopupMenu(System.IntPtr hMenu, System.UInt32 uFlags, System.Int32 x, System.Int32 y, System.Int32 nReserved, System.IntPtr hWnd, System.IntPtr prcRect);
		/// <summary>
		/// The window must be layered. pBlend controls per-pixel alpha blending of the source DC
		/// onto the screen.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "UpdateLayeredWindow")]
		internal static extern System.Boolean UpdateLayeredWindow(System.IntPtr hwnd, System.IntPtr hdcDst, ref C1.Win.C1Ribbon.Win32.POINT pptDst, ref C1.Win.C1Ribbon.Win32.SIZE psize, System.IntPtr hdcSrc, ref C1.Win.C1Ribbon.Win32.POINT pptSrc, System.Int32 crKey, ref C1.Win.C1Ribbon.Win32.BLENDFUNCTION pBlend, System.Int32 dwFlags);
		/// <summary>
		/// POINT is passed by value, as the native signature expects.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, EntryPoint = "WindowFromPoint")]
		internal static extern System.IntPtr WindowFromPoint(C1.Win.C1Ribbon.Win32.POINT point);
		/// <summary>
		/// Returns an HRESULT. A character count of -1 means the text is null-terminated, and the
		/// options structure's size field must be set.
		/// </summary>
		[DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode, EntryPoint = "DrawThemeTextEx")]
		internal static extern System.Int32 DrawThemeTextEx(System.IntPtr hTheme, System.IntPtr hdc, System.Int32 iPartId, System.Int32 iStateId, System.String text, System.Int32 iCharCount, System.Int32 dwFlags, ref C1.Win.C1Ribbon.Win32.RECT pRect, ref C1.Win.C1Ribbon.Win32.DTTOPTS pOptions);

		/// <summary>
		/// In a 64-bit process it calls the pointer-sized export. Otherwise it widens the 32-bit
		/// result into an IntPtr, which is also 4 bytes there, so no bits are lost; for example, -1
		/// stays -1.
		/// </summary>
		internal static System.IntPtr GetClassLongPtr(System.IntPtr hWnd, int nIndex)
		{
			if (_x64)
			{
				return GetClassLongPtr64(hWnd, nIndex);
			}
			
			return new System.IntPtr(GetClassLong(hWnd, nIndex));
		}

		/// <summary>
		/// Uses the same branch as GetClassLongPtr. Callers get an IntPtr in both cases, so
		/// handle-sized values such as a window procedure address round-trip correctly on either
		/// bitness.
		/// </summary>
		internal static System.IntPtr GetWindowLongPtr(System.IntPtr hWnd, int nIndex)
		{
			if (_x64)
			{
				return GetWindowLongPtr64(hWnd, nIndex);
			}

			return new System.IntPtr(GetWindowLong(hWnd, nIndex));
		}

		/// <summary>
		/// Returns the previous value stored at nIndex, or zero on failure. When the value replaced
		/// is a window procedure, keep it for CallWindowProc.
		/// </summary>
		internal static System.IntPtr SetWindowLongPtr(System.IntPtr hWnd, int nIndex, System.IntPtr dwNewLong)
		{
			if (_x64)
			{
				return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
			}

			// ToInt32 throws OverflowException only when the value exceeds 32 bits. That cannot
			// occur here, because this branch runs only when IntPtr is 4 bytes.
			return new System.IntPtr(SetWindowLong(hWnd, nIndex, dwNewLong.ToInt32()));
		}
	}
}
