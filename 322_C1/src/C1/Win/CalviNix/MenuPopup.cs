using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Framework;
	using C1.Win;
	using System.Runtime.Versioning;

	/// <summary>
	/// Represents the popup window of a menu.
	/// </summary>
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
	public class MenuPopup : System.Windows.Forms.Form
	{
		private bool _horizontal;
		internal const int AnimateVerticalFlag = 4;
		internal const int DefaultSpacing = 3;
		private bool _disposedd;
		private bool _animate;
		private int _animationFlags;
		private bool _withTab = true;
		
		#region Fields
		/// <summary>
		/// Gets or sets a value indicating whether the tab may be shown.
		/// </summary>
		public bool WithTab
		{
			get { return this._withTab; } 
			set { this._withTab = value; }
		}

		/// <summary>
		/// The add-in of the bar shown in the popup.
		/// </summary>
		[System.CLSCompliant(false)] protected BarAddIn _barAddIn;

		/// <summary>
		/// The command link that opened the popup.
		/// </summary>
		[System.CLSCompliant(false)] protected CalviNixLink _parentCommandLink;

		/// <summary>
		/// The form that owns the popup.
		/// </summary>
		[System.CLSCompliant(false)] protected System.Windows.Forms.Form _masterForm;

		/// <summary>
		/// The width of the margins and of the shadow.
		/// </summary>
		[System.CLSCompliant(false)] protected const int _width = 4;

		/// <summary>
		/// The outer bounds of the tab.
		/// </summary>
		[System.CLSCompliant(false)] protected Rectangle _tabOuter;

		/// <summary>
		/// The inner bounds of the tab.
		/// </summary>
		[System.CLSCompliant(false)] protected Rectangle _tabInner;

		/// <summary>
		/// The outer bounds of the drop area.
		/// </summary>
		[System.CLSCompliant(false)] protected Rectangle _dropOuter;

		/// <summary>
		/// The inner bounds of the drop area.
		/// </summary>
		[System.CLSCompliant(false)] protected Rectangle _dropInner;

		/// <summary>
		/// The outline of the popup.
		/// </summary>
		[System.CLSCompliant(false)] protected GraphicsPath _outlinePath;

		private Region _shadowRegion;
		
		/// <summary>
		/// The direction of the tab.
		/// </summary>
		[System.CLSCompliant(false)] protected TabDirEnum _tabDir;

		/// <summary>
		/// Indicates whether the shadow needs to be drawn.
		/// </summary>
		[System.CLSCompliant(false)] protected bool _drawShadow = true;
		
		internal Color shadowColor = Color.FromArgb( 25, 0, 0, 16 );

		private static bool _layeredWindows = true;

		private static Brush _shadowBrush = SystemBrushes.ControlDarkDark;

		private bool _shown;

		private Region _outerRegion;

		private Rectangle m_Area = Rectangle.Empty;
		#endregion
		
		#region Interface
		internal Region OuterRegion
		{ 
			get { return _outerRegion; }
			set { _outerRegion = value; }
		}

		/// <summary>
		/// Creates a new accessibility object for this <see cref="MenuPopup"/>.
		/// </summary>
		/// <returns>A new <see cref="MenuPopupAccessibleObject"/> for the <see cref="MenuPopup"/>.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return _disposedd ? null : new MenuPopupAccessibleObject(this, _barAddIn.Bar);
		}
		
		/// <summary>
		/// Gets a value indicating whether the <b>drop shadow</b> should be drawn.
		/// </summary>
		protected virtual bool DrawShadow
		{
			get { return _drawShadow; }
		}
		
		private bool UseLayeredShadow
		{
			get {
				if ( !_layeredWindows || ((IC1StyledControl)_barAddIn.Bar).StyleDescriptor.BitsPerPixel < 16 ) {
					return false;
				}

				return true;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the <b>tab</b> should be presented 
		/// (like "Start" button in "Windows").
		/// </summary>
		protected virtual bool ShowTab
		{
			get { // if specific renderer
				if ( !((ICalviNixBar)_barAddIn.Bar).Renderer.HasMenuTab() ) {
					return false;
				}

				return _barAddIn.Bar.ParentBar is C1MainMenu || _barAddIn.Bar.ParentBar is C1ToolBar;
			}
		}


		/// <summary>
		/// Gets the starting point of the item.
		/// </summary>
		public Point ItemsOffset
		{
			get { return new Point( _dropInner.X + 2, _dropInner.Y + 2 ); }
		}
		#endregion

		#region Constructors & Disposal
		static MenuPopup()
		{
			_layeredWindows = OSFeature.Feature.IsPresent( OSFeature.LayeredWindows );
		}
		
		/// <summary>
		/// Initializes an instance with the specified parameters.
		/// </summary>
		/// <param name="barAddIn">Reference to the <see cref="BarAddIn"/> object.</param>
		/// <param name="cl">Reference to the <see cref="CalviNixLink"/> object.</param>
		/// <param name="screenPt">Screen position.</param>
		public MenuPopup( BarAddIn barAddIn, CalviNixLink cl, Point screenPt )
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			var host = CalviNixHolder.GetFocusedHolder();
			// Animation settings come only from a focused holder that has no Site, which excludes
			// holders sited on a design surface.
			if ( host != null && host.Site == null ) {
				_animate = host.IsMenuAnimationEnabled;
				_animationFlags = host.MenuAnimationFlags;
			}

			this.BackgroundImage = ((IC1StyledControl)barAddIn.Bar).StyleDescriptor.BackImage;
			this.BackgroundImageLayout = ((IC1StyledControl)barAddIn.Bar).StyleDescriptor.BackImageLayout;
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			_barAddIn = barAddIn;
			_parentCommandLink = cl;

			if ( CalviNixStack.CurrentStack.RootBar != null ) {
				_masterForm = _barAddIn.Bar.MasterForm;
				this.Owner = _masterForm;
				this.Font = ((IC1StyledControl)_barAddIn.Bar).Font;
			}

			// A small starting size; LayoutPopup sets the real bounds immediately after.
			this.ClientSize = new Size( 6, 6 );
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;
			this.BackColor = Color.FromArgb( 158, 175, 161 );
			// The back color doubles as the transparency key, so pixels left in this color,
			// outside the outline, show through.
			this.TransparencyKey = this.BackColor;

			m_Area = CalcScreenArea( screenPt );
			LayoutPopup();
		}


		/// <summary>
		/// Gets a value indicating whether MenuPopup has being closed.
		/// </summary>
		public bool IsClosing
		{
			get { return _disposedd; }
		}

		/// <summary>
		/// Called when menu popup is about to be shown.
		/// </summary>
		public void Show()
		{
			// Animated show: the window is placed and shown without activation first, then
			// AnimateWindow runs for 50 ms with the vertical flag always added to the host's
			// flags.
			if ( _animate ) {	
				Win32.SetWindowPos( Handle, IntPtr.Zero, Location.X, Location.Y, Size.Width, Size.Height, Win32.SWP_NOACTIVATE | Win32.SWP_SHOWWINDOW );
			
				uint flags = (uint) ( _animationFlags | AnimateVerticalFlag );
				Win32.AnimateWindow( Handle, 50, flags );

				this.Visible = true;	
				this.Invalidate( true );
			}
			else {
				if ( !C1.Win.Design.DesignUtil.IsInDesignMode() )
				{
					// make the popup top-most before it is shown without activation
					Win32.SetWindowPos( this.Handle, new IntPtr( -1 ) , this.Left , this.Top , this.Width, this.Height , Win32.SWP_NOACTIVATE );
				}
				Win32.ShowWindow( Handle, Win32.SW_SHOWNOACTIVATE );
			}

			OnInternalShow();
		}
		
		/// <summary>
		/// Called after the popup has been shown.
		/// </summary>
		protected virtual void OnInternalShow() { _shown = true; }

		/// <summary>
		/// Gets the parameters used to create the window.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get {
				var cp = base.CreateParams;
				try {
					OperatingSystem os = System.Environment.OSVersion;
					if (os.Platform == System.PlatformID.Win32NT)
					{
						// Windows 2000 and later
						if(os.Version.Major > 4)
						{
							cp.ExStyle |= (int)Win32.ExWindowStyles.WS_EX_NOACTIVATE  
								// It's needed to correctly handle the situation when 
								// menu appears ON TOP of a file create/save dialog.
								| 0x00000008; // WS_EX_TOPMOST
						}
						else
							cp.ExStyle |= 0x00000008; // WS_EX_TOPMOST
					}
					else 
						cp.ExStyle |= 0x00000008; // WS_EX_TOPMOST
				}
				catch {
				}
				return cp;
			}
		}

		/// <summary>
		/// Create the Window's handle. This is called after the .NET wrapper
		/// for the window has been construct, but before the Windows window
		/// has been bound to the wrapper.
		/// <p/>Overrides Control.CreateHandle.</summary>
		protected override void CreateHandle()
		{
			// Once closing has begun, no new handle is created, so a closing popup cannot be
			// recreated by a late handle access.
			if ( _disposedd ) {
				return;
			}
			base.CreateHandle();

			// The outer region needs the handle-time layout, so it is recomputed right after the
			// handle exists.
			TransparentBorders();
		}
		#endregion

		#region Implementation

		#region Overrides

		/// <summary>
		/// Marks the popup as closing and raises the Closing event.
		/// </summary>
		/// <param name="e">A CancelEventArgs that contains the event data.</param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The flag is set before Closing is raised, so IsClosing is already true for handlers
			// and for accessibility requests during close.
			_disposedd = true;

			base.OnClosing(e);
		}

		/// <summary>
		/// Raises the Closed event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnClosed( EventArgs e )
		{
			// Item states are reset so no item of this menu still looks hot or pressed if the menu
			// is shown again.
			_barAddIn.Bar.VisibleLinks.ClearLinkState();

			if ( _parentCommandLink != null )
			{
				CalviNixMenu mi = _parentCommandLink.Command as CalviNixMenu;
				if ( mi != null )
				{
					mi.RaiseClosed();
				}
			}
			if ( _parentCommandLink != null && ( _parentCommandLink.Bar is C1MainMenu || _parentCommandLink.Bar is C1ToolBar ) ) {
				// The opening item on a main menu or toolbar is repainted so it leaves the Open
				// look drawn while the popup was up.
				_parentCommandLink.Bar.Invalidate( _parentCommandLink.Bounds );
			}
			base.OnClosed( e );
		}
		
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Message Handling
		/// <summary>
		/// Processes windows messages.
		/// </summary>
		/// <param name="m">Windows Message</param>
		protected override void WndProc(ref Message m)
		{
			switch ( m.Msg )
			{
				case Win32.WM_ACTIVATE :
					if ( _masterForm != null ) {
						// A nonzero activation state keeps the owner, or its MDI parent, drawn
						// with an active caption while the popup has activation.
						if ( ( (int)(IntPtr)m.WParam & 0x1111 ) != 0 ) {
							if ( _masterForm.IsMdiChild && _masterForm.MdiParent != null ) {
								Win32.SendMessage( _masterForm.MdiParent.Handle, Win32.WM_NCACTIVATE, 1 , 0 );
							}
							else {
								Win32.SendMessage( _masterForm.Handle, Win32.WM_NCACTIVATE, 1, 0 );
							}
						}
						else if ( _masterForm.IsMdiChild && _masterForm.MdiParent != null ) {
							// On deactivation of an MDI child's popup, a non-client mouse-down
							// message is sent to the MDI parent, and the message is not passed to
							// the base handler.
							Win32.SendMessage( _masterForm.MdiParent.Handle, 0xA1 /* WM_NCLBUTTONDOWN */, 1, 0 );
							return;
						}
					}
					base.WndProc(ref m);
					return;
				case Win32.WM_MOUSEACTIVATE:
					// Clicks on the popup must not take activation from the owner form; the menu
					// logic handles the mouse input instead.
					m.Result = (IntPtr)Win32.MA_NOACTIVATE;
					break;
				// Background erasing is skipped; OnPaint fills the whole outline.
				case Win32.WM_ERASEBKGND :
					// let's not erase now to avoid unnecessary flicker
					return;
				default : 
					base.WndProc(ref m);
					break;
			}
		}

		#endregion

		#region Overrides of Control
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Paint"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"></see> that contains the event data. </param>
		protected override void OnPaint(PaintEventArgs e)
		{
			bool done = false;
			var dbi = new DrawBarEventArgs( e.Graphics, Rectangle.Empty, _outlinePath, done );
			_barAddIn.Bar.OnDrawBar( _barAddIn.Bar, dbi );
			done = dbi.Done;

			if (!done)
			{
				((ICalviNixBar)_barAddIn.Bar).Renderer.FillMenuBarRegion( (CalviNixMenu)_barAddIn.Bar, e.Graphics, _outlinePath );
			}

			base.OnPaint( e );

			// draw "active" item background/border here 
			if ( _tabInner.Size != Size.Empty ) { // strange MS throws exception when drawing images with Size.Empty
				// get void space between parent bar and menu popup 
				Point delta = _parentCommandLink.Bounds.Location;
				Point correction = this.PointToClient( ((IC1StyledControl)_barAddIn.Bar.ParentBar).Control.PointToScreen( delta ) );

				// render state should be set manually to OPEN
				e.Graphics.TranslateTransform( correction.X - delta.X , correction.Y - delta.Y );
				_parentCommandLink.SetState( ItemStateEnum.Open );
				_barAddIn.Bar.ParentBar.BarAddIn.DrawItem( _parentCommandLink, e.Graphics );
				// The reverse translation restores the transform for the border and items drawn
				// after it.
				e.Graphics.TranslateTransform( delta.X - correction.X , delta.Y - correction.Y );
			}


			((ICalviNixBar)_barAddIn.Bar).Renderer.DrawMenuBarBorder( (CalviNixMenu)_barAddIn.Bar, e.Graphics, _dropInner, _outlinePath );

			_barAddIn.OnPaint( e );

			// The shadow is painted only after Show has run, so it matches the final bounds.
			if ( ((ICalviNixBar)_barAddIn.Bar).Renderer.HasMenuShadow() && _shown ) {
				PaintShadow( e.Graphics );
			}
		}

		/// <summary>
		/// Raises the <see cref="E:Deactivate"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
		protected override void OnDeactivate( EventArgs e )
		{
			base.OnDeactivate( e );

			// Deactivation closes every menu unless the mouse is over a bar on the command stack,
			// which means focus moved to another menu of the same chain.
			if ( !CalviNixStack.CurrentStack.ChangingActiveState && !CalviNixStack.CurrentStack.IsEmpty ) {
				Point p = Control.MousePosition;
				foreach ( IBarInternal bar in CalviNixStack.CurrentStack ) {
					if ( bar.ContainsScreenPoint( p ) ) {
						return;
					}
				}
				BarAddIn.PopDownAll( true );
			}
		}

		/// <summary>
		/// Method called during <b>KeyDown</b> events in CalviNix.
		/// </summary>
		/// <param name="e">KeyEventArgs that provides data for the event.</param>
		protected override void OnKeyDown( KeyEventArgs e ) { e.Handled = false; }
	
		/// <summary>
		/// Method called during <b>MouseEnter</b> events in CalviNix.
		/// </summary>
		/// <param name="e">EventArgs that provides data for the event.</param>
		protected override void OnMouseEnter( EventArgs e )
		{
			 _barAddIn.OnMouseEnter( e );
			base.OnMouseEnter( e );
		}
		
		/// <summary>
		/// Method called during <b>MouseMove</b> events in CalviNix.
		/// </summary>
		/// <param name="e">MouseEventArgs that provides data for the event.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			 _barAddIn.OnMouseMove( e );
			base.OnMouseMove( e );
		}

		/// <summary>
		/// Method called during <b>MouseHover</b> events in CalviNix.
		/// </summary>
		/// <param name="e">EventArgs that provides data for the event.</param>
		protected override void OnMouseHover(EventArgs e)
		{
			 _barAddIn.OnMouseHover( e );
			base.OnMouseHover( e );
		}
	
		/// <summary>
		/// Method called during <b>MouseDown</b> events in CalviNix.
		/// </summary>
		/// <param name="e">MouseEventArgs that provides data for the event.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if ( !this.DesignMode )
			{
				 _barAddIn.OnMouseDown( e );
				base.OnMouseDown( e );
			}
			else
			{
				// Raise mouse down on designer 
				if ( CalviNix.BarDesignerHelper != null )
					CalviNix.BarDesignerHelper.HandleBarMouseDown( _barAddIn.Bar, e );
			}
		}

		/// <summary>
		/// Method called during MouseWheel events in CalviNix.
		/// </summary>
		/// <param name="e">MouseEventArgs that provides data for the event.</param>
		protected override void OnMouseWheel( MouseEventArgs e )
		{
			 _barAddIn.OnMouseWheel( e );
			base.OnMouseWheel( e );
		}

		/// <summary>
		/// Method called during MouseUp events in CalviNix.
		/// </summary>
		/// <param name="e">MouseEventArgs that provides data for the event.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if ( !this.DesignMode )
			{
				 _barAddIn.OnMouseUp( e );
				base.OnMouseUp( e );
			}
		}

		/// <summary>
		/// Method called during MouseLeave events in CalviNix.
		/// </summary>
		/// <param name="e">EventArgs that provides data for the event.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			_barAddIn.OnMouseLeave( e );

 			base.OnMouseLeave( e );
		}
		#endregion

		#region Private parts
		internal void LayoutPopup()
		{
			Rectangle a = Rectangle.Empty;
 
			using( var b = Graphics.FromHwnd( IntPtr.Zero ) ) {
				a.Size = ((MenuCommandAddIn)_barAddIn).CalcRequiredSize( b, _horizontal, m_Area );
			}

			// if drop has some content then we have to apply margins
			if ( a.Height > 0 )
			{
				a.Width += _width;
				a.Height += _width;
			}

			// Get the working area of the screen.
			var s = Screen.GetWorkingArea( m_Area.Location );

			Point point = Point.Empty;

			// if the parent bar is a MenuBar or the commandbar renderer has a menu tab (in XP Renderer)
			bool menutab = ((ICalviNixBar)_barAddIn.Bar).Renderer.HasMenuTab() ;
			
			if ( this._horizontal ) {
				int offsetY = menutab ? -1 : 1;

				if ( _barAddIn.Bar.ParentBar is C1MainMenu || _barAddIn.Bar.ParentBar is C1ToolBar ) {
					// for MenuBar/ToolBar
					if ( _horizontal )
					{
						bool putbelow = true;

						// if it too big to below then show it above
						// but only then when it fits into desktop otherwise 
						//that's ok to show popup to bottom (unconditionally)
						if ( ( m_Area.Bottom + a.Height ) > s.Bottom ) { 
							putbelow = false;
						}
						// When the popup fits neither above nor below, it is put below anyway and
						// may run off the bottom of the screen.
						if ( !putbelow && ( m_Area.Top - a.Height ) < s.Top ) {
							putbelow = true;
						}

						// show popup below the item
						if ( putbelow ) {
							// The offset is relative to the item's screen area; m_Area.Height puts
							// the popup just under the item, and offsetY is -1 with a menu tab, so
							// the two overlap by one pixel and the seam is hidden.
							point.Y = m_Area.Height + offsetY;
						}
						else {
							// Above the item the popup's whole height is subtracted, so its bottom
							// edge meets the item's top, shifted by the same offsetY.
							point.Y = -a.Height - offsetY;
						}

					}

				} 
				else { // bar is a commandbar
					if ( ( m_Area.Bottom + a.Height ) <= s.Bottom ) {
						point.Y = m_Area.Height + offsetY;
					}
					else {
						point.Y = -a.Height - offsetY;
					}
				}

				if ( _barAddIn.Bar.RightToLeft == RightToLeft.No ) {
					// Left-to-right horizontal menus stay aligned with the item's left edge unless
					// they would cross the working area's right edge. Example: right 1000, item
					// left 900, width 150, margin 4 gives min(0, 1000-900-150-4) = -54, so the
					// popup moves 54 pixels left.
					point.X = Math.Min( 0, s.Right - m_Area.Left - a.Width - _width );
				}
				else {
					if ( ( m_Area.Left - a.Width ) + m_Area.Width < s.Left ) {
						point.X += s.Left - m_Area.Left;	
					}
					else {
						point.X += -a.Width + m_Area.Width;	
					}
				}
			}
			else
			{
				if ( _barAddIn.Bar.RightToLeft == RightToLeft.No ) {
					if ( m_Area.Right + a.Width <= s.Right ) {
						point.X = m_Area.Width - 1;
					}
					else {
						point.X = -a.Width + 1;
					}
				}
				else {
					if ( s.Left + a.Width < m_Area.Left ) {
					    point.X = - a.Width + 1;
					}
					else {
						point.X = m_Area.Width - 1;
					}
				}
				// Vertical placement: the popup's top starts level with the item and is moved up
				// only when its bottom would pass the working area's bottom; Math.Min keeps the
				// offset at zero or below. Example: item top 700, height 200, margin 4, screen
				// bottom 800 gives min(0, 800-700-200-4) = -104.
				point.Y = Math.Min( 0 , s.Bottom - m_Area.Top - a.Height - _width + 0 );

				if ( !menutab && ( _barAddIn.Bar.ParentBar is CalviNixMenu ) &&
					( m_Area.Right + a.Width <= s.Right ) ) {
					point.X -= _width;
				}
			}

			a.Location = m_Area.Location;
			a.X += point.X;
			a.Y += point.Y;

			var formNp = Rectangle.Empty;

			if ( this.ShowTab && _withTab ) {
                // show tab to the command item and bar surface

				// to avoid of weird reflection effect (WindowsXP renderer)
				formNp.X = Math.Min( m_Area.X, a.X );
				formNp.Y = Math.Min( m_Area.Y, a.Y );
				formNp.Width = Math.Max( m_Area.Right, a.Right ) - formNp.X;
				formNp.Height = Math.Max( m_Area.Bottom, a.Bottom ) - formNp.Y;

				// tab
				_tabInner = Rectangle.Empty;
				_tabInner.Size = m_Area.Size;
				// Inside that union the tab sits at the origin unless the drop extends left of or
				// above the item; then the tab is shifted by that amount. Example: point.Y = -120
				// gives _tabInner.Y = 120.
				_tabInner.X = Math.Max( 0, -point.X );
				_tabInner.Y = Math.Max( 0, -point.Y );

				// drop
				_dropInner = new Rectangle( _tabInner.Location, a.Size );
				_dropInner.X += point.X;
				_dropInner.Y += point.Y;

				// When the item starts closer than two pixels to the left edge of a screen at X =
				// 0, the drop and the window are widened so the drop starts two pixels in from the
				// item's left.
				if ( m_Area.X < 2 && s.X == 0 ) {
					_dropInner.X += 2 - m_Area.X;
					formNp.Width += 2 - m_Area.X;
				}

				if ( _horizontal ) {
					// The tab direction follows from the placement: a drop below the item gives a
					// tab on top, and a drop to the item's right gives a tab on the left.
					_tabDir = point.Y >= 0 ? TabDirEnum.TabOnTop : TabDirEnum.TabOnBottom;
				}
				else {
					_tabDir = point.X >= 0 ? TabDirEnum.TabOnLeft : TabDirEnum.TabOnRight;
				}
			}
			else {
				formNp = a;

				// tab tracker
				_tabInner = Rectangle.Empty;

				// drop
				_dropInner = new Rectangle( Point.Empty, a.Size );

				// none
				_tabDir = TabDirEnum.None;
			}

			_tabOuter = _tabInner;
			_dropOuter = _dropInner;

			// Without a layered shadow window the shadow is drawn inside this form, so the form
			// grows by the shadow width on the right and bottom.
			if ( !UseLayeredShadow && DrawShadow ) {
				formNp.Width += _width;
				formNp.Height += _width;
			}

			// A change of bounds makes the shadow be drawn again; PaintShadow clears the flag
			// after attaching a layered shadow, so it is attached only once per layout.
			if ( !Bounds.Equals( formNp ) ) {
				_drawShadow = true;
			}


			// The outline and the outer region must be rebuilt before Bounds is set, because the
			// paint raised by the resize reads them.
			PrepareOutlinePath();
			if ( IsHandleCreated ) {
				this.TransparentBorders();
			}
			this.Bounds = formNp;
		}

		internal void ResetLayout()
		{
			_drawShadow = true;

			// Raises SizeChanged, which detaches any layered shadow built for the old shape,
			// before the tab is removed.
			base.OnSizeChanged( EventArgs.Empty );
			_withTab = false;
			_tabInner = Rectangle.Empty;
			_tabDir = TabDirEnum.None;
			_tabOuter = _tabInner;
			this.PrepareOutlinePath();
			this.TransparentBorders();
			this.Invalidate();
		}

		Rectangle CalcScreenArea( Point a )
		{
			Rectangle ra = Rectangle.Empty;

			if ( _barAddIn.Bar.ParentBar != null ) {
				_horizontal = _barAddIn.Bar.ParentBar.BarAddIn.Horizontal;
			}
			else {
				_horizontal = true;
			}

			Rectangle r = _parentCommandLink != null ? _parentCommandLink.Bounds : Rectangle.Empty;

			// If bar command item has some delimiter it calls for popup offset too
			if ( _parentCommandLink != null && _parentCommandLink.Delimiter ) {
				int dw = ((ICalviNixBar)_barAddIn.Bar).Renderer.GetDelimiterWidth(_barAddIn.Bar);
				if ( _horizontal ) {
					r.X += dw;
					r.Width -= dw;
				}
				else {
					r.Y += dw;
					r.Height -= dw;

				}
			}

			// Gets a point in screen coordinates.
			if ( _barAddIn.Bar.ParentBar is C1MainMenu ) {
				ra.Size = new Size( r.Width, r.Height - 1);
				ra.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen( r.Location );
			}
			else if ( _barAddIn.Bar.ParentBar is C1ToolBar ) {
				ra.Size = new Size( r.Width - (_horizontal ? 0 : 1),r.Height - (_horizontal ? 1 : -1));
				ra.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen( r.Location );
			}
			else if ( _barAddIn.Bar.ParentBar != null && _barAddIn.Bar.ParentBar.MenuForm != null ) {
				ra = _barAddIn.Bar.ParentBar.MenuForm.RectangleToScreen( r );
				ra.Inflate( 2, 0 );
			}
			else {
				ra.Size = Size.Empty;
				ra.Location = _parentCommandLink != null ? r.Location : a;
			}

			return ra;
		}

		/// <summary>
		/// The shadow is the region shifted by DefaultSpacing (3) down and to the right, kept only
		/// where it overlaps the shifted copy and outside the original, leaving an L-shaped band
		/// along the right and bottom edges.
		/// </summary>
		private static Region CreateShadowZone( Region r )
		{
			var shadow = r.Clone();
			var clone = shadow.Clone();
			clone.Translate( DefaultSpacing, DefaultSpacing );
			shadow.Intersect( clone );
			clone.Dispose();

			shadow.Translate( DefaultSpacing, DefaultSpacing );
			shadow.Exclude( r );
			return shadow;
		}

		private void TransparentBorders()
		{
			Region rw;

			int radius = (_barAddIn.Bar as CalviNixMenu).Corners;
			if ( radius > 0 ) {
				rw = new Region( C1.Framework.DrawUtil.CreateRoundedRect( this._dropOuter, (Corners) radius ) );
			}
			else {
				rw = new Region( this._dropOuter );
			}

			// union cells
			rw.Union( this._tabOuter );

			// union shadow
			if ( !UseLayeredShadow && DrawShadow ) {
				_shadowRegion = CreateShadowZone( rw );
				rw.Union( _shadowRegion );
			}
			OuterRegion = rw;
		}

		private void PaintShadow( Graphics e )
		{
			if ( DrawShadow ) {
				if ( UseLayeredShadow ) {
					PopupShadow.Attach( this, radius: (_barAddIn.Bar as CalviNixMenu).Corners );
					_drawShadow = false;
				}
				else {
					FillShadow( e );
				}
			}
		}

		private void FillShadow( Graphics e )
		{
			e.FillRegion( _shadowBrush , _shadowRegion );
		}

		private void PrepareOutlinePath()
		{
			_outlinePath = new GraphicsPath();
			System.Drawing.Point[] p = null;

			switch( _tabDir ) {
				case TabDirEnum.None:
					p = new System.Drawing.Point [ 4 ];
					p[0] = _dropInner.Location;
					p[1] = p[ 0 ];
					p[1].X += _dropInner.Width - 1;
					p[2] = p[ 1 ];
					p[2].Y += _dropInner.Height - 1;
					p[3] = p[ 2 ];
					p[3].X = p[ 0 ].X;
					break;
				case TabDirEnum.TabOnTop :
					p = new System.Drawing.Point [ 8 ];
					p[ 0 ] = _tabInner.Location;
					p[ 1 ] = new System.Drawing.Point( _tabInner.Right - 1, _tabInner.Y ); 
					p[ 2 ] = new System.Drawing.Point( _tabInner.Right - 1, _dropInner.Y ); 
					p[ 3 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Y ); 
					p[ 4 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Bottom - 1 );
					p[ 5 ] = new System.Drawing.Point( _dropInner.X, _dropInner.Bottom - 1 );
					p[ 6 ] = _dropInner.Location;
					p[ 7 ] = new System.Drawing.Point( _tabInner.X, _tabInner.Bottom - 1 ); 

					break;
				case TabDirEnum.TabOnBottom :
					p = new System.Drawing.Point [ 8 ];
					p[ 0 ] = new System.Drawing.Point( _tabInner.X, _dropInner.Bottom - 1 ); 
					p[ 1 ] = new System.Drawing.Point( _dropInner.X, _dropInner.Bottom - 1 );
					p[ 2 ] = _dropInner.Location;
					p[ 3 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Y ); 
					p[ 4 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Bottom - 1 );
					p[ 5 ] = new System.Drawing.Point( _tabInner.Right - 1, _dropInner.Bottom - 1 ); 
					p[ 6 ] = new System.Drawing.Point( _tabInner.Right - 1, _tabInner.Bottom - 1 ); 
					p[ 7 ] = new System.Drawing.Point( _tabInner.X, _tabInner.Bottom - 1 ); 

					break;
				case TabDirEnum.TabOnLeft :
					p = new System.Drawing.Point [ 8 ];
					p[ 0 ] = _tabInner.Location;
					p[ 1 ] = new System.Drawing.Point( _dropInner.X, _tabInner.Y ); 
					p[ 2 ] = _dropInner.Location; ;
					p[ 3 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Y ); 
					p[ 4 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Bottom - 1 );
					p[ 5 ] = new System.Drawing.Point( _dropInner.X, _dropInner.Bottom - 1 ); 
					p[ 6 ] = new System.Drawing.Point( _dropInner.X, _tabInner.Bottom - 1 ); 
					p[ 7 ] = new System.Drawing.Point( _tabInner.X, _tabInner.Bottom - 1 );

					break;
				case TabDirEnum.TabOnRight :
					p = new System.Drawing.Point [ 8 ];
					p[ 0 ] = new System.Drawing.Point( _dropInner.Right - 1, _tabInner.Y ); 
					p[ 1 ] = new System.Drawing.Point( _tabInner.Right - 1, _tabInner.Y ); 
					p[ 2 ] = new System.Drawing.Point( _tabInner.Right - 1, _tabInner.Bottom - 1 ); 
					p[ 3 ] = new System.Drawing.Point( _dropInner.Right - 1, _tabInner.Bottom - 1 ); 
					p[ 4 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Bottom - 1 );
					p[ 5 ] = new System.Drawing.Point( _dropInner.X, _dropInner.Bottom - 1 ); 
					p[ 6 ] = _dropInner.Location;  
					p[ 7 ] = new System.Drawing.Point( _dropInner.Right - 1, _dropInner.Y ); 
					break;
				default:
					return;
			}

			int radius = (_barAddIn.Bar as CalviNixMenu).Corners;
			if ( p.Length == 4 && radius > 0 ) {
				// Rounded menus use a rectangle built from p[2]'s coordinates as its width and
				// height; this equals the drop size only when the drop starts at the origin, as in
				// the no-tab layout.
				_outlinePath = C1.Framework.DrawUtil.CreateRoundedRect( new Rectangle( p[ 0 ].X, p[ 0 ].Y, p[ 2 ].X, p[ 2 ].Y ), (Corners) radius );
			}
			else {
				_outlinePath.AddLines( p );
			}
			_outlinePath.CloseFigure();
		}
		#endregion

		#endregion

		#region Types
		/// <summary>
		/// Defines the tab direction.
		/// </summary>
		protected enum TabDirEnum
		{
			/// <summary>
			/// No tab.
			/// </summary>
			None,
			/// <summary>
			/// The tab is on the top.
			/// </summary>
			TabOnTop,
			/// <summary>
			/// The tab is on the bottom.
			/// </summary>
			TabOnBottom,
			/// <summary>
			/// The tab is on the left.
			/// </summary>
			TabOnLeft,
			/// <summary>
			/// The tab is on the right.
			/// </summary>
			TabOnRight
		}
		#endregion
	}
}

