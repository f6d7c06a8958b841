/*
 * Wraps the Windows UxTheme API to check whether visual styles are on and to draw or measure
 * themed parts. Theme handles are opened lazily for each theme class, cached in a Hashtable for
 * the object's lifetime, and closed together in Dispose. The Graphics-based methods first check
 * the static themesPresent flag, borrow an HDC from the Graphics, call the HDC-based helper or
 * API, and release the HDC in a finally block. The other methods take an HDC from the caller or
 * need none.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;


internal class VisualStyleRenderer: IDisposable
{
    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern bool IsThemeActive();

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern bool IsAppThemed();

    /// <summary>
    /// Each output buffer is paired with its capacity in characters; passing null and 0 skips that
    /// output.
    /// </summary>
    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    public static extern int GetCurrentThemeName(StringBuilder pszThemeFileName,
    int cchMaxNameChars,
    StringBuilder pszColorBuff,
    int cchMaxColorChars,
    StringBuilder pszSizeBuff,
    int cchMaxSizeChars);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classes);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern IntPtr CloseThemeData(IntPtr hTheme);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern bool IsThemePartDefined(IntPtr hTheme, int partId, int stateId);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref C1.Util.Win.Win32.RECT pRect, ref C1.Util.Win.Win32.RECT pClipRect);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern IntPtr DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref C1.Util.Win.Win32.RECT pRect);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern IntPtr GetThemePartSize(IntPtr hTheme, IntPtr hdc, int partId, int stateId, IntPtr pRect, int eSize, ref C1.Util.Win.Win32.SIZE psz);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern int DrawThemeText(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, string text, int iCharCount, int dwTextFlags, int dwTextFlags2, ref C1.Util.Win.Win32.RECT pRect);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
    internal static extern bool DrawThemeEdge(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref C1.Util.Win.Win32.RECT pDestRect, uint uEdge, uint edgeFlags, ref C1.Util.Win.Win32.RECT pClipRect);

    [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
    internal static extern int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int iPartId, int stateType,
       ref C1.Util.Win.Win32.RECT pBoundingRegion, ref C1.Util.Win.Win32.RECT pContentRegion);

    [DllImport("UxTheme.dll")]
    internal static extern int GetThemeColor(IntPtr hTheme, int iPartId, int iStateId, int iPropId, ref int pColor);

    [DllImport("UxTheme.dll")]
    internal static extern int GetThemeBackgroundRegion(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref C1.Util.Win.Win32.RECT pRect, ref IntPtr hRegion);

    /// <summary>
    /// Set once by the static constructor to whether the OS reports theme support.
    /// </summary>
    private static bool themesPresent;
    /// <summary>
    /// Holds the HDC borrowed from a Graphics; it is valid only between GetHdc and ReleaseHdc
    /// within a single call.
    /// </summary>
    private IntPtr hdc = IntPtr.Zero;

    static VisualStyleRenderer()
    {
        try
        {
            // If the feature check throws, themes are treated as absent.
            themesPresent = OSFeature.Feature.IsPresent(OSFeature.Themes);
        }
        catch
        {
            themesPresent = false;
        }
    }
    /// <summary>
    /// Closes every cached handle and empties the cache, so any later call opens fresh handles.
    /// This is an explicit interface implementation, so it is reached only through IDisposable, for
    /// example by a using block.
    /// </summary>
    void IDisposable.Dispose()
    {
        foreach (DictionaryEntry de in themeHandles)
        {
            CloseThemeData((IntPtr)de.Value);
        }
        themeHandles.Clear();
    }
    /// <summary>
    /// Keys are theme class values and values are boxed IntPtr theme handles.
    /// </summary>
    private Hashtable themeHandles = new Hashtable();

    internal static bool IsVisualStylesEnabled
    {
        get
        {
            try
            {
                // All three must hold: the OS supports themes, the application is themed, and a
                // theme is active. Any exception from the native calls yields false.
                return themesPresent && IsAppThemed() && IsThemeActive();
            }
            catch
            {
                return false;
            }
        }
    }
    internal static string CurrentThemeName
    {
        get
        {
            if (IsVisualStylesEnabled)
            {
                // Only the colour scheme buffer of 512 characters is requested; the file and size
                // outputs are skipped.
                StringBuilder b = new System.Text.StringBuilder(512);
                GetCurrentThemeName(null, 0, b, b.Capacity, null, 0);
                return b.ToString();
            }
            return string.Empty;
        }
    }

    internal static bool IsAeroThemeActive()
    {
        try
        {
            if (IsVisualStylesEnabled)
            {
                StringBuilder themeFile = new StringBuilder(512);
                GetCurrentThemeName(themeFile, themeFile.Capacity, null, 0, null, 0);
                // Only the file name of the theme path is compared, case-insensitively. Any
                // exception along the way falls through to false.
                string fileName = System.IO.Path.GetFileName(themeFile.ToString());
                if (string.Equals("aero.msstyles", fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        catch { }
        return false;
    }

    private IntPtr GetThemeHandle(C1.Util.Win.CLASSES themeClass)
    {
        if (themeHandles.ContainsKey(themeClass))
        {
            return (IntPtr)themeHandles[themeClass];
        }

        // Opens theme data without a window, using the enum value's name as the class list. The
        // handle is cached even if the call returned zero, so it is not reopened until Dispose
        // clears the cache.
        IntPtr handle = OpenThemeData(IntPtr.Zero, themeClass.ToString());
        themeHandles.Add(themeClass, handle);
        return handle;
    }

    internal bool IsPartDefined(C1.Util.Win.CLASSES themeClass, int partId, int stateId)
    {
        return IsThemePartDefined(GetThemeHandle(themeClass), partId, stateId);
    }

    internal Rectangle GetContentRectangle(C1.Util.Win.CLASSES themeClass, IntPtr hDC, int partId, int stateId, Rectangle bounds)
    {
        IntPtr tmp = GetThemeHandle(themeClass);
        C1.Util.Win.Win32.RECT r = new C1.Util.Win.Win32.RECT(bounds);
        C1.Util.Win.Win32.RECT content = new C1.Util.Win.Win32.RECT();
        // Fills content with the area inside the part's borders for the given bounds. The returned
        // status is not checked, so on failure content keeps the value given by new RECT().
        GetThemeBackgroundContentRect(tmp, hDC, partId, stateId, ref r, ref content);
        return content.ToRectangle();
    }

    internal void DrawBackgroundHandle(C1.Util.Win.CLASSES themeClass, IntPtr hDC, int partId, int stateId, Rectangle bounds)
    {
        IntPtr tmp = GetThemeHandle(themeClass);
        C1.Util.Win.Win32.RECT rBounds = new C1.Util.Win.Win32.RECT(bounds);
        // Bounds is passed again as the clip rectangle, so drawing stays within bounds.
        DrawThemeBackground(tmp, hDC, partId, stateId, ref rBounds, ref rBounds);
    }

    internal void DrawBackgroundHandleClipped(C1.Util.Win.CLASSES themeClass, IntPtr hDC, int partId, int stateId, Rectangle bounds, Rectangle clip)
    {
        IntPtr tmp = GetThemeHandle(themeClass);
        C1.Util.Win.Win32.RECT rBounds = new C1.Util.Win.Win32.RECT(bounds);
        C1.Util.Win.Win32.RECT rClip = new C1.Util.Win.Win32.RECT(clip);
        DrawThemeBackground(tmp, hDC, partId, stateId, ref rBounds, ref rClip);
    }

    internal void DrawText(C1.Util.Win.CLASSES themeClass, IntPtr hDC, int partId, int stateId, string text, int flags, Rectangle bounds)
    {
        IntPtr tmp = GetThemeHandle(themeClass);
        C1.Util.Win.Win32.RECT rBounds = new C1.Util.Win.Win32.RECT(bounds);
        // The full text length is passed as the character count; flags go to dwTextFlags, and
        // dwTextFlags2 is 0.
        DrawThemeText(tmp, hDC, partId, stateId, text, text.Length, flags, 0, ref rBounds);
    }

    /// <summary>
    /// Static, so the handle comes from the caller rather than from the cache.
    /// </summary>
    internal static void DrawParentBackground(IntPtr hTheme, IntPtr hdc, Rectangle rect)
    {
        C1.Util.Win.Win32.RECT r = new C1.Util.Win.Win32.RECT(rect);
        DrawThemeParentBackground(hTheme, hdc, ref r);
    }

    internal Size GetPartSize(Graphics g, int partId, int stateId, C1.Util.Win.CLASSES themeClass)
    {
        // Without themes it returns Size.Empty and never touches the Graphics.
        if (!themesPresent) return Size.Empty;

        hdc = g.GetHdc();
        Size sz;
        sz = Size.Empty;

        try
        {
            IntPtr tmp = GetThemeHandle(themeClass);
            C1.Util.Win.Win32.SIZE s;
            s.cx = 0;
            s.cy = 0;

            // A null rectangle and eSize 1, the THEMESIZE value TS_TRUE, request the part's own
            // size. If the call fails, s stays 0 by 0.
            GetThemePartSize(tmp, hdc, partId, stateId, IntPtr.Zero, 1, ref s);
            sz = new Size(s.cx, s.cy);
        }
        finally
        {
            // The HDC must be released before the Graphics is used again, because the Graphics
            // cannot be drawn on while its HDC is held.
            g.ReleaseHdc(hdc);
        }

        return sz;
    }

    internal void DrawBackground(Graphics g, Rectangle rect, int partId, int stateId, C1.Util.Win.CLASSES themeClass)
    {
        if (!themesPresent) return;
        hdc = g.GetHdc();

        try
        {
            DrawBackgroundHandle(themeClass, hdc, partId, stateId, rect);
        }
        finally
        {
            g.ReleaseHdc(hdc);
        }
    }

    internal void DrawBackgroundClipped(Graphics g, Rectangle bounds, Rectangle clipRect, int partId, int stateId, C1.Util.Win.CLASSES themeClass)
    {
        if (!themesPresent) return;
        hdc = g.GetHdc();

        try
        {
            DrawBackgroundHandleClipped(themeClass, hdc, partId, stateId, bounds, clipRect);
        }
        finally
        {
            g.ReleaseHdc(hdc);
        }
    }

    /// <summary>
    /// Needs no HDC, only the cached theme handle.
    /// </summary>
    internal bool IsBackgroundPartiallyTransparent(int partId, int stateId, C1.Util.Win.CLASSES themeClass)
    {
        if (!themesPresent) return false;
        return IsThemeBackgroundPartiallyTransparent(GetThemeHandle(themeClass), partId, stateId);
    }

    internal void DrawEdge(Graphics g, Rectangle rectBound, int partId, int stateId, UInt32 edge, UInt32 edgeFlags, C1.Util.Win.CLASSES themeClass)
    {
        if (!themesPresent) return;
        hdc = g.GetHdc();

        try
        {
            IntPtr tmp = GetThemeHandle(themeClass);
            C1.Util.Win.Win32.RECT rBound = new C1.Util.Win.Win32.RECT(rectBound);
            // The bounding rectangle also serves as the clip rectangle.
            DrawThemeEdge(tmp, hdc, partId, stateId, ref rBound, (uint)edge, (uint)edgeFlags, ref rBound);
        }
        finally
        {
            g.ReleaseHdc(hdc);
        }
    }

    /// <summary>
    /// Static and independent of themes: converts the COLORREF from GetSysColor into a Color.
    /// </summary>
    internal static Color GetSystemColor(int systemColorIndex)
    {
        return ColorTranslator.FromWin32(C1.Util.Win.Win32.GetSysColor(systemColorIndex));
    }

    internal Color GetColor(int partId, int stateId, int propId, C1.Util.Win.CLASSES themeClass)
    {
        int result = 0;
        // If the call fails, result stays 0, which FromWin32 turns into black.
        GetThemeColor(GetThemeHandle(themeClass), partId, stateId, propId, ref result);
        return ColorTranslator.FromWin32(result);
    }
}
