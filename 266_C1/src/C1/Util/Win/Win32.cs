using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    /// <summary>
    /// The Win32 API calls the framework makes (user32, gdi32, kernel32): written from its callers,
    /// only the members they use.
    /// </summary>
    internal static class Win32
    {
        // the document library's file link (443's C1LinkTargetFile.Open) opens a file with its verb
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            public System.Drawing.Rectangle ToRectangle()
            {
                return System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
            }

            public void CopyFrom(System.Drawing.Rectangle r)
            {
                left = r.Left;
                top = r.Top;
                right = r.Right;
                bottom = r.Bottom;
            }

            public RECT(System.Drawing.Rectangle r) : this(r.Left, r.Top, r.Right, r.Bottom)
            {
            }

            public void Inflate(int dx, int dy)
            {
                left -= dx;
                top -= dy;
                right += dx;
                bottom += dy;
            }

            public static explicit operator RECT(System.Drawing.Rectangle r)
            {
                return new RECT(r.Left, r.Top, r.Right, r.Bottom);
            }
        }

        public static readonly bool IsWin32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

        private const uint SWP_FRAMECHANGED = 0x0020, SWP_NOMOVE = 0x0002, SWP_NOSIZE = 0x0001, SWP_NOZORDER = 0x0004, SWP_NOACTIVATE = 0x0010;

        public static int GET_X_LPARAM(IntPtr lParam)
        {
            return unchecked((short)(long)lParam);
        }

        public static int GET_Y_LPARAM(IntPtr lParam)
        {
            return unchecked((short)((long)lParam >> 16));
        }

        /// <summary>
        /// Makes the window recompute its non-client area.
        /// </summary>
        public static void FrameChanged(IntPtr hWnd)
        {
            SetWindowPos(hWnd, IntPtr.Zero, 0, 0, 0, 0, SWP_FRAMECHANGED | SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);
        }

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref RECT lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        // off Win32 (Mono has no user32) the focused window, a child window and a root window are found among the
        // program's controls (ManagedWindows)
        public static IntPtr GetFocus() => IsWin32 ? GetFocusNative() : ManagedWindows.Focus();

        [DllImport("user32.dll", EntryPoint = "GetFocus")]
        private static extern IntPtr GetFocusNative();

        public static bool IsChild(IntPtr hWndParent, IntPtr hWnd) => IsWin32 ? IsChildNative(hWndParent, hWnd) : ManagedWindows.IsChild(hWndParent, hWnd);

        [DllImport("user32.dll", EntryPoint = "IsChild")]
        private static extern bool IsChildNative(IntPtr hWndParent, IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int index);

        public static IntPtr GetAncestor(IntPtr hWnd, uint flags) => IsWin32 ? GetAncestorNative(hWnd, flags) : ManagedWindows.Root(hWnd);

        [DllImport("user32.dll", EntryPoint = "GetAncestor")]
        private static extern IntPtr GetAncestorNative(IntPtr hWnd, uint flags);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int GetTextCharacterExtra(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetTextCharacterExtra(IntPtr hdc, int extra);

        public static IntPtr CreateIC(string driver, IntPtr device, IntPtr output, IntPtr initData) =>
            CreateIC(driver, device == IntPtr.Zero ? null : Marshal.PtrToStringUni(device), output, initData);

        // a screen DC made by the GDI stand-in (CreateDC, GetDC, a display's CreateIC) answers and is deleted there;
        // any other DC (a printer's, a Graphics') goes to Windows' gdi32
        public static int GetDeviceCaps(IntPtr hdc, int index) =>
            Gdi32.IsScreenDC(hdc) ? Gdi32.GetDeviceCaps(hdc, index) : GetDeviceCapsNative(hdc, index);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCapsNative(IntPtr hdc, int index);

        public static bool DeleteDC(IntPtr hdc) => Gdi32.DeleteDC(hdc) || DeleteDCNative(hdc);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDCNative(IntPtr hdc);

        [DllImport("kernel32.dll")]
        public static extern short GetThreadUILanguage();

        [DllImport("kernel32.dll")]
        public static extern short SetThreadUILanguage(short langId);

        // ---- the report engine's GDI drawing and measuring (C1.TalleRen.4's fonts, pens, text, printers) ----

        public const int WS_EX_TRANSPARENT = 0x20;
        public const int EM_SETPASSWORDCHAR = 0xCC;
        public const int NULL_BRUSH = 5;
        public const int PS_SOLID = 0, PS_DASH = 1, PS_DOT = 2, PS_DASHDOT = 3, PS_DASHDOTDOT = 4, PS_USERSTYLE = 7;
        public const int PS_ENDCAP_SQUARE = 0x100, PS_ENDCAP_FLAT = 0x200, PS_JOIN_MITER = 0x2000, PS_GEOMETRIC = 0x10000;

        /// <summary>Window messages sent by the engine's controls.</summary>
        public enum MessageBoxEnum
        {
            WM_NCACTIVATE = 0x86,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public void CopyFrom(Point p)
            {
                x = p.X;
                y = p.Y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SIZE
        {
            public int cx;
            public int cy;
        }

        /// <summary>A GDI logical font; a class, since callers fill it in place (Font.ToLogFont).</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class LOGFONT
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct TEXTMETRIC
        {
            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
            public int tmInternalLeading;
            public int tmExternalLeading;
            public int tmAveCharWidth;
            public int tmMaxCharWidth;
            public int tmWeight;
            public int tmOverhang;
            public int tmDigitizedAspectX;
            public int tmDigitizedAspectY;
            public char tmFirstChar;
            public char tmLastChar;
            public char tmDefaultChar;
            public char tmBreakChar;
            public byte tmItalic;
            public byte tmUnderlined;
            public byte tmStruckOut;
            public byte tmPitchAndFamily;
            public byte tmCharSet;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PANOSE
        {
            public byte bFamilyType, bSerifStyle, bWeight, bProportion, bContrast, bStrokeVariation, bArmStyle, bLetterform, bMidline, bXHeight;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct OUTLINETEXTMETRIC
        {
            public uint otmSize;
            public TEXTMETRIC otmTextMetrics;
            public byte otmFiller;
            public PANOSE otmPanoseNumber;
            public uint otmfsSelection;
            public uint otmfsType;
            public int otmsCharSlopeRise;
            public int otmsCharSlopeRun;
            public int otmItalicAngle;
            public uint otmEMSquare;
            public int otmAscent;
            public int otmDescent;
            public uint otmLineGap;
            public uint otmsCapEmHeight;
            public uint otmsXHeight;
            public RECT otmrcFontBox;
            public int otmMacAscent;
            public int otmMacDescent;
            public uint otmMacLineGap;
            public uint otmusMinimumPPEM;
            public POINT otmptSubscriptSize;
            public POINT otmptSubscriptOffset;
            public POINT otmptSuperscriptSize;
            public POINT otmptSuperscriptOffset;
            public uint otmsStrikeoutSize;
            public int otmsStrikeoutPosition;
            public int otmsUnderscoreSize;
            public int otmsUnderscorePosition;
            public IntPtr otmpFamilyName;
            public IntPtr otmpFaceName;
            public IntPtr otmpStyleName;
            public IntPtr otmpFullName;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct LOGBRUSH
        {
            public int lbStyle;
            public int lbColor;
            public IntPtr lbHatch;
        }

        /// <summary>The printer's record at level 2 (GetPrinter); a class for Marshal.PtrToStructure.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class PRINTER_INFO_2
        {
            public IntPtr pServerName;
            public IntPtr pPrinterName;
            public IntPtr pShareName;
            public IntPtr pPortName;
            public IntPtr pDriverName;
            public IntPtr pComment;
            public IntPtr pLocation;
            public IntPtr pDevMode;
            public IntPtr pSepFile;
            public IntPtr pPrintProcessor;
            public IntPtr pDatatype;
            public IntPtr pParameters;
            public IntPtr pSecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        }

        /// <summary>The printer's device mode, up to the fields the engine reads; a class for Marshal.PtrToStructure.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public short dmOrientation;
            public short dmPaperSize;
            public short dmPaperLength;
            public short dmPaperWidth;
            public short dmScale;
            public short dmCopies;
            public short dmDefaultSource;
            public short dmPrintQuality;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
        }

        /// <summary>A COLORREF (0x00BBGGRR) of a colour.</summary>
        public static int ColorToWin32(Color color)
        {
            return ColorTranslator.ToWin32(color);
        }

        // printer drivers and some GDI calls leave the FPU control word changed: it is set back to the runtime's
        private const uint _MCW_EM = 0x0008001F, _MCW_RC = 0x00000300, _CW_DEFAULT = 0x0009001F;

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _controlfp(uint newControl, uint mask);

        /// <summary>Sets the FPU's exception masks and rounding back to the defaults.</summary>
        public static void FixFPU()
        {
            if (IsWin32)
                _controlfp(_CW_DEFAULT, _MCW_EM | _MCW_RC);
        }

        /// <summary>A scope around a call that may change the FPU state: the state is set back when it ends.</summary>
        public sealed class FixFpu : IDisposable
        {
            public void Dispose()
            {
                FixFPU();
            }
        }

        private const int HORZRES = 8, VERTRES = 10, DESKTOPVERTRES = 117, DESKTOPHORZRES = 118;

        /// <summary>
        /// The screen's scaling: its physical pixels over the pixels the process sees (1 when not virtualized),
        /// for the screen holding the rectangle (the primary one for an empty rectangle).
        /// </summary>
        public static void ScreenScalingFactor(System.Drawing.Rectangle bounds, out float scaleX, out float scaleY)
        {
            scaleX = scaleY = 1f;
            IntPtr hdc = bounds.IsEmpty
                ? GetDC(IntPtr.Zero)
                : CreateDC("DISPLAY", System.Windows.Forms.Screen.FromRectangle(bounds).DeviceName, null, IntPtr.Zero);
            if (hdc == IntPtr.Zero)
                return;
            try
            {
                // the screen DC's capabilities from the GDI stand-in (stubs/Gdi32), as GetDC and CreateDC give it
                int horz = Gdi32.GetDeviceCaps(hdc, HORZRES), vert = Gdi32.GetDeviceCaps(hdc, VERTRES);
                if (horz > 0)
                    scaleX = Gdi32.GetDeviceCaps(hdc, DESKTOPHORZRES) / (float)horz;
                if (vert > 0)
                    scaleY = Gdi32.GetDeviceCaps(hdc, DESKTOPVERTRES) / (float)vert;
                if (scaleX <= 0)
                    scaleX = 1f;
                if (scaleY <= 0)
                    scaleY = 1f;
            }
            finally
            {
                if (bounds.IsEmpty)
                    Gdi32.ReleaseDC(IntPtr.Zero, hdc);
                else
                    Gdi32.DeleteDC(hdc);
            }
        }

        // the GDI text calls below go to the managed stand-in stubs/Gdi32 (Windows' gdi32 is not on Mono)

        public static IntPtr CreateDC(string driver, string device, string output, IntPtr initData) => Gdi32.CreateDC(driver, device);

        /// <summary>An information context: the display's is the stand-in's screen DC (as CreateDC's), a printer's Windows' (none off Win32).</summary>
        public static IntPtr CreateIC(string driver, string device, IntPtr output, IntPtr initData) =>
            string.Equals(driver, "DISPLAY", StringComparison.OrdinalIgnoreCase)
                ? Gdi32.CreateDC(driver, device)
                : IsWin32 ? CreateICNative(driver, device, output, initData) : IntPtr.Zero;

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "CreateIC")]
        private static extern IntPtr CreateICNative(string driver, string device, IntPtr output, IntPtr initData);

        public static IntPtr GetDC(IntPtr hWnd) => Gdi32.GetDC(hWnd);

        [DllImport("user32.dll")]
        public static extern int GetSysColor(int index);

        public static IntPtr SelectObject(IntPtr hdc, IntPtr obj) => Gdi32.SelectObject(hdc, obj);

        public static bool DeleteObject(IntPtr obj) => Gdi32.DeleteObject(obj);

        [DllImport("gdi32.dll")]
        public static extern IntPtr GetStockObject(int obj);

        public static IntPtr CreateFontIndirect([In] LOGFONT lf) =>
            Gdi32.CreateFontIndirect(lf.lfHeight, lf.lfWidth, lf.lfEscapement, lf.lfWeight, lf.lfItalic, lf.lfUnderline, lf.lfStrikeOut, lf.lfCharSet, lf.lfFaceName);

        public static bool GetTextMetrics(IntPtr hdc, ref TEXTMETRIC tm)
        {
            tm = ToTextMetric(Gdi32.GetTextMetrics(hdc));
            return true;
        }

        private static TEXTMETRIC ToTextMetric(Gdi32.FontMetrics m)
        {
            return new TEXTMETRIC
            {
                tmHeight = m.Height, tmAscent = m.Ascent, tmDescent = m.Descent, tmInternalLeading = m.InternalLeading,
                tmExternalLeading = m.ExternalLeading, tmAveCharWidth = m.AveCharWidth, tmMaxCharWidth = m.MaxCharWidth,
                tmWeight = m.Weight, tmDigitizedAspectX = m.DigitizedAspectX, tmDigitizedAspectY = m.DigitizedAspectY,
                tmFirstChar = m.FirstChar, tmLastChar = m.LastChar, tmDefaultChar = m.DefaultChar, tmBreakChar = m.BreakChar,
                tmItalic = m.Italic, tmUnderlined = m.Underlined, tmStruckOut = m.StruckOut,
                tmPitchAndFamily = m.PitchAndFamily, tmCharSet = m.CharSet,
            };
        }

        public static uint GetOutlineTextMetrics(IntPtr hdc, uint cbData, ref OUTLINETEXTMETRIC otm)
        {
            Gdi32.FontMetrics m = Gdi32.GetTextMetrics(hdc);
            otm.otmSize = cbData;
            otm.otmTextMetrics = ToTextMetric(m);
            otm.otmEMSquare = m.EMSquare;
            otm.otmAscent = m.OutlineAscent;
            otm.otmDescent = m.OutlineDescent;
            otm.otmLineGap = m.LineGap;
            return cbData;
        }

        /// <summary>The outline metrics of the font selected into the DC (the record's size is set here).</summary>
        public static uint GetOutlineTextMetrics(IntPtr hdc, ref OUTLINETEXTMETRIC otm)
        {
            otm.otmSize = (uint)Marshal.SizeOf(typeof(OUTLINETEXTMETRIC));
            return GetOutlineTextMetrics(hdc, otm.otmSize, ref otm);
        }

        public static bool GetTextExtentPoint32(IntPtr hdc, string text, int count, ref Size size)
        {
            int cx, cy;
            bool done = Gdi32.GetTextExtentPoint32(hdc, text, count, out cx, out cy);
            size = new Size(cx, cy);
            return done;
        }

        public static unsafe bool GetTextExtentExPoint(IntPtr hdc, string text, int count, int maxExtent, int* fit, int* dx, ref Size size)
        {
            int fitted, cx, cy;
            int[] extents = dx == null ? null : new int[count];
            bool done = Gdi32.GetTextExtentExPoint(hdc, text, count, maxExtent, out fitted, extents, out cx, out cy);
            if (fit != null)
                *fit = fitted;
            if (dx != null)
                Marshal.Copy(extents, 0, (IntPtr)dx, count);
            size = new Size(cx, cy);
            return done;
        }

        public static unsafe bool ExtTextOut(IntPtr hdc, int x, int y, uint options, RECT* rect, string text, int count, int* dx)
        {
            int[] advances = null;
            if (dx != null)
            {
                advances = new int[count];
                Marshal.Copy((IntPtr)dx, advances, 0, count);
            }
            System.Drawing.Rectangle? clip = rect == null ? (System.Drawing.Rectangle?)null : rect->ToRectangle();
            return Gdi32.ExtTextOut(hdc, x, y, options, clip, text, count, advances);
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int DrawText(IntPtr hdc, string text, int count, ref RECT rect, uint format);

        public static int SetTextColor(IntPtr hdc, int color) => Gdi32.SetTextColor(hdc, color);

        [DllImport("gdi32.dll")]
        public static extern int GetTextColor(IntPtr hdc);

        public static int SetBkMode(IntPtr hdc, int mode) => Gdi32.SetBkMode(hdc, mode);

        [DllImport("gdi32.dll")]
        public static extern bool GdiComment(IntPtr hdc, uint size, byte[] data);

        [DllImport("gdi32.dll")]
        public static extern bool GdiComment(IntPtr hdc, uint size, IntPtr data);

        public static IntPtr CreatePen(int style, int width, int color) => Gdi32.CreatePen(style, width, color);

        [DllImport("gdi32.dll")]
        public static extern IntPtr ExtCreatePen(int style, int width, ref LOGBRUSH brush, int styleCount, int[] styles);

        [DllImport("gdi32.dll")]
        public static extern IntPtr ExtCreatePen(int style, int width, ref LOGBRUSH brush, int styleCount, IntPtr styles);

        public static IntPtr CreateSolidBrush(int color) => Gdi32.CreateSolidBrush(color);

        [DllImport("gdi32.dll")]
        private static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr oldPoint);

        /// <summary>Moves the DC's current position.</summary>
        public static bool MoveTo(IntPtr hdc, int x, int y)
        {
            return MoveToEx(hdc, x, y, IntPtr.Zero);
        }

        [DllImport("gdi32.dll")]
        public static extern bool LineTo(IntPtr hdc, int x, int y);

        [DllImport("gdi32.dll")]
        public static extern bool Rectangle(IntPtr hdc, int left, int top, int right, int bottom);

        [DllImport("gdi32.dll")]
        public static extern bool Ellipse(IntPtr hdc, int left, int top, int right, int bottom);

        public static bool Polygon(IntPtr hdc, POINT[] points, int count)
        {
            var corners = new Point[count];
            for (int i = 0; i < count; i++)
                corners[i] = new Point(points[i].x, points[i].y);
            return Gdi32.Polygon(hdc, corners);
        }

        [DllImport("gdi32.dll")]
        public static extern bool StrokePath(IntPtr hdc);

        public static int FillRect(IntPtr hdc, ref RECT rect, IntPtr brush) => Gdi32.FillRect(hdc, rect.ToRectangle(), brush);

        [DllImport("user32.dll")]
        public static extern bool DrawFrameControl(IntPtr hdc, ref RECT rect, uint type, uint state);

        [DllImport("gdi32.dll")]
        public static extern bool PlayEnhMetaFile(IntPtr hdc, IntPtr hemf, ref RECT rect);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteEnhMetaFile(IntPtr hemf);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern int AddFontResource(string fileName);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool RemoveFontResource(string fileName);

        [DllImport("gdi32.dll")]
        public static extern IntPtr AddFontMemResourceEx(IntPtr font, int size, IntPtr reserved, ref int fontCount);

        [DllImport("gdi32.dll")]
        public static extern bool RemoveFontMemResourceEx(IntPtr handle);

        /// <summary>The printers through winspool (none off Win32).</summary>
        public static bool EnumPrinters(int flags, string name, int level, IntPtr printerEnum, int size, out int needed, out int returned)
        {
            needed = returned = 0;
            return IsWin32 && EnumPrintersNative(flags, name, level, printerEnum, size, out needed, out returned);
        }

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "EnumPrinters")]
        private static extern bool EnumPrintersNative(int flags, string name, int level, IntPtr printerEnum, int size, out int needed, out int returned);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool OpenPrinter(string printerName, ref IntPtr printer, IntPtr defaults);

        [DllImport("winspool.drv", SetLastError = true)]
        public static extern bool ClosePrinter(IntPtr printer);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetPrinter(IntPtr printer, int level, IntPtr info, int size, ref int needed);

        [DllImport("winspool.drv", CharSet = CharSet.Auto)]
        public static extern int DocumentProperties(IntPtr hwnd, IntPtr printer, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode);

        [DllImport("winspool.drv", CharSet = CharSet.Auto)]
        public static extern int DeviceCapabilities(string device, string port, ushort capability, IntPtr output, IntPtr devMode);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, EntryPoint = "GetDefaultPrinter")]
        private static extern bool GetDefaultPrinterNative(System.Text.StringBuilder buffer, ref int size);

        /// <summary>The name of the default printer, or null when there is none (off Win32, where winspool is not).</summary>
        public static string GetDefaultPrinter()
        {
            if (!IsWin32)
                return null;
            int size = 0;
            GetDefaultPrinterNative(null, ref size);
            if (size <= 0)
                return null;
            var buffer = new System.Text.StringBuilder(size);
            return GetDefaultPrinterNative(buffer, ref size) ? buffer.ToString() : null;
        }

        // ---- the report preview's calls (C1.Win.TalleRen.4: the pane, its EMF page map, its popups, 378's Util) ----

        public const int WM_ACTIVATE = 0x0006, WM_NCACTIVATE = 0x0086;
        public const int SW_SHOWNOACTIVATE = 4;

        /// <summary>Window messages the preview's designers post and handle.</summary>
        public enum Msgs
        {
            WM_LBUTTONDOWN = 0x0201,
            WM_USER = 0x0400,
        }

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

        // the design-time floaties' foreground check (303_C1's Floaties/Util.cs)
        [DllImport("kernel32.dll")]
        public static extern int GetCurrentProcessId();

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId(IntPtr hWnd, ref int processId);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessageNative(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Queues the message for the window (its WndProc gets it once the current message returns). Where user32 is
        /// missing (Mono off Windows) Mono's Windows Forms driver (its internal XplatUI.PostMessage) queues it.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                return PostMessageNative(hWnd, msg, wParam, lParam);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                var forms = typeof(System.Windows.Forms.Control).Assembly;
                Type msgType = forms.GetType("System.Windows.Forms.Msg");
                var post = msgType == null ? null : forms.GetType("System.Windows.Forms.XplatUI")?.GetMethod("PostMessage",
                    System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                    null, new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
                if (post == null)
                    throw;
                return (bool)post.Invoke(null, new object[] { hWnd, Enum.ToObject(msgType, (int)msg), wParam, lParam });
            }
        }

        /// <summary>GetDeviceCaps indices.</summary>
        public enum GetDeviceCaps_Index
        {
            LOGPIXELSX = 88,
            LOGPIXELSY = 90,
        }

        /// <summary>SetTextAlign's flags (the text alignment of an EMR_SETTEXTALIGN record).</summary>
        public enum TextAlignMask : uint
        {
            TA_RIGHT = 2,
            TA_CENTER = 6,
            TA_BOTTOM = 8,
            TA_BASELINE = 24,
        }

        // the GDI+ clip selected as the DC's clip, then a rectangle inverted in it (the pane's text selection)
        public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn) => Gdi32.SelectClipRgn(hdc, hrgn);

        public static bool InvertRect(IntPtr hdc, ref RECT rect) => Gdi32.InvertRect(hdc, rect.ToRectangle());

        /// <summary>A LOGFONTW as an EMF record holds it (no marshalling: the face name in place).</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public unsafe struct LOGFONT_UNMANAGED
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            public fixed char lfFaceName[32];
        }

        public static unsafe IntPtr CreateFontIndirect(ref LOGFONT_UNMANAGED lf)
        {
            string face;
            fixed (char* name = lf.lfFaceName)
            {
                int n = 0;
                while (n < 32 && name[n] != '\0')
                    n++;
                face = new string(name, 0, n);
            }
            return Gdi32.CreateFontIndirect(lf.lfHeight, lf.lfWidth, lf.lfEscapement, lf.lfWeight, lf.lfItalic, lf.lfUnderline, lf.lfStrikeOut, lf.lfCharSet, face);
        }

        // EMF records as Graphics.EnumerateMetafile hands them over: the data after the record's EMR header
        // (iType, nSize), so each struct starts with the record's first field; offsets in a record count from its header.

        [StructLayout(LayoutKind.Sequential)]
        public struct EMRSETTEXTALIGN
        {
            public uint iMode;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EMRSELECTOBJECT
        {
            public uint ihObject;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EMRDELETEOBJECT
        {
            public uint ihObject;
        }

        /// <summary>An EXTLOGFONTW up to its LOGFONTW (the full name, style and panose that follow are not read).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EXTLOGFONTW_UNMANAGED
        {
            public LOGFONT_UNMANAGED elfLogFont;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EMREXTCREATEFONTINDIRECT_UNMANAGED
        {
            public uint ihFont;
            public EXTLOGFONTW_UNMANAGED elfw;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EMRTEXT
        {
            public POINT ptlReference;
            public uint nChars;
            public uint offString;
            public uint fOptions;
            public RECT rcl;
            public uint offDx;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EMREXTTEXTOUTW
        {
            public RECT rclBounds;
            public uint iGraphicsMode;
            public float exScale;
            public float eyScale;
            public EMRTEXT emrtext;
        }

        /// <summary>Locales GetLocaleInfo answers for.</summary>
        public enum LOCALE : uint
        {
            LOCALE_USER_DEFAULT = 0x0400,
        }

        /// <summary>GetLocaleInfo's LCTYPEs.</summary>
        public enum LOCALE_X : uint
        {
            LOCALE_IMEASURE = 0x000D,
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetLocaleInfoW")]
        private static extern int GetLocaleInfoNative(uint locale, uint lcType, System.Text.StringBuilder data, int length);

        /// <summary>
        /// The locale's value of the LCTYPE. Where kernel32 is missing (Mono off Windows) the user's locale is the
        /// current region (.NET's): LOCALE_IMEASURE is "0" for metric, "1" for U.S. units.
        /// </summary>
        public static string GetLocaleInfo(LOCALE locale, uint lcType)
        {
            try
            {
                int length = GetLocaleInfoNative((uint)locale, lcType, null, 0);
                var data = new System.Text.StringBuilder(Math.Max(length, 1));
                GetLocaleInfoNative((uint)locale, lcType, data, length);
                return data.ToString();
            }
            catch (Exception e) when ((e is DllNotFoundException || e is EntryPointNotFoundException)
                && locale == LOCALE.LOCALE_USER_DEFAULT && lcType == (uint)LOCALE_X.LOCALE_IMEASURE)
            {
                return System.Globalization.RegionInfo.CurrentRegion.IsMetric ? "0" : "1";
            }
        }

        /// <summary>GDI+'s private font collections (the engine's embedded fonts).</summary>
        public static class Gdip
        {
            [DllImport("gdiplus.dll")]
            public static extern int GdipNewPrivateFontCollection(out IntPtr fontCollection);

            [DllImport("gdiplus.dll")]
            public static extern int GdipDeletePrivateFontCollection(out IntPtr fontCollection);

            [DllImport("gdiplus.dll")]
            public static extern int GdipPrivateAddMemoryFont(HandleRef fontCollection, HandleRef memory, int length);

            [DllImport("gdiplus.dll")]
            public static extern int GdipGetFontCollectionFamilyCount(HandleRef fontCollection, out int numFound);

            [DllImport("gdiplus.dll")]
            public static extern int GdipGetFontCollectionFamilyList(HandleRef fontCollection, int numSought, IntPtr[] families, out int numFound);

            [DllImport("gdiplus.dll")]
            public static extern int GdipCloneFontFamily(HandleRef family, out IntPtr clone);
        }
    }
}
