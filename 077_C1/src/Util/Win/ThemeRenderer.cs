/*
 * Wraps the Windows visual styles API so that controls can draw themed parts and read their sizes,
 * colors and transparency. A static constructor checks once whether the OS offers themes. The
 * Graphics-based helpers and the transparency check return early, or report nothing, when it does
 * not. Theme handles are opened on first use for each theme class and kept in a table for the life
 * of the instance. Dispose closes them all, so callers should dispose the renderer when done. The
 * Graphics-based helpers borrow a device context, pass it to the handle-based drawing methods and
 * release it in a finally block.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections;

namespace C1.Util.Win
{
	// uxtheme.dll support.
	internal class ThemeRenderer : System.IDisposable
	{
		/// <summary>
		/// Holds the device context borrowed from a Graphics, valid only between GetHdc and
		/// ReleaseHdc inside one helper; each helper overwrites it, and it must not be used after
		/// that helper returns.
		/// </summary>
		private nint hdc = System.IntPtr.Zero;
		/// <summary>
		/// Maps each CLASSES value to the theme handle opened for it; GetTheme fills it and Dispose
		/// empties it.
		/// </summary>
		private Hashtable themeHandles = new Hashtable();

		/// <summary>
		/// Set once per process by the static constructor and read by the instance helpers before
		/// they touch the native API.
		/// </summary>
		private static bool themesSupported;

		static ThemeRenderer()
		{
			try
			{
				themesSupported = OSFeature.Feature.IsPresent(OSFeature.Themes);
			}
			catch
			{
				// Any exception from the feature check is treated as no theme support, so later
				// calls skip the native API instead of failing.
				themesSupported = false;
			}
		}

		void System.IDisposable.Dispose()
		{
			// Closes every cached handle, then clears the table, so a second Dispose finds nothing
			// to close.
			var enumerator = themeHandles.GetEnumerator();
			while (enumerator.MoveNext())
				CloseThemeData((nint)((DictionaryEntry)enumerator.Current).Value);
			themeHandles.Clear();
		}

		/// <summary>
		/// ExactSpelling binds each entry point by its exact name, and CharSet.Unicode marshals
		/// string arguments as UTF-16.
		/// </summary>
		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool IsThemeActive();

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool IsAppThemed();

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		public static extern int GetCurrentThemeName(System.Text.StringBuilder themeFileName, int maxNameChars, System.Text.StringBuilder colorBuff, int maxColorChars, System.Text.StringBuilder sizeBuff, int maxSizeChars);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern nint OpenThemeData(nint hWnd, string className);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern nint CloseThemeData(nint theme);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool IsThemePartDefined(nint theme, int partId, int stateId);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern nint DrawThemeBackground(nint theme, nint hdc, int partId, int stateId, ref NativeMethods.NativeRect pRect, ref NativeMethods.NativeRect pClipRect);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern nint DrawThemeParentBackground(nint hwnd, nint hdc, ref NativeMethods.NativeRect pRect);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool IsThemeBackgroundPartiallyTransparent(nint theme, int partId, int stateId);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern nint GetThemePartSize(nint theme, nint hdc, int partId, int stateId, nint prc, int eSize, ref NativeMethods.NativeSize psz);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern int DrawThemeText(nint theme, nint hdc, int partId, int stateId, string text, int charCount, int textFlags, int textFlags2, ref NativeMethods.NativeRect pRect);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool DrawThemeEdge(nint theme, nint hdc, int iPartId, int iStateId, ref NativeMethods.NativeRect pRect, uint uEdge, uint uFlags, ref NativeMethods.NativeRect pContentRect);

		[DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetThemeBackgroundContentRect(nint theme, nint hdc, int partId, int stateId, ref NativeMethods.NativeRect pBoundingRect, ref NativeMethods.NativeRect pContentRect);

		internal static bool IsThemeEnabled()
		{
			try
			{
				// Short-circuit order means the native calls run only when themes are supported,
				// and any exception they throw yields false.
				return themesSupported && IsAppThemed() && IsThemeActive();
			}
			catch
			{
				return false;
			}
		}

		internal static string GetThemeName()
		{
			if (IsThemeEnabled())
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(512);
				// Only the color buffer is requested, so the returned string is the color scheme
				// name, not the theme file name; an unthemed system returns an empty string.
				GetCurrentThemeName(null, 0, stringBuilder, stringBuilder.Capacity, null, 0);
				return stringBuilder.ToString();
			}
			return string.Empty;
		}

		private nint GetTheme(CLASSES themeClass)
		{
			// A cached handle is reused, so each theme class is opened at most once per instance.
			if (themeHandles.ContainsKey(themeClass))
				return (nint)this.themeHandles[themeClass];
			// The class name passed to the API is the enum member name, and no window is tied to
			// the handle.
			nint intPtr = OpenThemeData(System.IntPtr.Zero, themeClass.ToString());
			// The handle is stored whatever value the call returned, so later calls for this class
			// reuse it.
			this.themeHandles.Add(themeClass, intPtr);
			return intPtr;
		}

		internal bool IsPartDefined(CLASSES themeClass, int partId, int stateId)
		{
			return IsThemePartDefined(this.GetTheme(themeClass), partId, stateId);
		}

		internal System.Drawing.Rectangle GetContentRect(CLASSES themeClass, nint hdc, int partId, int stateId, System.Drawing.Rectangle bounds)
		{
			nint intPtr = this.GetTheme(themeClass);
			NativeMethods.NativeRect structRect = new NativeMethods.NativeRect(bounds);
			NativeMethods.NativeRect pRect = default(NativeMethods.NativeRect);
			// pRect starts zeroed and receives the content area that the API computes inside the
			// bounds.
			GetThemeBackgroundContentRect(intPtr, hdc, partId, stateId, ref structRect, ref pRect);
			return pRect.b();
		}

		internal void DrawBackground(CLASSES themeClass, nint hdc, int partId, int stateId, System.Drawing.Rectangle bounds)
		{
			nint intPtr = this.GetTheme(themeClass);
			NativeMethods.NativeRect rect = new NativeMethods.NativeRect(bounds);
			// Passing the bounds as the clip rectangle too keeps the drawing inside the part's own
			// bounds.
			DrawThemeBackground(intPtr, hdc, partId, stateId, ref rect, ref rect);
		}

		internal void DrawBackgroundRegions(CLASSES themeClass, nint hdc, int partId, int stateId, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipBounds)
		{
			nint intPtr = this.GetTheme(themeClass);
			NativeMethods.NativeRect pRect = new NativeMethods.NativeRect(bounds);
			NativeMethods.NativeRect structRect = new NativeMethods.NativeRect(clipBounds);
			DrawThemeBackground(intPtr, hdc, partId, stateId, ref pRect, ref structRect);
		}

		internal void DrawText(CLASSES themeClass, nint hdc, int partId, int stateId, string text, int textFlags, System.Drawing.Rectangle bounds)
		{
			nint intPtr = this.GetTheme(themeClass);
			NativeMethods.NativeRect pRect = new NativeMethods.NativeRect(bounds);
			// The full string length is passed as the character count, so text must not be null;
			// the second flags value is always 0.
			DrawThemeText(intPtr, hdc, partId, stateId, text, text.Length, textFlags, 0, ref pRect);
		}

		internal static void DrawParentBackground(nint hwnd, nint hdc, System.Drawing.Rectangle bounds)
		{
			NativeMethods.NativeRect pRect = new NativeMethods.NativeRect(bounds);
			DrawThemeParentBackground(hwnd, hdc, ref pRect);
		}

		internal System.Drawing.Size GetPartSize(System.Drawing.Graphics graphics, int partId, int stateId, CLASSES themeClass)
		{
			// Without theme support the size is reported as 0 by 0, and no device context is
			// taken.
			if (!themesSupported)
				return System.Drawing.Size.Empty;
			// The Graphics must not be drawn on until ReleaseHdc in the finally block returns the
			// context.
			this.hdc = graphics.GetHdc();
			System.Drawing.Size result = System.Drawing.Size.Empty;
			try
			{
				nint intPtr = this.GetTheme(themeClass);
				NativeMethods.NativeSize size;
				// Zeroing both fields means the result is 0 by 0 if the call writes nothing; the
				// call's return code is not checked.
				size.boc = 0;
				size.b = 0;
				// A zero rectangle pointer and 1 are passed as the size kind; the size is written
				// into size.
				GetThemePartSize(intPtr, this.hdc, partId, stateId, System.IntPtr.Zero, 1, ref size);
				result = new System.Drawing.Size(size.boc, size.b);
			}
			finally
			{
				graphics.ReleaseHdc(this.hdc);
			}
			return result;
		}

		internal void PaintBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, int partId, int stateId, CLASSES themeClass)
		{
			if (!themesSupported)
				return;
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

		internal void PaintBackgroundRegions(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipBounds, int partId, int stateId, CLASSES themeClass)
		{
			if (!themesSupported)
				return;
			this.hdc = graphics.GetHdc();
			try
			{
				this.DrawBackgroundRegions(themeClass, this.hdc, partId, stateId, bounds, clipBounds);
			}
			finally
			{
				graphics.ReleaseHdc(this.hdc);
			}
		}

		internal bool IsBackgroundPartiallyTransparent(int partId, int stateId, CLASSES themeClass)
		{
			// Short-circuit order avoids opening a theme handle when themes are unsupported.
			return themesSupported && IsThemeBackgroundPartiallyTransparent(this.GetTheme(themeClass), partId, stateId);
		}

		internal void PaintEdge(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, int partId, int stateId, uint edge, uint flags, CLASSES themeClass)
		{
			if (!themesSupported)
				return;
			this.hdc = graphics.GetHdc();
			try
			{
				var theme = this.GetTheme(themeClass);
				var rect = new NativeMethods.NativeRect(bounds);
				// The same rect is passed as the bounds and as the content output, so the call may
				// overwrite it; rect is not read afterwards.
				DrawThemeEdge(theme, this.hdc, partId, stateId, ref rect, edge, flags, ref rect);
			}
			finally
			{
				graphics.ReleaseHdc(this.hdc);
			}
		}

		internal static System.Drawing.Color GetSystemColor(int index)
		{
			// Converts the value from NativeMethods.GetSysColor with FromWin32, which reads the
			// int as 0x00BBGGRR.
			return System.Drawing.ColorTranslator.FromWin32(NativeMethods.GetSysColor(index));
		}

		internal System.Drawing.Color GetColor(int partId, int stateId, int propId, CLASSES themeClass)
		{
			// If the call leaves num at 0, FromWin32 yields black; for example, 0x0000FF would
			// give pure red.
			int num = 0;
			GetThemeColor(this.GetTheme(themeClass), partId, stateId, propId, ref num);
			return System.Drawing.ColorTranslator.FromWin32(num);
		}

		[DllImport("UxTheme.dll")]
		internal static extern int GetThemeColor(nint theme, int partId, int stateId, int propId, ref int color);

		[DllImport("UxTheme.dll")]
		internal static extern int GetThemeBackgroundRegion(nint theme, nint hdc, int partId, int stateId, ref NativeMethods.NativeRect pRect, ref nint region);
	}
}
