using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.ElteRo;
using C1.FenleVel.Localization;

namespace C1.Win.ElteRo.Util
{
	using C1CategoryAttribute = C1.Win.Localization.C1CategoryAttribute;
	using C1DescriptionAttribute = C1.Win.Localization.C1DescriptionAttribute;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class ScrollableControl : Control
	{
		// window messages and styles
		private const int WM_IME_STARTCOMPOSITION = 0x010D;
		private const int WM_THEMECHANGED = 0x031A;
		private const int WS_CLIPSIBLINGS = 0x04000000;
		private const int WS_CLIPCHILDREN = 0x02000000;

		// control implementation
		private BorderStyleEnum _borderStyle;
		private ScrollBars _scrollBars;
		private bool _sbHorz, _sbVert;
		private ToolTip _scrollTip;
		private Cursor _userCursor;

		// scrollable control implementation
		private Point _scrollPos;
		private Size _scrollSize;
		private Size _clientSize;
		private Size _smallChange;
		private bool _track;
		private bool _redraw;
		private bool _useScrollWindow;
		private bool _settingScrollSize;

		private XpTheme _theme;

		//------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Initializes a new instance of a <see cref="ScrollableControl"/> class.
		/// </summary>
		protected ScrollableControl()
		{
			// base setup
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// private stuff
			_redraw = true;
			_track = true;
			_scrollPos = new Point(0, 0);
			_scrollSize = new Size(0, 0);
			_smallChange = new Size(10, 10);
			_userCursor = Cursors.Default;
			_useScrollWindow = true;

			BorderStyle = BorderStyleEnum.Fixed3D;
			ScrollBars = ScrollBars.Both;

			_theme = new XpTheme(this);
		}


		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The automatic delay is zeroed and all entries are removed before disposal, so no
			// pending tooltip outlives the control.
			if (_scrollTip != null)
			{
				_scrollTip.AutomaticDelay = 0;
				_scrollTip.RemoveAll();
				_scrollTip.Dispose();
				_scrollTip = null;
			}

			if (_theme != null)
			{
				// The theme is closed even when not disposing, and it is nulled, so the drawing
				// helpers must not be called afterwards.
				_theme.Close();
				_theme = null;
			}

			base.Dispose(disposing);
		}

		#region ** public properties

		// Gets or sets which scroll bars will appear on the control.
		[C1Category(typeof(Strings), "Layout")]
		[Browsable(true), DefaultValue(ScrollBars.Both)]
		[C1Description(typeof(Strings), "SC.ScrollBars", "Gets or sets which scroll bars should appear on the control.")]
		public ScrollBars ScrollBars
		{
			get { return _scrollBars; }
			set
			{
				_scrollBars = value;
				_sbHorz = _scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.Both;
				_sbVert = _scrollBars == ScrollBars.Vertical || _scrollBars == ScrollBars.Both;

				// Clearing the stored size defeats the no-change early return in ScrollSize, so
				// the ranges are rebuilt with the new set of visible bars.
				Size sz = _scrollSize;
				_scrollSize = Size.Empty;
				ScrollSize = sz;

				Invalidate();
			}
		}

		#endregion

		#endregion

		//------------------------------------------------------------
		#region ** scrollable control interface

		// Gets or sets the virtual size of the control.
		[Browsable(false)]
		internal Size ScrollSize
		{
			get { return _scrollSize; }
			set
			{
				// accumulate size, do not set scrollbars
				if (!_redraw)
				{
					_scrollSize = value;
					return;
				}

				// here we goooo!
				if (value == _scrollSize && ClientSize == _clientSize) return;
				if (_settingScrollSize) return;
				_settingScrollSize = true;

				// empty scrollbars
				SetScrollSize(1, 0, 0);
				SetScrollSize(0, 0, 0);
				Size szCli = ClientSize;

				// loop while sizes change
				for (int i = 0; i < 5; i++)
				{
					// The page is one pixel more than the client extent. For example, with a width
					// of 500 and a client width of 499, the page is 500 and the horizontal bar is
					// not needed.
					SetScrollSize(0, value.Width, szCli.Width + 1);
					SetScrollSize(1, value.Height, szCli.Height + 1);

					if (szCli == ClientSize) break;
					szCli = ClientSize;
				}

				// store things and update
				_scrollSize = value;
				_clientSize = ClientSize;
				SetScrollPosition(_scrollPos);

				_settingScrollSize = false;
			}
		}

