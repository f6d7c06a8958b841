/*
 * Draws edit, combo box, spin and button parts through the visual-styles API when it is available,
 * and otherwise falls back to ControlPaint's classic drawing. The library check runs once per
 * process and is kept in static state. After that check succeeds, every constructor creates a
 * throwaway ComboBox and sets a shared flag from whether that window has a theme. Each instance
 * opens one theme handle per part class on first use and keeps it in a field. ReleaseHandles
 * closes all of them, both on Dispose and whenever a native draw call reports failure, and the
 * next draw reopens the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.GaldaZo 
{
	/// <summary>
	/// Owns unmanaged theme handles, so each instance needs Dispose or ReleaseHandles before it is
	/// dropped.
	/// </summary>
	internal class ThemeRenderer : IDisposable
	{
		/// <summary>
		/// State of the static library check. NotChecked means no constructor has run yet. Checked
		/// means UxTheme.dll could not be loaded, so later constructors return at once and _enabled
		/// stays false. Freed means the library loaded and was unloaded again, which sends every
		/// later constructor on to the ComboBox test.
		/// </summary>
		private enum ThemeLoadState : int
		{
			NotChecked = 0,
			Freed = 1,
			Checked = 2
		}

		internal const int EditBackgroundState = 1;
		internal const int ComboBoxState = 1;
		internal const int SpinState = 1;
		internal const int ButtonPressedState = 2;
		internal const int ScrollStateA = 1;
		internal const int ScrollStateB = 4;

		/// <summary>
		/// Shared by all instances. It stays false when UxTheme.dll cannot be loaded. Each ComboBox
		/// test overwrites it, and it keeps its last value if that test throws.
		/// </summary>
		static bool _enabled = false;
		static ThemeLoadState _state = ThemeLoadState.NotChecked;

		/// <summary>
		/// Its Handle is passed to OpenThemeData and DrawThemeParentBackground; reading it creates
		/// the window if needed.
		/// </summary>
		Control _control;
		IntPtr _hTheme;            // Handle to the theme for button parts of the app's window class(from uxtheme.dll)
		IntPtr m_hThemeEdit;	   // Handle to the theme for edit parts of the app's window class(from uxtheme.dll)
		IntPtr m_hThemeCombo;      // Handle to the theme for combo parts of the app's window class(from uxtheme.dll)
		IntPtr m_hThemeSpin;       // Handle to the theme for spin parts of the app's window class(from uxtheme.dll)


		#region P/Invoke Function

		[DllImport("UXTHEME.DLL", EntryPoint = "GetWindowTheme", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern IntPtr GetWindowTheme(IntPtr hWnd);

		[DllImport("UXTHEME.DLL", EntryPoint = "OpenThemeData", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern IntPtr OpenThemeData(IntPtr hWnd, string classes);

		[DllImport("UXTHEME.DLL", EntryPoint = "CloseThemeData", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern IntPtr CloseThemeData(IntPtr hWnd);

		[DllImport("UXTHEME.DLL", EntryPoint = "IsThemeBackgroundPartiallyTransparent", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern bool  IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId);

		[DllImport("UXTHEME.DLL", EntryPoint = "DrawThemeParentBackground", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern IntPtr DrawThemeParentBackground(IntPtr hWnd, IntPtr hDC, ref NativeMethods.NativeRect pRC);

		[DllImport("UXTHEME.DLL", EntryPoint = "DrawThemeBackground", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hDC, int iPartId, int iStateId, ref NativeMethods.NativeRect pRect, IntPtr pClipRect);

		[DllImport("UXTHEME.DLL", EntryPoint = "DrawThemeText", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern IntPtr DrawThemeText(IntPtr hTheme, IntPtr hDC, int iPartId, int iStateId, string text, int iCharCount, int dwTextFlags, int dwTextFlags2, ref NativeMethods.NativeRect pRect);

		[DllImport("UXTHEME.DLL", EntryPoint = "GetThemeBackgroundRegion", ExactSpelling = true, CharSet=CharSet.Unicode)]
		private static extern IntPtr GetThemeBackgroundRegion(IntPtr hTheme, IntPtr hDC, int iPartId, int iStateId, ref NativeMethods.NativeRect pRect, out IntPtr region);
		#endregion

		#region kernel
		[DllImport("Kernel32.dll", EntryPoint = "LoadLibrary")]
		private static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("Kernel32.dll", EntryPoint = "FreeLibrary")]
		private static extern bool FreeLibrary(IntPtr hModule);
		#endregion

		#region LifeCycle
		/// <summary>
		/// On the first call, the library is loaded only to learn whether it exists, then freed at
		/// once; the P/Invoke declarations load it themselves when first called.
		/// </summary>
		internal ThemeRenderer(Control control)
		{
			_control = control;
			switch(_state)
			{
				case ThemeLoadState.Checked:
					return;
				case ThemeLoadState.NotChecked:
					_state = ThemeLoadState.Checked;
					IntPtr hTheme = LoadLibrary("UxTheme.dll");
					if(hTheme == IntPtr.Zero)
					{
						return;
					}
					_state = ThemeLoadState.Freed;
					FreeLibrary(hTheme);
					break;
			}
				
			//do test
			ComboBox box = null;
			// Creating a new ComboBox's handle and asking for its window theme tells whether
			// visual styles are active for this process. Any exception leaves _enabled as it was,
			// and the box is disposed afterward either way.
			try
			{
                box = new ComboBox();
					_enabled = GetWindowTheme(box.Handle) != IntPtr.Zero;
			}
			catch {}
			
			if (box != null)
			{
				box.Dispose();
				box = null;
			}
		}

    /// <summary>
    /// Explicit implementation, so callers reach it only through an IDisposable reference or a
    /// using block. ReleaseHandles can also be called directly and leaves the object usable.
    /// </summary>
    void IDisposable.Dispose()
    {
      this.ReleaseHandles();
    }
		#endregion

		/// <summary>
		/// Closes each open handle and zeroes its field, so a second call does nothing and the next
		/// draw method reopens what it needs.
		/// </summary>
		internal void ReleaseHandles()
		{
			if (m_hThemeEdit != IntPtr.Zero) 
			{	
				CloseThemeData(m_hThemeEdit);
				m_hThemeEdit  = IntPtr.Zero;
			}
			if (m_hThemeCombo != IntPtr.Zero) 
			{	
				CloseThemeData(m_hThemeCombo);
				m_hThemeCombo  = IntPtr.Zero;
			}
			if (m_hThemeSpin != IntPtr.Zero) 
			{	
				CloseThemeData(m_hThemeSpin);
				m_hThemeSpin = IntPtr.Zero;
			}
			if (_hTheme != IntPtr.Zero) 
			{	
				CloseThemeData(_hTheme);
				_hTheme  = IntPtr.Zero;
			}
		}

		internal void DrawThemeBackgroundPart(IntPtr hdc, IntPtr hTheme, Rectangle rectangle, int iPartId, int iStateId)
		{
			NativeMethods.NativeRect rc = new NativeMethods.NativeRect(rectangle);
				
			// For parts with transparent areas, the parent's background is painted into the
			// rectangle first so that those areas show the parent.
			if (IsThemeBackgroundPartiallyTransparent(hTheme, iPartId, iStateId))
			{
				DrawThemeParentBackground(_control.Handle, hdc, ref rc);
			}
			
			// DrawThemeBackground returns an HRESULT. Zero is success; any other value closes
			// every theme handle of this instance, not only hTheme.
			if (DrawThemeBackground(hTheme, hdc, iPartId, iStateId, ref rc, IntPtr.Zero) != IntPtr.Zero)
			{
				ReleaseHandles();
			}
		}

		internal void DrawThemedText(IntPtr hdc, IntPtr hTheme, Rectangle rectangle, int iPartId, int iStateId, string pszText, int dwTextFlags, int dwTextFlags2)
		{
			NativeMethods.NativeRect rc = new NativeMethods.NativeRect(rectangle);
			
			// pszText.Length is read before the call, so a null text throws
			// NullReferenceException; DrawButtonFace calls this only with non-empty text. A
			// nonzero HRESULT releases all handles, as in DrawThemeBackgroundPart.
			if (DrawThemeText(hTheme, hdc, iPartId, iStateId, pszText, pszText.Length, dwTextFlags, dwTextFlags2, ref rc) != IntPtr.Zero)
			{
				ReleaseHandles();
			}
		}

		/// <summary>
		/// Returns true when the themed edit background was drawn. False means visual styles are
		/// off or the EDIT theme could not be opened; nothing was drawn, so the caller must paint
		/// the background itself.
		/// </summary>
		internal bool DrawEditBackground(Graphics graphics, IntPtr hDC, Rectangle rectangle, BorderState state)
		{
			if (_enabled) 
			{
				if (m_hThemeEdit == IntPtr.Zero) 
				{
					m_hThemeEdit = OpenThemeData(_control.Handle, "EDIT");
				}

				if (m_hThemeEdit != IntPtr.Zero) 
				{
					// BorderState is cast directly to the theme state id, so its numeric values
					// must match the part's state ids.
					DrawThemeBackgroundPart(hDC, m_hThemeEdit, rectangle, 1, (int)state);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Maps a border state to classic button flags. A focused button starts from Flat and an
		/// unfocused one from Normal; Disabled adds Inactive, and Hot replaces everything with Flat
		/// | Pushed. For example, Disabled and focused gives Flat | Inactive, while Hot gives Flat
		/// | Pushed whether focused or not.
		/// </summary>
		internal ButtonState GetButtonState(BorderState state, bool focused)
		{
			ButtonState buttonState = focused ? ButtonState.Flat : ButtonState.Normal;

			if (state == BorderState.Disabled)
				buttonState |= ButtonState.Inactive;
			else if (state == BorderState.Hot)
				buttonState = ButtonState.Flat | ButtonState.Pushed;

			return buttonState;
		}

		/// <summary>
		/// Unlike DrawEditBackground, this always draws something, falling back to
		/// ControlPaint.DrawComboButton when no COMBOBOX theme is available.
		/// </summary>
		internal void DrawComboBoxButton(Graphics graphics, IntPtr hDC, Rectangle rectangle, BorderState state, bool focused)
		{
			if (_enabled) 
			{
				if (m_hThemeCombo == IntPtr.Zero) 
				{
					m_hThemeCombo= OpenThemeData(_control.Handle, "COMBOBOX");
				}

				if (m_hThemeCombo != IntPtr.Zero) 
				{
					DrawThemeBackgroundPart(hDC, m_hThemeCombo, rectangle, 1, (int)state);
					return;
				}
			}

			ControlPaint.DrawComboButton(graphics, rectangle, GetButtonState(state, focused));
		}

		internal void DrawSpinButtons(Graphics graphics, IntPtr hDC, Rectangle rectUp, Rectangle rectDown, BorderState state1, BorderState state2, bool focused)
		{
			if (_enabled) 
			{
				if (m_hThemeSpin == IntPtr.Zero) 
				{
					m_hThemeSpin = OpenThemeData(_control.Handle, "SPIN");
				}

				if (m_hThemeSpin != IntPtr.Zero) 
				{
					DrawThemeBackgroundPart(hDC, m_hThemeSpin, rectUp, 1, (int)state1);
				}

				// The handle is checked again because a failed draw of the up button (part 1)
				// calls ReleaseHandles and zeroes m_hThemeSpin. In that case ControlPaint repaints
				// both buttons below instead of drawing the down button (part 2) themed.
				if (m_hThemeSpin != IntPtr.Zero) 
				{	
					DrawThemeBackgroundPart(hDC, m_hThemeSpin, rectDown, 2, (int)state2);
					return;
				}
			}

            ControlPaint.DrawScrollButton(graphics, rectUp, ScrollButton.Up, GetButtonState(state1, focused));
            ControlPaint.DrawScrollButton(graphics, rectDown, ScrollButton.Down, GetButtonState(state2, focused));
		}

		/// <summary>
		/// Returns true only when themed text was drawn. With null or empty text, when the BUTTON
		/// theme cannot be opened, or when the background draw fails and releases the handle, it
		/// paints ControlPaint.DrawButton into the rectangle and returns false.
		/// </summary>
		internal bool DrawButtonFace(Graphics graphics, IntPtr hDC, Rectangle rectangle, BorderState state, bool focused, string text)
		{
			if (_enabled) 
			{
				if ( _hTheme  == IntPtr.Zero )
					_hTheme = OpenThemeData(_control.Handle, "BUTTON");
				if (_hTheme  != IntPtr.Zero)
					DrawThemeBackgroundPart(hDC, _hTheme , rectangle, 1, (int)state);

				// Draw text in middle.

				if (text != null && text.Length > 0 && _hTheme  != IntPtr.Zero) 
				{
					DrawThemedText(hDC, _hTheme , rectangle, 1, (int)state, text, NativeMethods.DT_CENTER | NativeMethods.DT_VCENTER | NativeMethods.DT_SINGLELINE, 0);
					return true;
				}
			}

            ControlPaint.DrawButton(graphics, rectangle, GetButtonState (state, focused));

			return false;
		}

		/// <summary>
		/// Has no classic fallback: false tells the caller that nothing was drawn.
		/// </summary>
		internal bool DrawButtonBackground(IntPtr hdc, Rectangle rectangle)
		{
			if (_enabled) 
			{
				if (_hTheme == IntPtr.Zero) 
				{
					_hTheme = OpenThemeData(_control.Handle, "BUTTON");
				}

				if (_hTheme != IntPtr.Zero) 
				{
					DrawThemeBackgroundPart(hdc, _hTheme, rectangle, 4, 1);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// region stays zero unless the native call runs; on success it holds the region
		/// GetThemeBackgroundRegion produced for the button part. A failing HRESULT releases the
		/// theme handles and the method returns false.
		/// </summary>
		internal bool GetButtonRegion(IntPtr hdc, Rectangle rectangle, out IntPtr region)
		{
			region = IntPtr.Zero;

			if (_enabled)
			{
				if (_hTheme == IntPtr.Zero) 
				{
					_hTheme = OpenThemeData(_control.Handle, "BUTTON");
				}

				if (_hTheme  != IntPtr.Zero)
				{
					NativeMethods.NativeRect rc = new NativeMethods.NativeRect(rectangle);

					if (GetThemeBackgroundRegion(_hTheme, hdc, 4, 1, ref rc, out region) == IntPtr.Zero)
					{
						return true;
					}
					
					ReleaseHandles();
				}
			}

			return false;
		}
	}
}