#region Speed Shadow
internal class PopupShadow : System.Windows.Forms.NativeWindow
{ 
#region Creation
	public static void Attach( Form f, int radius )
	{
		var guardian = new PopupShadow( f, radius );
	}

	private PopupShadow( Form f, int radius )
	{
		_radius = radius;

		m_Form = f;
		// Any resize or close of the popup removes the shadow, because its bitmap fits only the
		// old shape.
		m_Form.Closed += new System.EventHandler( Detach );
		m_Form.SizeChanged += new System.EventHandler( Detach );

		// The shadow window starts one pixel above and left of the popup and is four pixels wider
		// and taller, with room for the offset shadow copies.
		m_Rect = new Rectangle( m_Form.Left - 1, m_Form.Top - 1, m_Form.Width + 4, m_Form.Height + 4 );

		CreateParams cp = new CreateParams();
		cp.Parent = m_Form.Handle;
		cp.X = m_Rect.X;
		cp.Y = m_Rect.Y;
		cp.Width = m_Rect.Width;
		cp.Height = m_Rect.Height;

		cp.Style = unchecked( ( int ) 0x80000000 ); // WS_POPUP
		cp.ExStyle = 0x8000000 | 0x80000 | 0x80 | 0x8; // WS_EX_NOACTIVATE | WS_EX_LAYERED | WS_EX_TOOLWINDOW | WS_EX_TOPMOST

		this.CreateHandle( cp );

		Win32.ShowWindow( this.Handle, Win32.SW_SHOWNOACTIVATE );

		Draw();
	}

	
	private void Detach( object sender, EventArgs e )
	{
		m_Form.Closed -= new System.EventHandler( Detach );
		m_Form.SizeChanged -= new System.EventHandler( Detach );

		m_Form = null;
		Win32.ShowWindow( this.Handle, Win32.SW_HIDE );
		
		this.DestroyHandle();
	}
	#endregion

