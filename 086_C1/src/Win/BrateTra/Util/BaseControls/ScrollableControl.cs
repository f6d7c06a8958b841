/*
 * Provides a custom-painted control base with its own virtual scrolling. Derived classes set a
 * logical ScrollSize and a ScrollPosition, and the class drives the native Win32 scroll bars to
 * match. Scroll bar messages arrive in WndProc and pass through DoScrollWindow and the overridable
 * OnChangeScrollBarPosition. They end in SetScrollPosition, which clamps the offset, calls
 * OnScroll, and then either blits the existing pixels or invalidates the control. ScrollPosition
 * is a non-positive offset (content scrolled down 40 px has Y = -40), native bar positions are
 * positive, and horizontal positions are mirrored against the bar maximum in right-to-left layout.
 * The BeginUpdate/EndUpdate counter defers scroll bar work, and the _ignorescroll flag stops
 * ScrollSize from re-entering itself while its own bar changes resize the client area.
 */
namespace C1.Win.BrateTra.Util.BaseControls
{
	using System;
	using System.Drawing;
	using System.Drawing.Text;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Security.Permissions;
    using C1.Win.BrateTra.Util;

	/// <summary>
	/// Abstract base; derived controls override OnScroll, OnChangeScrollBarPosition,
	/// ScrollableRectangle and the tip hook to customise scrolling.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ScrollableControl : Control
	{
		/// <summary>
		/// Win32 message, dialog-code, scroll-bar, window-style and DC-flag constants used by
		/// WndProc, the scroll helpers and CreateParams.
		/// </summary>
		private const int WM_NCPAINT = 0x85;
		private const int WM_GETDLGCODE = 0x87;
		private const int WM_IME_STARTCOMPOSITION = 0x10D;
		private const int WM_HSCROLL = 0x114;
		private const int WM_VSCROLL = 0x115;
		private const int WM_MOUSEWHEEL = 0x20A;
		private const int WM_THEMECHANGED = 0x31A;

		private const int DLGC_WANTARROWS = 0x1;
		private const int DLGC_WANTCHARS = 0x80;

		private const int SB_HORZ = 0;
		private const int SB_VERT = 1;

		private const int SB_LINEUP = 0;
		private const int SB_LINEDOWN = 1;
		private const int SB_PAGEUP = 2;
		private const int SB_PAGEDOWN = 3;
		private const int SB_THUMBPOSITION = 4;
		private const int SB_THUMBTRACK = 5;
		private const int SB_TOP = 6;
		private const int SB_BOTTOM = 7;
		private const int SB_ENDSCROLL = 8;

		private const int GWL_HWNDPARENT = -8;

		private const int WS_CLIPSIBLINGS = 0x04000000;
		private const int WS_CLIPCHILDREN = 0x02000000;
		private const int WS_BORDER = 0x00800000;
		private const int WS_EX_STATICEDGE = 0x00020000;
		private const int WS_EX_CLIENTEDGE = 0x00000200;

		private const uint DCX_WINDOW = 0x1;
		private const uint DCX_CLIPSIBLINGS = 0x10;
		private const uint DCX_PARENTCLIP = 0x20;
		private const uint DCX_INTERSECTRGN = 0x80;

		private BorderStyleEnum		_borderStyle;
		private ScrollBars			_scrollBars;
		/// <summary>
		/// Whether each bar is allowed; derived from ScrollBars in its setter.
		/// </summary>
		private bool				_hsb, _vsb;
		private bool				_scrollTrack;
		private bool				_scrollTips;
		/// <summary>
		/// Current content offset; SetScrollPosition keeps each axis at zero or below when it runs
		/// outside an update.
		/// </summary>
		private Point				_scrollpos;
		private Size				_scrollsize;
		/// <summary>
		/// Client size seen at the last ScrollSize layout; resetting it to Size.Empty forces the
		/// next ScrollSize assignment to redo the layout even if nothing changed.
		/// </summary>
		private Size				_clientsize;
		/// <summary>
		/// Distance moved by one line step or one wheel line, in pixels per axis.
		/// </summary>
		private Size				_smallchange = new Size(10, 10);
		/// <summary>
		/// Set while OnScroll runs inside SetScrollPosition; scroll messages arriving then are
		/// dropped.
		/// </summary>
		private bool				_doingScroll = false;
		private bool				_useScrollWindow = true;
		/// <summary>
		/// Re-entry guard for ScrollSize; it also suppresses OnSizeChanged and OnClientSizeChanged
		/// while set.
		/// </summary>
		private bool				_ignorescroll = false;
		private ScrollTooltip		_tips = null;
		private string				_tipText = null;
		private Point				_lastScrollTipPos = new Point();
		/// <summary>
		/// Last invalidated rectangle, cleared on paint; a large pending area makes
		/// SetScrollPosition repaint instead of blitting.
		/// </summary>
		private Rectangle			_invalidateRect;
		private bool				_forceScrollBars = false;
		/// <summary>
		/// BeginUpdate nesting depth; while it is positive, ScrollSize and ScrollPosition only
		/// store their values.
		/// </summary>
		private int					_update;

		protected ScrollableControl()
		{
			// ResizeRedraw repaints on every resize, and double buffering covers the full repaints
			// done when blitting is skipped.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			

			_scrollTrack = true;
			_scrollpos = Point.Empty;
			_scrollsize = Size.Empty;
			_useScrollWindow = true;

			_scrollBars = ScrollBars.Both;
			_hsb = _vsb = true;
			_borderStyle = BorderStyleEnum.Fixed3D;
		}

		#region Scroll support

		[DefaultValue(ScrollBars.Both)]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
        [C1.Win.Localization.C1Description(typeof(RuntimeStrings), "ScrollBars", "Gets or sets which scroll bars should appear on the control.")]
		[Browsable(true)]
		public ScrollBars ScrollBars
		{
			get { return _scrollBars; }
			set { 
                _scrollBars = value;
				_hsb = _scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.Both;
                _vsb = _scrollBars == ScrollBars.Vertical || _scrollBars == ScrollBars.Both;
                // Resetting _clientsize before reassigning ScrollSize forces a full bar layout for
                // the newly allowed bars.
                _clientsize = Size.Empty;
                ScrollSize = _scrollsize;
				Invalidate();
				//force redraw of scrollbars 
				if (ForceScrollBars)
				{
					// Turning ForceScrollBars off and back on reruns its bar setup for the new
					// ScrollBars value.
					ForceScrollBars = false;
					ForceScrollBars = true;
				}
			}
		}

		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Point ScrollPosition
		{
			get { return _scrollpos; }
			set { SetScrollPosition(value); }
		}

		[Category("Appearance"), C1.Win.Localization.C1Description(typeof(RuntimeStrings), "BorderStyle", "Gets or sets the type of border around the control."), DefaultValue(BorderStyleEnum.Fixed3D)]
		[Browsable(true)]
		public virtual BorderStyleEnum BorderStyle
		{
			get { return _borderStyle; }
		    set
		    {
		        // UpdateStyles reapplies CreateParams so the new border style takes effect, and
		        // RedrawFrame repaints the non-client area.
		        if (_borderStyle != value)
		        {
		            _borderStyle = value;
		            UpdateStyles();
		            GridControlHelper.RedrawFrame(Handle);
		        }
		    }
		}

		[Browsable(false)]
		public ScrollBars ScrollBarsVisible
		{
			get 
			{
				// When bars are forced, the requested bars are reported instead of querying the
				// window.
				if (ForceScrollBars)
					return ScrollBars;
				bool     hsb = GridControlHelper.IsScrollBarVisible(Handle, SB_HORZ);
				bool     vsb = GridControlHelper.IsScrollBarVisible(Handle, SB_VERT);

				if (hsb && vsb)
					return ScrollBars.Both;
				else if (hsb)
					return ScrollBars.Horizontal;
				else if (vsb)
					return ScrollBars.Vertical;
				else
					return ScrollBars.None;
			}
		}

		#region C1Grid updates

		public virtual void BeginUpdate()
		{
			_update++;
		}

		public virtual void EndUpdate()
		{
			_update--;
			// The count is clamped at zero if EndUpdate is called more times than BeginUpdate; at
			// zero, the ScrollSize and ScrollPosition stored during the update are applied for
			// real.
			if (_update <= 0)
			{
				_update = 0;
				_clientsize = Size.Empty;
				this.ScrollSize = _scrollsize;
				this.ScrollPosition = _scrollpos;
				Invalidate();
			}
		}

		internal bool Rtl
		{
			get { return this.RightToLeft == RightToLeft.Yes; }
		}

       
        internal int UpdateCount
        {
            get { return _update; }
            set { _update = value; }
        }

		internal bool ScrollTrackInternal
		{
			get { return _scrollTrack; }
			set { _scrollTrack = value; }
		}

		internal bool ScrollTipsInternal
		{
			// Reads true only when the tooltip exists and is enabled.
			get { return _tips != null && _tips.Enabled; }
			set
			{
				if (value != ScrollTipsInternal)
				{
					// The tooltip is created on first enable; if creating it throws, _tips can
					// stay null and the property keeps reading false.
					if (_tips == null)
					{
						if (value)
							InitTooltip();
					}

					if (_tips != null)
					{
						_tips.Enabled = value;
						if (!value)
							_tips.Visible = false;
					}
				}
			}
		}

		internal string ScrollTipTextInternal
		{
			get { return _tipText; }
			set { _tipText = value; }
		}

		internal bool ForceScrollBars
		{
			get { return _forceScrollBars; }
			set 
			{
				if (value != _forceScrollBars)
				{
					_forceScrollBars = value;
					if (value)
					{
						// Forced bars get a fixed range so the native bars show; the ScrollSize
						// pass that follows then applies the real size.
						SetupScrollInfo(SB_HORZ, 32767, 10);
						SetupScrollInfo(SB_VERT, 32767, 10);
					}
					_clientsize = Size.Empty;
					ScrollSize = _scrollsize;
					GridControlHelper.RedrawFrame(Handle);
				}
			}
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Size ScrollSize
		{
			get { return _scrollsize; }
			set
			{
                // During an update only the value is kept; EndUpdate applies it later.
                if (_update > 0)
                {
                    _scrollsize = value;
					return;
                }

				// Nothing to do when both the logical size and the client size match the last
				// layout.
				if ((value == _scrollsize) && (ClientSize == _clientsize))
					return;

				if (_ignorescroll)
					return;
				_ignorescroll = true;

				// If we are capturing and the left or right mouse button is down
				// then we should NOT resize the scroll bars, because we need to keep the
				// thumb in the same position so scroll messages will work.
				if (!_doingScroll || !Capture || MouseButtons == MouseButtons.None)
				{
					// Bars are reset to an empty range first, so the client area is measured
					// without them.
					SetupScrollInfo(SB_VERT, 0, 0);
					SetupScrollInfo(SB_HORZ, 0, 0);
				}

				// Setting one set of scroll bars may change the client area enough to
				// warrant other scroll bars.  So keep setting scroll bar until the
				// client area doesn't change.
				Size test = ClientSize;
				// Showing one bar shrinks the client area and may call for the other, so this
				// repeats up to five times. Example: content 500x300 in a 400x300 client; pass one
				// adds only the horizontal bar, height drops below 300, and pass two adds the
				// vertical bar.
				for (int limit = 0; limit < 5; limit++)
				{
					SetupScrollInfo(SB_VERT, value.Height, test.Height + 1);
					SetupScrollInfo(SB_HORZ, value.Width, test.Width + 1);
					if (test == ClientSize)
						break;
					test = ClientSize;
				}

				_scrollsize = value;
				if (_clientsize != ClientSize)
				{
					_clientsize = ClientSize;                                   
					// Called on base directly because this class's own override drops the call
					// while _ignorescroll is set.
					base.OnClientSizeChanged(EventArgs.Empty);
				}

				// Adjust scroll position to match thumb position
				this.SetScrollPosition(_scrollpos);

				_ignorescroll = false;
			}
		}

		internal Size SmallChange 
		{
			get { return _smallchange; }
			set { _smallchange = value; }
		}

		internal bool UseScrollWindow
		{
			get { return _useScrollWindow; }
			set { _useScrollWindow = value; }
		}

		/// <summary>
		/// Thin wrappers over ThemeRenderer for derived classes that paint push buttons, combo
		/// buttons and flat header borders.
		/// </summary>
		internal void DrawButtonBackground(Graphics buff, Rectangle invalidRect, ButtonState state)
		{
			ThemeRenderer.DrawPushButton(buff, invalidRect, state);
		}

		internal void DrawButton(Graphics buff, Rectangle invalidRect, ButtonState state)
		{
			ThemeRenderer.DrawComboButton(buff, invalidRect, state);
		}

		internal void DrawFlatBorder(Graphics buff, Rectangle invalidRect, int flatBits)
		{
			ThemeRenderer.DrawHeaderCell(buff, invalidRect, SystemBrushes.Control, Border3DStyle.Flat, flatBits, Rtl);
		}

		// Called when the system theme has changed.
		protected virtual void OnThemeChanged()
		{
		}

		protected virtual void OnImeStartComposition()
		{
		}

		/// <summary>
		/// Default reaction to a scroll is a full repaint; SetScrollPosition calls it once per axis
		/// that moved, after _scrollpos holds the new value.
		/// </summary>
		protected virtual void OnScroll(ScrollBars sb)
		{
			Invalidate();
		}
 
		/// <summary>
		/// Called before a scroll tip is shown, with the thumb track value; an override can set
		/// ScrollTipTextInternal here.
		/// </summary>
		protected virtual void OnScrollTip(int newValue)
		{
		}

		/// <summary>
		/// The rectangle to be scrolled in a DoScrollWindow.  You can override
		/// this to change what area gets scrolled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public virtual Rectangle ScrollableRectangle
		{
			get { return ClientRectangle; }
		}

		/// <summary>
		/// dx and dy are not used here; overrides can shape the blitted area from the scroll delta.
		/// </summary>
		protected virtual Rectangle BuildScrollableRectangle(int dx, int dy)
		{
            return this.ScrollableRectangle;
		}

		#endregion

		#endregion

		#region Paint and Resize methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void SetClientSizeCore(int x, int y)
		{
			// Enlarges the requested size by a bar's thickness when the content exceeds it, so the
			// bars sit outside the requested area. Example: ScrollSize width 800 and x = 600 add
			// the horizontal bar height to y, and the height test then uses that enlarged y.
			if (_scrollsize.Width > x)
				y += SystemInformation.HorizontalScrollBarHeight;
			if (_scrollsize.Height > y)
				x += SystemInformation.VerticalScrollBarWidth;
			base.SetClientSizeCore(x, y);
		}
           

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			_invalidateRect = e.InvalidRect;
			base.OnInvalidated(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			_invalidateRect = Rectangle.Empty;
			base.OnPaint(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
            // Skipped while ScrollSize is resizing the bars; otherwise the bars are laid out for
            // the new size before Resize handlers run.
            if (!_ignorescroll)
            {
                this.ScrollSize = _scrollsize;
                base.OnSizeChanged(e);
            }
		}

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Only the focused control scrolls, but the base handler always runs.
            if (this.Focused)
            {
                // Each 120 units of delta is one notch times the system wheel lines, and a smaller
                // delta still moves one line its way. Example: -120 with 3 lines gives -3, Shift
                // makes it -30, and each line moves SmallChange pixels; Ctrl scrolls horizontally.
                int lines = e.Delta * SystemInformation.MouseWheelScrollLines / 120;
                if (lines == 0)
                    lines = Math.Sign(e.Delta);
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                    lines *= 10;
                Point sp = ScrollPosition;
                if ((Control.ModifierKeys & Keys.Control) != 0)
                    sp.X += lines * SmallChange.Width;
                else
                    sp.Y += lines * SmallChange.Height;
                ScrollPosition = sp;
            }
            base.OnMouseWheel(e);
        }

		protected override void OnClientSizeChanged(EventArgs e)
		{
			if (!_ignorescroll)
				base.OnClientSizeChanged(e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand)]
			get
			{
				CreateParams cp = base.CreateParams;
				// Clip styles keep child and sibling windows out of this control's painting; each
				// border style maps to a window or extended style, and XpThemes uses WS_BORDER,
				// whose frame WndProc overdraws.
				cp.Style |= WS_CLIPSIBLINGS | WS_CLIPCHILDREN;
				switch (_borderStyle)
				{
					case BorderStyleEnum.FixedSingle:
					case BorderStyleEnum.XpThemes:
						cp.Style |= WS_BORDER;
						break;
					case BorderStyleEnum.Light3D:
						cp.ExStyle |= WS_EX_STATICEDGE;
						break;
					case BorderStyleEnum.Fixed3D:
						cp.ExStyle |= WS_EX_CLIENTEDGE;
						break;
				}
				return cp;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SecurityPermission(SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m)
		{
            bool ctrl;
            int x, y, d;
            switch (m.Msg)
            {
                // For FixedSingle and XpThemes the default frame is painted first, then DrawBorder
                // draws the themed text-box border over it.
                case WM_NCPAINT:
                    BorderStyleEnum style = BorderStyle;
                    if (style == BorderStyleEnum.FixedSingle || style == BorderStyleEnum.XpThemes)
                    {
                        base.WndProc(ref m);
                        DrawBorder(ref m);
                        return;
                    }
                    break;
                
                case WM_IME_STARTCOMPOSITION:
                    OnImeStartComposition();
                    break;

                // The control handles arrow keys and characters for its own navigation
                case WM_GETDLGCODE:
                    m.Result = (IntPtr)(DLGC_WANTARROWS | DLGC_WANTCHARS);
                    return;

                case WM_THEMECHANGED:
                    OnThemeChanged();
                    break;

                case WM_HSCROLL:
                case WM_VSCROLL:
                    // Base handling is skipped for scroll messages, and any that arrive while
                    // OnScroll is running are dropped.
                    if (!_doingScroll)
                        DoScrollWindow(m);
                    return;

                case WM_MOUSEWHEEL:
                    ctrl = ((Control.ModifierKeys & Keys.Control) != 0);
                // Wheel messages become an OnMouseWheel call only when the matching bar is allowed
                // (Ctrl means horizontal); the high word of wParam holds the signed delta.
                // Otherwise default handling runs.
                if ((ctrl && _hsb) || (!ctrl && _vsb))
                {
                    x = GridControlHelper.LoWord(m.LParam);
                    y = GridControlHelper.HiWord(m.LParam);
                    d = GridControlHelper.HiWord(m.WParam);
                    OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, d));
                    return;
                }
                    break;
            }
			base.WndProc(ref m);
		}

        void DrawBorder(ref Message m)
        {
            IntPtr dc = m.WParam;
            // Gets a DC for the whole window, limited to the update region passed in wParam.
            IntPtr hdc = GridControlHelper.GetDCEx(m.HWnd, dc, (int)(DCX_WINDOW | DCX_CLIPSIBLINGS | DCX_PARENTCLIP | DCX_INTERSECTRGN));
            if (hdc != IntPtr.Zero)
            {
                using (Graphics g = Graphics.FromHdc(hdc))
                {
                    // UpdateBounds refreshes Size, so the border matches the current window
                    // bounds.
                    UpdateBounds();
                    Rectangle r = new Rectangle(Point.Empty, Size);
                    ThemeRenderer.DrawTextBoxBorder(g, r, Enabled);
                }
                // A result of 1 marks the message as handled; the DC is released after the
                // Graphics is disposed.
                m.Result = (IntPtr)1;
                GridControlHelper.ReleaseDC(m.HWnd, hdc);
            }
        }

		private void DoScrollWindow(Message m)
		{
			// Reads both the settled thumb position and the live track position (with RTL
			// mirroring) and takes the command from the low word of wParam.
			int type = (m.Msg == WM_HSCROLL ? SB_HORZ : SB_VERT);
			int pos = GetScrollInfo(type);
			int track = GetScrollPosition(type);
			int cmd = Convert.ToInt32((long)m.WParam & 0xffff);
			int newpos = OnChangeScrollBarPosition(cmd, type == SB_VERT, pos, track);
			Point newscroll;
			if (cmd == SB_THUMBTRACK)
			{
				// Tips appear only while the vertical thumb is dragged and are hidden at
				// SB_ENDSCROLL.
				if (type == SB_VERT && ScrollTipsInternal)
					ShowScrollTip(track);
			}
			else if (cmd == SB_ENDSCROLL && _tips != null && _tips.Visible)
			{
				_tips.Visible = false;
			}

			if (newpos != pos)
			{
				// The bar is written, then both bars are read back and negated, so ScrollPosition
				// follows the position the bar holds; an axis without a bar keeps its current
				// offset.
				SetScrollInfo(type, newpos);
				newscroll = _scrollpos;
				if (_hsb)
					newscroll.X = -GetScrollInfo(SB_HORZ);
				if (_vsb)
					newscroll.Y = -GetScrollInfo(SB_VERT);
				ScrollPosition = newscroll;
			}
		}

		// If OnScroll returns a different position than currentScroll, then it should call
		// SetScrollInfo if it wants to change the scroll position.  This is so a
		// derived class can override this method, call the base class, then call
		// SetScrollInfo after the base class returns.

		/// <param name="cmd">The Win32 scroll type</param> 
		/// <param name="verticalBar">True if the scroll bar is vertical</param> 
		/// <param name="curPos">Current scroll offset</param> 
		/// <param name="trackPos">The place we are tracking</param> 
		/// <returns>The new scroll position</returns> 
		protected virtual int OnChangeScrollBarPosition(int cmd, bool verticalBar, int curPos, int trackPos)
		{
			// Example: vertical SB_PAGEDOWN with curPos 100 and a 250 px scrollable rectangle
			// returns 350. In RTL, horizontal line and page steps use the opposite sign.
			switch (cmd)
			{
				case SB_TOP:
					return 0;

				case SB_BOTTOM:
					// SB_TOP and SB_BOTTOM return the extreme requests 0 and int.MaxValue.
					return int.MaxValue;

				case SB_THUMBPOSITION:
					return trackPos;

				case SB_THUMBTRACK:
					// With tracking off, dragging leaves the position unchanged until
					// SB_THUMBPOSITION arrives.
					return ScrollTrackInternal ? trackPos : curPos;

				case SB_LINEUP:
					if (verticalBar)
						return curPos - _smallchange.Height;
					else
					{
					    int smallChange = _smallchange.Width;
						return curPos - (Rtl ? -smallChange : smallChange);
                    }
				case SB_LINEDOWN:
					if (verticalBar)
						return curPos + _smallchange.Height;
					else
					{
					    int smallChange = _smallchange.Width;
						return curPos + (Rtl ? -smallChange : smallChange);
                    }
				case SB_PAGEUP:
					if (verticalBar)
						return curPos - ScrollableRectangle.Height;
					else
						return curPos - (Rtl ? -ScrollableRectangle.Width : ScrollableRectangle.Width);

				case SB_PAGEDOWN:
					if (verticalBar)
						return curPos + ScrollableRectangle.Height;
					else
						return curPos + (Rtl ? -ScrollableRectangle.Width : ScrollableRectangle.Width);


				case SB_ENDSCROLL:
					return  curPos;

				default:
					return curPos;
			}
		}

		/// <summary>
		/// Set the scrolling position.  Checks for valid scroll value (in case
		/// ScrollBars == none).  Handles actual scrolling.
		/// </summary>
		/// <param name="value"></param>
		private void SetScrollPosition(Point value)
		{
            // During an update only the value is stored; EndUpdate applies it.
            if (_update > 0)
            {
                _scrollpos = value;
                return;
            }

			// Offsets are written to the bars negated, then read back as the accepted positions.
			SetScrollInfo(SB_HORZ, -value.X);
			SetScrollInfo(SB_VERT, -value.Y);

			int newx = this.GetScrollInfo(SB_HORZ);
			int newy = this.GetScrollInfo(SB_VERT);

			// An axis without a bar is computed directly, capped at content minus client size and
			// then floored at zero. Example: content 1000, client 400, value.Y = -700 gives
			// min(700, 600) = 600, so p.Y = -600.
			if (!_hsb)
				newx = Math.Min(-value.X, (_scrollsize.Width - ClientSize.Width));
			if (newx < 0)
				newx = 0;

			if (!_vsb)
				newy = Math.Min(-value.Y, (_scrollsize.Height - ClientSize.Height));
			if (newy < 0)
				newy = 0;

			Point p = new Point(-newx, -newy);
			if (p == _scrollpos)
				return;

            // Calculate scroll window delta as difference of new & old scroll pos.
			int xScroll = p.X - _scrollpos.X;
			int yScroll = p.Y - _scrollpos.Y;

			GridControlHelper.LayoutRect doit = GridControlHelper.LayoutRect.FromRectangle(Rectangle.Empty);
			// Blitting is skipped when there is a background image, in RTL, or for an empty
			// rectangle. It is also skipped when the delta or the pending invalid area is at least
			// as large as the rectangle.
			bool doScrollWindow = _useScrollWindow && BackgroundImage == null && !Rtl;

			if (doScrollWindow) 
			{
				doit = GridControlHelper.LayoutRect.FromRectangle(BuildScrollableRectangle(xScroll, yScroll));

				if (doit.GetWidth() <= 0)
					doScrollWindow = false;
			}

			if (doScrollWindow) 
			{
				if (((_invalidateRect.Width >= doit.GetWidth()) || (Math.Abs(xScroll) >= doit.GetWidth())) 
					|| ((_invalidateRect.Height >= doit.GetHeight()) || (Math.Abs(yScroll) >= doit.GetHeight()))) 
				    {
						doScrollWindow = false;
				    }
			}

            // Update the control if required
            if (doScrollWindow && this.Controls.Count > 0) {
                // When children exist, pending paint is flushed before the blit.
                this.Update();
            }

			// Handlers see the new _scrollpos, and scroll messages they cause are ignored while
			// _doingScroll is set.
			_doingScroll = true;
			_scrollpos = p;
			if (xScroll != 0)
				OnScroll(ScrollBars.Horizontal);
			if (yScroll != 0)
				OnScroll(ScrollBars.Vertical);
			_doingScroll = false;

			if (Visible) 
			{
				if (doScrollWindow) 
				{
					if (Rtl)
						xScroll = -xScroll;
					GridControlHelper.DoScrollWindow(Handle, ref doit, xScroll, yScroll);
					GridControlHelper.RedrawWindow(Handle, ref doit);
					
					// Invalidate new part
					if (xScroll > 0)
						doit.right = doit.left + xScroll;
					if (yScroll > 0)
						doit.bottom = doit.top + yScroll;
					if (xScroll < 0)
						doit.left = doit.right + xScroll;
					if (yScroll < 0)
						doit.top = doit.bottom + yScroll;
					
					// Reports only the strip uncovered by the shift. Example: yScroll = -30 on a
					// rectangle with bottom 400 sets top to 370, the 30 px that scrolled into
					// view.
					OnInvalidated(new InvalidateEventArgs(GridControlHelper.LayoutRect.ToRectangle(doit)));
				}
				else
					Invalidate();
			}
		}

		#endregion

		#region Misc

		/// <summary>
		/// Creates the tip hidden and disabled, with system info colours and the menu font;
		/// exceptions are swallowed.
		/// </summary>
		private void InitTooltip()
		{
			try
			{
				_tips = new ScrollTooltip();
				_tips.Enabled = false;
				_tips.Visible = false;
				_tips.BackColor = SystemColors.Info;
				_tips.ForeColor = SystemColors.InfoText;
				_tips.Font = SystemInformation.MenuFont;
			}
			catch {}
		}

		private void ShowScrollTip(int newValue)
		{
			if (_tips == null) 
				return;

			OnScrollTip(newValue);

			// OnScrollTip runs first so an override can supply text; null or empty text hides the
			// tip.
			if (_tipText == null || _tipText.Length == 0) 
			{
				_tips.Visible = false;
				return;
			}

			// The label is rebuilt only when the text changes; tabs become four spaces and the tip
			// is resized to the autosized label.
			if (_tips.GetLabel().Text != _tipText) 
			{
				_tips.Visible = false;
				_tips.GetLabel().Text = _tipText.Replace("\t", new string(' ', 4));
				_tips.GetLabel().AutoSize = true;
				_tips.ClientSize = _tips.GetLabel().Size;
			}

			// Placed at mouse height beside the vertical bar: to its left if the mouse is past the
			// client edge, otherwise to its right; in RTL, positions are taken from the control's
			// left screen edge.
			Point p = MousePosition;  
			Point p2 = PointToScreen(new Point(this.ClientSize.Width, 0));
			p2.Y = p.Y - _tips.Height / 2;
            int vScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
            if (p.X > p2.X)
				p2.X -= _tips.Width + 5;
			else
				p2.X += vScrollBarWidth + 5;

			if(Rtl)
			{
				int x0 = this.PointToScreen(Point.Empty).X;
				p2.X = p.X > x0 ? x0 - _tips.Width - 5 - vScrollBarWidth : x0 + 5;
			}

			// The tip moves only when the new spot differs by more than 10 px in x plus y, so
			// small mouse movements leave it in place.
			if (Math.Abs(p2.X - _lastScrollTipPos.X) + Math.Abs(p2.Y - _lastScrollTipPos.Y) > 10)
			{
				_tips.Location = p2;
				_lastScrollTipPos = p2;
			}

			Form f = this.TopLevelControl as Form;

			// do not use ownership for non-winform forms
			if (f != null && f.IsHandleCreated) 
			{
				// Sets the top-level form as the tip's owner window.
				GridControlHelper.SetWindowLong(_tips.Handle, GWL_HWNDPARENT, f.Handle);
			}

			_tips.ShowWithoutActivation();
		}

		private int GetScrollMax(int type)
		{
			return GridControlHelper.GetScrollMax(Handle, type);
		}

		private int GetScrollInfo(int type)
		{
			int pos = GridControlHelper.GetScrollInfo(Handle,type);
			// In RTL the horizontal bar is mirrored: with max 500, a raw 120 becomes 380; negative
			// results become 0.
			if (type == SB_HORZ && Rtl)
				pos = GridControlHelper.GetScrollMax(Handle, type) - pos;
			if (pos < 0)
				pos = 0;
			return pos;
		}

		private int SetScrollInfo(int type, int pos)
		{
			if (type == SB_HORZ && Rtl)
				pos = GridControlHelper.GetScrollMax(Handle, type) - pos;
			return GridControlHelper.SetScrollInfo(Handle, type, pos);
		}

		private int GetScrollPosition(int type)
		{
			int pos = GridControlHelper.GetScrollPosition(Handle, type);
			if (type == SB_HORZ && Rtl)
				pos = GridControlHelper.GetScrollMax(Handle, type) - pos;
			return pos;
		}

		private int SetupScrollInfo(int type, int max, int pagesize)
		{
			// A disallowed bar gets a zero range and is hidden even when bars are forced; a forced
			// bar with no content gets a 10 px range and page so it still shows.
			bool vis = ForceScrollBars;
			// check need of scrollbars
			if (type == SB_HORZ && !_hsb || type == SB_VERT && !_vsb)
			{
				max = 0;
				vis = false;
			}

			// set virtual size of 10 px for forced scrollbars 
			if (vis && max == 0 && pagesize == 0)
				max = pagesize = 10;

			return GridControlHelper.SetupScrollInfo(Handle, type, max, pagesize, vis);
		}

		#endregion

		#region -- Deprecated (Backward Compatibility Support) --

		// Deprecated property
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Use the ScrollOptions property instead."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true), C1.Win.Localization.C1Description(typeof(RuntimeStrings), "ScrollTrack", "Gets or sets whether the control should scroll as the user drags the scrollbar thumb."), C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Behavior")]
		public bool ScrollTrack
		{
			// Public wrappers over the internal scroll-track, tip and tip-text members.
			get { return ScrollTrackInternal;}
			set { ScrollTrackInternal = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Use the ScrollOptions property instead."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Behavior"), C1.Win.Localization.C1Description(typeof(RuntimeStrings), "ScrollTips", "Gets or sets whether the control should display tooltips as the user scrolls vertically."), DefaultValue(false)]
		public bool ScrollTips
		{
			get { return ScrollTipsInternal; }
			set { ScrollTipsInternal = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Use the ShowScrollTip event instead."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ScrollTipText
		{
			get { return _tipText; }
			set { _tipText = value; }
		}
		#endregion
	}
}
