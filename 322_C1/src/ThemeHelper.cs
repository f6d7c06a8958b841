using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Collections;

using C1.Util.Win;
using RECT = C1.Util.Win.Win32.RECT;
using SIZE = C1.Util.Win.Win32.SIZE;
using System.Windows.Forms;

/// <summary>
/// 用于调用 PInvoke 的 UxTheme.dll 主题方法，只适用于 Windows XP 以上的操作系统
/// </summary>
internal class ThemeHelper : IDisposable
{
	// 检测操作系统是否支持
	static ThemeHelper()
	{
		// Detects if we're running on Windows 95 or 98 and, if so, don't attempt to call
		// into any of the UxTheme-related methods
		// 检测操作系统，只有 Windows XP 及更高版本才支持主题风格
		try
		{
			// OSFeature reports whether the system supports visual styles; if it does not, no
			// UxTheme call is made.
			bool b = System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.Themes);
			ThemeHelper.m_ThemesSupported = b;
		}
		catch
		{
			ThemeHelper.m_ThemesSupported = false;
		}
	}

	/// <summary>
	/// Read only by the instance drawing methods and IsThemed; a static field set once by the
	/// static constructor.
	/// </summary>
	private static bool m_ThemesSupported = false;

	/// <summary>
	/// Returns returns true if there is a theme active or false otherwise
	/// </summary>
	internal static bool IsThemed
	{
		get
		{
			try
			{
				// All three must hold: the system supports themes, this application is themed, and
				// a theme is active. Any failure of the native calls is treated as not themed.
				return (m_ThemesSupported && IsAppThemed() && IsThemeActive());
			}
			catch
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Get the name of the currently active theme in the system
	/// </summary>
	internal static string CurrentThemeName
	{
		get 
		{
			if (IsThemed)
			{
				StringBuilder sb = new StringBuilder(512);
				// Asks only for the color scheme name, 512 characters at most; the file name and
				// size buffers are passed as null.
				GetCurrentThemeName(null, 0, sb, sb.Capacity, null, 0); 
				return sb.ToString();
			}
			else
				return string.Empty;
		}
	}

	/// <summary>
	/// Compares only the file name of the active theme file, case-insensitively, so the folder
	/// where it is installed does not matter.
	/// </summary>
	internal static bool IsAeroTheme()
	{
		try
		{
			if (IsThemed)
			{
				StringBuilder themeFileName = new StringBuilder(512);
				// Asks only for the theme file path; the color and size outputs are skipped.
				GetCurrentThemeName(themeFileName, themeFileName.Capacity, null, 0, null, 0);
				string s = System.IO.Path.GetFileName(themeFileName.ToString());
				if (string.Equals("aero.msstyles", s, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
		}
		catch { }
		return false;
	}

	#region DllImports

	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern bool IsThemeActive();

	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern bool IsAppThemed();

	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	public static extern int GetCurrentThemeName(System.Text.StringBuilder pszThemeFileName, int dwMaxNameChars, System.Text.StringBuilder pszColorBuff, int dwMaxColorChars, System.Text.StringBuilder pszSizeBuff, int cchMaxSizeChars);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern IntPtr CloseThemeData(IntPtr hTheme);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern bool IsThemePartDefined(IntPtr hTheme, int iPartId, int iStateId);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT pRect, ref RECT pClipRect);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern IntPtr DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref RECT pRect);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern IntPtr GetThemePartSize(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, IntPtr pRect, int eSize, ref SIZE size);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern int DrawThemeText(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, string text, int iCharCount, int dwTextFlags, int dwTextFlags2, ref RECT pRect);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode, ExactSpelling=true)]
	internal static extern bool DrawThemeEdge(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pDestRect, uint uEdge, uint uFlags, ref RECT pContentRect);
    
	[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
	internal static extern int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pBoundingRect, ref RECT pContentRect);
    
	[DllImport("UxTheme.dll")]
	internal static extern int GetThemeColor(IntPtr hTheme, int iPartId, int iStateId, int iPropId, ref int pColor);
    
	[DllImport("UxTheme.dll")]
	internal static extern int GetThemeBackgroundRegion(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, ref IntPtr pRegion);
	#endregion

	#region Private Vars

	/// <summary>
	/// Holds the device context only between GetHdc and ReleaseHdc inside one drawing call; it is
	/// not valid outside that span.
	/// </summary>
	private IntPtr hDC = IntPtr.Zero;
	// 保存主题引用的引用
	private Hashtable hthemes = new Hashtable();
	#endregion

	#region Dispose

	/// <summary>
	/// This MUST be called when we're done with this object to close the theme handles
	/// </summary>
	void IDisposable.Dispose()
	{
		// Each cached handle is closed once here; the object must not be used after disposal,
		// because the cache is cleared.
		IDictionaryEnumerator en = hthemes.GetEnumerator();
		while (en.MoveNext())
			CloseThemeData((IntPtr)en.Value);

		hthemes.Clear();
	}

	#endregion

	#region Private Utility Methods

	/// <summary>
	/// Used to get the corresponding theme-reference if it already exists
	/// </summary>
	/// <param name="name">The class of theme to return the corresponding reference to</param>
	/// <returns>An intptr which is the theme reference</returns>
	private IntPtr GetThemeHandle(CLASSES name)
	{
		// Caches one theme handle per class so the theme data is opened only once. A handle that
		// fails to open (zero) is cached as well and returned on every later call.
		if (hthemes.ContainsKey(name))
			return (IntPtr)hthemes[name];
		else
		{
			// Passing no window handle opens the theme data for the class by its enum name alone.
			IntPtr handle = OpenThemeData(IntPtr.Zero, name.ToString());
			hthemes.Add(name, handle);
			return handle;
		}
	}
    
	#endregion

	#region IsThemePartDefined
	/// <summary>
	/// Returns true if a theme part If that part is not defined in the theme 
	/// </summary>
	/// <param name="name">Class of theme the theme handle belongs to</param>
	/// <param name="part">Part to check definition for</param>
	/// <param name="state">State of Part to check definition for</param>
	internal bool IsPartDefined(CLASSES name, int part, int state)
	{
		// Callers must pass part and state ids valid for that class.
		return IsThemePartDefined(GetThemeHandle(name), part, state);
	}
	#endregion

	#region GetThemeBackgroundContentRect
	/// <summary>
	/// Returns the content area for the background defined by the visual style
	/// </summary>
	/// <param name="name">The class of the theme for which this reference is related</param>
	/// <param name="hdc">Device context to use</param>
	/// <param name="partId">Part id reference</param>
	/// <param name="stateId">State id reference</param>
	/// <param name="bounds">The bounds of the part</param>
	internal Rectangle GetContentRect(CLASSES name, IntPtr hdc, int partId, int stateId, Rectangle bounds)
	{
		IntPtr hTheme = GetThemeHandle(name);
		// The native call takes and returns RECTs; its return code is ignored, so on failure an
		// empty rectangle comes back.
		RECT boundsRect = new RECT(bounds);
		RECT contentRect = new RECT();
		GetThemeBackgroundContentRect(hTheme, hdc, partId, stateId, ref boundsRect, ref contentRect);
		return contentRect.ToRectangle();
	}
	#endregion

	#region DrawThemeBackground on device context
	/// <summary>
	/// Draws the background image defined by the visual style on the specified device context
	/// </summary>
	internal void DrawBackground(CLASSES name, IntPtr hdc, int partId, int stateId, Rectangle bounds)
	{
		IntPtr hTheme = GetThemeHandle(name);
		RECT rect = new RECT(bounds);
		// The same rectangle serves as both the drawing bounds and the clip, so nothing is drawn
		// outside bounds.
		DrawThemeBackground(hTheme, hdc, partId, stateId, ref rect, ref rect);
	}

	/// <summary>
	/// Draws the background image defined by the visual style on the specified device context, clipped
	/// </summary>
	internal void DrawBackgroundClipped(CLASSES name, IntPtr hdc, int partId, int stateId, Rectangle bounds, Rectangle clip)
	{
		IntPtr hTheme = GetThemeHandle(name);
		RECT rect = new RECT(bounds);
		RECT clipRect = new RECT(clip);
		DrawThemeBackground(hTheme, hdc, partId, stateId, ref rect, ref clipRect);
	}
	#endregion

	#region DrawThemeText
	/// <summary>
	/// Draw the text in cases where the theme itself does the rendering
	/// </summary>
	/// <param name="name">The class of the theme for which this reference is related</param>
	/// <param name="hdc">Device context to use</param>
	/// <param name="iPartId">Part id reference such as for checkbox it may be 3 and up</param>
	/// <param name="iStateId">State id reference such as for checkbox it may be 3 and up</param>
	/// <param name="text">Text to draw</param>
	/// <param name="teFlags">Text flags to use. Refer TextFormatFlags</param>
	/// <param name="rect">The bounds of the theme to draw the part</param>
	internal void DrawText(CLASSES name, IntPtr hdc, int iPartId, int iStateId, string text, int teFlags, Rectangle rect)
	{
		IntPtr hTheme = GetThemeHandle(name);
		RECT drawRect = new RECT(rect);
		// The whole string is drawn; teFlags holds the DrawText-style flags, and the second flags
		// argument is always 0.
		DrawThemeText(hTheme, hdc, iPartId, iStateId, text, text.Length, teFlags, 0, ref drawRect);
	}
	#endregion

	#region DrawThemeParentBackground
	/// <summary>
	/// This method is called for those themes which are partially transparent if the parent is
	/// fully themed provided there's no background image on the parent window
	/// </summary>
	/// <param name="hWnd">The control of the transparent control with which Graphics Object created is associated with</param>
	/// <param name="hDC">Device context of the Transparent control</param>
	/// <param name="bounds">Bounds of the transparent control on which you need to draw</param>
	internal static void DrawParentBackground(IntPtr hWnd, IntPtr hDC, Rectangle bounds)
	{
		RECT rect = new RECT(bounds);
		DrawThemeParentBackground(hWnd, hDC, ref rect);
	}
	#endregion

	#region GetThemePartSize
	/// <summary>
	/// Get the default size for the element based on the supplied type and size
	/// </summary>
	/// <param name="g">Graphics resource of the control for which DC is required</param>
	/// <param name="iPartId">Part id reference such as for checkbox it may be 3 and up</param>
	/// <param name="iStateId">State id reference such as for checkbox it may be 3 and up</param>
	/// <param name="className">Type of theme part to get the size for</param>
	internal Size GetPartSize(Graphics g, int iPartId, int iStateId, CLASSES className)
	{
		// Returns an empty size without touching the Graphics object when themes are unsupported.
		if (!m_ThemesSupported)
			return Size.Empty;

		// GetHdc locks the Graphics object until ReleaseHdc, so the release sits in finally to run
		// even if the theme call throws.
		hDC = g.GetHdc();
		Size themesize = Size.Empty;

		try
		{
			IntPtr hTheme = GetThemeHandle(className);
			SIZE sizeTheme;
			sizeTheme.cx = sizeTheme.cy = 0;
        
			// TS_TRUE requests the size the part is actually drawn at, not the minimum size; no
			// bounding rectangle is passed.
			GetThemePartSize(hTheme, hDC, iPartId, iStateId, IntPtr.Zero,(Int32)THEMESIZE.TS_TRUE, ref sizeTheme);
        
			themesize = new Size(sizeTheme.cx, sizeTheme.cy);
		}
		finally
		{
			g.ReleaseHdc(hDC);
		}

		return themesize;
	}
	#endregion

	#region DrawThemeBackground
	/// <summary>
	/// Draws the background image defined by the visual style for the specified control
	/// </summary>
	/// <param name="g">Graphics resource of the control for which DC is required</param>
	/// <param name="bounds">The bounds of the theme to draw the part</param>
	/// <param name="partid">Part id reference corresponding to the state of the control</param>
	/// <param name="stateid">State id reference</param>
	/// <param name="name">The class of the theme for which this reference is related</param>
	internal void DrawBackgroundOnGraphics(Graphics g, Rectangle bounds, int partid, int stateid, CLASSES name)
	{
		if (!m_ThemesSupported)
			return;

		hDC = g.GetHdc();

		try
		{
			DrawBackground(name, hDC, partid, stateid, bounds);
		}
		finally
		{
			g.ReleaseHdc(hDC);
		}
	}

	/// <summary>
	/// Draws the background image defined by the visual style for the specified control
	/// </summary>
	/// <param name="g">Graphics resource of the control for which DC is required</param>
	/// <param name="bounds">The bounds of the theme to draw the part</param>
	/// <param name="clip">Clipping DC value is set to</param>
	/// <param name="partid">Part id reference corresponding to the state of the control</param>
	/// <param name="stateid">State id reference</param>
	/// <param name="name">The class of the theme for which this reference is related</param>
	internal void DrawBackgroundClippedOnGraphics(Graphics g, Rectangle bounds, Rectangle clip, int partid, int stateid, CLASSES name)
	{
		if (!m_ThemesSupported)
			return;

		hDC = g.GetHdc();

		try
		{
			DrawBackgroundClipped(name, hDC, partid, stateid, bounds, clip);
		}
		finally
		{
			g.ReleaseHdc(hDC);
		}
	}
	#endregion

	#region IsThemeBackgroundPartiallyTransparent
	/// <summary>
	/// Checks if the Theme Background is Partially Transparent
	/// </summary>
	/// <param name="partId">Part id reference such as for checkbox it may be 3 and up</param>
	/// <param name="stateId">State id reference such as for checkbox it may be 3 and up</param>
	/// <param name="name">The class of the theme for which this reference is related</param>
	internal bool IsPartTransparent(int partId, int stateId, CLASSES name)
	{
		if (!m_ThemesSupported)
			return false;

		return IsThemeBackgroundPartiallyTransparent(GetThemeHandle(name), partId, stateId);
	}
	#endregion

	#region DrawThemeEdge
	/// <summary>
	/// Draws one or more edges of geomatrical figures defined by the visual style
	/// </summary>
	/// <param name="g">Graphics resource of the control for which DC is required</param>
	/// <param name="rect">Specifies the rectangle where the edges are to be drawn</param>
	/// <param name="iPartId">Part id reference such as for checkbox it may be 3 and up</param>
	/// <param name="iStateId">State id reference such as for checkbox it may be 3 and up </param>
	/// <param name="uEdge">Specifies Which edges of the rectangle to draw. ORed value of BF_*</param>
	/// <param name="uFlags">Indicated inner, outer or mono edge.  ORed value of BF_*</param>
	/// <param name="name">The class of the theme for which this reference is related</param>
	internal void DrawEdgeOnGraphics(Graphics g, Rectangle rect, int iPartId, int iStateId, uint uEdge, uint uFlags, CLASSES name)
	{
		if (!m_ThemesSupported)
			return;
		hDC = g.GetHdc();

		try
		{
			IntPtr hTheme = GetThemeHandle(name);
			RECT drawRect = new RECT(rect);
			// The same RECT is passed as both the destination and the content output, so the
			// content rectangle overwrites it and is then thrown away.
			DrawThemeEdge(hTheme, hDC, iPartId, iStateId, ref drawRect, uEdge, uFlags, ref drawRect);
		}
		finally
		{
			g.ReleaseHdc(hDC);
		}
	}
	#endregion

	#region GetSysColor / GetSysColor
	/// <summary>
	/// Returns the Color value by calling GetSytemColor DLL
	/// </summary>
	/// <param name="t">System default color index</param>
	/// <returns>Supported windows OS System color value</returns>
	internal static Color GetSystemColor(int t)
	{
		return ColorTranslator.FromWin32(Win32.GetSysColor(t));
	}

	/// <summary>
	/// Returns the Color value for the propId specified
	/// </summary>
	/// <param name="partId">Part id reference such as for checkbox it may be 3 and up</param>
	/// <param name="stateId">State id reference such as for checkbox it may be 3 and up</param>
	/// <param name="propId">One of The COLOR_xxx Constants in tmschema.xml documentation file</param>
	/// <param name="name">The class of the theme for which this reference is related</param>
	/// <returns>Color value</returns>
	internal Color GetColor(int partId, int stateId, int propId, CLASSES name)
	{
		int color = 0;
		
		// The HRESULT is ignored; if the call fails, color stays 0 and converts to black.
		GetThemeColor(this.GetThemeHandle(name), partId, stateId, propId, ref color);
		
		return ColorTranslator.FromWin32(color);
	}
	#endregion
}
