/*
 * Implements an abstract Windows Forms base control that keeps a virtual scroll size and a scroll
 * position and maps them onto either native Win32 scroll bars or a ThemeScrollBars object that
 * paints styled bars in the non-client area. Setting ScrollSize recomputes both bars' ranges and
 * then reapplies the position through SetScrollPosition. That method clamps the position through
 * the bars, raises OnBeforeScroll, OnScroll and OnAfterScroll, and where it can, blits the visible
 * area with ScrollWindow so only the exposed strip is repainted. OnInvalidated, SetScrollPosition
 * and WndProc share the invalid and dirty rectangle lists, which derived painters query through
 * IsDirty and which are cleared after every WM_PAINT. Size and position changes made inside
 * BeginUpdate/EndUpdate, or before the handle exists, are stored and applied later by EndUpdate or
 * OnHandleCreated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using C1.Util.Win;

using C1.Win.C1Themes.Shared;
using C1.Win.BrateTra.Util.XpThemes;

namespace C1.Win.BrateTra.Util.BaseControls
{
	/// <summary>
	/// Implements basic functionality to customize ScrollBars and to provide
	/// smooth scrolling.
	/// </summary>
	public abstract class ScrollableControl : Control
	{
		#region Fields

		/// <summary>
		/// The maximum capacity of rectangles collection to invalidate after scrolling
		/// </summary>
		private const int c_maxRcInvalidCapacity = 10;

		private BorderStyleEnum		_borderStyle;
		private ScrollBars			_scrollBars;

		/// <summary>
		/// True when the ScrollBars setting allows the horizontal or vertical bar; recomputed only
		/// in the ScrollBars setter.
		/// </summary>
		private bool				_sbHorz, _sbVert;
		/// <summary>
		/// Stored as the negated native bar positions, so scrolled content has zero or negative
		/// coordinates; for example a vertical bar at 120 gives Y = -120.
		/// </summary>
		private Point				_scrollPos;
		private Size				_scrollSize;
		/// <summary>
		/// ClientSize as it was the last time ScrollSize was fully applied; setting it to
		/// Size.Empty makes the next ScrollSize assignment rebuild the bars even if the size is
		/// unchanged.
		/// </summary>
		private Size				_clientSize;
		/// <summary>
		/// Distance moved per wheel notch and per arrow click on a bar, in pixels, separately for X
		/// and Y.
		/// </summary>
		private Size				_smallChange;

		private bool				_thumbTrack;
		/// <summary>
		/// Re-entrancy guards: true while the ScrollSize setter or SetScrollPosition is running,
		/// checked by size, scroll and invalidation handlers.
		/// </summary>
		private bool				_settingScrollSize;
		private bool				_settingScrollPos;
		private PopUpControl		_scrollTip;
		private string				_scrollTipText;
		/// <summary>
		/// Screen location where the scroll tip was last moved, used to ignore tiny mouse
		/// movements.
		/// </summary>
		private Point				_lastTipPosition;

		/// <summary>
		/// Rectangles invalidated while OnScroll runs; after a blit they are shifted by the scroll
		/// offset and moved into the dirty list.
		/// </summary>
		private List<Rectangle>		_invalidRectangles = new List<Rectangle>();
		/// <summary>
		/// Areas invalidated since the last WM_PAINT; IsDirty checks them after a blit, and
		/// CheckDirtyRegions refuses to blit when there are too many or any is too large.
		/// </summary>
		private List<Rectangle>		_dirtyRectangles = new List<Rectangle>();
		/// <summary>
		/// True between a ScrollWindow blit and the next WM_PAINT, which turns on the dirty-region
		/// checks in IsDirty.
		/// </summary>
		private bool				_scrollingPerformed;
		/// <summary>
		/// Cached on-screen visible part of the scrollable rectangle, valid only during one
		/// SetScrollPosition call.
		/// </summary>
		private Rectangle?			_lastScrollVisibleRectangle;

		private bool				_forceScrollBars;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; while above zero, size and position are stored but
		/// not applied.
		/// </summary>
		private int					_updateCount;

		/// <summary>
		/// Set while the user drags that bar's thumb, so ScrollSize does not reset its range under
		/// the mouse.
		/// </summary>
		private bool				_vScrollBarHeldByMouse;
		private bool				_hScrollBarHeldByMouse;
		/// <summary>
		/// Position last requested in SetScrollPosition, before clamping or cancellation.
		/// </summary>
		private Point				_supposedScrollPosition;

		/// <summary>
		/// Set when ScrollSize or ScrollPosition is assigned before the window handle exists;
		/// OnHandleCreated applies the stored value.
		/// </summary>
		private bool				_updateScrollSizeAfterHandleCreation;
		private bool				_updateScrollPositionAfterHandleCreation;

		private ThemeScrollBars		_themeScrollBars;

		#endregion


		#region Constructor & cleanup

		/// <summary>
		/// Initializes a <see cref="ScrollableControl"/>.
		/// </summary>
		protected ScrollableControl()
		{
            // User painting with double buffering; ResizeRedraw repaints the whole control on
            // every resize.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
				ControlStyles.Selectable |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

			_thumbTrack = true;
			_scrollPos = new Point();
			_scrollSize = new Size();
			// Both steps are 10 pixels, the value of c_maxRcInvalidCapacity.
			_smallChange = new Size(c_maxRcInvalidCapacity, c_maxRcInvalidCapacity);
			// Enables blitting scrolled content with ScrollWindow instead of repainting it all.
			UseScrollWindow = true;
			_scrollBars = ScrollBars.Both;

			_sbHorz = _sbVert = true;

			_borderStyle = BorderStyleEnum.Fixed3D;

			// Created here so that the later null checks on _themeScrollBars only fail if the
			// property is set to null.
			_themeScrollBars = new ThemeScrollBars(this, true);
			_themeScrollBars.ScrollBars = _scrollBars;
		}
		#endregion

		#region Public

        /// <summary>
        /// Gets or sets an object used to draw 'themed' scrollbars.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual ThemeScrollBars ThemeScrollBars
        {
            get { return _themeScrollBars; }
            set
            {
                _themeScrollBars = value;
            }
        }

		/// <summary>
		/// Gets or sets which scroll bars should appear on the control.
		/// </summary>
		[C1Description("ScrollBars", "Gets or sets which scroll bars should appear on the control.")]
		[C1Category("Layout")]
		[DefaultValue(ScrollBars.Both)]
		public ScrollBars ScrollBars
		{
			get { return _scrollBars; }
			set
			{
				// The theme object gets the new set first, and its forced-bar flags are reset
				// unless ForceScrollBars is on.
				_scrollBars = value;

                if (_themeScrollBars != null)
                {
                    _themeScrollBars.ScrollBars = value;
                    if (!ForceScrollBars)
                    {
                        _themeScrollBars.ForceVerticalScrollBar = false;
                        _themeScrollBars.ForceHorizontalScrollBar = false;
                    }
                }

				_sbHorz  = (_scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.Both);
				_sbVert  = (_scrollBars == ScrollBars.Vertical || _scrollBars == ScrollBars.Both);

				// Clearing the cached client size makes the ScrollSize setter below rebuild both
				// bars with the new allowed set, even though the size itself did not change.
				_clientSize = Size.Empty;
				ScrollSize = _scrollSize;
				Invalidate();

                // ForceScrollBars only acts when its value changes, so it is turned off and on to
                // reapply the forced bars for the new bar set.
                if (ForceScrollBars)
                {
                    ForceScrollBars = false;
                    ForceScrollBars = true;
                }
			}
		}

		/// <summary>
		/// Gets or sets the coordinates of the upper-left corner of the control's scrollable area. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point ScrollPosition
		{
			get { return _scrollPos; }
			set	{ SetScrollPosition(value);	}
		}

        /// <summary>
        /// Records ScrollPosition at the end of each SetScrollPosition call that actually moves the
        /// content.
        /// </summary>
        internal Point LastScrollPosition
        {
            get;
            private set;
        }

		/// <summary>
		/// Gets or sets the type of border around the control. 
		/// </summary>
		[C1Description("BorderStyle", "Gets or sets the type of border around the control.")]
		[DefaultValue(BorderStyleEnum.Fixed3D)]
		[C1Category("Appearance")]
		public virtual BorderStyleEnum BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				// UpdateStyles rereads CreateParams, where the border style becomes window styles;
				// FrameChanged makes Windows recompute and repaint the non-client frame.
				if (_borderStyle != value)
				{
					_borderStyle = value;
					UpdateStyles();
					Win32.FrameChanged(Handle);
				}
			}
		}

		/// <summary>
		/// Reports which bars are currently shown; while ForceScrollBars is on it returns the
		/// configured set instead of querying the bars.
		/// </summary>
		[Browsable(false)]
		public ScrollBars ScrollBarsVisible
		{
			get
			{
			    if (ForceScrollBars)
			        return ThemeScrollBars.Use ? ThemeScrollBars.ScrollBars : ScrollBars;

			    bool hsbVisible;
			    bool vsbVisible;

                if (ThemeScrollBars.Use)
                {
                    hsbVisible = ThemeScrollBars.HorizontalScrollBarIsVisible;
                    vsbVisible = ThemeScrollBars.VerticalScrollBarIsVisible;
                }
                else
                {
                    // Native check through Win32.GetScrollVisible, with 0 for the horizontal and 1
                    // for the vertical bar.
                    hsbVisible = Win32.GetScrollVisible(Handle, 0);
                    vsbVisible = Win32.GetScrollVisible(Handle, 1);
                }

		        if (hsbVisible & vsbVisible)
		            return ScrollBars.Both;
                if (hsbVisible)
                    return ScrollBars.Horizontal;
                if (vsbVisible)
                    return ScrollBars.Vertical;
                return ScrollBars.None;
			}
		}

		/// <summary>
		/// Implements a customized BeginUpdate for ScrollableControl.
		/// </summary>
		public virtual void BeginUpdate()
		{
			_updateCount++;
		}

		/// <summary>
		/// Implements a customized EndUpdate for ScrollableControl.
		/// </summary>
		public virtual void EndUpdate()
		{
			// Extra EndUpdate calls never push the count below zero; once it reaches zero the
			// stored size and position are applied and the control repaints. For example Begin,
			// Begin, End leaves 1 and does nothing; the second End applies.
			_updateCount--;
			if (_updateCount <= 0) 
			{
				_updateCount = 0;
				ScrollSize = _scrollSize;
				ScrollPosition = _scrollPos;
				Invalidate();
			}
		}

		/// <summary>
		/// Returns an object allowing to defer updating the control 
		/// (see <see cref="BeginUpdate"/> and <see cref="EndUpdate"/> methods).
		/// </summary>
		/// <returns>Object allowing to defer updating the control.</returns>
		/// <remarks>
		/// <para>
		/// This object can be used within 'using' block.
		/// The same can be achieved with <see cref="BeginUpdate"/>/<see cref="EndUpdate"/>
		/// combination of methods.
		/// </para>
		/// <example>This is the usage example of this method:
		/// <code>
		/// using (control.DeferUpdate()) 
		/// {
		///     // perform changes that would invalidate the control
		/// }
		/// </code>
		/// </example>
		/// </remarks>
		public IDisposable DeferUpdate()
		{
			// The returned handler calls BeginUpdate now and EndUpdate when disposed.
			return new DeferUpdateHandler(this);
		}

		#endregion

		#region protected internal

        /// <summary>
        /// Called after each WM_PAINT: the dirty areas have been painted, so the post-blit state is
        /// reset.
        /// </summary>
        private void ClearDirtyRegions()
        {
            if (UseScrollWindow)
            {
                _scrollingPerformed = false;
                if (_dirtyRectangles.Count > 0)
                    _dirtyRectangles.Clear();
            }
        }

        /// <summary>
        /// Returns false when more than 10 dirty rectangles are recorded, or any spans the full
        /// width or height of the scroll area; SetScrollPosition then repaints everything instead
        /// of blitting.
        /// </summary>
        private bool CheckDirtyRegions(Rectangle scrollableRect)
        {
            if (_dirtyRectangles.Count > c_maxRcInvalidCapacity)
                return false;

            foreach (Rectangle rc in _dirtyRectangles)
            {
                if (rc.Width >= scrollableRect.Width || rc.Height >= scrollableRect.Height)
                    return false;
            }

            return true;
        }
	
        /// <summary>
        /// Outside a blit every rectangle counts as dirty; after a blit only rectangles that touch
        /// a recorded dirty area need repainting.
        /// </summary>
        internal bool IsDirty(Rectangle rect)
        {
            if (UseScrollWindow && _scrollingPerformed)
            {
                foreach (Rectangle dirty in _dirtyRectangles)
                    if (dirty.IntersectsWith(rect))
                        return true;
                return false;
            }
            return true;
        }
	
        internal void SetDirty(Rectangle rect)
        {
            _dirtyRectangles.Add(rect);
        }

        internal void SetInvalid(Rectangle rect)
        {
            _invalidRectangles.Add(rect);
        }
    
        /// <summary>
        /// Exact match only: a rectangle counts as invalid only if the same rectangle was passed to
        /// SetInvalid.
        /// </summary>
        internal bool IsInvalid(Rectangle rect)
        {
            return _invalidRectangles.Contains(rect);
        }

        /// <summary>
        /// True only while OnScroll runs inside SetScrollPosition with blitting enabled.
        /// </summary>
        internal bool IsScrolling
        {
            get
            {
                return UseScrollWindow && _settingScrollPos;
            }
        }

        /// <summary>
        /// During a scroll it returns the visible part computed lazily and cached until
        /// SetScrollPosition ends; otherwise it returns the whole ScrollableRectangle.
        /// </summary>
        internal Rectangle ScrollableVisibleRectangle
        {
            get
            {
                if (_settingScrollPos || _scrollingPerformed)
                {
                    if (!_lastScrollVisibleRectangle.HasValue)
                        _lastScrollVisibleRectangle = GetVisibleRectangle(this, ScrollableRectangle);

                    return _lastScrollVisibleRectangle.Value;
                }
                return ScrollableRectangle;
            }
            private set
            {
                _lastScrollVisibleRectangle = value;
            }
        }

		/// <summary>
		/// Gets a value indicating whether control's evaluated RightToLeft value is RightToLeft.Yes.
		/// </summary>
		internal bool Rtl 
		{
			get { return RightToLeft == RightToLeft.Yes; }
		}

		/// <summary>
		/// Gets or sets the number of pending update requests.
		/// </summary>
		internal int UpdateCount 
		{
			get { return _updateCount; }
			set { _updateCount = value; }
		}

        /// <summary>
        /// Gets or sets whether the control should scroll as the user drags the scrollbar thumb.
        /// </summary>
        internal bool ScrollTrackInternal
        {
            get { return _thumbTrack; }
            set { _thumbTrack = value; }
		}

        /// <summary>
        /// Gets or sets whether the control should display tooltips as the user scrolls vertically.
        /// </summary>
        internal bool ScrollTipsInternal
        {
            get { return _scrollTip != null && _scrollTip.Enabled; }
            set
            {
                // The popup is created only when tips are first enabled; disabling keeps it and
                // hides it. If CreateScrollTip throws, the exception is swallowed and the tip may
                // stay null, so the getter keeps returning false.
                if (value != ScrollTipsInternal)
                {
                    if (_scrollTip == null) 
                        if (value) CreateScrollTip();
                    if (_scrollTip != null)
                    {
                        _scrollTip.Enabled = value;
                        if (!value) _scrollTip.Visible = false;
                    }
                }
            }
        }

        internal string ScrollTipTextInternal
        {
            get
            {
                return _scrollTipText;
            }
            set
            {
                _scrollTipText = value;
            }
        }

        /// <summary>
        /// Forces display of the scrollbars even if they're not needed.
        /// You can disable this property when resizing the parent control to delay redrawing of the scrollbars.
        /// </summary>
        internal bool ForceScrollBars
        {
            get { return _forceScrollBars; }
            set
            {
                // Without a theme object, the native bars are given a range of Int16.MaxValue and
                // a page of 10 so both stay visible; afterwards the cached client size is cleared
                // and ScrollSize reapplied to lay the bars out again.
                if (value != _forceScrollBars)
                {
                    _forceScrollBars = value;
                    if (value)
                    {
                        if (_themeScrollBars != null)
                        {
                            _themeScrollBars.ForceVerticalScrollBar = _sbVert;
                            _themeScrollBars.ForceHorizontalScrollBar = _sbHorz;
                        }
                        else
                        {
                            UpdateScrollSize(Win32.SB_HORZ, Int16.MaxValue, c_maxRcInvalidCapacity);
                            UpdateScrollSize(Win32.SB_VERT, Int16.MaxValue, c_maxRcInvalidCapacity);
                        }
                    }
                    else
                    {
                        if (_themeScrollBars != null)
                        {
                            _themeScrollBars.ForceVerticalScrollBar = false;
                            _themeScrollBars.ForceHorizontalScrollBar = false;
                        }
                    }

                    _clientSize = Size.Empty;
                    ScrollSize = _scrollSize;
                    Win32.FrameChanged(Handle);
                }
            }

        }

        #region Scrolling properties

        /// <summary>
        /// Gets or sets the scrollable area of the control.
        /// </summary>
        internal Size ScrollSize
        {
            get
            {
                return _scrollSize;
            }
            set
            {
                // Themed bars skip the native layout below and just receive the new size.
                if (_themeScrollBars == null || !_themeScrollBars.Use)
                {
                    if (IsHandleCreated)
                    {
                        // Inside BeginUpdate/EndUpdate only the value is stored; EndUpdate applies
                        // it. The cached client size is cleared so that later call rebuilds the bars.
                        if (_updateCount > 0)
                        {
                            _scrollSize = value;
                            _clientSize = Size.Empty;
                            return;
                        }

                        // Rebuilding happens only for a pending pre-handle size, a changed size,
                        // or a client size that differs from the cached one.
                        if (_updateScrollSizeAfterHandleCreation || value != _scrollSize || ClientSize != _clientSize)
                        {
                            // Updating bar ranges changes the client size, which raises size
                            // events that assign ScrollSize again; the flag stops that recursion.
                            if (_settingScrollSize)
                                return;
                            _settingScrollSize = true;

                            // like in all Windows containers, the scrollpos is automatically reset when changing window client size,
                            // unless if this is result of scrollbar thumb drag and left mouse button is being pressed
                            if (!_settingScrollPos || !Capture || MouseButtons == 0)
                            {
                                if (!_vScrollBarHeldByMouse)
                                    UpdateScrollSize(Win32.SB_VERT, 0, 0);
                                if (!_hScrollBarHeldByMouse)
                                    UpdateScrollSize(Win32.SB_HORZ, 0, 0);
                            }

                            // Showing one bar shrinks the client area and can make the other bar
                            // necessary, so both bars are recomputed until ClientSize stops
                            // changing, at most five times. For example a new horizontal bar
                            // lowers the client height by the bar's height, and the next pass
                            // sizes the vertical bar with that smaller height.
                            Size prevClientSize = ClientSize;
                            for (int j = 0; j < 5; j++)
                            {
                                UpdateScrollSize(Win32.SB_VERT, value.Height, prevClientSize.Height + 1);
                                UpdateScrollSize(Win32.SB_HORZ, value.Width, prevClientSize.Width + 1);
                                if (prevClientSize == ClientSize)
                                    break;
                                prevClientSize = ClientSize;
                            }

                            // A bar held by the mouse skipped the range reset, so its non-client
                            // area is redrawn to show the new range.
                            if (_vScrollBarHeldByMouse)
                                Win32.RedrawWindowNonClientArea(Handle);
                            if (_hScrollBarHeldByMouse)
                                Win32.RedrawWindowNonClientArea(Handle);

                            _scrollSize = value;
                            if (_clientSize != ClientSize)
                            {
                                // OnClientSizeChanged is suppressed while this setter runs, so the
                                // base event is raised here once, with the final size.
                                _clientSize = ClientSize;
                                base.OnClientSizeChanged(EventArgs.Empty);
                            }
                            // Reapplying the position clamps it to the new ranges; for example
                            // shrinking the content can pull the view back from beyond its end.
                            SetScrollPosition(_scrollPos);

                            Win32.FrameChanged(Handle);

                            _settingScrollSize = false;
                        }
                    }
                    else
                    {
                        // No handle yet: store the size; OnHandleCreated applies it later.
                        _updateScrollSizeAfterHandleCreation = true;
                        _scrollSize = value;
                    }
                }
                else
                {
                    _scrollSize = value;
                    _themeScrollBars.SetScrollSize(_scrollSize); 
                }
            }
        }

        internal Size SmallChange
        {
            get { return _smallChange; }
            set { _smallChange = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal bool UseScrollWindow
        {
            // Also overridden for the duration of OnScroll by SetScrollPosition to say whether a
            // blit will follow.
            get;
            set;
        }

        internal Point SupposedScrollPosition
        {
            get { return _supposedScrollPosition; }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the vertical scroll bar is visible.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal bool VerticalScrollBarIsVisible 
        {
            get
            {
                if (_themeScrollBars.Use)
                    return _themeScrollBars.VerticalScrollBarIsVisible;

                // Native bars: reads the WS_VSCROLL style bit; without a handle the bar counts as
                // hidden.
                return IsHandleCreated && (Win32.GetWindowLong(Handle, Win32.GWL_STYLE) & Win32.WS_VSCROLL) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating the vertical scroll bar width.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal int VerticalScrollBarWidth 
        {
            get
            {
                if (_themeScrollBars.Use)
                    return _themeScrollBars.VerticalScrollBarWidth;

                // Native bars report the system metric even when the bar is hidden.
                return SystemInformation.VerticalScrollBarWidth;
            }
        }

		#region Drawing overridables

		internal void DrawComboButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			XpTheme.DrawComboButton(g, rc, bs);
		}

		internal void DrawButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			XpTheme.DrawButton(g, rc, bs);
		}

		internal void DrawHeader(Graphics g, Rectangle rc, int state, bool drawTopEdge = false)
		{
			// Drawn with the Control system brush and a flat 3D style, mirrored when Rtl is true.
			XpTheme.DrawHeader(g, rc, SystemBrushes.Control, Border3DStyle.Flat, state, Rtl, drawTopEdge);
		}
		#endregion

		#endregion

		#region protected

        protected virtual void OnThemeChanged()
        {
        }
        
        protected virtual void OnImeStartComposition()
        {
        }

        /// <summary>
        /// Called when the control should be scrolled.
        /// </summary>
        /// <param name="sb">Indicates which scroll bar has been scrolled.</param>
        protected virtual void OnScroll(ScrollBars sb)
        {
            // The default repaints the whole control; an override can invalidate less, and the
            // areas it invalidates are recorded as invalid during the scroll.
            Invalidate();
        }

        /// <summary>
        /// Called to allow showing custom scrolltips as the user scrolls vertically the control.
        /// </summary>
        /// <param name="newValue">Value of the scroll</param>
        protected virtual void OnScrollTip(int newValue)
        {
        }

        /// <summary>
        /// Gets scollable (client) rectangle of the original version of ScrollableControl.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Rectangle ScrollableRectangle
        {
            get { return ClientRectangle; }
        }

        /// <summary>
        /// Receives the pending scroll offset dx, dy from SetScrollPosition; the base ignores it
        /// and returns the full scrollable rectangle.
        /// </summary>
        protected virtual Rectangle BuildScrollableRectangle(int dx, int dy)
        {
            return ScrollableRectangle;
        }

		/// <summary>
		/// Sets the bounds of the control to the specified client dimensions, and updates the white space around the client rectangle.
		/// </summary>
		/// <param name="x">The client rectangle width, in pixels. </param>
		/// <param name="y">The client rectangle height, in pixels. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void SetClientSizeCore(int x, int y)
		{
            // A bar's thickness is added when the content exceeds the requested size. For example
            // a request of 200x100 with a scroll size of 300x50 adds the horizontal bar height to
            // 100; the vertical check then uses that larger height.
            if (_scrollSize.Width > x)
				y += SystemInformation.HorizontalScrollBarHeight;
            if (_scrollSize.Height > y)
				x += SystemInformation.VerticalScrollBarWidth;

			base.SetClientSizeCore(x, y);
		}

		/// <summary>
		/// Raises the Invalidated event.
		/// </summary>
		/// <param name="e">An InvalidateEventArgs that contains the event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
            // Areas invalidated during OnScroll are marked invalid so they are not counted as
            // blitted content, and every invalidation is marked dirty so painting code can check
            // it through IsDirty.
            if (UseScrollWindow)
            {
                if (_settingScrollPos)
                {
                    // remember invalidated areas so as not to scroll them
                    SetInvalid(e.InvalidRect);
                }

                // remember dirty areas so as to check them in OnPaint and redraw if needed (if application doesn't use OnPaint event)
                SetDirty(e.InvalidRect);
            }

            base.OnInvalidated(e);
		}

		/// <summary>
		/// Raises the SizeChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// During a ScrollSize update the event is suppressed; otherwise ScrollSize is
			// reapplied so the bars match the new size before listeners run.
			if (!_settingScrollSize)
			{
				ScrollSize = _scrollSize;
				base.OnSizeChanged(e);
			}
		}

		/// <summary>
		/// Raises the HandleCreated event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);

			// Applying the deferred size also reapplies _scrollPos through SetScrollPosition, so
			// the separate position step is skipped in that case.
			if (_updateScrollSizeAfterHandleCreation)
			{
				ScrollSize = _scrollSize;
				_updateScrollSizeAfterHandleCreation = false;
				return;
			}

			if (_updateScrollPositionAfterHandleCreation)
            {
				SetScrollPosition(_scrollPos);
				_updateScrollPositionAfterHandleCreation = false;
            }
		}


		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
		/// <remarks>
		/// <para>
		/// Processes the Wheel Rotation Event. Mouse Wheel rotates vertically.
		/// </para>
		/// </remarks>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// get the number of notches
			int n = e.Delta * SystemInformation.MouseWheelScrollLines / 120;
			// The standard wheel delta per notch is 120. For example a delta of 120 with 3 lines
			// per notch gives 3, while a delta of 20 gives 60 / 120 = 0, which becomes 1 so small
			// deltas still scroll.
			if (n == 0)
				n = Math.Sign(e.Delta);

			// Shift multiplies the step by 10.
			if ((ModifierKeys & Keys.Shift) != 0)
				n *= c_maxRcInvalidCapacity;

			Point p = ScrollPosition;
			bool isHorzMode = false;
			Point prev = ScrollPosition;
			// Ctrl scrolls horizontally. Because positions are non-positive, a positive delta
			// moves toward zero, that is up or left.
			if ((ModifierKeys & Keys.Control) != 0)
			{
				p.X += (n * _smallChange.Width);
				isHorzMode = true;
			}
			else
			{
				p.Y += (n * _smallChange.Height);
			}

			ScrollPosition = p;

			// The event is marked handled only if the position actually changed after clamping, so
			// a wheel at the end of the range is left unhandled.
			if (isHorzMode ? prev.X != ScrollPosition.X : prev.Y != ScrollPosition.Y)
			{
				HandledMouseEventArgs ge = e as HandledMouseEventArgs;
				if (ge != null)
					ge.Handled = true;
			}

			base.OnMouseWheel(e);
		}

		/// <summary>
		/// While ScrollSize runs, the bars toggle and change the client area several times; the
		/// setter raises the event once itself.
		/// </summary>
		protected override void OnClientSizeChanged(EventArgs e)
		{
			if (!_settingScrollSize)
			{
				// avoiding duplication of ClientSizeChanged event due to changing scrollbars state
				base.OnClientSizeChanged(e);
			}
		}

		/// <summary>
		/// Gets the required creation parameters when the control handle is created.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			get
			{
				// WS_CLIPSIBLINGS and WS_CLIPCHILDREN keep painting out of sibling and child
				// windows. Each border style maps to a frame style, and styles not listed add
				// none. XpThemes gets a thin border that NcPaint then draws over.
				CreateParams cp = base.CreateParams;
				cp.Style |= (0x04000000 | 0x02000000); // WS_CLIPSIBLINGS | WS_CLIPCHILDREN
				switch (_borderStyle)
				{
					case BorderStyleEnum.FixedSingle:
					case BorderStyleEnum.XpThemes:
						cp.Style |= Win32.WS_BORDER;
						break;
					case BorderStyleEnum.Light3D:
						cp.ExStyle |= Win32.WS_EX_STATICEDGE;
						break;
					case BorderStyleEnum.Fixed3D:
						cp.ExStyle |= Win32.WS_EX_CLIENTEDGE;
						break;
				}
				return cp;
			}
		}


		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="Message"/> to process. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m)
		{
			// This is necessary to create styled scrollbars
            switch (m.Msg)
            {
                // Windows computes the client area first; the theme object then reserves room for
                // styled bars.
                case Win32.WM_NCCALCSIZE:
                    base.WndProc(ref m);
					if (_themeScrollBars != null)
						_themeScrollBars.NcCalcSize(ref m);
                    return;
                case Win32.WM_NCHITTEST:
                    base.WndProc(ref m);
					if (_themeScrollBars != null)
						_themeScrollBars.NcHitTest(ref m);
                    return;
                case Win32.WM_NCPAINT:
                    NcPaint(ref m);
                    return;
                case Win32.WM_NCMOUSEHOVER:
                    base.WndProc(ref m);
					if (_themeScrollBars != null)
						_themeScrollBars.NcMouseHover(ref m);
                    return;
                case Win32.WM_MOUSEMOVE:
                    base.WndProc(ref m);
					if (_themeScrollBars != null)
						_themeScrollBars.MouseMove(ref m);
                    return;
                case Win32.WM_NCMOUSEMOVE:
                    base.WndProc(ref m);
					if (_themeScrollBars != null)
						_themeScrollBars.NcMouseMove(ref m);
                    return;
                case Win32.WM_NCMOUSELEAVE:
                    base.WndProc(ref m);
					if (_themeScrollBars != null)
						_themeScrollBars.NcMouseLeave(ref m);
                    return;
                // With themed bars the theme object consumes the non-client click, so native bar
                // handling never sees it.
                case Win32.WM_NCLBUTTONDOWN:
					if (_themeScrollBars != null && _themeScrollBars.Use)
					{
						_themeScrollBars.NcLButtonDown(ref m);
						return;
					}
					break;
                case Win32.WM_LBUTTONUP:
                    base.WndProc(ref m);
					_themeScrollBars.LButtonUp(ref m); 
                    return;
                case Win32.WM_THEMECHANGED:
					OnThemeChanged();
					break;
				case Win32.WM_IME_STARTCOMPOSITION:
					OnImeStartComposition();
					break;
                // Scroll messages are ignored while SetScrollPosition runs, so applying a position
                // cannot re-enter it.
                case Win32.WM_VSCROLL:
                case Win32.WM_HSCROLL:
					if (!_settingScrollPos)
						HandleScrollMessage(m);
                    return;
                case Win32.WM_MOUSEWHEEL:
					// The wheel is handled here only for a direction whose bar is allowed;
					// otherwise the base procedure handles it.
					bool isHorzMode = (ModifierKeys & Keys.Control) != 0;
                    if (isHorzMode && _sbHorz || !isHorzMode && _sbVert)
                    {
						// For WM_MOUSEWHEEL the lParam coordinates are screen coordinates, and
						// they are passed on unchanged.
						int x = Win32.GET_X_LPARAM(m.LParam);
						int y = Win32.GET_Y_LPARAM(m.LParam);
						int delta = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);

                        // default behaviour is different from the standard!..
                        OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
                        return;
                    }
                    break;
                // Asks the dialog manager to deliver arrow keys and characters to the control
                // instead of using them for navigation.
                case 0x87: // WM_GETDLGCODE
                    m.Result = (IntPtr)(0x01 | 0x80); // DLGC_WANTARROWS | DLGC_WANTCHARS
					return;
			}

			base.WndProc(ref m);

			// After the base paint completes, the dirty areas have been repainted, so the blit
			// state is reset.
			if (m.Msg == Win32.WM_PAINT)
				ClearDirtyRegions();
		}

		/// <summary>
		/// Paints the non-client area. XpThemes borders draw the bars, either through the theme
		/// object or natively when a bar is allowed, and then paint a flat border over the frame.
		/// Other styles let Windows paint first and then let the theme object paint its bars over
		/// it. Result 1 marks the message handled.
		/// </summary>
		private void NcPaint(ref Message m)
		{
			IntPtr hdc = IntPtr.Zero;
			if ((BorderStyle == BorderStyleEnum.XpThemes))
			{
				if (this._themeScrollBars != null && this._themeScrollBars.Use)
				{
					hdc = GetHdcFromMessage(ref m);
					this._themeScrollBars.NcPaint(hdc);
				}
				else
				{
					if (_sbHorz || _sbVert)
						base.WndProc(ref m);
					hdc = GetHdcFromMessage(ref m);
				}

				DrawFlatNCBorder(hdc);
				ReleaseHdc(ref m, hdc);
			}
			else
			{
				base.WndProc(ref m);
				hdc = GetHdcFromMessage(ref m);
				if (this._themeScrollBars != null)
					this._themeScrollBars.NcPaint(hdc);
				ReleaseHdc(ref m, hdc);
			}
			m.Result = (IntPtr)1;
		}

		private IntPtr GetHdcFromMessage(ref Message m)
		{
			IntPtr region = m.WParam;
			// DCX_WINDOW | DCX_CLIPSIBLINGS | DCX_PARENTCLIP | DCX_INTERSECTRGN
			IntPtr hdc;
			// For WM_NCPAINT a wParam of 1 means the whole frame; otherwise wParam is the update
			// region, and the DC is clipped to it.
			if (m.WParam == (IntPtr)1)
				hdc = Win32.GetWindowDC(m.HWnd);
			else
				hdc = Win32.GetDCEx(m.HWnd, region, 0xB1u);
			return hdc;
		}

		private void ReleaseHdc(ref Message m, IntPtr hdc)
		{
			if (hdc != IntPtr.Zero)
				Win32.ReleaseDC(m.HWnd, hdc);
		}

		private void DrawFlatNCBorder(IntPtr hdc)
		{
			Rectangle r = new Rectangle();

			if (hdc != IntPtr.Zero)
			{
				using (Graphics g = Graphics.FromHdc(hdc))
				{
					// Refreshes the cached bounds so the border is drawn at the window's current
					// size.
					UpdateBounds();
					r = new Rectangle(Point.Empty, Size);

					XpTheme.DrawBorder(g, r, this.Enabled);
				}
			}
		}
		#endregion

		#region private

		/// <summary>
		/// Turns a native WM_HSCROLL/WM_VSCROLL message into a new scroll position, tracks thumb
		/// dragging and the scroll tip, and applies the result through ScrollPosition.
		/// </summary>
		private void HandleScrollMessage(Message m)
		{
			// process OLD style scrolling messages here:
			// 0 - changed for the horizontal scroll bar; or 1 - for the vertical.
			uint sb = m.Msg == Win32.WM_HSCROLL ? 0U : 1U;

			int nOldPos = GetScrollPos(sb);
			int nTrackPos = GetTrackPos(sb);

			// The low word of wParam is the scroll code, such as a line, page or thumb action.
			uint nScrollCode = System.Convert.ToUInt32((long)m.WParam & 0xffff);
			// The virtual method may return an out-of-range value such as Int32.MaxValue; the
			// position is read back from the bars below, so the stored value is whatever the bar
			// accepted.
			int nNewPos = OnChangeScrollBarPosition((int)nScrollCode, sb == 1, nOldPos, nTrackPos);

			switch (nScrollCode)
			{
				case Win32.SB_ENDSCROLL:
					if (_scrollTip != null && _scrollTip.Visible) 
						_scrollTip.Visible = false;
					break;
				// A thumb drag marks the bar as held so ScrollSize leaves its range alone; the
				// vertical bar also updates the tip.
				case Win32.SB_THUMBTRACK:
					if (sb == 1)
					{
						_vScrollBarHeldByMouse = true;
						if (ScrollTipsInternal)
						{
							UpdateScrollTip(nTrackPos);
						}
					}
					else if (sb == 0)
						_hScrollBarHeldByMouse = true;
					else if (sb == Win32.SB_BOTH)
						_vScrollBarHeldByMouse = _hScrollBarHeldByMouse = true;
					break;
				// Releasing the thumb ends the drag state.
				case Win32.SB_THUMBPOSITION:
					if (sb == 1)
						_vScrollBarHeldByMouse = false;
					else if (sb == 0)
						_hScrollBarHeldByMouse = false;
					else if (sb == Win32.SB_BOTH)
						_vScrollBarHeldByMouse = _hScrollBarHeldByMouse = false;
					break;
			}

			if (nNewPos != nOldPos)
			{
				SetScrollPos(sb, nNewPos);
				Point p = _scrollPos;
				// Only allowed bars update the point, and they are negated back to content
				// offsets.
				if (_sbHorz)
					p.X = -GetScrollPos(Win32.SB_HORZ);
				if (_sbVert)
					p.Y = -GetScrollPos(Win32.SB_VERT);
				ScrollPosition = p;
			}
		}

		/// <summary>
		/// Maps a scroll code to a new bar position: lines move by _smallChange and pages by the
		/// scrollable rectangle. For example SB_LINEDOWN at 50 with a height step of 10 gives 60.
		/// Horizontal steps are reversed when Rtl is true; unknown codes keep the current position.
		/// </summary>
		protected virtual int OnChangeScrollBarPosition(int cmd, bool verticalBar, int curPos, int trackPos)
		{
            switch ((uint)cmd)
			{
				case Win32.SB_TOP:
					return 0;
				case Win32.SB_BOTTOM:
					return Int32.MaxValue;
				case Win32.SB_THUMBPOSITION:
					return trackPos;
				case Win32.SB_THUMBTRACK:
					// With thumb tracking off, dragging leaves the position unchanged until
					// SB_THUMBPOSITION arrives.
					return _thumbTrack ? trackPos : curPos;
				case Win32.SB_LINEUP:
					if (verticalBar)
						return curPos - _smallChange.Height;
					else
					{
						int w = _smallChange.Width;
						return curPos - (Rtl ? -w : +w);
					}

				case Win32.SB_LINEDOWN:
					if (verticalBar)
						return curPos + _smallChange.Height;
					else
					{
						int w = _smallChange.Width;
						return curPos + (Rtl ? -w : +w);
					}

				case Win32.SB_PAGEUP:
					if (verticalBar)
						return curPos - ScrollableRectangle.Height;
					else
					{
						int w = ScrollableRectangle.Width;
						return curPos - (Rtl ? -w : +w);
					}

				case Win32.SB_PAGEDOWN:
					if (verticalBar)
						return curPos + ScrollableRectangle.Height;
					else
					{
						int w = ScrollableRectangle.Width;
						return curPos + (Rtl ? -w : +w);
					}

				case Win32.SB_ENDSCROLL:
					return curPos;
			}

			return curPos;
		}

		/// <summary>
		/// Clips rect to the control, to every ancestor's client area, and to the screen working
		/// area. With several monitors, a rectangle not wholly inside the working area yields
		/// Rectangle.Empty, which makes SetScrollPosition repaint instead of blit.
		/// </summary>
		private Rectangle GetVisibleRectangle(Control control, Rectangle rect)
		{
			Screen screen = Screen.FromControl(this);
			if (screen == null) 
				return Rectangle.Empty;

			Rectangle rc = Rectangle.Intersect(control.ClientRectangle, rect);
			rc = GetParentVisibleRectangle(control, rc);
			Rectangle absRect = RectangleToScreen(rc);

			if (!screen.WorkingArea.Contains(absRect))
			{
				if (Screen.AllScreens.Length > 1) 
					return Rectangle.Empty; // multi monitor support
				else 
				{
					absRect = Rectangle.Intersect(screen.WorkingArea, absRect);
					return RectangleToClient(absRect);
				}
			}

			return rc;
		}

		/// <summary>
		/// Recursive: the rectangle is moved into the parent's coordinates, clipped to its client
		/// area, clipped by its ancestors, then moved back. For example a child at (10,20) in a
		/// 100x100 parent clips (0,0,200,200) to (0,0,90,80).
		/// </summary>
		private Rectangle GetParentVisibleRectangle(Control control, Rectangle rect)
		{
			Control parent = control.Parent;
			if (parent != null)
			{
				int dx = control.Bounds.X;
				int dy = control.Bounds.Y;
				// A maximized MDI child can sit at a negative offset; the offset is clamped to
				// zero in that case.
				if (parent is MdiClient)
				{
					Form form = control as Form;
					if (form != null && form.WindowState == FormWindowState.Maximized)
					{
						dx = Math.Max(0, dx);
						dy = Math.Max(0, dy);
					}
				}

				rect.Offset(dx, dy);
				rect = GetParentVisibleRectangle(parent, Rectangle.Intersect(parent.ClientRectangle, rect));
				rect.Offset(-dx, -dy);
			}

			return rect;
		}

		private void SetScrollPosition(Point value)
		{
			// No handle: store the value; OnHandleCreated applies it.
			if (!IsHandleCreated)
			{
				_updateScrollPositionAfterHandleCreation = true;
				_scrollPos = value;
				return;
			}

			_supposedScrollPosition = value;

			CancelEventArgs e = new CancelEventArgs();
			bool chg = _scrollPos != value;
			// OnBeforeScroll runs only for a real change, and can cancel the whole operation.
			if (chg) OnBeforeScroll(e);
			if (e.Cancel) return;

			// NOTE: ScrollableRectangle can change in OnBeforeScroll - so we need
			// to rebuild it here!!!

			if (_updateCount > 0)
			{
				// store the new value, and do nothing else
				_scrollPos = value;
				return;
			}

			// remember previous scrolled positions
			SetScrollPos(Win32.SB_HORZ, -value.X);
			SetScrollPos(Win32.SB_VERT, -value.Y);
			int hsp = GetScrollPos(Win32.SB_HORZ);
			int vsp = GetScrollPos(Win32.SB_VERT);

			// if a scrollbar is not displayed, reset its scrolled position
			if (!_sbHorz)
			{
				hsp = Math.Min(-value.X, _scrollSize.Width - ClientSize.Width);
				if (hsp < 0)
					hsp = 0;
			}
			if (!_sbVert)
			{
				vsp = Math.Min(-value.Y, _scrollSize.Height - ClientSize.Height);
				if (vsp < 0)
					vsp = 0;
			}

			Point scrollPos = new Point(-hsp, -vsp);

			if (scrollPos == _scrollPos)
				// no change
				return;
			
			// Positive dx or dy moves content right or down; for example going from Y -100 to -130
			// gives dy = -30, and the content moves up 30 pixels.
			int dx = (scrollPos.X - _scrollPos.X);
			int dy = (scrollPos.Y - _scrollPos.Y);

			Win32.RECT r = new Win32.RECT();
			// Blitting is not used when a background image is set or Rtl is true.
			bool canScroll = UseScrollWindow && BackgroundImage == null && !Rtl;

			if (canScroll)
			{
                // The visible part is computed from the rectangle a derived class builds for this
                // offset, and cached for ScrollableVisibleRectangle.
                ScrollableVisibleRectangle = GetVisibleRectangle(this, BuildScrollableRectangle(dx, dy));

                r = (Win32.RECT)_lastScrollVisibleRectangle.Value;
                if (r.Width <= 0)
                    canScroll = false;
            }

            if (canScroll)
			{
                // A shift as large as the visible area leaves nothing to reuse, and large or
                // numerous dirty areas would be copied stale, so the control repaints everything
                // instead.
                if (Math.Abs(dx) >= r.Width || Math.Abs(dy) >= r.Height)
                    canScroll = false;
                else
                    canScroll = CheckDirtyRegions((Rectangle)r);
            }

			if (canScroll && Controls.Count > 0)
			{
				// below "update" ensures, that no child control of the target control is being refreshed. Otherwise, scrolling region mechanism
				// causes black scrolling artefacts:
				Update();
			}

			// While OnScroll runs, invalidations are recorded as invalid, and UseScrollWindow
			// temporarily says whether a blit will follow.
			_settingScrollPos = true;
			_scrollPos = scrollPos;
			_invalidRectangles.Clear();
			bool oldUseScrollWindow = UseScrollWindow;
			UseScrollWindow = canScroll;
			if (dx != 0 && dy != 0)
				OnScroll(ScrollBars.Both);
			else if (dx != 0)
				OnScroll(ScrollBars.Horizontal);
			else if (dy != 0)
				OnScroll(ScrollBars.Vertical);
			_settingScrollPos = false;
			// The previous setting is restored only if OnScroll did not change UseScrollWindow
			// itself.
			if (canScroll == UseScrollWindow) 
				UseScrollWindow = oldUseScrollWindow;

			if (canScroll) // gets effect of changing of white space around virtual rectangle after "scroll"
				canScroll = CheckDirtyRegions((Rectangle)r);

			if (Visible)
			{
				if (canScroll)
				{
					if (Rtl)
						dx = -dx;
                    // Areas invalidated during OnScroll were moved by the blit, so they are offset
                    // by the same amount and become dirty.
                    Win32.ScrollWindow(Handle, ref r, dx, dy);

					// remember new invalidated areas so as to check them in OnPaint
					for (int i = 0; i < _invalidRectangles.Count; i++)
					{
						Rectangle rc = _invalidRectangles[i];
						rc.Offset(dx, dy);
						SetDirty(rc);
					}

					_scrollingPerformed = true;

					// The rectangle is reduced to the strip uncovered by the blit. For example a
					// 300-pixel-high area scrolled with dy = -30 keeps only rows 270 to 300.
					if (dx > 0)
						r.right = r.left + dx;
					if (dy > 0)
						r.bottom = r.top + dy;
					if (dx < 0)
						r.left = r.right + dx;
					if (dy < 0)
						r.top = r.bottom + dy;

					// ScrollWindow already invalidates the uncovered area; calling OnInvalidated
					// records the strip as dirty and raises Invalidated.
					OnInvalidated(new InvalidateEventArgs((Rectangle)r));
				}
				else
					Invalidate();
			}

            if (chg)
                OnAfterScroll(e);

            // Clears the visible-rectangle cache so the next scroll computes it again.
            _lastScrollVisibleRectangle = null;
            LastScrollPosition = ScrollPosition;
		}

		internal virtual void OnBeforeScroll(CancelEventArgs e)
		{
		}

		internal virtual void OnAfterScroll(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Creates the hidden, disabled tip popup in tooltip system colors and the menu font; any
		/// exception is swallowed.
		/// </summary>
		private void CreateScrollTip()
		{
			try
			{
				_scrollTip = new PopUpControl();
				_scrollTip.Enabled = false;
				_scrollTip.Visible = false;
				_scrollTip.BackColor = SystemColors.Info;
				_scrollTip.ForeColor = SystemColors.InfoText;
				_scrollTip.Font = SystemInformation.MenuFont;
			}
			catch {}
		}

		private void UpdateScrollTip(int trackPos)
		{
			if (_scrollTip == null) 
				return;

			// A derived override sets the tip text for this track position; empty or null text
			// hides the tip.
			OnScrollTip(trackPos);

			//update if changed - (OnScrollTip can be overriden)
			if (_scrollTipText == null || _scrollTipText.Length == 0)
			{
				_scrollTip.Visible = false;
				return;
			}

			// The tip is resized only when the text changes; tabs are shown as four spaces.
			if (_scrollTip.Label.Text != _scrollTipText) 
			{
				_scrollTip.Visible = false;
				_scrollTip.Label.Text = _scrollTipText.Replace("\t", new string(' ', 4));
				_scrollTip.Label.AutoSize = true;
				_scrollTip.ClientSize = _scrollTip.Label.Size;
			}

			// The tip is centred vertically on the mouse beside the vertical bar: to the bar's
			// left while the mouse is over it, otherwise to its right. With Rtl, positions are
			// measured from the control's left edge.
			Point p = Control.MousePosition;
			Point r = PointToScreen(new Point(ClientSize.Width, 0));
			r.Y = p.Y - _scrollTip.Height / 2;
			int w = SystemInformation.VerticalScrollBarWidth;
			if (p.X > r.X)
				r.X -= _scrollTip.Width + 5;
			else 
				r.X += w + 5;

			if (Rtl)
			{
				int x1 = PointToScreen(new Point()).X;
				r.X = p.X > x1 ? x1 - _scrollTip.Width - 5 - w : x1 + 5;
			}
	
			// Moves of 10 pixels or less, measured as X plus Y distance, leave the tip in place.
			if (Math.Abs(r.X - _lastTipPosition.X) + Math.Abs(r.Y - _lastTipPosition.Y) > c_maxRcInvalidCapacity)
			{
				_scrollTip.Location = r;
				_lastTipPosition = r;
			}

			// Making the top-level form the tip's owner window keeps the tip above that form.
			Form formToFocus = TopLevelControl as Form;
			if (formToFocus != null && formToFocus.IsHandleCreated)
				Win32.SetWindowLong(_scrollTip.Handle, Win32.GWL_HWNDPARENT, formToFocus.Handle);

            _scrollTip.ShowNoActivate();
		}

		private int GetScrollSize(uint nBar)
		{
			return Win32.GetScrollRange(Handle, nBar);
		}

		/// <summary>
		/// With native bars, a horizontal Rtl position is mirrored against the range; for example
		/// range 500 and position 100 give 400. Negative results become 0.
		/// </summary>
		private int GetScrollPos(uint nBar)
		{
			int pos = 0;
			if (_themeScrollBars == null || !_themeScrollBars.Use)
			{
				pos = Win32.GetScrollPos(Handle, nBar);
				if ((nBar == Win32.SB_HORZ) && Rtl)
				{
					pos = Win32.GetScrollRange(Handle, nBar) - pos;
				}
			}
			else
			{
				if (nBar == Win32.SB_VERT)
					pos = _themeScrollBars.VerticalPosition;
				else if (nBar == Win32.SB_HORZ)
					pos = _themeScrollBars.HorizontalPosition;
			}
			if (pos < 0)
				pos = 0;
			return pos;
		}

		/// <summary>
		/// Mirrors the horizontal Rtl position as GetScrollPos does so values round-trip; the
		/// themed path returns the previous position.
		/// </summary>
		private int SetScrollPos(uint nBar, int pos)
		{
			if (_themeScrollBars == null || !_themeScrollBars.Use)
			{
				if ((nBar == Win32.SB_HORZ) && Rtl)
				{
					pos = Win32.GetScrollRange(Handle, nBar) - pos;
				}
				return Win32.SetScrollPos(Handle, nBar, pos);
			}
			else
			{
				int prev = 0;
				if (nBar == Win32.SB_VERT)
				{
					prev = _themeScrollBars.VerticalPosition;
					_themeScrollBars.VerticalPosition = (pos);
				}
				else if( nBar == Win32.SB_HORZ)
				{
					prev = _themeScrollBars.HorizontalPosition;
					_themeScrollBars.HorizontalPosition = pos;
				}
				return prev;
			}

		}

		private int GetTrackPos(uint nBar)
		{
			// Scrolling implementation contradictories with
			// the standard rule, requiring to reverse the positions if the
			// <tt>WS_EX_LEFTSCROLLBAR</tt> style is on.
			// Since it's difficult to affect this style in .NET, we do it manually:
			int pos = 0; 
			// No clamp to zero is applied here, unlike GetScrollPos.
			if (_themeScrollBars == null || !_themeScrollBars.Use)
			{
				pos = Win32.GetTrackPos(Handle, nBar);
				if ((nBar == Win32.SB_HORZ) && Rtl)
				{
					pos = Win32.GetScrollRange(Handle, nBar) - pos;
				}
			}
			else
			{
				if (nBar == Win32.SB_VERT)
					pos = _themeScrollBars.VerticalTrackPosition;
				else if (nBar == Win32.SB_HORZ)
					pos = _themeScrollBars.HorizontalTrackPosition;
			};
			return pos;
		}

		/// <summary>
		/// A bar that is not allowed gets size 0 and is never forced. A forced bar with zero size
		/// and page gets 10 for both so it still shows.
		/// </summary>
		private int UpdateScrollSize(uint nBar, int size, int pageSize)
		{
			bool forceScrollBars = ForceScrollBars;
			if (!_sbHorz && nBar == Win32.SB_HORZ || !_sbVert && nBar == Win32.SB_VERT)
			{
				size = 0;
				forceScrollBars = false;
			}
			if (forceScrollBars && size == 0 && pageSize == 0)
				size = pageSize = c_maxRcInvalidCapacity;

			return Win32.UpdateScrollSize(Handle, nBar, size, pageSize, forceScrollBars);
		}
		#endregion

		#region obsolete

        /// <summary>
        /// Get or sets whether the control should scroll as the user drags the scrollbar thumb.
        /// </summary>
        [C1Description("ScrollTrack", "Gets or sets whether the control should scroll as the user drags the scrollbar thumb.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [Browsable(false)]
        [Obsolete("Use the ScrollOptions property instead.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ScrollTrack
        {
            // Forwards to ScrollTrackInternal and so to _thumbTrack.
            get { return ScrollTrackInternal; }
            set { ScrollTrackInternal = value; }
		}

        /// <summary>
        /// Get or sets whether the control should display tooltips as the user scrolls vertically.
        /// </summary>
        [C1Description("ScrollTips", "Gets or sets whether the control should display tooltips as the user scrolls vertically.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [Browsable(false)]
        [Obsolete("Use the ScrollOptions property instead.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ScrollTips
        {
            // Forwards to ScrollTipsInternal, which creates the popup on first enable.
            get { return ScrollTipsInternal; }
            set { ScrollTipsInternal = value; }
		}

        [Browsable(false)]
        [Obsolete("Use the ShowScrollTip event instead.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ScrollTipText
        {
            // Shares its field with ScrollTipTextInternal, which UpdateScrollTip reads.
            get { return _scrollTipText; }
            set { _scrollTipText = value; }
        }

		#endregion


		#region DeferUpdateHandler

		/// <summary>
		/// Calls BeginUpdate when constructed and EndUpdate on each Dispose call, so a using block
		/// wraps a deferred update.
		/// </summary>
		private class DeferUpdateHandler : IDisposable
		{
			#region Fields

			private ScrollableControl _parent;

			#endregion

			#region Constructor & cleanup

			public DeferUpdateHandler(ScrollableControl parent)
			{
				_parent = parent;
				_parent.BeginUpdate();
			}
			#endregion

			#region IDisposable

			public void Dispose()
			{
				_parent.EndUpdate();
			}
			#endregion
		}

		#endregion
	}
}
