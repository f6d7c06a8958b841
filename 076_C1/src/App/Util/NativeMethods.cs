/*
 * Declares the app's direct calls into Win32 (user32, gdi32, kernel32, shell32, ole32, urlmon,
 * winspool), GDI+ and the C runtime, together with the structs, delegates and constant tables
 * those calls take. Most members are bare extern declarations. The few managed helpers do four
 * jobs: they wrap the two-call buffer pattern of GetLocaleInfo, size the outline metrics query,
 * pack colors and language or locale identifiers into the integers Win32 expects, and reset the
 * floating-point control word. Struct field order is the native layout, so adding, removing or
 * reordering a field changes what native code reads or writes. Many handles obtained here come in
 * pairs that callers must close in order: GetDC with ReleaseDC, SaveDC with RestoreDC,
 * CreateCompatibleDC with DeleteDC, SelectObject with a reselect, and AddFontMemResourceEx with
 * RemoveFontMemResourceEx.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace App.Util
{
	// Win32 APIs in managed code index
	internal class NativeMethods
	{
		/// <summary>
		/// FrameRect draws a one-unit border around the rectangle with the given brush. BoundsRect
		/// is passed by ref, so native code reads its four edge fields in place, which is why their
		/// order must stay Left, Top, Right, Bottom.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "FrameRect", CharSet = CharSet.Auto)]
		internal static extern int FrameRect(nint hDC, ref BoundsRect rect, nint hBrush);
		/// <summary>
		/// GetMenuString copies a menu item's text into the StringBuilder. The builder's capacity
		/// must be at least maxCount characters because native code writes up to that many. The
		/// flags decide whether itemId is a command identifier or a position;
		/// MenuItemFlags.ByPosition (1024) selects position.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "GetMenuString", CharSet = CharSet.Auto)]
		internal static extern int GetMenuString(nint hMenu, uint itemId, StringBuilder text, int maxCount, uint flags);
		/// <summary>
		/// AnimateWindow takes the duration in milliseconds and an OR of AnimateWindowFlags bits.
		/// For example, Slide | HorPositive = 262144 + 1 = 262145 slides the window in from the
		/// left.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "AnimateWindow", CharSet = CharSet.Auto)]
		internal static extern bool AnimateWindow(nint hWnd, int time, uint flags);
		/// <summary>
		/// GetKeyboardLayout returns the input locale of the given thread, where zero means the
		/// calling thread. Its result feeds the keyboardLayout argument of ToUnicodeEx below, so a
		/// key is translated with the layout of the thread that received it.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "GetKeyboardLayout", CharSet = CharSet.Auto)]
		internal static extern nint GetKeyboardLayout(nint threadId);
		/// <summary>
		/// ToUnicodeEx turns a virtual key plus scan code into characters. keyState is the
		/// 256-entry key state array, one byte per virtual key. The result is the number of
		/// characters written into buffer: negative for a dead key, zero when the key produces no
		/// text.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "ToUnicodeEx", CharSet = CharSet.Auto)]
		internal static extern int ToUnicodeEx(uint virtualKey, uint scanCode, byte[] keyState, StringBuilder buffer, int bufferSize, uint flags, nint keyboardLayout);
		/// <summary>
		/// LoadBitmap takes the resource name as nint, so an integer resource identifier can be
		/// passed directly instead of a string.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "LoadBitmap")]
		internal static extern nint LoadBitmap(nint hInstance, nint bitmapName);
		/// <summary>
		/// GetKeyState reports the key as of the message being processed. A set high bit makes the
		/// int negative and means the key is down; the low bit means it is toggled. Example:
		/// GetKeyState(VirtualKeys.Capital) &amp; 1 tells whether Caps Lock is on.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "GetKeyState")]
		internal static extern int GetKeyState(int virtualKey);
		/// <summary>
		/// CreateMenu builds an empty menu bar and SetMenu attaches it to a window. DrawMenuBar has
		/// to follow any change to a window's menu bar; without it the bar keeps showing the old
		/// items until the frame is repainted.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "CreateMenu")]
		internal static extern nint CreateMenu();
		[DllImport("User32.dll", EntryPoint = "SetMenu")]
		internal static extern bool SetMenu(nint hWnd, nint hMenu);
		[DllImport("User32.dll", EntryPoint = "DrawMenuBar")]
		internal static extern bool DrawMenuBar(nint hWnd);
		[DllImport("User32.dll", EntryPoint = "GetMenu")]
		internal static extern nint GetMenu(nint hWnd);
		/// <summary>
		/// DestroyMenu frees a menu and its submenus. A menu attached with SetMenu is freed along
		/// with its window, so an explicit DestroyMenu is for menus that were never attached or
		/// have been detached.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "DestroyMenu")]
		internal static extern nint DestroyMenu(nint hMenu);
		/// <summary>
		/// With revert false, GetSystemMenu returns a handle to the window menu that the caller may
		/// modify. Passing true puts the default window menu back.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "GetSystemMenu")]
		internal static extern nint GetSystemMenu(nint hWnd, bool revert);
		/// <summary>
		/// DrawEdge takes an edge type from BorderEdges and side and option bits from BorderSides.
		/// For example, Sunken (10) with Rect (15) draws a sunken border on all four sides.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "DrawEdge", CharSet = CharSet.Auto)]
		public static extern int DrawEdge(nint hDC, ref BoundsRect rect, uint edge, uint flags);
		/// <summary>
		/// GetSysColor returns a color in the same 0x00BBGGRR layout that ColorToRgb produces, so
		/// the two can be compared or passed to the same GDI calls.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetSysColor", CharSet = CharSet.Auto)]
		public static extern int GetSysColor(int index);
		/// <summary>
		/// ExtCreateRegion builds a region from a raw region-data buffer, where count is the
		/// buffer's byte length. RegionData mirrors the header that starts that buffer. A zero
		/// transform means the rectangles are used as given.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "ExtCreateRegion", CharSet = CharSet.Auto)]
		public static extern unsafe nint ExtCreateRegion(nint transform, int count, byte* regionData);
		/// <summary>
		/// FrameRgn paints the region's outline with the brush. width and height are the stroke
		/// thickness in logical units for vertical and horizontal strokes.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "FrameRgn", CharSet = CharSet.Auto)]
		public static extern bool FrameRgn(nint hdc, nint hrgn, nint hbr, int width, int height);
		/// <summary>
		/// CombineRgn writes its result into hrgnDest, which must already be a region; it does not
		/// create one. combineMode is one of RegionCombineModes, and the return value reports the
		/// resulting region's complexity or an error.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CombineRgn", CharSet = CharSet.Auto)]
		public static extern int CombineRgn(nint hrgnDest, nint hrgnSrc1, nint hrgnSrc2, int combineMode);
		/// <summary>
		/// FindAtom looks the name up in the process's local atom table and returns 0 when it is
		/// absent. PrivateFontCollection.IsAtomMissing tests exactly that zero.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "FindAtom", CharSet = CharSet.Auto)]
		public static extern ushort FindAtom(string name);
		/// <summary>
		/// GetCurrentProcessId supplies the number appended to PrivateFontCollection's atom name,
		/// which makes that name unique per process.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", CharSet = CharSet.Auto)]
		public static extern int GetCurrentProcessId();
		/// <summary>
		/// GetGuiResources counts the GDI or USER objects a process holds, as selected by flags.
		/// GetCurrentProcess returns a pseudo-handle that needs no closing, so the two can be
		/// combined without cleanup.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetGuiResources", CharSet = CharSet.Auto)]
		public static extern int GetGuiResources(nint hProcess, int flags);
		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess", CharSet = CharSet.Auto)]
		public static extern nint GetCurrentProcess();
		/// <summary>
		/// SaveDC returns a positive identifier for the saved state. RestoreDC with that
		/// identifier, or with -1 for the most recent save, puts back the pens, brushes, clip
		/// region and modes. Bracketing temporary clip changes (IntersectClipRect, ExcludeClipRect,
		/// SelectClipRgn) with this pair keeps them out of later drawing on the same DC.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SaveDC", CharSet = CharSet.Auto)]
		public static extern int SaveDC(nint hdc);
		[DllImport("gdi32.dll", EntryPoint = "RestoreDC", CharSet = CharSet.Auto)]
		public static extern bool RestoreDC(nint hdc, int savedDC);
		/// <summary>
		/// ShowWindow's cmdShow is a show-state code, and the return value tells whether the window
		/// was visible before.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "ShowWindow", CharSet = CharSet.Auto)]
		public static extern bool ShowWindow(nint hWnd, int cmdShow);
		/// <summary>
		/// SetWindowPos takes its z-order handle from WindowInsertAfter and its flags from
		/// SetWindowPosFlags and WindowPositionFlags. For example, NoSize (1) keeps the current
		/// size, so cx and cy are ignored.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Auto)]
		public static extern bool SetWindowPos(nint hWnd, nint hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
		/// <summary>
		/// IntersectClipRect only narrows the current clip region to the rectangle. Widening it
		/// again takes RestoreDC or selecting a new region.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "IntersectClipRect", CharSet = CharSet.Auto)]
		public static extern int IntersectClipRect(nint hDC, int left, int top, int right, int bottom);
		/// <summary>
		/// GetClipRgn copies the DC's clip region into an existing region handle. It returns 0 when
		/// the DC has no clip region, 1 when it copied one, and -1 on error.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetClipRgn", CharSet = CharSet.Auto)]
		public static extern int GetClipRgn(nint hDC, nint hRgn);
		/// <summary>
		/// CreateRectRgnIndirect returns a new region owned by the caller. The caller frees it with
		/// DeleteObject unless ownership passes to the system through SetWindowRgn.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CreateRectRgnIndirect", CharSet = CharSet.Auto)]
		public static extern nint CreateRectRgnIndirect(ref BoundsRect rect);
		[DllImport("gdi32.dll", EntryPoint = "CreateRectRgnIndirect", CharSet = CharSet.Auto)]
		public static extern nint CreateRectRgnIndirect(BoundsRect rect);
		/// <summary>
		/// CreatePen returns a pen that takes effect only once selected into a DC. It is freed with
		/// DeleteObject after it has been deselected.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CreatePen", CharSet = CharSet.Auto)]
		public static extern nint CreatePen(int style, int width, int color);
		/// <summary>
		/// Polygon reads count points from the array, so count must not exceed its length. The
		/// figure is closed automatically from the last point back to the first.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "Polygon", CharSet = CharSet.Auto)]
		public static extern bool Polygon(nint hdc, PointInt[] points, int count);
		/// <summary>
		/// DrawFocusRect draws with XOR, so drawing the same rectangle again erases it. Removing
		/// the focus cue needs the exact same rectangle.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "DrawFocusRect", CharSet = CharSet.Auto)]
		public static extern bool DrawFocusRect(nint hDC, ref BoundsRect rect);
		[DllImport("user32.dll", EntryPoint = "DrawFrameControl", CharSet = CharSet.Auto)]
		public static extern bool DrawFrameControl(nint hDC, ref BoundsRect rect, uint type, uint state);
		/// <summary>
		/// LoadLibrary maps a module into the process and returns its handle, or zero when loading
		/// fails.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto)]
		public static extern nint LoadLibrary(string fileName);
		/// <summary>
		/// Forwards to CreateWindowEx with an extended style of 0, like the classic Win32 macro of
		/// the same name. Every other argument and the zero-on-failure result pass through
		/// unchanged.
		/// </summary>
		public static nint CreateWindow(string className, string windowName, uint style, int x, int y, int width, int height, nint hwndParent, nint hMenu, nint hInstance, nint param)
		{
			return CreateWindowEx(0u, className, windowName, style, x, y, width, height, hwndParent, hMenu, hInstance, param);
		}
		[DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Auto)]
		public static extern nint CreateWindowEx(uint exStyle, string className, string windowName, uint style, int x, int y, int width, int height, nint hwndParent, nint hMenu, nint hInstance, nint param);
		/// <summary>
		/// DestroyWindow has to be called on the thread that created the window. The window
		/// receives Destroy and NcDestroy before its handle stops being valid.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Auto)]
		public static extern bool DestroyWindow(nint hWnd);
		/// <summary>
		/// Ellipse and Rectangle outline with the selected pen and fill with the selected brush.
		/// The right and bottom coordinates are exclusive.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "Ellipse")]
		public static extern bool Ellipse(nint hdc, int left, int top, int right, int bottom);
		[DllImport("gdi32.dll", EntryPoint = "Rectangle")]
		public static extern bool Rectangle(nint hdc, int left, int top, int right, int bottom);
		/// <summary>
		/// PlayEnhMetaFile draws the whole metafile, scaled to fit the rectangle.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "PlayEnhMetaFile")]
		public static extern bool PlayEnhMetaFile(nint hdc, nint hemf, ref BoundsRect rect);
		/// <summary>
		/// EnumEnhMetaFile calls EnumMetaFileProc once per record instead of drawing directly. Each
		/// record can then be inspected and, if wanted, drawn with PlayEnhMetaFileRecord using the
		/// handle table and count received in the callback. The callback delegate only has to stay
		/// alive until this call returns.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "EnumEnhMetaFile")]
		public static extern bool EnumEnhMetaFile(nint hdc, nint hemf, EnumMetaFileProc callback, nint clientData, ref BoundsRect rect);
		/// <summary>
		/// PlayEnhMetaFileRecord replays one record on hdc. Its arguments are the handle table,
		/// record pointer and handle count given to the enumeration callback, and they are valid
		/// only during that callback.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "PlayEnhMetaFileRecord")]
		public static extern bool PlayEnhMetaFileRecord(nint hdc, nint handleTable, nint record, int handleCount);
		/// <summary>
		/// SetTextColor, SetBkColor and their getters use the ColorToRgb layout. The setters return
		/// the previous color, which callers can set back after drawing so the DC is handed back
		/// unchanged.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SetTextColor")]
		public static extern int SetTextColor(nint hdc, int color);
		/// <summary>
		/// BitBlt copies a width by height block from the source DC, combining it with the
		/// destination through the raster operation in rop. StretchBlt below also scales when
		/// source and destination sizes differ.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "BitBlt")]
		public static extern bool BitBlt(nint hdc, int xDest, int yDest, int width, int height, nint hdcSrc, int xSrc, int ySrc, uint rop);
		/// <summary>
		/// InvertRect and InvertRgn invert pixel colors in place, so applying either twice to the
		/// same area restores the original.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "InvertRect")]
		public static extern bool InvertRect(nint hdc, ref BoundsRect rect);
		[DllImport("gdi32.dll", EntryPoint = "InvertRgn")]
		public static extern bool InvertRgn(nint hdc, nint hrgn);
		[DllImport("gdi32.dll", EntryPoint = "StretchBlt")]
		public static extern bool StretchBlt(nint hdcDest, int xDest, int yDest, int widthDest, int heightDest, nint hdcSrc, int xSrc, int ySrc, int widthSrc, int heightSrc, uint rop);
		/// <summary>
		/// This pointer form of GetLocaleInfo is the one GetLocaleString uses. Given a null buffer
		/// and zero length, it returns the required size in characters, counting the terminating
		/// null. CharSet.Auto binds it to the wide export, so a char matches the native UTF-16
		/// unit.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "GetLocaleInfo", CharSet = CharSet.Auto)]
		public static extern unsafe int GetLocaleInfo(uint locale, uint type, char* data, int length);
		/// <summary>
		/// Several SendMessage overloads share one export and differ only in how lParam is
		/// marshaled: a plain integer, a struct passed by ref, or a class whose fields are copied
		/// to native memory for the call. The int form suits messages whose parameters fit in 32
		/// bits; the nint forms keep full pointer width.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "SendMessage")]
		internal static extern int SendMessage(nint hWnd, int msg, int wParam, int lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern nint SendMessage(nint hWnd, uint msg, nint wParam, nint lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern nint SendMessage(nint hWnd, uint msg, nint wParam, ref DrawTextParams lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern nint SendMessage(nint hWnd, uint msg, nint wParam, ProcHolder lParam);
		/// <summary>
		/// PostMessage queues the message and returns at once, so anything lParam points to must
		/// stay valid until the receiver handles it. SendMessage instead waits for the handler to
		/// finish.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
		public static extern nint PostMessage(nint hWnd, uint msg, nint wParam, nint lParam);
		/// <summary>
		/// DPtoLP converts device coordinates to logical ones in place. count is the number of
		/// consecutive PointValue items starting at the reference, so with a single ref struct it
		/// must be 1.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "DPtoLP", CharSet = CharSet.Auto)]
		public static extern bool DPtoLP(nint hDC, ref PointValue points, int count);
		/// <summary>
		/// GetTextAlign and SetTextAlign use TextAlignFlags values. SetTextAlign returns the
		/// previous mode so it can be restored.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetTextAlign", CharSet = CharSet.Auto)]
		public static extern uint GetTextAlign(nint hdc);
		[DllImport("Gdi32.DLL", EntryPoint = "SetTextAlign", CharSet = CharSet.Auto)]
		public static extern uint SetTextAlign(nint hdc, uint mode);
		/// <summary>
		/// GetObjectType returns one of the ObjectTypes codes, for example 6 for a font or 8 for a
		/// region, and 0 when the handle is not valid.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetObjectType")]
		public static extern uint GetObjectType(nint hgdiobj);
		/// <summary>
		/// GetDCEx returns a DC whose drawing can be limited by hrgnClip, depending on flags. Like
		/// a DC from GetDC, it goes back through ReleaseDC.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetDCEx")]
		public static extern nint GetDCEx(nint hWnd, nint hrgnClip, uint flags);
		/// <summary>
		/// GetLastError reads the thread's last Win32 error code. The imports declared with
		/// SetLastError = true, the PrivateFontCollection ones, make that code available afterwards
		/// through Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "GetLastError")]
		public static extern uint GetLastError();
		[DllImport("gdi32.dll", EntryPoint = "CreateRectRgn")]
		public static extern nint CreateRectRgn(int left, int top, int right, int bottom);
		/// <summary>
		/// LockWindowUpdate allows only one locked window in the system at a time. Passing zero
		/// unlocks it, so every lock needs a matching call with zero.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
		public static extern bool LockWindowUpdate(nint hWndLock);
		/// <summary>
		/// MoveToEx sets the current position that LineTo draws from. previous may be null when the
		/// old position is not needed.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "MoveToEx")]
		public static extern unsafe bool MoveToEx(nint hdc, int x, int y, PointInt* previous);
		/// <summary>
		/// LineTo leaves the current position at its end point, so a sequence of LineTo calls after
		/// one MoveToEx draws a connected polyline.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "LineTo")]
		public static extern bool LineTo(nint hdc, int x, int y);
		/// <summary>
		/// ExcludeClipRect removes a rectangle from the current clip region. Like
		/// IntersectClipRect, it can only be undone by restoring a saved state or selecting a new
		/// region.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "ExcludeClipRect")]
		public static extern int ExcludeClipRect(nint hDC, int left, int top, int right, int bottom);
		/// <summary>
		/// ExtSelectClipRgn combines the region into the clip region using a RegionCombineModes
		/// value. SelectClipRgn replaces the clip region with a copy of the region. In both cases
		/// the caller still owns hrgn and frees it.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "ExtSelectClipRgn")]
		public static extern int ExtSelectClipRgn(nint hdc, nint hrgn, int mode);
		[DllImport("gdi32.dll", EntryPoint = "SelectClipRgn")]
		public static extern int SelectClipRgn(nint hdc, nint hrgn);
		/// <summary>
		/// GetForegroundWindow combined with GetWindowThreadProcessId identifies who owns the
		/// foreground window. GetWindowThreadProcessId returns the thread id and writes the process
		/// id through the ref, which can then be compared with GetCurrentProcessId.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
		public static extern nint GetForegroundWindow();
		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
		public static extern nint GetWindowThreadProcessId(nint hWnd, ref int processId);
		/// <summary>
		/// Both WindowFromPoint overloads pass two 32-bit ints by value, so System.Drawing.Point
		/// and PointInt are interchangeable here. The point is in screen coordinates.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
		public static extern nint WindowFromPoint(System.Drawing.Point point);
		[DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
		public static extern nint WindowFromPoint(PointInt point);
		/// <summary>
		/// GetWindow follows a relation code from the given window, such as next sibling or owner.
		/// GetAncestor climbs to the parent, root or root owner as chosen by its flags.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindow")]
		public static extern nint GetWindow(nint hWnd, uint command);
		/// <summary>
		/// GetWindowRect returns screen coordinates including the frame. GetClientRect below
		/// returns client coordinates, so its Left and Top are always 0 and its Right and Bottom
		/// are the client width and height.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindowRect")]
		public static extern bool GetWindowRect(nint hWnd, ref BoundsRect rect);
		[DllImport("user32.dll", EntryPoint = "GetClientRect")]
		public static extern bool GetClientRect(nint hWnd, ref BoundsRect rect);
		/// <summary>
		/// GetParent returns the parent of a child window or the owner of a top-level one.
		/// SetParent below returns the previous parent, which is zero when the window had none.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetParent")]
		public static extern nint GetParent(nint hWnd);
		[DllImport("user32.dll", EntryPoint = "GetAncestor")]
		public static extern nint GetAncestor(nint hWnd, uint flags);
		/// <summary>
		/// GetActiveWindow and GetFocus only see windows attached to the calling thread's message
		/// queue, and return zero when none of them is active or focused.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
		public static extern nint GetActiveWindow();
		[DllImport("user32.dll", EntryPoint = "GetFocus")]
		public static extern nint GetFocus();
		[DllImport("user32.dll", EntryPoint = "SetParent")]
		public static extern nint SetParent(nint hWndChild, nint hWndNewParent);
		/// <summary>
		/// ClientToScreen and ScreenToClient convert in place through the ref PointInt. For
		/// example, the client point (5, 5) of a window whose client area starts at screen position
		/// (100, 200) becomes (105, 205).
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "ClientToScreen")]
		public static extern bool ClientToScreen(nint hWnd, ref PointInt point);
		[DllImport("user32.dll", EntryPoint = "ScreenToClient")]
		public static extern bool ScreenToClient(nint hWnd, ref PointInt point);
		/// <summary>
		/// IsWindowVisible is true only if the window and all its ancestors carry the visible
		/// style; being covered by other windows does not make it false.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
		public static extern bool IsWindowVisible(nint hWnd);
		[DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
		public static extern nint GetDesktopWindow();
		/// <summary>
		/// ShellExecute returns a value greater than 32 on success; smaller values are error codes.
		/// The return is declared nint, so it is compared after conversion.
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "ShellExecute", CharSet = CharSet.Auto)]
		public static extern nint ShellExecute(nint hWnd, string operation, string file, string parameters, string directory, int showCmd);
		/// <summary>
		/// DrawText's count is in characters, and -1 means the text runs to its terminating null.
		/// The format bits come from DrawTextFlags, and some of them write the measured size back
		/// into rect.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "DrawText", CharSet = CharSet.Auto)]
		public static extern bool DrawText(nint hDC, string text, int count, ref BoundsRect rect, uint format);
		/// <summary>
		/// ExtTextOut takes pointers so that rect and dx can be null. When dx is present it must
		/// hold count advance widths.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "ExtTextOut", CharSet = CharSet.Auto)]
		public static extern unsafe bool ExtTextOut(nint hdc, int x, int y, uint options, BoundsRect* rect, string text, int count, int* dx);
		[DllImport("Gdi32.DLL", EntryPoint = "TextOut", CharSet = CharSet.Auto)]
		public static extern bool TextOut(nint hdc, int x, int y, string text, int count);
		/// <summary>
		/// GetTextExtentPoint32 measures the first count characters in the font selected into hdc.
		/// The char* overload measures part of a pinned buffer without making a substring.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetTextExtentPoint32", CharSet = CharSet.Auto)]
		public static extern bool GetTextExtentPoint32(nint hdc, string text, int count, ref System.Drawing.Size size);
		[DllImport("Gdi32.DLL", EntryPoint = "GetTextExtentPoint32", CharSet = CharSet.Auto)]
		public static extern unsafe bool GetTextExtentPoint32(nint hdc, char* text, int count, ref System.Drawing.Size size);
		/// <summary>
		/// GdiComment stores size bytes of private data in a metafile being recorded. On a
		/// non-metafile DC it does not draw anything.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GdiComment", CharSet = CharSet.Auto)]
		public static extern bool GdiComment(nint hdc, uint size, nint data);
		[DllImport("Gdi32.DLL", EntryPoint = "GdiComment", CharSet = CharSet.Auto)]
		public static extern bool GdiComment(nint hdc, uint size, byte[] data);
		[DllImport("gdi32.dll", EntryPoint = "GetTextColor")]
		public static extern int GetTextColor(nint hdc);
		[DllImport("gdi32.dll", EntryPoint = "SetBkColor")]
		public static extern int SetBkColor(nint hdc, int color);
		[DllImport("gdi32.dll", EntryPoint = "GetBkColor")]
		public static extern int GetBkColor(nint hdc);
		/// <summary>
		/// FillRect fills the rectangle, excluding its right and bottom edges, with the brush. A
		/// brush from CreateSolidBrush belongs to the caller and is freed with DeleteObject once it
		/// is no longer selected.
		/// </summary>
		[DllImport("user32.DLL", EntryPoint = "FillRect", CharSet = CharSet.Auto)]
		public static extern int FillRect(nint hDC, ref BoundsRect rect, nint hBrush);
		[DllImport("Gdi32.DLL", EntryPoint = "CreateSolidBrush", CharSet = CharSet.Auto)]
		public static extern nint CreateSolidBrush(int color);
		/// <summary>
		/// The GetObject overloads read a GDI object's description. The nint form fills a raw
		/// buffer of size bytes; the log-font forms let the marshaler copy a font description back
		/// into a managed object or ref struct. In every form, size must equal the marshaled size
		/// of the target type.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetObject", CharSet = CharSet.Auto)]
		public static extern int GetObject(nint hgdiobj, int size, nint buffer);
		/// <summary>
		/// LogFontAnsi is a class, so it already goes to native code as a pointer; [In] [Out] makes
		/// the fields native code fills come back into the object.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetObject", CharSet = CharSet.Auto)]
		public static extern int GetObject(nint hgdiobj, int size, [In] [Out] LogFontAnsi logFont);
		[DllImport("Gdi32.DLL", EntryPoint = "GetObject", CharSet = CharSet.Auto)]
		public static extern int GetObject(nint hgdiobj, int size, ref LogFontUnicode logFont);
		/// <summary>
		/// CreateFontIndirect builds a font from a LogFontUnicode. Its 32 FaceNameChar fields hold
		/// the face name, which must end with a null character within those 32 slots.
		/// </summary>
		[DllImport("Gdi32.dll", EntryPoint = "CreateFontIndirect", CharSet = CharSet.Auto)]
		public static extern nint CreateFontIndirect(ref LogFontUnicode logFont);
		[DllImport("Gdi32.DLL", EntryPoint = "PtInRegion", CharSet = CharSet.Auto)]
		public static extern bool PtInRegion(nint hrgn, int x, int y);
		/// <summary>
		/// SetBkMode returns the previous background mode, as SetROP2 and SetTextAlign return
		/// theirs, so the DC can be handed back unchanged.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetBkMode", CharSet = CharSet.Auto)]
		public static extern int GetBkMode(nint hdc);
		[DllImport("Gdi32.DLL", EntryPoint = "SetBkMode", CharSet = CharSet.Auto)]
		public static extern int SetBkMode(nint hdc, int mode);
		/// <summary>
		/// SelectObject returns the object it replaced. That object must be selected back before a
		/// created pen, brush or font is deleted, because an object still selected into a DC is not
		/// freed.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "SelectObject", CharSet = CharSet.Auto)]
		public static extern nint SelectObject(nint hdc, nint hgdiobj);
		/// <summary>
		/// GetCurrentObject returns the object of the given ObjectTypes kind that is currently
		/// selected, without changing the selection.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetCurrentObject", CharSet = CharSet.Auto)]
		public static extern nint GetCurrentObject(nint hdc, uint objectType);
		/// <summary>
		/// These SendMessage overloads pass MenuItemInfo and ClipboardData by ref, so the receiver
		/// reads, and may write, those structs in the caller's memory for the duration of the call.
		/// </summary>
		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern nint SendMessage(nint hWnd, uint msg, nint wParam, ref MenuItemInfo lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern nint SendMessage(nint hWnd, uint msg, nint wParam, ref ClipboardData lParam);
		/// <summary>
		/// GetDC pairs with ReleaseDC on the same window handle. Skipping ReleaseDC keeps a shared
		/// DC checked out.
		/// </summary>
		[DllImport("user32.DLL", EntryPoint = "GetDC", CharSet = CharSet.Auto)]
		public static extern nint GetDC(nint hWnd);
		[DllImport("user32.DLL", EntryPoint = "ReleaseDC", CharSet = CharSet.Auto)]
		public static extern int ReleaseDC(nint hWnd, nint hDC);
		/// <summary>
		/// GetTextMetrics and TextMetricInfo both use CharSet.Auto, so the four char fields have
		/// the width the bound export writes. Changing the charset on only one side would shift
		/// every field after those chars.
		/// </summary>
		[DllImport("Gdi32.dll", EntryPoint = "GetTextMetrics", CharSet = CharSet.Auto)]
		public static extern bool GetTextMetrics(nint hDC, ref TextMetricInfo metrics);
		/// <summary>
		/// GetTextExtentExPoint reports through fit how many characters fit within maxExtent, and
		/// through dx the running extent after each character. Either pointer may be null, and dx
		/// must have room for count entries.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetTextExtentExPoint", CharSet = CharSet.Auto)]
		public static extern unsafe bool GetTextExtentExPoint(nint hdc, string text, int count, int maxExtent, int* fit, int* dx, ref System.Drawing.Size size);
		/// <summary>
		/// GetOutlineTextMetrics returns the number of bytes written, or 0 on failure.
		/// FillOutlineMetrics below supplies the size and turns the result into a bool.
		/// </summary>
		[DllImport("gdi32.DLL", EntryPoint = "GetOutlineTextMetrics", CharSet = CharSet.Auto)]
		public static extern uint GetOutlineTextMetrics(nint hdc, uint size, ref OutlineMetricInfo metrics);
		/// <summary>
		/// IsValidURL returns an HRESULT: 0 (HResults.Ok) when the URL is valid and 1
		/// (HResults.False) when it is not.
		/// </summary>
		[DllImport("Urlmon.dll", EntryPoint = "IsValidURL", CharSet = CharSet.Auto)]
		public static extern int IsValidURL(nint bindContext, string url, uint reserved);
		/// <summary>
		/// CopyEnhMetaFile duplicates a metafile into a file, or into memory when fileName is null.
		/// The copy is a separate handle, freed with DeleteEnhMetaFile.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CopyEnhMetaFile", CharSet = CharSet.Auto)]
		public static extern nint CopyEnhMetaFile(nint hemf, string fileName);
		/// <summary>
		/// The SetWindowLong overloads share one export. The int form changes styles or ids, the
		/// nint form stores pointer-sized data, and the WindowProc form installs a managed window
		/// procedure. With WindowLongIndexes.WndProc the call returns the previous procedure, which
		/// must be kept and passed to CallWindowProc for messages the new procedure does not handle
		/// itself.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
		public static extern int SetWindowLong(nint hWnd, int index, int newLong);
		[DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
		public static extern nint SetWindowLong(nint hWnd, int index, nint newLong);
		/// <summary>
		/// Native code keeps only a function pointer to the delegate passed here and the garbage
		/// collector does not see it. The caller has to hold the delegate in a field for as long as
		/// it stays installed.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
		public static extern nint SetWindowLong(nint hWnd, int index, WindowProc newProc);
		/// <summary>
		/// After a successful SetWindowRgn the system owns the region and deletes it later, so the
		/// caller must not use or delete that handle afterwards.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowRgn", CharSet = CharSet.Auto)]
		public static extern int SetWindowRgn(nint hWnd, nint hRgn, bool redraw);
		/// <summary>
		/// CallWindowProc hands a message to the procedure that SetWindowLong returned as the
		/// previous one, so default handling keeps running under a subclassed window.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "CallWindowProc", CharSet = CharSet.Auto)]
		public static extern int CallWindowProc(nint prevProc, nint hWnd, uint msg, nint wParam, nint lParam);
		/// <summary>
		/// CreateILockBytesOnHGlobal creates a memory-backed byte array, allocating a new global
		/// block when hGlobal is zero, and returns its interface pointer through lockBytes. That
		/// pointer then goes to StgCreateDocfileOnILockBytes, which builds a compound storage on it
		/// and returns it through storage. Both return HRESULTs, with 0 meaning success.
		/// </summary>
		[DllImport("ole32.dll", EntryPoint = "CreateILockBytesOnHGlobal", CharSet = CharSet.Auto)]
		public static extern int CreateILockBytesOnHGlobal(nint hGlobal, bool deleteOnRelease, ref nint lockBytes);
		[DllImport("ole32.dll", EntryPoint = "StgCreateDocfileOnILockBytes", CharSet = CharSet.Auto)]
		public static extern int StgCreateDocfileOnILockBytes(nint lockBytes, uint mode, uint reserved, ref nint storage);
		/// <summary>
		/// After DragAcceptFiles with true, the window receives WindowMessages.DropFiles (563) when
		/// files are dropped on it. Passing false stops this.
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "DragAcceptFiles", CharSet = CharSet.Auto)]
		public static extern void DragAcceptFiles(nint hWnd, bool accept);
		/// <summary>
		/// ScrollWindowEx moves client pixels by dx and dy. The scroll and clip rectangles limit
		/// what moves, and update receives the area uncovered by the move.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "ScrollWindowEx")]
		public static extern int ScrollWindowEx(nint hWnd, int dx, int dy, ref BoundsRect scroll, ref BoundsRect clip, nint hrgnUpdate, ref BoundsRect update, int flags);
		/// <summary>
		/// SetROP2 sets how pen strokes and brush interiors mix with the existing pixels, and
		/// returns the previous mode. An XOR-style mode lets a line drawn twice erase itself.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SetROP2")]
		public static extern int SetROP2(nint hdc, int mode);
		[DllImport("gdi32.dll", EntryPoint = "FillRgn")]
		public static extern bool FillRgn(nint hDC, nint hRgn, nint hBrush);
		/// <summary>
		/// AddFontMemResourceEx installs the fonts in a memory block for this process only and
		/// reports in fontCount how many it added. The returned handle must be kept and later
		/// passed to RemoveFontMemResourceEx to uninstall them.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "AddFontMemResourceEx")]
		public static extern nint AddFontMemResourceEx(nint font, int size, nint reserved, ref int fontCount);
		[DllImport("gdi32.dll", EntryPoint = "RemoveFontMemResourceEx")]
		public static extern bool RemoveFontMemResourceEx(nint handle);
		/// <summary>
		/// AddFontResource adds a font file to the system font table and returns how many fonts it
		/// added, 0 on failure. RemoveFontResource takes the same file name to remove them.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "AddFontResource", CharSet = CharSet.Auto)]
		public static extern int AddFontResource(string fileName);
		[DllImport("gdi32.dll", EntryPoint = "RemoveFontResource")]
		public static extern bool RemoveFontResource(string fileName);
		/// <summary>
		/// ChangeDisplaySettings returns one of the DisplayChangeResults codes. DevModeAnsi is
		/// passed by ref, and the system reads the members named by its Fields mask.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "ChangeDisplaySettings", CharSet = CharSet.Auto)]
		public static extern int ChangeDisplaySettings(ref DevModeAnsi devMode, uint flags);
		/// <summary>
		/// CreateCompatibleDC creates a memory DC. Unlike a DC from GetDC, it is freed with
		/// DeleteDC, as is an information context from CreateIC.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", CharSet = CharSet.Auto)]
		public static extern nint CreateCompatibleDC(nint hdc);
		/// <summary>
		/// UpdateLayeredWindow copies from hdcSrc at pointSrc to the screen at pointDst. The X and
		/// Y of size give the width and height. colorKey and blend are applied according to the
		/// LayeredWindowFlags bits in flags, and the window needs the WindowExStyles.Layered style.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "UpdateLayeredWindow", CharSet = CharSet.Auto)]
		internal static extern bool UpdateLayeredWindow(nint hWnd, nint hdcDst, ref PointInt pointDst, ref OffsetPoint size, nint hdcSrc, ref PointInt pointSrc, int colorKey, ref PackedColor blend, int flags);
		[DllImport("gdi32.dll", EntryPoint = "DeleteDC", CharSet = CharSet.Auto)]
		public static extern nint DeleteDC(nint hdc);
		[DllImport("gdi32.dll", EntryPoint = "CreateIC", CharSet = CharSet.Auto)]
		public static extern nint CreateIC(string driver, string device, nint output, nint devMode);
		/// <summary>
		/// GetDeviceCaps returns one capability value per call, chosen by index, for the device
		/// behind hDC.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "GetDeviceCaps", CharSet = CharSet.Auto)]
		public static extern int GetDeviceCaps(nint hDC, int index);
		[DllImport("gdi32.dll", EntryPoint = "DeleteEnhMetaFile")]
		public static extern bool DeleteEnhMetaFile(nint hemf);
		/// <summary>
		/// GetEnhMetaFileBits copies a metafile's bytes. With size 0 and no buffer it returns the
		/// byte count needed, and a second call with a buffer of that size fills it.
		/// SetEnhMetaFileBits goes the other way and creates a new metafile handle from such bytes.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetEnhMetaFileBits", CharSet = CharSet.Auto)]
		public static extern uint GetEnhMetaFileBits(nint hemf, uint size, byte[] buffer);
		[DllImport("gdi32.dll", EntryPoint = "GetEnhMetaFileBits", CharSet = CharSet.Auto)]
		public static extern uint GetEnhMetaFileBits(nint hemf, uint size, nint buffer);
		[DllImport("gdi32.dll", EntryPoint = "SetEnhMetaFileBits", CharSet = CharSet.Auto)]
		public static extern nint SetEnhMetaFileBits(uint size, byte[] data);
		/// <summary>
		/// Private import of the C runtime's _controlfp, reached only through ResetFpuControl. It
		/// sets the floating-point control word bits selected by mask and returns the resulting
		/// control word.
		/// </summary>
		[DllImport("msvcrt.dll", EntryPoint = "_controlfp")]
		private static extern int ControlFp(int newControl, int mask);
		/// <summary>
		/// DeleteObject frees a pen, brush, font, bitmap or region and returns nonzero on success.
		/// An object still selected into a DC is not freed.
		/// </summary>
		[DllImport("Gdi32.DLL", EntryPoint = "DeleteObject", CharSet = CharSet.Auto)]
		public static extern nint DeleteObject(nint hObject);
		/// <summary>
		/// This overload passes the LogFontAnsi class as a pointer to its marshaled copy. Unlike
		/// the GetObject overload, nothing is copied back.
		/// </summary>
		[DllImport("Gdi32.dll", EntryPoint = "CreateFontIndirect", CharSet = CharSet.Auto)]
		public static extern nint CreateFontIndirect(LogFontAnsi logFont);
		[DllImport("Kernel32.dll", EntryPoint = "GetLocaleInfo", CharSet = CharSet.Auto)]
		public static extern int GetLocaleInfo(uint locale, uint type, string data, int length);
		/// <summary>
		/// EnumPrinters uses a two-call pattern. A call with bufferSize 0 fails and writes the byte
		/// count to allocate into needed; a second call with a buffer of that size fills it with
		/// returned entries of the structure chosen by level.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint = "EnumPrinters", CharSet = CharSet.Auto)]
		public static extern bool EnumPrinters(int flags, string name, int level, nint buffer, int bufferSize, out int needed, out int returned);

		/// <summary>
		/// Returns the locale string for a locale and LCTYPE by calling GetLocaleInfo twice, once
		/// to size the buffer and once to fill it, and returns an empty string whenever either call
		/// reports 0. Example: if the sizing call returns 4, a 4-char array receives three
		/// characters and a null, and the result is those 3 characters.
		/// </summary>
		public static unsafe string GetLocaleString(uint locale, uint type)
		{
			// first, gets buffer size for LCTYPE
			int length = GetLocaleInfo(locale, type, (char*)null, 0);
			// A positive length is required before allocating, because an empty array has no
			// element 0 for the fixed statement below to pin.
			if (length > 0)
			{
				char[] buffer = new char[length];
				// fixed pins the array so the garbage collector cannot move it while native code
				// writes into it. The pointer is valid only inside this block.
				fixed (char* data = &buffer[0])
				{
					// The second call returns the number of characters written, counting the null,
					// or 0 on failure.
					length = GetLocaleInfo(locale, type, data, length);
				}
				// A zero from the second call skips string building and falls through to the empty
				// result at the end.
				if (length > 0)
				{
					// strip termination null
					string text = new string(buffer).TrimEnd(new char[1]);
					// TrimEnd removes every trailing null, not just one, so a result made only of
					// nulls becomes empty here.
					if (text.Length == 0)
						return string.Empty;
					return text;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Passes the marshaled size of OutlineMetricInfo as the buffer size, so native code writes
		/// no more bytes than the struct holds. The nonzero byte count returned on success becomes
		/// true, and 0 becomes false.
		/// </summary>
		public static bool FillOutlineMetrics(nint hdc, ref OutlineMetricInfo metrics)
		{
			return GetOutlineTextMetrics(hdc, (uint)Marshal.SizeOf((object)metrics), ref metrics) != 0;
		}

		//r, g, b
		public static int ColorToRgb(System.Drawing.Color color)
		{
			// Builds the 0x00BBGGRR color layout GDI uses: red in the low byte, green shifted up 8
			// bits, blue up 16, and alpha dropped. Example: R 0x12, G 0x34, B 0x56 gives 0x563412.
			return color.R | color.G << 8 | color.B << 16;
		}

		/// <summary>
		/// Truncates both values to 16 bits, then shifts high up by 10 and ORs in low. This matches
		/// a language identifier, with the primary language in the low bits and the sublanguage
		/// above. Example: PackLow10(LanguageIds.English 9, SubLanguageIds.EnglishUs 1) = 1024 + 9
		/// = 1033. low must stay below 1024 or its bits overlap high's.
		/// </summary>
		public static uint PackLow10(uint low, uint high)
		{
			return (uint)(ushort)high << 10 | (ushort)low;
		}

		/// <summary>
		/// Truncates both values to 16 bits and places high in the upper half and low in the lower
		/// half, the layout of a locale identifier built from a language id and a sort id. Example:
		/// PackLow16(1033, 1) = 65536 + 1033 = 66569, and PackLow16(2048, 0) = 2048.
		/// </summary>
		public static uint PackLow16(uint low, uint high)
		{
			return (uint)(ushort)high << 16 | (ushort)low;
		}

		/// <summary>
		/// Passes a fixed control word and mask to _controlfp and ignores the result.
		/// DeviceContextScope.Dispose calls this, so a using block around a section resets the
		/// floating-point control word when the section ends, including when it exits through an
		/// exception.
		/// </summary>
		internal static void ResetFpuControl()
		{
			ControlFp(524319, 16);
		}

		internal class WindowConstants
		{
			public const uint WindowStyleMask = 1280u;
		}

		/// <summary>
		/// Two ints in sequential order, the point layout that DPtoLP and the metafile record
		/// structs expect. SetFromPoint and CopyToPoint convert to and from System.Drawing.Point;
		/// CopyToPoint takes ref so it writes into the caller's variable rather than into a copy.
		/// </summary>
		internal struct PointValue
		{
			public int X;
			public int Y;

			public void SetFromPoint(System.Drawing.Point point)
			{
				X = point.X;
				Y = point.Y;
			}

			public void CopyToPoint(ref System.Drawing.Point point)
			{
				point.X = X;
				point.Y = Y;
			}
		}

		/// <summary>
		/// Width then Height, the native size layout embedded in EmrRecordAc and EmrRecordAs. The
		/// conversions mirror PointValue's, with CopyToSize writing through ref.
		/// </summary>
		internal struct SizeValue
		{
			public int Width;
			public int Height;

			public void SetFromSize(System.Drawing.Size size)
			{
				Width = size.Width;
				Height = size.Height;
			}

			public void CopyToSize(ref System.Drawing.Size size)
			{
				size.Width = Width;
				size.Height = Height;
			}
		}

		/// <summary>
		/// Same two-int layout as PointInt. UpdateLayeredWindow takes it as its size argument,
		/// where X carries the width and Y the height.
		/// </summary>
		internal struct OffsetPoint
		{
			public int X;
			public int Y;

			public void SetFromPoint(System.Drawing.Point point)
			{
				X = point.X;
				Y = point.Y;
			}
		}

		/// <summary>
		/// The point struct used by Polygon, MoveToEx, ClientToScreen, ScreenToClient and
		/// WindowFromPoint, and embedded in OutlineMetricInfo. CopyFrom copies both coordinates, so
		/// a copy can be assigned into a field in place.
		/// </summary>
		internal struct PointInt
		{
			public int X;
			public int Y;

			public void SetFromPoint(System.Drawing.Point point)
			{
				X = point.X;
				Y = point.Y;
			}

			public void CopyFrom(PointInt point)
			{
				X = point.X;
				Y = point.Y;
			}

			public void CopyToPoint(ref System.Drawing.Point point)
			{
				point.X = X;
				point.Y = Y;
			}
		}

		/// <summary>
		/// Same edge layout as BoundsRect, used inside the metafile and record structs.
		/// CopyToRectangle turns edges into width and height: Left 10, Top 20, Right 30, Bottom 50
		/// becomes X 10, Y 20, Width 20, Height 30. Right and Bottom are exclusive, matching
		/// System.Drawing.Rectangle.
		/// </summary>
		internal struct RectEdges
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public void SetFromRectangle(System.Drawing.Rectangle rc)
			{
				Left = rc.Left;
				Top = rc.Top;
				Right = rc.Right;
				Bottom = rc.Bottom;
			}

			public void CopyToRectangle(ref System.Drawing.Rectangle rc)
			{
				rc.X = Left;
				rc.Y = Top;
				rc.Width = Right - Left;
				rc.Height = Bottom - Top;
			}

			public System.Drawing.Rectangle ToRectangle()
			{
				// Starts from a default Rectangle and fills it through CopyToRectangle, so both
				// conversion paths always give the same result.
				System.Drawing.Rectangle rc = default(System.Drawing.Rectangle);
				CopyToRectangle(ref rc);
				return rc;
			}
		}

		/// <summary>
		/// The rectangle struct passed by ref to most drawing and window calls here. Native code
		/// writes into it in place (GetWindowRect, GetClientRect, DrawText with measuring flags),
		/// so it has to stay a struct with these four int fields in this order.
		/// </summary>
		internal struct BoundsRect
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public BoundsRect(System.Drawing.Rectangle source)
			{
				Left = source.Left;
				Top = source.Top;
				Right = source.Right;
				Bottom = source.Bottom;
			}

			/// <summary>
			/// Builds edges from a position and a size. Example: (5, 5, 10, 20) gives Left 5, Top
			/// 5, Right 15, Bottom 25. A negative width makes Right less than Left, and Width then
			/// reports that negative value.
			/// </summary>
			public BoundsRect(int x, int y, int width, int height)
			{
				Left = x;
				Top = y;
				Right = Left + width;
				Bottom = Top + height;
			}

			/// <summary>
			/// Width and Height are computed on every read, so they follow any later change to the
			/// edges.
			/// </summary>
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

			public void SetFromRectangle(System.Drawing.Rectangle rc)
			{
				Left = rc.Left;
				Top = rc.Top;
				Right = rc.Right;
				Bottom = rc.Bottom;
			}

			public void CopyFrom(BoundsRect rc)
			{
				Left = rc.Left;
				Top = rc.Top;
				Right = rc.Right;
				Bottom = rc.Bottom;
			}

			public void CopyToRectangle(ref System.Drawing.Rectangle rc)
			{
				rc.X = Left;
				rc.Y = Top;
				rc.Width = Right - Left;
				rc.Height = Bottom - Top;
			}

			/// <summary>
			/// Moves each edge outward, so the size grows by twice the amount on each axis.
			/// Example: (0, 0, 10, 10) inflated by (2, 3) becomes (-2, -3, 12, 13), width 14 and
			/// height 16. Negative values shrink it, and nothing stops Right from passing Left.
			/// </summary>
			public void Inflate(int dw, int dh)
			{
				Left -= dw;
				Top -= dh;
				Right += dw;
				Bottom += dh;
			}

			/// <summary>
			/// Shifts all four edges by the same amounts, so position changes and size does not.
			/// </summary>
			public void Offset(int dx, int dy)
			{
				Left += dx;
				Top += dy;
				Right += dx;
				Bottom += dy;
			}

			/// <summary>
			/// Builds through the Width and Height properties, giving the same result as
			/// CopyToRectangle.
			/// </summary>
			public System.Drawing.Rectangle ToRectangle()
			{
				return new System.Drawing.Rectangle(Left, Top, Width, Height);
			}

			/// <summary>
			/// Starts from default so every field has a value before SetFromRectangle overwrites
			/// all four edges.
			/// </summary>
			public static BoundsRect FromRectangle(System.Drawing.Rectangle rc)
			{
				BoundsRect winRC = default(BoundsRect);
				winRC.SetFromRectangle(rc);
				return winRC;
			}
		}

		/// <summary>
		/// Ten classification bytes laid out as separate fields rather than an array. This keeps
		/// the struct blittable and lets it sit inline at its native offset inside
		/// OutlineMetricInfo, TextMetricsSet and DevModeUnicode. CopyFrom copies all ten.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal struct FontClassification
		{
			public byte Panose0;
			public byte Panose1;
			public byte Panose2;
			public byte Panose3;
			public byte Panose4;
			public byte Panose5;
			public byte Panose6;
			public byte Panose7;
			public byte Panose8;
			public byte Panose9;

			public void CopyFrom(FontClassification source)
			{
				Panose0 = source.Panose0;
				Panose1 = source.Panose1;
				Panose2 = source.Panose2;
				Panose3 = source.Panose3;
				Panose4 = source.Panose4;
				Panose5 = source.Panose5;
				Panose6 = source.Panose6;
				Panose7 = source.Panose7;
				Panose8 = source.Panose8;
				Panose9 = source.Panose9;
			}
		}

		/// <summary>
		/// Field order and types mirror the text metrics structure filled by GetTextMetrics. The
		/// five trailing bytes follow the four chars directly, and any field added here shifts what
		/// the native call writes. CopyFrom copies each field by name, so it has to be extended
		/// whenever a field is added.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public struct TextMetricInfo
		{
			public int Height;
			public int Ascent;
			public int Descent;
			public int InternalLeading;
			public int ExternalLeading;
			public int AveCharWidth;
			public int MaxCharWidth;
			public int Weight;
			public int Overhang;
			public int DigitizedAspectX;
			public int DigitizedAspectY;
			public char FirstChar;
			public char LastChar;
			public char DefaultChar;
			public char BreakChar;
			public byte Italic;
			public byte Underlined;
			public byte StruckOut;
			public byte PitchAndFamily;
			public byte CharSet;

			public void CopyFrom(TextMetricInfo tm)
			{
				Height = tm.Height;
				Ascent = tm.Ascent;
				Descent = tm.Descent;
				InternalLeading = tm.InternalLeading;
				ExternalLeading = tm.ExternalLeading;
				AveCharWidth = tm.AveCharWidth;
				MaxCharWidth = tm.MaxCharWidth;
				Weight = tm.Weight;
				Overhang = tm.Overhang;
				DigitizedAspectX = tm.DigitizedAspectX;
				DigitizedAspectY = tm.DigitizedAspectY;
				FirstChar = tm.FirstChar;
				LastChar = tm.LastChar;
				DefaultChar = tm.DefaultChar;
				BreakChar = tm.BreakChar;
				Italic = tm.Italic;
				Underlined = tm.Underlined;
				StruckOut = tm.StruckOut;
				PitchAndFamily = tm.PitchAndFamily;
				CharSet = tm.CharSet;
			}
		}

		/// <summary>
		/// OUTLINETEXTMETRIC.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct OutlineMetricInfo
		{
			public uint Size;
			public TextMetricInfo TextMetrics;
			/// <summary>
			/// Filler keeps PanoseNumber at its native offset right after TextMetrics; removing it
			/// would shift PanoseNumber and the fields that follow.
			/// </summary>
			public byte Filler;
			public FontClassification PanoseNumber;
			public uint Selection;
			public uint Type;
			public int CharSlopeRise;
			public int CharSlopeRun;
			public int ItalicAngle;
			public uint EmSquare;
			public int Ascent;
			public int Descent;
			public uint LineGap;
			public uint CapEmHeight;
			public uint XHeight;
			public BoundsRect ClientRect;
			public int MacAscent;
			public int MacDescent;
			public uint MacLineGap;
			public uint MinimumPpem;
			public PointInt PointA;
			public PointInt PointB;
			public PointInt PointC;
			public PointInt PointD;
			public uint StrikeoutSize;
			public int StrikeoutPosition;
			public int UnderscoreSize;
			public int UnderscorePosition;
			/// <summary>
			/// In the native outline metrics layout, these four slots hold byte offsets from the
			/// start of the returned buffer to the name strings, not string pointers.
			/// </summary>
			public nint FamilyNameOffset;
			public nint FaceNameOffset;
			public nint StyleNameOffset;
			public nint FullNameOffset;

			/// <summary>
			/// Copies nested structs through their own CopyFrom calls. This works only because
			/// TextMetrics, PanoseNumber, ClientRect and PointA through PointD are fields, so each
			/// call mutates this instance's storage. If any became a property, the call would
			/// change a temporary copy and the data would be lost.
			/// </summary>
			public void CopyFrom(OutlineMetricInfo source)
			{
				Size = source.Size;
				TextMetrics.CopyFrom(source.TextMetrics);
				Filler = source.Filler;
				PanoseNumber.CopyFrom(source.PanoseNumber);
				Selection = source.Selection;
				Type = source.Type;
				CharSlopeRise = source.CharSlopeRise;
				CharSlopeRun = source.CharSlopeRun;
				ItalicAngle = source.ItalicAngle;
				EmSquare = source.EmSquare;
				Ascent = source.Ascent;
				Descent = source.Descent;
				LineGap = source.LineGap;
				CapEmHeight = source.CapEmHeight;
				XHeight = source.XHeight;
				ClientRect.CopyFrom(source.ClientRect);
				MacAscent = source.MacAscent;
				MacDescent = source.MacDescent;
				MacLineGap = source.MacLineGap;
				MinimumPpem = source.MinimumPpem;
				PointA.CopyFrom(source.PointA);
				PointB.CopyFrom(source.PointB);
				PointC.CopyFrom(source.PointC);
				PointD.CopyFrom(source.PointD);
				StrikeoutSize = source.StrikeoutSize;
				StrikeoutPosition = source.StrikeoutPosition;
				UnderscoreSize = source.UnderscoreSize;
				UnderscorePosition = source.UnderscorePosition;
				FamilyNameOffset = source.FamilyNameOffset;
				FaceNameOffset = source.FaceNameOffset;
				StyleNameOffset = source.StyleNameOffset;
				FullNameOffset = source.FullNameOffset;
			}
		}

		/// <summary>
		/// Pack = 4 fixes the native offsets. On 64-bit they are Handle 0, Flags 8 and Callback 12,
		/// with no padding before the callback; on 32-bit they are 0, 4 and 8. Being a class, it
		/// reaches the SendMessage overload as a pointer to a native copy of these fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		internal class ProcHolder
		{
			public nint Handle = IntPtr.Zero;
			public uint Flags = 0;// returned data amount
			/// <summary>
			/// The delegate is marshaled as a function pointer, so the caller must keep it
			/// referenced for as long as the receiver can still call it.
			/// </summary>
			public StreamWriteProc Callback = null; // callback function
		}

		/// <summary>
		/// Results of the NcHitTest message. Some names alias one value: GrowBox and Size are 4,
		/// Reduce equals MinButton (8), Zoom equals MaxButton (9). SizeFirst and SizeLast bound the
		/// eight border codes from Left (10) to BottomRight (17), so code &gt;= SizeFirst
		/// &amp;&amp; code &lt;= SizeLast detects a resize hit. Error and Transparent are negative.
		/// </summary>
		internal class HitTestCodes
		{
			public const int Error = -2;
			public const int Transparent = -1;
			public const int Nowhere = 0;
			public const int Client = 1;
			public const int Caption = 2;
			public const int SysMenu = 3;
			public const int GrowBox = 4;
			public const int Size = 4;
			public const int Menu = 5;
			public const int HScroll = 6;
			public const int VScroll = 7;
			public const int MinButton = 8;
			public const int MaxButton = 9;
			public const int Left = 10;
			public const int Right = 11;
			public const int Top = 12;
			public const int TopLeft = 13;
			public const int TopRight = 14;
			public const int Bottom = 15;
			public const int BottomLeft = 16;
			public const int BottomRight = 17;
			public const int Border = 18;
			public const int Reduce = 8;
			public const int Zoom = 9;
			public const int SizeFirst = 10;
			public const int SizeLast = 17;
		}

		/// <summary>
		/// Bits ORed together for AnimateWindow's flags, which take a uint, so they are cast when
		/// passed. The four direction bits are 1, 2, 4 and 8. Center, Slide and Blend are higher
		/// bits, and Hide (65536) hides the window instead of showing it. Example: Blend | Hide =
		/// 524288 + 65536 = 589824.
		/// </summary>
		internal class AnimateWindowFlags
		{
			public const int HorPositive = 1;
			public const int HorNegative = 2;
			public const int VerPositive = 4;
			public const int VerNegative = 8;
			public const int Center = 16;
			public const int Hide = 65536;
			public const int Activate = 131072;
			public const int Slide = 262144;
			public const int Blend = 524288;
		}

		/// <summary>
		/// Virtual-key codes as used by GetKeyState, ToUnicodeEx and key messages. Several names
		/// share a code: Kana, Hangeul and Hangul are 21, Hanja and Kanji are 25, OemNecEqual and
		/// OemFjJisho are 146. A switch can therefore list only one name of each group. Digit and
		/// letter keys use their uppercase character codes, '0' being 48 and 'A' 65.
		/// </summary>
		internal class VirtualKeys
		{
			public const int LButton = 1;
			public const int RButton = 2;
			public const int Cancel = 3;
			public const int MButton = 4;
			public const int XButton1 = 5;
			public const int XButton2 = 6;
			public const int Back = 8;
			public const int Tab = 9;
			public const int Clear = 12;
			public const int Return = 13;
			public const int Shift = 16;
			public const int Control = 17;
			public const int Menu = 18;
			public const int Pause = 19;
			public const int Capital = 20;
			public const int Kana = 21;
			public const int Hangeul = 21;
			public const int Hangul = 21;
			public const int Junja = 23;
			public const int Final = 24;
			public const int Hanja = 25;
			public const int Kanji = 25;
			public const int Escape = 27;
			public const int Convert = 28;
			public const int NonConvert = 29;
			public const int Accept = 30;
			public const int ModeChange = 31;
			public const int Space = 32;
			public const int Prior = 33;
			public const int Next = 34;
			public const int End = 35;
			public const int Home = 36;
			public const int Left = 37;
			public const int Up = 38;
			public const int Right = 39;
			public const int Down = 40;
			public const int Select = 41;
			public const int Print = 42;
			public const int Execute = 43;
			public const int Snapshot = 44;
			public const int Insert = 45;
			public const int Delete = 46;
			public const int Help = 47;
			public const int LWin = 91;
			public const int RWin = 92;
			public const int Apps = 93;
			public const int Sleep = 95;
			/// <summary>
			/// NumPad0 to NumPad9 run contiguously from 96 to 105, so NumPad0 + n is the key for
			/// digit n. F1 to F24 likewise run from 112 to 135.
			/// </summary>
			public const int NumPad0 = 96;
			public const int NumPad1 = 97;
			public const int NumPad2 = 98;
			public const int NumPad3 = 99;
			public const int NumPad4 = 100;
			public const int NumPad5 = 101;
			public const int NumPad6 = 102;
			public const int NumPad7 = 103;
			public const int NumPad8 = 104;
			public const int NumPad9 = 105;
			public const int Multiply = 106;
			public const int Add = 107;
			public const int Separator = 108;
			public const int Subtract = 109;
			public const int Decimal = 110;
			public const int Divide = 111;
			public const int F1 = 112;
			public const int F2 = 113;
			public const int F3 = 114;
			public const int F4 = 115;
			public const int F5 = 116;
			public const int F6 = 117;
			public const int F7 = 118;
			public const int F8 = 119;
			public const int F9 = 120;
			public const int F10 = 121;
			public const int F11 = 122;
			public const int F12 = 123;
			public const int F13 = 124;
			public const int F14 = 125;
			public const int F15 = 126;
			public const int F16 = 127;
			public const int F17 = 128;
			public const int F18 = 129;
			public const int F19 = 130;
			public const int F20 = 131;
			public const int F21 = 132;
			public const int F22 = 133;
			public const int F23 = 134;
			public const int F24 = 135;
			public const int NumLock = 144;
			public const int Scroll = 145;
			public const int OemNecEqual = 146;
			public const int OemFjJisho = 146;
			public const int OemFjMasshou = 147;
			public const int OemFjTouroku = 148;
			public const int OemFjLoya = 149;
			public const int OemFjRoya = 150;
			/// <summary>
			/// The left and right variants (160 to 165) identify a specific key, while Shift,
			/// Control and Menu (16, 17, 18) match either side.
			/// </summary>
			public const int LShift = 160;
			public const int RShift = 161;
			public const int LControl = 162;
			public const int RControl = 163;
			public const int LMenu = 164;
			public const int RMenu = 165;
			public const int BrowserBack = 166;
			public const int BrowserForward = 167;
			public const int BrowserRefresh = 168;
			public const int BrowserStop = 169;
			public const int BrowserSearch = 170;
			public const int BrowserFavorites = 171;
			public const int BrowserHome = 172;
			public const int VolumeMute = 173;
			public const int VolumeDown = 174;
			public const int VolumeUp = 175;
			public const int MediaNextTrack = 176;
			public const int MediaPrevTrack = 177;
			public const int MediaStop = 178;
			public const int MediaPlayPause = 179;
			public const int LaunchMail = 180;
			public const int LaunchMediaSelect = 181;
			public const int LaunchApp1 = 182;
			public const int LaunchApp2 = 183;
			public const int Oem1 = 186;
			public const int OemPlus = 187;
			public const int OemComma = 188;
			public const int OemMinus = 189;
			public const int OemPeriod = 190;
			public const int Oem2 = 191;
			public const int Oem3 = 192;
			public const int Oem4 = 219;
			public const int Oem5 = 220;
			public const int Oem6 = 221;
			public const int Oem7 = 222;
			public const int Oem8 = 223;
			public const int OemAx = 225;
			public const int Oem102 = 226;
			public const int IcoHelp = 227;
			public const int Ico00 = 228;
			public const int ProcessKey = 229;
			public const int IcoClear = 230;
			public const int Packet = 231;
			public const int OemReset = 233;
			public const int OemJump = 234;
			public const int OemPa1 = 235;
			public const int OemPa2 = 236;
			public const int OemPa3 = 237;
			public const int OemWsCtrl = 238;
			public const int OemCuSel = 239;
			public const int OemAttn = 240;
			public const int OemFinish = 241;
			public const int OemCopy = 242;
			public const int OemAuto = 243;
			public const int OemEnlw = 244;
			public const int OemBackTab = 245;
			public const int Attn = 246;
			public const int CrSel = 247;
			public const int ExSel = 248;
			public const int ErEof = 249;
			public const int Play = 250;
			public const int Zoom = 251;
			public const int NoName = 252;
			public const int Pa1 = 253;
			public const int OemClear = 254;
		}

		internal class WindowStyleValues
		{
			public const int Value = 2048;
		}

		internal class RegistryLimits
		{
			public const long Value1 = 32738L;
			public const long Value2 = 32739L;
			public const long Value3 = 32760L;
		}

		/// <summary>
		/// wParam values of the SysCommand message, each a multiple of 16 from 61440 upward; for
		/// example, Close is 61440 + 96. Win32 uses the low four bits of that wParam internally, so
		/// incoming values are compared after masking with 0xFFF0.
		/// </summary>
		internal class SystemCommands
		{
			public const int Size = 61440;
			public const int Move = 61456;
			public const int Minimize = 61472;
			public const int Maximize = 61488;
			public const int NextWindow = 61504;
			public const int PrevWindow = 61520;
			public const int Close = 61536;
			public const int Restore = 61728;
		}

		/// <summary>
		/// Menu item flags. String and Enabled are both 0, meaning the absence of other bits, so
		/// they cannot be tested with &amp;. Grayed (1) and Disabled (2) are separate bits, and the
		/// remaining flags combine with |, for example Popup | Checked = 24.
		/// </summary>
		internal class MenuItemFlags
		{
			public const int String = 0;
			public const int Enabled = 0;
			public const int Grayed = 1;
			public const int Disabled = 2;
			public const int Bitmap = 4;
			public const int Checked = 8;
			public const int Popup = 16;
			public const int MenuBarBreak = 32;
			public const int MenuBreak = 64;
			public const int Hilite = 128;
			public const int OwnerDraw = 256;
			public const int UseCheckBitmaps = 512;
			public const int ByPosition = 1024;
			public const int Separator = 2048;
			public const int Default = 4096;
			public const int Extra1 = 1048576;
			public const int Extra2 = 2097152;
			public const int SysMenu = 8192;
			public const int Help = 16384;
			public const int MouseSelect = 32768;
			public const int Extra3 = 65536;
			public const int Extra4 = 131072;
			public const int Extra5 = 262144;
		}

		/// <summary>
		/// A subset of WindowMessages with identical values; a change to one of these numbers has
		/// to be made in both tables.
		/// </summary>
		internal class WindowMessageIds
		{
			public const int Paint = 15;
			public const int Close = 16;
			public const int Quit = 18;
			public const int EraseBkgnd = 20;
			public const int SysColorChange = 21;
			public const int TimeChange = 30;
			public const int EndSession = 22;
		}

		/// <summary>
		/// NoSize (1) makes SetWindowPos ignore the cx and cy arguments.
		/// </summary>
		internal class SetWindowPosFlags
		{
			public const int NoSize = 1;
		}

		internal class PenStyles
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
			public const uint Value4 = 8u;
			public const uint Value5 = 32u;
			public const uint Value6 = 3840u;
			public const uint Value7 = 61440u;
		}

		internal class BrushStyles
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
			public const uint Value4 = 8u;
			public const uint Value5 = 16u;
			public const uint Value6 = 2048u;
		}

		internal class RasterOpCodes
		{
			public const uint Value1 = 4096u;
			public const uint Value2 = 4156u;
			public const uint Value3 = 4139u;
		}

		internal class MapModes
		{
			public const uint Value1 = 0u;
			public const uint Value2 = 1u;
		}

		internal class FontWeights
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
		}

		/// <summary>
		/// Value12 repeats Value6's 32 and Value13 repeats Value10's 512. Each pair is
		/// interchangeable and cannot appear as two separate case labels in one switch.
		/// </summary>
		internal class DrawTextFlags
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
			public const uint Value4 = 8u;
			public const uint Value5 = 16u;
			public const uint Value6 = 32u;
			public const uint Value7 = 64u;
			public const uint Value8 = 128u;
			public const uint Value9 = 256u;
			public const uint Value10 = 512u;
			public const uint Value11 = 1024u;
			public const uint Value12 = 32u;
			public const uint Value13 = 512u;
			public const uint Value14 = 8192u;
			public const uint Value15 = 16384u;
		}

		/// <summary>
		/// static readonly rather than const because converting to IntPtr does not produce a
		/// compile-time constant. These are the special hWndInsertAfter values for SetWindowPos.
		/// </summary>
		internal class WindowInsertAfter
		{
			public static readonly nint Top = (IntPtr)0;
			public static readonly nint Bottom = (IntPtr)1;
			public static readonly nint TopMost = (IntPtr)(-1);
			public static readonly nint NoTopMost = (IntPtr)(-2);
		}

		internal class ClipRegionModes
		{
			public const uint Value1 = 262144u;
			public const uint Value2 = 524288u;
			public const uint Value3 = 1048576u;
			public const uint Value4 = 4194304u;
		}

		internal class GdiObjectFlags
		{
			public const uint Value1 = 0u;
			public const uint Value2 = 1u;
			public const uint Value3 = 2u;
			public const uint Value4 = 4u;
			public const uint Value5 = 8u;
			public const uint Value6 = 16u;
			public const uint Value7 = 1073741824u;
			public const uint Value8 = 536870912u;
			public const uint Value9 = 268435456u;
		}

		/// <summary>
		/// Results of ChangeDisplaySettings. Only Successful (0) and Restart (1) are non-negative,
		/// so result &lt; 0 covers every failure code listed here.
		/// </summary>
		internal class DisplayChangeResults
		{
			public const int Successful = 0;
			public const int Restart = 1;
			public const int Failed = -1;
			public const int BadMode = -2;
			public const int NotUpdated = -3;
			public const int BadFlags = -4;
			public const int BadParam = -5;
		}

		/// <summary>
		/// Window message identifiers. KeyFirst to KeyLast (256 to 264) and MouseFirst to MouseLast
		/// (512 to 525) let one range check classify keyboard or mouse messages. WinIniChange and
		/// SettingChange share 26. User (1024) and App (32768) start the private ranges; for
		/// example, User + 5 = 1029 is free for a window class's own messages.
		/// </summary>
		internal class WindowMessages
		{
			public const int Null = 0;
			public const int Create = 1;
			public const int Destroy = 2;
			public const int Move = 3;
			public const int Size = 5;
			public const int Activate = 6;
			public const int SetFocus = 7;
			public const int KillFocus = 8;
			public const int Enable = 10;
			public const int SetRedraw = 11;
			public const int SetText = 12;
			public const int GetText = 13;
			public const int GetTextLength = 14;
			public const int Paint = 15;
			public const int Close = 16;
			public const int QueryEndSession = 17;
			public const int QueryOpen = 19;
			public const int EndSession = 22;
			public const int Quit = 18;
			public const int EraseBkgnd = 20;
			public const int SysColorChange = 21;
			public const int ShowWindow = 24;
			public const int WinIniChange = 26;
			public const int SettingChange = 26;
			public const int DevModeChange = 27;
			public const int ActivateApp = 28;
			public const int FontChange = 29;
			public const int TimeChange = 30;
			public const int CancelMode = 31;
			public const int SetCursor = 32;
			public const int MouseActivate = 33;
			public const int ChildActivate = 34;
			public const int QueueSync = 35;
			public const int GetMinMaxInfo = 36;
			public const int PaintIcon = 38;
			public const int IconEraseBkgnd = 39;
			public const int NextDlgCtl = 40;
			public const int SpoolerStatus = 42;
			public const int DrawItem = 43;
			public const int MeasureItem = 44;
			public const int DeleteItem = 45;
			public const int VKeyToItem = 46;
			public const int CharToItem = 47;
			public const int SetFont = 48;
			public const int GetFont = 49;
			public const int SetHotKey = 50;
			public const int GetHotKey = 51;
			public const int QueryDragIcon = 55;
			public const int CompareItem = 57;
			public const int GetObject = 61;
			public const int Compacting = 65;
			public const int CommNotify = 68;
			public const int WindowPosChanging = 70;
			public const int WindowPosChanged = 71;
			public const int Power = 72;
			public const int CopyData = 74;
			public const int CancelJournal = 75;
			public const int Notify = 78;
			public const int InputLangChangeRequest = 80;
			public const int InputLangChange = 81;
			public const int TCard = 82;
			public const int Help = 83;
			public const int UserChanged = 84;
			public const int NotifyFormat = 85;
			public const int ContextMenu = 123;
			public const int StyleChanging = 124;
			public const int StyleChanged = 125;
			public const int DisplayChange = 126;
			public const int GetIcon = 127;
			public const int SetIcon = 128;
			public const int NcCreate = 129;
			public const int NcDestroy = 130;
			public const int NcCalcSize = 131;
			public const int NcHitTest = 132;
			public const int NcPaint = 133;
			public const int NcActivate = 134;
			public const int GetDlgCode = 135;
			public const int SyncPaint = 136;
			public const int NcMouseMove = 160;
			public const int NcLButtonDown = 161;
			public const int NcLButtonUp = 162;
			public const int NcLButtonDblClk = 163;
			public const int NcRButtonDown = 164;
			public const int NcRButtonUp = 165;
			public const int NcRButtonDblClk = 166;
			public const int NcMButtonDown = 167;
			public const int NcMButtonUp = 168;
			public const int NcMButtonDblClk = 169;
			public const int NcXButtonDown = 171;
			public const int NcXButtonUp = 172;
			public const int NcXButtonDblClk = 173;
			public const int Input = 255;
			public const int KeyFirst = 256;
			public const int KeyDown = 256;
			public const int KeyUp = 257;
			public const int Char = 258;
			public const int DeadChar = 259;
			public const int SysKeyDown = 260;
			public const int SysKeyUp = 261;
			public const int SysChar = 262;
			public const int SysDeadChar = 263;
			public const int KeyLast = 264;
			public const int ImeStartComposition = 269;
			public const int ImeEndComposition = 270;
			public const int ImeComposition = 271;
			public const int ImeKeyLast = 271;
			public const int InitDialog = 272;
			public const int Command = 273;
			public const int SysCommand = 274;
			public const int Timer = 275;
			public const int HScroll = 276;
			public const int VScroll = 277;
			public const int InitMenu = 278;
			public const int InitMenuPopup = 279;
			public const int MenuSelect = 287;
			public const int MenuChar = 288;
			public const int EnterIdle = 289;
			public const int MenuRButtonUp = 290;
			public const int MenuDrag = 291;
			public const int MenuGetObject = 292;
			public const int UnInitMenuPopup = 293;
			public const int MenuCommand = 294;
			public const int ChangeUiState = 295;
			public const int UpdateUiState = 296;
			public const int QueryUiState = 297;
			public const int CtlColorMsgBox = 306;
			public const int CtlColorEdit = 307;
			public const int CtlColorListBox = 308;
			public const int CtlColorBtn = 309;
			public const int CtlColorDlg = 310;
			public const int CtlColorScrollBar = 311;
			public const int CtlColorStatic = 312;
			public const int MouseFirst = 512;
			public const int MouseMove = 512;
			public const int LButtonDown = 513;
			public const int LButtonUp = 514;
			public const int LButtonDblClk = 515;
			public const int RButtonDown = 516;
			public const int RButtonUp = 517;
			public const int RButtonDblClk = 518;
			public const int MButtonDown = 519;
			public const int MButtonUp = 520;
			public const int MButtonDblClk = 521;
			public const int MouseWheel = 522;
			public const int XButtonDown = 523;
			public const int XButtonUp = 524;
			public const int XButtonDblClk = 525;
			public const int MouseLast = 525;
			public const int ParentNotify = 528;
			public const int EnterMenuLoop = 529;
			public const int ExitMenuLoop = 530;
			public const int NextMenu = 531;
			public const int Sizing = 532;
			public const int CaptureChanged = 533;
			public const int Moving = 534;
			public const int PowerBroadcast = 536;
			public const int DeviceChange = 537;
			public const int MdiCreate = 544;
			public const int MdiDestroy = 545;
			public const int MdiActivate = 546;
			public const int MdiRestore = 547;
			public const int MdiNext = 548;
			public const int MdiMaximize = 549;
			public const int MdiTile = 550;
			public const int MdiCascade = 551;
			public const int MdiIconArrange = 552;
			public const int MdiGetActive = 553;
			public const int MdiSetMenu = 560;
			public const int EnterSizeMove = 561;
			public const int ExitSizeMove = 562;
			public const int DropFiles = 563;
			public const int MdiRefreshMenu = 564;
			public const int ImeSetContext = 641;
			public const int ImeNotify = 642;
			public const int ImeControl = 643;
			public const int ImeCompositionFull = 644;
			public const int ImeSelect = 645;
			public const int ImeChar = 646;
			public const int ImeRequest = 648;
			public const int ImeKeyDown = 656;
			public const int ImeKeyUp = 657;
			public const int MouseHover = 673;
			public const int MouseLeave = 675;
			public const int NcMouseHover = 672;
			public const int NcMouseLeave = 674;
			public const int WtsSessionChange = 689;
			public const int Reserved1 = 2;
			public const int Reserved2 = 2;
			public const int Cut = 768;
			public const int Copy = 769;
			public const int Paste = 770;
			public const int Clear = 771;
			public const int Undo = 772;
			public const int RenderFormat = 773;
			public const int RenderAllFormats = 774;
			public const int DestroyClipboard = 775;
			public const int DrawClipboard = 776;
			public const int PaintClipboard = 777;
			public const int VScrollClipboard = 778;
			public const int SizeClipboard = 779;
			public const int AskCbFormatName = 780;
			public const int ChangeCbChain = 781;
			public const int HScrollClipboard = 782;
			public const int QueryNewPalette = 783;
			public const int PaletteIsChanging = 784;
			public const int PaletteChanged = 785;
			public const int HotKey = 786;
			public const int Print = 791;
			public const int PrintClient = 792;
			public const int AppCommand = 793;
			public const int ThemeChanged = 794;
			public const int ClipboardUpdate = 797;
			/// <summary>
			/// First and last pairs that bound blocks of message numbers, for range checks like the
			/// key and mouse ranges above.
			/// </summary>
			public const int HandheldFirst = 856;
			public const int HandheldLast = 863;
			public const int AfxFirst = 864;
			public const int AfxLast = 895;
			public const int PenWinFirst = 896;
			public const int PenWinLast = 911;
			public const int App = 32768;
			public const int User = 1024;
		}

		internal class ErrorCodes
		{
			public const int Value1 = 1081;
			public const int Value2 = 1097;
			public const int Value3 = 1098;
			public const int Value4 = 1092;
			public const int Value5 = 1082;
			public const int Value6 = 1115;
			public const int Value7 = 1116;
			public const int Value8 = 1094;
			public const int Value9 = 1091;
			public const int Value10 = 1226;
			public const int Value11 = 1077;
			public const int Value12 = 204;
			public const int Value13 = 177;
		}

		/// <summary>
		/// Each value from 0 to 8 appears here, most of them under two names, so equal pairs cannot
		/// both be case labels in one switch.
		/// </summary>
		internal class ExtendedPoints
		{
			public const uint Value1 = 0u;
			public const uint Value2 = 0u;
			public const uint Value3 = 1u;
			public const uint Value4 = 1u;
			public const uint Value5 = 2u;
			public const uint Value6 = 2u;
			public const uint Value7 = 3u;
			public const uint Value8 = 3u;
			public const uint Value9 = 4u;
			public const uint Value10 = 5u;
			public const uint Value11 = 6u;
			public const uint Value12 = 6u;
			public const uint Value13 = 7u;
			public const uint Value14 = 7u;
			public const uint Value15 = 8u;
		}

		internal class TextAlignFlags
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 8u;
			public const uint Value3 = 2u;
			public const uint Value4 = 4u;
			public const uint Value5 = 0u;
		}

		internal class SystemColorIds
		{
			public const uint Value1 = 240u;
			public const uint Value2 = 241u;
			public const uint Value3 = 242u;
			public const uint Value4 = 243u;
			public const uint Value5 = 244u;
			public const uint Value6 = 245u;
			public const uint Value7 = 246u;
			public const uint Value8 = 247u;
		}

		internal class StretchModes
		{
			public const uint Value1 = 4u;
			public const uint Value2 = 3u;
			public const uint Value3 = 2u;
			public const uint Value4 = 1u;
			public const uint Value5 = 5u;
		}

		internal class AnimateOptions
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 4u;
			public const uint Value3 = 2u;
		}

		internal class ShowFlagValues
		{
			public const uint Value1 = 8u;
			public const uint Value2 = 4096u;
			public const uint Value3 = 32u;
			public const uint Value4 = 4u;
			public const uint Value5 = 16u;
			public const uint Value6 = 2u;
			public const uint Value7 = 64u;
			public const uint Value8 = 128u;
			public const uint Value9 = 1u;
		}

		internal class FontStyleTags
		{
			public const uint Tag1 = 2290614273u;
			public const uint Tag2 = 2290614274u;
			public const uint Tag3 = 2290614275u;
			public const uint Tag4 = 2290614276u;
			public const int Value5 = 20;
		}

		internal class ColorConstants
		{
			public const uint Color1 = 13369376u;
			public const uint Color2 = 15597702u;
			public const uint Color3 = 8913094u;
			public const uint Color4 = 6684742u;
			public const uint Color5 = 4457256u;
			public const uint Color6 = 3342344u;
			public const uint Color7 = 1114278u;
			public const uint Color8 = 12583114u;
			public const uint Color9 = 12255782u;
			public const uint Color10 = 15728673u;
			public const uint Color11 = 16452105u;
			public const uint Color12 = 5898313u;
			public const uint Color13 = 5570569u;
			public const uint Color14 = 66u;
			public const uint Color15 = 16711778u;
		}

		internal class DeviceCapsIds
		{
			public const int Value1 = 0;
			public const int Value2 = 1;
			public const int Value3 = 1;
			public const int Value4 = 2;
			public const int Value5 = 3;
			public const int Value6 = 3;
			public const int Value7 = 4;
			public const int Value8 = 5;
			public const int Value9 = 6;
			public const int Value10 = 7;
			public const int Value11 = 8;
			public const int Value12 = 9;
			public const int Value13 = 10;
			public const int Value14 = 10;
		}

		internal class FontQualityValues
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
			public const uint Value4 = 8u;
			public const uint Value5 = 16u;
			public const uint Value6 = 32u;
		}

		internal class FontCharsets
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 3u;
			public const uint Value4 = 4u;
			public const uint Value5 = 5u;
		}

		internal class FontPitchValues
		{
			public const uint Value1 = 32768u;
		}

		internal class FontPrecisionValues
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 0u;
			public const uint Value4 = 4u;
		}

		internal class FontOutputFlags
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
			public const uint Value4 = 8u;
			public const uint Value5 = 16u;
			public const uint Value6 = 32u;
			public const uint Value7 = 2147483648u;
			public const uint Value8 = 1073741824u;
			public const uint Value9 = 536870912u;
			public const uint Value10 = 268435456u;
			public const uint Value11 = 134217728u;
		}

		internal class FontClipFlags
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
			public const uint Value4 = 8u;
			public const uint Value5 = 16u;
			public const uint Value6 = 32u;
			public const uint Value7 = 1073741824u;
		}

		internal class FontFamilyIds
		{
			public const uint Value1 = 1u;
		}

		internal class TextMetricFlags
		{
			public const uint Value1 = 0u;
			public const uint Value2 = 1u;
			public const uint Value3 = 0u;
			public const uint Value4 = 2u;
			public const uint Value5 = 6u;
			public const uint Value6 = 0u;
			public const uint Value7 = 8u;
			public const uint Value8 = 24u;
		}

		internal class EnhMetaFileFlags
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 4u;
			public const uint Value4 = 8u;
			public const uint Value5 = 16u;
			public const uint Value6 = 32u;
			public const uint Value7 = 64u;
			public const uint Value8 = 128u;
			public const uint Value9 = 256u;
			public const uint Value10 = 512u;
			public const uint Value11 = 1024u;
			public const uint Value12 = 2097152u;
		}

		internal class SysColorIndexes
		{
			public const uint Value1 = 0u;
			public const uint Value2 = 1u;
			public const uint Value3 = 2u;
			public const uint Value4 = 3u;
			public const uint Value5 = 4u;
			public const uint Value6 = 5u;
			public const uint Value7 = 6u;
		}

		internal class DpiValues
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 3u;
		}

		internal class WindowPositionFlags
		{
			public const uint Value1 = 2u;
			public const uint Value2 = 4u;
			public const uint Value3 = 16u;
			public const uint Value4 = 128u;
			public const uint Value5 = 1024u;
			public const uint Value6 = 2048u;
			public const uint Value7 = 4096u;
			public const uint Value8 = 8192u;
		}

		internal class TimerIds
		{
			public const int Value1 = 2;
			public const int Value2 = 1;
		}

		internal class ScrollBarIds
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 3u;
			public const uint Value4 = 4u;
			public const uint Value5 = 5u;
			public const uint Value6 = 6u;
			public const uint Value7 = 7u;
			public const uint Value8 = 8u;
			public const uint Value9 = 9u;
			public const uint Value10 = 10u;
			public const uint Value11 = 11u;
			public const uint Value12 = 12u;
			public const uint Value13 = 13u;
		}

		/// <summary>
		/// Values for UpdateLayeredWindow's flags. ColorKey makes the colorKey argument count and
		/// Alpha makes the blend argument count.
		/// </summary>
		internal class LayeredWindowFlags
		{
			public const uint ColorKey = 1u;
			public const uint Alpha = 2u;
			public const uint ExNoResize = 8u;
			public const uint Opaque = 4u;
		}

		/// <summary>
		/// Declared as uint, so the failure codes lie above int.MaxValue. Comparing them with an
		/// int HRESULT from the ole32 or urlmon calls needs a cast such as unchecked((uint)hr).
		/// </summary>
		internal class HResults
		{
			public const uint Ok = 0u;
			public const uint False = 1u;
			public const uint NotImplemented = 2147500033u;
			public const uint OutOfMemory = 2147942414u;
			public const uint InvalidArg = 2147942487u;
			public const uint Unexpected = 2147549183u;
		}

		/// <summary>
		/// Window style bits. Caption is Border | DlgFrame (8388608 + 4194304 = 12582912), so
		/// testing it needs (style &amp; Caption) == Caption, because style &amp; Caption is
		/// nonzero when either bit is set. MaximizeBox and TabStop share 65536, and their meaning
		/// depends on whether the window is top-level or a control. Popup is the sign bit,
		/// int.MinValue.
		/// </summary>
		internal class WindowStyles
		{
			public const int Caption = 12582912;
			public const int HScroll = 1048576;
			public const int VScroll = 2097152;
			public const int Border = 8388608;
			public const int DlgFrame = 4194304;
			public const int ThickFrame = 262144;
			public const int ClientEdge = 512;
			public const int MaximizeBox = 65536;
			public const int TabStop = 65536;
			public const int DlgModalFrame = 1;
			public const int MinimizeBox = 131072;
			public const int Child = 1073741824;
			public const int Visible = 268435456;
			public const int Popup = -2147483648;
		}

		/// <summary>
		/// Extended style bits. OverlappedWindow is WindowEdge | ClientEdge = 256 + 512 = 768, and
		/// PaletteWindow is WindowEdge | ToolWindow | TopMost = 256 + 128 + 8 = 392. Left,
		/// LtrReading and RightScrollBar are 0, meaning only that their counterpart bit is absent.
		/// Layered is required before UpdateLayeredWindow works on a window.
		/// </summary>
		internal class WindowExStyles
		{
			public const int DlgModalFrame = 1;
			public const int NoParentNotify = 4;
			public const int TopMost = 8;
			public const int AcceptFiles = 16;
			public const int Transparent = 32;
			public const int MdiChild = 64;
			public const int ToolWindow = 128;
			public const int WindowEdge = 256;
			public const int ClientEdge = 512;
			public const int ContextHelp = 1024;
			public const int Right = 4096;
			public const int Left = 0;
			public const int RtlReading = 8192;
			public const int LtrReading = 0;
			public const int LeftScrollBar = 16384;
			public const int RightScrollBar = 0;
			public const int ControlParent = 65536;
			public const int StaticEdge = 131072;
			public const int AppWindow = 262144;
			public const int OverlappedWindow = 768;
			public const int PaletteWindow = 392;
			public const int Layered = 524288;
			public const int NoInheritLayout = 1048576;
			public const int LayoutRtl = 4194304;
			public const int Composited = 33554432;
			public const int NoActivate = 134217728;
		}

		internal class ClassStyles
		{
			public const int Value1 = 256;
			public const int Value2 = 64;
			public const int Value3 = 4;
			public const int Value4 = 32768;
		}

		internal class StateCodes
		{
			public const uint Value1 = 1u;
			public const uint Value2 = 2u;
			public const uint Value3 = 3u;
			public const uint Value4 = 4u;
			public const uint Value5 = 5u;
		}

		internal class MenuFlags
		{
			public const uint Value1 = 6u;
			public const uint Value2 = 1u;
			public const uint Value3 = 2u;
			public const uint Value4 = 3u;
			public const uint Value5 = 4u;
			public const uint Value6 = 0u;
			public const uint Value7 = 1u;
			public const uint Value8 = 2u;
			public const uint Value9 = 4u;
			public const uint Value10 = 0u;
			public const uint Value11 = 1u;
			public const uint Value12 = 2u;
			public const uint Value13 = 3u;
			public const uint Value14 = 5u;
			public const uint Value15 = 8u;
			public const uint Value16 = 16u;
			public const uint Value17 = 0u;
			public const uint Value18 = 1u;
			public const uint Value19 = 2u;
			public const uint Value20 = 4u;
			public const uint Value21 = 8u;
			public const uint Value22 = 16u;
			public const uint Value23 = 256u;
			public const uint Value24 = 512u;
			public const uint Value25 = 1024u;
			public const uint Value26 = 2048u;
			public const uint Value27 = 4096u;
			public const uint Value28 = 8192u;
			public const uint Value29 = 16384u;
			public const uint Value30 = 32768u;
		}

		internal class GdiModeIds
		{
			public const int Value1 = 0;
			public const int Value2 = 1;
			public const int Value3 = 2;
			public const int Value4 = 3;
			public const int Value5 = 4;
			public const int Value6 = 5;
			public const int Value7 = 6;
		}

		/// <summary>
		/// Negative indexes for SetWindowLong; non-negative offsets instead address a class's extra
		/// window bytes. WndProc (-4) with the WindowProc overload subclasses a window. Style (-16)
		/// and ExStyle (-20) take WindowStyles and WindowExStyles bits.
		/// </summary>
		internal class WindowLongIndexes
		{
			public const int WndProc = -4;
			public const int HInstance = -6;
			public const int HwndParent = -8;
			public const int Style = -16;
			public const int ExStyle = -20;
			public const int UserData = -21;
			public const int Id = -12;
		}

		internal class NullRegionIds
		{
			public const int Value1 = 0;
			public const int Value2 = 1;
		}

		/// <summary>
		/// Modes for CombineRgn and ExtSelectClipRgn. Min and Max bound the valid range 1 to 5.
		/// Copy (5) uses only the first source region and ignores the second.
		/// </summary>
		internal class RegionCombineModes
		{
			public const int And = 1;
			public const int Or = 2;
			public const int Xor = 3;
			public const int Diff = 4;
			public const int Copy = 5;
			public const int Min = 1;
			public const int Max = 5;
		}

		internal class BorderFlags
		{
			public const int Value1 = 1;
			public const int Value2 = 2;
			public const int Value3 = 4;
			public const int Value4 = 16;
		}

		public class ImageFormats
		{
			public const int Value1 = 1;
			public const int Value2 = 2;
			public const int Value3 = 3;
			public const int Value4 = 4;
		}

		public class ObjectTypes
		{
			public const int Pen = 1;
			public const int Brush = 2;
			public const int DC = 3;
			public const int MetaDC = 4;
			public const int Palette = 5;
			public const int Font = 6;
			public const int Bitmap = 7;
			public const int Region = 8;
			public const int MetaFile = 9;
			public const int MemDC = 10;
			public const int ExtPen = 11;
			public const int EnhMetaDC = 12;
			public const int EnhMetaFile = 13;
			public const int ColorSpace = 14;
			public const int Value15 = 15;
			public const int Value16 = 16;
			public const int Value17 = 16;
		}

		/// <summary>
		/// The four single-edge bits combine into the composites: Outer = 1 | 2 = 3, Inner = 4 | 8
		/// = 12, Raised = RaisedOuter | RaisedInner = 5, Sunken = SunkenOuter | SunkenInner = 10.
		/// EdgeStyles repeats the same four composites.
		/// </summary>
		public class BorderEdges
		{
			public const int RaisedOuter = 1;
			public const int SunkenOuter = 2;
			public const int RaisedInner = 4;
			public const int SunkenInner = 8;
			public const int Outer = 3;
			public const int Inner = 12;
			public const int Raised = 5;
			public const int Sunken = 10;
		}

		public class EdgeStyles
		{
			public const int Raised = 5;
			public const int Sunken = 10;
			public const int Outer = 3;
			public const int Inner = 12;
		}

		/// <summary>
		/// The corner values are unions of sides: TopLeft = Left | Top = 3, BottomRight = Right |
		/// Bottom = 12, Rect = 15. Each diagonal variant adds Diagonal (16) to a pair of sides, for
		/// example DiagonalEndTopRight = 16 + 2 + 4 = 22. Middle, Soft, Adjust, Flat and Mono are
		/// higher bits ORed in.
		/// </summary>
		public class BorderSides
		{
			public const int Left = 1;
			public const int Top = 2;
			public const int Right = 4;
			public const int Bottom = 8;
			public const int TopLeft = 3;
			public const int TopRight = 6;
			public const int BottomLeft = 9;
			public const int BottomRight = 12;
			public const int Rect = 15;
			public const int Diagonal = 16;
			public const int DiagonalEndTopRight = 22;
			public const int DiagonalEndTopLeft = 19;
			public const int DiagonalEndBottomLeft = 25;
			public const int DiagonalEndBottomRight = 28;
			public const int Middle = 2048;
			public const int Soft = 4096;
			public const int Adjust = 8192;
			public const int Flat = 16384;
			public const int Mono = 32768;
		}

		/// <summary>
		/// Imports of the GDI+ flat API for private font collections. Each returns a GDI+ status,
		/// where 0 means success, and HandleRef arguments keep the handle's managed owner alive
		/// until the native call returns. A family list is read by calling GetFontFamilyCount first
		/// and then GetFontFamilyList with an array of that many entries.
		/// </summary>
		public class PrivateFontCollection
		{
			/// <summary>
			/// Cached atom name, null until AtomName is first read.
			/// </summary>
			private static string atomName;

			[DllImport("gdiplus.dll", EntryPoint = "GdipDeletePrivateFontCollection", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
			private static extern int DeletePrivateFontCollection(out nint fontCollection);
			[DllImport("gdiplus.dll", EntryPoint = "GdipNewPrivateFontCollection", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern int NewPrivateFontCollection(out nint fontCollection);
			[DllImport("gdiplus.dll", EntryPoint = "GdipPrivateAddMemoryFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern int AddMemoryFont(HandleRef fontCollection, HandleRef memory, int length);
			[DllImport("gdiplus.dll", EntryPoint = "GdipGetFontCollectionFamilyCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern int GetFontFamilyCount(HandleRef fontCollection, out int count);
			[DllImport("gdiplus.dll", EntryPoint = "GdipGetFontCollectionFamilyList", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern int GetFontFamilyList(HandleRef fontCollection, int count, nint[] families, out int found);
			[DllImport("gdiplus.dll", EntryPoint = "GdipCloneFontFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern int CloneFontFamily(HandleRef fontFamily, out nint clone);
			[DllImport("gdiplus.dll", EntryPoint = "GdipPrivateAddFontFile", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern int AddFontFile(HandleRef fontCollection, string fileName);

			/// <summary>
			/// Built once per process from "GDI+Atom" followed by the process id in
			/// invariant-culture digits; process 4321 gives "GDI+Atom4321". The lazy assignment is
			/// not synchronized, but racing first reads compute and store the same string.
			/// </summary>
			private static string AtomName
			{
				get
				{
					if (atomName == null)
					{
						atomName = "GDI+Atom" + NativeMethods.GetCurrentProcessId().ToString(CultureInfo.InvariantCulture);
					}
					return atomName;
				}
			}

			/// <summary>
			/// True when FindAtom returns 0, meaning no atom with this process's name exists in the
			/// local atom table.
			/// </summary>
			private static bool IsAtomMissing
			{
				get
				{
					return NativeMethods.FindAtom(AtomName) == 0;
				}
			}

			/// <summary>
			/// When the atom is missing, returns status 0 with a zero handle and makes no GDI+
			/// call; otherwise it creates a real collection. Because status 0 is returned in both
			/// cases, callers have to check the handle for zero, not just the status, before using
			/// it.
			/// </summary>
			public static int CreatePrivateFontCollection(out nint fontCollection)
			{
				if (IsAtomMissing)
				{
					fontCollection = IntPtr.Zero;
					return 0;
				}
				return NewPrivateFontCollection(out fontCollection);
			}
		}

		/// <summary>
		/// A class with sequential layout mirroring the native logical font. Being a class, it
		/// reaches GetObject and CreateFontIndirect as a pointer without ref. FaceName marshals as
		/// an inline buffer of 32 characters, the terminator included.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public class LogFontAnsi
		{
			public int Height;
			public int Width;
			public int Escapement;
			public int Orientation;
			public int Weight;
			public byte Italic;
			public byte Underline;
			public byte StrikeOut;
			public byte CharSet;
			public byte OutPrecision;
			public byte ClipPrecision;
			public byte Quality;
			public byte PitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string FaceName;

			/// <summary>
			/// Copies field by field. Strings are immutable, so sharing the FaceName reference
			/// amounts to copying it.
			/// </summary>
			public void CopyFrom(LogFontAnsi source)
			{
				Height = source.Height;
				Width = source.Width;
				Escapement = source.Escapement;
				Orientation = source.Orientation;
				Weight = source.Weight;
				Italic = source.Italic;
				Underline = source.Underline;
				StrikeOut = source.StrikeOut;
				CharSet = source.CharSet;
				OutPrecision = source.OutPrecision;
				ClipPrecision = source.ClipPrecision;
				Quality = source.Quality;
				PitchAndFamily = source.PitchAndFamily;
				FaceName = source.FaceName;
			}

			/// <summary>
			/// Converts the blittable LogFontUnicode into this class, gathering the 32 separate
			/// face-name chars into one string. new string(char[]) keeps every character, so
			/// FaceName holds the name followed by the nulls filling the rest of the 32 slots;
			/// anyone wanting the bare name cuts at the first '\0'.
			/// </summary>
			public void CopyFromUnicode(LogFontUnicode source)
			{
				Height = source.Height;
				Width = source.Width;
				Escapement = source.Escapement;
				Orientation = source.Orientation;
				Weight = source.Weight;
				Italic = source.Italic;
				Underline = source.Underline;
				StrikeOut = source.StrikeOut;
				CharSet = source.CharSet;
				OutPrecision = source.OutPrecision;
				ClipPrecision = source.ClipPrecision;
				Quality = source.Quality;
				PitchAndFamily = source.PitchAndFamily;
				char[] faceName =
				{
					source.FaceNameChar0, source.FaceNameChar1, source.FaceNameChar2, source.FaceNameChar3,
					source.FaceNameChar4, source.FaceNameChar5, source.FaceNameChar6, source.FaceNameChar7,
					source.FaceNameChar8, source.FaceNameChar9, source.FaceNameChar10, source.FaceNameChar11,
					source.FaceNameChar12, source.FaceNameChar13, source.FaceNameChar14, source.FaceNameChar15,
					source.FaceNameChar16, source.FaceNameChar17, source.FaceNameChar18, source.FaceNameChar19,
					source.FaceNameChar20, source.FaceNameChar21, source.FaceNameChar22, source.FaceNameChar23,
					source.FaceNameChar24, source.FaceNameChar25, source.FaceNameChar26, source.FaceNameChar27,
					source.FaceNameChar28, source.FaceNameChar29, source.FaceNameChar30, source.FaceNameChar31
				};
				FaceName = new string(faceName);
			}
		}

		internal class DrawFrameFlags
		{
			public const int Value1 = 2;
			public const int Value2 = 8;
			public const int Value3 = 32;
			public const int Value4 = 1;
			public const int Value5 = 4;
			public const int Value6 = 64;
			public const int Value7 = 16;
		}

		internal class LogFontOffsets
		{
			public const int Offset0 = 0;
			public const int Offset2 = 2;
			public const int Offset4 = 4;
			public const int Offset6 = 6;
			public const int Offset8 = 8;
			public const int Offset10 = 10;
			public const int Offset12 = 12;
			public const int Offset14 = 14;
			public const int Offset16 = 16;
			public const int Offset18 = 18;
			public const int Offset20 = 20;
			public const int Offset22 = 22;
			public const int Offset24 = 24;
			public const int Offset26 = 26;
			public const int Offset28 = 28;
			public const int Offset30 = 30;
			public const int Offset32 = 32;
			public const int Offset34 = 34;
			public const int Offset36 = 36;
			public const int Offset38 = 38;
			public const int Offset40 = 40;
			public const int Offset42 = 42;
			public const int Offset44 = 44;
			public const int Offset88 = 88;
			public const int Offset90 = 90;
			public const int Offset110 = 110;
			public const int Offset111 = 111;
			public const int Offset112 = 112;
			public const int Offset113 = 113;
			public const int Offset114 = 114;
			public const int Offset115 = 115;
			public const int Offset116 = 116;
		}

		internal class CharSetIds
		{
			public const uint Value1 = 0u;
			public const uint Value2 = 0u;
			public const uint Value3 = 1u;
			public const uint Value4 = 0u;
			public const uint Value5 = 0u;
			public const uint Value6 = 1u;
			public const uint Value7 = 2u;
			public const uint Value8 = 3u;
			public const uint Value9 = 0u;
			public const uint Value10 = 1u;
			public const uint Value11 = 1u;
			public const uint Value12 = 0u;
			public const uint Value13 = 1u;
			public const uint Value14 = 0u;
			public const uint Value15 = 1u;
		}

		/// <summary>
		/// Primary language identifiers, combined with a SubLanguageIds value through PackLow10.
		/// Croatian and Serbian share 26 and are told apart only by the sublanguage.
		/// </summary>
		internal class LanguageIds
		{
			public const uint Neutral = 0u;
			public const uint Invariant = 127u;
			public const uint Afrikaans = 54u;
			public const uint Albanian = 28u;
			public const uint Arabic = 1u;
			public const uint Armenian = 43u;
			public const uint Assamese = 77u;
			public const uint Azeri = 44u;
			public const uint Basque = 45u;
			public const uint Belarusian = 35u;
			public const uint Bengali = 69u;
			public const uint Bulgarian = 2u;
			public const uint Catalan = 3u;
			public const uint Chinese = 4u;
			public const uint Croatian = 26u;
			public const uint Czech = 5u;
			public const uint Danish = 6u;
			public const uint Divehi = 101u;
			public const uint Dutch = 19u;
			public const uint English = 9u;
			public const uint Estonian = 37u;
			public const uint Faeroese = 56u;
			public const uint Farsi = 41u;
			public const uint Finnish = 11u;
			public const uint French = 12u;
			public const uint Galician = 86u;
			public const uint Georgian = 55u;
			public const uint German = 7u;
			public const uint Greek = 8u;
			public const uint Gujarati = 71u;
			public const uint Hebrew = 13u;
			public const uint Hindi = 57u;
			public const uint Hungarian = 14u;
			public const uint Icelandic = 15u;
			public const uint Indonesian = 33u;
			public const uint Italian = 16u;
			public const uint Japanese = 17u;
			public const uint Kannada = 75u;
			public const uint Kashmiri = 96u;
			public const uint Kazak = 63u;
			public const uint Konkani = 87u;
			public const uint Korean = 18u;
			public const uint Kyrgyz = 64u;
			public const uint Latvian = 38u;
			public const uint Lithuanian = 39u;
			public const uint Macedonian = 47u;
			public const uint Malay = 62u;
			public const uint Malayalam = 76u;
			public const uint Manipuri = 88u;
			public const uint Marathi = 78u;
			public const uint Mongolian = 80u;
			public const uint Nepali = 97u;
			public const uint Norwegian = 20u;
			public const uint Oriya = 72u;
			public const uint Polish = 21u;
			public const uint Portuguese = 22u;
			public const uint Punjabi = 70u;
			public const uint Romanian = 24u;
			public const uint Russian = 25u;
			public const uint Sanskrit = 79u;
			public const uint Serbian = 26u;
			public const uint Sindhi = 89u;
			public const uint Slovak = 27u;
			public const uint Slovenian = 36u;
			public const uint Spanish = 10u;
			public const uint Swahili = 65u;
			public const uint Swedish = 29u;
			public const uint Syriac = 90u;
			public const uint Tamil = 73u;
			public const uint Tatar = 68u;
			public const uint Telugu = 74u;
			public const uint Thai = 30u;
			public const uint Turkish = 31u;
			public const uint Ukrainian = 34u;
			public const uint Urdu = 32u;
			public const uint Uzbek = 67u;
			public const uint Vietnamese = 42u;
		}

		/// <summary>
		/// A sublanguage value means something only together with its primary language: 1 is
		/// EnglishUs with English but German with German. Neutral, Default and SysDefault pair with
		/// LanguageIds.Neutral, for example PackLow10(0, 2) = 2048 for the system default.
		/// </summary>
		internal class SubLanguageIds
		{
			public const uint Neutral = 0u;
			public const uint Default = 1u;
			public const uint SysDefault = 2u;
			public const uint ArabicSaudiArabia = 1u;
			public const uint ArabicIraq = 2u;
			public const uint ArabicEgypt = 3u;
			public const uint ArabicLibya = 4u;
			public const uint ArabicAlgeria = 5u;
			public const uint ArabicMorocco = 6u;
			public const uint ArabicTunisia = 7u;
			public const uint ArabicOman = 8u;
			public const uint ArabicYemen = 9u;
			public const uint ArabicSyria = 10u;
			public const uint ArabicJordan = 11u;
			public const uint ArabicLebanon = 12u;
			public const uint ArabicKuwait = 13u;
			public const uint ArabicUae = 14u;
			public const uint ArabicBahrain = 15u;
			public const uint ArabicQatar = 16u;
			public const uint AzeriLatin = 1u;
			public const uint AzeriCyrillic = 2u;
			public const uint ChineseTraditional = 1u;
			public const uint ChineseSimplified = 2u;
			public const uint ChineseHongKong = 3u;
			public const uint ChineseSingapore = 4u;
			public const uint ChineseMacau = 5u;
			public const uint Dutch = 1u;
			public const uint DutchBelgian = 2u;
			public const uint EnglishUs = 1u;
			public const uint EnglishUk = 2u;
			public const uint EnglishAus = 3u;
			public const uint EnglishCan = 4u;
			public const uint EnglishNz = 5u;
			public const uint EnglishEire = 6u;
			public const uint EnglishSouthAfrica = 7u;
			public const uint EnglishJamaica = 8u;
			public const uint EnglishCaribbean = 9u;
			public const uint EnglishBelize = 10u;
			public const uint EnglishTrinidad = 11u;
			public const uint EnglishZimbabwe = 12u;
			public const uint EnglishPhilippines = 13u;
			public const uint French = 1u;
			public const uint FrenchBelgian = 2u;
			public const uint FrenchCanadian = 3u;
			public const uint FrenchSwiss = 4u;
			public const uint FrenchLuxembourg = 5u;
			public const uint FrenchMonaco = 6u;
			public const uint German = 1u;
			public const uint GermanSwiss = 2u;
			public const uint GermanAustrian = 3u;
			public const uint GermanLuxembourg = 4u;
			public const uint GermanLiechtenstein = 5u;
			public const uint Italian = 1u;
			public const uint ItalianSwiss = 2u;
			public const uint KashmiriSasia = 2u;
			public const uint KashmiriIndia = 2u;
			public const uint Korean = 1u;
			public const uint Lithuanian = 1u;
			public const uint MalayMalaysia = 1u;
			public const uint MalayBruneiDarussalam = 2u;
			public const uint NepaliIndia = 2u;
			public const uint NorwegianBokmal = 1u;
			public const uint NorwegianNynorsk = 2u;
			public const uint Portuguese = 2u;
			public const uint PortugueseBrazilian = 1u;
			public const uint SerbianLatin = 2u;
			public const uint SerbianCyrillic = 3u;
			public const uint Spanish = 1u;
			public const uint SpanishMexican = 2u;
			public const uint SpanishModern = 3u;
			public const uint SpanishGuatemala = 4u;
			public const uint SpanishCostaRica = 5u;
			public const uint SpanishPanama = 6u;
			public const uint SpanishDominican = 7u;
			public const uint SpanishVenezuela = 8u;
			public const uint SpanishColombia = 9u;
			public const uint SpanishPeru = 10u;
			public const uint SpanishArgentina = 11u;
			public const uint SpanishEcuador = 12u;
			public const uint SpanishChile = 13u;
			public const uint SpanishUruguay = 14u;
			public const uint SpanishParaguay = 15u;
			public const uint SpanishBolivia = 16u;
			public const uint SpanishElSalvador = 17u;
			public const uint SpanishHonduras = 18u;
			public const uint SpanishNicaragua = 19u;
			public const uint SpanishPuertoRico = 20u;
			public const uint Swedish = 1u;
			public const uint SwedishFinland = 2u;
			public const uint UrduPakistan = 1u;
			public const uint UrduIndia = 2u;
			public const uint UzbekLatin = 1u;
			public const uint UzbekCyrillic = 2u;
		}

		/// <summary>
		/// LCTYPE values for GetLocaleString's type argument. NoUserOverride, UseCpAcp and
		/// ReturnNumber are high flag bits ORed onto one of the other values, as in SDecimal |
		/// NoUserOverride.
		/// </summary>
		internal class LocaleInfoTypes
		{
			public const uint NoUserOverride = 2147483648u;
			public const uint UseCpAcp = 1073741824u;
			public const uint ReturnNumber = 536870912u;
			public const uint ILanguage = 1u;
			public const uint SLanguage = 2u;
			public const uint SEngLanguage = 4097u;
			public const uint SAbbrevLangName = 3u;
			public const uint SNativeLangName = 4u;
			public const uint ICountry = 5u;
			public const uint SCountry = 6u;
			public const uint SEngCountry = 4098u;
			public const uint SAbbrevCtryName = 7u;
			public const uint SNativeCtryName = 8u;
			public const uint IDefaultLanguage = 9u;
			public const uint IDefaultCountry = 10u;
			public const uint IDefaultCodePage = 11u;
			public const uint IDefaultAnsiCodePage = 4100u;
			public const uint IDefaultMacCodePage = 4113u;
			public const uint SList = 12u;
			public const uint IMeasure = 13u;
			public const uint SDecimal = 14u;
			public const uint SThousand = 15u;
			public const uint SGrouping = 16u;
			public const uint IDigits = 17u;
			public const uint ILZero = 18u;
			public const uint INegNumber = 4112u;
			public const uint SNativeDigits = 19u;
			public const uint SCurrency = 20u;
			public const uint SIntlSymbol = 21u;
			public const uint SMonDecimalSep = 22u;
			public const uint SMonThousandSep = 23u;
			public const uint SMonGrouping = 24u;
			public const uint ICurrDigits = 25u;
			public const uint IIntlCurrDigits = 26u;
			public const uint ICurrency = 27u;
			public const uint INegCurr = 28u;
			public const uint SDate = 29u;
			public const uint STime = 30u;
			public const uint SShortDate = 31u;
			public const uint SLongDate = 32u;
			public const uint STimeFormat = 4099u;
			public const uint IDate = 33u;
			public const uint ILDate = 34u;
			public const uint ITime = 35u;
			public const uint ITimeMarkPosn = 4101u;
			public const uint ICentury = 36u;
			public const uint ITLZero = 37u;
			public const uint IDayLZero = 38u;
			public const uint IMonLZero = 39u;
			public const uint S1159 = 40u;
			public const uint S2359 = 41u;
			public const uint ICalendarType = 4105u;
			public const uint IOptionalCalendar = 4107u;
			public const uint IFirstDayOfWeek = 4108u;
			public const uint IFirstWeekOfYear = 4109u;
			public const uint SDayName1 = 42u;
			public const uint SDayName2 = 43u;
			public const uint SDayName3 = 44u;
			public const uint SDayName4 = 45u;
			public const uint SDayName5 = 46u;
			public const uint SDayName6 = 47u;
			public const uint SDayName7 = 48u;
			public const uint SAbbrevDayName1 = 49u;
			public const uint SAbbrevDayName2 = 50u;
			public const uint SAbbrevDayName3 = 51u;
			public const uint SAbbrevDayName4 = 52u;
			public const uint SAbbrevDayName5 = 53u;
			public const uint SAbbrevDayName6 = 54u;
			public const uint SAbbrevDayName7 = 55u;
			public const uint SMonthName1 = 56u;
			public const uint SMonthName2 = 57u;
			public const uint SMonthName3 = 58u;
			public const uint SMonthName4 = 59u;
			public const uint SMonthName5 = 60u;
			public const uint SMonthName6 = 61u;
			public const uint SMonthName7 = 62u;
			public const uint SMonthName8 = 63u;
			public const uint SMonthName9 = 64u;
			public const uint SMonthName10 = 65u;
			public const uint SMonthName11 = 66u;
			public const uint SMonthName12 = 67u;
			public const uint SMonthName13 = 4110u;
			public const uint SAbbrevMonthName1 = 68u;
			public const uint SAbbrevMonthName2 = 69u;
			public const uint SAbbrevMonthName3 = 70u;
			public const uint SAbbrevMonthName4 = 71u;
			public const uint SAbbrevMonthName5 = 72u;
			public const uint SAbbrevMonthName6 = 73u;
			public const uint SAbbrevMonthName7 = 74u;
			public const uint SAbbrevMonthName8 = 75u;
			public const uint SAbbrevMonthName9 = 76u;
			public const uint SAbbrevMonthName10 = 77u;
			public const uint SAbbrevMonthName11 = 78u;
			public const uint SAbbrevMonthName12 = 79u;
			public const uint SAbbrevMonthName13 = 4111u;
			public const uint SPositiveSign = 80u;
			public const uint SNegativeSign = 81u;
			public const uint IPosSignPosn = 82u;
			public const uint INegSignPosn = 83u;
			public const uint IPosSymPrecedes = 84u;
			public const uint IPosSepBySpace = 85u;
			public const uint INegSymPrecedes = 86u;
			public const uint INegSepBySpace = 87u;
			public const uint FontSignature = 88u;
			public const uint SIso639LangName = 89u;
			public const uint SIso3166CtryName = 90u;
			public const uint IDefaultEbcdicCodePage = 4114u;
			public const uint IPaperSize = 4106u;
			public const uint SEngCurrName = 4103u;
			public const uint SNativeCurrName = 4104u;
			public const uint SYearMonth = 4102u;
			public const uint SSortName = 4115u;
			public const uint IDigitSubstitution = 4116u;
			/// <summary>
			/// Static readonly fields initialize in textual order, so LangSystemDefault
			/// (PackLow10(0, 2) = 2048) and LangUserDefault (1024) are set before the two locale
			/// ids that read them. LocaleSystemDefault = PackLow16(2048, 0) = 2048 and
			/// LocaleUserDefault = 1024. Moving the locale lines above the language lines would
			/// make them read 0.
			/// </summary>
			public static readonly uint LangSystemDefault = NativeMethods.PackLow10(0u, 2u);
			public static readonly uint LangUserDefault = NativeMethods.PackLow10(0u, 1u);
			public static readonly uint LocaleSystemDefault = NativeMethods.PackLow16(LangSystemDefault, 0u);
			public static readonly uint LocaleUserDefault = NativeMethods.PackLow16(LangUserDefault, 0u);
		}

		/// <summary>
		/// A disposable whose only effect is calling ResetFpuControl from Dispose. It holds no DC
		/// or other state, so instances cost nothing, and disposing one twice just resets twice.
		/// </summary>
		internal class DeviceContextScope : IDisposable
		{
			public static void ResetFpu()
			{
				NativeMethods.ResetFpuControl();
			}

			public void Dispose()
			{
				ResetFpu();
			}
		}

		/// <summary>
		/// This struct and the small ones after it rely on the default sequential layout of C#
		/// structs, so field order is the byte order native memory is read in. Each record pairs a
		/// leading Type with a body struct.
		/// </summary>
		internal struct EnumRecord
		{
			public uint Size;
			public RectEdges Bounds;
		}

		internal struct EnumRecordWrapper
		{
			public uint Type;
			public EnumRecord Record;
		}

		internal struct ColorTable
		{
			public nint Handle;
			public RectEdges Bounds;
			public uint Flags;
			public nint Data;
		}

		internal struct BitmapRecord
		{
			public uint Type;
			public ColorTable Table;
		}

		internal struct RectHandleRecord
		{
			public nint Handle;
			public RectEdges Bounds;
			public uint Flags;
			public nint Data;
		}

		internal struct RectRecord
		{
			public uint Type;
			public RectHandleRecord Record;
		}

		internal struct HandleBlock
		{
			public nint Handle;
		}

		internal struct HandleRecordB
		{
			public uint Type;
			public HandleBlock Block;
		}

		internal struct HandleTriple
		{
			public nint First;
			public uint Flags;
			public nint Second;
		}

		internal struct TripleRecord
		{
			public uint Type;
			public HandleTriple Triple;
		}

		/// <summary>
		/// Mirrors the header that starts the region-data buffer passed to ExtCreateRegion. Count
		/// rectangles follow directly after it, and RegionSize is their total byte size.
		/// </summary>
		internal struct RegionData
		{
			public int Size;
			public int Type;
			public int Count;
			public int RegionSize;
			public BoundsRect Bounds;
		}

		internal struct RegionWrapper
		{
			public RegionData Header;
		}

		// used by AlphaBlend
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct PackedColor
		{
			public byte Red;
			public byte Green;
			public byte Blue;
			public byte Alpha;
		}

		/// <summary>
		/// Six floats embedded as TransformSrc in the bitmap record bodies; sequential layout
		/// places them back to back.
		/// </summary>
		internal struct ColorMatrix
		{
			public float M11;
			public float M12;
			public float M13;
			public float M14;
			public float M15;
			public float M16;
		}

		internal struct WindowDataBlock
		{
			public uint Size;
			public uint Mask;
			public uint Flags;
			public uint State;
			public uint Type;
			public nint Handle;
			public nint Data;
			public BoundsRect Bounds;
			public nint Extra;
		}

		/// <summary>
		/// Passed by ref to ChangeDisplaySettings. CharSet.Auto governs DeviceName and FormName, 32
		/// characters each, and has to match the character width of the bound export. The system
		/// reads only the members whose bits are set in Fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct DevModeAnsi
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string DeviceName;
			public short SpecVersion;
			public short DriverVersion;
			public short Size;
			public short DriverExtra;
			public uint Fields;
			public short Orientation;
			public short PaperSize;
			public short PaperLength;
			public short PaperWidth;
			public short Scale;
			public short Copies;
			public short DefaultSource;
			public short PrintQuality;
			public short Color;
			public short Duplex;
			public short YResolution;
			public short TTOption;
			public short Collate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string FormName;
			public short LogPixels;
			public int BitsPerPel;
			public int PelsWidth;
			public int PelsHeight;
			public int DisplayFlags;
			public int DisplayFrequency;
			public int IcmMethod;
			public int IcmIntent;
			public int MediaType;
			public int DitherType;
			public int Reserved1;
			public int Reserved2;
			public int PanningWidth;
			public int PanningHeight;
		}

		/// <summary>
		/// Not blittable because of the two ByValTStr strings (64 and 32 characters under
		/// CharSet.Auto), so the marshaler copies it field by field. DevModeUnicode below carries
		/// the same character data with each character as its own field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct TextMetricsSet
		{
			public LogFontUnicode LogFont;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string FullName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string StyleName;
			public uint Version;
			public uint StyleSize;
			public uint Match;
			public uint Reserved;
			public byte Vendor0;
			public byte Vendor1;
			public byte Vendor2;
			public byte Vendor3;
			public uint Culture;
			public FontClassification Panose;
		}

		/// <summary>
		/// Each FullName and StyleName character is a separate field (64 and 32 of them), which
		/// keeps the struct blittable so it can be overlaid on native memory. Flags sits where
		/// TextMetricsSet has Version.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct DevModeUnicode
		{
			public LogFontUnicode LogFont;
			public char FullNameChar0;
			public char FullNameChar1;
			public char FullNameChar2;
			public char FullNameChar3;
			public char FullNameChar4;
			public char FullNameChar5;
			public char FullNameChar6;
			public char FullNameChar7;
			public char FullNameChar8;
			public char FullNameChar9;
			public char FullNameChar10;
			public char FullNameChar11;
			public char FullNameChar12;
			public char FullNameChar13;
			public char FullNameChar14;
			public char FullNameChar15;
			public char FullNameChar16;
			public char FullNameChar17;
			public char FullNameChar18;
			public char FullNameChar19;
			public char FullNameChar20;
			public char FullNameChar21;
			public char FullNameChar22;
			public char FullNameChar23;
			public char FullNameChar24;
			public char FullNameChar25;
			public char FullNameChar26;
			public char FullNameChar27;
			public char FullNameChar28;
			public char FullNameChar29;
			public char FullNameChar30;
			public char FullNameChar31;
			public char FullNameChar32;
			public char FullNameChar33;
			public char FullNameChar34;
			public char FullNameChar35;
			public char FullNameChar36;
			public char FullNameChar37;
			public char FullNameChar38;
			public char FullNameChar39;
			public char FullNameChar40;
			public char FullNameChar41;
			public char FullNameChar42;
			public char FullNameChar43;
			public char FullNameChar44;
			public char FullNameChar45;
			public char FullNameChar46;
			public char FullNameChar47;
			public char FullNameChar48;
			public char FullNameChar49;
			public char FullNameChar50;
			public char FullNameChar51;
			public char FullNameChar52;
			public char FullNameChar53;
			public char FullNameChar54;
			public char FullNameChar55;
			public char FullNameChar56;
			public char FullNameChar57;
			public char FullNameChar58;
			public char FullNameChar59;
			public char FullNameChar60;
			public char FullNameChar61;
			public char FullNameChar62;
			public char FullNameChar63;
			public char StyleNameChar0;
			public char StyleNameChar1;
			public char StyleNameChar2;
			public char StyleNameChar3;
			public char StyleNameChar4;
			public char StyleNameChar5;
			public char StyleNameChar6;
			public char StyleNameChar7;
			public char StyleNameChar8;
			public char StyleNameChar9;
			public char StyleNameChar10;
			public char StyleNameChar11;
			public char StyleNameChar12;
			public char StyleNameChar13;
			public char StyleNameChar14;
			public char StyleNameChar15;
			public char StyleNameChar16;
			public char StyleNameChar17;
			public char StyleNameChar18;
			public char StyleNameChar19;
			public char StyleNameChar20;
			public char StyleNameChar21;
			public char StyleNameChar22;
			public char StyleNameChar23;
			public char StyleNameChar24;
			public char StyleNameChar25;
			public char StyleNameChar26;
			public char StyleNameChar27;
			public char StyleNameChar28;
			public char StyleNameChar29;
			public char StyleNameChar30;
			public char StyleNameChar31;
			public uint Flags;
			public uint StyleSize;
			public uint Match;
			public uint Reserved;
			public byte Vendor0;
			public byte Vendor1;
			public byte Vendor2;
			public byte Vendor3;
			public uint Culture;
			public FontClassification Panose;
		}

		/// <summary>
		/// The first eight bytes of each metafile record, giving its type and its byte length.
		/// Every record struct below that begins with a Header field can be read from a record
		/// pointer as header then body, and the next record starts Size bytes after this one.
		/// </summary>
		public struct EmrRecordHeader
		{
			public uint Type;
			public uint Size;
		}

		public struct EmrRecordHandle
		{
			public uint Type;
			public nint Handle;
		}

		public struct EmrRecordA
		{
			public EmrRecordHeader Header;
			public EmrRecordHandle Handle;
		}

		public struct EmrRecordB
		{
			public uint Value;
		}

		public struct EmrRecordC
		{
			public EmrRecordHeader Header;
			public EmrRecordB Data;
		}

		public struct EmrRecordD
		{
			public uint Value;
		}

		public struct EmrRecordE
		{
			public EmrRecordHeader Header;
			public EmrRecordD Data;
		}

		public struct EmrRecordF
		{
			public uint Value;
		}

		public struct EmrRecordG
		{
			public EmrRecordHeader Header;
			public uint Value;
		}

		/// <summary>
		/// Body of a text record. StringOffset and DxOffset are byte offsets to the characters and
		/// their advance widths, and CharCount gives how many characters there are.
		/// </summary>
		public struct EmrRecordH
		{
			public PointValue Reference;
			public uint CharCount;
			public uint StringOffset;
			public uint Options;
			public RectEdges Bounds;
			public uint DxOffset;
		}

		public struct EmrRecordI
		{
			public RectEdges Bounds;
			public uint GraphicsMode;
			public float ScaleX;
			public float ScaleY;
			public EmrRecordH Text;
		}

		public struct EmrRecordJ
		{
			public EmrRecordHeader Header;
			public EmrRecordI Body;
		}

		public struct EmrRecordK
		{
			public uint Value;
		}

		public struct EmrRecordL
		{
			public EmrRecordHeader Header;
			public EmrRecordK Data;
		}

		/// <summary>
		/// Body of a bitmap record. Each Offset/Size pair locates a bitmap header or its pixel bits
		/// inside the record by byte offset and length.
		/// </summary>
		public struct EmrRecordM
		{
			public RectEdges Bounds;
			public int XDest;
			public int YDest;
			public int WidthDest;
			public int HeightDest;
			public uint Rop;
			public int XSrc;
			public int YSrc;
			public ColorMatrix TransformSrc;
			public uint BackColorSrc;
			public uint UsageSrc;
			public uint BmiOffsetSrc;
			public uint BmiSizeSrc;
			public uint BitsOffsetSrc;
			public uint BitsSizeSrc;
		}

		public struct EmrRecordN
		{
			public EmrRecordHeader Header;
			public EmrRecordM Body;
		}

		public struct EmrRecordO
		{
			public uint Value;
		}

		public struct EmrRecordP
		{
			public EmrRecordHeader Header;
			public EmrRecordO Data;
		}

		public struct EmrRecordQ
		{
			public uint Index;
			public TextMetricsSet Font;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct EmrRecordR
		{
			public uint Index;
			public DevModeUnicode Font;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct EmrRecordS
		{
			public EmrRecordHeader Header;
			public EmrRecordQ Body;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct EmrRecordT
		{
			public EmrRecordHeader Header;
			public EmrRecordR Body;
		}

		public struct EmrRecordU
		{
			public uint Value;
		}

		public struct EmrRecordV
		{
			public EmrRecordHeader Header;
			public EmrRecordU Data;
		}

		public struct EmrRecordW
		{
			public RectEdges Bounds;
			public PointValue Start;
			public PointValue End;
		}

		public struct EmrRecordX
		{
			public EmrRecordHeader Header;
			public EmrRecordW Body;
		}

		public struct EmrRecordY
		{
			public RectEdges Bounds;
		}

		public struct EmrRecordZ
		{
			public EmrRecordHeader Header;
			public EmrRecordY Body;
		}

		/// <summary>
		/// The variable-length payload begins at the Data field's offset and runs for DataSize
		/// bytes.
		/// </summary>
		public struct EmrRecordAa
		{
			public RectEdges Bounds;
			public uint DataSize;
			public uint Mode;
			public nint Data;
		}

		public struct EmrRecordAb
		{
			public EmrRecordHeader Header;
			public EmrRecordAa Body;
		}

		public struct EmrRecordAc
		{
			public RectEdges Bounds;
			public uint DataSize;
			public uint BrushIndex;
			public SizeValue Stroke;
			public nint Data;
		}

		public struct EmrRecordAd
		{
			public EmrRecordHeader Header;
			public EmrRecordAc Body;
		}

		public struct EmrRecordAe
		{
			public RectEdges Bounds;
			public PointValue Dest0;
			public PointValue Dest1;
			public PointValue Dest2;
			public int XSrc;
			public int YSrc;
			public int WidthSrc;
			public int HeightSrc;
			public ColorMatrix TransformSrc;
			public int BackColorSrc;
			public uint UsageSrc;
			public uint BmiOffsetSrc;
			public uint BmiSizeSrc;
			public uint BitsOffsetSrc;
			public uint BitsSizeSrc;
			public int XMask;
			public int YMask;
			public uint UsageMask;
			public uint BmiOffsetMask;
			public uint BmiSizeMask;
			public uint BitsOffsetMask;
			public uint BitsSizeMask;
		}

		public struct EmrRecordAf
		{
			public EmrRecordHeader Header;
			public EmrRecordAe Body;
		}

		/// <summary>
		/// Count points begin at the Points field's offset. The later multi-figure bodies add a
		/// Counts slot that marks where the per-figure counts begin.
		/// </summary>
		public struct EmrRecordAg
		{
			public RectEdges Bounds;
			public uint Count;
			public nint Points;
		}

		public struct EmrRecordAh
		{
			public EmrRecordHeader Header;
			public EmrRecordAg Body;
		}

		public struct EmrRecordAi
		{
			public RectEdges Bounds;
			public uint Count;
			public nint Counts;
			public nint Points;
		}

		public struct EmrRecordAj
		{
			public EmrRecordHeader Header;
			public EmrRecordAi Body;
		}

		public struct EmrRecordAk
		{
			public RectEdges Bounds;
			public uint Count;
			public nint Points;
			public nint Types;
		}

		public struct EmrRecordAl
		{
			public EmrRecordHeader Header;
			public EmrRecordAk Body;
		}

		public struct EmrRecordAm
		{
			public RectEdges Bounds;
			public uint PolyCount;
			public uint PointCount;
			public nint Counts;
			public nint Points;
		}

		public struct EmrRecordAn
		{
			public EmrRecordHeader Header;
			public EmrRecordAm Body;
		}

		public struct EmrRecordAo
		{
			public RectEdges Bounds;
			public uint PolyCount;
			public uint PointCount;
			public nint Counts;
			public nint Points;
		}

		public struct EmrRecordAp
		{
			public EmrRecordHeader Header;
			public EmrRecordAo Body;
		}

		/// <summary>
		/// StringCount text entries begin at the Texts field's offset.
		/// </summary>
		public struct EmrRecordAq
		{
			public RectEdges Bounds;
			public uint GraphicsMode;
			public float ScaleX;
			public float ScaleY;
			public int StringCount;
			public nint Texts;
		}

		public struct EmrRecordAr
		{
			public EmrRecordHeader Header;
			public EmrRecordAq Body;
		}

		public struct EmrRecordAs
		{
			public RectEdges Bounds;
			public SizeValue Extent;
		}

		public struct EmrRecordAt
		{
			public EmrRecordHeader Header;
			public EmrRecordAs Body;
		}

		public struct EmrRecordAu
		{
			public RectEdges Bounds;
			public int XDest;
			public int YDest;
			public int WidthDest;
			public int HeightDest;
			public uint Rop;
			public int XSrc;
			public int YSrc;
			public ColorMatrix TransformSrc;
			public int BackColorSrc;
			public uint UsageSrc;
			public uint BmiOffsetSrc;
			public uint BmiSizeSrc;
			public uint BitsOffsetSrc;
			public uint BitsSizeSrc;
			public int WidthSrc;
			public int HeightSrc;
		}

		public struct EmrRecordAv
		{
			public EmrRecordHeader Header;
			public EmrRecordAu Body;
		}

		public struct EmrRecordAw
		{
			public RectEdges Bounds;
			public int XDest;
			public int YDest;
			public int XSrc;
			public int YSrc;
			public int WidthSrc;
			public int HeightSrc;
			public uint BmiOffsetSrc;
			public uint BmiSizeSrc;
			public uint BitsOffsetSrc;
			public uint BitsSizeSrc;
			public uint UsageSrc;
			public uint Rop;
			public int WidthDest;
			public int HeightDest;
		}

		public struct EmrRecordAx
		{
			public EmrRecordHeader Header;
			public EmrRecordAw Body;
		}

		public struct EmrColorRecord
		{
			public byte Byte1;
			public byte Byte2;
			public byte Byte3;
			public byte Byte4;
			public int Int1;
			public int Int2;
			public float Float1;
			public float Float2;
			public float Float3;
			public float Float4;
			public nint Pointer;
		}

		public struct EmrPenRecord
		{
			public int Field1;
			public float Field2;
			public uint Field3;
			public uint Field4;
			public int Field5;
			public int Field6;
			public nint Field7;
		}

		public struct EmrBitmapRecord
		{
			public int Field1;
			public uint Field2;
			public uint Field3;
			public uint Field4;
			public uint Field5;
			public byte Field6;
			public byte Field7;
			public byte Field8;
			public byte Field9;
			public byte Field10;
			public byte Field11;
			public byte Field12;
			public byte Field13;
			public byte Field14;
			public byte Field15;
			public byte Field16;
			public byte Field17;
			public uint Field18;
			public byte Field19;
			public byte Field20;
			public byte Field21;
			public byte Field22;
			public byte Field23;
			public byte Field24;
			public byte Field25;
			public byte Field26;
			public byte Field27;
			public byte Field28;
			public byte Field29;
			public byte Field30;
			public uint Field31;
		}

		public struct EmrRecordAy
		{
			public uint Value;
		}

		/// <summary>
		/// EmrMatrixFloat and EmrMatrixFloatB have identical field lists, so one can be
		/// reinterpreted as the other without changing any bytes.
		/// </summary>
		public struct EmrMatrixFloat
		{
			public float M11;
			public float M12;
			public float M21;
			public float M22;
			public float Dx;
			public float Dy;
		}

		public struct EmrMatrixFloatB
		{
			public float M11;
			public float M12;
			public float M21;
			public float M22;
			public float Dx;
			public float Dy;
		}

		public struct EmrRecordAz
		{
			public float Value;
		}

		public struct EmrRecordBa
		{
			public int Field1;
			public int Field2;
			public float Field3;
			public float Field4;
			public float Field5;
			public float Field6;
			public short Field7;
			public short Field8;
			public short Field9;
			public short Field10;
		}

		public struct EmrRecordBb
		{
			public int Field1;
			public int Field2;
			public float Field3;
			public float Field4;
			public float Field5;
			public float Field6;
			public float Field7;
			public float Field8;
			public float Field9;
			public float Field10;
		}

		public struct EmrRecordBc
		{
			public int Field1;
			public int Field2;
			public float Field3;
			public float Field4;
			public float Field5;
			public float Field6;
			public int Field7;
			public short Field8;
		}

		public struct EmrRecordBd
		{
			public int Field1;
			public int Field2;
			public float Field3;
			public float Field4;
			public float Field5;
			public float Field6;
			public int Field7;
			public float Field8;
		}

		/// <summary>
		/// Passed by ref through a SendMessage overload. The layout is two handles, two BoundsRect
		/// values and a ClipPoint, in that order.
		/// </summary>
		internal struct MenuItemInfo
		{
			public nint Hwnd;
			public nint HMenu;
			public BoundsRect Rect;
			public BoundsRect Rect2;
			public ClipPoint Point;
		}

		internal struct ClipPoint
		{
			public int X;
			public int Y;
		}

		/// <summary>
		/// CharSet.Auto governs the 32-character inline Text buffer. It has to match the
		/// SendMessage overload it is passed through, which also uses Auto, or the text is read
		/// with the wrong character width.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		internal struct ClipboardData
		{
			public uint Flags;
			public uint Size;
			public uint Effects;
			public int Height;
			public int Offset;
			public uint TextColor;
			public byte CharSet;
			public byte PitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string Text;
		}

		/// <summary>
		/// The nint fields make its size and field offsets differ between 32-bit and 64-bit
		/// processes.
		/// </summary>
		internal struct DrawTextParams
		{
			public uint Size;
			public int Value1;
			public int Value2;
			public uint Value3;
			public uint Value4;
			public nint Value5;
			public int Value6;
			public int Value7;
			public nint Value8;
			public int Value9;
		}

		/// <summary>
		/// Signature of the EnumEnhMetaFile callback. It receives the DC, the handle table, the
		/// current record, the number of handles and the client data, and returns nonzero to
		/// continue or zero to stop.
		/// </summary>
		internal delegate int EnumMetaFileProc(nint hDC, nint lpHTable, nint lpMFR, int nObj, nint lpClientData);

		/// <summary>
		/// Signature of ProcHolder.Callback. It receives the cookie, a buffer pointer and a byte
		/// count, and reports through pcb how many bytes it handled.
		/// </summary>
		internal delegate uint StreamWriteProc(nint dwCookie, nint buf, int cb, ref int pcb);

		/// <summary>
		/// Signature installed with SetWindowLong's WindowProc overload; it matches
		/// CallWindowProc's arguments without the previous-procedure pointer.
		/// </summary>
		internal delegate int WindowProc(nint hwnd, uint uMsg, nint wParam, nint lParam);

		/// <summary>
		/// Blittable font description. CharSet.Unicode makes each char 2 bytes, so the size is 5
		/// ints (20 bytes) + 8 bytes + 32 chars (64 bytes) = 92 bytes. The face name is 32 separate
		/// fields rather than an array so the struct can go by ref to GetObject and
		/// CreateFontIndirect without a marshaling copy, and can sit inline in TextMetricsSet and
		/// DevModeUnicode.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		internal struct LogFontUnicode
		{
			public int Height;
			public int Width;
			public int Escapement;
			public int Orientation;
			public int Weight;
			public byte Italic;
			public byte Underline;
			public byte StrikeOut;
			public byte CharSet;
			public byte OutPrecision;
			public byte ClipPrecision;
			public byte Quality;
			public byte PitchAndFamily;
			public char FaceNameChar0;
			public char FaceNameChar1;
			public char FaceNameChar2;
			public char FaceNameChar3;
			public char FaceNameChar4;
			public char FaceNameChar5;
			public char FaceNameChar6;
			public char FaceNameChar7;
			public char FaceNameChar8;
			public char FaceNameChar9;
			public char FaceNameChar10;
			public char FaceNameChar11;
			public char FaceNameChar12;
			public char FaceNameChar13;
			public char FaceNameChar14;
			public char FaceNameChar15;
			public char FaceNameChar16;
			public char FaceNameChar17;
			public char FaceNameChar18;
			public char FaceNameChar19;
			public char FaceNameChar20;
			public char FaceNameChar21;
			public char FaceNameChar22;
			public char FaceNameChar23;
			public char FaceNameChar24;
			public char FaceNameChar25;
			public char FaceNameChar26;
			public char FaceNameChar27;
			public char FaceNameChar28;
			public char FaceNameChar29;
			public char FaceNameChar30;
			public char FaceNameChar31;
		}
	}
}
