using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// The <see cref="ControlHostElement"/> class wraps any control for hosting within an element tree.
	/// </summary>
	public class ControlHostElement : Element, IControlHostElement
	{
		#region ** fields
		/// <summary>
		/// Hosted control; its Tag points back to this element while attached and is reset to null
		/// on detach.
		/// </summary>
		private Control _ctl;
		/// <summary>
		/// Last raw and clipped bounds applied to the control, so repositioning happens only when
		/// they change.
		/// </summary>
		private Rectangle _ctlbnds, _bnds;
		/// <summary>
		/// True while the control is parked far offscreen because it is clipped away but still
		/// holds focus.
		/// </summary>
		private bool _hid;
		private bool _fnt;
		#endregion

		#region ** initialization
		/// <summary>
		/// Initializes a new instance of the <see cref="ControlHostElement"/> class.
		/// </summary>
		/// <param name="style">The element's <see cref="Style"/>.</param>
		/// <param name="hostedControl">The hosted <see cref="Control"/>.</param>
		public ControlHostElement(Style style, Control hostedControl)
			: base(style)
		{
			this.Control = hostedControl;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ControlHostElement"/> class.
		/// </summary>
		/// <param name="style">The element's <see cref="Style"/>.</param>
		public ControlHostElement(Style style) :
			this(style, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ControlHostElement"/> class.
		/// </summary>
		/// <param name="hostedControl">The hosted <see cref="Control"/>.</param>
		public ControlHostElement(Control hostedControl) :
			this(null, hostedControl)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ControlHostElement"/> class.
		/// </summary>
		public ControlHostElement() :
			this(null, null)
		{
		}
		#endregion

		#region ** host/control
		/// <summary>
		/// Gets the control hosted by the element.
		/// For <see cref="ControlHostElement"/>, <see cref="HostedControl"/> is the same as <see cref="Control"/>.
		/// </summary>
		protected internal override Control HostedControl
		{
			get { return _ctl; }
		}
		/// <summary>
		/// Gets or sets the <see cref="Control"/> hosted by the element.
		/// </summary>
		public Control Control
		{
			get
			{
				return _ctl;
			}
			set
			{
				if (value != _ctl)
				{
					// detach
					if (_ctl != null)
					{
						// Unhook everything that was hooked on attach so a replaced control no
						// longer raises events into this element.
						_ctl.Tag = null;
						_ctl.Enter -= new EventHandler(m_OnFocused);
						_ctl.Leave -= new EventHandler(m_OnBlur);
						_ctl.MouseEnter -= new EventHandler(m_OnMouseEnter);
						_ctl.MouseLeave -= new EventHandler(m_OnMouseLeave);
						_ctl.Click -= new EventHandler(m_OnMouseClick);
						_ctl.DoubleClick -= new EventHandler(m_OnDoubleClick);
						_ctl.TextChanged -= new EventHandler(m_OnTextChanged);
					}

					// save new control
					_ctl = value;

					// attach and initialize
					if (_ctl != null)
					{
						_ctl.Tag = this;
						_ctl.Enter += new EventHandler(m_OnFocused);
						_ctl.Leave += new EventHandler(m_OnBlur);
						_ctl.MouseEnter += new EventHandler(m_OnMouseEnter);
						_ctl.MouseLeave += new EventHandler(m_OnMouseLeave);
						_ctl.Click += new EventHandler(m_OnMouseClick);
						_ctl.DoubleClick += new EventHandler(m_OnDoubleClick);
						_ctl.TextChanged += new EventHandler(m_OnTextChanged);
						// Empty cached bounds force the next UpdateControlBounds to reposition the
						// new control.
						_ctlbnds = Rectangle.Empty;
						_hid = false;
						if (AutoSize)
						{
							// use control size even if it's empty
							var rc = ContentBounds;
							// The element is sized from the control even when the control's size
							// is empty; the style inflation adds padding and borders around it.
							rc.Size = _ctl.Size;
							rc = RenderStyle.Inflate(rc);
							SetSize(rc.Size);
						}
					}
				}
			}
		}
		#endregion

		#region ** style
		/// <summary>
		/// Applies the style to the hosted control.
		/// </summary>
		public virtual void ApplyStyle()
		{
			if (Control != null)
			{
				Control.Enabled = this.IsEnabled;
				// Alpha is forced to 255 because most controls reject transparent fore and back
				// colors.
				Control.ForeColor = Color.FromArgb(255, GetForeColor(this,false));
				Control.BackColor = Color.FromArgb(255, GetBackColor(this));
				// Setting the font can trigger a relayout that calls back here; the flag breaks
				// that loop and also makes UpdateControlBounds return early meanwhile.
				if (!SettingFont)
				{
					SettingFont = true; // avoid recursion
					Control.Font = GetFont(this);
					SettingFont = false;
				}
			}
		}
		#endregion

		#region ** host panel
		/// <summary>
		/// Returns a parent panel where the hosted control is anchored
		/// (can be null if the control is anchored directly to the host control).
		/// </summary>
		protected virtual Control HostPanel
		{
			get { return null; }
		}
		#endregion

		#region ** virtual control hosting

		/// <summary>
		/// Updates the hosted control's location and size to match our bounds.
		/// </summary>
		/// <remarks>To support control hosting, override this method in derived classes
		/// implementing the <see cref="IControlHostElement"/> interface.
		/// </remarks>
		public virtual void UpdateControlBounds()
		{
			// Skip repositioning while ApplyStyle is assigning the font.
			if (_fnt)
				return;

			var hostControl = this.HostControl;
			var view = hostControl as IView;
			var control = Control;

			// nothing to do without a control
			if (control == null)
			{
				return;
			}

			// unparent control if view is not there or element is not visible
			if (view == null || !IsVisible)
			{
				// hide host panel
				if (HostPanel != null)
					HostPanel.Visible = false;

				// Unparenting removes the control from the window tree, so it cannot be seen or
				// receive input.
				control.Parent = null;
				return;
			}

			// get bounds to match ourselves
			var rcBnds = view.GetBounds(this, true, true);
			// rcBnds is clipped to the visible area and rcRaw is unclipped; with a host panel the
			// control gets the raw size inside the clipped panel.
			var rcRaw = view.GetBounds(this, true, false);

			// intersect at parent levels to see what's actually visible
			Rectangle rcVis = rcBnds;
			Control e;
			// Walk up to the top-level control, translating into each parent's coordinates and
			// clipping to its bounds to find what is really on screen.
			for (e = hostControl; e.Parent != null; e = e.Parent)
			{
				var rcPrt = e.Bounds;
				// An MDI child's Bounds include its caption and border; trim that height so
				// content under the title bar counts as hidden.
				if (e is Form && (e as Form).IsMdiChild)
				{
					int dy = e.Bounds.Height - e.ClientRectangle.Height;
					rcPrt.Y += dy;
					rcPrt.Height -= dy;
				}
				rcVis.Offset(rcPrt.X, rcPrt.Y);
				rcVis.Intersect(rcPrt);
			}

			// control or panel to position
			Control c_h_p = HostPanel ?? Control;

			// disappear when offscreen or totally clipped away and nothing inside
			if (rcVis.Width < 2 || rcVis.Height < 2)
			{
				// Without focus the control can simply be unparented; with focus it stays parented
				// so focus is not lost, and is moved offscreen instead.
				if (!control.ContainsFocus)
				{
					c_h_p.Parent = null;
					return;
				}

				if (!_hid)
				{
					// Offscreen parking is done once; _hid records it so later calls don't
					// reassign bounds.
					c_h_p.Bounds = new Rectangle(-32000, -32000, 0, 0);
					_hid = true;
				}
				return;
			}

			// reparent control when needed
			if (c_h_p.Parent != hostControl ||
				(HostPanel != null && control.Parent != HostPanel))
			{
				var h = IntPtr.Zero;
				try
				{
					// Reading Handle creates the window if needed; if creation fails the element
					// is invalidated to retry on the next render and the control is not parented.
					h = control.Handle;
				}
				catch (Win32Exception)
				{
					this.Invalidate();
				}

				if (h != IntPtr.Zero)
				{
					c_h_p.Parent = hostControl;
					if (HostPanel != null && control.Parent != HostPanel)
						control.Parent = HostPanel;
					// Force the bounds update below after reparenting.
					_ctlbnds = Rectangle.Empty;
				}
			}

			// when panel is there and shows, ensure control is resized
			// react only when bounds actually changed
			if (_ctlbnds != rcRaw ||
				_bnds != rcBnds ||
				_hid ||
				!control.Visible)
			{
				_ctlbnds = rcRaw;
				_bnds = rcBnds;
				_hid = false;
				c_h_p.Bounds = rcBnds;
				c_h_p.Visible = true;
				if (HostPanel != null)
				{
					// Inside the panel the control is placed in panel coordinates; a negative
					// offset shifts it so its visible part lines up with the clipped panel.
					rcRaw.Y -= rcBnds.Y;
					control.Bounds = new Rectangle(new Point(rcRaw.X < 0 ? rcRaw.X : 0, rcRaw.Y < 0 ? rcRaw.Y : 0), rcRaw.Size);
				}
			}
		}
		/// <summary>
		/// Called when the text of the hosted control changes.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		public virtual void OnTextChanged(EventArgs e)
		{
			// do nothing by default
		}
		#endregion

		#region ** properties for derived classes

		/// <summary>
		/// Specifies whether the <see cref="Control"/> is hidden.
		/// </summary>
		internal bool EdgeMode { get { return _hid; } set { _hid = value; } }

		/// <summary>
		/// Specifies whether the control's font is being set.
		/// Prevents a recursive call when <see cref="ApplyStyle"/> sets the control's font.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public bool SettingFont
		{
			get { return _fnt; }
			set { _fnt = value; }
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// This method is overridden
		/// to update the hosted control's location and size and apply
		/// the element style to the control.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> used to draw.</param>
		/// <param name="r"><see cref="Rectangle"/> in which it should be drawn.</param>
		public override void Render(Graphics g, Rectangle r)
		{
			// apply style to the control
			ApplyStyle();

			// update position and style
			UpdateControlBounds();

			// render (usually not visible)
			base.Render(g, r);
		}
		/// <summary>
		/// Raises the <see cref="Element.GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Hot only when the hosted control itself has focus, or when there is no control at
			// all.
			this.IsHot = (Control == null || Control.ContainsFocus);
		}
		/// <summary>
		/// Raises the <see cref="Element.LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		public override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Stays hot after losing element focus if the hosted control still contains focus.
			this.IsHot = Control != null && Control.ContainsFocus;
		}
		/// <summary>
		/// Raises the <see cref="Element.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		public override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.IsHot = Control != null && Control.ContainsFocus;
		}
		#endregion

		#region ** event handlers

		// dispatch control Enter/Leave events
		private void m_OnFocused(object sender, EventArgs e)
		{
			// Focus entering the control first moves element focus here; the GotFocus logic runs
			// directly only when the element already contains focus.
			if (!ContainsFocus)
			{
				Focus();
			}
			else
			{
				OnGotFocus(e);
			}
		}
		private void m_OnBlur(object sender, EventArgs e)
		{
			OnLostFocus(e);
		}
		// dispatch control mouse events
		private void m_OnMouseEnter(object sender, EventArgs e)
		{
			m_UpdateHover();
		}
		private void m_OnMouseLeave(object sender, EventArgs e)
		{
			m_UpdateHover();
		}
		private void m_OnMouseClick(object sender, EventArgs e)
		{
			OnClick(e);
		}
		private void m_OnDoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}
		private void m_OnTextChanged(object sender, EventArgs e)
		{
			OnTextChanged(e);
		}
		private void m_UpdateHover()
		{
			// update hover state of the host
			var view = HostControl as IView;
			if (view != null)
				view.CheckHover();
		}
		#endregion
	}
}
