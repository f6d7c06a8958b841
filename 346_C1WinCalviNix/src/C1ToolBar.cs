using C1.Util.Win.BindingInternal;
using C1.Win.CalviNix.Design;
using C1.Win.Localization;
using C1.Win.C1Themes.Shared;
using C1.Win.Interface;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a toolbar on a Windows Form.
	/// </summary>
	[
	Designer("C1.Win.CalviNix.Design.C1ToolBarDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8"),
	DesignerCategory("Form"),
	ToolboxBitmap(typeof(C1ToolBar), "C1ToolBar.png"),
	LicenseProvider(),
	C1Description(typeof(CommandStrings), "C1ToolBar", "Creates a default or drop-down style toolbar with one or more buttons.")
	]
	public class C1ToolBar : Control, IC1ThemeControl, IC1ThemeControlEx, IBarInternal, ICalviNixBar, IC1StyledControl, IFlagsUpdateValidatorHost, IBandItem
	{
		private bool _useThemes;
		private object _theme;
		private CalviNixThemeProxy _themeProxy;

		internal object Theme
		{
			[Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			get { return _theme; }
		}
		bool IC1ThemeControlEx.UseTheme { get { return _useThemes; } }
		CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy { get { return _themeProxy; } }

        /// <summary>
        /// Forgets the theme-supplied font. The control's font is reset only while it still equals
        /// that themed font; a font the user set afterwards is left alone.
        /// </summary>
        private void ResetThemedFont()
        {
            if (object.Equals(Font, _themedFont))
            {
                // This is cleared before ResetFont. ResetFont assigns _themedFont again whenever
                // themes are on, so the order decides whether the font ends up null.
                _themedFont = null;
                ResetFont();
            }
            else
            {
                _themedFont = null;
            }
        }

        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public void ThemeChanged(object theme)
		{
			_theme = theme;
			if (theme == null)
			{
				// A null theme clears themed state and falls back to Office2010Blue, not to the
				// default System style.
				ResetTheme();
				this.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2010Blue;
			}
			else
			{
				// Setting a non-Custom style first runs ResetTheme and clears the colour
				// overrides, so any previous theme state is dropped before the new proxy is
				// created on the next line. Swapping these two lines would let the setter null out
				// the fresh proxy.
				this.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2007Blue;
				_themeProxy = new CalviNixThemeProxy(theme);
				// The theme can name a built-in style for this toolbar. Custom, the fallback when
				// the key is absent, means the theme's own colours and font are used.
				VisualStyle vs = _themeProxy.GetEnum<VisualStyle>(@"CalviNix\C1ToolBar\VisualStyle", C1.Win.CalviNix.VisualStyle.Custom);
				if (vs == C1.Win.CalviNix.VisualStyle.Custom)
				{
					// This flag must be set before VisualStyle is assigned. The getter then
					// reports Custom, ShouldSerializeVisualStyle returns false, and ResetFont
					// restores the themed font instead of clearing it.
					_useThemes = true;
					this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
                    if (ThemeReader.HasFontValue(_themeProxy, @"CalviNix\C1ToolBar\Font"))
                    {
                        // The same font object is stored in both places. ShouldSerializeFont
                        // compares the two, so a theme-supplied font is not persisted as a user
                        // setting.
                        Font = _themedFont = _themeProxy.GetFont(@"CalviNix\C1ToolBar\Font");
                    }
                    else
                    {
                        // The theme has no font for the toolbar, so a font that came from an
                        // earlier theme is dropped, while a font the user set explicitly is kept.
                        ResetThemedFont();
                    }
                }
				else
				{
					// The theme maps to a built-in style, so all theme state is discarded. The
					// setter on the next line would also call ResetTheme, because vs is not
					// Custom.
					ResetTheme();
					this.VisualStyle = vs;
				}
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();
			// The add-in receives the raw theme object, which is null when the theme is removed.
			_barAddIn.SetTheme(theme);
			Invalidate();
		}
		/// <summary>
		/// Drops the proxy and the theme flag. The themed font is reset first, while _useThemes
		/// still reflects the old state.
		/// </summary>
		private void ResetTheme()
		{
            ResetThemedFont();
            _themeProxy = null;
			_useThemes = false;
		}


        static C1ToolBar()
        {
            // Registers a description provider for every object type. Being in the static
            // constructor, it runs once per process, when the type is first used.
            TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))),
                typeof(object));
        }

        private VisualStyle _visualStyle = VisualStyle.System;
        private VisualStyle _visualStyleBase = VisualStyle.System;

        private Color _foreHiColor = Color.Empty;
        private Color _backHiColor = Color.Empty;
        private ButtonLayoutEnum _buttonLayoutHorz;
        private ButtonLayoutEnum _buttonLayoutVert = ButtonLayoutEnum.TextBelow;
        private ButtonLookFlags _buttonLookHorz;
        private ButtonLookFlags _buttonLookVert;

        private bool _movable = true;
        private bool _autoSize = true;

        private StringAlignment _buttonAlign = StringAlignment.Center;

        private bool _showToolTips = true;

        /// <summary>
        /// Set while the toolbar is being moved by code. OnLocationChanged then does not treat the
        /// move as a user position and leaves _oldLocation alone.
        /// </summary>
        private bool _locationAutoChanging;
        internal void LocationAutoChanging()
        {
            _locationAutoChanging = true;
        }
        internal void LocationAutoChanged()
        {
            _locationAutoChanging = false;
        }
        /// <summary>
        /// Null means no position has been recorded yet.
        /// </summary>
        private Point? _oldLocation;
        internal Point OldLocation
        {
            // Until a user position has been recorded, the current location counts as the old one.
            get { return (_oldLocation == null) ? Location : _oldLocation.Value; }
            set { _oldLocation = value; }
        }

        private bool _closeMoreOnItemClick = true;

        private Color _backColor = Color.Empty;

        private CustomizeOptionsFlags _customizeOptions = CustomizeOptionsFlags.AllowAll;

        private IFlagsUpdateValidator _uvCustomizeOptions;
        private CalviNixHolder _commandHolder;
        private C1VisibleLinks _visibleLinks;
        private CalviNixLinks _commandLinks;
        private VisualStyleDescriptor _styleDescriptor;
        private C1.Util.Win.AmbientPropertyMonitor _ambientVisualStyleMonitor;
        private ToolBarAddIn _barAddIn;
        private Form _form;
        private Control _parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToolBar"/> class.
        /// </summary>
        public C1ToolBar()
        {
            // Only the public constructor validates the license. The internal one skips the check
            // for instances created by the library itself.
            ProviderInfo.Validate(typeof(C1ToolBar), this);

            Initialize();
        }

        internal C1ToolBar(bool licensed)
        {
            Initialize();
        }
        private void Initialize()
        {
            // SupportsTransparentBackColor must be set before base.BackColor is set to Transparent
            // below, because Windows Forms rejects a transparent back colour without this style.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // The add-in and both link collections must exist before RecreateStyleDescriptor runs.
            // That method touches CommandLinks, and many property getters forward to _barAddIn.
            _barAddIn = new ToolBarAddIn(this);
            _visibleLinks = new C1VisibleLinks(this);
            _commandLinks = new CalviNixLinks(this);

            // create AmbientPropertyMonitor instances
            _ambientVisualStyleMonitor = new C1.Util.Win.AmbientPropertyMonitor(this, "VisualStyle");

            ((IC1StyledControl)this).RecreateStyleDescriptor();

            _border = new C1Border(this);

            // This goes to the base property because the public TabStop below is fixed at false
            // and ignores assignments.
            base.TabStop = false;
            base.BackColor = System.Drawing.Color.Transparent;

            // One validator serves CustomizeOptions. GetValidator returns it whatever property
            // name is asked for.
            _uvCustomizeOptions = FlagsConverter.NewUpdateValidator(this, "CustomizeOptions"); 
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1.Win.CalviNix.C1ToolBar"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both disposables are nulled after disposal, so a second Dispose call skips them.
                if (_styleDescriptor != null)
                    _styleDescriptor.Dispose();
                _styleDescriptor = null;

                if (_ambientVisualStyleMonitor != null)
                    _ambientVisualStyleMonitor.Dispose();
                _ambientVisualStyleMonitor = null;

                // Detaches from the master form, removing only the handlers that PlugEvents
                // recorded in _eventFlags.
                UnplugEvents();

                if (_commandHolder != null)
                    _commandHolder.InitComplete -= new EventHandler(OnInitComplete);

                // The parent's Resize and Layout handlers are attached in OnParentChanged and must
                // be removed here, or the parent keeps this disposed toolbar alive.
                if (_parent != null)
                {
                    _parent.Resize -= new EventHandler(FormResizedHandler);
                    _parent.Layout -= new LayoutEventHandler(FormLayoutHandler);
                }

                // A disposed toolbar must not stay on the popup stack, so all open drop-downs are
                // closed without restoring the active control.
                if (CalviNixStack.CurrentStack.Contains(this))
                {
                    BarAddIn.PopDownAll(false);
                }
            }
            base.Dispose(disposing);
        }
		
		/// <summary>
		/// Accessibility
		/// </summary>
		/// <returns></returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ToolBarAccessibleObject(this);
		}

		C1VisibleLinks IBarInternal.VisibleLinks
		{
			get { return _visibleLinks; }
		}
		Control IC1StyledControl.Control
		{
			get { return this; }
		}

		C1VisibleLinks IBarInternal.MoreLinks
		{
			get
			{
				return _barAddIn.MoreLinks;
			}
		}
		CalviNixHolder IBarInternal.CommandHolder
		{
			get
			{
				return _commandHolder;
			}
		}

		Font IC1StyledControl.Font
		{
			get { return base.Font; }
		}

		Color IC1StyledControl.ForeColor
		{
			get { return base.ForeColor; }
		}
		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackHiColor; }
		}
		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeHiColor; }
		}
		bool ICalviNixBar.BarLikeMenu
		{
			get { return this.ToolBarStyle == ToolBarStyleEnum.DropDownMenu; }
		}

		ISite IBarInternal.Site { get { return base.Site; } }
		void IBarInternal.Refresh()
		{
			// At run time a toolbar without a command holder does no layout. In the designer it
			// lays out anyway, so it can be edited before a holder exists.
			if (this.CommandHolder == null && !DesignMode)
				return;
			this._barAddIn.OnLayout();
			this.Invalidate();
			// A toolbar hosted on an outlook page also repaints the page's container, so the page
			// area around the bar is redrawn.
			if (this.Parent is C1OutPage page && page.Parent != null)
			{
				if (page.Parent is C1OutBar)
				    (page.Parent as C1OutBar).Invalidate();
				else
				    page.Parent.Invalidate();
			}
		}
		void IBarInternal.Invalidate()
		{
			this.Invalidate();
		}
		void IBarInternal.Invalidate(Rectangle r)
		{
			this.Invalidate(r);
		}
		bool IBarInternal.FilterAccessKeys
		{
			get { return true; }
		}
		void IBarInternal.PopUp(IBarInternal parent, CalviNixLink cl)
		{
			if (this._barAddIn != null)
				this._barAddIn.OnPopUp(parent, cl);
		}
		void IBarInternal.PopDown(bool restoreActive)
		{
			if (this._barAddIn != null)
				this._barAddIn.OnPopDown(restoreActive);
		}
		Form IBarInternal.MasterForm
		{
			get
			{
				// The form is looked up again lazily, either when none is cached or when the
				// cached one has been disposed. Events are moved from the old form to the new one.
				if (this._form == null || this._form.IsDisposed)
				{
					this.UnplugEvents();
					this._form = this.FindForm();
					if (this._form != null)
						this.PlugEvents();
				}
				return _form;
			}
			set
			{
				// Handlers are rewired only when the form actually changes, so they are never
				// attached twice to the same form.
				if (this._form != value)
				{
					this.UnplugEvents();
					this._form = value;
					if (this._form != null)
						this.PlugEvents();
				}
			}
		}
		Control IBarInternal.MasterParent
		{
			get
			{
				// Prefers the master form. Without one, the topmost ancestor is returned, which is
				// this toolbar itself when it has no parent.
				Control f = ((IBarInternal)this).MasterForm;
				if (f != null)
					return f;
				f = this;
				while (f.Parent != null)
					f = f.Parent;
				return f;
			}
		}
		void IBarInternal.SetHolderAndMasterForm(CalviNixHolder h, Form f)
		{
			// A docking-tab drag window is never taken as the master form or a source of a holder.
			if (f is DockingTabDragger)
				return;
			this.CommandHolder = h;
			((IBarInternal)this).MasterForm = f;
			// Layout is redone so that sizes reflect the new holder and form.
			this.OnLayout(new LayoutEventArgs(f, string.Empty));
		}
		Form IBarInternal.MenuForm
		{
			get { return this.Parent as FloatingForm; }
		}
		IContainerControl IBarInternal.ActivationMaster
		{
			get
			{
				// Returns the nearest ancestor container control, or null when none exists.
				for (Control maingrand = Parent; maingrand != null; maingrand = maingrand.Parent)
					if (maingrand is IContainerControl)
						return maingrand as IContainerControl;
				return null;
			}
		}

		bool IBarInternal.ContainsScreenPoint(Point p)
		{
			// The bar's screen rectangle is clipped by each ancestor's client area, so
			// scrolled-off or hidden parts do not count as inside. A fully clipped bar contains no
			// point.
			Rectangle bounds = this.RectangleToScreen(this.ClientRectangle);
			for (Control view = Parent; view != null; view = view.Parent)
			{
				Rectangle viewBounds = view.RectangleToScreen(view.ClientRectangle);
				bounds.Intersect(viewBounds);
			}
			return bounds.Contains(p);
		}

		bool IBarInternal.ContainsScreenPoint(Point p, out Control ctrl)
		{
			bool res = ((IBarInternal)this).ContainsScreenPoint(p);
			ctrl = null;
			if (res == true)
			{
				// Child controls are tested only when the point is within the visible bar. The
				// first child that contains it wins, and ctrl stays null when none does.
				foreach (Control c in Controls)
					if (c.ClientRectangle.Contains(c.PointToClient(p)))
					{
						ctrl = c;
						break;
					}
			}
			return res;
		}
		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return this._styleDescriptor; }
		}
		void IC1StyledControl.StyleDescriptorChanged()
		{
			this.Invalidate();
		}
		bool IC1StyledControl.VisualStyleOwn
		{
			get
			{
				return ShouldSerializeVisualStyle();
			}
		}
		BarAddIn IBarInternal.BarAddIn
		{
			get
			{
				return this._barAddIn;
			}
		}
		IBarInternal IBarInternal.ParentBar
		{
			get
			{
				return null; 
			}
		}
		IBarInternal IBarInternal.TopBar
		{
			get { return this; }
		}

		CalviNixLink IBarInternal.ParentLink
		{
			get
			{
				return null;
			}
		}
		void IBarInternal.QueryCommandsStatus()
		{
			// Null entries in the link collection are skipped.
			foreach (CalviNixLink cl in this.CommandLinks)
				if (cl != null)
					cl.Command.StateQuery();
		}
		bool IBarInternal.DesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}
		bool IBarInternal.CustomizeMode
		{
			get
			{
				return _barAddIn.CustMode;
			}
			set
			{
				_barAddIn.CustMode = value;
				Refresh();
			}
		}
		bool IBarInternal.AllowDragDrop
		{
			get
			{
				return this.AllowDrop;
			}
			
		}
		IBarDesigner IBarInternal.BarDesigner
		{
			get
			{
				if (CalviNix.BarDesignerHelper != null)
					return CalviNix.BarDesignerHelper.GetRootBarDesigner(this);
				else
					return null;
			}
		}

		void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if (_measureLinkEvent != null)
				_measureLinkEvent(sender, e);
		}

		void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (_drawLinkEvent != null)
				_drawLinkEvent(sender, e);
		}

		void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if (_drawBarEvent != null)
				_drawBarEvent(sender, e);
		}

		void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (_layoutLinkEvent != null)
				_layoutLinkEvent(sender, e);
		}

		bool IBarInternal.HideNonRecentLinks
		{
			get { return false; }
			// The toolbar never hides non-recent links, so assignments are ignored.
			set  { return; }
		}

		void IC1StyledControl.RecreateStyleDescriptor()
		{
			((IBarInternal)this).CommandLinks.SetMeasureFlag(false);
			// The previous descriptor is disposed before it is replaced, so its resources are
			// freed.
			if(_styleDescriptor != null)
				_styleDescriptor.Dispose();
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			// The new descriptor is reset right away so that its default colours reflect the
			// current state.
			_styleDescriptor.Reset();
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateRootSource();
		}

		void IBarInternal.ClearExtension()
		{
			_barAddIn.ClearExtension();
		}
		bool ICalviNixBar.Horizontal
		{
			get
			{
				return _barAddIn.Horizontal;
			}
		}
		bool ICalviNixBar.BarIsParked
		{
			get
			{
				return _barAddIn.BarIsParked;
			}
		}
		int ICalviNixBar.DefaultItemSize
		{
			get
			{
				return this._barAddIn.ItemSize;
			}
		}
		StringFormat ICalviNixBar.TextFormat
		{
			get
			{
				return _barAddIn.TextFormat;
			}
		}
		StringFormat ICalviNixBar.ShortcutFormat
		{
			get
			{
				// Shortcut text is aligned according to the reading direction.
				return (RightToLeft == RightToLeft.No) ? BarAddIn.s_menuShortcutFormat : BarAddIn.s_menuShortcutFormatR;
			}
		}
		int ICalviNixBar.PaddingH
		{
			get
			{
				return this._barAddIn.PaddingH;
			}
		}
		int ICalviNixBar.PaddingV
		{
			get
			{
				return this._barAddIn.PaddingV;
			}
		}
		CommandBarRenderer ICalviNixBar.Renderer
		{
			get
			{
				// The renderer is chosen from VisualStyleBase, so a Custom toolbar keeps drawing
				// with the last built-in style it had.
				return VisualStyleRenderer.GetCommandBarRenderer(_visualStyleBase);
			}
		}
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		]
		public VisualStyle VisualStyleBase
		{
			get { return _visualStyleBase; }
			set { _visualStyleBase = value; }
		}


		/// <summary>
		/// The property name is ignored. CustomizeOptions is the only flags property with a
		/// validator.
		/// </summary>
		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			return _uvCustomizeOptions;
		}
		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			if (_currentLinkChangedEvent != null)
				_currentLinkChangedEvent(this, e);
		}
		

		EventHandler _resetEvent;
		/// <summary>
		/// Occurs when the <see cref="C1ToolBar"/> is reset to its default state.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.Reset", "Event fired when Reset command from Customize dialog is clicked.")
		]
		public event EventHandler Reset
		{
			add { _resetEvent += value; }
			remove { _resetEvent -= value; }
		}

		EventHandler _buttonLookHorzChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ButtonLookHorz"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookHorzChanged", "Occurs when the value of the ButtonLookHors property changes.")
		]
		public event EventHandler ButtonLookHorzChanged
		{
			add { _buttonLookHorzChangedEvent += value; }
			remove { _buttonLookHorzChangedEvent -= value; }
		}

		EventHandler _buttonLookVertChangedEvent;

		/// <summary>
		/// Occurs when the value of the <see cref="ButtonLookVert"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookVertChanged", "Occurs when the value of the ButtonLookVert property changes.")
		]
		public event EventHandler ButtonLookVertChanged
		{
			add { _buttonLookVertChangedEvent += value; }
			remove { _buttonLookVertChangedEvent -= value; }
		}
		EventHandler _buttonLookEnforceHorzChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ButtonLookEnforceHorz"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceHorzChanged", "Occurs when the value of the ButtonLookEnforceHors property changes.")
		]
		public event EventHandler ButtonLookEnforceHorzChanged
		{
			add { _buttonLookEnforceHorzChangedEvent += value; }
			remove { _buttonLookEnforceHorzChangedEvent -= value; }
		}
		EventHandler _buttonLookEnforceVertChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ButtonLookEnforceVert"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceVertChanged", "Occurs when the value of the ButtonLookEnforceVert property changes.")
		]
		public event EventHandler ButtonLookEnforceVertChanged
		{
			add { _buttonLookEnforceVertChangedEvent += value; }
			remove { _buttonLookEnforceVertChangedEvent -= value; }
		}

		EventHandler _buttonLayoutHorzChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ButtonLayoutHorz"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutHorzChanged", "Occurs when the value of the ButtonLayoutHors property changes.")
		]
		public event EventHandler ButtonLayoutHorzChanged
		{
			add { _buttonLayoutHorzChangedEvent += value; }
			remove { _buttonLayoutHorzChangedEvent -= value; }
		}
		EventHandler _buttonLayoutVertChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ButtonLayoutVert"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutVertChanged", "Occurs when the value of the ButtonLayoutVert property changes.")
		]
		public event EventHandler ButtonLayoutVertChanged
		{
			add { _buttonLayoutVertChangedEvent += value; }
			remove { _buttonLayoutVertChangedEvent -= value; }
		}
		EventHandler _buttonAlignChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ButtonAlign"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonAlignChanged", "Occurs when the value of the ButtonAlign property changes.")
		]
		public event EventHandler ButtonAlignChanged
		{
			add { _buttonAlignChangedEvent += value; }
			remove { _buttonAlignChangedEvent -= value; }
		}
		EventHandler _buttonWidthChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ButtonWidth"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ButtonWidthChanged", "Occurs when the value of the ButtonWidth property changes.")
		]
		public event EventHandler ButtonWidthChanged
		{
			add { _buttonWidthChangedEvent += value; }
			remove { _buttonWidthChangedEvent -= value; }
		}
		EventHandler _minButtonSizeChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="MinButtonSize"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.MinButtonSizeChanged", "Occurs when the value of the MinButtonSize property changes.")
		]
		public event EventHandler MinButtonSizeChanged
		{
			add { _minButtonSizeChangedEvent += value; }
			remove { _minButtonSizeChangedEvent -= value; }
		}
		EventHandler _customizeButtonChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="CustomizeButton"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeButtonChanged", "Occurs when the value of the CustomizeButton property changes.")
		]
		public event EventHandler CustomizeButtonChanged
		{
			add { _customizeButtonChangedEvent += value; }
			remove { _customizeButtonChangedEvent -= value; }
		}
		EventHandler _borderChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="Border"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.BorderChanged", "Occurs when the value of the Border property changes.")
		]
		public event EventHandler BorderChanged
		{
			add { _borderChangedEvent += value; }
			remove { _borderChangedEvent -= value; }
		}
		EventHandler _toolBarStyleChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ToolBarStyle"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ToolBarStyleChanged", "Occurs when the value of the ToolBarStyle property changes.")
		]
		public event EventHandler ToolBarStyleChanged
		{
			add { _toolBarStyleChangedEvent += value; }
			remove { _toolBarStyleChangedEvent -= value; }
		}
		EventHandler _horizontalChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="Horizontal"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.HorizontalChanged", "Occurs when the value of the Horizontal property changes.")
		]
		public event EventHandler HorizontalChanged
		{
			add { _horizontalChangedEvent += value; }
			remove { _horizontalChangedEvent -= value; }
		}
		EventHandler _showToolTipsChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="ShowToolTips"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")
		]
		public event EventHandler ShowToolTipsChanged
		{
			add { _showToolTipsChangedEvent += value; }
			remove { _showToolTipsChangedEvent -= value; }
		}

		EventHandler _backHiColorChangedEvent;
		/// <summary>
		/// Occurs when the value of the <see cref="BackHiColor"/> property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")
		]
		public event EventHandler BackHiColorChanged
		{
			add { _backHiColorChangedEvent += value; }
			remove { _backHiColorChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the value of the <see cref="ForeHiColor"/> property changes.
		/// </summary>
		EventHandler _foreHiColorChangedEvent;
		[
		C1Description(typeof(CommandStrings), "C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")
		]
		public event EventHandler ForeHiColorChanged
		{
			add { _foreHiColorChangedEvent += value; }
			remove { _foreHiColorChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner draw link needs to be measured.
		/// </summary>
		
		[
		C1Description(typeof(CommandStrings), "C1Bar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")
		]
		public event MeasureLinkEventHandler MeasureLink
		{
			add { _measureLinkEvent += value; }
			remove { _measureLinkEvent -= value; }
		}
		MeasureLinkEventHandler _measureLinkEvent;

		/// <summary>
		/// Occurs when an owner draw link needs to layout its text, image and control within the link bounds.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1Bar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")
		]
		public event LayoutLinkEventHandler LayoutLink
		{
			add { _layoutLinkEvent += value; }
			remove { _layoutLinkEvent -= value; }
		}
		LayoutLinkEventHandler _layoutLinkEvent;

		/// <summary>
		/// Occurs when an owner drawn link needs to be drawn.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1Bar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")
		]
		public event DrawLinkEventHandler DrawLink
		{
			add { _drawLinkEvent += value; }
			remove { _drawLinkEvent -= value; }
		}
		private DrawLinkEventHandler _drawLinkEvent;

		/// <summary>
		/// Occurs when an owner drawn menu or toolbar needs to be drawn.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1Bar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")
		]
		public event DrawBarEventHandler DrawBar
		{
			add { _drawBarEvent += value; }
			remove { _drawBarEvent -= value; }
		}
		private DrawBarEventHandler _drawBarEvent;

		/// <summary>
		/// Occurs when a floating toolbar's caption needs to be measured. Allows to customize the toolbar's size.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.MeasureFloatingCaption", "Occurs when a floating toolbar's caption needs to be measured. Allows to customize the toolbar's size.")
		]
		public event MeasureFloatingCaptionEventHandler MeasureFloatingCaption
		{
			add { _measureFloatingCaptionEvent += value; }
			remove { _measureFloatingCaptionEvent -= value; }
		}
		private MeasureFloatingCaptionEventHandler _measureFloatingCaptionEvent;

		/// <summary>
		/// Occurs when a floating toolbar's caption needs to be drawn. Allows to owner draw the caption.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.DrawFloatingCaption", "Occurs when a floating toolbar's caption needs to be drawn. Allows to owner draw the caption.")
		]
		public event DrawFloatingCaptionEventHandler DrawFloatingCaption
		{
			add { _drawFloatingCaptionEvent += value; }
			remove { _drawFloatingCaptionEvent -= value; }
		}
		private DrawFloatingCaptionEventHandler _drawFloatingCaptionEvent;

		/// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")
		]
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add { _currentLinkChangedEvent += value; }
			remove { _currentLinkChangedEvent -= value; }
		}
		private CommandLinkEventHandler _currentLinkChangedEvent;

		/// <summary>
		/// Occurs when the value of the <see cref="Wrap"/> property changes.
		/// </summary>
		EventHandler _wrapChangedEvent;
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.WrapChanged", "Occurs when the value of the Wrap property changes.")
		]
		public event EventHandler WrapChanged
		{
			add { _wrapChangedEvent += value; }
			remove { _wrapChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="WrapText"/> property changes.
		/// </summary>
		EventHandler _wrapTextChangedEvent;
		[
		C1Description(typeof(CommandStrings), "C1ToolBar.WrapTextChanged", "Occurs when the value of the WrapText property changes.")
		]
		public event EventHandler WrapTextChanged
		{
			add { _wrapTextChangedEvent += value; }
			remove { _wrapTextChangedEvent -= value; }
		}
		EventHandler _visualStyleChangedEvent;
		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> has changed.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed."),
		]
		public event EventHandler VisualStyleChanged
		{
			add { _visualStyleChangedEvent += value; }
			remove { _visualStyleChangedEvent -= value; }
		}

		#region events plugging/unplugging
		/// <summary>
		/// Records which form handlers are attached, so UnplugEvents removes exactly those and
		/// never unsubscribes a handler it did not add.
		/// </summary>
		[Flags]
		private enum EventFlags
		{
			None = 0,
			Resize = 1,
			Layout = 2,
			Deactivate = 4
		}
		private EventFlags _eventFlags;


		private void PlugEvents()
		{
			_form.Resize += new EventHandler(FormResizedHandler);
			_form.Layout += new LayoutEventHandler(FormLayoutHandler);
			_eventFlags |= EventFlags.Resize | EventFlags.Layout;
			// Deactivate is not hooked in the designer, so open drop-downs are not closed while
			// designing.
			if (!DesignMode)
			{
				_form.Deactivate += new EventHandler(FormDeactivateHandler);
				_eventFlags |= EventFlags.Deactivate;
			}
		}
		private void UnplugEvents()
		{
			if (_form != null)
			{
				if ((_eventFlags & EventFlags.Resize) != 0)
					_form.Resize -= new EventHandler(FormResizedHandler);
				if ((_eventFlags & EventFlags.Layout) != 0)
					_form.Layout -= new LayoutEventHandler(FormLayoutHandler);
				if ((_eventFlags & EventFlags.Deactivate) != 0)
					_form.Deactivate -= new EventHandler(FormDeactivateHandler);
			}
			// Cleared even when no form is cached, so the flags never refer to a form that is
			// gone.
			_eventFlags = EventFlags.None;
		}

        private void FormDeactivateHandler(object sender, EventArgs e)
        {
            // Nothing is done when no popup is open, or when the stack itself is switching the
            // active window, which would otherwise close popups while opening them.
            if ((CalviNixStack.CurrentStack.IsEmpty == false) && !CalviNixStack.CurrentStack.ChangingActiveState)
            {
                Point pt = MousePosition;
                // When the form loses activation while the mouse is over one of the open bars, the
                // popups stay open. Otherwise all of them are closed and activation is restored.
                foreach (object bar in CalviNixStack.CurrentStack)
                {
                    if (((IBarInternal)bar).ContainsScreenPoint(pt))
                        return;
                }
                BarAddIn.PopDownAll(true);
            }
        }

        private void FormResizedHandler(object sender, EventArgs e)
        {
            DoFormLayout();
        }
        private void FormLayoutHandler(object sender, LayoutEventArgs e)
        {
            DoFormLayout();
        }
        private void DoFormLayout()
        {
            Form form = FindForm();
            // A minimized form, or a minimized MDI parent, reports a zero client size. Laying out
            // then would squeeze the bar, so layout is skipped.
            if (form != null && form.WindowState == FormWindowState.Minimized) return;
            if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized) return;
            if (this.AutoSize && Parent != null)
            {
                Size size = Parent.ClientSize;
                // Inside a command dock, the space available is the dock's container, not the dock
                // itself, whose size follows its bars.
                if (Parent is CalviNixDock && Parent.Parent != null)
                    size = Parent.Parent.ClientSize;
                // A zero width or height, as during form creation or minimizing, would produce a
                // degenerate layout, so it is skipped.
                if (size.Width > 0 && size.Height > 0)
                {
                    // The flag is set before OnLayout so the add-in can tell a layout caused by
                    // the form from one caused by the toolbar itself.
                    _barAddIn.InFormLayout = true;
                    this._barAddIn.OnLayout();
                }
            }
        }

