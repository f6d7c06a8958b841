/*
 * Hosts a tree of Element objects inside a scrollable WinForms control and routes painting, hit
 * testing, keyboard, mouse, focus and validation to those elements. A private HostedElement root
 * holds the single public Element. The fields _eFocus, _eCapture, _eHover and _eEnter track the
 * elements that have focus, mouse capture, the raw mouse position and the nearest enabled element
 * under the mouse; all four are reset whenever Element is replaced. When the root reports a scroll
 * origin, painting splits into up to four areas: a fixed corner, a top band, a left band and a
 * scrolled body. Each paint lays out the tree, recomputes hover, renders the areas and then
 * reconciles child controls hosted by elements. Tooltip text comes from IToolTipElement ancestors
 * of the hovered element and is shown through an external or lazily created internal tooltip.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.Localization;

namespace C1.Framework
{
	/// <summary>
	/// A control whose content is one Element tree; every element-level interaction flows through
	/// the overrides below rather than through child controls.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	[ToolboxItem( false )]
	public class XView : ScrollableControl
	{
		/// <summary>
		/// Root panel whose only child is the public Element; it also acts as the ISite for the
		/// tree.
		/// </summary>
		private HostedElement	_eHosted;
		/// <summary>
		/// Element with keyboard focus; normally changed only through Focus(Element), except where
		/// a disconnected element is dropped in OnGotFocus and OnPaint.
		/// </summary>
		private Element			_eFocus;
		/// <summary>
		/// Element that received mouse down; it gets the move and up events until OnMouseUp or
		/// OnMouseLeave clears it.
		/// </summary>
		private Element			_eCapture;
		/// <summary>
		/// The captured element, or else the nearest enabled ancestor of the hovered element; it
		/// drives OnMouseEnter and OnMouseLeave and the cursor.
		/// </summary>
		private Element			_eEnter;
		/// <summary>
		/// Raw hit-test result under the mouse, which may be disabled; it drives hover events and
		/// tooltip text.
		/// </summary>
		private Element			_eHover;
		/// <summary>
		/// Pairs OnMouseEnter with OnMouseLeave; CheckHover hit tests only while this is true, so
		/// hover is cleared after the mouse leaves.
		/// </summary>
		private bool			_mouseEntered;
		private bool			_handleElementFocus;
		private AutoSizeElement	_autoSize;
		private bool			_showFocus;
		private SmoothingMode	_smoothingMode;
		private TextRenderingHint	_textRenderingHint;
		/// <summary>
		/// UTC ticks of the last cancelled validation; Focus(Element) refuses to move focus for
		/// 1,000,000 ticks (0.1 second) after it.
		/// </summary>
		private long			_lastFaultTick;
		/// <summary>
		/// Nesting depth of BeginUpdate; Invalidate(Element) does nothing while it is positive.
		/// </summary>
		private int				_updating;
		private C1SuperTooltipBase	_toolTipInt; // internal tooltip
		private C1SuperTooltipBase	_toolTipExt; // external tooltip
		private bool			_showTooltips;
		/// <summary>
		/// True while an element's Validating or Validated handler runs, so that a focus change
		/// requested from inside that handler is refused rather than starting validation again.
		/// </summary>
		private bool			_inValidate;

		//-----------------------------------------------------------------------
		#region ** object model

		public XView()
		{
			// Created first because the Element getter and setter read through the hosted root.
			_eHosted = new HostedElement( this );
			// default behavior
			ShowFocusRectangle = true;
		}

		[DefaultValue(null)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public Element Element
		{
			get { return _eHosted.Element; }
			set 
			{
				// Only a real change does anything; the tracked elements are cleared because they
				// belong to the replaced tree.
				if ( _eHosted.Element != value )
				{
					_eHosted.Width = -1;
					_eHosted.Element = value;

					// The old hovered element is not left marked hot after it leaves the view.
					if ( _eHover != null && _eHover.IsHot )
						_eHover.IsHot = false;

					// The old focused element is dropped without validation or OnLostFocus.
					_eCapture = null;
					_eEnter = null;
					_eHover = null;
					_eFocus = null;
			
					// With a null value nothing is sized, scrolled or repainted here.
					if ( value != null )
					{
						UpdateElementBounds();

						// update cursor
						UpdateCursor();

						// reset scroll
						ScrollPosition = Point.Empty;

						Invalidate();
					}
				}
			}
		}

		[DefaultValue(AutoSizeElement.None)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public AutoSizeElement AutoSizeElement
		{
			get { return _autoSize; }
			set 
			{ 
				// Autosize is applied at once; OnPaint applies it again on every paint.
				if ( _autoSize != value )
				{
					_autoSize = value;
					UpdateElementBounds();
				}
			}
		}

		[DefaultValue(true)]
		internal bool ShowFocusRectangle
		{
			get { return _showFocus; }
			set
			{
				// Only the focused element's area needs repainting, because the focus rectangle is
				// drawn there.
				if ( _showFocus != value )
				{
					_showFocus = value;
					if ( _eFocus != null )
						Invalidate( _eFocus );
				}
			}
		}

		/// <summary>
		/// Read by CreateGraphics and OnPaint only; changing it does not repaint.
		/// </summary>
		[DefaultValue(SmoothingMode.Default)]
		protected SmoothingMode SmoothingMode
		{
			get { return this._smoothingMode; }
			set { this._smoothingMode = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TextRenderingHint TextRenderingHint 
		{
			get { return this._textRenderingHint; }
			set { this._textRenderingHint = value; }
		}

		#endregion

		// utility function substituting Graphics.CreateGraphics to initialize
		// graphics appropriately
		public Graphics CreateGraphics()
		{
			// Control.CreateGraphics is not virtual, so this hides it; callers holding a plain
			// Control reference get a Graphics without these settings. The caller disposes the
			// result.
			Graphics g = base.CreateGraphics();
			g.SmoothingMode = this.SmoothingMode;
			g.TextRenderingHint = this.TextRenderingHint;
			return g;
		}

		#region override Invalidate()

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void Invalidate( Element e )
		{
			// Null elements, an empty view and updates inside BeginUpdate are ignored; EndUpdate
			// repaints everything once the depth returns to zero.
			if ( e != null && Element != null && _updating <= 0	)
			{
				// many elements have dynamic areas (overlays, popups, etc)
				// we have to invalidate whole control in that case
				if ( e.IsDirty )
				{
					Invalidate();
					return;
				}

				// Client coordinates after scrolling, clipped to the scrollable area when the
				// element lies in it.
				Rectangle r = GetBounds( e );

				// count in that element shadow might be blured
				if ( e.RenderStyle.HasShadow() )
				{
					// A blurred shadow extends past the bounds; for example, 10,10,50x20
					// invalidates 10,10,54x24.
					r.Width += 4;
					r.Height += 4;
				}

				base.Invalidate( r );
			}
		}

		/// <summary>
		/// Calls must be paired; only the outermost EndUpdate repaints.
		/// </summary>
		protected void BeginUpdate()
		{
			_updating++;
		}
		protected void EndUpdate()
		{
			_updating--;
			if ( _updating == 0 )
				Invalidate();
		}

		#endregion

		#region measurement, hit testing, etc

		public Rectangle GetBounds( Element e )
		{
			// Full element bounds in client coordinates, without content-area reduction or
			// clipping.
			return GetBounds( e, false, false );
		}

		public Rectangle GetBounds( Element e, bool contentArea, bool clip )
		{
			// Bounds relative to the whole element tree, then shifted by scrolling below.
			Rectangle r = e.GetBounds( null, contentArea, clip );
			
			Point scrollPosition = ScrollPosition;
			// In right-to-left scrolling the X position is mirrored; for example, ScrollPosition.X
			// = -30, client width 300 and element width 500 give 30 + (300 - 500) = -170.
			if ( IsRtlScroll )
			{
				scrollPosition = new Point(-ScrollPosition.X + ( ClientSize.Width - this.Element.Width ), ScrollPosition.Y );
			}

			// account for scroll
			if ( scrollPosition != Point.Empty )
			{
				// The origin is the size of the fixed header area at the top left of the root
				// element.
				Point origin = GetScrollOrigin();

				// Only rectangles that extend past the origin move on that axis; with origin.X =
				// 40 and scroll X -20, a rectangle spanning 50..90 moves to 30..70, while one
				// spanning 0..30 stays fixed.
				if ( r.Right > origin.X )
					r.X += scrollPosition.X;
				if ( r.Bottom > origin.Y )
					r.Y += scrollPosition.Y;

				// clip scrollable area
				if ( GetIsScrollable( e ) )
				{
					// The visible scrolled body runs from the origin to the scroll size, shifted
					// by the scroll position; intersecting with it cuts off any part scrolled
					// under the headers.
					Rectangle rScroll = new Rectangle(
						origin,
						ScrollSize
						);
					rScroll.Height -= origin.Y;
					rScroll.Width -= origin.X;
					rScroll.Offset( scrollPosition );

					r.Intersect( rScroll );
				}
			}

			return r;
		}

		internal bool GetIsScrollable( Element e )
		{
			// An element counts as scrollable only when the root has a non-empty origin and the
			// element's top-left corner lies at or past it on both axes; with no origin this is
			// always false.
			bool scrollable = false;

			Element rootElement = this.Element;
			if ( rootElement != null )
			{
				Point origin = rootElement.GetScrollOrigin();

				if ( origin != Point.Empty )
				{
					Rectangle r = e.GetBounds( rootElement );

					scrollable = 
						r.X >= origin.X &&
						r.Y >= origin.Y
						;
				}
			}

			return scrollable;
		}

		#endregion

		#region focus management

		#region public methods

		public bool Focus( Element e )
		{
			// A null value clears element focus; any other value is replaced by its nearest
			// focusable ancestor. The method returns false when the request is refused, and true
			// otherwise, including when nothing changes.
			if ( e != null )
			{
				// asking to focus invalid or invisible element
				if ( !e.IsEnabled || !e.IsVisible )
					return false;

				// find focusable parent
				while ( e != null && !e.Focusable )
					e = e.Parent;

				// nothing to focus
				if ( e == null )
					return false;
			}

			if ( e != _eFocus )
			{
				Element oldElement = _eFocus;

				// validate current focus element only when value has changed
				if ( oldElement != null )
				{
					// don't validate while validating, nor again within small interval of time after validation error
					if ( _inValidate || ( ! oldElement.Validated &&
						DateTime.UtcNow.Ticks - _lastFaultTick < 1000000 ) )
					{
						// Focus is pushed back into the old element's hosted control so the user
						// stays on the input that failed validation.
						Control c = oldElement.HostedControl;
						if ( c != null && c.Parent != null && c.CanFocus )
							c.Focus();
						return false;
					}

					// Marked valid before its handlers run; a cancellation below resets it, and
					// HandleTabKey reads the flag to detect cancellation.
					oldElement.Validated = true;
					CancelEventArgs ce = new CancelEventArgs();
					// The try/finally clears the guard even when a handler throws.
					_inValidate = true;
					try
                    {
						oldElement.OnValidating( ce );
					}
					finally
					{
						_inValidate = false;
					}

					// validation cancelled, don't lose focus
					if ( ce.Cancel )
					{
						// Remembering the failure makes the next 0.1 second of focus requests
						// bounce back to this element.
						oldElement.Validated = false;
						_lastFaultTick = DateTime.UtcNow.Ticks;
						return false;
					}

					_inValidate = true;
					try
					{
					oldElement.OnValidated( EventArgs.Empty );
					}
					finally
					{
						_inValidate = false;
					}

					// proceed only if element did not changed in the meantime
					if ( oldElement == _eFocus )
					{
						// OnLostFocus is raised only after validation succeeded, and the repaint
						// removes the focus rectangle.
						oldElement.OnLostFocus( EventArgs.Empty );
						Invalidate( oldElement );
					}
				}

				// proceed only if element did not changed in the meantime
				if ( oldElement == _eFocus )
				{
					// Assigned before the control takes focus, so the OnGotFocus override sees the
					// new element.
					_eFocus = e;
			
					// not interested in getting focus?
					if ( e != null )
					{
						// Turned off so the OnGotFocus override does not pick or notify an element
						// while the control itself takes focus; it is restored right after.
						bool bOldHandleFocus = HandleElementFocus;
						HandleElementFocus = false;

						// the whole point is to get focus so 
						// _eFocus changes from OnGotFocus
						Focus();

						// restore back
						HandleElementFocus = bOldHandleFocus;

						// Handlers that ran while the control took focus may have cleared the
						// element again.
						if ( _eFocus != null )
						{
							_eFocus.OnGotFocus( EventArgs.Empty );
							Invalidate( _eFocus );
						}
					}
				}
			}

			return true;
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public Element FocusedElement
		{
			get { return _eFocus; }
		}


		#endregion

		#region coordinates translation
		public Element HitTest()
		{
			// Uses the current mouse position, which is why OnClick and OnDoubleClick hit test
			// through this overload.
			Point pt = PointToClient( Control.MousePosition );
			return HitTest( pt );
		}

		public Element HitTest( Point pt )
		{
			// Inverse of GetBounds: a client point becomes a point relative to the tree. With
			// origin (40,20) and scroll (-30,-50), (100,100) maps to (130,150), and (10,100) maps
			// to (10,150).
			if ( Element == null )
				return null;

			Point scrollPosition = ScrollPosition;
			if ( IsRtlScroll )
			{
				scrollPosition = new Point(-ScrollPosition.X + ( ClientSize.Width - this.Element.Width ), ScrollPosition.Y );
			}

			Point origin = GetScrollOrigin();

			// Offset point to
			if (origin != Point.Empty)
			{
				if (pt.X > origin.X)
					pt.Offset(-scrollPosition.X, 0);
				if (pt.Y > origin.Y)
					pt.Offset(0, -scrollPosition.Y);
			}
			else
				pt.Offset(-scrollPosition.X, -scrollPosition.Y);

			return Element.HitTest( pt );
		}

		public void ScrollIntoView( Element e )
		{
			if ( e != null )
			{
				// Uses scrolled client bounds, which is the coordinate space the rectangle
				// overload expects.
				Rectangle r = GetBounds( e );
				ScrollIntoView( r );
			}
		}

		public void ScrollIntoView( Point pt )
		{
			// An empty-size rectangle at (0,0) equals Rectangle.Empty, so header handling is
			// skipped for that point.
			Rectangle r = new Rectangle( pt, Size.Empty );
			ScrollIntoView( r );
		}
	
		public void ScrollIntoView( Rectangle r )
		{
			if ( this.Element == null )
				return;

			// The rectangle is in client coordinates; the smallest shift that brings it into the
			// window is added to the scroll position.
			Rectangle rWindow = ClientRectangle;
			bool needV = true;
			bool needH = true;

			// account for fixed (and scrollable) headers
			Point origin = GetScrollOrigin();
			if ( origin != Point.Empty && r != Rectangle.Empty )
			{
				// is vertical origin in the way?
				if ( r.Bottom > origin.Y || r.Top < origin.Y )
				{
					rWindow.Y = origin.Y;
					rWindow.Height -= origin.Y;
				}
				else
					needV = false;

				// is horizontal origin in the way?
				if ( r.Right > origin.X || r.Left < origin.X )
				{
					rWindow.X = origin.X;
					rWindow.Width -= origin.X;
				}
				else
					needH = false;
			}

			Point delta = Point.Empty;

			// check if bottom edge is beyond window top
			if ( needV )
			{
				// For example, window bottom 200 and r spanning 180..230 give delta.Y = -30; the
				// top check then sees 150, which is still inside.
				if ( r.Bottom > rWindow.Bottom )
					delta.Y = rWindow.Bottom - r.Bottom;

				// check if top edge is above window
				if ( r.Top + delta.Y < rWindow.Top )
					delta.Y = rWindow.Top - r.Top;
			}

			if ( needH )
			{
				// In right-to-left scrolling delta.X uses the opposite sign, matching the mirrored
				// scroll position.
				if ( IsRtlScroll )
				{
					// check if right edge is above window
					if ( r.Left < rWindow.Left )
						delta.X = r.Left - rWindow.Left;

					// check if left edge is out of window
					if ( r.Right - delta.X > rWindow.Right )
						delta.X = r.Right - rWindow.Right;
				}
				else
				{
					// check if right edge is out of window
					if ( r.Right > rWindow.Right )
						delta.X = rWindow.Right - r.Right;

					// check if left edge is above window
					if ( r.Left + delta.X < rWindow.Left )
						delta.X = rWindow.Left - r.Left;
				}
			}

			if ( delta != Point.Empty )
			{
				// The delta is relative; adding the current position gives the new absolute scroll
				// position.
				delta.Offset( ScrollPosition.X, ScrollPosition.Y );
				ScrollPosition = delta;
			}
		}

		#endregion
		
		#endregion

		#region Tooltips support

		[C1Category(typeof(C1.Win.Strings), "Behavior")]
		[C1Description(typeof(C1.Win.Strings), "XView.SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips for inner elements.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(TooltipConverter))]
		public C1SuperTooltipBase SuperTooltip
		{
			get
			{
				return this._toolTipExt;
			}
			set
			{ 
				// A null value falls back to the internal tooltip, and reading InnerTooltip
				// creates that internal tooltip if it does not exist yet.
				if (this._toolTipExt != value)
				{ //set if changed
					C1SuperTooltipBase old = this._toolTipExt != null ? this._toolTipExt : this.InnerTooltip;
					this._toolTipExt = value;
					C1SuperTooltipBase newTooltip = this._toolTipExt != null ? this._toolTipExt : this.InnerTooltip;
					if (this.ShowToolTips)
					{ //attach/detach new one
						// The view moves from the old tooltip to the new one only while tooltips
						// are shown.
						old.MoveXViewTo(this, newTooltip);
					}
					this.ResubscribeTooltip(old, newTooltip);
				}
			}
		}

		/// <summary>
		/// A hook for derived classes, called on every change of SuperTooltip whether or not
		/// tooltips are shown; the base does nothing.
		/// </summary>
		protected virtual void ResubscribeTooltip(C1SuperTooltipBase oldTooltip, C1SuperTooltipBase newTooltip)
		{
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected C1SuperTooltipBase InnerTooltip
		{
			get 
			{
				// Created on first read and disposed with the control through DisposeInnerTooltip.
				if (this._toolTipInt == null)
				{
					this._toolTipInt = new C1SuperTooltipBase();
					this._toolTipInt.RoundedCorners = true;
					this._toolTipInt.BackgroundGradient = BackgroundGradient.Automatic;
				}
				return this._toolTipInt;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1SuperTooltipBase EffectiveTooltip
		{
			get
			{
				// The external tooltip wins whenever one is set.
				if(_toolTipExt == null)
					return InnerTooltip;
				return _toolTipExt;
			}
		}

		[Browsable(false)]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowToolTips
		{
			get
			{
				return this._showTooltips;
			}
			set
			{
				if (this._showTooltips != value)
				{
					this._showTooltips = value;
					// Turning tooltips off detaches whichever tooltip is active; turning them on
					// only sets the flag, and UpdateToolTip assigns text on the next hover change.
					if (!value)
						if (_toolTipExt != null)
							_toolTipExt.DetachFromXView(this);
						else if(_toolTipInt != null)
							_toolTipInt.DetachFromXView(this);
				}
			}
		}

		// wrapper methods around supertooltip to involve it as internal tooltip component in the element design
		public void SetToolTip(Control control, string text)
		{
			// These wrappers always use the internal tooltip, even when an external one is set.
			this.InnerTooltip.SetToolTipInt(control, text);
		}

		public string GetToolTip(Control control)
		{
			return this.InnerTooltip.GetToolTipInt(control);
		}
	 
		// tooltips support
		public void UpdateToolTip()
		{
			// Reads the field rather than InnerTooltip, so no internal tooltip is created unless
			// there is text to show.
			C1SuperTooltipBase currentTooltip = this._toolTipExt != null ? this._toolTipExt : this._toolTipInt;
			
			if (this.ShowToolTips)
			{ 
				//1.obtain text for the target element under mouse
				if (currentTooltip == null || !currentTooltip.TrackingMode)
				{ // change settings only if there's no other controls currently
					string tooltipText = string.Empty;
					// Walks up from the hovered element to the first IToolTipElement with
					// non-empty text; for example, a caption without a tip inside a button with
					// one shows the button's tip.
					for (Element e = _eHover; e != null; e = e.Parent)
					{
						IToolTipElement tt = e as IToolTipElement;
						if (tt != null)
						{
							tooltipText = tt.ToolTipText;
							if (tooltipText != null && tooltipText.Length > 0)
								break;
						}
					}
					// When no ancestor supplies text, the last value read may be null; it is
					// normalised to an empty string.
					if (tooltipText == null)
						tooltipText = string.Empty;

					//2.show tooltip

					string s = currentTooltip != null ? currentTooltip.GetToolTipInt(this) : string.Empty;
					// Text is set only when it differs from the current text, so unchanged text is
					// not set again on every hover change.
					if (tooltipText != s)
					{
						if (currentTooltip == null)
							currentTooltip = this.InnerTooltip;
						currentTooltip.SetToolTipInt(this, tooltipText);
					}
				}
			}
		}

		public void HideToolTip()
		{
			// Hides the tooltip without creating an internal one.
			C1SuperTooltipBase currentTooltip = this._toolTipExt != null ? this._toolTipExt : this._toolTipInt;
			if (currentTooltip != null)
			{
				currentTooltip.Hide();
			}
		}

		private void DisposeInnerTooltip()
		{
			if (_toolTipInt != null)
			{
				// After this the field is null, so a later read of InnerTooltip would create a new
				// instance.
				_toolTipInt.RemoveAll();
				_toolTipInt.Dispose();
				_toolTipInt = null;
			}
		}

		#region TooltipConverter
		/// <summary>
		/// Lets the designer pick a C1SuperTooltipBase component for SuperTooltip and expand its
		/// properties in place.
		/// </summary>
		internal class TooltipConverter : ComponentConverter
		{
			public TooltipConverter() : base(typeof(C1SuperTooltipBase))
			{
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

		}
		#endregion //TooltipConverter
	
		#endregion

		#region RTL mode
		internal virtual System.Collections.ICollection Components
		{
			get
			{
				// The base exposes no components; derived views may override this.
				return null;
			}
		}
		#endregion

		/////////////////////////////////////////////////////////////////////////

		#region implementation

		private Point GetScrollOrigin()
		{
			// An empty origin means there are no fixed headers.
			return ( Element == null ) ? Point.Empty : 
				Element.GetScrollOrigin();
		}

		internal void UpdateHostedControls()
		{
			// Runs after each paint. Controls tagged with a ControlHostElement are removed when
			// their element is gone, and visible ones are checked against the clipped visible
			// area.
			ControlCollection coll = Controls;
			// After RemoveAt, i is decremented so the control that shifts into slot i is not
			// skipped.
			for ( int i = 0; i < coll.Count; i++ )
			{
				Control c = coll[ i ];
				ControlHostElement e = c.Tag as ControlHostElement;

				// Element owning control is currently updating FIX #B329
				// hosted control may be not invalidated yet
				// Font change from MapPanel to control editor results in clipped control editor
				if (e != null && !e.SettingFont )
				{
					// The element's current control may differ from the child found in the
					// collection; removal still uses index i.
					c = e.Control;

					// the element is gone?
					if ( c == null || !e.IsVisible || e.HostControl != this )
					{
						coll.RemoveAt( i );
						i--;
						continue;
					}

					// hide or show control
					if ( c.Visible )
					{
						// intersect its rectangle with all the parents
						Rectangle rClip = GetBounds( e, true, true );
						// The content rectangle is translated into each ancestor's coordinates and
						// cut by that ancestor's bounds, stopping at the top-level control.
						for ( Control p = this; p.Parent != null; p = p.Parent )
						{
							Rectangle r = p.Bounds;
							
							// Need to offset child bounds to exclude caption if
							// hosted in form FIX #B273
							if ( p is Form && ( p as Form ).IsMdiChild )
							{
								// The difference between bounds height and client height is taken
								// off the top of an MDI child, so a control under the caption
								// counts as hidden.
								int offsetY = p.Bounds.Height - p.ClientRectangle.Height;
								r.Y += offsetY;
								r.Height -= offsetY;
							}

							rClip.Offset( r.X, r.Y );
							rClip.Intersect( r );
						}

						// control is hidden
						if ( rClip.Width < 2 || rClip.Height < 2 )
						{
							// A hidden control without focus is removed outright.
							if ( !c.ContainsFocus )
							{
								coll.RemoveAt( i );
								i--;
							}
							// 19108 - edit control is still focused and cell is disappeared
							// lose focus at least
							else if ( !e.HiddenFocus )
							{
								// A focused control stays in the collection but is moved to a
								// zero-size rectangle far from the client area; HiddenFocus makes
								// this happen once.
								c.Bounds = new Rectangle( -32000, -32000, 0, 0 );
								e.HiddenFocus = true;
							}
						}
					}
				}
			}
		}

		private void CleanHostedControls()
		{
			// A lighter pass run on every invalidation and on handle destruction; it removes
			// controls tagged with an Element that is not visible or is hosted by another control.
			for ( int i = 0; i < Controls.Count; i++ )
			{
				Element e = Controls[ i ].Tag as Element;
				if ( e != null )
				{
					// control hosting element may be removed
					if ( ! e.Visible || e.HostControl != this )
					{
						Controls.RemoveAt( i );
						i--;
					}
				}
			}
		}

		#region disposing

		protected override void Dispose( bool disposing )
		{
			// The internal tooltip is released after the base control, and only for an explicit
			// Dispose.
			base.Dispose( disposing );

			if ( disposing )
			{
				// release all resources here
				DisposeInnerTooltip();
			}
		}

		#endregion

		#region HostedElement

		/// <summary>
		/// The tree root: BasePanel holds the public element as its only child, and the ISite
		/// members report the host control as the component, no design mode, no name and no
		/// services.
		/// </summary>
		private class HostedElement : BasePanel, ISite, IServiceProvider
		{
			private Control _host;
			public HostedElement( Control host )
			{
				_host = host;
			}

			public Element Element
			{
				get 
				{
					// The public element is simply the first child.
					return HasChildren ?
						Children[ 0 ] :
						null;
				}
				set
				{
					if ( value != Element )
					{
						// Clearing first means that setting null leaves the panel empty.
						Children.Clear();
						if ( value != null )
							Children.Add( value );
					}
				}
			}

			#region ISite

			#region ISite Members

			public IComponent Component
			{
				get { return _host; }
			}

			public IContainer Container
			{
				get { return _host.Container; }
			}

			public bool DesignMode
			{
				get { return false; }
			}

			public string Name
			{
				get { return null; }
				set 
				{ 
					// not implemented 
				}
			}

			#endregion

			#endregion

			#region IServiceProvider

			#region IServiceProvider Members

			public object GetService( Type serviceType )
			{
				return null;
			}

			#endregion

			#endregion
		} // class HostedElement

		#endregion

		#endregion

		//-----------------------------------------------------------------------

		#region object model

		#region behavior

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public bool HandleElementFocus
		{
			// When true, the view moves focus between elements on Tab and arrows and picks an
			// element when it gains focus; Focus(Element) and OnMouseDown turn it off while they
			// focus the control.
			get { return _handleElementFocus; }
			set { _handleElementFocus = value; }
		}
		#endregion

		#endregion

		#region manage input

		#region public methods

		protected override bool IsInputKey( Keys keyData )
		{
			// Keys are offered first to an XViewHost parent, then the element-focus rules below
			// apply.
			XViewHost viewHost = Parent as XViewHost;
			if ( viewHost != null && viewHost.IsInputKeyHost( keyData ) )
				return true;

			if ( ! HandleElementFocus )
				return keyData != Keys.Tab && keyData != ( Keys.Tab | Keys.Shift );

			if ( FocusedElement != null && FocusedElement.IsInputKey( keyData ) )
				return true;

			switch ( keyData )
			{
				// Checking these keys moves focus as a side effect; returning false lets normal
				// dialog processing handle the key when nothing moved.
				case Keys.Tab:
				case Keys.Down:
					return HandleTabKey( true );
				case Keys.Up:
				case Keys.Tab | Keys.Shift:
					return HandleTabKey( false );
				default:
					return base.IsInputKey( keyData );
			}
		}

		// search for the next element
		protected internal virtual Element GetNextElement( Element e, 
			bool forward, bool tabStopOnly, bool nested, bool wrap ) 
		{
			// Searches the siblings of e. Forward with nested and wrap set and siblings [A,B,C],
			// where e is B, the order is B's subtree, then C, then A. Backward mirrors this, and e
			// itself is never returned.
			Element ret = null;

			if ( e != null && e.Parent != null && e.Parent.HasChildren )
			{
				ElementList list = e.Parent.Children;
				int iStart = list.IndexOf( e );

				if ( forward )
				{
					if ( nested && e.HasChildren )
						ret = GetNextElement( e.Children, 0, e.Children.Count - 1, tabStopOnly, nested );

					if ( ret == null )
						ret = GetNextElement( list, iStart + 1, list.Count - 1, tabStopOnly, nested );

					if ( ret == null & wrap )
						ret = GetNextElement( list, 0, iStart - 1, tabStopOnly, nested );
				}
				else
				{
					if ( nested && e.HasChildren )
						ret = GetPreviousElement( e.Children, e.Children.Count - 1, 0, tabStopOnly, nested);

					if ( ret == null )
						ret = GetPreviousElement( list, iStart - 1, 0, tabStopOnly, nested );

					if ( ret == null & wrap )
						ret = GetPreviousElement( list, list.Count -1 , iStart + 1, tabStopOnly, nested );
				}
			}

			return ret;
		}

		private static Element GetNextElement( ElementList children, int start, int end, bool tabStopOnly, bool nested )
		{
			// Depth first: each element is tested before its own children.
			for ( int i = start; i <= end; i++ )
			{
				Element e = children[ i ];
				if ( e != null )
				{
					if ( e.Visible && e.Enabled && e.Focusable && ( !tabStopOnly || e.GetFlags( Element.ElementFlags.TabStop ) ) )
						return e;

					if ( nested && e.HasChildren )
					{
						e = GetNextElement( e.Children, 0, e.Children.Count - 1, tabStopOnly, true );
						if ( e != null )
							return e;
					}
				}
			}

			return null;
		}
		
		private static Element GetPreviousElement( ElementList children, int start, int end, bool tabStopOnly, bool nested )
		{
			// Same rules in reverse index order; an element is still tested before its children.
			for ( int i = start; i >= end; i-- )
			{
				Element e = children[ i ];
				if ( e != null )
				{
					if ( e.Visible && e.Enabled && e.Focusable && ( !tabStopOnly || e.GetFlags( Element.ElementFlags.TabStop ) ) )
						return e;

					if ( nested && e.HasChildren )
					{
						e = GetPreviousElement( e.Children, e.Children.Count - 1, 0, tabStopOnly, true );
						if ( e != null )
							return e;
					}
				}
			}

			return null;
		}

		private bool HandleTabKey( bool forward )
		{
			Element e = this.FocusedElement;

			if ( e != null )
			{
				// First try the next tab-stop sibling without wrapping.
				Element ret = GetNextElement( e, forward, true, false, false );
				if ( ret != null )
				{
					ret.Focus();
					return true;
				}

				// we're at the beginning or end of this window
				Control old, parent = Parent;
				
				if ( parent != null )
				{
					// Reset so the checks below can tell whether validation during the move was
					// cancelled; Focus(Element) sets it back to false on cancel.
					e.Validated = true;
					
					// ignore host control
					old = this;

					//Advance to each successive parent in tree to find next
					//available control on the tab sequence.
                    while ( parent.Parent != null && !( parent is Form ) )
					{
						// Intermediate containers are searched without wrapping; success counts
						// only if focus really left the previous container or validation kept it
						// in place.
						if ( parent.SelectNextControl( old, forward, true, true, false ) )
						{
							// focus has moved on
							if ( !old.ContainsFocus || !e.Validated )
								return true;
						}

						old = parent;
						parent = parent.Parent;
					}

					// At the form or top-level control the search wraps.
					if ( parent.SelectNextControl( old, forward, true, true, true ) )
					{
						// focus has moved on
						if ( !old.ContainsFocus || !e.Validated )
							return true;
					}

					Form form = parent as Form;
					if ( form != null )
					{
						if ( form.IsMdiChild || form.ParentForm == null )
						{
							// MDI children and top-level forms search from the start of their tab
							// order.
							if ( form.SelectNextControl( null, forward, true, true, false ) )
							{
								// focus has moved out of XView
								if ( !ContainsFocus || !e.Validated )
									return true;
							}
						}
					}
				}

				// we're at the beginning or end of this control
				ret = GetNextElement( e, forward, true, false, true );
				if ( ret != null )
				{
					// validate will happen anyway
					ret.Focus();
					return true;
				}
			}

			return false;
		}

		public virtual bool IsInputKey( Control ctl, Keys keyData )
		{
			// The control argument is ignored; the decision is the same as for the view itself.
			return IsInputKey( keyData );
		}

		#endregion

		#region managing focus, keys, mouse

		protected override void OnGotFocus(EventArgs e)
		{
			if (this.IsDisposed)
				return;

			if ( HandleElementFocus )
			{
				// find element to focus
				if ( _eFocus == null && Element != null && Element.HasChildren )
				{
					// in the direction where user is pressing tab
					bool forward = ( ModifierKeys & Keys.Shift ) == 0;
					ElementList list = Element.Children;

					Element e = forward ? list[ 0 ] : list[ list.Count - 1 ];
					e = GetNextElement( e, forward, true, true, false );
					if ( e != null )
						Focus( e );
				}
				else if ( _eFocus != null )
				{
					// FocusedElement might become disconnected since last focus message
					if ( ! _eFocus.IsVisible || _eFocus.HostControl == null )
					{
						// Clearing the field first means Focus(null) finds no change, so the stale
						// element gets no validation or OnLostFocus.
						_eFocus = null;
						Focus( null );
					}
					else
					{
						// The focused element is notified again each time the control regains
						// focus.
						_eFocus.OnGotFocus( e );
						if ( _eFocus != null )
							Invalidate( _eFocus );
					}
				}		
			}

			base.OnGotFocus (e);
		}

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the view validates the focused element and raises its OnLostFocus through
			// Focus(Element).
			Focus( null );
			base.OnLeave (e);
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			Element eFocus = FocusedElement;


			if ( eFocus != null )
			{
				// already pending validation
				if ( ! eFocus.Validated )
				{
					// A previous cancellation is still pending, so the control also refuses to
					// lose focus.
					e.Cancel = true;
				}
				else
				{
					// check if custom validation is hooked up to focused element
					bool oldInterval = this._inValidate;
					// The previous guard value is restored, not false, because this can run inside
					// the validation done by Focus(Element).
					this._inValidate = true;
					try
					{
						eFocus.OnValidating( e );
					}
					finally
					{
						this._inValidate = oldInterval;
					}
			}
			}
			base.OnValidating (e);
		}

		protected override void OnValidated(EventArgs e)
		{
			Element eFocus = FocusedElement;
			if ( eFocus != null )
			{
				bool oldInterval = this._inValidate;
				this._inValidate = true;
				try
				{
					eFocus.OnValidated( e );
				}
				finally
				{
					this._inValidate = oldInterval;
				}
			}
			base.OnValidated (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if ( _eFocus != null )
			{
				// A handler may dispose the view, so it is checked before touching Element; a
				// dirty tree repaints the whole control, and base handling runs only if the
				// element did not handle the key.
				_eFocus.OnKeyDown( e );

				if (this.IsDisposed)
					return;

				if ( Element.IsDirty )
					Invalidate();
			}

			if ( ! e.Handled )
				base.OnKeyDown( e );
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if ( _eFocus != null )
			{
				_eFocus.OnKeyUp( e );

				if (this.IsDisposed)
					return;

				if ( Element.IsDirty )
					Invalidate();
			}

			if ( ! e.Handled )
				base.OnKeyUp( e );
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if ( _eFocus != null )
			{
				_eFocus.OnKeyPress( e );

				if (this.IsDisposed)
					return;

				if ( Element.IsDirty )
					Invalidate();
			}

			if ( ! e.Handled )
				base.OnKeyPress( e );
		}

		protected override void OnMouseWheel( MouseEventArgs e)
		{
			// The event bubbles from the hit element to its ancestors until one returns true;
			// marking it handled stops the base from scrolling.
			Element eHit = HitTest( e.Location );

			if ( eHit != null && eHit.IsEnabled )
			{
				// look for element capable of handling mouse wheel
				while ( eHit != null )
				{
					if ( eHit.Enabled && eHit.OnMouseWheel( e ) )
					{
						HandledMouseEventArgs ee = e as HandledMouseEventArgs;
						if ( ee != null )
							ee.Handled = true;
						return;
					}

					eHit = eHit.Parent;
				}
			}

			base.OnMouseWheel (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.IsDisposed)
				return;

			// A captured element receives all moves, even outside its bounds.
			Element eHit = _eCapture != null ? _eCapture : HitTest( e.Location );

			if ( eHit != null && eHit.IsEnabled )
			{
				eHit.OnMouseMove( e );

				if ( Element.IsDirty )
					Invalidate();
			}

			// Hover is recomputed after the element reacts to the move.
			CheckHover();

			base.OnMouseMove (e);
		}

		protected override void OnClick(EventArgs e)
		{
			// WinForms raises Click before MouseUp, so capture is still set here; the click counts
			// only if the mouse is still over the captured element.
			if ( _eCapture != null )
			{
				Element eHit = HitTest();

				// generate click on mouse up over the same element
				if ( eHit != null && eHit == _eCapture && eHit.IsEnabled )
				{
					eHit.OnClick( e );

					if (this.IsDisposed)
						return;

					if ( Element.IsDirty )
						Invalidate();
				}
			}

			base.OnClick (e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			// A double click needs no capture and goes to whatever is under the mouse now.
			Element eHit = HitTest();

			if ( eHit != null && eHit.IsEnabled )
			{
				eHit.OnDoubleClick( e );

				if (this.IsDisposed)
					return;

				if ( Element.IsDirty )
					Invalidate();
			}
			
			base.OnDoubleClick (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A new press is ignored while an element is still captured.
			Element eHit = HitTest( e.Location );

			// capture only when mouse down goes over the element
			if ( eHit != null && _eCapture == null )
			{
				if ( eHit.IsEnabled )
				{
					bool bSelectable = GetStyle( ControlStyles.Selectable );
					if ( bSelectable && ! ContainsFocus && ! DesignMode )
					{
						// Records whether the button is physically down before focusing, because
						// focus handlers may run long enough for it to be released.
						bool bHandlePress = false;

						// stay where we are if mouse button is still over
						if ( ( e.Button == MouseButtons.Left && ( MouseButtons & MouseButtons.Left ) == MouseButtons.Left ) ||
							( e.Button == MouseButtons.Right && ( MouseButtons & MouseButtons.Right ) == MouseButtons.Right ) )
						{
							bHandlePress = true;
						}

						bool bOldHandleFocus = HandleElementFocus;
						HandleElementFocus = false;

						// the whole point is to get focus
						Focus();

						// restore back
						HandleElementFocus = bOldHandleFocus;

						if ( bHandlePress )
						{
							if ( ( e.Button == MouseButtons.Left && ( MouseButtons & MouseButtons.Left) != MouseButtons.Left ) ||
								( e.Button == MouseButtons.Right && ( MouseButtons & MouseButtons.Right) != MouseButtons.Right ) )
							{
								// The button was released while focus moved, so the press is
								// dropped entirely, base handling included.
								return;
							}
						}
					}

					_eCapture = eHit;

					// explicitely remove element focus if needed
					Focus( bSelectable ? _eCapture : null );

					// Focus handlers may have cleared the capture.
					if ( _eCapture != null )
					{
						_eCapture.OnMouseDown( e );

						if (this.IsDisposed)
							return;

						if ( Element.IsDirty )
							Invalidate();
					}
				}
				else
				{
					// element needs right click event
					_eCapture = eHit;
					if ( e.Button == MouseButtons.Right )
						eHit.OnMouseDown( e );
				}
			}

			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Element eHit = ( _eCapture != null ) ? _eCapture : HitTest( e.Location );
			if ( eHit != null )
			{
				if ( eHit.IsEnabled )
				{
					eHit.OnMouseUp( e );

					if (this.IsDisposed)
						return;

					if ( this.Element.IsDirty )
						Invalidate();
				}
				// Right click over disabled elements is allowed
				else if ( e.Button == MouseButtons.Right )
				{
					// A disabled element receives right-button up; after a left press it gets
					// OnMouseLostCapture instead.
					eHit.OnMouseUp( e );
				}
				// Left button should be removed from disabled element if it previously was captured
				else if ( e.Button == MouseButtons.Left )
				{
					eHit.OnMouseLostCapture( e );

					if (this.IsDisposed)
						return;

					if ( this.Element.IsDirty )
						Invalidate();
				}
			}

			// Once capture is cleared, _eEnter is no longer pinned, so hover is recomputed.
			_eCapture = null;
			CheckHover();

			base.OnMouseUp (e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if ( ! _mouseEntered )
			{
				_mouseEntered = true;
				CheckHover();
				base.OnMouseEnter (e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Derived views can report the mouse as still inside, and the leave is then ignored;
			// the base always treats the mouse as outside.
			if (_mouseEntered && !IsMouseInsideXView())
			{
				_mouseEntered = false;

				// Leaving the view drops capture so the next CheckHover can clear _eEnter.
				CapturedElement = null;
				CheckHover();
				
				base.OnMouseLeave (e);
			}
		}

		protected virtual bool IsMouseInsideXView()
		{
			return false;
		}

		#endregion

		#region object model

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public Element CapturedElement
		{
			get { return _eCapture; }
			// Settable from outside, for example to release capture.
			set { _eCapture = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public Element HoveredElement
		{
			get { return _eHover; }
		}

		#endregion

		#region implementation

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void CheckHover()
		{
			// check for events during disposal
			if ( IsDisposed || _eHosted.IsDirty || this.DesignMode )
				return;

			Element eHover = null;
			Element eEnter = null;

			// base decision on whether mouse is over the client area only
			if ( _mouseEntered )
				eHover = HitTest();
			
			// see if we're captured
			eEnter = _eCapture;

			// Without capture, the entered element is the nearest enabled ancestor of the hovered
			// one, so disabled elements still leave the mouse inside their parent.
			if ( eEnter == null )
			{
				// by default check if we've moved into a new element
				Element e = eHover;

				while ( e != null )
				{
					if ( e.IsEnabled )
					{
						eEnter = e;
						break;
					}

					e = e.Parent;
				}
			}

			// generate mouse enter/leave for hover
			if ( eHover != _eHover )
			{
				// Disabled elements can become _eHover but get no hover events.
				if ( _eHover != null && _eHover.IsEnabled )
					_eHover.OnMouseLeaveHover( EventArgs.Empty );

				_eHover = eHover;

				if ( _eHover != null && _eHover.IsEnabled )
					_eHover.OnMouseEnterHover( EventArgs.Empty );

				UpdateToolTip();
			}
			
			if ( eEnter != _eEnter )
			{
				if ( _eEnter != null && _eEnter.IsEnabled )
					_eEnter.OnMouseLeave( EventArgs.Empty );

				_eEnter = eEnter;

				if ( _eEnter != null && _eEnter.IsEnabled )
					_eEnter.OnMouseEnter( EventArgs.Empty );

				UpdateCursor();
			}
		}

		private void UpdateCursor()
		{
			Cursor c = null;

			// The first non-null RenderStyle.Cursor from the entered element upward wins; if none
			// is found the cursor becomes null, and it is assigned only on change.
			Element e = _eEnter;
			while ( e != null )
			{
				Cursor cNew = e.RenderStyle.Cursor;
				
				if ( cNew != null )
				{
					c = cNew;
					break;
				}

				e = e.Parent;
			}

			if ( CursorInternal != c )
				CursorInternal = c;
		}

		protected virtual void UpdateElementBounds()
		{
			if ( Element != null )
			{
				switch ( AutoSizeElement )
				{
					// None leaves sizing to the element itself.
					case AutoSizeElement.None:
						break;
				
					case AutoSizeElement.Width:
						Element.Width = ClientSize.Width;
						break;

					case AutoSizeElement.Height:
						Element.Height = ClientSize.Height;
						break;

					case AutoSizeElement.Both:
						Element.Size = ClientSize;
						break;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Autosize is reapplied every paint so the element follows client-size changes.
			UpdateElementBounds();

			// apply user smoothing mode
			e.Graphics.SmoothingMode = this.SmoothingMode;

			// apply user text rendering hint
			e.Graphics.TextRenderingHint = this.TextRenderingHint;

			// ensure focused element is still connected
			if ( _eFocus != null )
			{
				// A focused element that became hidden or detached since the last paint is
				// dropped.
				if ( ! _eFocus.IsVisible || _eFocus.HostControl == null )
				{
					_eFocus = null;
					Focus( null );
				}
			}

			// apply layout
			if ( Element != null )
			{
				// Layout runs before CheckHover so hover uses current bounds.
				_eHosted.Layout( e.Graphics );

				CheckHover();

				Rectangle rBounds = Element.Bounds;
				
				rBounds.Location = Point.Empty;
				// The scroll extent follows the element size; after it changes, autosize and
				// layout are applied once more.
				if ( ScrollSize != rBounds.Size )
				{
					ScrollSize = rBounds.Size;
					UpdateElementBounds();
					_eHosted.Layout( e.Graphics );
				}

				Point scrollPosition = this.ScrollPosition;
				if ( IsRtlScroll )
				{
					scrollPosition = new Point(-ScrollPosition.X + ( ClientSize.Width - this.Element.Width ), ScrollPosition.Y );
				}

				// paint
				Graphics g = e.Graphics;

				Point originPoint = GetScrollOrigin();

				// With origin (40,20): the corner 0..40 by 0..20 stays fixed, the top band from x
				// = 40 scrolls only horizontally, the left band from y = 20 scrolls only
				// vertically, and the body scrolls both ways. Each pass renders the whole element
				// under its own clip.
				using ( Region oldClip = g.Clip )
				{
					// The corner exists only when both origin values are positive; with no origin
					// only the body pass runs.
					if ( originPoint.X > 0 && originPoint.Y > 0 )
					{
						Rectangle rOrigin = rBounds;
						rOrigin.Size = new Size( originPoint.X, originPoint.Y );
						RenderArea( rBounds, g, rOrigin , Point.Empty, originPoint, oldClip );
					}
				
					if ( originPoint.Y > 0 )
					{
						Rectangle rSecond = rBounds;
						rSecond.X = originPoint.X;
						rSecond.Height = originPoint.Y;
						RenderArea( rBounds, g, rSecond, new Point( scrollPosition.X, 0 ), originPoint, oldClip );
					}

					if ( originPoint.X > 0 )
					{
						Rectangle rThird = rBounds;
						rThird.Y = originPoint.Y;
						rThird.Width = originPoint.X;
						RenderArea( rBounds, g, rThird, new Point( 0, scrollPosition.Y ), originPoint, oldClip );
					}

					Rectangle r = rBounds;
					r.Location = originPoint;
					// The body pass passes an empty origin, so its focus rectangle is never
					// suppressed.
					RenderArea( rBounds, g, r, scrollPosition, Point.Empty, oldClip );
				}
			}

			UpdateHostedControls();

			base.OnPaint (e);
		}

		private void RenderArea( Rectangle r, Graphics g, Rectangle clip, Point scrollPosition, Point originPoint, Region originClip )
		{
			// In right-to-left mode, when the client is wider than the element, the clip moves
			// right by the difference.
			Rectangle clipRect = clip;
			if ( IsRtlScroll )
			{
				if ( ClientSize.Width > this.Element.Width )
					clipRect.Location = new Point( clipRect.X + ( ClientSize.Width - this.Element.Width ), clipRect.Y );
			}

			// setup clipping to part of the element's bound
			g.IntersectClip( clipRect );

			Rectangle rShifted = r;
			rShifted.Offset( scrollPosition );

			Element.Render( g, rShifted );

			// render focus rectangle if needed
			RenderFocusRectangle( rShifted, g, originPoint );
			
			// The original clip from OnPaint is restored so the next pass starts clean.
			g.Clip = originClip;
		}

		private void RenderFocusRectangle( Rectangle r, Graphics g, Point originPoint )
		{
			// In a fixed area the rectangle is drawn only when the focused element starts before
			// the origin on each axis that has one, so it is not drawn twice; it uses content
			// bounds clipped to the element's visible bounds.
			if ( ShowFocusRectangle && Focused && _eFocus != null && _eFocus.ShowFocusRectangle )
			{
				r = GetBounds( _eFocus, false, true );
				Rectangle clipBounds = _eFocus.GetBounds( Element );

				if ( g.IsVisible( r ) )
				{
					if (originPoint.X == 0 || originPoint.X > clipBounds.X)
					{
						if (originPoint.Y == 0 || originPoint.Y > clipBounds.Y)
						{

							using ( Region oldClip = g.Clip )
							{
								g.IntersectClip( r );
								ControlPaint.DrawFocusRectangle( g, GetBounds( _eFocus, true, false ) );

								// don't waste memory
								g.Clip = oldClip;
							}
						}
					}
				}
			}
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// performance - clean inactive hosted controls
			CleanHostedControls();

			base.OnInvalidated(e);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			CleanHostedControls();
			base.OnHandleDestroyed (e);
		}

		protected override Rectangle BuildScrollableRectangle(int dx, int dy)
		{
			Rectangle r = ClientRectangle;

			if ( Element != null )
			{
				// exclude origin region
				Point origin = GetScrollOrigin();

				// A nonzero dx excludes the fixed band left of origin.X, and a nonzero dy excludes
				// the band above origin.Y, so the fixed headers are left out of the returned
				// rectangle.
				if ( dx != 0 )
				{
					r.X += origin.X;
					r.Width -= origin.X;
				}

				if ( dy != 0 )
				{
					r.Y += origin.Y;
					r.Height -= origin.Y;
				}
			}

			return r;
		}

		#endregion

		#endregion

	} // class XView
}
