using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.CalviNix.Design;
using App.Util.Localization;
using App.Util.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A tool bar control with command links and customizable attributes.
	/// </summary>
	[ToolboxBitmap(typeof(C1ToolBar), "C1ToolBar.bmp"), ToolboxItem(true), Designer(typeof(C1.Win.CalviNix.Design.C1ToolBarDesigner))]
	public class C1ToolBar : Control, IBarHost, IBarStyle, IComparerProvider
	{
		/// <summary>
		/// Sentinel that SavedLocation compares against to tell whether a location has been stored;
		/// the constructor puts it in _formLocation so the first read of SavedLocation captures the
		/// current Location.
		/// </summary>
		internal static Point UnsetLocation;

		/// <summary>
		/// Comparer built in the constructor for the CustomizeOptions property; the
		/// CustomizeOptions setter consults it and GetComparer returns it for whatever property
		/// name is asked.
		/// </summary>
		private IValueComparer _flagsForwarder;

		#region Private Fields

		/// <summary>
		/// The same list object is exposed both as VisibleLinkSet and as IBarHost.VisibleLinks.
		/// </summary>
		private CommandLinkList _visibleLinksCol;

		/// <summary>
		/// Backing store of CommandLinks; many setters and overrides call SetAllVisibility(false)
		/// on it before a relayout.
		/// </summary>
		private CalviNixLinks _cmdLinks;

		/// <summary>
		/// Created and replaced by IBarHost.Rebuild, so it is non-null once the constructor has
		/// run; it supplies the default BackColor, BackHiColor and ForeHiColor whenever the
		/// explicit field is Color.Empty.
		/// </summary>
		private ColorTable _barXPainter;

		/// <summary>
		/// Backing store of SavedLocation; starts as UnsetLocation.
		/// </summary>
		private Point _formLocation;

		/// <summary>
		/// While a holder is assigned, its Initialized event is hooked; the CommandHolder setter
		/// and Dispose remove that handler again.
		/// </summary>
		private CalviNixHolder _holder = null;

		/// <summary>
		/// Color.Empty means the ForeHiColor getter falls back to the ColorTable default, or to
		/// SystemColors.HighlightText without a table.
		/// </summary>
		private Color _foreHiColor = Color.Empty;

		/// <summary>
		/// Color.Empty means the BackHiColor getter falls back to the ColorTable default, or to
		/// SystemColors.Highlight without a table.
		/// </summary>
		private Color _backHiColor = Color.Empty;

		/// <summary>
		/// Layout and paint service; it receives paint, mouse, layout and visibility notifications
		/// and also stores Horizontal, MinButtonSize, ButtonWidth, the Wrap flag and the customize
		/// mode state.
		/// </summary>
		private ToolBarLayout _paintService = null;

		/// <summary>
		/// Backing store of LayoutSuspended; nothing else in this class reads it.
		/// </summary>
		private bool _actMode = false;

		/// <summary>
		/// Form this bar is bound to, found through FindForm or assigned through
		/// IBarHost.MasterForm; its event handlers are added by SubscribeMaster and removed by
		/// UnsubMasterEvents.
		/// </summary>
		private Form _master = null;

		/// <summary>
		/// Parent whose Resize and Layout events are currently hooked; OnParentChanged unhooks the
		/// old one before storing the new parent.
		/// </summary>
		private Control _layoutMaster = null;

		/// <summary>
		/// One bit per handler attached to _master, so UnsubMasterEvents removes exactly the
		/// handlers that were added, e.g. no Deactivate removal when the form was bound in design
		/// mode.
		/// </summary>
		private HookFlags _masterEventsMask = HookFlags.None;

		/// <summary>
		/// Horizontal and vertical layouts are kept apart; ButtonLayoutCurrent picks one by the
		/// current orientation.
		/// </summary>
		private ButtonLayoutEnum _buttonLayoutHorz = ButtonLayoutEnum.TextOnRight;

		private ButtonLayoutEnum _buttonLayoutVert = ButtonLayoutEnum.TextBelow;

		/// <summary>
		/// ButtonLookCurrent picks the horizontal or vertical look and resolves Default to Image.
		/// </summary>
		private ButtonLookFlags _buttonLookHorz = ButtonLookFlags.Default;

		private ButtonLookFlags _buttonLookVert = ButtonLookFlags.Default;

		/// <summary>
		/// ButtonLookEnforceCurrent picks one of these two flags by orientation.
		/// </summary>
		private bool _buttonLookEnforceHorz = false;

		private bool _buttonLookEnforceVert = false;

		/// <summary>
		/// Replaced by the constructor with a border hosted by this control.
		/// </summary>
		private C1Border _border = null;

		/// <summary>
		/// Backing store of CustomizeButton; ChangeAdornments clears it for the DropDownMenu style,
		/// and OnParentChanged clears it when the new parent is neither a CalviNixDock nor a
		/// CaptionOverlayForm.
		/// </summary>
		private bool _popupMode = false;

		/// <summary>
		/// Raw user setting; the Movable getter combines it with parent, dock and form conditions.
		/// </summary>
		private bool _movable = true;

		/// <summary>
		/// Backing store of AutoSize; OnDockChanged forces it off when the bar is docked.
		/// </summary>
		private bool _autoSize = true;

		private StringAlignment _buttonAlign = StringAlignment.Center;

		/// <summary>
		/// Style value; DropDownMenu makes ChangeAdornments overwrite alignment, orientation,
		/// vertical look and layout, movability and the customize button.
		/// </summary>
		private ToolBarStyleEnum _style = ToolBarStyleEnum.Default;

		private bool _showToolTips = true;

		/// <summary>
		/// Backing store of CloseMoreOnItemClick; this class only stores and returns it.
		/// </summary>
		private bool _closePopupOnItemClick = true;

		private bool _backImageInImageBar = false;

		/// <summary>
		/// Color.Empty means the BackColor getter falls back to the ColorTable default or
		/// SystemColors.Control.
		/// </summary>
		private Color _backColor = Color.Empty;

		private bool _wrapText = false;

		private CustomizeOptionsFlags _custOptions = CustomizeOptionsFlags.AllowAll;
	    
		#endregion	
		
		#region Public Methods

		/// <summary>
		/// Builds the layout service, link lists and color table, then sets base properties; the
		/// public TabStop and BackColor hide the base ones, so base members are used here to reach
		/// the real control state.
		/// </summary>
		public C1ToolBar()
		{
			// Double buffering, user painting and painting only in WM_PAINT send all drawing
			// through OnPaint; transparent back color support is required because the constructor
			// later sets base.BackColor to Transparent, which Control rejects without this style.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// Created first because many overrides and setters dereference _paintService without a
			// null check.
			_paintService = new ToolBarLayout(this);
			// An unset saved location makes the first read of SavedLocation capture the control's
			// Location.
			_formLocation = UnsetLocation;
			_visibleLinksCol = new CommandLinkList(this);
			_cmdLinks = new CalviNixLinks(this);
			((IBarHost)this).Rebuild();
			_border = new C1Border(this);
			// The base TabStop is switched off; the public TabStop property hides it and ignores
			// assignments.
			base.TabStop = false;
			// The base back color stays Transparent; the public BackColor property computes its
			// value from _backColor and the ColorTable and never writes it back here.
			base.BackColor = Color.Transparent;
			// The comparer is tied to the CustomizeOptions property name and is the one returned
			// by GetComparer.
			_flagsForwarder = FlagsConverter.NewUpdateValidator(this, "CustomizeOptions");
		}

		#endregion

		#region Dispose Events and Handlers

		/// <summary>
		/// Detaches from the master form, the command holder and the layout parent so that those
		/// objects stop calling into this bar after disposal, and closes all bars when this one is
		/// on the popup stack; the steps run whether or not disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			UnsubMasterEvents();
			if (_holder != null)
			{
				_holder.Initialized -= new EventHandler(OnCommandHolderChanged);
			}
			if(_layoutMaster != null)
			{
				// Exceptions while removing the handlers are swallowed so disposal still reaches
				// base.Dispose.
				try
				{
					_layoutMaster.Resize -= new EventHandler(OnMasterResize);
					_layoutMaster.Layout -= new LayoutEventHandler(OnMasterLayout);
				}
				catch{}
			}
			// When the popup stack contains this bar, every bar is closed with a false argument
			// before the base control is disposed.
			if(PopupStack.Instance.Contains2(this))
			{
				CommandBarController.CloseAllBars(false);
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Design Time Events Generation

		/// <summary>
		/// Most property setters raise their Changed event only when the value actually changes;
		/// ShowToolTips, Wrap, BackHiColor and ForeHiColor raise it on every accepted assignment.
		/// </summary>
		[C1Description("C1ToolBar.Reset", "Event fired when Reset command from Customize dialog is clicked.")]
		public event EventHandler Reset;

		[C1Description("C1ToolBar.ButtonLookHorzChanged", "Occurs when the value of the ButtonLookHors property changes.")]
		public event EventHandler ButtonLookHorzChanged;

		[C1Description("C1ToolBar.ButtonLookVertChanged", "Occurs when the value of the ButtonLookVert property changes.")]
		public event EventHandler ButtonLookVertChanged;

		[C1Description("C1ToolBar.ButtonLookEnforceHorzChanged", "Occurs when the value of the ButtonLookEnforceHors property changes.")]
		public event EventHandler ButtonLookEnforceHorzChanged;

		[C1Description("C1ToolBar.ButtonLookEnforceVertChanged", "Occurs when the value of the ButtonLookEnforceVert property changes.")]
		public event EventHandler ButtonLookEnforceVertChanged;

		[C1Description("C1ToolBar.ButtonLayoutHorzChanged", "Occurs when the value of the ButtonLayoutHors property changes.")]
		public event EventHandler ButtonLayoutHorzChanged;

		[C1Description("C1ToolBar.ButtonLayoutVertChanged", "Occurs when the value of the ButtonLayoutVert property changes.")]
		public event EventHandler ButtonLayoutVertChanged;

		[C1Description("C1ToolBar.ButtonAlignChanged", "Occurs when the value of the ButtonAlign property changes.")]
		public event EventHandler ButtonAlignChanged;

		[C1Description("C1ToolBar.ButtonWidthChanged", "Occurs when the value of the ButtonWidth property changes.")]
		public event EventHandler ButtonWidthChanged;
		
		[C1Description("C1ToolBar.MinButtonSizeChanged", "Occurs when the value of the MinButtonSize property changes.")]
		public event EventHandler MinButtonSizeChanged;

		[C1Description("C1ToolBar.CustomizeButtonChanged", "Occurs when the value of the CustomizeButton property changes.")]
		public event EventHandler CustomizeButtonChanged;

		[C1Description("C1ToolBar.BorderChanged", "Occurs when the value of the Border property changes.")]
		public event EventHandler BorderChanged;

		[C1Description("C1ToolBar.ToolBarStyleChanged", "Occurs when the value of the ToolBarStyle property changes.")]
		public event EventHandler ToolBarStyleChanged;

		[C1Description("C1ToolBar.HorizontalChanged", "Occurs when the value of the Horizontal property changes.")]
		public event EventHandler HorizontalChanged;

		[C1Description("C1ToolBar.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged;

		[C1Description("C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged;

		[C1Description("C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged;

		/// <summary>
		/// MeasureLink, LayoutLink, DrawLink and DrawBar are raised through the IBarHost On
		/// methods, which pass the link object as sender instead of this toolbar.
		/// </summary>
		[C1Description("C1Bar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
		public event MeasureLinkEventHandler MeasureLink;

		[C1Description("C1Bar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink;

		[C1Description("C1Bar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
		public event DrawLinkEventHandler DrawLink;

		[C1Description("C1Bar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
		public event DrawBarEventHandler DrawBar;

		/// <summary>
		/// MeasureFloatingCaption and DrawFloatingCaption are raised through the internal Raise
		/// methods, which route through the overridable On methods.
		/// </summary>
		[C1Description("C1ToolBar.MeasureFloatingCaption", "Occurs when a floating toolbar's caption needs to be measured. Allows to customize the toolbar's size.")]
		public event MeasureFloatingCaptionEventHandler MeasureFloatingCaption;

		[C1Description("C1ToolBar.DrawFloatingCaption", "Occurs when a floating toolbar's caption needs to be drawn. Allows to owner draw the caption.")]
		public event DrawFloatingCaptionEventHandler DrawFloatingCaption;

		/// <summary>
		/// Raised by IBarHost.OnCommandLink with this toolbar as sender.
		/// </summary>
		[C1Description("C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged;

		[C1Description("C1ToolBar.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged;

		[C1Description("C1ToolBar.WrapTextChanged", "Occurs when the value of the WrapText property changes.")]
		public event EventHandler WrapTextChanged;


		#endregion

		#region Layout Events

		/// <summary>
		/// Resize and Layout are always hooked, Deactivate only at run time, and each hook sets its
		/// bit in the mask; nothing here guards against a second subscription, so every caller runs
		/// UnsubMasterEvents first.
		/// </summary>
		void SubscribeMaster(Form form)
		{
			form.Resize += new EventHandler(OnMasterResize);
			form.Layout +=new LayoutEventHandler(OnMasterLayout);
			_masterEventsMask |= HookFlags.ResizeHooked | HookFlags.LayoutHooked;
			if(!DesignMode)
			{
				form.Deactivate += new EventHandler(OnMasterDeactivate);
				_masterEventsMask |= HookFlags.DeactivateHooked;
			}
		}

		/// <summary>
		/// Removes only the handlers whose bits are set and clears the mask even when no form is
		/// bound, so the next SubscribeMaster starts from an empty record.
		/// </summary>
		void UnsubMasterEvents()
		{
			if(_master != null)
			{
				if((_masterEventsMask & HookFlags.ResizeHooked) != 0)
				{
					_master.Resize -= new EventHandler(OnMasterResize);
				}
				if((_masterEventsMask & HookFlags.LayoutHooked) != 0)
				{
					_master.Layout -= new LayoutEventHandler(OnMasterLayout);
				}
				if((_masterEventsMask & HookFlags.DeactivateHooked) != 0)
				{
					_master.Deactivate -= new EventHandler(OnMasterDeactivate);
				}
			}
			_masterEventsMask = HookFlags.None;
		}

		/// <summary>
		/// When popups are open but none of them has a drop-down, deactivating the form closes
		/// every bar unless the mouse is over one of the open popups. Example: the cursor sits on
		/// an open popup bar, its HitTest returns true and the method returns without closing
		/// anything.
		/// </summary>
		void OnMasterDeactivate(object sender, EventArgs e)
		{
			if(!PopupStack.Instance.IsEmpty && !PopupStack.Instance.HasOpenDropDown)
			{
				Point screenPoint = System.Windows.Forms.Control.MousePosition;
				// IEnumerator does not derive from IDisposable, so the enumerator is disposed by
				// hand in the finally block, which also runs on the early return.
				IEnumerator popups = PopupStack.Instance.GetPopupEnumerator();
				try
				{
					while(popups.MoveNext())
					{
						IBarHost popupBar = (IBarHost)popups.Current;
						if(popupBar.HitTest(screenPoint))
						{
							return;
						}
					}
				}
				finally
				{
					IDisposable disposable = popups as IDisposable;
					if(disposable != null)
					{
						disposable.Dispose();
					}
				}
				// Reached only when no open popup contains the cursor.
				CommandBarController.CloseAllBars(true);
			}
		}

		/// <summary>
		/// Both the parent's and the form's Resize end up in OnLayoutMasterChanged.
		/// </summary>
		void OnMasterResize(object sender, EventArgs e)
		{
			OnLayoutMasterChanged();
		}
		
		/// <summary>
		/// Both the parent's and the form's Layout end up in OnLayoutMasterChanged.
		/// </summary>
		void OnMasterLayout(object sender, LayoutEventArgs e)
		{
			OnLayoutMasterChanged();
		}

		/// <summary>
		/// Requests a new layout of an auto-sized bar when the surrounding space changes; nothing
		/// happens while the form or its MDI parent is minimized, so the layout is not recomputed
		/// for a minimized window.
		/// </summary>
		void OnLayoutMasterChanged()
		{
			Form form = FindForm();
			if (form != null && form.WindowState == FormWindowState.Minimized)
			{
				return;
			}
			if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
			{
				return;
			}
			if (AutoSize && Parent != null)
			{
				Size size = Parent.ClientSize;
				// Inside a CalviNixDock the dock sizes to its content, so the space actually
				// available is the client size of the dock's own parent.
				if (Parent is CalviNixDock && Parent.Parent != null)
				{
					size = Parent.Parent.ClientSize;
				}
				// A zero width or height leaves the layout untouched. Example: a bar in a
				// CalviNixDock on an 800x30 client area uses 800x30, not the dock's own size.
				if (size.Width > 0 && size.Height > 0)
				{
					// The service is flagged as needing layout before being deactivated.
					_paintService.NeedsLayout = true;
					_paintService.Deactivate();
				}
			}
		}

		/// <summary>
		/// Docking turns AutoSize and Movable off, which keeps the invariant that a docked bar is
		/// neither auto-sized nor movable; the AutoSize and Movable setters restore Dock to None
		/// from the other side.
		/// </summary>
		protected override void OnDockChanged(EventArgs e)
		{			
			if (Dock != DockStyle.None)
			{
				// Going through the property descriptors routes the change through the component
				// change service when the bar is sited in a designer, instead of writing the
				// properties directly.
				TypeDescriptor.GetProperties(this)["AutoSize"].SetValue(this, false);
				TypeDescriptor.GetProperties(this)["Movable"].SetValue(this, false);
			}

			CommandLinks.SetAllVisibility(false);
			if (Parent != null && Dock != DockStyle.None)
			{
				// Before the base dock logic runs, the bar is stretched along its docked edge:
				// left and right take the parent's client height, top and bottom take its width,
				// Fill takes the whole client rectangle.
				switch (Dock)
				{					
					case DockStyle.Left:
					case DockStyle.Right:
						Height = Parent.ClientRectangle.Height;
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
						Width = Parent.ClientRectangle.Width;
						break;
					case DockStyle.Fill:
						SetBounds(0,0,Parent.ClientRectangle.Width, Parent.ClientRectangle.Height);
						break;
				}
			}
			base.OnDockChanged(e);
		}

		/// <summary>
		/// One-shot handler for a ParentChanged raised by an ancestor: it removes itself, retries
		/// the holder lookup for this bar and, when none is found yet, hooks the topmost ancestor
		/// of the sender, so the search climbs as the control tree is attached to a form. Example:
		/// bar in panel A, A added to B which has no holder; the handler moves to B's topmost
		/// ancestor and waits for it to be parented.
		/// </summary>
		void OnParentParentChangedHandler(object sender, EventArgs e)
		{
			Control underlyingParent = (Control)sender;
			underlyingParent.ParentChanged -= new EventHandler(OnParentParentChangedHandler);
			if (CommandHolder == null)
			{
				CommandHolder = CommandBarController.GetHolderForControl( this );
				if (CommandHolder == null)
				{
					// traverse parents up until they become null
					Control lastNotNullParent = null;
					// Empty-bodied walk to the topmost ancestor; lastNotNullParent is the root
					// when the loop ends.
					for(Control parent = underlyingParent as Control; parent != null; parent = parent.Parent)
						lastNotNullParent = parent;
					if( lastNotNullParent != null)
					{
						lastNotNullParent.ParentChanged += new EventHandler(OnParentParentChangedHandler);
					}
				}
			}
		}

		/// <summary>
		/// Tries to find a holder from the new parent, watching the parent's ParentChanged when
		/// none is found yet, moves the Resize and Layout hooks to the new parent, and refreshes
		/// the colors.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (CommandHolder == null && Parent != null)
			{
				CommandHolder = CommandBarController.GetHolderForControl( Parent );
				if (CommandHolder == null)
				{
					Parent.ParentChanged += new EventHandler(OnParentParentChangedHandler);
				}
			}
			if(_layoutMaster != null)
			{
				try
				{
					// Removing a freshly created delegate works because delegate equality compares
					// target and method, not the instance.
					_layoutMaster.Resize -= new EventHandler(OnMasterResize);
					_layoutMaster.Layout -= new LayoutEventHandler(OnMasterLayout);
				}
				catch{}
			}
			_layoutMaster = Parent;
			CommandLinks.SetAllVisibility(false);
			if(_layoutMaster != null)
			{
				_layoutMaster.Resize += new EventHandler(OnMasterResize);
				_layoutMaster.Layout += new LayoutEventHandler(OnMasterLayout);
				_barXPainter.Refresh();
						// Mirrors CanCustomizeHere for a non-null parent, so moving the bar
						// elsewhere silently turns CustomizeButton off instead of throwing like
						// the setter does; with a null parent the flag is kept.
						if( (Parent is CalviNixDock == false) &&
							(Parent is CaptionOverlayForm == false)
							&& _popupMode == true)
						{
							// The customize button is only available in a dock or a popup
							_popupMode = false;
						}
			}
			_paintService.OnParentChanged(e);
		}
	
		protected override void OnPaint(PaintEventArgs e)
		{
			// The base paint runs first, then the layout service draws the bar over it.
			base.OnPaint(e);
			_paintService.OnPaint(e);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			CommandLinks.SetAllVisibility(false);
			base.OnControlAdded(e);
			// Child controls with a transparent back color receive the public BackColor, which is
			// the explicit color or the ColorTable default, because the base back color of this
			// control is itself Transparent.
			if(e.Control.BackColor == Color.Transparent)
				e.Control.BackColor = this.BackColor;
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			CommandLinks.SetAllVisibility(false);
			base.OnControlRemoved(e);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			// Any layout pass deactivates the layout service before the base layout runs.
			_paintService.Deactivate();
			base.OnLayout(e);
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			// Only an auto-sized bar reacts to moving.
			if( _autoSize)
			{
				_paintService.Deactivate();
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			// A new font changes link sizes, so link visibility and the layout are reset.
			this.CommandLinks.SetAllVisibility(false);
			_paintService.Deactivate();
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			// The color table is refreshed and the layout service resets its commands after a
			// system color change.
			this._barXPainter.Refresh();
			this._paintService.ResetCommands();
		}

		protected override void InitLayout()
		{
			// Binds to the form only once; the bitmask is cleared first so a mask left from
			// earlier cannot cause removal of handlers that were never added. The layout service
			// state is reset on every call.
			if(_master == null)
			{
				UnsubMasterEvents();
				_master = FindForm();
				if(_master != null)
				{
					SubscribeMaster(_master);
				}
			}
			_paintService.ResetState();
			base.InitLayout();
		}

			
		protected override void OnMouseEnter(EventArgs e)
		{
			// In design mode the layout service sees no mouse input and the base handler is
			// skipped, so mouse events are not raised for users either.
			if(!DesignMode)
			{
				_paintService.ClearSelectionIfNotHovered(e);
				base.OnMouseEnter (e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				_paintService.OnMouseMove(e);
				base.OnMouseMove (e);
			}
			
		}

		protected override void OnMouseHover(EventArgs e)
		{
			if(!DesignMode)
			{
				_paintService.OnIdle(e);
				base.OnMouseHover (e);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				// At design time a mouse press goes to the root bar designer instead of the layout
				// service.
				_paintService.OnMouseDown(e);
				base.OnMouseDown (e);
			}
			else
			{
				BarDesignerUtil.GetRootBarDesigner(this).OnBarMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				_paintService.OnMouseUp(e);
				base.OnMouseUp (e);
			}	
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				_paintService.OnMouseHover(e);
				base.OnMouseWheel (e);
			}	
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if(!DesignMode)
			{
				_paintService.OnMouseLeave(e);
				base.OnMouseLeave (e);
			}	
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			// The color table is refreshed before the base raises BackgroundImageChanged.
			this._barXPainter.Refresh();
			base.OnBackgroundImageChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			// The parent is repainted as well because this control's base back color is
			// transparent, so the parent paints the area behind it.
			this._barXPainter.Refresh();
			if(Parent != null)
			{
				Parent.Invalidate();
			}
			base.OnBackColorChanged(e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			this._barXPainter.Refresh();
			base.OnForeColorChanged (e);
		}

		protected override void SetVisibleCore(bool value)
		{
			// The base visibility is applied first, then the layout service is told the new
			// visibility.
			base.SetVisibleCore (value);
			_paintService.ToggleFloat(value);
		}
			
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// While Floating is true the parent is invalidated so it repaints with the new text;
			// Parent is used without a null check here.
			if(Floating == true)
			{
				Parent.Invalidate();
			}
		}

		protected override void OnCursorChanged(EventArgs e)
		{
			// The layout service saves the new cursor before the base raises CursorChanged.
			_paintService.SaveCursor();
			base.OnCursorChanged (e);
		}

		#endregion

		#region Control Common Properties

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DefaultValue(false)]
		public new bool TabStop
		{
			// Always false and assignments are ignored; the property is hidden from the property
			// grid and from code completion.
			get { return false; }
			set {}
		}
		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(0)]
		public new int TabIndex
		{
			// Always 0 and assignments are ignored.
			get { return 0; }
			set {}
		}

		public new Color BackColor
		{
			// Resolves in three steps: explicit color, else the ColorTable default, else
			// SystemColors.Control. Assigning Color.Empty has the same effect as ResetBackColor.
			get { return _backColor.IsEmpty == false ? 
						  _backColor : 
							    _barXPainter != null ? 
									_barXPainter.DefaultBackColor : SystemColors.Control; }
			set 
			{ 
				// The base BackColor is not touched; OnBackColorChanged is called directly so the
				// colors are refreshed and BackColorChanged is still raised.
				_backColor = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Revert to BackColor inherited from parent control.
		/// </summary>
		public new void ResetBackColor()
		{
			_backColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Indicates whether BackColor should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeBackColor()
		{
			// Only an explicit color is written by the designer; the fallback is recomputed at run
			// time.
			return this._backColor.IsEmpty == false;
		}
		
		/// <summary>
		/// Background color of highlighted item
		/// </summary>
		[C1Category("Appearance"), C1Description("C1ToolBar.BackHiColor", "Gets or sets the background color of the highlighted item."), Browsable(true)]
		public Color BackHiColor
		{
			// Explicit color first, then the ColorTable default, then SystemColors.Highlight.
			get { return _backHiColor.IsEmpty == false ? 
				_backHiColor : _barXPainter != null ? 
				_barXPainter.DefaultBackHiColor : SystemColors.Highlight; }
			set 
			{ 
				// No equality check, so every assignment refreshes the color table and raises
				// BackHiColorChanged.
				_backHiColor = value;
				OnBackHiColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Revert to BackHiColor inherited from parent control.
		/// </summary>
		protected void ResetBackHiColor()
		{
			_backHiColor = Color.Empty;
			OnBackHiColorChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Indicates whether BackHiColor should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeBackHiColor()
		{
			return this._backHiColor.IsEmpty == false;
		}

		/// <summary>
		/// Text color of highlighted item
		/// </summary>
		[C1Category("Appearance"), C1Description("C1ToolBar.ForeHiColor", "Gets or sets the text color of the highlighted item."), Browsable(true)]
		public Color ForeHiColor
		{
			// Explicit color first, then the ColorTable default, then SystemColors.HighlightText.
			get { return _foreHiColor.IsEmpty == false ? 
				_foreHiColor : _barXPainter != null ? 
				_barXPainter.DefaultForeHiColor : SystemColors.HighlightText; }
			set 
			{ 
				_foreHiColor = value;
				OnForeHiColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Revert to ForeHiColor inherited from parent control.
		/// </summary>
		protected void ResetForeHiColor()
		{
			_foreHiColor = Color.Empty;
			OnForeHiColorChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Indicates whether ForeHiColor should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeForeHiColor()
		{
			return this._foreHiColor.IsEmpty == false;
		}

		/// <summary>
		/// CommandHolder control to obtain commands from. Can be <see langword="null"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder CommandHolder
		{
			// Accepts null. When the current holder reports IsChildOf for the new value, the
			// assignment is ignored and the current holder is kept; otherwise the Initialized
			// handler moves to the new holder and the color table is rebuilt.
			get { return _holder; }
			set 
			{ 
				if(_holder != value)
				{
					if(_holder != null)
					{
						if(value != null && _holder.IsChildOf(value))
						{
							return;
						}
						_holder.Initialized -= new EventHandler(OnCommandHolderChanged);
					}
					_holder = value;
					((IBarHost)this).Rebuild();
					if(_holder != null)
					{
						_holder.Initialized += new EventHandler(OnCommandHolderChanged);
					}
				}
			}
		}

		/// <summary>
		/// Gets the value indicating whether toolbar is floating.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("C1ToolBar.Floating", "Indicates whether the toolbar is floating.")]
		public bool Floating
		{
			// True while the layout service reports that the bar sits in a form of its own.
			get { return _paintService.IsInForm; }
		}

		/// <summary>
		/// Controls the orientation of the tool bar.
		/// </summary>
		[C1Description("C1ToolBar.Horizontal", "Gets or sets the orientation of the toolbar."), C1Category("Layout"), Browsable(true), DefaultValue(true)]
		public bool Horizontal
		{
			get 
			{
				// The orientation is stored in the layout service.
				return _paintService.Horizontal;
			}
			set 
			{
				if(_paintService.Horizontal != value)
				{
					// ChangeAdornments runs after the assignment, so with the DropDownMenu style
					// it forces the bar back to vertical while HorizontalChanged is still raised.
					_paintService.Horizontal = value;
					ChangeAdornments();
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();
					OnHorizontalChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the value indicating whether tool bar can be moved by user.
		/// </summary>
		[C1Category("Layout"), C1Description("C1ToolBar.Movable", "Gets or sets the value indicating whether the toolbar can be moved by the user."),
		 DefaultValue(true), RefreshProperties(RefreshProperties.All)]					
		public bool Movable
		{
			// At run time the bar can be dragged only in an enabled CalviNixDock, when not docked
			// and when the top control is a Form. The designer checks only the dock parent.
			get
			{
				// At run time the bar can be dragged only when the raw flag is set, the parent is
				// a CalviNixDock that is enabled, Dock is None and the master parent is a Form; in
				// design mode only the flag and the dock parent count. Example: a flagged bar in
				// an enabled dock with Dock set to Top reports false.
				if (DesignMode)
				{
					return _movable && (Parent is CalviNixDock);
				}
				return _movable && (Parent is CalviNixDock) && (Dock == DockStyle.None) && Parent.Enabled && (((IBarHost)this).MasterParent is Form);
			}
			set 
			{
				// The effective value before the change decides below whether a refresh is needed.
				bool prevValue = Movable;
				this._movable = value;
				// Can clear _movable again for the DropDownMenu style.
				ChangeAdornments();
				if( this.Movable == true )
				{
					// An effectively movable bar cannot stay docked, so Dock is reset through its
					// descriptor, which also runs OnDockChanged.
					TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
				}
				if(prevValue != Movable)
					((IBarHost)this).Refresh();
			}
		}
		
		/// <summary>
		/// Sets the default layout of buttons when toolbar is horizontal.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(ButtonLayoutEnum.TextOnRight), C1Description("C1ToolBar.ButtonLayoutHorz", "Gets or sets the layout of the buttons when the toolbar is horizontal.")]
		public ButtonLayoutEnum ButtonLayoutHorz
		{
			get { return _buttonLayoutHorz; }
			set 
			{ 
				// The horizontal layout needs no ChangeAdornments call because DropDownMenu only
				// overrides vertical settings.
				if(_buttonLayoutHorz != value)
				{
					_buttonLayoutHorz = value;
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();
					OnButtonLayoutHorzChanged (EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Sets the default layout of buttons when toolbar is vertical.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(ButtonLayoutEnum.TextBelow), C1Description("C1ToolBar.ButtonLayoutVert", "Gets or sets the layout of the buttons when the toolbar is vertical.")]
		public ButtonLayoutEnum ButtonLayoutVert
		{
			get { return _buttonLayoutVert; }
			set 
			{ 
				if(_buttonLayoutVert != value)
				{
					_buttonLayoutVert = value;
					// ChangeAdornments may overwrite the new value for the DropDownMenu style,
					// while the Changed event is still raised.
					ChangeAdornments();
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();
					OnButtonLayoutVertChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the default look of buttons when toolbar is horizontal.
		/// </summary>
        [DefaultValue(ButtonLookFlags.Default), C1Category("Behavior"), C1Description("C1ToolBar.ButtonLookHorz", "Gets or sets the default look of the buttons when the toolbar is horizontal.")]
		public ButtonLookFlags ButtonLookHorz
		{
			get { return _buttonLookHorz; }
			set 
			{ 
				if(_buttonLookHorz != value)
				{
					// As with the horizontal layout, the horizontal look is left alone by
					// ChangeAdornments.
					_buttonLookHorz = value;
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();			
					OnButtonLookHorzChanged (EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Sets the default look of buttons when toolbar is vertical.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(ButtonLookFlags.Default), C1Description("C1ToolBar.ButtonLookVert", "Gets or sets the default look of the buttons when the toolbar is vertical.")]
		public ButtonLookFlags ButtonLookVert
		{
			get { return _buttonLookVert; }
			set 
			{ 
				if(_buttonLookVert != value)
				{
					_buttonLookVert = value;
					ChangeAdornments();
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();			
					OnButtonLookVertChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum size (width and height) of button in toolbar.
		/// </summary>
		[DefaultValue(24), C1Category("Appearance"), C1Description("C1ToolBar.MinButtonSize", "Gets or sets the minimum size (width and height) of button in toolbar.")]
		public int MinButtonSize
		{
			get { return _paintService.ButtonSize; }
			set 
			{ 
				// Stored in the layout service without a range check.
				if(_paintService.ButtonSize != value)
				{
					_paintService.ButtonSize = value;
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();			
					OnMinButtonSizeChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the default width for all buttons, applies to horizontal toolbars, if zero, buttons are individually sized.
		/// </summary>
		[C1Category("Layout"), DefaultValue(0), C1Description("C1ToolBar.ButtonWidth", "Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized).")]
		public int ButtonWidth
		{
			get { return _paintService.FixedWidth; }
			set 
			{ 
				// Stored in the layout service; per the summary, 0 lets each button size itself.
				if(_paintService.FixedWidth != value)
				{
					_paintService.FixedWidth = value;
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();			
					OnButtonWidthChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Controls the visibility of auto-generated customize bar button.
		/// </summary>
		[DefaultValue(false), C1Category("Behavior"), C1Description("C1ToolBar.CustomizeButton", "Gets or sets the visibility of customize button.")]
		public bool CustomizeButton
		{
			// Enabling requires CanCustomizeHere and throws CalviNixException otherwise; disabling
			// is always allowed. ChangeAdornments clears the flag again for the DropDownMenu style
			// after it is set.
			get { return _popupMode; }
			set 
			{ 
				if(_popupMode != value)
				{
					if(value && !CanCustomizeHere())
					{
						throw new CalviNixException(UiStrings.RuntimeCustomizableToolbarError);
					}
					_popupMode = value;
					ChangeAdornments();
					((IBarHost)this).Refresh();
					OnCustomizeButtonChanged (EventArgs.Empty);
				}
			}
		}

		internal bool CanCustomizeHere()
		{
			// A null parent is accepted because OnParentChanged checks again once a parent is
			// assigned.
			return Parent == null || Parent is CalviNixDock || Parent is CaptionOverlayForm;
		}

		/// <summary>
		/// Force all buttons to comply with ButtonLookHorz.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookEnforceHorz", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz."), C1Category("Behavior"), DefaultValue(false)]
		public bool ButtonLookEnforceHorz
		{
			get { return _buttonLookEnforceHorz; }
			set 
			{ 
				if(_buttonLookEnforceHorz != value)
				{
					// Only a refresh follows; link visibility is not reset as it is for the look
					// properties.
					_buttonLookEnforceHorz = value;
					((IBarHost)this).Refresh();
					OnButtonLookEnforceHorzChanged (EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Force all buttons to comply with ButtonLookVert.
		/// </summary>
		[DefaultValue(false), C1Description("C1ToolBar.ButtonLookEnforceVert", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert."), C1Category("Behavior")]
		public bool ButtonLookEnforceVert
		{
			get { return _buttonLookEnforceVert; }
			set 
			{ 
				if(_buttonLookEnforceVert != value)
				{
					_buttonLookEnforceVert = value;
					((IBarHost)this).Refresh();
					OnButtonLookEnforceVertChanged (EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Gets the collection of command links.
		/// </summary>
		[C1Description("C1ToolBar.CommandLinks", "Gets the collection of commandlinks."), C1Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalviNixLinks CommandLinks
		{
			get { return _cmdLinks; }
		}

		internal CommandLinkList VisibleLinkSet
		{
			get { return _visibleLinksCol; }
		}

		/// <summary>
		/// Returns a value indicating the actual layout of buttons.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonLayoutEnum ButtonLayoutCurrent
		{
			// A vertical bar uses the vertical layout, a horizontal bar the horizontal one.
			get { return Horizontal == false ? _buttonLayoutVert : _buttonLayoutHorz; }
		}

		/// <summary>
		/// Returns a value indicating the actual look of buttons in non-enforced state.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonLookFlags ButtonLookCurrent
		{
			get 
			{
				// Example: a horizontal bar with ButtonLookHorz left at Default reports Image.
				ButtonLookFlags look = Horizontal == false ? _buttonLookVert : _buttonLookHorz;
				if(look == ButtonLookFlags.Default)
					look = ButtonLookFlags.Image;
				return look;
			}
		}

		/// <summary>
		/// Returns a value indicating the actual look enforcement state.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool ButtonLookEnforceCurrent
		{
			get { return Horizontal == false ? _buttonLookEnforceVert : _buttonLookEnforceHorz; }
		}
		
		/// <summary>
		/// Indicates whether background image in the image bar of dropdown menus is shown in toolbar as well.
		/// </summary>
		[DefaultValue(false), C1Category("Appearance"), C1Description("C1ToolBar.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
		public bool BackImageInImageBar
		{
			get 
			{ 
				return this._backImageInImageBar;
			}
			set
			{
				// No equality check and no Changed event; only the color table is refreshed.
				this._backImageInImageBar = value;
				_barXPainter.Refresh();
			}
		}

		/// <summary>
		/// Border of the tool bar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1Category("Appearance"), Editor(typeof(UITypeEditor),typeof(UITypeEditor))]
		public C1Border Border
		{
			get 
			{
				return this._border;
			}
			set 
			{ 
				// The new border must not be null, because its HostControl is read without a
				// check; a border hosted elsewhere is re-hosted on this control.
				if(_border != value)
				{
					_border = value;
					if (_border.HostControl != this)
					{
						_border.HostControl = this;
					}
					((IBarHost)this).Refresh();
					OnBorderChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Used by designer or Reset method to reset border.
		/// </summary>
		public void ResetBorder()
		{
			// The existing border is reset in place rather than replaced, so no BorderChanged is
			// raised here.
			this._border.ResetToDefaults();
		}
		
		/// <summary>
		/// Returns a value indicating if border should be serialized.
		/// </summary>
		protected bool ShouldSerializeBorder()
		{
			// The border is serialized only when it differs from its defaults.
			return !_border.IsDefault();
		}

		/// <summary>
		/// If true, the toolbar automatically adjusts it size to fit all items.
		/// </summary>
		[RefreshProperties(RefreshProperties.All), C1Category("Layout"), C1Description("C1ToolBar.AutoSize", "Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items."), DefaultValue(true)]
		public new bool AutoSize
		{
			get { return _autoSize; }
			set 
			{ 
				if(_autoSize != value)
				{
					// The field is stored before Dock is changed, so the OnDockChanged call that
					// follows, which sets AutoSize to false, finds an equal value and does
					// nothing. Example: turning AutoSize off in a C1OutPage sets Dock to Fill, and
					// OnDockChanged then also turns Movable off.
					_autoSize = value;
					 // Layout restarts from the first link.
					 _paintService.FirstLinkIndex = 0;
					CommandLinks.SetAllVisibility(false);
					if (_autoSize == true)
					{
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
					}
					else if (Parent is C1OutPage)
					{
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.Fill);
					}
					_paintService.Deactivate();
				}
			}
		}

		/// <summary>
		/// Units of alignment for vertical toolbars.
		/// </summary>
		[DefaultValue(StringAlignment.Center), C1Description("C1ToolBar.ButtonAlign", "Gets or sets the button alignment for vertical toolbars."), C1Category("Layout")]
		public StringAlignment ButtonAlign
		{
			get { return _buttonAlign; }
			set 
			{ 
				if(_buttonAlign != value)
				{
					_buttonAlign = value;
					ChangeAdornments();
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();			
					OnButtonAlignChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets style of toolbar.
		/// </summary>
		[DefaultValue(ToolBarStyleEnum.Default), C1Category("Layout"), C1Description("C1ToolBar.ToolBarStyle", "Gets or sets the style of the toolbar.")]
		public ToolBarStyleEnum ToolBarStyle
		{
			get { return _style; }
			set 
			{ 
				if(_style != value)
				{
					// ChangeAdornments applies the DropDownMenu overrides; leaving that style
					// restores the vertical defaults only in design mode, writing the fields
					// directly without their Changed events.
					_style = value;
					ChangeAdornments();
					if(_style == ToolBarStyleEnum.Default && DesignMode == true)
					{
						_buttonAlign = StringAlignment.Center;
						_buttonLookVert = ButtonLookFlags.Default;
						_buttonLayoutVert = ButtonLayoutEnum.TextBelow;
					}
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();
					OnToolBarStyleChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show tool tips when mouse cursor is over toolbutton.
		/// </summary>
		[C1Description("C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton."), C1Category("Behavior"), DefaultValue(true)]
		public bool ShowToolTips
		{
			get { return this._showToolTips; }
			set
			{
				// No equality check, so ShowToolTipsChanged is raised on every assignment.
				this._showToolTips = value;
				OnShowToolTipsChanged (EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the value indicating what can be customized in this toolbar.
		/// </summary>
		[DefaultValue( CustomizeOptionsFlags.AllowAll ), C1Category("Behavior"), C1Description("C1ToolBar.CustomizeOptions", "Gets or sets the value indicating what can be customized in this toolbar.")]
		[Localizable(true)]
		public CustomizeOptionsFlags CustomizeOptions
		{
			get { return this._custOptions; }
			set
			{
				if (_flagsForwarder.Equals((object)this._custOptions, (object)value))
				{
					this._custOptions = value;
				}
		    }
		}

		/// <summary>
		/// If true, the toolbar wraps or it shows a [More...] button if not all
		/// items fit on a single line.
		/// </summary>
		[C1Description("C1ToolBar.Wrap", "Gets or sets the value indicating whether to wrap the toolbar or show a \"More...\" button if not all items fit on a single line."), DefaultValue(false), C1Category("Behavior")]
		public bool Wrap
		{
			get 
			{
				// A bar floating in its own form always wraps, and assignments are ignored while
				// it floats; otherwise the flag lives in the layout service's Floating property.
				if(_paintService.IsInForm)
					return true;
				return _paintService.Floating;
			}
			set
			{
				if(_paintService.IsInForm)
				{
					return;
				}
				_paintService.Floating = value;
				_paintService.Deactivate();
				Invalidate();
				OnWrapChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// If true, and ButtonWidth != 0 amd text doesn't fit then it is
		/// either extended (by separating frome the image) or wrapped.
		/// </summary>
		[DefaultValue(false), C1Category("Behavior"), C1Description("C1ToolBar.WrapText", "Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit.")]
		public bool WrapText
		{
			get { return this._wrapText; }
			set 
			{ 
				if(_wrapText != value)
				{
					// Link visibility is reset because wrapped text changes button sizes.
					_wrapText = value;
					CommandLinks.SetAllVisibility(false);
					((IBarHost)this).Refresh();			
					OnWrapTextChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets value indicating whether user can customize
		/// toolbar at runtime.
		/// </summary>
		[C1Description("C1ToolBar.CustomizeMode", "Indicates whether the toolbar is in customize mode."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool CustomizeMode
		{
			// Read-only here; IBarHost.CustomizeMode is the way to change it.
			get { return _paintService.CustMode; }
		}

		/// <summary>
		/// Indicates, if true, whether popup menu item is closed, if the item on that menu
		/// is clicked. Popup menu appears when toolbar cannot fit all items. 
		/// </summary>
		[DefaultValue(true), C1Description("C1ToolBar.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the toolbar closes when an item on that menu is clicked."), C1Category("Behavior")]
		public bool CloseMoreOnItemClick
		{
			get { return this._closePopupOnItemClick; }
			set { this._closePopupOnItemClick = value; }
		}

		#endregion

		#region Control Events Forwarders

		/// <summary>
		/// Called when Wrap property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnWrapChanged(EventArgs e)
		{
			// The forwarders raise their event only when handlers are attached; an override that
			// skips the base call stops the event.
			if(WrapChanged != null)
			{
				WrapChanged(this, e);
			}
		}

		/// <summary>
		/// Called when WrapText property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnWrapTextChanged(EventArgs e)
		{
			if(WrapTextChanged != null)
			{
				WrapTextChanged(this, e);
			}
		}

		/// <summary>
		/// Called when Reset command from Customize dialog is clicked.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected internal virtual void OnReset (EventArgs e)
		{
			// Raised when the Reset command of the Customize dialog is clicked.
			if( Reset != null )
			{
				Reset(this, e);
			}
		}

		/// <summary>
		/// Called when ButtonAlign property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonAlignChanged(EventArgs e)
		{
			if(ButtonAlignChanged != null)
			{
				ButtonAlignChanged(this, e);
			}
		}

		/// <summary>
		/// Called when ButtonWidth property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonWidthChanged(EventArgs e)
		{
			if(ButtonWidthChanged != null)
			{
				ButtonWidthChanged(this, e);
			}
		}

		/// <summary>
		/// Called when MinButtonSize property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnMinButtonSizeChanged(EventArgs e)
		{
			if(MinButtonSizeChanged != null)
			{
				MinButtonSizeChanged(this, e);
			}
		}

		/// <summary>
		/// Called when CustomizeButton property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnCustomizeButtonChanged(EventArgs e)
		{
			if(CustomizeButtonChanged != null)
			{
				CustomizeButtonChanged(this, e);
			}
		}

		/// <summary>
		/// Called when ToolBarStyle property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnToolBarStyleChanged(EventArgs e)
		{
			if(ToolBarStyleChanged != null)
			{
				ToolBarStyleChanged(this, e);
			}
		}

		/// <summary>
		/// Called when Horizontal property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnHorizontalChanged(EventArgs e)
		{
			if(HorizontalChanged != null)
			{
				HorizontalChanged(this, e);
			}
		}

		/// <summary>
		/// Called when Border property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnBorderChanged(EventArgs e)
		{
			if(BorderChanged != null)
			{
				BorderChanged(this, e);
			}
		}

		/// <summary>
		/// Called when floating caption should be measured.
		/// </summary>
		/// <param name="e">contains event data.</param>
		protected virtual void OnMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			if(MeasureFloatingCaption != null)
			{
				MeasureFloatingCaption(this, e);
			}
		}

		/// <summary>
		/// Called when floating caption should be drawn.
		/// </summary>
		/// <param name="e">contains event data.</param>
		protected virtual void OnDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			if(DrawFloatingCaption != null)
			{
				DrawFloatingCaption(this, e);
			}
		}

		/// <summary>
		/// Called when BackHiColor property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// The color table is refreshed before handlers run.
			this._barXPainter.Refresh();
			if(BackHiColorChanged != null)
			{
				BackHiColorChanged(this, e);
			}
		}

		/// <summary>
		/// Called when ForeHiColor property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			// The color table is refreshed before handlers run.
			this._barXPainter.Refresh();
			if(ForeHiColorChanged != null)
			{
				ForeHiColorChanged(this, e);
			}
		}
		
		/// <summary>
		/// Called when ButtonLookHorz property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonLookHorzChanged(EventArgs e)
		{
			if(ButtonLookHorzChanged != null)
			{
				ButtonLookHorzChanged(this, e);
			}
		}
		
		/// <summary>
		/// Called when ButtonLookVert property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonLookVertChanged(EventArgs e)
		{
			if(ButtonLookVertChanged != null)
			{
				ButtonLookVertChanged(this, e);
			}
		}
		
		/// <summary>
		/// Called when ButtonLookEnforceHorz property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonLookEnforceHorzChanged(EventArgs e)
		{
			if(ButtonLookEnforceHorzChanged != null)
			{
				ButtonLookEnforceHorzChanged(this, e);
			}
		}
		
		/// <summary>
		/// Called when ButtonLookEnforceVert property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonLookEnforceVertChanged(EventArgs e)
		{
			if(ButtonLookEnforceVertChanged != null)
			{
				ButtonLookEnforceVertChanged(this, e);
			}
		}
		
		/// <summary>
		/// Called when ButtonLayoutHorz property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonLayoutHorzChanged(EventArgs e)
		{
			if(ButtonLayoutHorzChanged != null)
			{
				ButtonLayoutHorzChanged(this, e);
			}
		}

		/// <summary>
		/// Called when ButtonLayoutVert property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnButtonLayoutVertChanged(EventArgs e)
		{
			if(ButtonLayoutVertChanged != null)
			{
				ButtonLayoutVertChanged(this, e);
			}
		}

		/// <summary>
		/// Called when ShowToolTips property is changed.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if ( ShowToolTipsChanged != null)
			{
				ShowToolTipsChanged( this, e );
			}
		}


		#endregion

		#region Private Methods

		/// <summary>
		/// Exposes the protected DesignMode to other classes of the assembly.
		/// </summary>
		internal bool InDesignMode { get { return this.DesignMode;} }

		/// <summary>
		/// When the holder finishes initializing and no form is bound yet, InitLayout retries the
		/// form binding and resets the layout state.
		/// </summary>
		private void OnCommandHolderChanged(object sender, EventArgs e)
		{
			if (_master == null)
			{
				InitLayout();
			}
		}

		internal void ReleaseMouse()
		{
			OnMouseUp(null);
		}

		internal bool LayoutSuspended { get { return _actMode; } set { _actMode = value; } }

		internal Point SavedLocation
		{
			get 
			{
				// The first read, and every read in design mode, captures the current Location;
				// afterwards the stored value is returned until it is set again.
				if(_formLocation.Equals(C1ToolBar.UnsetLocation) || DesignMode )
				{
					_formLocation = Location;
				}
				return _formLocation; 
			}
			set { _formLocation = value; }
		}

		/// <summary>
		/// Measures the horizontal extent regardless of the current orientation; MeasureVertical
		/// does the same for the vertical one.
		/// </summary>
		internal Size MeasureHorizontal()
		{
			return _paintService.GetTotalSize(true);
		}

		internal Size MeasureVertical()
		{
			return _paintService.GetTotalSize(false);
		}

		internal bool IsChildWindow
		{
			get
			{
				// Tests whether that bit is set in the style of the control's CreateParams.
				CreateParams createParams = CreateParams;
				return (createParams.Style & 0x10000000) == 0x10000000;
			}
		}

		/// <summary>
		/// Only the DropDownMenu style changes anything: alignment, vertical look and layout,
		/// movability and the customize button are written straight to their fields without Changed
		/// events, and the orientation is forced vertical through the layout service. Setters call
		/// it after storing their own value, so these overrides win.
		/// </summary>
		private void ChangeAdornments()
		{
			if(_style == ToolBarStyleEnum.DropDownMenu)
			{
				_buttonAlign = StringAlignment.Near;
				_paintService.Horizontal = false;
				_buttonLookVert = ButtonLookFlags.TextAndImage;
				_buttonLayoutVert = ButtonLayoutEnum.TextOnRight;
				_movable = false;
				_popupMode = false;
			}
		}

		/// <summary>
		/// Internal entry points that let other classes reach the protected, overridable On
		/// methods.
		/// </summary>
		internal void RaiseMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			OnMeasureFloatingCaption(e);
		}

		internal void RaiseDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			OnDrawFloatingCaption(e);
		}

		internal void RaiseBorderChanged()
		{
			OnBorderChanged(EventArgs.Empty);
		}

		/// <summary>
		/// One bit per handler that SubscribeMaster may attach to the master form.
		/// </summary>
		[Flags]
		private enum HookFlags : int
		{
			None = 0,
			ResizeHooked = 1,
			LayoutHooked = 2,
			DeactivateHooked = 4,
		}

		#endregion

		#region IBarStyle

		/// <summary>
		/// IBarStyle is implemented explicitly, so these members are reached only through the
		/// interface.
		/// </summary>
		Control IBarStyle.Control
		{
			get { return this; }
		}

		Font IBarStyle.Font
		{
			// Font and ForeColor are read from the base control, while the highlight colors go
			// through the public properties and their fallbacks.
			get { return base.Font; }
		}

		Color IBarStyle.ForeColor
		{
			get { return base.ForeColor; }
		}

		Color IBarStyle.BackHiColor
		{
			get { return BackHiColor; }
		}

		Color IBarStyle.ForeHiColor
		{
			get { return ForeHiColor; }
		}

		bool IBarStyle.BarLikeMenu 
		{
			// Bars of the DropDownMenu style are reported as menu-like.
			get { return ToolBarStyle == ToolBarStyleEnum.DropDownMenu; }
		}

		ColorTable IBarStyle.Colors
		{ get { return _barXPainter; } }

		void IBarStyle.InvalidateCtl()
		{
			base.Invalidate();
		}

		bool IBarStyle.Horizontal { 
			get 
			{
				return this._paintService.Horizontal;
			} 
		}

		bool IBarStyle.BarIsParked 
		{ get { return _paintService.IsSelectionLocked; } }

		int IBarStyle.DefaultItemSize 
		{ get { return _paintService.LinkHeight; } }

		StringFormat IBarStyle.TextFormat { get { return _paintService.TextFormat; } }

		/// <summary>
		/// The shortcut format is the shared right-to-left format of the controller, not something
		/// stored on this bar.
		/// </summary>
		StringFormat IBarStyle.ShortcutFormat { get { return CommandBarController.RightToLeftFormat; } }

		int IBarStyle.PaddingH { get { return this._paintService.TextOffsetX; } }

		int IBarStyle.PaddingV { get { return this._paintService.TextOffsetY; } }

		#endregion

		#region IBarHost

		CommandLinkList IBarHost.VisibleLinks
		{
			get { return _visibleLinksCol; }
		}

		CommandLinkList IBarHost.MoreLinks
		{
			// The overflow list comes from the layout service.
			get { return _paintService.MoreMenu; }
		}

		CalviNixHolder IBarHost.CommandHolder
		{
			get { return _holder; }
		}

		ISite IBarHost.Site
		{
			get { return this.Site; }
		}

		void IBarHost.Refresh()
		{
			// At run time without a holder, refreshing is skipped entirely. Otherwise the layout
			// service is deactivated, the control repainted, and the parent of an enclosing
			// C1OutPage refreshed too; any exception is swallowed.
			if (CommandHolder == null && !DesignMode)
			{
				return;
			}

			try
			{
				_paintService.Deactivate();
				base.Refresh();
				C1OutPage outPage = Parent as C1OutPage;
				if (outPage != null && outPage.Parent != null)
				{
					outPage.Parent.Refresh();
				}
			}
			catch
			{}
		}

		void IBarHost.Collapse()
		{
			// Collapsing only repaints the whole bar.
			base.Invalidate();
		}

		void IBarHost.Layout(Rectangle rc)
		{
			// Only the given rectangle is invalidated.
			base.Invalidate(rc);
		}

		void IBarHost.SelectLink(IBarHost initiator, CalviNixLink link)
		{
			// The null check guards calls that could arrive before construction has finished.
			if (_paintService != null)
			{
				_paintService.SaveFocusedControl(initiator, link);
			}
		}

		void IBarHost.SetActive(bool value)
		{
			if (_paintService != null)
			{
				_paintService.RestoreFocus(value);
			}
		}

		Form IBarHost.MasterForm
		{
			get 
			{
				// Binds lazily on first read. The setter rebinds only when the form changes: the
				// old handlers are removed and the new form is hooked, and null leaves the bar
				// unbound.
				if(_master == null)
				{
					UnsubMasterEvents();
					_master = FindForm();
					if(_master != null)
					{
						SubscribeMaster(_master);
					}
				}
				return _master;
			}
			set 
			{ 
				if(_master != value)
				{
					UnsubMasterEvents();
					_master = value;
					if(_master != null)
					{
						SubscribeMaster(_master);
					}
				}
			}
		}

		Control IBarHost.MasterParent
		{
			get
			{
				// The bound form when there is one, otherwise the topmost ancestor, or this bar
				// itself when it has no parent.
				Control master = ((IBarHost)this).MasterForm;
				if(master != null)
				{
					return master;
				}
				// Empty-bodied loop that walks to the root of the control tree.
				for(master = this; master.Parent != null; master = master.Parent);
				return master;
			}
		}
		
		void IBarHost.Attach(CalviNixHolder holder, Form form)
		{
			// The holder is assigned before the form, so the holder's handler is in place when the
			// form is bound.
			this.CommandHolder = holder;
			((IBarHost)this).MasterForm = form;
		}

		Form IBarHost.MenuForm
		{
			get 
			{
				// Null unless the bar is hosted directly in a CaptionOverlayForm.
				return Parent as CaptionOverlayForm;
			}
		}

		IContainerControl IBarHost.ActivationMaster
		{
			get
			{
				// Returns the nearest ancestor implementing IContainerControl, such as a Form, or
				// null when there is none.
				for(Control ctl = Parent; ctl != null; ctl = ctl.Parent)
				{
					if( ctl is IContainerControl)
						return ctl as IContainerControl;
				}
				return null;
			}
		}

		bool IBarHost.HitTest(Point screenPoint)
		{
			// The screen point is converted to client coordinates before the test.
			return ClientRectangle.Contains(PointToClient(screenPoint));
		}

		bool IBarHost.HitTestControl(Point screenPoint, out Control containedCtl)
		{
			// Returns whether the point is over the bar; containedCtl is the first child, in
			// Controls order, whose client area contains the point, and it stays null when the
			// point is off the bar or over no child.
			bool overBar = ClientRectangle.Contains(PointToClient(screenPoint));
			containedCtl = null;
			if(overBar)
			{
				foreach(Control ctl in Controls)
				{
					if(ctl.ClientRectangle.Contains(ctl.PointToClient(screenPoint)))
					{
						containedCtl = ctl;
						break;
					}
				}
			}
			return overBar;
		}

		CommandBarController IBarHost.BarAddIn { get { return _paintService; } }

		IBarHost IBarHost.ParentBar { get { return null; } }

		IBarHost IBarHost.TopBar { get { return this; } }

		CalviNixLink IBarHost.ParentLink { get { return null; } }

		void IBarHost.CloseMenus()
		{
			foreach(CalviNixLink link in this.CommandLinks)
			{
				if(link != null)
				{
					link.Command.StateQuery();
				}
			}
		}

		bool IBarHost.DesignMode
		{ get { return DesignMode; } }

		bool IBarHost.CustomizeMode
		{ 	
			get 
			{
				return _paintService.CustMode;
			}
			set
			{ 
				// The unqualified Refresh is Control.Refresh, because IBarHost.Refresh is
				// explicit, so the holder check of IBarHost.Refresh does not apply here.
				_paintService.CustMode = value;
				Refresh();
			}
		}

		/// <summary>
		/// Drag and drop follows the control's AllowDrop setting.
		/// </summary>
		bool IBarHost.AllowDragDrop
		{ get { return AllowDrop; } }

		IBarDesigner IBarHost.BarDesigner
		{
			get { return BarDesignerUtil.GetRootBarDesigner(this);}
		}

		void IBarHost.OnMeasureLink(object link, MeasureLinkEventArgs args)
		{
			// The link object is passed as sender, so handlers receive the link rather than the
			// toolbar.
			if(MeasureLink != null)
			{
				MeasureLink(link, args);
			}
		}

		void IBarHost.OnDrawLink(object link, DrawLinkEventArgs args)
		{
			if(DrawLink != null)
			{
				DrawLink(link, args);
			}
		}

		void IBarHost.OnDrawBar(object link, DrawBarEventArgs args)
		{
			if(DrawBar != null)
			{
				DrawBar(link, args);
			}
		}

		void IBarHost.OnLayoutLink(object link, LayoutLinkEventArgs args)
		{
			if(LayoutLink != null)
			{
				LayoutLink(link, args);
			}
		}

		bool IBarHost.HideNonRecentLinks
		{
			// Always false and assignments are ignored, so this bar never hides non-recent links.
			get 
			{
				return false;
			}
			set {}
		}

		void IBarHost.Rebuild()
		{
			// Each call replaces the color table with a new one; the constructor and the
			// CommandHolder setter call it.
			_barXPainter = ColorTable.Create(this);
			_barXPainter.Refresh();
		}

		void IBarHost.Show()
		{
			// Showing the bar resets the overflow state of the layout service.
			_paintService.ResetOverflow();
		}

		void IBarHost.OnCommandLink(CommandLinkEventArgs args)
		{ 
			if (CurrentLinkChanged != null)
			{
				CurrentLinkChanged(this, args);
			}
		}

		#endregion

		#region IComparerProvider

		IValueComparer IComparerProvider.GetComparer(string propertyName)
		{
			// The same comparer is returned for every property name.
			return _flagsForwarder;
		}

		#endregion
	}
}
