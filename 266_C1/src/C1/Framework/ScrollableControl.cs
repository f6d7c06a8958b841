namespace C1.Framework
{
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Drawing;
	using System.Security.Permissions;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
	using C1.Util.Win;
	using C1.Win.Themes.Shared;

    /// <summary>
    /// This class functions just like the Control class but includes the concept of
    /// scrolling. All other controls in this toolkit are derived from this class.
    /// </summary>
	[ToolboxItem(false)] 
	public abstract class ScrollableControl : Control
	{
        #region Fields
        private ScrollBars _scrollBars;
        private bool m_horizonalScroll;
        private bool m_verticalScroll;
        private Cursor m_cursor;
        private Point m_scrollPosition;
        private Size m_scrollSize;
        private Size m_newClientSize;
        private Size m_smallChange;
        private bool m_scrollTrack;
        private bool m_realizeScrolling;
        private bool m_useScrollWindow;
        private bool m_settingScrollSize;
        private bool m_isWithinSetScrollPosition;
        private BorderStyle m_borderStyle;
        private Color m_borderColor;
        private Rectangle m_invalidRect;
        private ThemeScrollBars _themeScrollBars;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ScrollableControl class.
        /// </summary>
        protected ScrollableControl()
        {
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            m_realizeScrolling = true;
            m_scrollTrack = true;
            m_scrollPosition = new Point(0, 0);
            m_scrollSize = new Size(0, 0);
            m_smallChange = new Size(10, 10);
            m_cursor = null;
            m_useScrollWindow = true;
            BorderStyle = BorderStyle.Fixed3D;
            ScrollBars = ScrollBars.Both;
            // The themed bars are created after ScrollBars is set. The setter tolerates a null
            // _themeScrollBars, so the value is copied here.
            _themeScrollBars = new ThemeScrollBars(this, IsRtlScrollingSupported);
            _themeScrollBars.ScrollBars = _scrollBars;
            BorderColor = VisualStyleInformation.TextControlBorder;
        }
        #endregion

        #region Events
        /// <summary>
        /// Gets called when scrollbars are shown and hidden. Use this to monitor when you should paint scrollbar ends.
        /// </summary>
        public event EventHandler ScrollBarsChanged;
        /// <summary>
        /// Occurs when the scroll area is changed either programmtically or by resizing.
        /// </summary>
        public event EventHandler ScrollSizeChanged;
        /// <summary>
        /// Occurs when the user scrolls the grid’s viewable contents.
        /// </summary>
        public event EventHandler<ScrollBars> Scroll;

        #endregion

        #region Public Properties

        /// <summary>
        /// Determines theme colors for scrollbars.
        /// Note, Use PaintStyle value to determine if theme should be used, and check ColorTheme value to determine if custom theme should be used.
        /// Set scroll bars UseTheme property to false to disable theme drawing of scroll bars.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ThemeScrollBars ThemeScrollBars {
            get { return _themeScrollBars; }
            set { _themeScrollBars = value; }
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        ///	</summary>
        [DefaultValue("")]
        [Browsable(false)]
        public override string Text {
            get { return base.Text; }
            set { base.Text = value; }
        }
        /// <summary>
        /// Gets or sets which scroll bars should appear on the control. The values for this property
        /// are to None, Horizontal, Vertical, or Both.
        /// </summary>
        [DefaultValue(ScrollBars.Both)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ScrollBars ScrollBars {
            get { return _scrollBars; }
            set
            {
                _scrollBars = value;
                // Update themed scrollbars
                if (_themeScrollBars != null) {
                    _themeScrollBars.ScrollBars = value;
                }

                m_horizonalScroll = _scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.Both;
                m_verticalScroll = _scrollBars == ScrollBars.Vertical || _scrollBars == ScrollBars.Both;
                m_newClientSize = System.Drawing.Size.Empty;
                // Reapplying the size with the cached client size cleared forces the bars to be
                // rebuilt for the new visibility.
                ScrollSize = m_scrollSize;
                OnScrollBarsChanged();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the current position in the scrolling area of the control. This must always
        /// be negative, and as the user scrolls down in the vertical while the Y value moves in the
        /// positive direction.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Point ScrollPosition {
            get { return m_scrollPosition; }
            set { SetScrollPosition(value); }
        }

        /// <summary>
        /// Gets or sets the scrollable area of a scrollable control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Size ScrollSize { 
            get { return m_scrollSize; } 
            set { SetScrollSize(value); } 
        }

        /// <summary>
        /// Gets or sets the tracking mode of the control.  New in 3.5.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public virtual bool ScrollTrack { 
            get { return m_scrollTrack; } 
            set { m_scrollTrack = value; } 
        }

		/// <summary>Gets or sets the border style for the control.</summary>
		[Browsable(true)]
		[DefaultValue(BorderStyle.Fixed3D)]
		public virtual BorderStyle BorderStyle { 
			get { return m_borderStyle; } 
			set { if (m_borderStyle != value) { m_borderStyle = value; UpdateStyles(); } } 
		}

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		public override Cursor Cursor {
			get { return base.Cursor; }
			// The cursor that was set is remembered separately, so EffectiveCursor can restore it
			// after temporary changes.
			set { m_cursor = value; if (value != base.Cursor) base.Cursor = value; }
		}
        #endregion

        #region Event handlers

        /// <summary>
        /// Raises the Scroll event. 
        /// </summary>
        /// <param name="sb"></param>
        protected virtual void OnScroll(ScrollBars sb)
        {
            Invalidate();
            if (Scroll != null)
            {
                Scroll(this, sb);
            }
        }

        /// <summary>
        /// Raises the ScrollSizeChanged event.
        /// </summary>
        protected virtual void OnScrollSizeChanged()
        {
            if (ScrollSizeChanged != null)
            {
                ScrollSizeChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the ScrollBarsChanged event.
        /// </summary>
        protected virtual void OnScrollBarsChanged()
        {
            if (ScrollBarsChanged != null)
            {
                ScrollBarsChanged(this, new EventArgs());
            }
        }
        #endregion


        #region Overridables
        /// <summary>
        /// Gets the scrollable area of the control. The ScrollableControl.BuildScrollableRectangle
        /// method should be used instead.
        /// </summary>
        [Browsable(false)]
        public virtual Rectangle ScrollableRectangle
        {
            get { return BuildScrollableRectangle(1, 1); }
		}

        /// <summary>
        /// Builds the scrollable rectangle based on a specified offset. Developers can use this
        /// to easily support the scrollhints feature in their controls simply by passing in the
        /// amount the control has just scrolled.
        /// </summary>
        /// <param name="dx">The number of pixels the control just scrolled horizontally.</param>
        /// <param name="dy">The number of pixels the control just scrolled vertically.</param>
        /// <returns>The scrollable rectangle for this control after the building the offset in.</returns>
        /// <seealso cref="UseScrollWindow"/>
        protected virtual Rectangle BuildScrollableRectangle(int dx, int dy) 
        {
            return ClientRectangle; 
        }

        /// <summary>
        /// Handles the scrolling of a vertical or horizontal scrollbar in response to a
        /// scroll Windows message.  
        /// </summary>
        /// <param name="m">The message structure containing what's about to happen in the 
        /// scrollbar.</param>
        protected virtual void HandleScrollMessage(Message m)
        {
            int bar;
            int small;
            int large;

            switch(m.Msg) {
                case WM_HSCROLL:
                    bar = SB_HORZ;
                    small = SmallChange.Width;
                    large = ScrollableRectangle.Width;
                    // In mirrored layout the horizontal bar runs from right to left, so line and
                    // page steps are negated.
                    if (IsRtlScroll)
                    {
                        small = -small;
                        large = -large;
                    }
                    break;
                case WM_VSCROLL:
                    bar = SB_VERT;
                    small = SmallChange.Height;
                    large = ScrollableRectangle.Height;
                    break;
                default:
                    // Only WM_HSCROLL and WM_VSCROLL may be routed here. WndProc guarantees this
                    // for messages that come from the control's own bars.
                    throw new Exception("Unexpected message in scroll routine");
            }
            int newPos = GetScrollPos(bar);
            // The scroll request code is in the low word of WParam. The high word holds the thumb
            // position, which is read through GetTrackPos instead.
            switch (m.WParam.ToInt64() & (Int64)0xffff) {
                case SB_TOP:
                    newPos = 0;
                    break;
                case SB_BOTTOM:
                    // This relies on the native bar clamping an over-large position to its
                    // maximum.
                    newPos = Int32.MaxValue;
                    break;
                case SB_LINEDOWN:
                    newPos += small;
                    break;
                case SB_LINEUP:
                    newPos -= small;
                    break;
                case SB_PAGEDOWN:
                    newPos += large;
                    break;
                case SB_PAGEUP:
                    newPos -= large;
                    break;
                case SB_THUMBPOSITION:
                    newPos = GetTrackPos(bar);
                    break;
                case SB_THUMBTRACK:
                    newPos = GetTrackPos(bar);
                    // With ScrollTrack off, thumb drags are ignored and only the final
                    // SB_THUMBPOSITION moves the content.
                    if (!ScrollTrack) return;
                    break;
            }
            // A request that does not move the thumb, such as a step at the end of the range,
            // causes no repaint.
            if (newPos == GetScrollPos(bar)) return;

            // Set the new position
            SetScrollPos(bar, newPos);
            Point newScrollPos = m_scrollPosition;
            if (m_horizonalScroll) 
                newScrollPos.X = -GetScrollPos(SB_HORZ);
            if (m_verticalScroll)
                newScrollPos.Y = -GetScrollPos(SB_VERT);
            ScrollPosition = newScrollPos;
        }
        #endregion

        #region C1GridScrollableControl
        /// <summary>
        /// Perform a smooth or discrete vertical scroll on the smart area.
        /// </summary>
        /// <param name="IsUp">Scroll up or down</param>
        /// <param name="isSmallStep">Use one row step or a page</param>
		public virtual void ScrollVertical(bool IsUp, bool isSmallStep)
		{
            // Page steps use the height of the scrollable rectangle. The bar clamps the result, so
            // stepping past either end stops at the end.
            int pos = GetScrollPos(SB_VERT);
            if (IsUp && isSmallStep) 
                pos -= (int) SmallChange.Height;
            else if (!IsUp && isSmallStep) 
                pos += (int) SmallChange.Height;
            else if (IsUp && !isSmallStep) 
                pos -= (int) ScrollableRectangle.Height;
            else if (!IsUp && !isSmallStep) 
                pos += (int) ScrollableRectangle.Height;
            SetScrollPos(SB_VERT, pos);
            Point newScrollPos = m_scrollPosition;
            if (m_horizonalScroll)
                newScrollPos.X = -GetScrollPos(SB_HORZ);
            if (m_verticalScroll)
                newScrollPos.Y = -GetScrollPos(SB_VERT);

            ScrollPosition = newScrollPos;
        }

        /// <summary>
        /// Perform a smooth vertical scroll on the smart area.
        /// </summary>
        /// <param name="percent">Percent to scroll (negative number scroll down)</param>
        public virtual void PercentScrollVertical(double percent)
        {
            double pos = GetScrollPos(SB_VERT);
            // 28894
            pos += GetScrollOnePercent(Handle, SB_VERT) * percent;
            SetScrollPos(SB_VERT, (int)pos);
            Point newScrollPos = m_scrollPosition;
            if (m_horizonalScroll)
                newScrollPos.X = -GetScrollPos(SB_HORZ);
            if (m_verticalScroll)
                newScrollPos.Y = -GetScrollPos(SB_VERT);

            ScrollPosition = newScrollPos;
        }
        #endregion

        #region Changing the interior dimensions of the control

        /// <summary>
        /// When the size of the control is re-computed, this method allows the original
        /// Set be to add room for for the scrollbars if they are being used.
        /// </summary>
        /// <param name="x">The width to set the control to.</param>
        /// <param name="y">The height to set the control to.</param>
        /// <seealso cref="Control.SetBoundsCore"/>
		protected override void SetClientSizeCore(int x, int y)
		{
			// The requested size is the client area without the bars, so room for each enabled bar
			// is added. The system metric is used even if the bar is currently hidden.
			if (m_horizonalScroll) y += SystemInformation.HorizontalScrollBarHeight;
			if (m_verticalScroll) x += SystemInformation.VerticalScrollBarWidth;
			
			base.SetClientSizeCore(x, y);
		}

		#endregion

		#region Overriden Events

        /// <summary>
        /// Handles what happens when the <see cref="System.Windows.Forms.Control.Invalidate()"/> method 
        /// is called and adds in updating the saved value of the last invalid rectangle from the e 
        /// arguments.
        /// </summary>
        /// <param name="e">The event arguments passed in for this particular event.</param>
        /// <seealso cref="System.Windows.Forms.Control.OnInvalidated"/>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// The last invalid rectangle is kept so that SetScrollPosition can skip the pixel
			// scroll when a large area is waiting to be repainted anyway.
			m_invalidRect = e.InvalidRect;
			base.OnInvalidated (e);
		}

        /// <summary>
        /// Handles what happens when the <see cref="System.Windows.Forms.Control.Paint"/> event 
        /// occurs and resets the saved value of the last invalid rectangle.
        /// </summary>
        /// <param name="e">The event arguments passed in for this particular event.</param>
        /// <seealso cref="System.Windows.Forms.Control.OnPaint"/>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The pending invalid rectangle is cleared at paint time, because the repaint covers
			// it.
			m_invalidRect = Rectangle.Empty;
			base.OnPaint (e);
		}

		/// <summary>
        /// This methods calls the base method and is
        /// used for improving performance.
		/// </summary>
		/// <param name="e">The event arguments passed in for this particular event.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// Size changes raised by SetScrollSize's own bar updates are ignored, which avoids
			// recursion. In that case the base event is not raised either.
			if (m_settingScrollSize) return;
			
			//35146 - always reset the scroll size when the parent is resized
			ScrollSize = m_scrollSize;

			base.OnSizeChanged (e);
		}

        /// <summary>
        /// Handles scrolling the control in response to the mouse wheel.
        /// </summary>
        /// <param name="e">The event arguments passed in for this particular event.</param>
        /// <seealso cref="System.Windows.Forms.Control.OnMouseWheel"/>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // One wheel notch is MouseWheelScrollDelta units. Deltas smaller than a notch truncate
            // to zero and do not scroll.
            int change = e.Delta / SystemInformation.MouseWheelScrollDelta;
            change *= SystemInformation.MouseWheelScrollLines;

            // Shift multiplies the step by ten.
            if ((Control.ModifierKeys & Keys.Shift) != 0)
                change *= 10;

            Point newPosition = ScrollPosition;
            bool control = false;

            Point oldPosition = ScrollPosition;
            // Ctrl scrolls horizontally. Adding the positive delta makes X less negative, which
            // moves the view back toward the origin.
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                newPosition.X += change * (int)SmallChange.Width;
                control = true;
            }
            else
                newPosition.Y += change * (int)SmallChange.Height;

            ScrollPosition = newPosition;
            // The event is marked handled only when the view actually moved, so a wheel at the
            // scroll limit still reaches the parent.
            if (!control && oldPosition.Y != ScrollPosition.Y || control && oldPosition.X != ScrollPosition.X )
            {
                // Indicate the event has been handled, this will prevent a mouse wheel
                // hit on the form if this is in the middle of a dialog.
                if (e is HandledMouseEventArgs )
                    ((HandledMouseEventArgs)e).Handled = true;
            }

            base.OnMouseWheel (e);
        }
        #endregion 

        #region Changes To The Windows Kernal

        /// <summary>
        /// This method overrides the CreateParams property of the control and checks to see
        /// what special borders are necessary.  It then sets the border style styles or extended
        /// styles accordingly.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.Control.CreateParams"/>
        /// <exception cref="System.Security.SecurityException">SecurityPermission for the 
        /// current user is not enough to call this function.</exception>
		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand)]
			get
			{
				CreateParams cp = base.CreateParams;

				// clip siblings and children when painting
				cp.Style |= StyleClipSiblings | StyleClipChildren;
				
				// border styles
				switch (m_borderStyle) {
					case BorderStyle.FixedSingle:
						cp.Style |= StyleBorder;
						break;
					case BorderStyle.Fixed3D:
						cp.ExStyle |= ExStyleClientEdge;
						break;
				}
				
				return cp;
			}
		}

        /// <summary>
        /// This intercepts the specified Windows message and addresses it.
        /// </summary>
        /// <param name="m">The Windows Message that is to be intercepted and handled separately.</param>
        /// <remarks>This will address any special scrolling-related messages, and forward the rest
        /// on to the original system.</remarks>
		[SecurityPermission(SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m) {
			switch (m.Msg) {
                case WM_NCCALCSIZE:
                    // The base computes the client area first, then the themed bars adjust the
                    // result.
                    base.WndProc(ref m);
                    if (_themeScrollBars != null)
                        _themeScrollBars.NcCalcSize(ref m);
                    return;
                case WM_NCHITTEST:
                    base.WndProc(ref m);
                    if (_themeScrollBars != null)
                        _themeScrollBars.NcHitTest(ref m);
					return;
				case WM_HSCROLL:
				case WM_VSCROLL:
					// A nonzero LParam means the message comes from a child scroll bar control, so
					// it is left to base handling.
					if (m.LParam == IntPtr.Zero) {
						HandleScrollMessage(m);
						return;
					}
					break;
				case WM_NCPAINT:
                    		WmNcPaint(ref m);
					return;
                case WM_NCMOUSEHOVER:
                    {
                        base.WndProc(ref m);
                        if (_themeScrollBars != null)
                            _themeScrollBars.NcMouseHover(ref m);
                        return;
                    }
                case WM_MOUSEMOVE:
                    {
                        base.WndProc(ref m);
                        if (_themeScrollBars != null)
                            _themeScrollBars.MouseMove(ref m);
                        return;
                    }
                case WM_NCMOUSEMOVE:
                    {
                        base.WndProc(ref m);
                        if (_themeScrollBars != null)
                            _themeScrollBars.NcMouseMove(ref m);
                        return;
                    }
                case WM_NCMOUSELEAVE:
                    {
                        base.WndProc(ref m);
                        if (_themeScrollBars != null)
                            _themeScrollBars.NcMouseLeave(ref m);
                        return;
                    }
                case WM_NCLBUTTONDOWN:
                    {
                        // When the themed bars are in use, they consume the button press. Passing
                        // it to the base would start native scroll bar tracking.
                        if (_themeScrollBars != null && _themeScrollBars.Use)
                        {
                            _themeScrollBars.NcLButtonDown(ref m);
                            return;
                        }
                        break;
                    }
                case WM_LBUTTONUP:
                    {
                        base.WndProc(ref m);
                        // Unlike the other branches, this one does not check _themeScrollBars for
                        // null. The constructor always assigns it.
                        _themeScrollBars.LButtonUp(ref m);
                        return;
                    }
                case 0x00A4: // WM_NCRBUTTONDOWN
                    {
                        if (_themeScrollBars != null && _themeScrollBars.Use)
                        {
                            // The screen coordinates are packed in LParam and converted to client
                            // coordinates for the menu. WParam carries the hit-test code.
                            Point p = new Point(C1.Util.Win.Win32.GET_X_LPARAM(m.LParam), C1.Util.Win.Win32.GET_Y_LPARAM(m.LParam));
                            Point formPoint = this.PointToClient(p);
                            _themeScrollBars.ShowScrollbarContextMenu((int)m.WParam, formPoint);
                            return;
                        }
                        break;
                    }
			}
			
			base.WndProc( ref m );
		}
		#endregion

		#region WM_NCPAINT j

        /// <summary>
        /// Indicates if the grid is mirrored for Hebrew and Arabic cultures.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool IsRtlScroll
        {
            get
            {
                return RightToLeft.Yes == RightToLeft && IsRtlScrollingSupported;
            }
        }

        /// <summary>
        /// Indicates if the grid supports RTL scrolling in the RTL mode
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual bool IsRtlScrollingSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if the vertical scroll bar is visible.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool VerticalScrollBarIsVisible
        {
            get {
                // The themed bars keep their own visibility. The native state is read from the
                // WS_VSCROLL style bit.
                if (_themeScrollBars.Use)
                {
                    return _themeScrollBars.VerticalScrollBarIsVisible;
                }
                else
                {
                    if (!Win32.IsWin32)
                        return m_bars[SB_VERT].Max > m_bars[SB_VERT].Min && m_bars[SB_VERT].Page <= m_bars[SB_VERT].Max - m_bars[SB_VERT].Min;
                    return IsHandleCreated && (GetWindowLong(Handle, GwlStyle)
                        & StyleVerticalScroll) != 0;
                }
            }
        }

        /// <summary>
        /// Determines if the scroll size is being changed currently.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool SettingScrollSize
        {
            get
            {
                return m_settingScrollSize;
            }
        }

        /// <summary>
        /// Gets or sets the 3D border color for the FixedSingle BorderStyle.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Color BorderColor
        {
            get
            {
                return m_borderColor;
            }
            set
            {
                if (m_borderColor != value)
                {
                    m_borderColor = value;
                    SetWindowPos();
                }
            }
        }

        /// <summary>
        /// Gets or sets the default small increment for the scrolling of this control.
        /// </summary>
        protected System.Drawing.Size SmallChange
        {
            get
            {
                return m_smallChange;
            }
            set
            {
                m_smallChange = value;
            }
        }
        /// <summary>
        /// Gets or sets if the scrollable control uses the ScrollWindowEx method when it scrolls
        /// the control's contents.
        /// </summary>
        protected bool UseScrollWindow
        {
            get
            {
                return m_useScrollWindow;
            }
            set
            {
                m_useScrollWindow = value;
            }
        }
        
        /// <summary>
        /// Retrieves the scrolling range of the scroll bar (the maximum minus the minimum
        /// and the page size) so scrolling can be calculated.
        /// </summary>
        /// <param name="nBar">The scroll bar to get the information from.</param>
        /// <returns>The scrolling range.</returns>
        protected int GetScrollSize( int nBar) {
			return GetScrollSize(Handle, nBar);
		}


        /// <summary>
        /// Retrieves the current position of the thumb box on the scroll bar from this
        /// control.
        /// </summary>
        /// <param name="nBar">The scroll bar to retrieve the marker from.</param>
        /// <returns>The current thumb box position.</returns>
		protected int GetScrollPos(int nBar) 
		{
            if (_themeScrollBars == null || !_themeScrollBars.Use)
            {
                int pos = GetScrollPos(Handle, nBar);
                return FixScrollPos(nBar, pos);
            }
            else
            {
                if (nBar == SB_VERT)
                    return _themeScrollBars.VerticalPosition;
                if (nBar == SB_HORZ)
                    return _themeScrollBars.HorizontalPosition;
                return 0;
            }
		}

        /// <summary>
        /// Retrieves the tracking position of the thumb box on the scroll bar; for a horizontal
        /// scroll bar in right-to-left mode the position is counted from the right side.
        /// </summary>
        /// <param name="nBar">Which ScrollBar to get the TrackPos value from (0 = horizontal, 1 = vertical;
        /// a constant brought over from the Windows API implementation).</param>
        /// <returns>The track pos or, if this is rtl and bar==0, mirrored.</returns>
		protected int GetTrackPos(int nBar)
		{
			if (_themeScrollBars == null || !_themeScrollBars.Use)
			{
                int pos = GetTrackPos(Handle, nBar);
				return FixScrollPos(nBar, pos);
			}
			else
			{
                if (nBar == SB_VERT)
                    return _themeScrollBars.VerticalTrackPosition;
                if (nBar == SB_HORZ)
                    return _themeScrollBars.HorizontalTrackPosition;
                return 0;
			}
		}

        /// <summary>
        /// Sets the current position of the thumb box on the scroll bar from this
        /// control.
        /// </summary>
        /// <param name="nBar">The scroll bar to retrieve the marker from.</param>
        /// <returns>The old thumb box position.</returns>
		protected int SetScrollPos( int nBar, int pos )
		{
			if (_themeScrollBars == null || !_themeScrollBars.Use)
			{
				// The native path mirrors the value on the way in. The themed path stores the
				// value unchanged.
				return SetScrollPos(Handle, nBar, FixScrollPos(nBar, pos));
			}
			else
			{
                int oldPos = 0;
                if (nBar == SB_VERT)
                {
                    oldPos = _themeScrollBars.VerticalPosition;
                    _themeScrollBars.VerticalPosition = pos;
                }
                else if (nBar == SB_HORZ)
                {
                    oldPos = _themeScrollBars.HorizontalPosition;
                    _themeScrollBars.HorizontalPosition = pos;
                }
                return oldPos;
			}
		}

        private int FixScrollPos(int nBar, int pos)
        {
            // A mirrored horizontal position is measured from the right edge. Example: range 400
            // and native position 100 give 300. The same formula converts in both directions.
            if (nBar == SB_HORZ && IsRtlScroll)
                pos = GetScrollSize(nBar) - pos;

            return pos;
        }
        
        /// <summary>
        /// Handles painting the border of the control and then deferring to the original
        /// system for finishing the painting.
        /// </summary>
        /// <param name="m">The windows message with the information about the WM_NCPAINT
        /// message.</param>
		private void WmNcPaint(ref Message m) {
            IntPtr hdc = IntPtr.Zero;
			// A single-line border is drawn by hand over the non-client area. The other border
			// styles rely on window styles that CreateParams sets.
			if (BorderStyle == BorderStyle.FixedSingle)
			{
				if(_themeScrollBars != null && _themeScrollBars.Use)
				{
					hdc = GetWindowsDC(ref m);
                    _themeScrollBars.NcPaint(hdc);
				}
                else
				{
					// paint scroll bars - ie, no resizing here
					if (m_horizonalScroll || m_verticalScroll) base.WndProc(ref m);
					hdc = GetWindowsDC(ref m);
				}

				PaintBorder(hdc);

				ReleaseDC(ref m, hdc);
			} 
			else 
			{
				base.WndProc(ref m);
                hdc = GetWindowsDC(ref m);

                if (_themeScrollBars != null)
                    _themeScrollBars.NcPaint(hdc);

                ReleaseDC(ref m, hdc);
			}
			
			// The message is reported as handled, so no further default painting occurs.
			m.Result = (IntPtr)1;
		}

		private IntPtr GetWindowsDC(ref Message m)
		{
			// get a window DC and paint into that (none off Win32: user32 hands out window DCs)
			if (!Win32.IsWin32)
				return IntPtr.Zero;
			IntPtr hrgn = m.WParam;	// the update region passed with the message

			// A WParam of 1 means the whole window needs painting and there is no region, so a
			// plain window DC is used instead.
			if (m.WParam == (IntPtr)1)
				return GetWindowDC(m.HWnd);

			return GetDCEx(m.HWnd, hrgn, (uint)(FlagBit1 | FlagBit32 | FlagBit128)); 
		}

		private void ReleaseDC(ref Message m, IntPtr hdc)
		{
			if (hdc != IntPtr.Zero)
				ReleaseDC(m.HWnd, hdc);
		}
        /// <summary>
        /// Paints the border for the control.
        /// </summary>
        /// <param name="hdc">Handle to the device context of the control to paint.</param>
		private void PaintBorder(IntPtr hdc)
		{
			// draw the border
			if (hdc != IntPtr.Zero)			
			{
				// obtain a Graphics object from DC
				using(Graphics g = Graphics.FromHdc(hdc))
				{
					// Bounds are refreshed so the border matches the current window size and not a
					// stale cached one.
					UpdateBounds(); 
					// draw a line around the border
					Rectangle rect = new Rectangle(0, 0, Width, Height);
					ControlPaint.DrawBorder(g, rect, BorderColor, ButtonBorderStyle.Solid);
				}
			}
		}
        
        /// <summary>
        /// Updates the Windows kernal with what the border should look like.
        /// </summary>
		private void SetWindowPos()
		{
			// The frame is recalculated only once a handle exists. Before that, CreateParams
			// applies the border when the window is created.
			if (IsHandleCreated)
			{
				// SWP_FRAMECHANGED | SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOREPOSITION | SWP_NOSIZE | SWP_NOZORDER
				Win32.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0, 0x0237u);
			}
		}
		#endregion

        #region Set/GetScrollPosition/Size

        /// <summary>
        /// Changes the position of the scrolling.
        /// </summary>
        /// <param name="value">The new coordinates of the scroll amount.</param>
        private void SetScrollPosition(Point value)
        {
            // While realization is deferred, the position is only stored. The RealizeScrolling
            // setter applies it later.
            if (!RealizeScrolling)
            {
                // update internal member, paint once the control is ready
                m_scrollPosition = value;
                return;
            }

            // The scroll position is the negated bar position. For example, a bar at 120 means
            // ScrollPosition.Y is -120. The native bar clamps the value to its range.
            SetScrollPos(SB_HORZ, -value.X);
            SetScrollPos(SB_VERT, -value.Y);
            
            //Adjust the value for the scrolling.
			int x = GetScrollPos(SB_HORZ);
			int y = GetScrollPos(SB_VERT);
			// If a dimension has no scroll bar, its value is clamped by hand to the range [0,
			// scroll extent minus client extent]. Example: width 800, client 300 and a request of
			// -700 give x = 500.
			if (!m_horizonalScroll) 
			{
				//For some reason, if the control is set to not scroll horizontally, the correct
				//value isn't coming back from the above call.
				// so fix it for now
				x = Math.Min ( -value.X, m_scrollSize.Width - ClientSize.Width );
				if (x < 0) x = 0;
			}
			if (!m_verticalScroll) 
			{
				//For some reason, if the control is set to not scroll vertically, the correct
				//value isn't coming back from the above call.
				// so fix it for now
				y = Math.Min ( -value.Y, m_scrollSize.Height - ClientSize.Height );
				if (y < 0) y = 0;
			}
			
			// The position is converted back to the negative convention, and only the clamped
			// values are used from here on.
			value = new Point ( -x, -y );

            //Don't scroll if the two locations are equal.
            if (value == m_scrollPosition) return;

            //How far to move, in pixels, for the scroll.
            int dx = value.X - m_scrollPosition.X;
			int dy = value.Y - m_scrollPosition.Y;

			// select the area that was previously out-of-view
			ScrollRect scrollRect = Rectangle.Empty;
			// Disable the use ScrollWindow when the BackgroundImage is not null or rtl mode to prevent
			// scroll artifacts
			bool useScrollWin = m_useScrollWindow && BackgroundImage == null && !IsRtlScroll && Win32.IsWin32;
			if (useScrollWin) 
			{
				scrollRect = BuildScrollableRectangle (dx, dy );
				// A scrollable rectangle with no width makes the rectangle scroll impossible.
				if (scrollRect.Width <= 0) 
					useScrollWin = false;
			}
			if (useScrollWin)
			{
				// don't attempt to scroll if the invalid rectangle or the scroll offset covers
				// the entire width (or all of the height) of the scrollable area
				if (m_invalidRect.Width >= scrollRect.Width || Math.Abs(dx) >= scrollRect.Width ||	
					m_invalidRect.Height >= scrollRect.Height || Math.Abs(dy) >= scrollRect.Height)	
					useScrollWin = false;
			}
			// When there are child controls, pending paints are flushed first, so that stale
			// pixels are not copied by the scroll.
			if (useScrollWin && Controls.Count > 0)
			{
				// 17136 - make sure all scrolling area is up-to-date before performing a ScrollWindow operation
				Update();
			}

            //m_scrollPosition is set here, and may be re-set in the OnScroll() call.
            m_isWithinSetScrollPosition = true;
            // The position is stored before OnScroll so handlers see the new value. A handler may
            // overwrite it.
            m_scrollPosition = value;
            if (dx != 0 )
                OnScroll(ScrollBars.Horizontal);

            if (dy != 0 )
                OnScroll(ScrollBars.Vertical);

            m_isWithinSetScrollPosition = false;

			// perform a Windows scroll, if necessary
			if (useScrollWin) 
			{
                // In mirrored layout the horizontal pixel delta is inverted, to match the mirrored
                // window coordinates.
                if (IsRtlScroll)
                    dx = -dx;
				ScrollWindowEx(Handle, ref scrollRect, dx, dy);
			} 
			else 
			{
				Invalidate();
			}
        }

        /// <summary>
        /// Changes the size of the scrollable region of the grid (which must be set at least
        /// to the size of the control for scrolling to occur).
        /// </summary>
        /// <param name="value">A System.Drawing.Size representing the scrollable area.</param>
        private void SetScrollSize(Size value)
        {
            // When the themed scroll bars are in use, the native range, the redraw toggling and
            // the clamping loop are all bypassed, and the size is handed to the themed bars.
            if (_themeScrollBars == null || !_themeScrollBars.Use)
            {
                // 16431. If RealizeScrolling is false, we only save the value
                // because SetRedraw can't be switched on until VS2005 WM_CREATE is done
                if (!RealizeScrolling) 
                {
                    // update internal member, paint when the control is ready
                    m_scrollSize = value;
                    return;
                }

                // The setter is skipped only when both the range and the client size are
                // unchanged. Clearing m_newClientSize, as the ScrollBars setter does, forces a
                // full recompute.
                if (value == m_scrollSize && ClientSize == m_newClientSize) return;
                // This is a re-entrancy guard. SetScrollInfo can raise non-client paint and resize
                // messages that call back into this method through OnSizeChanged.
                if (m_settingScrollSize) return;

                m_settingScrollSize = true;
                // Redraw is turned off while the bars are cleared and rebuilt, so the intermediate
                // layouts are never painted. It is turned back on after the loop.
                if (IsHandleCreated && Win32.IsWin32)
                    SendMessage(Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

                // clear the scrollbars - only if they're visible and 
                // this control was not the cause of a repaint
                if (!m_isWithinSetScrollPosition || !Capture || MouseButtons == 0)
                {
                    SetScrollBarInfo(SB_VERT, 0, 0);
                    SetScrollBarInfo(SB_HORZ, 0, 0);
                }

                Size oldClientRect = ClientSize;
                // Both sizes start as the current client size; originalSize stays fixed so the Rtl
                // check below can tell whether the scroll bars changed the client area.
                Size originalSize = oldClientRect;
                //Repeat the following until the ClientSize is equal before and after the 
                //various SetScroll calls (at which point, we're done).
                //SetScrollInfo procs WmNcPaint, and that can change the ClientSize.
                for (int count = 0; count < 5; count++)
                {
                    // The page is the client extent plus one, so the bar shows only when the range
                    // is larger than the visible area. Example: range 500 and client width 300
                    // give page 301, which leaves the bar visible.
                    SetScrollBarInfo(SB_HORZ, value.Width, oldClientRect.Width + 1);
                    SetScrollBarInfo(SB_VERT, value.Height, oldClientRect.Height + 1);
                    Size newClientRect = ClientSize;
                    // Showing or hiding one bar shrinks the other dimension, so the loop repeats
                    // until the client size settles. It stops after five passes even if the size
                    // never settles.
                    if (oldClientRect == newClientRect) break;
                    oldClientRect = ClientSize;
                }

                if (IsHandleCreated)
                {
                    if (Win32.IsWin32)
                        SendMessage(Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                    Invalidate(true);
                }

                m_scrollSize = value;
                m_newClientSize = ClientSize;
                if (m_newClientSize != originalSize && RightToLeft == RightToLeft.Yes)
                {
                    // Invalidate the scrollable surface
                    Invalidate(false);
                }
                // The stored position is applied again so that it is clamped to the new range. For
                // example, a position past the end of a shrunken area is pulled back.
                SetScrollPosition(m_scrollPosition);
                // The guard is released only after the position is reapplied, because that call
                // can also resize the control.
                m_settingScrollSize = false;
            }
            else
            {
                m_scrollSize = value;
                _themeScrollBars.SetScrollSize(m_scrollSize);
            }
            // This event is raised on every path except the deferred one taken when
            // RealizeScrolling is false.
            OnScrollSizeChanged();
        }

        private bool RealizeScrolling
        {
            get
            {
                return m_realizeScrolling;
            }
            set
            {
                // Enabling realization replays the stored size and position that were deferred
                // while it was off.
                if (m_realizeScrolling == value) return;
                m_realizeScrolling = value;
                if (!m_realizeScrolling) return;

                ScrollSize = m_scrollSize;
                ScrollPosition = m_scrollPosition;
                Invalidate();
            }
        }

        /// <summary>
        /// Sets the information of the scrollbars, including calculating visibility of them and the 
        /// scrolling sizes.
        /// </summary>
        /// <param name="nBar">Which bar (horizontal or vertical) to calculate the scrollbars in.</param>
        private int SetScrollBarInfo(int nBar, int nMax, int nPage)
        {
            // A disabled bar gets a zero range, which hides it, even if content exceeds the client
            // area.
            if (!m_horizonalScroll && nBar == SB_HORZ) nMax = 0;
            if (!m_verticalScroll && nBar == SB_VERT) nMax = 0;

            return SetScrollBarSize(Handle, nBar, nMax, nPage);
		}
        
        /// <summary>
        /// Retrieves the tracking position for a scrollbar.
        /// </summary>
        /// <param name="handle">The handle to the object with scrollbars.</param>
        /// <param name="nBar">SB_HORZ or SB_VERT, indicating which scrollbar to work with.</param>
        /// <returns></returns>
        private static int GetTrackPos(IntPtr handle, int nBar)
        {
            ScrollInfo info = new ScrollInfo( (uint) 
                (SifPos | SifTrackPos) );
            GetScrollInfo(handle, nBar, ref info);
            return info.TrackPos;
        }

        /// <summary>
        /// Get the position of the scrolling scrollbar (usually the main one).  Will be between
        /// nMin an nMax.
        /// </summary>
        /// <param name="nBar">SB_HORZ, SB_VERT, or SB_CTL</param>
        /// <returns>An integer representing the position of the internal thumb button</returns>
		private static int GetScrollPos(IntPtr handle, int nBar) 
		{
            ScrollInfo info = new ScrollInfo(
                (uint)(SifPos | SifTrackPos));
            GetScrollInfo(handle, nBar, ref info);
			return info.Pos;
		}

        /// <summary>
        /// Gets the scrolling range of a scrollbar: the maximum minus the minimum and the page size.
        /// </summary>
        /// <param name="handle">The handle to the object with scrollbars.</param>
        /// <param name="nBar">SB_HORZ or SB_VERT, indicating which scrollbar to work with.</param>
        /// <returns>The scrolling range.</returns>
        private static int GetScrollSize(IntPtr handle, int nBar)
        {
            ScrollInfo info = new ScrollInfo(
                (uint)(SifRange | SifPage));
            GetScrollInfo(handle, nBar, ref info);
            // The range is max - min - (page - 1), which is the largest reachable position.
            // Example: max 500, min 0 and page 301 give 200. A page of 0 or 1 subtracts nothing.
            int nPage = ((int)info.Page - 1) > 0 ? ((int)info.Page - 1) : 0;
            return info.Max - info.Min - nPage;
        }


        protected static double GetScrollPercent(IntPtr handle, int nBar)
        {
            // Usage added for 28893
            ScrollInfo info = new ScrollInfo(
                (uint)SifAll);
            GetScrollInfo(handle, nBar, ref info);
            int nPage = ((int)info.Page - 1) > 0 ? ((int)info.Page - 1) : 0;
            // If the range is zero, for example when no scrolling is possible, the division gives
            // NaN or infinity rather than throwing.
            return (info.Pos - info.Min) * 100.0 / (info.Max - info.Min - nPage);
        }
        
        //28893
        // Used to scroll one percent of the scrollbar range
        protected static double GetScrollOnePercent(IntPtr handle, int nBar)
        {
            // This returns one hundredth of the reachable range. For example, a range of 200 gives
            // 2.0 pixels per percent.
            return (GetScrollSize(handle, nBar) / 100.0);
        }

        /// <summary>
        /// Sets the position of the scrolling scrollbar (usually the main one).
        /// </summary>
        /// <param name="nBar">SB_HORZ, SB_VERT, or SB_CTL</param>
        /// <param name="pos">The position in the range of nMin to nMax that the thumb button
        /// should be put at.</param>
        /// <returns>An integer representing what the position of the thumb button was before
        /// the function call.</returns>
		private static int SetScrollPos( IntPtr handle, int nBar, int pos)
		{
            ScrollInfo info = new ScrollInfo((uint)SifPos);
            info.Pos = pos;
			return SetScrollInfo(handle, nBar, ref info, 1);
		}

        /// <summary>
        /// Sets the range and the page size of a scrollbar.
        /// </summary>
        /// <param name="handle">The object's handle where the scrollbars are contained.</param>
        /// <param name="nBar">Which scrollbar, SB_VERT or SB_HORZ to set.</param>
        /// <param name="nMax">The maximum value for the scrollbar, if it toggles.</param>
        /// <param name="nPage">The page size as it flips if potentially needed.</param>
        /// <returns></returns>
		private static int SetScrollBarSize(IntPtr handle, int nBar, int nMax, int nPage)
		{
            ScrollInfo info = new ScrollInfo(
                (uint)SifRange | (uint)SifPage);
			info.Max = nMax;
			info.Page = (uint)nPage;

			return SetScrollInfo(handle, nBar, 
				ref info, 
				1);
			
		}

        /// <summary>
        /// Sets the scrolling area of the control.
        /// </summary>
        /// <param name="hWnd">The handle of the Window scrolling.</param>
        /// <param name="rc">The area available in the client for scrolling (does not go underneath
        /// the scroll bars).</param>
        /// <param name="dx">The amount in x to move the view by.</param>
        /// <param name="dy">The amount in y to move the view by.</param>
        /// <returns>An integer representing the change.</returns>
		private static int ScrollWindowEx(IntPtr hWnd, ref ScrollRect rc, int dx, int dy)
		{
			uint flags = (uint)ScrollInvalidate;
			
			return ScrollWindowEx(hWnd, dx, dy, ref rc, ref rc, 
				IntPtr.Zero, 
				IntPtr.Zero,
				flags);
		}
		#endregion

        #region Internal members
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Cursor EffectiveCursor
        {
            get { return base.Cursor; }
            set
            {
                // Passing null restores the cursor last set through Cursor, so temporary cursors
                // can be reverted.
                if (value == null)
                    value = m_cursor;

                base.Cursor = value;
            }
        }
        #endregion

        #region Native methods
        [DllImport("user32.dll", EntryPoint = "ScrollWindowEx")]
        private static extern int ScrollWindowEx(IntPtr hWnd, int dx, int dy, ref ScrollRect prcScroll, ref ScrollRect prcClip, IntPtr hrgnUpdate, IntPtr prcUpdate, uint flags);

        [DllImport("user32.dll", EntryPoint = "GetScrollInfo")]
        private static extern bool NativeGetScrollInfo(IntPtr hWnd, int nBar, ref ScrollInfo info);

        [DllImport("user32.dll", EntryPoint = "SetScrollInfo")]
        private static extern int NativeSetScrollInfo(IntPtr hWnd, int nBar, ref ScrollInfo info, int redraw);

        // Off Win32 (Mono has no user32) the range, page and position of the control's two bars are kept in
        // m_bars, as user32 keeps them: the page within the range, the position within min..max - page + 1.
        private readonly ScrollInfo[] m_bars = new ScrollInfo[2];

        private static bool GetScrollInfo(IntPtr hWnd, int nBar, ref ScrollInfo info)
        {
            if (Win32.IsWin32)
                return NativeGetScrollInfo(hWnd, nBar, ref info);
            ScrollableControl c = FromHandle(hWnd) as ScrollableControl;
            if (c == null || nBar > SB_VERT)
                return false;
            ScrollInfo bar = c.m_bars[nBar];
            info.Min = bar.Min;
            info.Max = bar.Max;
            info.Page = bar.Page;
            info.Pos = info.TrackPos = bar.Pos;
            return true;
        }

        private static int SetScrollInfo(IntPtr hWnd, int nBar, ref ScrollInfo info, int redraw)
        {
            if (Win32.IsWin32)
                return NativeSetScrollInfo(hWnd, nBar, ref info, redraw);
            ScrollableControl c = FromHandle(hWnd) as ScrollableControl;
            if (c == null || nBar > SB_VERT)
                return 0;
            ScrollInfo bar = c.m_bars[nBar];
            if ((info.Mask & SifRange) != 0)
            {
                bar.Min = info.Min;
                bar.Max = Math.Max(info.Min, info.Max);
            }
            if ((info.Mask & SifPage) != 0)
                bar.Page = info.Page;
            if ((info.Mask & SifPos) != 0)
                bar.Pos = info.Pos;
            bar.Page = (uint)Math.Min((long)bar.Page, (long)bar.Max - bar.Min + 1);
            bar.Pos = Math.Max(bar.Min, Math.Min(bar.Pos, bar.Max - Math.Max((int)bar.Page - 1, 0)));
            c.m_bars[nBar] = bar;
            return bar.Pos;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SendMessageW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32", EntryPoint = "GetWindowDC")]
        internal static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetDCEx")]
        internal static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        /// <summary>
        /// Rectangle in the native left, top, right, bottom layout.
        /// </summary>
        private struct ScrollRect
        {
            internal int Left;
            internal int Top;
            internal int Right;
            internal int Bottom;

            internal ScrollRect(Rectangle rect)
            {
                Left = rect.X;
                Top = rect.Y;
                Right = rect.Right;
                Bottom = rect.Bottom;
            }

            internal int Height
            {
                get { return Bottom - Top; }
            }

            internal int Width
            {
                get { return Right - Left; }
            }

            /// <summary>
            /// This converts between left/top/right/bottom and x/y/width/height without loss.
            /// </summary>
            public static implicit operator Rectangle(ScrollRect rc)
            {
                return new Rectangle(rc.Left, rc.Top, rc.Width, rc.Height);
            }

            public static implicit operator ScrollRect(Rectangle rc)
            {
                return new ScrollRect(rc);
            }
        }

        /// <summary>
        /// Native scroll bar information.
        /// </summary>
        private struct ScrollInfo
        {
            internal uint Size;
            internal uint Mask;
            internal int Min;
            internal int Max;
            internal uint Page;
            internal int Pos;
            internal int TrackPos;

            internal ScrollInfo(uint mask)
            {
                Mask = mask;
                // This is the byte size of the native SCROLLINFO structure, which is seven 4-byte
                // fields. The API rejects the call if it is wrong.
                Size = 28u;
                Min = Max = Pos = TrackPos = 0;
                Page = 0u;
            }
        }
        #endregion

        #region Support constants
        /// <summary>
        /// Represents the horizontal scroll bar.
        /// </summary>
        public const int SB_HORZ = 0x0;

        /// <summary>
        /// Represents the vertical scroll bar.
        /// </summary>
        public const int SB_VERT = 0x1;

        /// <summary>
        /// Represents the control's scroll bar.
        /// </summary>
        public const int SB_CTL = 0x2;

        /// <summary>
        /// Represents the horizontal and the vertical scroll bar.
        /// </summary>
        public const int SB_BOTH = 0x3;

        #region Stepping constants

        /// <summary>
        /// Represents a step up on a scroll bar.
        /// </summary>
        public const int SB_LINEUP = 0;

        /// <summary>
        /// Represents a step down on a scroll bar.
        /// </summary>
        public const int SB_LINEDOWN = 1;

        /// <summary>
        /// Represents a page jump up on a scroll bar.
        /// </summary>
        public const int SB_PAGEUP = 2;

        /// <summary>
        /// Represents a page jump down on a scroll bar.
        /// </summary>
        public const int SB_PAGEDOWN = 3;

        /// <summary>
        /// Represents a thumb being dropped on a scroll bar.
        /// </summary>
        public const int SB_THUMBPOSITION = 4;

        /// <summary>
        /// Represents a thumb being dragged along a scroll bar.
        /// </summary>
        public const int SB_THUMBTRACK = 5;

        /// <summary>
        /// Represents the top end of a scroll bar.
        /// </summary>
        public const int SB_TOP = 6;

        /// <summary>
        /// Represents the bottom end of a scroll bar.
        /// </summary>
        public const int SB_BOTTOM = 7;

        /// <summary>
        /// Represents the end of the scrolling.
        /// </summary>
        public const int SB_ENDSCROLL = 8;
        #endregion

        #region Argument for sending WM_SETREDRAW to the component object model when
        /// <summary>
        /// Window style for a thin-line border.
        /// </summary>
        internal const int StyleBorder = 0x00800000;
        /// <summary>
        /// Window style that clips sibling windows.
        /// </summary>
        internal const int StyleClipSiblings = 0x02000000;
        /// <summary>
        /// Window style for a vertical scroll bar.
        /// </summary>
        internal const int StyleVerticalScroll = 0x00200000;
        internal const int StyleBit20 = 0x00100000;
        internal const int ExStyleClientEdge = 0x00000200;
        /// <summary>
        /// Window style that clips child windows.
        /// </summary>
        internal const int StyleClipChildren = 0x04000000;
        internal const int GwlStyle = -16;
        /// <summary>
        /// Window message that allows or prevents redrawing of a window.
        /// </summary>
        public const int WM_SETREDRAW = 0x0B;
        /// <summary>
        /// Window message sent when a horizontal scroll event occurs.
        /// </summary>
        public const int WM_HSCROLL = 0x0114;
        /// <summary>
        /// Window message sent when a vertical scroll event occurs.
        /// </summary>
        public const int WM_VSCROLL = 0x0115;
        /// <summary>
        /// Window message used when the client area needs to be re-calculated.
        /// </summary>
        public const int WM_NCCALCSIZE = 0x0083;
        /// <summary>
        /// Window message used to get the hit-test code (which window region the cursor is
        /// currently in.
        /// </summary>
        public const int WM_NCHITTEST = 0x0084;
        /// <summary>
        /// Window message used to issue a non-client paint event.
        /// </summary>
        public const int WM_NCPAINT = 0x0085;
        /// <summary>
        /// Window message used to issue a non-client hover event.
        /// </summary>
        public const int WM_NCMOUSEHOVER = 0x02A0;
        /// <summary>
        /// Window message used to issue a non-client mouse move event.
        /// </summary>
        public const int WM_NCMOUSEMOVE = 0x00A0;
        /// <summary>
        /// Window message used to issue a non-client mouse out event.
        /// </summary>
        public const int WM_NCMOUSELEAVE = 0x02A2;
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int WM_NCLBUTTONUP = 0x00A2;
        public const int WM_LBUTTONUP = 0x0202;
        #endregion

        #region Scroll info masks
        internal const int SifRange = 0x0001;
        internal const int SifPage = 0x0002;
        internal const int SifPos = 0x0004;
        internal const int SifDisableNoScroll = 0x0008;
        internal const int SifTrackPos = 0x0010;
        internal const int SifAll = SifRange | SifPage | SifPos | SifTrackPos;
        #endregion

        #region ScrollWindowEx flags
        internal const int ScrollChildren = 0x0001;
        internal const int ScrollInvalidate = 0x0002;
        internal const int ScrollErase = 0x0004;
        internal const int ScrollSmooth = 0x0010;
        #endregion

        #region Message arguments for WM_NCPAINT
        internal const int FlagBit1 = 0x00000001;
        internal const int FlagBit2 = 0x00000002;
        internal const int FlagBit4 = 0x00000004;
        internal const int FlagBit8 = 0x00000008;
        internal const int FlagBit16 = 0x00000010;
        internal const int FlagBit32 = 0x00000020;
        internal const int FlagBit64 = 0x00000040;
        internal const int FlagBit128 = 0x00000080;
        internal const int FlagBit256 = 0x00000100;
        internal const int FlagBit512 = 0x00000200;
        internal const int FlagBit1024 = 0x00000400;
        internal const int FlagBit20Bits = 0x00200000;
        #endregion
        #endregion
    }
}
