using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using C1.Win.GaldaZo.Localization;
using C1.Util.Win;
using C1.Win.GaldaZo.Design;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a button control with additional visual styles.
	/// </summary>
	[C1Description("C1Button", "Represents a button control with additional visual styles.")]
	[Designer(typeof(C1ButtonDesigner))]
	[LicenseProvider]
	[ToolboxBitmap(typeof(C1Button), "C1Button.png")]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType] // keep control name.
	public partial class C1Button : Button, ISupportInitialize, IVisualStyleHolder, IC1ThemeControl, IC1ThemeControlEx2, IC1ThemeControlEx
	{
		// ----- internal members -----

		private bool _useVisualStyleForeColor;
		private VisualStyle _visualStyle;
		private IVsrButton _visualStyleRenderer;

		private AmbientPropertyWatcher _ambientVisualStyleMonitor;

		private bool _hot, _pressed, _updatingVisualStyle;
		private bool _initializing, _changingTheme;
		private string _rootPath;
		private bool _useThemes;
        private C1ThemeProxy _themeProxy;
        private Font _themedFont;

		// ----- constructors -----

		/// <summary>
		/// Creates an instance of the C1Button.
		/// </summary>
		public C1Button()
		{
			// Licence check for public construction; the internal constructor skips it.
			ProviderInfo.Validate(typeof(C1Button), this);
			Init();
		}

		internal C1Button(bool isInternal)
		{
			Init();
		}

		/// <summary>
		/// Creates an instance of the C1Button.
		/// </summary>
		/// <param name="runtimeKey">String used by licensing tool to generate a runtime license of the control.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1Button(string runtimeKey)
		{
			ProviderInfo.Validate(typeof(C1Button), this, Assembly.GetCallingAssembly(), runtimeKey);
			Init();
		}

		private void Init()
		{
			// Opaque with AllPaintingInWmPaint leaves all drawing, background included, to
			// OnPaint.
			SetStyle(ControlStyles.SupportsTransparentBackColor |
				ControlStyles.Opaque | ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint, true);

			// Starts with the System renderer; VisualStyle keeps its default value until it is
			// set.
			_visualStyleRenderer = (IVsrButton)VisualStyleDescriptor.GetRenderer(GetType(), C1.Win.GaldaZo.VisualStyle.System);
			_ambientVisualStyleMonitor = new AmbientPropertyWatcher(this, "VisualStyle");

			UseVisualStyleBackColor = true;
			UseVisualStyleForeColor = true;
		}

		// ----- public methods, properties, events -----

		/// <summary>
		/// See clean up information in the documentation section for <see cref="Control"/>.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ambientVisualStyleMonitor != null)
					_ambientVisualStyleMonitor.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseEnter"/> event.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			_hot = true;
			Invalidate();
		}
		/// <summary>
		/// Raises the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_hot = false;
			Invalidate();
		}
		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			base.OnMouseDown(mevent);
			// Only the left button shows the pressed look; MouseUp clears it for any button.
			if (mevent.Button == MouseButtons.Left)
			{
				_pressed = true;
				Invalidate();
			}
		}
		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
			_pressed = false;
			Invalidate();
		}
		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			base.OnMouseMove(mevent);
			// While the mouse is captured, the pressed look follows whether the pointer is inside
			// the button, as with a standard button dragged off and back.
			if (Capture)
			{
				bool p = _pressed;
				_pressed = ClientRectangle.Contains(mevent.Location);
				if (_pressed != p)
					Invalidate();
			}
		}
		/// <summary>
		/// Raises the <see cref="Control.KeyDown"/> event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs kevent)
		{
			base.OnKeyDown(kevent);
			if (kevent.KeyData == Keys.Space)
			{
				_pressed = true;
				Invalidate();
			}
		}
		/// <summary>
		/// Raises the <see cref="Control.KeyUp"/> event.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs kevent)
		{
			base.OnKeyUp(kevent);
			if (kevent.KeyData == Keys.Space)
			{
				_pressed = false;
				Invalidate();
			}
		}

		/// <summary>
		/// See documentation for <see cref="Control.GetPreferredSize"/>.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size preferredSize = base.GetPreferredSize(proposedSize);
			if (AutoSize && VisualStyleBaseStyle != C1.Win.GaldaZo.VisualStyle.System)
			{
				// The parent's Graphics is used when there is one, probably so measuring also
				// works before this control's handle exists.
				using (Graphics g = Parent != null ? Parent.CreateGraphics() : CreateGraphics())
				{
					SizeF textSize = g.MeasureString(Text, Font); // because we use AutoEllipsis
					// 8 - because text contains offsets by both sides
					preferredSize.Width = Math.Max(preferredSize.Width, (int)Math.Ceiling(textSize.Width) + 8 + Padding.Horizontal);
				}
			}

			return preferredSize;
		}

		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Paints the parent's background and content under this control, shifted into the
			// parent's coordinates, so the transparent back color shows what lies behind.
			if (Parent != null)
			{
				System.Drawing.Drawing2D.GraphicsContainer container = e.Graphics.BeginContainer();
				// Shifts drawing offset to client coordinates
				e.Graphics.TranslateTransform(-Left, -Top);
				Rectangle clip = e.ClipRectangle;
				// Shift clip rectangle to parent coordinates
				clip.Offset(Left, Top);
				PaintEventArgs pe = new PaintEventArgs(e.Graphics, clip);
				InvokePaintBackground(Parent, pe);
				InvokePaint(Parent, pe);
				e.Graphics.EndContainer(container);
			}
			else
			{
				base.OnPaint(e);
			}
			// Only Standard flat style with an owner-draw renderer is painted by the renderer;
			// every other case falls back to the base button.
			if (FlatStyle == FlatStyle.Standard && _visualStyleRenderer.IsOwnerDraw)
			{
				// The base paint draws the ellipsis text, and the renderer then draws over it.
				if (AutoEllipsis)
					base.OnPaint(e); // used for drawing text with ellipsis
				e.Graphics.PageUnit = GraphicsUnit.Pixel;
				// HoldPressed lets derived buttons show the pressed look without mouse or key
				// input.
				_visualStyleRenderer.DrawButton(e.Graphics, this, _hot, _pressed || HoldPressed);
			}
			else
			{
				base.OnPaint(e);
			}
		}

		internal virtual bool HoldPressed
		{
			get { return false; }
		}

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Clears the pressed look when focus leaves during a press, since the matching KeyUp
			// or MouseUp may never reach this control.
			_pressed = false;
			Invalidate();
		}

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				if (value != base.BackColor)
				{
					base.BackColor = value;
					BackgroundColorChanged();
				}
			}
		}

		private void BackgroundColorChanged()
		{
			// A color set by hand that differs from the style's own value turns the style into
			// Custom; colors the renderer sets while a style is applied are skipped.
			if (!_updatingVisualStyle &&
				_visualStyleRenderer.IsStyledProperty("BackColor") &&
				!_visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", BackColor))
			{
				VsrHelper.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
			}
			SetUseVisualStyleBackColor(false);
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				if (value != base.ForeColor)
				{
					base.ForeColor = value;
					ForegroundColorChanged(true);
				}
			}
		}

		private void ForegroundColorChanged(bool updateUseVisualStyleForeColor)
		{
			// The monitor null check is needed because ForeColor can change during base
			// construction, before Init has run.
			if (_ambientVisualStyleMonitor != null && !_updatingVisualStyle &&
				_visualStyleRenderer.IsStyledProperty("ForeColor") &&
				!_visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", ForeColor))
			{
				VsrHelper.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
			}
			if (updateUseVisualStyleForeColor)
				SetUseVisualStyleForeColor(false);
		}

		/// <summary>
		/// Raises the <see cref="Control.ParentForeColorChanged"/> event.
		/// </summary>
		protected override void OnParentForeColorChanged(EventArgs e)
		{
			base.OnParentForeColorChanged(e);
			// While a theme is active, inherited fore color changes leave UseVisualStyleForeColor
			// as it is.
			ForegroundColorChanged(!_useThemes);
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				if (VisualStyle != value)
				{
					// Set while the style is applied so the color setters called from
					// UpdateProperties don't switch the style back to Custom.
					_updatingVisualStyle = true;
					_visualStyle = value;
					if (_visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
					{
						_visualStyleRenderer.ResetProperties(this);
					}
					else
					{
						// Swaps the renderer before UpdateProperties so the new style's values are
						// the ones applied.
						VisualStyleBaseStyle = value;
						_visualStyleRenderer.UpdateProperties(this);
						UseVisualStyleBackColor = true;
						UseVisualStyleForeColor = true;
					}
					Invalidate();
					OnVisualStyleChanged(EventArgs.Empty);
					_updatingVisualStyle = false;
				}
				// Raised even when the value did not change, so internal listeners are notified on
				// every assignment.
				OnVisualStyleChangedInternal();
			}
		}

		private void OnVisualStyleChangedInternal()
		{
			EventHandler h = VisualStyleChangedInternal;
			if (h != null)
				h(this, new EventArgs());
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotPrune]
		internal event EventHandler VisualStyleChangedInternal;

		/// <summary>
		/// Resets the <see cref="VisualStyle"/> to its default value.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			// An ambient (inherited) style is left alone and not reset.
			if (_ambientVisualStyleMonitor.CanApply)
				return;
			VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
			_ambientVisualStyleMonitor.Refresh();
		}

		/// <summary>
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// Returns a value indicating whether <see cref="VisualStyle"/> property value
		/// should be serialized and how.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return false;
			return VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom;
		}

		/// <summary>
		/// Raises the <see cref="VisualStyleChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler eh = Events[EVENT_VisualStyleChanged] as EventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}

		private static readonly object EVENT_VisualStyleChanged = new object();

		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		[C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged
		{
			add { Events.AddHandler(EVENT_VisualStyleChanged, value); }
			remove { Events.RemoveHandler(EVENT_VisualStyleChanged, value); }
		}

		/// <summary>
		/// Specifies an additional (derived) visual style for the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get { return _visualStyleRenderer.VisualStyle; }
			set
			{
				if (_visualStyleRenderer.VisualStyle != value)
				{
					// The renderer is replaced only when the base style really changes, so its
					// state is kept on repeated assignments.
					_visualStyleRenderer = (IVsrButton)VisualStyleDescriptor.GetRenderer(GetType(), value);
				}
				if (_visualStyle != value)
				{
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="VisualStyleBaseStyle"/> to its default value.
		/// </summary>
		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return;
			VisualStyleBaseStyle = C1.Win.GaldaZo.VisualStyle.System;
		}

		/// <summary>
		/// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
		/// Returns a value indicating whether <see cref="VisualStyleBaseStyle"/> property value
		/// should be serialized and how.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (_ambientVisualStyleMonitor.CanApply)
				return false;
			return VisualStyleBaseStyle != C1.Win.GaldaZo.VisualStyle.System;
		}

		internal IVsrButton VisualStyleRenderer
		{
			get { return _visualStyleRenderer; }
		}

		/// <summary>
		/// See documentation for <see cref="ButtonBase.UseVisualStyleBackColor"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new bool UseVisualStyleBackColor
		{
			get { return base.UseVisualStyleBackColor; }
			set { base.UseVisualStyleBackColor = value; }
		}

		/// <summary>
		/// Gets or sets whether the foreground color of the visual style is used.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool UseVisualStyleForeColor
		{
			get { return _useVisualStyleForeColor; }
			set
			{
				if (_useVisualStyleForeColor != value)
				{
					_useVisualStyleForeColor = value;
					Invalidate();
				}
			}
		}

		private void SetUseVisualStyleBackColor(bool value)
		{
			// During BeginInit/EndInit, loaded color values don't switch off the visual-style
			// color flags.
			if (!_initializing)
				UseVisualStyleBackColor = value;
		}

		private void SetUseVisualStyleForeColor(bool value)
		{
			if (!_initializing)
				UseVisualStyleForeColor = value;
		}

		// ----- Explicit interface implementation -----

		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			_initializing = false;
		}

		void IVisualStyleHolder.ResetVisualStyle()
		{
			ResetVisualStyle();
		}

		void IVisualStyleHolder.ResetVisualStyleBaseStyle()
		{
			ResetVisualStyleBaseStyle();
		}

		bool IVisualStyleHolder.ShouldSerializeVisualStyle()
		{
			return ShouldSerializeVisualStyle();
		}

		bool IVisualStyleHolder.ShouldSerializeVisualStyleBaseStyle()
		{
			return ShouldSerializeVisualStyleBaseStyle();
		}

        // ----- IC1ThemeControl implementation -----

        /// <summary>
        /// Gets default root path for all themed properties.
        /// </summary>
        protected internal virtual string DefaultThemeRootPath
        {
            get { return @"GaldaZo\C1Button\"; }
        }

        bool IC1ThemeControlEx.UseTheme
        {
            get { return _useThemes; }
        }

        bool IC1ThemeControlEx.CanChangeProperty(string property)
        {
            if (!_useThemes || _changingTheme)
                return true;
            // A font is locked only when the theme defines one; otherwise the user may still
            // change it.
            if (property == "Font" && _themeProxy.HasValue(RootPath + "Font"))
                return false;
            // Throwing Canceled, not returning false, makes the designer refuse the change
            // outright while a theme is in use.
            if (property == "VisualStyle")
                throw CheckoutException.Canceled;
            // Any property other than Padding, FlatStyle, ForeColor, Font and VisualStyle stays
            // editable under a theme.
            return Array.IndexOf<string>(new string[] { "Padding", "FlatStyle", "ForeColor" }, property) == -1;
        }

        C1ThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get { return _themeProxy; }
        }

        string IC1ThemeControlEx2.RootPath
        {
            get { return RootPath; }
            set { RootPath = value; }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal string RootPath
        {
            // When no root path is set the default is used, so theme keys look like
            // GaldaZo\C1Button\Font.
            get { return _rootPath ?? DefaultThemeRootPath; }
            set { _rootPath = value; }
        }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// Specifies C1Theme that should be used for properties that set to default.
        /// </summary>
        /// <param name="theme">C1Theme to be applied.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            ThemeDescriptor descriptor;
            // Replaces _themeProxy on every call, including a null theme, so later RootPath
            // lookups read the proxy for this call's theme.
            ThemeDescriptor.GetThemeProxyAndDescriptor(theme, RootPath, out _themeProxy, out descriptor);
            if (theme == null)
            {
                // The font is reset only when it still equals the one a previous theme applied; a
                // font set by the user after theming is kept.
                if (Font.Equals(_themedFont))
                {
                    ResetFont();
                    _themedFont = null;
                }
                _useThemes = false;
                // With no theme the renderer is forced to Office2010Blue and reapplies its
                // properties, whatever VisualStyle was before.
                _visualStyleRenderer = (IVsrButton)VisualStyleDescriptor.GetRenderer(GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue);
                _visualStyleRenderer.UpdateProperties(this);
                OnThemeChanged(_themeProxy);
            }
            else
            {
                VisualStyle visualStyle = _themeProxy.GetEnum(RootPath + "VisualStyle", VisualStyle.Custom);
                if (visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                {
                    // Raised while theme values are pushed in, so CanChangeProperty allows
                    // Padding, FlatStyle, ForeColor and Font, and does not throw for VisualStyle.
                    _changingTheme = true;
                    FlatStyle = FlatStyle.Standard; // handling theme, themed by renderer
                    // Setting Office2010Blue first makes the next assignment a real change, so the
                    // Custom branch of the setter runs and resets renderer properties even when
                    // VisualStyle was already Custom.
                    VisualStyle = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
                    VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
                    // The current Padding is passed as the fallback, so a theme without a Padding
                    // entry leaves it unchanged.
                    this.Padding = _themeProxy.GetThickness(RootPath + "Padding", Padding);
                    if (_themeProxy.HasValue(RootPath + "Font"))
                        Font = _themedFont = _themeProxy.GetFont(RootPath + "Font");
                    else if ((Font.Equals(_themedFont)))
                    {
                        ResetFont();
                        _themedFont = null;
                    }
                    if (_themeProxy.HasValue(RootPath + @"Default\ForeColor"))
                        ForeColor = _themeProxy.GetColor(RootPath + @"Default\ForeColor");
                    // Set before UpdateProperties and OnThemeChanged so that, from here on,
                    // CanChangeProperty blocks the themed properties.
                    _useThemes = true;
                    // The renderer is built last with the theme descriptor so UpdateProperties
                    // reads colours from the theme and not from the stock style.
                    _visualStyleRenderer = (IVsrButton)VisualStyleDescriptor.GetRenderer(GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, descriptor);
                    _visualStyleRenderer.UpdateProperties(this);
                    OnThemeChanged(_themeProxy);
                    _changingTheme = false;
                }
                else
                {
                    _useThemes = false;
                    VisualStyle = visualStyle;
                }
            }

            // Runs on every path, undoing any false values left by the ForeColor assignment or by
            // theme changes above.
            UseVisualStyleBackColor = true;
            UseVisualStyleForeColor = true;
            Invalidate();
        }

        internal virtual void OnThemeChanged(C1ThemeProxy themeProxy)
        {
        }
    }
}