	private Region GetShadowRegion( int off )
	{
		Region region = ((C1.Win.CalviNix.MenuPopup)m_Form).OuterRegion.Clone();
		Region intersection = region.Clone();
		intersection.Translate( 3, 3 );
		region.Intersect( intersection );
		intersection.Dispose();

		// The clone is shifted by three pixels first and intersected, then shifted by off and the
		// popup's own region removed, so only the band beyond the popup's edge is filled.
		region.Translate( off, off );
		region.Exclude( ((C1.Win.CalviNix.MenuPopup)m_Form).OuterRegion );
		return region;
	}

	private Rectangle m_Rect = Rectangle.Empty;

	private void Draw()
	{
		Bitmap bmp = new Bitmap( m_Rect.Width, m_Rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
		Graphics gr = System.Drawing.Graphics.FromImage( bmp );
		SolidBrush b = new SolidBrush( ( m_Form as MenuPopup ).shadowColor );

		// Offset copies are filled from radius+1 down to 0 with a translucent color; overlapping
		// bands add up, so the shadow is darkest near the edge.
		for( int i = _radius + 1; i >= 0; i-- )
		{
			using ( Region rgn = this.GetShadowRegion( i ) )
			{
				gr.FillRegion( b, rgn );
			}
		}
		b.Dispose();

		IntPtr  ScreenDc = Win32.GetDC( IntPtr.Zero );
		IntPtr  MemoryDc = Win32.CreateCompatibleDC( ScreenDc );
		IntPtr  Bitmap = bmp.GetHbitmap( Color.FromArgb( 0 ) );
		IntPtr  OldBitmap = Win32.SelectObject( MemoryDc, Bitmap );

		Win32.SIZE pptSize;
		pptSize.cx = m_Rect.Width;
		pptSize.cy = m_Rect.Height;

		// Upper-left corner of the layered window
		Win32.POINT ptPos;
		ptPos.x = m_Rect.Left;
		ptPos.y = m_Rect.Top;

		// Source point in the bitmap
		Win32.POINT ptSrc;
		ptSrc.x = 0;
		ptSrc.y = 0;

		// Make window alpha
		Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
		blend.BlendOp = Win32.AC_SRC_OVER;
		blend.BlendFlags = 0;
		// Per-pixel alpha from the 32-bit bitmap does the blending; the constant alpha is full so
		// it adds no fading.
		blend.SourceConstantAlpha = 255;
		blend.AlphaFormat = Win32.AC_SRC_ALPHA;

		// Stick the bitmap
		Win32.UpdateLayeredWindow( this.Handle, ScreenDc, ref ptPos, ref pptSize, MemoryDc, ref ptSrc, 0, ref blend, Win32.ULW_ALPHA );
		// Clean up
		Win32.SelectObject( MemoryDc, OldBitmap );
		Win32.ReleaseDC( IntPtr.Zero, ScreenDc );
		Win32.DeleteObject( Bitmap );
		Win32.DeleteDC( MemoryDc );

		bmp.Dispose();
		gr.Dispose();
	}

	#region WndProc
	protected override void WndProc(ref Message m)
	{
		switch ( m.Msg )
		{
			case Win32.WM_ERASEBKGND:
				break;
			case Win32.WM_MOUSEACTIVATE:
				// Clicks on the shadow do not activate it and are discarded rather than passed
				// through.
				m.Result = ( IntPtr )Win32.MA_NOACTIVATEANDEAT;
				break;
			default:
				base.WndProc(ref m);
				break;
		}
	}
#endregion

	int _radius;
	private System.Windows.Forms.Form m_Form;
}
#endregion
