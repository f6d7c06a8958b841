using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>
	/// Draws Visual Styled content.
	/// </summary>
	internal class VisualStyleRenderer : IDisposable
	{
		/// <summary>
		/// Theme handles are opened against this control's window handle, so the control needs a
		/// created handle before any drawing.
		/// </summary>
		protected Control control = null;

		// Theme Handles
		private IntPtr hdc = IntPtr.Zero;	// the windows hdc of the target graphics object
		private IntPtr tabTheme = IntPtr.Zero;	// TAB theme handle
		private IntPtr headerTheme = IntPtr.Zero;	// HEADER theme handle
		private IntPtr buttonTheme = IntPtr.Zero;	// BUTTON theme handle
		private IntPtr comboTheme = IntPtr.Zero;	// COMBOBOX theme handle
		private IntPtr treeTheme = IntPtr.Zero;	// TREEVIEW theme handle
		private IntPtr toolbarTheme = IntPtr.Zero;	// TOOLBAR theme handle
		private IntPtr trackbarTheme = IntPtr.Zero;	// TRACKBAR theme handle
		private IntPtr scrollbarTheme = IntPtr.Zero;	// SCROLLBAR theme handle

		/// <summary>
		/// Return true if theming is possible & available on this operating system.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("UxTheme.dll", EntryPoint="IsThemeActive", CharSet=CharSet.Unicode, ExactSpelling=true)]
		private static extern bool IsThemeActive();

		[System.Runtime.InteropServices.DllImport("UxTheme.dll", EntryPoint="IsAppThemed", CharSet=CharSet.Unicode, ExactSpelling=true)]
		private static extern bool IsAppThemed();

		[System.Runtime.InteropServices.DllImport("UxTheme.dll", EntryPoint="OpenThemeData", CharSet=CharSet.Unicode, ExactSpelling=true)]
		private static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);
		[System.Runtime.InteropServices.DllImport("UxTheme.dll", EntryPoint="CloseThemeData", CharSet=CharSet.Unicode, ExactSpelling=true)]
		private static extern IntPtr CloseThemeData(IntPtr themeHandle);
		[System.Runtime.InteropServices.DllImport("UxTheme.dll", EntryPoint="DrawThemeBackground", CharSet=CharSet.Unicode, ExactSpelling=true)]
		private static extern IntPtr DrawThemeBackground(IntPtr themeHandle, IntPtr hdc, int part, int state, ref C1.Util.NativeDrawing.NativeRect rect, ref C1.Util.NativeDrawing.NativeRect cliprect);
		[System.Runtime.InteropServices.DllImport("UxTheme.dll", EntryPoint="DrawThemeParentBackground", CharSet=CharSet.Unicode, ExactSpelling=true)]
		private static extern IntPtr DrawThemeParentBackground(IntPtr themeHandle, IntPtr hdc, ref C1.Util.NativeDrawing.NativeRect rect);
		[System.Runtime.InteropServices.DllImport("UxTheme.dll", EntryPoint="IsThemeBackgroundPartiallyTransparent", CharSet=CharSet.Unicode, ExactSpelling=true)]
		private static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr themeHandle, int part, int state);

		/// <summary>
		/// Constructs an instance of the renderer.
		/// </summary>
		internal VisualStyleRenderer(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// Creates a renderer only when the reference is null; returns true when a new one was
		/// made, so the caller knows it owns it.
		/// </summary>
		internal static bool EnsureRenderer(Control control, ref VisualStyleRenderer renderer)
		{
			if (renderer == null)
			{
				renderer = new VisualStyleRenderer(control);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Free any theme handles left open upon object destruction
		/// </summary>
		void System.IDisposable.Dispose()
		{
			CloseThemes();
		}

		/// <summary>
		/// Each handle is zeroed after closing so a repeated call, or a later draw that reopens the
		/// handle, works.
		/// </summary>
		internal virtual void CloseThemes()
		{
			if (tabTheme != IntPtr.Zero)
			{
				CloseThemeData(tabTheme);
				tabTheme = IntPtr.Zero;
			}
			if (headerTheme != IntPtr.Zero)
			{
				CloseThemeData(headerTheme);
				headerTheme = IntPtr.Zero;
			}
			if (buttonTheme != IntPtr.Zero)
			{
				CloseThemeData(buttonTheme);
				buttonTheme = IntPtr.Zero;
			}
			if (comboTheme != IntPtr.Zero)
			{
				CloseThemeData(comboTheme);
				comboTheme = IntPtr.Zero;
			}
			if (treeTheme != IntPtr.Zero)
			{
				CloseThemeData(treeTheme);
				treeTheme = IntPtr.Zero;
			}
			if (toolbarTheme != IntPtr.Zero)
			{
				CloseThemeData(toolbarTheme);
				toolbarTheme = IntPtr.Zero;
			}
			if (trackbarTheme != IntPtr.Zero)
			{
				CloseThemeData(trackbarTheme);
				trackbarTheme = IntPtr.Zero;
			}
			if (scrollbarTheme != IntPtr.Zero)
			{
				CloseThemeData(scrollbarTheme);
				scrollbarTheme = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Return true if themed borders/inputs are possible/supported by the system.
		/// </summary>
		internal static bool ThemesAvailable
		{
			// IsAppThemed is wrapped in try because the UxTheme entry point may be missing on
			// systems without theming.
			get
			{
				try
				{
					return IsAppThemed();
				}
				catch
				{
				}
				return false;
			}
		}

		/// <summary>
		/// Return true if theming is possible & available on this operating system.
		/// </summary>
		internal static bool IsThemingActive()
		{
			try
			{
				return IsThemeActive();
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Paints a tree expand/collapse glyph.
		/// </summary>
		internal void DrawTreeGlyph(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool closed)
		{
			// The clip is read before GetHdc, since the Graphics object should not be used while
			// its device context is held.
			Rectangle clip = Rectangle.Round(graphics.ClipBounds);
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (treeTheme == System.IntPtr.Zero)
					treeTheme = OpenThemeData(control.Handle, "TREEVIEW");
                            
				int state;
				// Tree glyph states: 1 draws the closed glyph, 2 the opened one.
				state = closed ? 1 : 2; // closed or opened

				// TVP_GLYPH = 2
				DrawThemePartClipped(treeTheme, 2, state, bounds, clip);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a tab pane or tab body.
		/// </summary>
		internal void DrawTabPane(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool pane)
		{
			hdc = graphics.GetHdc();

			try
			{
				// create theme handle if necessary
				if (tabTheme == System.IntPtr.Zero)
					tabTheme = OpenThemeData(control.Handle, "TAB");

				int part = 10;
				if (pane) 
					part = 9;

				// TABP_PANE = 9, TABP_BODY = 10
				DrawThemePart(tabTheme, part, 1, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a tab.
		/// </summary>
		internal void DrawTab(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (tabTheme == System.IntPtr.Zero)
					tabTheme = OpenThemeData(control.Handle, "TAB");
                            
				int part = 1; // TABP_TABITEM
				int themeState = 1; // normal
				if (state == LogLevel.Disabled)
					themeState = 4;
				else if (state == LogLevel.Selected)
					themeState = 3;
				else if (state == LogLevel.Hot)
					themeState = 2;

				// states 1 | 2 | 3 | 4 (normal | hot | selected | disabled)
				DrawThemePart(tabTheme, part, themeState, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a header.
		/// </summary>
		internal void DrawHeader(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (headerTheme == System.IntPtr.Zero)
					headerTheme = OpenThemeData(control.Handle, "HEADER");
                            
				int part = 1; // HP_HEADERITEM

				// The state value is passed straight through, so LogLevel members must match the
				// theme's state numbers for this part.
				DrawThemePart(headerTheme, part, (int)state, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a pushbutton.
		/// </summary>
		internal void DrawPushButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			Rectangle clip = Rectangle.Round(graphics.ClipBounds);
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (buttonTheme == System.IntPtr.Zero)
					buttonTheme = OpenThemeData(control.Handle, "BUTTON");

				// BP_PUSHBUTTON = 1
				DrawThemePartClipped(buttonTheme, 1, (int)state, bounds, clip);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a radio button (unchecked/checked).
		/// </summary>
		internal void DrawRadioButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state, System.Windows.Forms.CheckState check)
		{
			Rectangle clip = Rectangle.Round(graphics.ClipBounds);
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (buttonTheme == System.IntPtr.Zero)
					buttonTheme = OpenThemeData(control.Handle, "BUTTON");

				int themeState = (int)state;
				// Checked radio states sit four above the unchecked ones, so a hot unchecked state
				// 2 becomes checked hot 6.
				if (check == System.Windows.Forms.CheckState.Checked)
					themeState += 4;

				// BP_RADIOBUTTON = 2; unchecked 1 | 2 | 3 | 4 ; checked 5 | 6 | 7 | 8
				DrawThemePartClipped(buttonTheme, 2, themeState, bounds, clip);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a checkbox (checked/indeterminate).
		/// </summary>
		internal void DrawCheckBox(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state, System.Windows.Forms.CheckState check)
		{
			Rectangle clip = Rectangle.Round(graphics.ClipBounds);
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (buttonTheme == System.IntPtr.Zero)
					buttonTheme = OpenThemeData(control.Handle, "BUTTON");

				int part = 3; // BP_CHECKBOX
				int themeState = (int)state; // normal, hot, pressed, disabled
				// note: checked and indeterminate imagery reside separately within the theme
				if (check == System.Windows.Forms.CheckState.Checked)
					themeState += 4;
				else if (check == System.Windows.Forms.CheckState.Indeterminate)
					themeState += 8;
        
				// BP_CHECKBOX = 3; unchecked(1-4), checked(5-8), indeterminate(9-12)
				DrawThemePartClipped(buttonTheme, part, themeState, bounds, clip);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a groupbox.
		/// </summary>
		internal void DrawGroupBox(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (buttonTheme == System.IntPtr.Zero)
					buttonTheme = OpenThemeData(control.Handle, "BUTTON");

				// BP_GROUPBOX = 4; states(1|2) normal/disabled
				int themeState = 1; // normal
				// The group box state comes from the control's Enabled property rather than from a
				// state argument.
				if (!control.Enabled)
					themeState = 2; // disabled

				DrawThemePart(buttonTheme, 4, themeState, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a comboBox.
		/// </summary>
		internal void DrawComboButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			Rectangle clip = Rectangle.Round(graphics.ClipBounds);
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (comboTheme == System.IntPtr.Zero)
					comboTheme = OpenThemeData(control.Handle, "COMBOBOX");
                
				// CP_DROPDOWNBUTTON = 1, states(normal, hot, pressed, disabled)
				DrawThemePartClipped(comboTheme, 1, (int)state, bounds, clip);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a toolbar button.
		/// </summary>
		internal void DrawToolbarButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (toolbarTheme == System.IntPtr.Zero)
					toolbarTheme = OpenThemeData(control.Handle, "TOOLBAR");

				// TP_BUTTON = 1, states(normal,hot,pressed,disabled,checked,hotchecked)
				DrawThemePart(toolbarTheme, 1, (int)state, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a toolbar dropdown button.
		/// </summary>
		internal void DrawToolbarDropDownButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (toolbarTheme == System.IntPtr.Zero)
					toolbarTheme = OpenThemeData(control.Handle, "TOOLBAR");

				// TP_DROPDOWNBUTTON = 2, states(normal,hot,pressed,disabled,checked,hotchecked)
				DrawThemePart(toolbarTheme, 2, (int)state, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a toolbar split button.
		/// </summary>
		internal void DrawToolbarSplitButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (toolbarTheme == System.IntPtr.Zero)
					toolbarTheme = OpenThemeData(control.Handle, "TOOLBAR");

				// TP_SPLITBUTTON = 3, states(normal,hot,pressed,disabled,checked,hotchecked)
				DrawThemePart(toolbarTheme, 3, (int)state, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints the dropdown part of a toolbar split button.
		/// </summary>
		internal void DrawToolbarSplitDropDown(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (toolbarTheme == System.IntPtr.Zero)
					toolbarTheme = OpenThemeData(control.Handle, "TOOLBAR");

				// TP_SPLITBUTTONDROPDOWN = 4, states(normal,hot,pressed,disabled,checked,hotchecked)
				DrawThemePart(toolbarTheme, 4, (int)state, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Draw a separator in the style of Microsoft Windows.
		/// </summary>
		/// <param name="graphics">The graphics context.</param>
		/// <param name="bounds">The drawing area.</param>
		/// <param name="orientation">A horizontal or vertical orientation.</param>
		internal void DrawSeparator(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (toolbarTheme == System.IntPtr.Zero)
					toolbarTheme = OpenThemeData(control.Handle, "TOOLBAR");

				int part = 5; // TP_SEPARATOR
				if (orientation == Orientation.Vertical)
					part = 6; // TP_SEPARATORVERT
				DrawThemePart(toolbarTheme, part, 1, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Draw a trackbar track in the style of Microsoft Windows.
		/// </summary>
		internal void DrawTrackBar(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (trackbarTheme == System.IntPtr.Zero)
					trackbarTheme = OpenThemeData(control.Handle, "TRACKBAR");

				int part = 1; // horizontal TKP_TRACK
				if (orientation == Orientation.Vertical)
					part = 2; // vertical TKP_TRACKVERT
				DrawThemePart(trackbarTheme, part, 1, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Draw a trackbar thumb in the style of Microsoft Windows.
		/// </summary>
		internal void DrawTrackBarThumb(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (trackbarTheme == System.IntPtr.Zero)
					trackbarTheme = OpenThemeData(control.Handle, "TRACKBAR");

				// states: TUS_NORMAL = 1, TUS_HOT = 2, TUS_PRESSED = 3, TUS_FOCUSED = 4, TUS_DISABLED = 5
				int part = 3; // TKP_THUMB
				// Horizontal orientation selects part 3 and vertical selects part 6.
				if (orientation == Orientation.Vertical)
					part = 6; // TKP_THUMBVERT
				int themeState = 1; // normal
				if (state == LogLevel.Disabled)
					themeState = 5; // disabled
				else if (state == LogLevel.Pressed)
					themeState = 3; // pressed
				else if (state == LogLevel.Hot)
					themeState = 2; // hot
				else if (state == LogLevel.Selected)
					themeState = 4; // focused
				DrawThemePart(trackbarTheme, part, themeState, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Draw a trackbar thumb in the style of Microsoft Windows with a pointed arrow.
		/// </summary>
		internal void DrawTrackBarPointedThumb(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation, LogLevel state, bool bottom)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (trackbarTheme == System.IntPtr.Zero)
					trackbarTheme = OpenThemeData(control.Handle, "TRACKBAR");

				// parts: TKP_THUMBBOTTOM = 4, TKP_THUMBTOP = 5, TKP_THUMBLEFT = 7, TKP_THUMBRIGHT = 8
				// states: TUS_NORMAL = 1, TUS_HOT = 2, TUS_PRESSED = 3, TUS_FOCUSED = 4, TUS_DISABLED = 5
				int part = 4; // TKP_THUMBBOTTOM
				if (!bottom)
					part = 5; // TKP_THUMBTOP
				// Vertical orientation uses the right and left thumbs (8 and 7) in place of the
				// bottom and top thumbs (4 and 5).
				if (orientation == Orientation.Vertical)
					part = bottom ? 8 : 7;
				int themeState = 1; // normal
				if (state == LogLevel.Disabled)
					themeState = 5; // disabled
				else if (state == LogLevel.Pressed)
					themeState = 3; // pressed
				else if (state == LogLevel.Hot)
					themeState = 2; // hot
				else if (state == LogLevel.Selected)
					themeState = 4; // focused
				DrawThemePart(trackbarTheme, part, themeState, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a scroll bar arrow button.
		/// </summary>
		internal void DrawScrollArrow(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation, LogLevel state, bool forward)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (scrollbarTheme == System.IntPtr.Zero)
					scrollbarTheme = OpenThemeData(control.Handle, "SCROLLBAR");
                        
				int themeState = (int)state;
				if (state == LogLevel.Disabled)
					themeState = 4; 
				else if (state == LogLevel.Pressed)
					themeState = 3; 
				else if (state == LogLevel.Hot)
					themeState = 2; 

				// Arrow states form four blocks of four; for example a pressed right arrow is 3 +
				// 8 + 4 = 15.
				if (orientation == Orientation.Horizontal)
					themeState += 8; 

				if (forward) // down or right arrow
					themeState += 4;

				// SBP_ARROWBTN = 1; states up(1-4), down(5-8), left(9-12), right(13-16)
				DrawThemePart(scrollbarTheme, 1, themeState, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a scroll bar thumb gripper.
		/// </summary>
		internal void DrawScrollGripper(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation, LogLevel state)
		{
			int width = bounds.Width;
			int height = bounds.Height;
			// The gripper is drawn only when both sides are at least 12 pixels; smaller thumbs get
			// none.
			if (System.Math.Min(width, height) >= 12)
			{
				hdc = graphics.GetHdc();
				try
				{
					// create theme handle if necessary
					if (scrollbarTheme == System.IntPtr.Zero)
						scrollbarTheme = OpenThemeData(control.Handle, "SCROLLBAR");
                            
					int part = 8; // SBP_GRIPPERHORZ
					if (orientation == Orientation.Vertical)
						part = 9; // SBP_GRIPPERVERT

					DrawThemePart(scrollbarTheme, part, (int)state, bounds);
				}
				finally
				{
					graphics.ReleaseHdc(hdc);
				}
			}
		}

		/// <summary>
		/// Paints a scroll bar thumb button.
		/// </summary>	
		internal void DrawScrollThumb(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation, LogLevel state)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (scrollbarTheme == System.IntPtr.Zero)
					scrollbarTheme = OpenThemeData(control.Handle, "SCROLLBAR");
                        
				int part = 2; // horizontal
				if (orientation == Orientation.Vertical)
					part = 3; // vertical

				DrawThemePart(scrollbarTheme, part, (int)state, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Paints a scroll bar track.
		/// </summary>	
		internal void DrawScrollTrack(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Orientation orientation, LogLevel state, bool upper)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (scrollbarTheme == System.IntPtr.Zero)
					scrollbarTheme = OpenThemeData(control.Handle, "SCROLLBAR");

				// SBP_LOWERTRACKHORZ = 4, SBP_UPPERTRACKHORZ = 5, SBP_LOWERTRACKVERT = 6, SBP_UPPERTRACKVERT = 7
				int part = 4;
				// Parts run 4 to 7; vertical moves to 6 and upper adds one, so an upper vertical
				// track is 7.
				if (orientation == Orientation.Vertical)
					part = 6;
				if (upper)
					part++;

				DrawThemePart(scrollbarTheme, part, (int)state, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}
		
		/// <summary>
		/// Paints a scroll bar size box.
		/// </summary>
		internal void DrawSizeBox(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool rightAlign)
		{
			hdc = graphics.GetHdc();
			try
			{
				// create theme handle if necessary
				if (scrollbarTheme == System.IntPtr.Zero)
					scrollbarTheme = OpenThemeData(control.Handle, "SCROLLBAR");
                            
				int themeState = 1;
				if (!rightAlign)
					themeState = 2;
				// SBP_SIZEBOX = 10; states right align (1) or left align (2)
				DrawThemePart(scrollbarTheme, 10, themeState, bounds);
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Internal method to draw a theme background on a specified rectangle.
		/// </summary>
		/// <param name="themeHandle">The theme handle.</param>
		/// <param name="part">Part to access theme (pushbutton = 1, radiobutton = 2, checkbox = 3, groupbox = 4)</param>
		/// <param name="state">State within part (pushbutton: 1(normal) 2(hot) 3(pushed) 4(disabled) 5(default) etc)</param>
		/// <param name="rect">Work rectangle specifying where to draw</param>
		internal void DrawThemePart(IntPtr themeHandle, int part, int state, System.Drawing.Rectangle rect)
		{
			// Plain parts are clipped to the control's client area rather than to the Graphics
			// clip.
			DrawThemePartClipped(themeHandle, part, state, rect, control.ClientRectangle);
		}

		/// <summary>
		/// Internal method to draw a theme background on the specified rectangle,
		/// clipped to the given clip rectangle.
		/// </summary>
		internal void DrawThemePartClipped(IntPtr themeHandle, int part, int state, System.Drawing.Rectangle rect, System.Drawing.Rectangle cliprect)
		{
			C1.Util.NativeDrawing.NativeRect wrect = new C1.Util.NativeDrawing.NativeRect(rect);
			C1.Util.NativeDrawing.NativeRect wcliprect = new C1.Util.NativeDrawing.NativeRect(cliprect);

			// Uses whatever hdc the calling Draw method obtained, so this must only be called
			// between GetHdc and ReleaseHdc.
			DrawThemeBackground(themeHandle, hdc, part, state, ref wrect, ref wcliprect);
		}
	}
}
