/*
 * Lets a scrollable control replace its native scroll bars with theme-drawn ones. ThemeChanged
 * stores the theme and rebuilds the bars. InitThemeScrollBars snapshots the native scroll
 * settings, hides the native bars and creates a ThemeScrollBars helper. ResetScrollBars writes the
 * snapshots back and drops the helper. While the helper is in use, WndProc sends non-client, mouse
 * and scroll messages to it, and each position change is copied into AutoScrollPosition.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes.Shared;
using C1.Util;
using C1.Util.Win;
using System.Security.Permissions;
using System.Security;


namespace C1.Win.C1SplitContainer
{
	/// <summary>
	/// Provides base functionality for controls with themed scrollbars.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public abstract class ThemeScrollableControl : ScrollableControl, IC1ThemeControl
	{
		#region Fields

		/// <summary>
		/// Holds the AutoScroll value last requested through the property, which is restored after
		/// Init and Reset briefly turn the base AutoScroll off.
		/// </summary>
		private bool _defaultAutoScroll;

		/// <summary>
		/// Snapshots of the native scroll settings taken at init. They are non-null exactly while
		/// themed bars are set up, and scroll messages read SmallChange and LargeChange from them.
		/// </summary>
		private ScrollbarProperties _vScroll;
		private ScrollbarProperties _hScroll;

		private object _theme;
		private const string _themePath = "BaseThemeProperties\\ScrollBars";
		#endregion		

		#region Properties
		/// <summary>
		/// Determines whether the control should use ThemeScrollbars.
		/// </summary>
		private bool UseThemeScrollBars
		{
			get
			{
				return ThemeScrollBars != null && ThemeScrollBars.Use;
			}
		}

		/// <summary>
		/// Gets the object that will be used to manage scrollbars.
		/// </summary>
		private ThemeScrollBars ThemeScrollBars { get; set; }

		/// <summary>
		/// Gets or sets the border style of the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(BorderStyle.None)]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					// Only an actual change calls UpdateStyles, which makes the window re-read its
					// creation parameters.
					UpdateStyles();
				}
			}
		}
		private BorderStyle _borderStyle;

		/// <summary>
		/// Gets or sets color of the control's border.
		/// </summary>
		public virtual Color BorderColor { get; set; } = Color.Empty;

		#endregion

		#region Override
		/// <summary>
		/// Handles OnSizeChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateScrollSize();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the container enables the user to scroll to any controls placed outside of its visible boundaries.
		/// </summary>
		public override bool AutoScroll
		{
			get { return base.AutoScroll; }
			set
			{
				if (base.AutoScroll != value)
				{
					_defaultAutoScroll = value;

					base.AutoScroll = value;

					// Without a theme only the base value changes; with one, turning AutoScroll on
					// builds themed bars and turning it off restores the native ones.
					if (_theme == null) return;

					if (value)
					{
						InitThemeScrollBars();
					}
					else
					{
						ResetScrollBars();
					}
				}
			}
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">Message.</param>
		[SecurityPermission(SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m)
		{
			if (!UseThemeScrollBars)
			{
				base.WndProc(ref m);
				return;
			}

			switch (m.Msg)
			{
				case Win32.WM.NCCALCSIZE:
					base.WndProc(ref m);
					ThemeScrollBars.NcCalcSize(ref m);
					return;
				case Win32.WM.NCHITTEST:
					base.WndProc(ref m);
					ThemeScrollBars.NcHitTest(ref m);
					return;
				case Win32.WM.HSCROLL:
				case Win32.WM.VSCROLL:
					// A zero LParam marks a message from the window's own scroll bar rather than
					// from a scroll bar child control; other such messages are swallowed and never
					// reach the base.
					if (m.LParam == IntPtr.Zero)
					{						
						HandleScrollMessage(m);
					}
					return;
				case Win32.WM.NCPAINT:
					NcPaint(ref m);
					return;
				case Win32.WM.NCMOUSEHOVER:
					base.WndProc(ref m);
					ThemeScrollBars.NcMouseHover(ref m);
					return;

				case Win32.WM.MOUSEMOVE:
					base.WndProc(ref m);
					ThemeScrollBars.MouseMove(ref m);
					return;

				case Win32.WM.NCMOUSE_MOVE:
					base.WndProc(ref m);
					ThemeScrollBars.NcMouseMove(ref m);
					return;

				case Win32.WM.MOUSEWHEEL:
					// The wheel delta, 120 per notch on a standard wheel, is subtracted, so
					// rolling forward (a positive delta) lowers the vertical position.
					int scroll = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
					ThemeScrollBars.VerticalPosition -= scroll;
					AutoScrollPosition = new System.Drawing.Point(ThemeScrollBars.HorizontalPosition, ThemeScrollBars.VerticalPosition);					
					return;

				case Win32.WM.NCMOUSELEAVE:
					base.WndProc(ref m);
					ThemeScrollBars.NcMouseLeave(ref m);
					return;

				case Win32.WM.NCLBUTTONDOWN:
					ThemeScrollBars.NcLButtonDown(ref m);
					return;

				case Win32.WM.LBUTTONUP:
					base.WndProc(ref m);
					ThemeScrollBars.LButtonUp(ref m);
					return;
			}
			
			base.WndProc(ref m);
		}

		#endregion

		#region Methods

		private void InitThemeScrollBars()
		{
			_vScroll = new ScrollbarProperties(this.VerticalScroll);
			_hScroll = new ScrollbarProperties(this.HorizontalScroll);

			// The base class ignores scroll property changes while AutoScroll is on, so AutoScroll
			// is switched off while the native bars are hidden and then set back to the requested
			// value.
			base.AutoScroll = false;
			this.VerticalScroll.Maximum = 0;
			this.VerticalScroll.Visible = false;
			this.HorizontalScroll.Maximum = 0;
			this.HorizontalScroll.Visible = false;
			base.AutoScroll = _defaultAutoScroll;

			ThemeScrollBars = new ThemeScrollBars(this, true);
			ThemeScrollBars.ScrollBars = ScrollBars.None;
			// The themed bars take the native visibility captured above, from before the native
			// bars were hidden.
			if (_hScroll.Visible)
				ThemeScrollBars.ScrollBars |= ScrollBars.Horizontal;
			if (_vScroll.Visible)
				ThemeScrollBars.ScrollBars |= ScrollBars.Vertical;
			ThemeScrollBars.Use = true;
			ThemeScrollBars.ApplyScrollBarsStyle(_theme, _themePath);
			UpdateScrollSize();
		}

		private void ResetScrollBars()
		{
			// Returns early when no snapshot exists, so calling this twice, or before any init,
			// does nothing.
			if (_vScroll == null && _hScroll == null) return;

			base.AutoScroll = false;
			_vScroll?.CopyTo(this.VerticalScroll);
			_hScroll?.CopyTo(this.HorizontalScroll);
			base.AutoScroll = _defaultAutoScroll;

			_vScroll = null;
			_hScroll = null;

			ThemeScrollBars = null;
			UpdateStyles();
		}

		private void UpdateScrollSize()
		{
			if (!UseThemeScrollBars) return;

			var maxRight = 0;
			var maxBottom = 0;
			foreach (Control control in Controls)
			{
				// AutoScrollPosition is zero or negative when scrolled, so subtracting it gives
				// unscrolled coordinates: a child with Right 150 at an X offset of -50 counts as
				// 200. With no children the size is 0 by 0.
				maxRight = Math.Max(maxRight, control.Right - AutoScrollPosition.X);
				maxBottom = Math.Max(maxBottom, control.Bottom - AutoScrollPosition.Y);
			}
			ThemeScrollBars.SetScrollSize(new System.Drawing.Size(maxRight, maxBottom));
		}

		private void NcPaint(ref Message m)
		{
			IntPtr hdc = IntPtr.Zero;
			// With FixedSingle, the themed bars are painted first and a one-pixel border in
			// BorderColor is drawn over the window edge; other styles let the base paint the frame
			// before the themed bars.
			if (BorderStyle == BorderStyle.FixedSingle)
			{
				if (ThemeScrollBars != null && ThemeScrollBars.Use)
				{
					hdc = GetHdcFromMessage(ref m);
					ThemeScrollBars.NcPaint(hdc);
				}
				else
				{
					if (ThemeScrollBars.ScrollBars != ScrollBars.None)
					{
						base.WndProc(ref m);
					}
					hdc = GetHdcFromMessage(ref m);
				}
				DrawFlatNCBorder(hdc);
				ReleaseHdc(ref m, hdc);
			}
			else
			{
				base.WndProc(ref m);
				hdc = GetHdcFromMessage(ref m);
				ThemeScrollBars.NcPaint(hdc);
				ReleaseHdc(ref m, hdc);
			}
			m.Result = (IntPtr)1;

		}

		private IntPtr GetHdcFromMessage(ref Message m)
		{
			IntPtr hrgn = m.WParam;
			// A WParam of 1 in WM_NCPAINT means the whole frame needs painting, so the full window
			// DC is taken; otherwise WParam is the update region passed to GetDCEx.
			if (m.WParam == (System.IntPtr)1)
			{
				return Win32.GetWindowDC(m.HWnd);
			}
			return Win32.GetDCEx(m.HWnd, hrgn, 0xA1u);
		}

        private void ReleaseHdc(ref Message m, nint hdc)
		{
			if (hdc != IntPtr.Zero)
				Win32.ReleaseDC(m.HWnd, hdc);
		}

		private void DrawFlatNCBorder(nint hdc)
		{
			if (hdc == IntPtr.Zero) return;

			using (var g = Graphics.FromHdc(hdc))
			{
				// UpdateBounds refreshes Width and Height from the window, and the rectangle
				// starts at 0,0 because the window DC covers the whole window, frame included.
				this.UpdateBounds();
				var rect = new Rectangle(0, 0, this.Width, this.Height);
                ControlPaint.DrawBorder(g, rect, BorderColor, ButtonBorderStyle.Solid);
			}
		}

		private void HandleScrollMessage(Message m)
		{
			var barType = 0U;
			int smallChange = 0;
			int largeChange = 0;
			int pos, newPos;
			switch (m.Msg)
			{
				case Win32.WM.HSCROLL:
					// A barType of 0 selects the horizontal bar and Orientation.Vertical's value
					// selects the vertical one; it decides which position is read and written
					// below.
					barType = 0;
					smallChange = _hScroll.SmallChange;
					largeChange = _hScroll.LargeChange;
					// In right-to-left layout the steps are negated, so a line-right with a
					// SmallChange of 10 moves the position by -10.
					if (this.RightToLeft == RightToLeft.Yes)
					{
						smallChange *= -1;
						largeChange *= -1;
					}
					break;
				case Win32.WM.VSCROLL:
					barType = (uint)System.Windows.Forms.Orientation.Vertical;
					smallChange = _vScroll.SmallChange;
					largeChange = _vScroll.LargeChange;
					break;
				default:
					throw new Exception("Unexpected message in scroll routine");
			}			
			pos = barType == 0 ? ThemeScrollBars.HorizontalPosition : ThemeScrollBars.VerticalPosition;
			newPos = pos;
			// The low word of WParam carries the scroll request code; a code not listed leaves
			// newPos equal to pos, so the method returns without changing anything.
			switch (m.WParam.ToInt64() & 0xFFFF)
			{
				case Win32.SB.LEFT:
					newPos = 0;
					break;
				case Win32.SB.RIGHT:
					newPos = int.MaxValue;
					break;
				case Win32.SB.LINERIGHT:
					newPos = newPos + smallChange;
					break;
				case Win32.SB.LINELEFT:
					newPos = newPos - smallChange;
					break;
				case Win32.SB.PAGERIGHT:
					newPos = newPos + largeChange;
					break;
				case Win32.SB.PAGELEFT:
					newPos = newPos - largeChange;
					break;
				case Win32.SB.THUMBPOSITION:
				case Win32.SB.THUMBTRACK:
					newPos = barType == 0 ? ThemeScrollBars.HorizontalTrackPosition : ThemeScrollBars.VerticalTrackPosition;
					break;
			}
			if (newPos == pos) return;
			if (barType == 0)
			{
				ThemeScrollBars.HorizontalPosition = newPos;
			}
			else
			{
				ThemeScrollBars.VerticalPosition = newPos;
			}
			// Applying both positions to AutoScrollPosition moves the child controls to match the
			// themed bars.
			AutoScrollPosition = new System.Drawing.Point(ThemeScrollBars.HorizontalPosition, ThemeScrollBars.VerticalPosition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			_theme = newTheme;
			// Tears down first every time, so a new theme rebuilds the bars from fresh snapshots
			// of the restored native settings, and a null theme leaves the native bars in place.
			ResetScrollBars();
			if (_theme != null)
			{
				InitThemeScrollBars();
			}			
		}

		#endregion

		#region Helper
		/// <summary>
		/// Immutable copy of the four scroll settings this class changes, used to restore the
		/// native bars as they were.
		/// </summary>
		private class ScrollbarProperties
		{
			public ScrollbarProperties(ScrollProperties props)
			{
				SmallChange = props.SmallChange;
				LargeChange = props.LargeChange;
				Maximum = props.Maximum;
				Visible = props.Visible;
			}

			public int SmallChange { get; }

			public int LargeChange { get; }

			public int Maximum { get; }

			public bool Visible { get; }

			public void CopyTo(ScrollProperties props)
			{
				props.Visible = Visible;
				props.Maximum = Maximum;
				props.SmallChange = SmallChange;
				props.LargeChange = LargeChange;
			}
		}
		#endregion
	}

}
