/*
 * Draws edit boxes, combo drop-down buttons, scroll arrows, spin buttons, push buttons and group
 * boxes through the Windows visual-styles API when theming is active, and otherwise through
 * ControlPaint. Each instance opens one theme handle per theme class on first use and keeps it
 * until CloseThemeHandles. That method also runs on Dispose and after any theme call that returns
 * nonzero, so the next draw reopens the handles. Themed drawing uses an HDC taken from the
 * Graphics and released in finally. The theming decision sits in a static flag that every
 * constructor overwrites, so the most recently created instance decides for all of them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime;
using System.Reflection;

namespace C1.Win.GaldaZo
{
	internal class XpTheme : IDisposable
	{
		/// <summary>
		/// Part and state ids passed to the theme API together with a handle of the matching theme
		/// class.
		/// </summary>
		internal const int EP_EDITTEXT					= 1;
		internal const int CP_DROPDOWNBUTTON			= 1;
		internal const int SPNP_UP						= 1;
		internal const int SPNP_DOWN					= 2;
		internal const int BP_PUSHBUTTON				= 1;
		internal const int BP_GROUPBOX					= 4;
		internal const int SBP_ARROWBTN					= 1;

		/// <summary>
		/// The scroll-arrow states come in groups of four, so a group base plus ThemeItemState
		/// minus one selects the state.
		/// </summary>
		internal const int	ABS_LEFTNORMAL				= 9;
		internal const int ABS_LEFTHOT					= 10;
		internal const int ABS_LEFTPRESSED				= 11;
		internal const int ABS_LEFTDISABLED				= 12;

		internal const int ABS_RIGHTNORMAL				= 13;
		internal const int ABS_RIGHTHOT					= 14;
		internal const int ABS_RIGHTPRESSED				= 15;
		internal const int ABS_RIGHTDISABLED			= 16;
		
		/// <summary>
		/// Static, but set by each constructor, so every instance reads the value the last
		/// constructor wrote.
		/// </summary>
		private static bool _appThemed;
		/// <summary>
		/// Once DwmIsCompositionEnabled throws, IsAero stops calling it and answers false for the
		/// rest of the process.
		/// </summary>
		private static bool _aProblemInDwmFunction;


		private enum UxThemeDllState
		{
			Unknown = 0,
			Present,
			Absent
		}

		internal static bool IsWinXPOrBetter
		{
			get
			{
				Version version = System.Environment.OSVersion.Version;
				// Major 6 and above always pass; version 5.1 passes only when MajorRevision is at
				// least 1, and 5.0 never passes.
				return version.Major > 5 || (version.Major == 5 && version.Minor >= 1 && version.MajorRevision >= 1);
			}
		}

		internal static bool IsVistaOrBetter
		{
			get
			{				
				return System.Environment.OSVersion.Version.Major >= 6;
			}
		}

		internal static bool IsAero
		{
			get
			{
				if(_aProblemInDwmFunction)
					return false;

				bool result = false;
				try
				{
					// Before major version 6 the DWM call is skipped and the result stays false.
					if(IsVistaOrBetter)
						C1.Util.Win.Win32.DwmIsCompositionEnabled(ref result);
				}
				catch
				{
					_aProblemInDwmFunction = true;
				}
				return result;
			}
		}

		public static bool UseVisualStyles
		{
			get
			{
				bool value = true;
				try
				{
					// Reads Application.UseVisualStyles by reflection, including non-public
					// members; a missing property or any exception leaves the result true.
					PropertyInfo prop = typeof(Application).GetProperty("UseVisualStyles", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					if (prop != null)
					{
						value = (bool)prop.GetValue(null, null);
					}
				}
				catch
				{
					value = true;
				}
				return value;
			}
		}

		private Control _control;
		private bool _disposed;

		private IntPtr _hEdit;
		private IntPtr _hComboBox;
		private IntPtr _hScrollArrow;
		private IntPtr _hSpin;
		private IntPtr _hButton;

		private static bool s_available;
		static XpTheme()
		{
			try
			{
				// If the feature query throws, themes count as unavailable.
				s_available = OSFeature.Feature.IsPresent(OSFeature.Themes);
			}
			catch
			{
				s_available = false;
			}
		}

		internal XpTheme(Control control, bool designMode)
		{
			_control = control;

			try
			{
				// Design mode forces themed drawing. At run time, all four checks must pass. An
				// exception keeps whatever value an earlier instance stored.
				_appThemed = (designMode || (s_available && C1.Util.Win.Win32.IsAppThemed() && C1.Util.Win.Win32.IsThemeActive() && UseVisualStyles));
			}
			catch
			{}
		}

		void IDisposable.Dispose()
		{
			// After disposal every Draw method skips the themed path, so the ControlPaint
			// fallbacks or a false return follow.
			_disposed = true;
			CloseThemeHandles();
		}

		internal void CloseThemeHandles()
		{
			// Each handle is closed once and zeroed, so a later draw reopens it and a repeated
			// call closes nothing twice.
			if (_hEdit != IntPtr.Zero)
			{
				C1.Util.Win.Win32.CloseThemeData(_hEdit);
				_hEdit = IntPtr.Zero;
			}
			if (_hComboBox != IntPtr.Zero)
			{
				C1.Util.Win.Win32.CloseThemeData(_hComboBox);
				_hComboBox = IntPtr.Zero; 
			}
			if (_hSpin != IntPtr.Zero)
			{
				C1.Util.Win.Win32.CloseThemeData(_hSpin);
				_hSpin = IntPtr.Zero; 
			}
			if (_hButton != IntPtr.Zero)
			{
				C1.Util.Win.Win32.CloseThemeData(_hButton);
				_hButton = IntPtr.Zero; 
			}
			if (_hScrollArrow != IntPtr.Zero)
			{
				C1.Util.Win.Win32.CloseThemeData(_hScrollArrow);
				_hScrollArrow = IntPtr.Zero;
			}
		}

		internal void DrawItem(
			IntPtr dc, IntPtr hTheme, Rectangle rc, int part, int state)
		{
			C1.Util.Win.Win32.RECT rect = new C1.Util.Win.Win32.RECT(rc);

			// Partially transparent parts need the parent's background painted first, so the gaps
			// show the parent. This is skipped when there is no control, and reading Handle
			// creates one if it does not exist yet.
			if (C1.Util.Win.Win32.IsThemeBackgroundPartiallyTransparent(hTheme, part, state) &&
				_control != null)
			{
				C1.Util.Win.Win32.DrawThemeParentBackground(_control.Handle, dc, ref rect);
			}

			// A nonzero result is treated as failure: every cached handle is closed, and the next
			// draw reopens them.
			if (C1.Util.Win.Win32.DrawThemeBackground(hTheme, dc, part, state,
				ref rect, IntPtr.Zero) != IntPtr.Zero)
			{
				CloseThemeHandles();
			}
		}

		internal void DrawText(
			IntPtr dc, IntPtr hTheme, Rectangle rc, int part, int state,
			string text, int textFlags, int textFlags2)
		{
			C1.Util.Win.Win32.RECT rect = new C1.Util.Win.Win32.RECT(rc);

			// text.Length is passed as the character count, so the text must not be null;
			// DrawPushButton checks for that before calling.
			if (C1.Util.Win.Win32.DrawThemeText(hTheme, dc, part, state,
				text, text.Length, textFlags, textFlags2, ref rect) != IntPtr.Zero)
			{
				CloseThemeHandles();
			}
		}
		
		internal void DrawImage(Graphics g, Image img, Rectangle r, Color transparent, bool enabled, bool pushed)
		{
			DrawUtil.DrawImage(g, img, r, transparent, enabled, pushed);
		}

		internal bool DrawTextBox(Graphics g, Rectangle rc, ThemeItemState state)
		{
			// Returns true only when drawn themed. On false the caller must draw the box itself,
			// since there is no fallback here.
			if (_appThemed && !_disposed)
			{
				if (_hEdit == IntPtr.Zero)
				{
					_hEdit = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "EDIT");
				}
				if (_hEdit != IntPtr.Zero)
				{
					IntPtr dc = g.GetHdc();
					try
					{
						DrawItem(dc, _hEdit, rc, EP_EDITTEXT, (int)state);
					}
					finally
					{
						g.ReleaseHdc(dc);
					}
					return true;
				}
			}
			return false;
		}

		internal ButtonState ConvertToButtonState(ThemeItemState state, bool flat)
		{
			// Disabled adds Inactive to Normal or Flat. Pressed replaces everything with Flat |
			// Pushed whatever flat says. For example, flat false and Pressed gives Flat | Pushed.
			ButtonState buttonState = flat ? ButtonState.Flat : ButtonState.Normal;
			if (state == ThemeItemState.Disabled)
				buttonState |= ButtonState.Inactive;
			else if (state == ThemeItemState.Pressed)
				buttonState = ButtonState.Flat | ButtonState.Pushed;
			return buttonState;
		}

		internal void DrawComboButton(Graphics g, Rectangle rc, ThemeItemState state, bool flat)
		{
			if (_appThemed && !_disposed)
			{
				if (_hComboBox == IntPtr.Zero)
				{
					_hComboBox = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "COMBOBOX");
				}
				if (_hComboBox != IntPtr.Zero)
				{
					IntPtr dc = g.GetHdc();
					try
					{
						DrawItem(dc, _hComboBox, rc, CP_DROPDOWNBUTTON, (int)state);
					}
					finally
					{
						g.ReleaseHdc(dc);
					}
					return;
				}
			}

			
			// Reached when theming is off, the object is disposed, or the COMBOBOX handle could
			// not be opened.
			ControlPaint.DrawComboButton(g, rc, ConvertToButtonState(state, flat));
		}

		internal void DrawScrollLeftArrowButton(Graphics g, Rectangle rc, ThemeItemState state, bool flat)
		{
			if (_appThemed && !_disposed)
			{
				// The HDC is taken before the handle is opened. If opening fails, nothing is
				// drawn, because the ControlPaint branch runs only when theming is off or the
				// object is disposed.
				IntPtr dc = g.GetHdc();
				try
				{
					if (_hScrollArrow == IntPtr.Zero)
					{
						_hScrollArrow = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
					}
					if (_hScrollArrow != IntPtr.Zero)
					{
						//normal = 9, hot = 10, pressed = 11, disabled = 12
						// state + case named offset (9-10-11-12) -1(as it goes from 1), so pressed becomes 11
						DrawItem(dc, _hScrollArrow, rc, SBP_ARROWBTN, ABS_LEFTNORMAL + (int)state - 1);
					}
				}
				finally
				{
					g.ReleaseHdc(dc);
				}
			}
			else
			{
				ControlPaint.DrawScrollButton(g, rc, ScrollButton.Left, ConvertToButtonState(state, flat));
			}
		}

		internal void DrawScrollRightArrowButton(Graphics g, Rectangle rc, ThemeItemState state, bool flat)
		{
			if (_appThemed  && !_disposed)
			{
				IntPtr dc = g.GetHdc();
				try
				{
					if (_hScrollArrow == IntPtr.Zero)
					{
						_hScrollArrow = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
					}
					if (_hScrollArrow != IntPtr.Zero)
					{
						// for normal = 13, for hot = 14, for pressed = 15, for disabled = 16
						// state + base offset (13-14-15-16) - 1(as it goes from 1), so hot becomes 14
						DrawItem(dc, _hScrollArrow, rc, SBP_ARROWBTN, ABS_RIGHTNORMAL + (int)state - 1);
					}
				}
				finally
				{
					g.ReleaseHdc(dc);
				}
			}
			else
			{
				ControlPaint.DrawScrollButton(g, rc, ScrollButton.Right, ConvertToButtonState(state, flat));
			}
		}

       

        /// <summary>
        /// Both spin halves are drawn on a single borrowed HDC. The fallback draws them as separate
        /// up and down scroll buttons.
        /// </summary>
        internal void DrawSpinButtons(
			Graphics g,
			Rectangle rcUp, Rectangle rcDown,
			ThemeItemState stateUp,
			ThemeItemState stateDown,
			bool flat)
		{
			if (_appThemed && !_disposed)
			{
				if (_hSpin == IntPtr.Zero)
				{
					_hSpin = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "SPIN");
				}
				if (_hSpin != IntPtr.Zero)
				{
					IntPtr dc = g.GetHdc();
					try
					{
						DrawItem(dc, _hSpin, rcUp, SPNP_UP, (int)stateUp);
						DrawItem(dc, _hSpin, rcDown, SPNP_DOWN, (int)stateDown);
					}
					finally
					{
						g.ReleaseHdc(dc);
					}
					return;
				}
			}

			ControlPaint.DrawScrollButton(g, rcUp, ScrollButton.Up, ConvertToButtonState(stateUp, flat));
			ControlPaint.DrawScrollButton(g, rcDown, ScrollButton.Down, ConvertToButtonState(stateDown, flat));
		}
			
		internal bool DrawPushButton(
			Graphics g, Rectangle rc, ThemeItemState state, bool flat, string text)
		{
			if (_appThemed && !_disposed)
			{
				if (_hButton == IntPtr.Zero)
				{
					_hButton = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "BUTTON");
				}
				if (_hButton != IntPtr.Zero)
				{
					IntPtr dc = g.GetHdc();
					try
					{
						// The text is drawn after the background, single line and centered both
						// ways, with the same state as the button.
						DrawItem(dc, _hButton, rc, BP_PUSHBUTTON, (int)state);

						if (text != null && text.Length > 0)
						{
							DrawText(
								dc, _hButton, rc, BP_PUSHBUTTON, (int)state,
								text, C1.Util.Win.Win32.DT_SINGLELINE | C1.Util.Win.Win32.DT_VCENTER | C1.Util.Win.Win32.DT_CENTER, 0);
						}
					}
					finally
					{
						g.ReleaseHdc(dc);
					}
					return true;
				}
			}

			// The fallback draws only the button frame and no text. The false result tells the
			// caller to draw the text itself.
			ControlPaint.DrawButton(g, rc, ConvertToButtonState(state, flat));
			return false;
		}

		internal bool DrawGroupBox(IntPtr dc, Rectangle rc)
		{
			if (_appThemed && !_disposed)
			{
				if (_hButton == IntPtr.Zero)
				{
					_hButton = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "BUTTON");
				}
				if (_hButton != IntPtr.Zero)
				{
					// There is no ControlPaint fallback; false tells the caller to draw the group
					// box frame itself.
					DrawItem(dc, _hButton, rc, BP_GROUPBOX, 1/*CBX_NORMAL*/);
					return true;
				}
			}

			return false;
		}

		internal bool GetGroupBoxRegion(IntPtr dc, Rectangle rc, out IntPtr region)
		{
			region = IntPtr.Zero;
			if (_appThemed && !_disposed)
			{
				if (_hButton == IntPtr.Zero)
				{
					_hButton = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "BUTTON");
				}
				if (_hButton != IntPtr.Zero)
				{
					C1.Util.Win.Win32.RECT wrc = new C1.Util.Win.Win32.RECT(rc);
					// On success the region handle produced by the theme API is returned through
					// region. On failure the handles are closed and false is returned.
					if (C1.Util.Win.Win32.GetThemeBackgroundRegion(
						_hButton, dc,
						BP_GROUPBOX, 1/*CBX_NORMAL*/, ref wrc, ref region) == IntPtr.Zero)
					{
						return true;
					}
					else
					{
						CloseThemeHandles();
					}
				}
			}
			return false;
		}
	}
}
