/*
 * Draws edit boxes, combo drop-down buttons, scroll arrows, spin buttons, push buttons and group
 * boxes through the Windows theme API (UxTheme) when theming is on, and otherwise falls back to
 * ControlPaint drawing or a false return. The constructor decides theming and stores the result in
 * the static _usingTheme, so all instances follow the most recently constructed one. Each drawing
 * method opens its theme-class handle lazily and keeps it on the instance. DrawItem, DrawText and
 * GetGroupBoxRegion close every handle when a theme call returns a failure HRESULT, so the next
 * draw reopens them. Static helpers report the OS version, DWM composition and the application's
 * visual-styles setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace C1.Win.GaldaZo
{
	internal class XpTheme: IDisposable
	{
		#region Constants
		/// <summary>
		/// Part and state ids passed as iPartId and iStateId to the theme calls; each is meaningful
		/// only with the theme class it is used with (EDIT, COMBOBOX, SPIN, BUTTON or SCROLLBAR).
		/// </summary>
		internal const int
			EP_EDITTEXT = 1,
			CP_DROPDOWNBUTTON = 1,
			SPNP_UP = 1,
			SPNP_DOWN = 2,
			BP_PUSHBUTTON = 1,
			BP_GROUPBOX = 4,
			SBP_ARROWBTN = 1,
			ABS_LEFTNORMAL = 9,   // and +0 ~ +3 for hot, pressed & disabled
			ABS_LEFTHOT = 10,
			ABS_LEFTPRESSED = 11,
			ABS_LEFTDISABLED = 12,
			ABS_RIGHTNORMAL = 13,   // and +0 ~ +3 for hot, pressed & disabled
			ABS_RIGHTHOT = 14,
			ABS_RIGHTPRESSED = 15,
			ABS_RIGHTDISABLED = 16;

		#endregion

		private enum UxThemeDllState
		{
			Unknown = 0,
			Present = 1,
			Absent = 2
		}
		private static bool _usingTheme;
		private Control _owner;

		/// <summary>
		/// Theme handles from OpenThemeData, owned by this instance; IntPtr.Zero means not opened
		/// yet or closed after a failure.
		/// </summary>
		private IntPtr _hTbTextBox;
		private IntPtr _hTbDropDownButton;
		private IntPtr _hTbScrollBar;
		private IntPtr _hTbSpin;
		private IntPtr _hTbPushButton;

		private static bool _themesSupported;

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr GetWindowTheme(IntPtr hWnd);

		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool IsThemeActive();
		
		[DllImport("UxTheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
		internal static extern bool IsAppThemed();

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr CloseThemeData(IntPtr hTheme);

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern bool IsThemeBackgroundPartiallyTransparent(
			IntPtr hTheme, 
			int iPartId, 
			int iStateId);

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr DrawThemeParentBackground(
			IntPtr hWnd, 
			IntPtr hdc, 
			ref Win32.RECT pRect);

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr DrawThemeBackground(
			IntPtr hTheme, 
			IntPtr hdc, 
			int iPartId, 
			int iStateId, 
			ref Win32.RECT pRect,
			IntPtr pClipRect);

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr DrawThemeText(
			IntPtr hTheme, 
			IntPtr hdc, 
			int iPartId, 
			int iStateId, 
			string pszText,
			int iCharCount,
			int dwTextFlags,
			int dwTextFlags2,
			ref Win32.RECT pRect);

		[DllImport("UXTHEME.DLL", ExactSpelling = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr GetThemeBackgroundRegion(
			IntPtr hTheme, 
			IntPtr hdc, 
			int iPartId, 
			int iStateId, 
			ref Win32.RECT pRect,
			out IntPtr pRegion);

		[DllImport("Kernel32.dll")]
		private static extern IntPtr LoadLibrary(string libname);

		[DllImport("Kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("dwmapi.dll")]
		public static extern int DwmIsCompositionEnabled(out bool enabled);

		/// <summary>
		/// OSFeature.IsPresent can throw on systems without theme support, and any exception is
		/// treated as no theme support.
		/// </summary>
		static XpTheme()
		{
		    try
		    {
                _themesSupported = OSFeature.Feature.IsPresent(OSFeature.Themes);
		    }
		    catch
		    {
		        _themesSupported = false;
		    }
        }

	    internal static bool IsWinXPOrBetter
		{
			get
			{
				Version v = Environment.OSVersion.Version;
				// Major 6 or higher passes outright; on major 5 the minor version must be at least
				// 1 and MajorRevision at least 1, so 5.1 with MajorRevision 0 gives false.
				return (v.Major > 5 || (v.Major == 5 && v.Minor >= 1 && v.MajorRevision >= 1));
			}
		}

		internal static bool IsVistaOrBetter
		{
			get
			{
				return Environment.OSVersion.Version.Major >= 6;
			}
		}
		
		private static bool s_dwmDisabled;

		internal static bool IsAero
		{
			get
			{
				// Once DwmIsCompositionEnabled has thrown (for example when dwmapi.dll cannot be
				// loaded), the flag latches and the call is never retried.
				if (s_dwmDisabled)
					return false;

				bool enabled = false;
				try
				{
					// Below major version 6 the call is skipped and enabled stays false.
					if (IsVistaOrBetter)
						DwmIsCompositionEnabled(out enabled);
				}
				catch
				{
					s_dwmDisabled = true;
				}

				return enabled;
			}
		}

		public static bool UseVisualStyles
		{
			get
			{
				bool flag = true;
				try
				{
					var application = typeof(Application);
					// The property is looked up by reflection with public and non-public static
					// flags; if it is not found, or reading it throws, the result defaults to
					// true.
					var prop = application.GetProperty("UseVisualStyles", System.Reflection.BindingFlags.Static  | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					if (prop != null)
						flag = (bool)prop.GetValue(null, null);
				}
				catch
				{
					flag = true;
				}
				return flag;
			}
		}

		internal XpTheme(Control control, bool designMode)
		{
			this._owner = control;
			// An exception here, such as a missing UxTheme entry point, leaves the static
			// _usingTheme at whatever an earlier instance set.
			try
			{
				// if design mode, force themes - an app is running designTime and themed is always true...
				_usingTheme = designMode || (_themesSupported && IsAppThemed() && IsThemeActive() && UseVisualStyles);
			}
			catch
			{
			}
		}
		void IDisposable.Dispose()
		{
			CloseThemeHandles();
		}

		/// <summary>
		/// Closes each open handle and zeroes it so the next draw reopens it lazily; handles
		/// already zero are skipped, so repeated calls do nothing further.
		/// </summary>
		internal void CloseThemeHandles()
		{
			if(this._hTbTextBox != IntPtr.Zero)
			{
				CloseThemeData(this._hTbTextBox);
				this._hTbTextBox = IntPtr.Zero;
			}

			if(this._hTbDropDownButton != IntPtr.Zero)
			{
				CloseThemeData(this._hTbDropDownButton);
				this._hTbDropDownButton = IntPtr.Zero;
			}

			if(this._hTbSpin != IntPtr.Zero)
			{
				CloseThemeData(this._hTbSpin);
				this._hTbSpin = IntPtr.Zero;
			}

			if(this._hTbPushButton != IntPtr.Zero)
			{
				CloseThemeData(this._hTbPushButton);
				this._hTbPushButton = IntPtr.Zero;
			}

			if(_hTbScrollBar != IntPtr.Zero)
			{
				CloseThemeData(_hTbScrollBar);
				_hTbScrollBar = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Partially transparent parts need the parent's background painted first, which requires
		/// an owner handle. A non-zero result from DrawThemeBackground is a failure HRESULT, so all
		/// handles are dropped and reopened on the next draw.
		/// </summary>
		internal void DrawItem(IntPtr dc, IntPtr hTheme, Rectangle rc, int part, int state)
		{
			Win32.RECT rect = new Win32.RECT(rc);
			if (IsThemeBackgroundPartiallyTransparent(hTheme, part, state) && _owner != null)
				DrawThemeParentBackground(_owner.Handle, dc, ref rect);
			if(DrawThemeBackground(hTheme, dc, part, state, ref rect, IntPtr.Zero) != IntPtr.Zero)
				CloseThemeHandles();
		}

		internal void DrawText(IntPtr dc, IntPtr hTheme, Rectangle rc, int part, int state, string text,
			int textFlags, int textFlags2)
		{
			Win32.RECT rect = new Win32.RECT(rc);
			if(DrawThemeText(hTheme, dc, part, state, text, text.Length, textFlags, textFlags2, 
				ref rect) != IntPtr.Zero)
				CloseThemeHandles();
		}

		internal void DrawImage(Graphics g, Image img, Rectangle r, bool enabled, bool pushed)
		{
			DrawUtil.DrawImage(g, img, r, enabled, pushed);
		}

		/// <summary>
		/// Returns false without drawing when themes are off or the EDIT class cannot be opened,
		/// and the caller must then paint the box itself.
		/// </summary>
		internal bool DrawTextBox(Graphics g, IntPtr dc, Rectangle rc, ThemeItemState state)
		{
			if (_usingTheme)
			{
				if (this._hTbTextBox == IntPtr.Zero)
					this._hTbTextBox = OpenThemeData(IntPtr.Zero, "EDIT");
				if (this._hTbTextBox != IntPtr.Zero)
				{
					DrawItem(dc, this._hTbTextBox, rc, EP_EDITTEXT, (int)state);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Disabled adds Inactive to the base state, and Pressed replaces it entirely: a pressed,
		/// non-flat button yields Flat | Pushed, not Normal | Pushed.
		/// </summary>
		internal ButtonState ConvertToButtonState(ThemeItemState state, bool flat)
		{
			ButtonState res = flat ? ButtonState.Flat : ButtonState.Normal;
			if(state == ThemeItemState.Disabled)
				res |= ButtonState.Inactive;
			else if(state == ThemeItemState.Pressed)
				res = ButtonState.Flat | ButtonState.Pushed;
			return res;
		}

		internal void DrawComboButton(Graphics g, IntPtr dc, Rectangle rc, ThemeItemState state, 
			bool flat)
		{
			if(_usingTheme)
			{
				if(this._hTbDropDownButton == IntPtr.Zero)
					this._hTbDropDownButton = OpenThemeData(IntPtr.Zero, "COMBOBOX");
				if(this._hTbDropDownButton != IntPtr.Zero)
				{
					DrawItem(dc, this._hTbDropDownButton, rc, CP_DROPDOWNBUTTON, (int)state);
					return;
				}
			}
			ControlPaint.DrawComboButton(g, rc, ConvertToButtonState(state, flat));
		}

		internal void DrawScrollLeftArrowButton(Graphics g, Rectangle rc, ThemeItemState state, 
			bool flat)
		{
			if(_usingTheme)
			{
				// While the HDC is held the Graphics object must not be used, so it is released
				// right after the themed draw.
				IntPtr dc = g.GetHdc();
				if(this._hTbScrollBar == IntPtr.Zero)
					this._hTbScrollBar = OpenThemeData(IntPtr.Zero, "SCROLLBAR");
				if(this._hTbScrollBar != IntPtr.Zero)
					DrawItem(dc, this._hTbScrollBar, rc, SBP_ARROWBTN, ABS_LEFTNORMAL + (int)state - 1);
				g.ReleaseHdc(dc);
			}
			else
				ControlPaint.DrawScrollButton(g, rc, ScrollButton.Left, ConvertToButtonState(state, flat));
		}

		internal void DrawScrollRightArrowButton(Graphics g, Rectangle rc, ThemeItemState state,
			bool flat)
		{
			if(_usingTheme)
			{
				IntPtr dc = g.GetHdc();
				if(this._hTbScrollBar == IntPtr.Zero)
					this._hTbScrollBar = OpenThemeData(IntPtr.Zero, "SCROLLBAR");
				if(this._hTbScrollBar != IntPtr.Zero)
					DrawItem(dc, this._hTbScrollBar, rc, SBP_ARROWBTN, ABS_RIGHTNORMAL + (int)state - 1);
				g.ReleaseHdc(dc);
			}
			else
				ControlPaint.DrawScrollButton(g, rc, ScrollButton.Right, ConvertToButtonState(state, flat));
		}
		internal void DrawSpinButtons(Graphics g, IntPtr dc, Rectangle rcUp, Rectangle rcDown, 
			ThemeItemState stateUp, ThemeItemState stateDown, bool flat)
		{
			if(_usingTheme)
			{
				if(this._hTbSpin == IntPtr.Zero)
					this._hTbSpin = OpenThemeData(IntPtr.Zero, "SPIN");
				if(this._hTbSpin != IntPtr.Zero)
					DrawItem(dc, this._hTbSpin, rcUp, SPNP_UP, (int)stateUp);
				// The handle is checked again because a failed up-button draw closes all handles;
				// the method then falls through and ControlPaint redraws both buttons.
				if(this._hTbSpin != IntPtr.Zero)
				{
					DrawItem(dc, this._hTbSpin, rcDown, SPNP_DOWN, (int)stateDown);
					return;
				}
			}
			ControlPaint.DrawScrollButton(g, rcUp, ScrollButton.Up, ConvertToButtonState(stateUp, flat));
			ControlPaint.DrawScrollButton(g, rcDown, ScrollButton.Down, ConvertToButtonState(stateDown, flat));
		}

		internal bool DrawPushButton(Graphics g, IntPtr dc, Rectangle rc, ThemeItemState state, 
			bool flat, string text)
		{
			if(_usingTheme)
			{
				if(this._hTbPushButton == IntPtr.Zero)
					this._hTbPushButton = OpenThemeData(IntPtr.Zero, "BUTTON");
				if(this._hTbPushButton != IntPtr.Zero)
				{
					DrawItem(dc, this._hTbPushButton, rc, BP_PUSHBUTTON, (int)state);
					if(String.IsNullOrEmpty(text) && this._hTbPushButton != IntPtr.Zero)
						return true;
				}
				// When the text is empty, the method returns true after a successful themed
				// background draw, and falls through to ControlPaint only if that draw failed.
				if(!String.IsNullOrEmpty(text)
					&& this._hTbPushButton != IntPtr.Zero)
				{
					// Combined flags equal 0x25, which centres the text horizontally and
					// vertically on one line; DrawText may close the handles on failure, yet the
					// method still returns true.
					const int
						DT_CENTER = 0x00000001,
						DT_VCENTER = 0x00000004,
						DT_SINGLELINE = 0x00000020;

					DrawText(dc, this._hTbPushButton, rc, BP_PUSHBUTTON, (int)state, text,
						DT_VCENTER | DT_CENTER | DT_SINGLELINE , 0);
					return true;
				}
			}
			ControlPaint.DrawButton(g, rc, ConvertToButtonState(state, flat));
			return false;
		}

		internal bool DrawGroupBox(IntPtr dc, Rectangle rc)
		{
			if(_usingTheme)
			{
				if(this._hTbPushButton == IntPtr.Zero)
					this._hTbPushButton = OpenThemeData(IntPtr.Zero, "BUTTON");
				if(this._hTbPushButton != IntPtr.Zero)
				{
					// Group boxes share the BUTTON class handle with push buttons and are always
					// drawn with state 1.
					DrawItem(dc, this._hTbPushButton, rc, BP_GROUPBOX, 1);
					return true;
				}
			}
			
			return false;
		}
		
		internal bool GetGroupBoxRegion(IntPtr dc, Rectangle rc, out IntPtr region)
		{
			region = IntPtr.Zero;
			if(_usingTheme)
			{
				if(this._hTbPushButton == IntPtr.Zero)
					this._hTbPushButton = OpenThemeData(IntPtr.Zero, "BUTTON");
				if(this._hTbPushButton != IntPtr.Zero)
				{
					Win32.RECT rect = new Win32.RECT(rc);
					// A zero HRESULT means success and region holds the result; on failure the
					// handles are closed and false is returned.
					if (GetThemeBackgroundRegion(this._hTbPushButton, dc, BP_GROUPBOX, 1,
						ref rect, out region) == IntPtr.Zero)
					{
						return true;
					}
					CloseThemeHandles();
				}
			}
			return false;
		}
	}
}