#endregion

        /// <summary>
        /// Returns the component that supplies the ambient value of the specified property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <returns>The component that supplies the ambient value, or null.</returns>
        public Component IC1GetAmbientRootSource(string propertyName)
        {
            // VisualStyle is inherited from the active command holder unless the holder uses
            // Custom. For any other property, or when no holder is found, there is no ambient
            // source.
            if (propertyName == "VisualStyle")
            {
                CalviNixHolder holder = MiscHelper.GetActiveCommandHolder(this);
                if (holder != null && holder.VisualStyle != C1.Win.CalviNix.VisualStyle.Custom)
                    return holder;
            }
            return null;
        }

        /// <summary>
        /// Raises the DockChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnDockChanged(EventArgs e)
        {
            if (Dock != DockStyle.None)
            {
                // A docked toolbar can be neither auto-sized nor moved. These are set through
                // property descriptors so the designer records the changes and can undo them.
                TypeDescriptor.GetProperties(this)["AutoSize"].SetValue(this, false);
                TypeDescriptor.GetProperties(this)["Movable"].SetValue(this, false);
            }

            // Measuring is invalidated because a dock change can change the orientation and the
            // available length.
            CommandLinks.SetMeasureFlag(false);
            if (Parent != null && Dock != DockStyle.None)
            {
                // The docked dimension is filled at once, before the base class lays out. Fill
                // also moves the bar to the parent's client origin.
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
                        SetBounds(0, 0, Parent.ClientRectangle.Width, Parent.ClientRectangle.Height);
                        break;
                }
            }
            base.OnDockChanged(e);
        }
        /// <summary>
        /// Waits for an ancestor to gain a parent when no command holder could be found yet. The
        /// handler removes itself first, so each subscription fires at most once.
        /// </summary>
        private void _onAncestorParentChanged(object sender, EventArgs e)
        {
            ((Control)sender).ParentChanged -= _onAncestorParentChanged;
            if (this.CommandHolder == null)
            {
                this.CommandHolder = BarAddIn.ProvideHolder(this);
                if (this.CommandHolder == null)
                {
                    Control stop = null;
                    // Walks to the current topmost ancestor and listens there, so the search
                    // continues as the control tree is built up level by level.
                    for (Control top = sender as Control; top != null; top = top.Parent)
                        stop = top;
                    if (stop != null)
                        stop.ParentChanged += _onAncestorParentChanged;
                }
            }
        }
        /// <summary>
        /// Raises the ParentChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // re-bind to holder
            if (this.CommandHolder == null && this.Parent != null)
            {
                // The holder search starts at the new parent. When none is found, the toolbar
                // waits for that parent to be placed somewhere else.
                this.CommandHolder = BarAddIn.ProvideHolder(this.Parent);
                if (this.CommandHolder == null)
                    this.Parent.ParentChanged += _onAncestorParentChanged;
            }

            if (_parent != null)
            {
                // The old parent's handlers are removed before the new ones are added. Exceptions
                // are swallowed because the old parent may already be disposed.
                try
                {
                    _parent.Resize -= new EventHandler(FormResizedHandler);
                    _parent.Layout -= new LayoutEventHandler(FormLayoutHandler);
                }
                catch
                {
                }
            }
            _parent = this.Parent;
            // A new parent can change the available size and the fonts, so links are measured
            // again.
            CommandLinks.SetMeasureFlag(false);
            if (_parent != null)
            {
                _parent.Resize += new EventHandler(FormResizedHandler);
                _parent.Layout += new LayoutEventHandler(FormLayoutHandler);
                // The style descriptor may take defaults from the new container, so it is reset.
                if (_styleDescriptor != null)
                    _styleDescriptor.Reset();
                // The customize button exists only in a command dock or a floating form. Any other
                // parent turns it off silently; the CustomizeButton setter would throw instead.
                if (!(Parent is CalviNixDock) && !(Parent is FloatingForm) && _customizeButton)
                    _customizeButton = false;
            }
            this._barAddIn.OnParentChanged(e);
        }

		/// <summary>
		/// Raises the Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			this._barAddIn.OnPaint(e);
		}

        /// <summary>
        /// Raises the ControlAdded event.
        /// </summary>
        /// <param name="e">A ControlEventArgs that contains the event data.</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Adding or removing a child control can change link sizes, so measuring is
            // invalidated.
            CommandLinks.SetMeasureFlag(false);
            base.OnControlAdded(e);
            // A transparent child placed on a renderer that paints a solid background receives the
            // toolbar's colour, so it does not show what lies behind the toolbar.
            if (e.Control.BackColor == Color.Transparent && ((ICalviNixBar)this).Renderer.SolidBackgound)
                e.Control.BackColor = this.BackColor;
        }
        /// <summary>
        /// Raises the ControlRemoved event.
        /// </summary>
        /// <param name="e">A ControlEventArgs that contains the event data.</param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            CommandLinks.SetMeasureFlag(false);
            base.OnControlRemoved(e);
        }
        /// <summary>
        /// Raises the Layout event.
        /// </summary>
        /// <param name="e">A LayoutEventArgs that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // The add-in arranges the links before the base layout runs, so docked child controls
            // see the final size.
            this._barAddIn.OnLayout();
            base.OnLayout(e);
        }
        /// <summary>
        /// Raises the LocationChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Only moves not marked as automatic are recorded as the user's position.
            if (!_locationAutoChanging)
            {
                _oldLocation = this.Location;
            }
            // An auto-sized toolbar may have to change its size after a move, for example when it
            // hits the edge of its container.
            if (_autoSize)
            {
                this._barAddIn.OnLayout();
            }
        }
        /// <summary>
        /// Raises the FontChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Text sizes depend on the font, so the links are measured again and laid out.
            CommandLinks.SetMeasureFlag(false);
            this._barAddIn.OnLayout();
        }
        /// <summary>
        /// Raises the SystemColorsChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // Default colours come from system colours, so the descriptor is reset and the add-in
            // is told the style changed.
            _styleDescriptor?.Reset();
            this._barAddIn.StyleDescriptorChanged();
        }
        /// <summary>
        /// Initializes the control layout.
        /// </summary>
        protected override void InitLayout()
        {
            // Forms are bound only once here. Later form changes are picked up by MasterForm when
            // the cached form is disposed.
            if (this._form == null)
            {
                this.UnplugEvents();
                _form = this.FindForm();
                if (this._form != null)
                    this.PlugEvents();
            }
            // The add-in is initialised before the base layout so its sizes are ready.
            this._barAddIn.OnInitLayout();
            base.InitLayout();
        }
        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // In the designer, mouse input is not passed to the add-in or to base handlers, so
            // clicks do not run commands or open menus.
            if (!DesignMode)
            {
                this._barAddIn.OnMouseEnter(e);
                base.OnMouseEnter(e);
            }
        }
        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                this._barAddIn.OnMouseMove(e);
                base.OnMouseMove(e);
            }
        }
        /// <summary>
        /// Raises the MouseHover event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnMouseHover(EventArgs e)
        {
            if (!DesignMode)
            {
                this._barAddIn.OnMouseHover(e);
                base.OnMouseHover(e);
            }
        }
        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                this._barAddIn.OnMouseDown(e);
                base.OnMouseDown(e);
            }
            else
            {
                // Design-time clicks go to the root bar designer for link selection and editing.
                if (CalviNix.BarDesignerHelper != null)
                    CalviNix.BarDesignerHelper.GetRootBarDesigner(this).OnBarMouseDown(e);
            }
        }

        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                this._barAddIn.OnMouseUp(e);
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Raises the MouseWheel event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                this._barAddIn.OnMouseWheel(e);
                base.OnMouseWheel(e);
            }
        }

        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (!DesignMode)
            {
                this._barAddIn.OnMouseLeave(e);
                base.OnMouseLeave(e);
            }
            else
            {
                // Lets the root bar designer clear its hover feedback.
                if (CalviNix.BarDesignerHelper != null)
                    CalviNix.BarDesignerHelper.GetRootBarDesigner(this).OnBarMouseLeave();
            }
        }

        /// <summary>
        /// Raises the BackgroundImageChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            // A background image is only honoured by the Custom style, so assigning one switches
            // to it. Removing the image leaves the style as it is.
            if (this.BackgroundImage != null)
                this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
        }
        /// <summary>
        /// Raises the BackgroundImageLayoutChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            _styleDescriptor?.Reset();
            base.OnBackgroundImageLayoutChanged(e);
        }
        /// <summary>
        /// Raises the BackColorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // An explicit background colour switches the style to Custom. When the colour is
            // cleared, the descriptor is reset so its default colour is recomputed.
            if (this.ShouldSerializeBackColor())
            {
                this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
            }
            else if (_styleDescriptor != null)
            {
                _styleDescriptor.Reset();
            }
            // The parent is repainted because the toolbar background can be transparent over it.
            if (Parent != null)
                Parent.Invalidate();
        }

        /// <summary>
        /// Raises the ForeColorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            // Any foreground colour other than the Control default switches the style to Custom.
            // Going back to the default does not restore the previous style.
            if (this.ForeColor != Control.DefaultForeColor)
            {
                this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
            }
        }

        /// <summary>
        /// Sets the control to the specified visible state.
        /// </summary>
        /// <param name="value">True to make the control visible; otherwise, false.</param>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            // The add-in is told after the base call, so it sees the new window visibility.
            _barAddIn.OnSetVisibleCore(value);
        }


        /// <summary>
        /// Raises the TextChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // A floating toolbar's text is its caption, which the floating window draws, so the
            // parent is repainted.
            if (this.Floating)
                Parent.Invalidate();
        }

		/// <summary>
		/// Raises the CursorChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnCursorChanged(EventArgs e)
		{
			// A cursor change that comes from the parent is not stored as the toolbar's default
			// cursor. The lock covers only that one change and is cleared afterwards.
			if (!_cursorLock)
				_barAddIn.StoreDefaultCursor();
			base.OnCursorChanged(e);
			_cursorLock = false;
		}

        /// <summary>
        /// Raises the ParentCursorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnParentCursorChanged(EventArgs e)
		{
			// The lock must be set before the base call, because the base call raises
			// OnCursorChanged for an inherited cursor.
			_cursorLock = true;
			base.OnParentCursorChanged(e);
		}
        /// <summary>
        /// Raises the RightToLeftChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Right-to-left changes alignment and text formats, so links are measured again and
            // the bar is redrawn.
            CommandLinks.SetMeasureFlag(false);
            this._barAddIn.OnLayout();
            Invalidate();
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can give the focus to the toolbar using the TAB key.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DefaultValue(false)
        ]
        public bool TabStop
        {
            // The toolbar never takes focus through the TAB key. The getter is fixed and
            // assignments are ignored.
            get
            {
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// Gets or sets a value indicating the tab order of the toolbar within its container.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DefaultValue(0)
        ]
        public int TabIndex
        {
            get
            {
                // The tab order is fixed at 0 and assignments are ignored.
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Stored only. No refresh is triggered when this changes.
        /// </summary>
        bool _hideFirstDelimiter;
		/// <summary>
		/// Gets or sets a value indicating whether the control should hide the first delimiter.
		/// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1ToolBar.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter."),
        DefaultValue(false)
        ]
		public bool HideFirstDelimiter
		{
			get { return _hideFirstDelimiter; }
			set { _hideFirstDelimiter = value; }
		}
		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "Common.VisualStyle", "Gets or sets the visual style of the control."),
        EditorBrowsable(EditorBrowsableState.Always),
        ]
		public VisualStyle VisualStyle
		{
			// While a theme is applied the style always reads as Custom, whatever _visualStyle
			// holds.
			get
			{
				if (_useThemes)
                    return VisualStyle.Custom;
				return _visualStyle;
			}
			set
			{
				// The comparison uses the stored field, not the getter, so leaving a theme does
				// not by itself raise VisualStyleChanged.
				bool vsChanged = _visualStyle != value;
				_visualStyle = value;

                // Any built-in style clears the theme and every explicit colour and background
                // image, then becomes the renderer base. Custom keeps the previous base, so the
                // renderer does not change.
                if (value != VisualStyle.Custom)
                {
                    ResetTheme();
                    ResetStyleProperties();
                    VisualStyleBase = value;
                }

				((IC1StyledControl)this).RecreateStyleDescriptor();
				if (vsChanged)
					this.OnVisualStyleChanged(EventArgs.Empty);
			}
		}
        /// <summary>
        /// Indicates whether the <see cref="VisualStyle"/> property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeVisualStyle()
		{
			// The value is not persisted when it comes from a theme, when it is inherited from the
			// ambient source (the holder), or when it equals the default System.
			if (_useThemes)
				return false;
            if (_ambientVisualStyleMonitor == null || _ambientVisualStyleMonitor.IsValueAmbient)
                return false;
            return (this.VisualStyle != VisualStyle.System);
		}
        /// <summary>
        /// Raises the <see cref="VisualStyleChanged"/> event.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            this._barAddIn.OnLayout();
            CalviNixDock.InvalidateAllCommandDocks(this.FindForm());

            if (_visualStyleChangedEvent != null)
                _visualStyleChangedEvent(this, e);
        }

        /// <summary>
        /// Indicates whether the <see cref="VisualStyleBase"/> property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeVisualStyleBase()
        {
            if (_useThemes)
                return false;
            return (VisualStyleBase != VisualStyle.System);
        }

        /// <summary>
        /// Resets the <see cref="VisualStyle"/> property to its default value.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
		public void ResetVisualStyle()
		{
            // The theme is always cleared. When the value is already ambient nothing else is
            // reset, so the style keeps following the holder.
            ResetTheme();
            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return;
            ResetStyleProperties();
            this.VisualStyle = VisualStyle.System;
            // Tells the monitor to take the ambient value again after the local value has been set
            // back to System.
            _ambientVisualStyleMonitor.ResetValue();
		}
		/// <summary>
		/// Clears every property whose explicit value would push the style to Custom. A later
		/// built-in style would otherwise be overridden again.
		/// </summary>
		private void ResetStyleProperties()
		{
            ResetBackColor();
            ResetForeColor();
            ResetBackHiColor();
            ResetForeHiColor();
			this.BackgroundImage = null;
		}

		Font _font;

        /// <summary>
        /// Gets or sets the font of text displayed in the links.
        /// </summary>
        /// <value>The font.</value>
        /// This property overrides <see cref="Control.Font"/>. Each link can also separately set its <see cref="CalviNixLink.Font"/> property.
        public override Font Font
		{
			get
			{
				// A null field means no local font, so the inherited or ambient Control font is
				// returned.
				return _font ?? base.Font;
			}
			set
            {
				// The font is kept in a private field and base.Font is not set. The change
				// notification is therefore raised by hand, and only when the value really
				// differs.
				if (!Object.Equals(_font, value))
				{
					_font = value;
					this.OnFontChanged(EventArgs.Empty);
				}
			}
        }

        /// <summary>
        /// Resets the <see cref="Font"/> property to its default value.
        /// </summary>
        /// This method overrides the <see cref="Control.Font"/> property reset.
        public override void ResetFont()
		{
			base.ResetFont();
			// base.ResetFont clears the Control-level font. The local override then falls back to
			// the theme font while themed, or to null otherwise.
			Font = _useThemes ? _themedFont : null;
		}

        private System.Drawing.Font _themedFont = null;
        /// <summary>
        /// Indicates whether the <see cref="Font"/> property should be persisted.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method is called by reflection in the PropertyGrid control
        /// when the user resets the <see cref="Font"/> property. If this method
        /// returns <b>true</b>, the Font property is shown in bold type.
        /// </remarks>
        protected bool ShouldSerializeFont()
		{
			// While themed, the font is persisted only when it differs from the theme's font.
			// Otherwise it is persisted whenever a local font exists.
			if (_useThemes)
				return object.Equals(_font, _themedFont) == false;
			return _font != null;
		}
        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        /// <value></value>
        /// This property overrides <see cref="Control.BackColor"/>. By default, the background color is <see cref="System.Drawing.Color.Transparent"/>.
        public Color BackColor
		{
			get
			{
				// Precedence: explicit colour, then the style descriptor's default, then
				// SystemColors.Control. base.BackColor stays Transparent, set in Initialize, and
				// the toolbar paints its own background.
				if (_backColor != Color.Empty)
					return _backColor;
				if (_styleDescriptor != null)
					return _styleDescriptor.DefaultBackColor;
				return SystemColors.Control;
			}
			set
			{
				// No equality check: every assignment raises BackColorChanged. Assigning
				// Color.Empty acts as a reset, because OnBackColorChanged then only refreshes the
				// descriptor.
				_backColor = value;
				this.OnBackColorChanged(EventArgs.Empty);
			}
		}
        /// <summary>
        /// Resets the <see cref="BackColor"/> property to its default value.
        /// </summary>
        public void ResetBackColor()
		{
			_backColor = Color.Empty;
            _styleDescriptor?.Reset();
		}
        /// <summary>
        /// Indicates whether the <see cref="BackColor"/> property should be persisted.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method is called by reflection in the PropertyGrid control
        /// when the user resets the <see cref="BackColor"/> property. If this method
        /// returns <b>true</b>, the <B>BackColor</B> property is shown in bold type.
        /// </remarks>
        protected bool ShouldSerializeBackColor()
		{
			return (_backColor != Color.Empty);
		}

        /// <summary>
		/// Gets or sets the background color of the highlighted item.
		/// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1ToolBar.BackHiColor", "Gets or sets the background color of the highlighted item."),
		Browsable(true)
        ]
		public Color BackHiColor
		{
			get
			{
				if (_backHiColor != Color.Empty)
					return _backHiColor;
				if (_styleDescriptor != null)
					return _styleDescriptor.DefaultBackHiColor;
				return System.Drawing.SystemColors.Highlight;
			}
			set
			{
				// Assigning the same value does nothing. A new non-empty value also switches
				// VisualStyle to Custom through OnBackHiColorChanged.
				if (_backHiColor != value)
				{
					_backHiColor = value;
					this.OnBackHiColorChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Resets the <see cref="BackHiColor"/> property to its default value.
		/// </summary>
		protected void ResetBackHiColor()
		{
			// Only the field is cleared. No change event is raised and VisualStyle is left as it
			// is.
			this._backHiColor = Color.Empty;
		}
		/// <summary>
		/// Indicates whether the <see cref="BackHiColor"/> property should be persisted.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// This method is called by reflection in the PropertyGrid control
		/// when the user resets the <see cref="BackHiColor"/> property. If this method
		/// returns <b>true</b>, the <B>BackHiColor</B> property is shown in bold type.
		/// </remarks>
		protected bool ShouldSerializeBackHiColor()
		{
			return (this._backHiColor != Color.Empty);
		}

        /// <summary>
		/// Gets or sets the text color of the highlighted item.
		/// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ForeHiColor", "Gets or sets the text color of the highlighted item."),
		Browsable(true)
        ]
		public Color ForeHiColor
		{
			get
			{
				if (_foreHiColor != Color.Empty)
					return _foreHiColor;
                if (_styleDescriptor != null)
                    return _styleDescriptor.DefaultForeHiColor;
				return System.Drawing.SystemColors.HighlightText;
			}
			set
			{
				// Assigning the same value does nothing. A new non-empty value also switches
				// VisualStyle to Custom through OnForeHiColorChanged.
				if (_foreHiColor != value)
				{
					_foreHiColor = value;
					this.OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Resets the <see cref="ForeHiColor"/> property to its default value.
		/// </summary>
		protected void ResetForeHiColor()
		{
			// Only the field is cleared. No change event is raised and VisualStyle is left as it
			// is.
			this._foreHiColor = Color.Empty;
		}
		/// <summary>
		/// Indicates whether the <see cref="ForeHiColor"/> property should be persisted.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// This method is called by reflection in the PropertyGrid control
		/// when the user resets the <see cref="ForeHiColor"/> property. If this method
		/// returns <b>true</b>, the <B>ForeHiColor</B> property is shown in bold type.
		/// </remarks>
		protected bool ShouldSerializeForeHiColor()
		{
			return (this._foreHiColor != Color.Empty);
		}


		/// <summary>
		/// Gets the <see cref="CalviNixHolder"/> this <see cref="C1ToolBar"/> is associated with.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public CalviNixHolder CommandHolder
		{
			get
			{
				return _commandHolder;
			}
			set
			{
				// Assigning the current holder does nothing. A holder contained in the current
				// holder is refused, so the bar stays bound to the outer one.
				if (value != _commandHolder)
				{
					if (_commandHolder != null)
					{
						if (value != null && _commandHolder.ContainsInHolder(value))
							return;
						// The old holder's InitComplete handler is removed before switching, so it
						// can never fire for a holder the bar has left.
						_commandHolder.InitComplete -= new EventHandler(OnInitComplete);
					}
					_commandHolder = value;
					((IC1StyledControl)this).RecreateStyleDescriptor();
					if (_commandHolder != null)
						_commandHolder.InitComplete += new EventHandler(OnInitComplete);
				}
			}
		}


        /// <summary>
		/// Indicates whether the toolbar is floating.
        /// </summary>
        [
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
        C1Description(typeof(CommandStrings), "C1ToolBar.Floating", "Indicates whether the toolbar is floating.")
        ]
		public bool Floating
		{
			get
			{
				return _barAddIn.Floating;
			}
		}

        /// <summary>
        /// Gets or sets the orientation of the toolbar.
        /// </summary>
        /// <value><b>True</b>, if the toolbar is horizontal, <b>False</b> - if the toolbar is vertical.</value>
        [
        C1Category(typeof(CommandStrings), "Layout"),
        C1Description(typeof(CommandStrings), "C1ToolBar.Horizontal", "Gets or sets the orientation of the toolbar."),
        Browsable(true),
		DefaultValue(true)
		]
		public bool Horizontal
		{
			get
			{
				return this._barAddIn.Horizontal;
			}
			set
			{
				if (this._barAddIn.Horizontal != value)
				{
					this._barAddIn.Horizontal = value;
					this.CheckStyle();
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnHorizontalChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
        /// Gets or sets the value indicating whether the toolbar can be moved by the user.
        /// </summary>
        /// <value></value>
        [
		RefreshProperties(RefreshProperties.All),
        C1Category(typeof(CommandStrings), "Layout"),
        C1Description(typeof(CommandStrings), "C1ToolBar.Movable", "Gets or sets the value indicating whether the toolbar can be moved by the user.")
        ]
		public bool Movable
		{
			get
			{
				// At run time the bar can be moved only while its parent is enabled.
				// Parent.Enabled is read only after IsDrawDragger is true, which needs a non-null
				// dock parent.
				if (this.DesignMode)
					return this.IsDrawDragger;
				else
					return this.IsDrawDragger && this.Parent.Enabled;
			}
			set
			{
				// The dragger state is captured before the change, so the bar is refreshed only
				// when the dragger really appears or disappears.
				bool isDrawDragger = this.IsDrawDragger;
				this._movable = value;
				this.CheckStyle();
				// A movable bar cannot be docked, so Dock is cleared through its descriptor, which
				// also records the change in the designer.
				if (this.Movable)
					TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
				if (isDrawDragger != this.IsDrawDragger)
					((IBarInternal)this).Refresh();
			}
		}
		/// <summary>
		/// Resets the <see cref="Movable"/> property to its default value.
		/// </summary>
		protected internal void ResetMovable()
		{
			// Only the field is reset. No refresh or Dock change takes place.
			this._movable = true;
		}
		/// <summary>
		/// Indicates whether the <see cref="Movable"/> property should be persisted.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// This method is called by reflection in the PropertyGrid control
		/// when the user resets the <see cref="Movable"/> property. If this method
		/// returns <b>true</b>, the <B>Movable</B> property is shown in bold type.
		/// </remarks>
		protected internal bool ShouldSerializeMovable()
		{
			return !this._movable;
		}
		internal bool IsDrawDragger
		{
			get
			{
				if (this.DesignMode)
				{
					return _movable && (this.Parent is CalviNixDock);
				}
				else
				{
					// At run time the dragger appears only for an undocked bar in a command dock
					// whose top ancestor is a Form. In the designer only the dock parent is
					// checked.
					return _movable && (this.Parent is CalviNixDock) && (this.Dock == DockStyle.None && ((IBarInternal)this).MasterParent is Form);
				}
			}
		}

        /// <summary>
        /// Gets or sets the layout of the buttons when the toolbar is horizontal.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutHorz", "Gets or sets the layout of the buttons when the toolbar is horizontal."),
        DefaultValue(ButtonLayoutEnum.TextOnRight)
        ]
		public ButtonLayoutEnum ButtonLayoutHorz
		{
			get
			{
				return this._buttonLayoutHorz;
			}
			set
			{
				if (this._buttonLayoutHorz != value)
				{
					this._buttonLayoutHorz = value;
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnButtonLayoutHorzChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Gets or sets the layout of the buttons when the toolbar is vertical.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLayoutVert", "Gets or sets the layout of the buttons when the toolbar is vertical."),
        DefaultValue(ButtonLayoutEnum.TextBelow)
        ]
		public ButtonLayoutEnum ButtonLayoutVert
		{
			get
			{
				return this._buttonLayoutVert;
			}
			set
			{
				if (this._buttonLayoutVert != value)
				{
					this._buttonLayoutVert = value;
					this.CheckStyle();
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnButtonLayoutVertChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Gets or sets the default look of the buttons when the toolbar is horizontal.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookHorz", "Gets or sets the default look of the buttons when the toolbar is horizontal."),
        DefaultValue(ButtonLookFlags.Default)
        ]
		public ButtonLookFlags ButtonLookHorz
		{
			get
			{
				return this._buttonLookHorz;
			}
			set
			{
				if (this._buttonLookHorz != value)
				{
					this._buttonLookHorz = value;
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnButtonLookHorzChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Gets or sets the default look of the buttons when the toolbar is vertical.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookVert", "Gets or sets the default look of the buttons when the toolbar is vertical."),
        DefaultValue(ButtonLookFlags.Default)
        ]
		public ButtonLookFlags ButtonLookVert
		{
			get
			{
				return this._buttonLookVert;
			}
			set
			{
				if (this._buttonLookVert != value)
				{
					this._buttonLookVert = value;
					this.CheckStyle();
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnButtonLookVertChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Gets or sets the minimum size (width and height) of button in toolbar.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1ToolBar.MinButtonSize", "Gets or sets the minimum size (width and height) of button in toolbar."),
        DefaultValue(24)
        ]
		public int MinButtonSize
		{
			get
			{
				return this._barAddIn.MinButtonSize;
			}
			set
			{
				if (this._barAddIn.MinButtonSize != value)
				{
					this._barAddIn.MinButtonSize = value;
					// The add-in may adjust or reject the value. The remeasure and the event
					// happen only when the requested value was actually stored.
					if (this._barAddIn.MinButtonSize == value)
					{
						CommandLinks.SetMeasureFlag(false);
						((IBarInternal)this).Refresh();
						OnMinButtonSizeChanged(EventArgs.Empty);
					}
				}
			}
		}

        /// <summary>
        /// Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized).
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Layout"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonWidth", "Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized)."),
		DefaultValue(0)
        ]
        public int ButtonWidth
		{
			get
			{
				return this._barAddIn.ButtonWidth;
			}
			set
			{
				if (this._barAddIn.ButtonWidth != value)
				{
					this._barAddIn.ButtonWidth = value;
					// The add-in may adjust or reject the width. Nothing is refreshed or raised
					// unless the requested value took effect.
					if (value == this._barAddIn.ButtonWidth)
					{

						CommandLinks.SetMeasureFlag(false);
						((IBarInternal)this).Refresh();
						OnButtonWidthChanged(EventArgs.Empty);
					}
				}
			}
		}

        bool _customizeButton = false;
        /// <summary>
        /// Gets or sets the visibility of customize button.
        /// </summary>
        [
        DefaultValue(false),
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeButton", "Gets or sets the visibility of customize button.")
		]
		public bool CustomizeButton
		{
			get
			{
				return this._customizeButton;
			}
			set
			{
				if (this._customizeButton != value)
				{
					// Turning the button on throws unless the bar is in a command dock, in a
					// floating form, or has no parent yet. Turning it off is always allowed.
					if (value && !CanBeCustomizable())
						throw new CalviNixException(CommandStrings.Strings.OnlyDockedBarsCustomizable);
					this._customizeButton = value;
					this.CheckStyle();
					((IBarInternal)this).Refresh();
					OnCustomizeButtonChanged(EventArgs.Empty);
				}
			}
		}
		internal bool CanBeCustomizable()
		{
			// An unparented bar is accepted. OnParentChanged switches the button off if the bar
			// later lands in another kind of container.
			return this.Parent == null || this.Parent is CalviNixDock || this.Parent is FloatingForm;
		}
		
        private bool _buttonLookEnforceHorz = false;
        /// <summary>
        /// Gets or sets the value indicating whether to force all buttons to comply with <see cref="ButtonLookHorz"/>.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceHorz", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz."),
        DefaultValue(false)
        ]
		public bool ButtonLookEnforceHorz
		{
			get
			{
				return this._buttonLookEnforceHorz;
			}
			set
			{
				if (this._buttonLookEnforceHorz != value)
				{
					this._buttonLookEnforceHorz = value;
					((IBarInternal)this).Refresh();
					OnButtonLookEnforceHorzChanged(EventArgs.Empty);
				}
			}
		}
        private bool _buttonLookEnforceVert = false;
        /// <summary>
        /// Gets or sets the value indicating whether to force all buttons to comply with <see cref="ButtonLookVert"/>.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonLookEnforceVert", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert."),
        DefaultValue(false)
        ]
		public bool ButtonLookEnforceVert
		{
			get
			{
				return this._buttonLookEnforceVert;
			}
			set
			{
				if (this._buttonLookEnforceVert != value)
				{
					this._buttonLookEnforceVert = value;
					((IBarInternal)this).Refresh();
					OnButtonLookEnforceVertChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Gets the collection of <see cref="CalviNixLink"/> associated with this toolbar.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.CommandLinks", "Gets the collection of commandlinks."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
		public CalviNixLinks CommandLinks
		{
			get
			{
				return _commandLinks;
			}
		}
		internal C1VisibleLinks VisibleLinks
		{
			get
			{
				return _visibleLinks;
			}
		}
		/// <summary>
		/// Gets current layout of the buttons according to the <see cref="Horizontal"/> property.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ButtonLayoutEnum ButtonLayoutCurrent
		{
			get
			{
				return (this.Horizontal) ? this._buttonLayoutHorz : this._buttonLayoutVert;
			}
		}
		/// <summary>
		/// Gets current look of the buttons according to the <see cref="Horizontal"/> property.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ButtonLookFlags ButtonLookCurrent
		{
			get
			{
				ButtonLookFlags look = (this.Horizontal) ? this._buttonLookHorz : this._buttonLookVert;
				// Default resolves to Image, so callers never see Default here.
				if (look == ButtonLookFlags.Default)
					look = ButtonLookFlags.Image;
				return look;
			}
		}
		/// <summary>
		/// Gets actual value of the <see cref="ButtonLookEnforceHorz"/> and <see cref="ButtonLookEnforceVert"/> 
		/// properties according to the <see cref="Horizontal"/> property.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool ButtonLookEnforceCurrent
		{
			get
			{
				return (this.Horizontal) ? this._buttonLookEnforceHorz : this._buttonLookEnforceVert;
			}
		}

        bool _backImageInImageBar = false;
        /// <summary>
        /// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1ToolBar.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus."),
        DefaultValue(false)
        ]
		public bool BackImageInImageBar
		{
			get
			{
				return _backImageInImageBar;
			}
			set
			{
				_backImageInImageBar = value;
				// The image-bar setting affects descriptor colours, so the descriptor is reset. No
				// refresh or event follows.
				_styleDescriptor?.Reset();
			}
		}

        C1Border _border;
		/// <summary>
		/// Gets or sets the border of the toolbar.
		/// </summary>
		[
        C1Category(typeof(CommandStrings), "Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(UITypeEditor))
		]
		public C1Border Border
		{
			get { return this._border; }
			set
			{
				if (this._border != value)
				{
					this._border = value;
					// A border taken from another owner is claimed by this toolbar. A border
					// already owned here raises BorderChanged directly.
					if (this._border.Owner != this)
						this._border.Owner = this;
					else
						this.OnBorderChanged(EventArgs.Empty);
					((IBarInternal)this).Refresh();
				}
			}
		}
		/// <summary>
		/// Resets the <see cref="Border"/> property to its default value.
		/// </summary>
		public void ResetBorder()
		{
			this._border.Reset();
		}
		/// <summary>
		/// Indicates whether the <see cref="Border"/> property should be persisted.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// This method is called by reflection in the PropertyGrid control
		/// when the user resets the <see cref="Border"/> property. If this method
		/// returns <b>true</b>, the <B>Border</B> property is shown in bold type.
		/// </remarks>
		protected bool ShouldSerializeBorder()
		{
			return !this._border.IsEmpty();
		}

        /// <summary>
        /// Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items.
        /// </summary>
        [
        Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue(true),
        C1Category(typeof(CommandStrings), "Layout"),
		RefreshProperties(RefreshProperties.All),
        C1Description(typeof(CommandStrings), "C1ToolBar.AutoSize", "Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items.")
        ]
		public bool AutoSize
		{
			get
			{
				return _autoSize;
			}
			set
			{
				if (this._autoSize != value)
				{
					this._autoSize = value;
					// Scrolling restarts at the first button, because the set of visible buttons
					// changes with the sizing mode.
					this._barAddIn.FirstVisibleButtonIdx = 0;
					CommandLinks.SetMeasureFlag(false);
					// Auto-sizing and docking exclude each other. On an outlook page, turning
					// AutoSize off makes the bar fill the page.
					if (this._autoSize)
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
					else if (this.Parent is C1OutPage)
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.Fill);
					this._barAddIn.OnLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the button alignment for vertical toolbars.
		/// </summary>
		[
		C1Category(typeof(CommandStrings), "Layout"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ButtonAlign", "Gets or sets the button alignment for vertical toolbars."),
        DefaultValue(StringAlignment.Center)
        ]
		public StringAlignment ButtonAlign
		{
			get
			{
				return _buttonAlign;
			}
			set
			{
				if (this._buttonAlign != value)
				{
					this._buttonAlign = value;
					this.CheckStyle();
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnButtonAlignChanged(EventArgs.Empty);
				}
			}
		}

        // toolbar style
		private ToolBarStyleEnum _style = ToolBarStyleEnum.Default;
        /// <summary>
		/// Gets or sets the style of the toolbar.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Layout"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ToolBarStyle", "Gets or sets the style of the toolbar."),
        DefaultValue(ToolBarStyleEnum.Default)
        ]
		public ToolBarStyleEnum ToolBarStyle
		{
			get
			{
				return _style;
			}
			set
			{
				if (this._style != value)
				{
					this._style = value;
					this.CheckStyle();
					// Going back to Default in the designer restores the vertical defaults that
					// the drop-down style replaced. At run time those values stay as they are.
					if (this._style == ToolBarStyleEnum.Default && this.DesignMode)
					{
						this._buttonAlign = StringAlignment.Center;
						this._buttonLookVert = ButtonLookFlags.Default;
						this._buttonLayoutVert = ButtonLayoutEnum.TextBelow;
					}
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnToolBarStyleChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton."),
        DefaultValue(true)
        ]
		public bool ShowToolTips
		{
			get { return _showToolTips; }
			set
			{
				if (_showToolTips != value)
				{
					_showToolTips = value;
                    this.OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Gets or sets the value indicating what can be customized in this toolbar.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
		Localizable(true),
		DefaultValue(CustomizeOptionsFlags.AllowAll),
        C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeOptions", "Gets or sets the value indicating what can be customized in this toolbar.")
        ]
		public CustomizeOptionsFlags CustomizeOptions
		{
			get
			{
				return _customizeOptions;
			}
			set
			{
				// The validator decides whether the new flags are accepted, so an assignment may
				// leave the value unchanged.
				if (_uvCustomizeOptions.NeedsUpdate(_customizeOptions, value))
					_customizeOptions = value;
			}		
		}

        /// <summary>
        /// Gets or sets the value indicating whether to wrap the toolbar or show a "More..." button if not all items fit on a single line.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.Wrap", "Gets or sets the value indicating whether to wrap the toolbar or show a \"More...\" button if not all items fit on a single line."),
        DefaultValue(false)
        ]
        public bool Wrap
		{
			get
			{
				// A floating toolbar always wraps. The setter is ignored while floating, so the
				// docked setting survives.
				if (this._barAddIn.Floating)
					return true;
				return this._barAddIn.Wrappable;
			}
			set
			{
				if (this._barAddIn.Floating)
					return;
				if (this._barAddIn.Wrappable != value)
				{
					this._barAddIn.Wrappable = value;
					this._barAddIn.OnLayout();
					this.Invalidate();
					OnWrapChanged(EventArgs.Empty);
				}
			}
		}
        bool _wrapText = false;
        /// <summary>
        /// Gets or sets the value indicating whether to wrap text in links when <see cref="ButtonWidth"/> is greater than zero and text doesn't fit.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.WrapText", "Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit."),
        DefaultValue(false)
        ]
		public bool WrapText
		{
			get
			{
				return this._wrapText;
			}
			set
			{
				if (this._wrapText != value)
				{
					this._wrapText = value;
					CommandLinks.SetMeasureFlag(false);
					((IBarInternal)this).Refresh();
					OnWrapTextChanged(EventArgs.Empty);
				}
			}
		}
        /// <summary>
        /// Indicates whether the toolbar is in customize mode.
        /// </summary>
        /// <value></value>
        [
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description(typeof(CommandStrings), "C1ToolBar.CustomizeMode", "Indicates whether the toolbar is in customize mode.")
        ]
		public bool CustomizeMode
		{
			get
			{
				return this._barAddIn.CustMode;
			}
		}

        /// <summary>
        /// Gets or sets the value indicating whether the menu that is created for items that do not fit on the toolbar closes when an item on that menu is clicked.
        /// </summary>
        [
        C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1ToolBar.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the toolbar closes when an item on that menu is clicked."),
        DefaultValue(true)
        ]
        public bool CloseMoreOnItemClick
        {
            get { return _closeMoreOnItemClick; }
            // Stored only, with no change event.
            set { _closeMoreOnItemClick = value; }
        }

        private bool _cursorLock;
       
        void IBandItem.LocationChanging()
        {
            this._locationAutoChanging = true;
        }

        void IBandItem.LocationChanged()
        {
            this._locationAutoChanging = false;
        }

        void IBandItem.SetLocation(Point location)
        {
            this.Location = location;
        }

        private void OnInitComplete(object sender, EventArgs e)
        {
            // The position at the end of holder initialisation becomes the starting user position.
            _oldLocation = this.Location;
            // If no form was bound during InitLayout, binding is tried again now that the holder
            // is initialised.
            if (this._form == null)
                InitLayout();
        }


		internal void FireMouseUp()
		{
			// The event arguments are null, so handlers reached this way must accept a null
			// argument.
			OnMouseUp(null);
		}


        private bool _restored;
        internal bool Restored
        {
            get { return this._restored; }
            set { this._restored = value; }
        }

        private Point? _manualLocation;
        internal Point? ManualLocation
        {
            get
            {
                    // The first read takes OldLocation as the manual position. In the designer,
                    // later reads follow the current Location.
                    if (this._manualLocation == null)
                        this._manualLocation = OldLocation;
                else
                    if (this.DesignMode)
                        this._manualLocation = this.Location;
                return this._manualLocation;
            }
            set 
            { 
                this._manualLocation = value;
                // Setting a manual position also makes it the old position, so both agree.
                this._oldLocation = value;
            }
        }

		internal Size MaxPossibleSize()
		{
			// True asks the add-in for the largest possible size, false for the smallest.
			return this._barAddIn.PossibleSize(true);
		}
		internal Size MinPossibleSize()
		{
			return this._barAddIn.PossibleSize(false);
		}

		internal bool WinVisible
        {
            // 0x10000000 is the Win32 WS_VISIBLE window style bit from the create parameters.
            get { return (this.CreateParams.Style & 0x10000000) == 0x10000000; }
        }

		/// <summary>
		/// Enforces the drop-down menu layout: vertical, near-aligned, text beside the image, not
		/// movable, and no customize button. Setters call it after storing their value, so these
		/// values win.
		/// </summary>
		private void CheckStyle()
		{
			if (this._style == ToolBarStyleEnum.DropDownMenu)
			{
				this._buttonAlign = StringAlignment.Near;
				this._barAddIn.Horizontal = false;
				this._buttonLookVert = ButtonLookFlags.TextAndImage;
				this._buttonLayoutVert = ButtonLayoutEnum.TextOnRight;
				this._movable = false;
				this._customizeButton = false;
			}
		}
		internal void CallMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			OnMeasureFloatingCaption(e);
		}
		internal void CallDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			OnDrawFloatingCaption(e);
		}

		/// <summary>
		/// Raises the <see cref="MeasureFloatingCaption"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MeasureFloatingCaptionEventArgs"/> that contains the event data.</param>
		protected virtual void OnMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			if (_measureFloatingCaptionEvent != null)
				_measureFloatingCaptionEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DrawFloatingCaption"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DrawFloatingCaptionEventArgs"/> that contains the event data.</param>
		protected virtual void OnDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			if (_drawFloatingCaptionEvent != null)
				_drawFloatingCaptionEvent(this, e);
		}

        /// <summary>
        /// Raises the <see cref="BorderChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBorderChanged(EventArgs e)
        {
            if (_borderChangedEvent != null)
                _borderChangedEvent(this, e);
        }

        internal void CallBorderChanged()
        {
            OnBorderChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the <see cref="Reset"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnReset(EventArgs e)
        {
            if (_resetEvent != null)
                _resetEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="WrapChanged"/> event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnWrapChanged(EventArgs e)
        {
            if (this._wrapChangedEvent != null)
                this._wrapChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="WrapTextChanged"/> event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnWrapTextChanged(EventArgs e)
        {
            if (this._wrapTextChangedEvent != null)
                this._wrapTextChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the ButtonAlignChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnButtonAlignChanged(EventArgs e)
        {
            if (this._buttonAlignChangedEvent != null)
                this._buttonAlignChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the ButtonWidthChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnButtonWidthChanged(EventArgs e)
        {
            if (this._buttonWidthChangedEvent != null)
                this._buttonWidthChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the MinButtonSizeChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnMinButtonSizeChanged(EventArgs e)
        {
            if (this._minButtonSizeChangedEvent != null)
                this._minButtonSizeChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the CustomizeButtonChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnCustomizeButtonChanged(EventArgs e)
        {
            if (this._customizeButtonChangedEvent != null)
                this._customizeButtonChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the ToolBarStyleChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnToolBarStyleChanged(EventArgs e)
        {
            if (this._toolBarStyleChangedEvent != null)
                this._toolBarStyleChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the HorizontalChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnHorizontalChanged(EventArgs e)
        {
            if (this._horizontalChangedEvent != null)
                this._horizontalChangedEvent(this, e);
        }

        /// <summary>
		/// Raises the <see cref="BackHiColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// A non-empty highlight colour forces the Custom style before handlers run, so
			// handlers already see the new style.
			if (this.ShouldSerializeBackHiColor())
				this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
			if (_backHiColorChangedEvent != null)
				_backHiColorChangedEvent(this, e);
		}
		/// <summary>
		/// Raises the <see cref="ForeHiColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (this.ShouldSerializeForeHiColor())
				this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
			if (_foreHiColorChangedEvent != null)
				_foreHiColorChangedEvent(this, e);
		}

        /// <summary>
        /// Raises the <see cref="ButtonLookHorzChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLookHorzChanged(EventArgs e)
		{
			if (_buttonLookHorzChangedEvent != null)
				_buttonLookHorzChangedEvent(this, e);
		}

        /// <summary>
        /// Raises the <see cref="ButtonLookVertChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLookVertChanged(EventArgs e)
		{
			if (_buttonLookVertChangedEvent != null)
				_buttonLookVertChangedEvent(this, e);
		}
		/// <summary>
		/// Raises the <see cref="ButtonLookEnforceHorzChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLookEnforceHorzChanged(EventArgs e)
		{
			if (_buttonLookEnforceHorzChangedEvent != null)
				_buttonLookEnforceHorzChangedEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ButtonLookEnforceVertChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLookEnforceVertChanged(EventArgs e)
		{
			if (_buttonLookEnforceVertChangedEvent != null)
				_buttonLookEnforceVertChangedEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ButtonLayoutHorzChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLayoutHorzChanged(EventArgs e)
		{
			if (_buttonLayoutHorzChangedEvent != null)
				_buttonLayoutHorzChangedEvent(this, e);
		}
		/// <summary>
		/// Raises the <see cref="ButtonLayoutVertChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonLayoutVertChanged(EventArgs e)
		{
			if (_buttonLayoutVertChangedEvent != null)
				_buttonLayoutVertChangedEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ShowToolTipsChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (_showToolTipsChangedEvent != null)
				_showToolTipsChangedEvent(this, e);
		}

        internal bool IsDesignMode { get { return this.DesignMode; } }
    }
}