		// Gets or sets the size that the control scrolls by in response to small changes
		// (when the user clicks or drags in the arrow areas).
		[Browsable(false)]
		internal Size SmallChange
		{
			get { return _smallChange; }
			set { _smallChange = value; }
		}

		// Gets or sets whether the control scrolls its window contents when the scroll position changes.
		[Browsable(false)]
		internal bool UseScrollWindow
		{
			get { return _useScrollWindow; }
			set { _useScrollWindow = value; }
		}

		// Gets or sets the current scroll position.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description(typeof(Strings), "SC.ScrollPosition", "Gets or sets the current scroll position.")]
		public Point ScrollPosition
		{
			get { return _scrollPos; }
			set { SetScrollPosition(value); }
		}

		private void SetScrollPosition(Point value)
		{
			// accumulate position, do not set scrollbars
			if (!_redraw)
			{
				_scrollPos = value;
				return;
			}

			// set scroll info
			SetScrollPos(0, -value.X);
			SetScrollPos(1, -value.Y);

			// get scroll info
			int px = GetScrollPos(0);
			int py = GetScrollPos(1);

			// validate requested scroll (works around the question mark bug)
			if (!_sbHorz) { px = Math.Min(-value.X, _scrollSize.Width - ClientSize.Width); if (px < 0) px = 0; }
			if (!_sbVert) { py = Math.Min(-value.Y, _scrollSize.Height - ClientSize.Height); if (py < 0) py = 0; }

			// check competion and update
			Point pos = new Point(-px, -py);
			if (pos == _scrollPos) return;

			// store requested deltas
			int dx = pos.X - _scrollPos.X;
			int dy = pos.Y - _scrollPos.Y;

			// get scrollable rectangle (if useful, scroll window)
			Win32.RECT rcScroll = Rectangle.Empty;
			if (_useScrollWindow && BackgroundImage == null)
			{
				rcScroll = BuildScrollableRectangle(dx, dy);
			}
			// Pending paints are flushed before the pixels move; otherwise invalid regions would
			// be shifted along with stale content.
			if (rcScroll.width > 0)
			{
				Update();
			}

			// perform requested scroll
			_scrollPos = pos;
			if (dx != 0) OnScroll(ScrollBars.Horizontal);
			if (dy != 0) OnScroll(ScrollBars.Vertical);

			// let the rect scroll replace invalidate when possible
			if (rcScroll.width > 0)
			{
				Win32.ScrollWindow(Handle, ref rcScroll, dx, dy);
			}
			else
			{
				Invalidate();
			}
		}
		#endregion

		//------------------------------------------------------------
		#region ** public interface

		// Gets or sets whether the control should reflect the tracking state
		// of the vertical scrollbar as the user drags the thumb.
		[Browsable(true), C1Category(typeof(Strings), "Behavior"), DefaultValue(true)]
		[C1Description(typeof(Strings), "SC.ScrollTrack", "Gets or sets whether the control should scroll as the user drags the scrollbar thumb.")]
		public bool ScrollTrack
		{
			get { return _track; }
			set { _track = value; }
		}

