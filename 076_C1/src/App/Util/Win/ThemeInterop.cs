/*
 * Wraps the Windows UxTheme visual-styles API to draw themed parts and to read their sizes, colors
 * and content areas. A static constructor records once whether the OS reports theme support, and
 * IsThemed combines that with live app and theme checks. Each instance opens theme handles lazily,
 * one per CLASSES value, caches them in a Hashtable and closes them all on Dispose. Methods taking
 * a Graphics borrow its device context into the shared hdc field and release it in a finally
 * block, while methods taking an hdc leave the context's ownership with the caller.
 */
namespace App.Util.Win
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    internal class ThemeInterop: IDisposable
    {
        /// <summary>
        /// Holds the device context taken from a Graphics only between GetHdc and ReleaseHdc inside
        /// the Graphics-based methods; no other method reads it, and after a release it still holds
        /// the released value.
        /// </summary>
        private nint hdc = System.IntPtr.Zero;
        /// <summary>
        /// Maps each CLASSES value to the theme handle opened for it; GetThemeHandle adds entries
        /// and only Dispose closes and removes them.
        /// </summary>
        private Hashtable themeHandles = new Hashtable();
        /// <summary>
        /// Set once by the static constructor. The Graphics-based methods and
        /// IsBackgroundTransparent check it first; the hdc-based methods, IsPartDefined and
        /// GetThemeColorOf do not.
        /// </summary>
        private static bool themesSupported = false;

        /// <summary>
        /// Runs once before the type is first used; the try/catch turns any failure of the
        /// OSFeature check into "unsupported" instead of letting it fail type initialization.
        /// </summary>
        static ThemeInterop(){
            themesSupported = false;
            try{
                themesSupported = OSFeature.Feature.IsPresent(OSFeature.Themes);
            }
            catch
            {
                themesSupported = false;
            }
        }

        /// <summary>
        /// P/Invoke declarations into UxTheme.dll; on most entries strings marshal as UTF-16, and
        /// ExactSpelling keeps the marshaller from searching for A- or W-suffixed names.
        /// </summary>
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="IsThemeActive")]
        internal static extern bool IsThemeActive();
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="IsAppThemed")]
        internal static extern bool IsAppThemed();
        /// <summary>
        /// Each StringBuilder receives one name, and the int after it gives that buffer's capacity
        /// in characters.
        /// </summary>
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="GetCurrentThemeName")]
        public static extern int GetCurrentThemeName(StringBuilder themeFileName, int maxFileNameChars, StringBuilder colorBuff, int maxColorChars, StringBuilder sizeBuff, int maxSizeChars);
        /// <summary>
        /// Returns a theme handle for the class-list string, or zero when no theme data matches;
        /// each handle must later go to CloseThemeData.
        /// </summary>
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="OpenThemeData")]
        internal static extern nint OpenThemeData(nint hwnd, string classList);
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="CloseThemeData")]
        internal static extern nint CloseThemeData(nint theme);
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="IsThemePartDefined")]
        internal static extern bool IsThemePartDefined(nint theme, int partId, int stateId);
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="DrawThemeBackground")]
        internal static extern nint DrawThemeBackground(nint theme, nint hdc, int partId, int stateId, ref NativeMethods.BoundsRect rect, ref NativeMethods.BoundsRect clipRect);
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="DrawThemeParentBackground")]
        internal static extern nint DrawThemeParentBackground(nint hwnd, nint hdc, ref NativeMethods.BoundsRect rect);
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="IsThemeBackgroundPartiallyTransparent")]
        internal static extern bool IsThemeBackgroundPartiallyTransparent(nint theme, int partId, int stateId);
        /// <summary>
        /// Passing zero for rect means no destination rectangle constrains the size; the result is
        /// written through size.
        /// </summary>
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="GetThemePartSize")]
        internal static extern nint GetThemePartSize(nint theme, nint hdc, int partId, int stateId, nint rect, int sizeType, ref NativeMethods.OffsetPoint size);
        /// <summary>
        /// charCount is the number of characters to draw; DrawText passes text.Length.
        /// </summary>
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="DrawThemeText")]
        internal static extern int DrawThemeText(nint theme, nint hdc, int partId, int stateId, string text, int charCount, int textFlags, int textFlags2, ref NativeMethods.BoundsRect rect);
        [DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true, EntryPoint="DrawThemeEdge")]
        internal static extern bool DrawThemeEdge(nint theme, nint hdc, int partId, int stateId, ref NativeMethods.BoundsRect destRect, uint edge, uint flags, ref NativeMethods.BoundsRect contentRect);
        [DllImport(@"UxTheme.dll", CharSet=CharSet.Unicode, EntryPoint="GetThemeBackgroundContentRect")]
        internal static extern int GetThemeBackgroundContentRect(nint theme, nint hdc, int partId, int stateId, ref NativeMethods.BoundsRect boundingRect, ref NativeMethods.BoundsRect contentRect);
        [DllImport(@"UxTheme.dll", EntryPoint="GetThemeColor")]
        internal static extern int GetThemeColor(nint theme, int partId, int stateId, int propId, ref int color);
        /// <summary>
        /// On success the region handle is written back through the ref argument.
        /// </summary>
        [DllImport(@"UxTheme.dll", EntryPoint="GetThemeBackgroundRegion")]
        internal static extern int GetThemeBackgroundRegion(nint theme, nint hdc, int partId, int stateId, ref NativeMethods.BoundsRect rect, ref nint region);

        /// <summary>
        /// Explicit interface implementation, so Dispose is reachable only through an IDisposable
        /// reference or a using statement. It closes every cached handle and then empties the
        /// cache, so any later call opens fresh handles through GetThemeHandle.
        /// </summary>
        void IDisposable.Dispose()
        {
            foreach (System.Collections.DictionaryEntry entry in this.themeHandles)
            {
                CloseThemeData((nint)entry.Value);
            }
            this.themeHandles.Clear();
        }

        /// <summary>
        /// True only when the static check found support and both IsAppThemed and IsThemeActive
        /// return true; &amp;&amp; short-circuits, so neither import is called without support, and
        /// any exception, such as a missing DLL, yields false.
        /// </summary>
        internal static bool IsThemed
        {
            get
            {
                try
                {
                    return (themesSupported && IsAppThemed()) && IsThemeActive();
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when not themed. Otherwise it passes a 512-character (0x200)
        /// StringBuilder as the colorBuff argument of GetCurrentThemeName, with null and zero for
        /// the file and size buffers, and returns whatever the API wrote into that buffer.
        /// </summary>
        internal static string CurrentThemeName
        {
            get
            {
                if (IsThemed)
                {
                    StringBuilder pszThemeFileName = new StringBuilder(0x200);
                    GetCurrentThemeName(null, 0, pszThemeFileName, pszThemeFileName.Capacity, null, 0);
                    return pszThemeFileName.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Opens a handle at most once per CLASSES value, using the enum member name from ToString
        /// as the class list and no window handle. Whatever OpenThemeData returns, zero included,
        /// is stored, so later calls return the cached value without opening again.
        /// </summary>
        private nint GetThemeHandle(CLASSES themeClass)
        {
            if (this.themeHandles.ContainsKey(themeClass))
            {
                return (nint)this.themeHandles[themeClass];
            }
            nint theme = OpenThemeData(System.IntPtr.Zero, themeClass.ToString());
            this.themeHandles.Add(themeClass, theme);
            return theme;
        }

        /// <summary>
        /// Asks UxTheme whether the class defines this part and state, opening the class handle on
        /// first use.
        /// </summary>
        internal bool IsPartDefined(CLASSES themeClass, int partId, int stateId)
        {
            nint theme = this.GetThemeHandle(themeClass);
            return IsThemePartDefined(theme, partId, stateId);
        }

        /// <summary>
        /// Converts bounds to a BoundsRect, lets GetThemeBackgroundContentRect fill contentRect,
        /// and converts that back to a Rectangle; the caller must keep hdc valid for the call.
        /// </summary>
        internal System.Drawing.Rectangle GetContentRect(CLASSES themeClass, nint hdc, int partId, int stateId, System.Drawing.Rectangle bounds)
        {
            nint hTheme = this.GetThemeHandle(themeClass);
            NativeMethods.BoundsRect pRect = new NativeMethods.BoundsRect(bounds);
            NativeMethods.BoundsRect contentRect = default(NativeMethods.BoundsRect);
            GetThemeBackgroundContentRect(hTheme, hdc, partId, stateId, ref pRect, ref contentRect);
            return contentRect.ToRectangle();
        }

        /// <summary>
        /// Passes the same rect as bounds and clip, so nothing outside bounds is painted;
        /// DrawBackgroundWithRects takes a separate clip.
        /// </summary>
        internal void DrawBackground(CLASSES themeClass, nint hdc, int partId, int stateId, System.Drawing.Rectangle bounds)
        {
            nint hTheme = this.GetThemeHandle(themeClass);
            NativeMethods.BoundsRect pRect = new NativeMethods.BoundsRect(bounds);
            DrawThemeBackground(hTheme, hdc, partId, stateId, ref pRect, ref pRect);
        }

        internal void DrawBackgroundWithRects(CLASSES themeClass, nint hdc, int partId, int stateId, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clip)
        {
            nint hTheme = this.GetThemeHandle(themeClass);
            NativeMethods.BoundsRect pRect = new NativeMethods.BoundsRect(bounds);
            NativeMethods.BoundsRect clipRect = new NativeMethods.BoundsRect(clip);
            DrawThemeBackground(hTheme, hdc, partId, stateId, ref pRect, ref clipRect);
        }

        /// <summary>
        /// Draws the whole string, passing text.Length as the count and 0 as the second flag set; a
        /// null text throws at text.Length before UxTheme is reached.
        /// </summary>
        internal void DrawText(CLASSES themeClass, nint hdc, int partId, int stateId, string text, int textFlags, System.Drawing.Rectangle bounds)
        {
            nint hTheme = this.GetThemeHandle(themeClass);
            NativeMethods.BoundsRect pRect = new NativeMethods.BoundsRect(bounds);
            DrawThemeText(hTheme, hdc, partId, stateId, text, text.Length, textFlags, 0, ref pRect);
        }

        /// <summary>
        /// Static because it needs no cached theme handle: UxTheme paints the background of the
        /// parent of hwnd into bounds on the given hdc.
        /// </summary>
        internal static void DrawParentBackground(nint hwnd, nint hdc, System.Drawing.Rectangle bounds)
        {
            NativeMethods.BoundsRect pRect = new NativeMethods.BoundsRect(bounds);
            DrawThemeParentBackground(hwnd, hdc, ref pRect);
        }

        /// <summary>
        /// Returns Size.Empty without touching the Graphics when themes are unsupported. Otherwise
        /// it borrows the Graphics's HDC, asks for the part size with size type 1 and no rect, and
        /// releases the HDC in finally, since GDI+ cannot draw on that Graphics while its HDC is
        /// held; an exception propagates after the release.
        /// </summary>
        internal System.Drawing.Size GetPartSize(System.Drawing.Graphics graphics, int partId, int stateId, CLASSES themeClass)
        {
            if (!themesSupported)
            {
                return System.Drawing.Size.Empty;
            }
            this.hdc = graphics.GetHdc();
            System.Drawing.Size empty = System.Drawing.Size.Empty;
            try
            {
                nint theme = this.GetThemeHandle(themeClass);
                // The fields are assigned before the ref call because C# requires a definitely
                // assigned struct to pass by ref.
                NativeMethods.OffsetPoint size;
                size.X = 0;
                size.Y = 0;
                GetThemePartSize(theme, this.hdc, partId, stateId, System.IntPtr.Zero, 1, ref size);
                empty = new System.Drawing.Size(size.X, size.Y);
            }
            finally
            {
                graphics.ReleaseHdc(this.hdc);
            }
            return empty;
        }

        /// <summary>
        /// Does nothing when themes are unsupported; otherwise it borrows the Graphics's HDC for
        /// DrawBackground and releases it in finally, even if drawing throws.
        /// </summary>
        internal void DrawBackgroundOnGraphics(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, int partId, int stateId, CLASSES themeClass)
        {
            if (themesSupported)
            {
                this.hdc = graphics.GetHdc();
                try
                {
                    this.DrawBackground(themeClass, this.hdc, partId, stateId, bounds);
                }
                finally
                {
                    graphics.ReleaseHdc(this.hdc);
                }
            }
        }

        /// <summary>
        /// Same borrow-and-release pattern as DrawBackgroundOnGraphics, but clip limits painting
        /// separately from bounds.
        /// </summary>
        internal void DrawBackgroundRectsOnGraphics(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clip, int partId, int stateId, CLASSES themeClass)
        {
            if (themesSupported)
            {
                this.hdc = graphics.GetHdc();
                try
                {
                    this.DrawBackgroundWithRects(themeClass, this.hdc, partId, stateId, bounds, clip);
                }
                finally
                {
                    graphics.ReleaseHdc(this.hdc);
                }
            }
        }

        /// <summary>
        /// Returns false when themes are unsupported; otherwise it reports whether the part's
        /// background has transparent areas, which tells a caller whether the parent must be
        /// painted first, for example with DrawParentBackground.
        /// </summary>
        internal bool IsBackgroundTransparent(int partId, int stateId, CLASSES themeClass)
        {
            if (!themesSupported)
            {
                return false;
            }
            nint theme = this.GetThemeHandle(themeClass);
            return IsThemeBackgroundPartiallyTransparent(theme, partId, stateId);
        }

        /// <summary>
        /// Borrows the HDC like the other Graphics-based methods; the same rect is passed as
        /// destination and content rectangle, so the content rect the API computes overwrites
        /// pRect, which is not read afterwards.
        /// </summary>
        internal void DrawEdgeOnGraphics(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, int partId, int stateId, uint edge, uint flags, CLASSES themeClass)
        {
            if (themesSupported)
            {
                this.hdc = graphics.GetHdc();
                try
                {
                    nint theme = this.GetThemeHandle(themeClass);
                    NativeMethods.BoundsRect pRect = new NativeMethods.BoundsRect(bounds);
                    DrawThemeEdge(theme, this.hdc, partId, stateId, ref pRect, edge, flags, ref pRect);
                }
                finally
                {
                    graphics.ReleaseHdc(this.hdc);
                }
            }
        }

        /// <summary>
        /// Reads a system color by index through NativeMethods.GetSysColor and converts the Win32
        /// COLORREF to a Color; it does not consult the theme.
        /// </summary>
        internal static System.Drawing.Color ColorFromWin32(int index)
        {
            return ColorTranslator.FromWin32(NativeMethods.GetSysColor(index));
        }

        /// <summary>
        /// color starts at 0, so if GetThemeColor does not write it, ColorTranslator.FromWin32
        /// turns 0 into black.
        /// </summary>
        internal System.Drawing.Color GetThemeColorOf(int partId, int stateId, int propId, CLASSES themeClass)
        {
            int color = 0;
            nint theme = this.GetThemeHandle(themeClass);
            GetThemeColor(theme, partId, stateId, propId, ref color);
            return ColorTranslator.FromWin32(color);
        }
    }
}