		// Gets or sets whether the control should display tooltips as the user
		// scrolls vertically.
		[Browsable(true), C1Category(typeof(Strings), "Behavior"), DefaultValue(false)]
		[C1Description(typeof(Strings), "SC.ScrollTips", "Gets or sets whether the control should display tooltips as the user scrolls vertically.")]
		public bool ScrollTips
		{
			get { return _scrollTip != null && _scrollTip.Active; }
			set
			{
				// The tooltip is created lazily on first enable. Construction failures are
				// swallowed, in which case ScrollTips stays false.
				if (value != ScrollTips)
				{
					if (_scrollTip == null)
					{
						try
						{
							_scrollTip = new ToolTip();
							_scrollTip.ShowAlways = false;
							_scrollTip.Active = value;
							// The tooltip is registered with non-empty text so that it exists on
							// the control. The long initial delay keeps it from appearing on
							// ordinary hovering; it is shown only while the thumb is tracked.
							_scrollTip.SetToolTip(this, " ");
							_scrollTip.InitialDelay = 30000;
						}
						catch { }
					}
					if (_scrollTip != null)
					{
						_scrollTip.Active = value;
					}
				}
			}
		}

		// Gets or sets the tooltip text displayed as the user scrolls vertically.
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description(typeof(Strings), "SC.ScrollTipText", "Gets or sets the tooltip text displayed as the user scrolls vertically.")]
		public string ScrollTipText
		{
			get { return _scrollTip != null ? _scrollTip.GetToolTip(this) : ""; }
			set
			{
				if (value != ScrollTipText && _scrollTip != null)
				{
					_scrollTip.SetToolTip(this, value);
				}
			}
		}
		#endregion

		//------------------------------------------------------------
		#region ** control interface

		// Gets or sets the type of border.
		[C1Category(typeof(Strings), "Appearance")]
		[Browsable(true), DefaultValue(BorderStyleEnum.Fixed3D)]
		[C1Description(typeof(Strings), "SC.BorderStyle", "Gets or sets the type of border around the control.")]
		public BorderStyleEnum BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					UpdateStyles();
				}
			}
		}

		// Gets or sets the mouse cursor.
		[C1Description(typeof(Strings), "Cursor", "Gets or sets the cursor that appears when the mouse moves over the control.")]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set
			{
				// remember user value, then fight for the cursor
				_userCursor = value;
				if (value != base.Cursor)
				{
					base.Cursor = value;
				}
			}
		}
		/// <summary>
		/// This is for internal cursor changes such as hit-test feedback. A null value falls back
		/// to the cursor the user last set.
		/// </summary>
		internal Cursor CursorInternal
		{
			get { return base.Cursor; }
			set
			{
				// only set it to something different from current value
				if (value == null)
				{
					// fall back to the user cursor
					value = _userCursor;
				}
				if (value != base.Cursor)
				{
					base.Cursor = value;
				}
			}
		}
		#endregion

		//------------------------------------------------------------
		#region ** infrastructure

		internal bool RedrawInternal
		{
			get { return _redraw; }
			set
			{
				if (_redraw != value)
				{
					_redraw = value;
					if (_redraw)
					{
						_clientSize = Size.Empty;
						ScrollSize = _scrollSize;
						ScrollPosition = _scrollPos;
						Invalidate();
					}
				}
			}
		}


		protected internal void DrawComboButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			_theme.DrawComboButton(g, rc, bs);
		}
		protected internal void DrawButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			_theme.DrawButton(g, rc, bs);
		}

		protected internal void DrawHeader(Graphics g, Rectangle rc, Brush br, Border3DStyle bs, bool selected)
		{
			_theme.DrawHeader(g, rc, br, bs, selected);
		}
		protected internal void DrawHeader(Graphics g, Rectangle rc, Brush br, bool selected)
		{
			_theme.DrawHeader(g, rc, br, Border3DStyle.Adjust, selected);
		}
		protected internal void DrawHeader(Graphics g, Rectangle rc, Border3DStyle bs, bool selected)
		{
			_theme.DrawHeader(g, rc, null, bs, selected);
		}

		#endregion

		//------------------------------------------------------------
		#region ** overrides

		/// <summary>
		/// Occurs when an IME composition starts in the control.
		/// </summary>
		/// <remarks>
		/// Provided for overriding purpose.
		/// </remarks>
		protected virtual void OnImeStartComposition()
		{
		}
		/// <summary>
		/// Called when the control scrolls.
		/// </summary>
		/// <param name="sb">
		/// A <see cref="System.Windows.Forms.ScrollBars"/> that represents the scrollbar's 
		/// orientation (horizontal or vertical).
		/// </param>
		/// <remarks>
		/// The default implementation invalidates the control.
		/// </remarks>
		protected virtual void OnScroll(ScrollBars sb)
		{
			Invalidate();
		}
		/// <summary>
		/// Occurs before tooltip in scrollbar will show.
		/// </summary>
		/// <param name="newValue">Value of <see cref="int"/></param>
		/// <remarks>
		/// Provided for overriding purpose.
		/// </remarks>
		protected virtual void OnScrollTip(int newValue)
		{
		}

		// Gets the rectangle that will be scrolled horizontally and vertically. 
		[Browsable(false)]
		public virtual Rectangle ScrollableRectangle
		{
			get { return ClientRectangle; }
		}
		// Gets a scrollable rectangle to be used for window scrolling.
		// This rectangle is explained in the Windows API as follows:
		// "The rectangle within which content is scrolled. If this parameter is NULL, 
		// the entire client area is scrolled."
		protected virtual Rectangle BuildScrollableRectangle(int dx, int dy)
		{
			return this.ScrollableRectangle;
		}

		// Overrode to compensate for the space required by the scrollbars when
		// the value is set programmatically (as well as in the Properties window).
		protected override void SetClientSizeCore(int x, int y)
		{
			// prepare for scroll bars
			if (_scrollSize.Width > x)
				y += SystemInformation.HorizontalScrollBarHeight;
			if (_scrollSize.Height > y)
				x += SystemInformation.VerticalScrollBarWidth;

			// use base class to resize to new size
			base.SetClientSizeCore(x, y);
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			// avoid re-scrolling while changing the scroll size
			if (_settingScrollSize) return;

			// adjust scrollbars now
			ScrollSize = _scrollSize;

			// base class
			base.OnSizeChanged(e);
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// standard mouse wheel
			int delta = e.Delta / 120;
			delta *= SystemInformation.MouseWheelScrollLines;

			// turbo if shift is pressed
			if ((ModifierKeys & Keys.Shift) != 0)
			{
				delta *= 10;
			}

			// scroll
			Point pt = ScrollPosition;
			if ((ModifierKeys & Keys.Control) != 0)
			{
				pt.X += delta * _smallChange.Width;
			}
			else
			{
				pt.Y += delta * _smallChange.Height;
			}
			ScrollPosition = pt;
		}
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			get
			{
				CreateParams cp = base.CreateParams;

				// clip children and siblings, then add borders
				cp.Style |= WS_CLIPSIBLINGS | WS_CLIPCHILDREN; 
				switch (_borderStyle)
				{
					case BorderStyleEnum.FixedSingle:
						cp.Style |= (int)Win32.WS_BORDER;
						break;
					case BorderStyleEnum.Fixed3D:
						cp.ExStyle |= (int)Win32.WS_EX_CLIENTEDGE;
						break;
					case BorderStyleEnum.Light3D:
						cp.ExStyle |= (int)Win32.WS_EX_STATICEDGE;
						break;
					default:
						break;
				}
				return cp;
			}
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// IME composition started
				case WM_IME_STARTCOMPOSITION:
					OnImeStartComposition();
					break;
				// get real scroll position
				case Win32.WM_HSCROLL:
				case Win32.WM_VSCROLL:
					HandleScrollMessage(m);
					return;
				case WM_THEMECHANGED:
					// Cached theme handles are released so that they are reopened with the new
					// theme.
					_theme.Close();
					break;
			}

			base.WndProc (ref m);
		}

		// Note: the standard control does some weird things with thumbtrack messages. 
		// For example, if the user closes the control while the scroll thumb is being 
		// tracked, we get an exception.
		private void HandleScrollMessage(Message m)
		{
			int scrollBar = 0;
			int scrollToPixels = 0;
			int pageSizePixels = 0;

			switch (m.Msg)
			{
				case Win32.WM_HSCROLL:
					scrollBar = Win32.SB_HORZ;
					scrollToPixels = _smallChange.Width;
					pageSizePixels = ScrollableRectangle.Width;
					break;
				case Win32.WM_VSCROLL:
					scrollBar = Win32.SB_VERT;
					scrollToPixels = _smallChange.Height;
					pageSizePixels = ScrollableRectangle.Height;
					break;
				default:
					throw new Exception("Unexpected message in scroll routine");
			}

			// get current scroll value
			int cur = GetScrollPos(scrollBar);

			// process request sent as LOWORD of WParam
			switch ((int)m.WParam & 0xffff)
			{
				case Win32.SB_TOP:
					cur = 0;
					break;
				case Win32.SB_BOTTOM:
					// int.MaxValue relies on SetScrollPos clamping it to the end of the range.
					cur = int.MaxValue;
					break;
				case Win32.SB_LINEDOWN:
					cur += scrollToPixels;
					break;
				case Win32.SB_LINEUP:
					cur -= scrollToPixels;
					break;
				case Win32.SB_PAGEDOWN:
					cur += pageSizePixels;
					break;
				case Win32.SB_PAGEUP:
					cur -= pageSizePixels;
					break;
				case Win32.SB_THUMBPOSITION:
					// GetTrackPos is used because the thumb position carried in WParam is only 16
					// bits.
					cur = GetTrackPos(scrollBar);
					break;
				case Win32.SB_THUMBTRACK:
					cur = GetTrackPos(scrollBar);

					// update tooltip if desired
					if (m.Msg == Win32.WM_VSCROLL 
						&& _scrollTip != null && _scrollTip.Active)
					{
						_scrollTip.InitialDelay = 30; // hack to show it right now
						_scrollTip.ReshowDelay = 30000;
						OnScrollTip(cur);
					}

					// With tracking off, the thumb moves but content follows only at
					// SB_THUMBPOSITION.
					if (!_track) return;
					break;
				case Win32.SB_ENDSCROLL:
					if (_scrollTip != null && _scrollTip.Active)
					{
						_scrollTip.InitialDelay = 30000; // hack to hide the tooltip
						// Toggling Active hides a tooltip that is already showing.
						_scrollTip.Active = false;
						_scrollTip.Active = true;
					}
					break;
			}

			// When the scrollbar is already at the value, nothing needs updating.
			if (cur == GetScrollPos(scrollBar)) return;

			SetScrollPos(scrollBar, cur);

			Point newScrollPos = _scrollPos;

			// Only axes that have a bar are read back; the others keep their stored offset.
			if (_sbHorz)
				newScrollPos.X = -GetScrollPos(0);

			if (_sbVert)
				newScrollPos.Y = -GetScrollPos(1);

			ScrollPosition = newScrollPos;
		}
		#endregion

		//------------------------------------------------------------
		#region ** Win32 wrappers

		private int GetScrollSize(int nBar)
		{
			return Win32.GetScrollRange(Handle, nBar);
		}
		private int GetScrollPos(int nBar)
		{
			return Win32.GetScrollPos(Handle, nBar);
		}
		private int GetTrackPos(int nBar)
		{
			return Win32.GetTrackPos(Handle, nBar);
		}
		private int SetScrollPos(int nBar, int pos)
		{
			return Win32.SetScrollPos(Handle, nBar, pos);
		}
		/// <summary>
		/// On an axis whose bar is disabled, the range is forced to zero so the bar is never shown,
		/// whatever the virtual size.
		/// </summary>
		private int SetScrollSize(int nBar, int size, int pageSize)
		{
			if (!_sbHorz && nBar == Win32.SB_HORZ) size = 0;
			if (!_sbVert && nBar == Win32.SB_VERT) size = 0;
			return Win32.SetScrollSize(Handle, nBar, size, pageSize);
		}
		#endregion
	}
}
