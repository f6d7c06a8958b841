using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.C1Themes.Shared;
using System.Windows.Automation.Provider;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents a button control with additional visual styles.
    /// </summary>
    [ToolboxBitmap(typeof(C1Button), "C1Button.png"), Designer(typeof(C1ButtonDesigner))]
    [LicenseProvider, C1Description("C1Button", "Represents a button control with additional visual styles.")]
    public class C1Button : Button, ISupportInitialize, IVisualStyleResettable, ButtonAppearance, IC1ThemeControl, ITextBoxTheme, IThemeAware
    {
        private const int WM_GETOBJECT = 0x003D;
        private const int UiaRootObjectId = -25;

        private bool _useVisualStyleForeColor;
        private VisualStyle _visualStyle;
        private ButtonRenderer _visualStyleRenderer;
        private AmbientStyleMonitor _ambientVisualStyleMonitor;

        private bool _hot;
        private bool _pressed;
        private bool _updatingVisualStyle;

        private ButtonProvider _buttonUiaElement = null;

        private ButtonType _buttonType = ButtonType.Default;

        private bool _initializing = false;

        // themes support
        private bool _changingTheme;
        private string _rootPath;
        private bool _useThemes;
        private ThemeProxy _themeProxy;
        private Font _themedFont;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Button"/> class.
        /// </summary>
        public C1Button()
        {
            ControlLocalizer.EnsureLocalization(typeof(C1Button), this);

            Init();
        }

        internal C1Button(bool isInternal)
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Button"/> class. For internal use.
        /// </summary>
        /// <param name="runtimeKey">The string is a runtime license key.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1Button(string runtimeKey)
        {
            ControlLocalizer.EnsureLocalization(typeof(C1Button), this, Assembly.GetCallingAssembly(), runtimeKey);

            Init();
        }

        private void Init()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            _visualStyleRenderer = (ButtonRenderer)StyleBase.GetRenderer(
                GetType(), VisualStyle.System, null);
            _ambientVisualStyleMonitor = new AmbientStyleMonitor(this, "VisualStyle");

            UseVisualStyleBackColor = true;
            UseVisualStyleForeColor = true;
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">If true, managed resources should be disposed; otherwise, only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_ambientVisualStyleMonitor != null)
                {
                    _ambientVisualStyleMonitor.Dispose();
                }

                // Disconnect the UI Automation event handling delegates
                if (_buttonUiaElement != null)
                {
                    _buttonUiaElement.Detach();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            _hot = true;
            Invalidate();
        }

        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hot = false;
            Invalidate();
        }

        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        /// <param name="mevent">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            // Only the left button shows the pressed look; releasing any button clears it.
            if (mevent.Button == MouseButtons.Left)
            {
                _pressed = true;
                Invalidate();
            }
        }

        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        /// <param name="mevent">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            _pressed = false;
            Invalidate();
        }

        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        /// <param name="mevent">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            // While the mouse is captured, the pressed look follows whether the pointer is inside
            // the button, and a repaint happens only when that changes.
            if (Capture)
            {
                bool oldPressed = _pressed;
                _pressed = ClientRectangle.Contains(mevent.Location);

                if (_pressed != oldPressed)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Raises the KeyDown event.
        /// </summary>
        /// <param name="kevent">A KeyEventArgs that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            base.OnKeyDown(kevent);
            // KeyData is compared whole, so Space with a modifier key does not show the pressed
            // look.
            if (kevent.KeyData == Keys.Space)
            {
                _pressed = true;
                Invalidate();
            }
        }

        /// <summary>
        /// Raises the KeyUp event.
        /// </summary>
        /// <param name="kevent">A KeyEventArgs that contains the event data.</param>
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
        /// Retrieves the size of a rectangular area into which a control can be fitted.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for a control.</param>
        /// <returns>An ordered pair of type <see cref="Size"/> representing the width and height of a rectangle.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            // For non-System styles the width is widened to fit the measured text plus 8 pixels
            // and the horizontal padding. For example, text 41.2 wide with Padding.Horizontal 6
            // needs at least 42 + 8 + 6 = 56.
            if (AutoSize && VisualStyleBaseStyle != VisualStyle.System)
            {
                // The parent's Graphics is used when there is one, so text is measured against the
                // surface the button is painted on.
                using (Graphics g = Parent != null ? Parent.CreateGraphics() : CreateGraphics())
                {
                    SizeF stringSize = g.MeasureString(Text, Font);
                    size.Width = Math.Max(size.Width, (int)Math.Ceiling(stringSize.Width) + 8 + Padding.Horizontal);
                }
            }
            return size;
        }

        /// <summary>
        /// Raises the Paint event to paint the control.
        /// </summary>
        /// <param name="e">An <see cref="PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // With a parent, the parent's background and content are painted through a transform
            // shifted by this control's Left and Top, so transparent areas show what lies behind.
            // The clip is moved into parent coordinates to match; for a control at (10, 20), the
            // clip (0, 0, 5, 5) becomes (10, 20, 5, 5).
            if (Parent != null)
            {
                GraphicsContainer dx = e.Graphics.BeginContainer();
                e.Graphics.TranslateTransform(-Left, -Top);

                Rectangle rect = e.ClipRectangle;
                rect.Offset(Left, Top);
                PaintEventArgs pe = new PaintEventArgs(e.Graphics, rect);

                InvokePaintBackground(Parent, pe);
                InvokePaint(Parent, pe);

                // The container restores the original transform before the button itself is drawn
                // in its own coordinates.
                e.Graphics.EndContainer(dx);
            }
            else
            {
                base.OnPaint(e);
            }

            // The renderer draws only for the Standard flat style when it is supported; every
            // other case falls back to the stock button painting.
            if (FlatStyle == FlatStyle.Standard && _visualStyleRenderer.IsSupported)
            {
                // base OnPaint with text painting - for backward compatibility
                if (AutoEllipsis)
                {
                    // With AutoEllipsis on, the base painting runs first so its text is still
                    // drawn before the renderer paints over it.
                    base.OnPaint(e);
                }

                // The renderer works in pixels, so any page unit left by the code above is
                // overridden.
                e.Graphics.PageUnit = GraphicsUnit.Pixel;

                _visualStyleRenderer.DrawButtonInGraphics(e.Graphics, this, _hot, _pressed || HoldPressed);
            }
            else
            {
                base.OnPaint(e);
            }
        }

        internal virtual bool HoldPressed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Raises the GotFocus event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        /// <summary>
        /// Raises the LostFocus event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // Losing focus clears a pressed state left by a Space key that was released elsewhere.
            _pressed = false;
            Invalidate();
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Only real changes react, so assigning the same colour keeps the current visual
                // style and the UseVisualStyleBackColor setting.
                if (value != base.BackColor)
                {
                    base.BackColor = value;
                    BackgroundColorChanged();
                }
            }
        }

        private void BackgroundColorChanged()
        {
            if (!_updatingVisualStyle)
            {
                // A colour the current renderer cannot accept moves the control to the Custom
                // style. This is skipped while VisualStyle itself is being changed, to avoid a
                // loop.
                if (_visualStyleRenderer.Has("BackColor") && !_visualStyleRenderer.CanChangeProperty(this, "BackColor", BackColor))
                {
                    ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
                }
            }
            // Any explicit back colour, even while the style is updating, turns off the
            // visual-style back colour except during ISupportInitialize.
            SetUseVisualStyleBackColor(false);
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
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
            // The monitor check skips the style switch while the constructor's Init is still
            // running.
            if (_ambientVisualStyleMonitor != null && !_updatingVisualStyle)
            {
                if (_visualStyleRenderer.Has("ForeColor") && !_visualStyleRenderer.CanChangeProperty(this, "ForeColor", ForeColor))
                {
                    ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
                }
            }
            if (updateUseVisualStyleForeColor)
            {
                SetUseVisualStyleForeColor(false);
            }
        }

        /// <summary>
        /// Called when <see cref="ForeColor"/> is changed.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnParentForeColorChanged(EventArgs e)
        {
            base.OnParentForeColorChanged(e);
            // A parent fore colour turns off the visual-style fore colour only when no theme is
            // active.
            ForegroundColorChanged(!_useThemes);
        }

        #region Button Type Property
        /// <summary>
        /// Gets or sets the button style type.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Button.ButtonType", "The button style type value.")]
        [DefaultValue(ButtonType.Default)]
        public ButtonType ButtonType
        {
            get
            {
                return this._buttonType;
            }
            set
            {
                if (this._buttonType != value)
                {
                    this._buttonType = value;
                    if (this._useThemes)
                    {
                        // Only the themed renderer depends on ButtonType, so the style is
                        // refreshed only when a theme is active.
                        _visualStyleRenderer?.InvalidateStyle(this);
                    }
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region VisualStyle Property

        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                if (VisualStyle != value)
                {
                    // The flag stops the colour setters below from pushing the style back to
                    // Custom while it is being switched.
                    _updatingVisualStyle = true;
                    _visualStyle = value;
                    // Custom keeps the current renderer and only refreshes it; any other value
                    // replaces the renderer and returns both colours to the style's defaults.
                    if (_visualStyle == VisualStyle.Custom)
                    {
                        _visualStyleRenderer.InvalidateStyle(this);
                    }
                    else
                    {
                        VisualStyleBaseStyle = value;
                        _visualStyleRenderer.SwitchToVisualStyle(this);

                        UseVisualStyleBackColor = true;
                        UseVisualStyleForeColor = true;
                    }
                    Invalidate();
                    OnVisualStyleChanged(EventArgs.Empty);
                    _updatingVisualStyle = false;
                }
                // Raised even when the value is unchanged, so internal listeners hear about every
                // assignment.
                OnVisualStyleChangedInternal();
            }
        }
        private void OnVisualStyleChangedInternal()
        {
            if (VisualStyleChangedInternal != null)
                VisualStyleChangedInternal(this, new EventArgs());
        }
        internal event EventHandler VisualStyleChangedInternal;

        /// <summary>
        /// Resets <see cref="VisualStyle"/> to the default value.
        /// </summary>
        protected virtual void ResetVisualStyle()
        {
            // An ambient-driven style is left alone; otherwise the style becomes Custom and the
            // monitor is set up to follow the ambient value again.
            if (_ambientVisualStyleMonitor.IsAmbient)
            {
                return;
            }

            VisualStyle = VisualStyle.Custom;
            _ambientVisualStyleMonitor.Setup();
        }

        /// <summary>
        /// Indicates whether the <see cref="VisualStyle"/> should be persisted.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            if (_ambientVisualStyleMonitor.IsAmbient)
            {
                return false;
            }

            // Custom is the default and is not written to designer code.
            return (VisualStyle != VisualStyle.Custom);
        }

        /// <summary>
        /// Raises the <see cref="VisualStyleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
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
        /// Occurs when the VisualStyle property has changed.
        /// </summary>
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        [C1Category("Property Changed")]
        public event EventHandler VisualStyleChanged
        {
            add { Events.AddHandler(EVENT_VisualStyleChanged, value); }
            remove { Events.RemoveHandler(EVENT_VisualStyleChanged, value); }
        }

        /// <summary>
        /// Gets or sets the control's visual style, except for System which is not set.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public VisualStyle VisualStyleBaseStyle
        {
            get { return _visualStyleRenderer.VisualStyle; }
            set
            {
                // The renderer is replaced only when the style differs, so setting the same value
                // keeps any themed renderer.
                if (_visualStyleRenderer.VisualStyle != value)
                {
                    _visualStyleRenderer = (ButtonRenderer)StyleBase.GetRenderer(
                        GetType(), value, null);
                }

                // This can raise VisualStyleChanged a second time when called from the VisualStyle
                // setter, because _visualStyle already holds the new value there only for
                // non-Custom styles.
                if (_visualStyle != value)
                    OnVisualStyleChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Resets <see cref="VisualStyleBaseStyle"/> to the default value.
        /// </summary>
        protected virtual void ResetVisualStyleBaseStyle()
        {
            if (_ambientVisualStyleMonitor.IsAmbient)
            {
                return;
            }

            VisualStyleBaseStyle = VisualStyle.System;
        }

        /// <summary>
        /// Indicates whether the <see cref="VisualStyleBaseStyle"/> should be persisted.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyleBaseStyle()
        {
            if (_ambientVisualStyleMonitor.IsAmbient)
            {
                return false;
            }

            return (VisualStyleBaseStyle != VisualStyle.System);
        }

        internal ButtonRenderer VisualStyleRenderer
        {
            get { return _visualStyleRenderer; }
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the component derived from <see cref="ButtonBase"/>
        /// uses the system's <see cref="Control.BackColor"/>.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new bool UseVisualStyleBackColor
        {
            get
            {
                return base.UseVisualStyleBackColor;
            }
            set
            {
                base.UseVisualStyleBackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the component derived from <see cref="ButtonBase"/>
        /// uses the system's <see cref="Control.ForeColor"/>.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseVisualStyleForeColor
        {
            get
            {
                return _useVisualStyleForeColor;
            }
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
            // During ISupportInitialize, colour assignments from designer code leave the
            // visual-style flags unchanged.
            if (!_initializing)
                UseVisualStyleBackColor = value;
        }

        private void SetUseVisualStyleForeColor(bool value)
        {
            if (!_initializing)
                UseVisualStyleForeColor = value;
        }

        #region ISupportInitalize implementation

        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
        }
        #endregion

        #region Methods for serialization

        void IVisualStyleResettable.ResetVisualStyle()
        {
            ResetVisualStyle();
        }

        void IVisualStyleResettable.ResetVisualStyleBaseStyle()
        {
            ResetVisualStyleBaseStyle();
        }

        bool IVisualStyleResettable.ShouldSerializeVisualStyle()
        {
            return ShouldSerializeVisualStyle();
        }

        bool IVisualStyleResettable.ShouldSerializeVisualStyleBaseStyle()
        {
            return ShouldSerializeVisualStyleBaseStyle();
        }
        #endregion

        protected override void WndProc(ref Message m)
        {
            // Only the UIA root object request is answered with the custom provider, and only at
            // run time; all other WM_GETOBJECT requests, and every request in the designer, go to
            // the base window procedure.
            if ((m.Msg == WM_GETOBJECT) && (m.LParam == (IntPtr)UiaRootObjectId) && (!DesignMode))
            {
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
                return;
            }
            base.WndProc(ref m);
        }

        internal ButtonProvider ButtonUia
        {
            get
            {
                // The provider is created once and reused. Attach is called on every access, so
                // this getter must stay idempotent for repeated UIA queries.
                if (_buttonUiaElement is null)
                {
                    _buttonUiaElement = new ButtonProvider(this);
                }
                _buttonUiaElement.Attach();

                return (_buttonUiaElement);
            }
        }

        /// <summary>
        /// Raises the UIA IRawElementProviderSimple interface for the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IRawElementProviderSimple UiaElement
        {
            get
            {
                return ButtonUia;
            }
        }

        #region AccessibleObject of the control overrides

        /// <summary>
        /// Creates a new accessibility object for this control.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            // Returning null leaves accessibility to the UIA provider served from WndProc rather
            // than an MSAA object.
            return null;
        }
        #endregion

        #region IC1ThemeControl implementation

        bool ButtonAppearance.ShowFocusCues
        {
            get { return ShowFocusCues; }
        }

        protected internal virtual string DefaultThemeRootPath
        {
            get { return @"GaldaZo\C1Button\"; }
        }

        bool IThemeAware.UseTheme
        {
            get { return _useThemes; }
        }

        bool IThemeAware.CanChangeProperty(string property)
        {
            // allow property changes during parent initialization
            if (!_useThemes || _changingTheme)
            {
                return true;
            }
            if (property == "Font" && _themeProxy.HasValue(RootPath + "Font"))
            {
                return false;
            }
            // Throwing CheckoutException.Canceled rejects the change outright instead of returning
            // false, so the designer aborts the VisualStyle edit while a theme owns the look.
            if (property == "VisualStyle")
            {
                // cancel VisualStyle changes, but WITHOUT suppressing WithTheme call from Designer
                throw CheckoutException.Canceled;
            }
            // Padding, FlatStyle and ForeColor are driven by the theme and rejected; any other
            // property may still be changed.
            return Array.IndexOf(new string[]
            {
                "Padding",
                "FlatStyle",
                "ForeColor"
            }, property) == -1;
        }

        ThemeProxy IThemeAware.ThemeProxy
        {
            get { return _themeProxy; }
        }

        string ITextBoxTheme.RootPath
        {
            get { return RootPath; }
            set { RootPath = value; }
        }

        internal string RootPath
        {
            // A null path falls back to the type's default, so setting null restores it.
            get { return _rootPath == null ? DefaultThemeRootPath : _rootPath; }
            set { _rootPath = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            ControlTheme visualStyleThemeRenderer;
            ControlTheme.Load(theme, RootPath, out _themeProxy,
                out visualStyleThemeRenderer);
            if (theme == null)
            {
                // restore default theme
                if (this.Font.Equals(_themedFont))
                {
                    this.ResetFont();
                    _themedFont = null;
                }
                _useThemes = false;

                // restore old visual style
                _visualStyleRenderer = (ButtonRenderer)StyleBase.GetRenderer(
                    GetType(), VisualStyle.Office2010Blue, null);
                _visualStyleRenderer.SwitchToVisualStyle(this);

                // raise theme changed after we clean up not to overwrite new internal values
                OnThemeChanged(_themeProxy);
            }
            else
            {
                VisualStyle visualStyle = _themeProxy.GetValue(
                    RootPath + "VisualStyle", VisualStyle.Custom);
                if (visualStyle == VisualStyle.Custom)
                {
                    // Set before the property assignments below so CanChangeProperty lets them
                    // through; cleared only at the end of this branch, so an exception between
                    // here and there leaves it set.
                    _changingTheme = true;

                    // switch control to known state so theme apply in predictable manner
                    FlatStyle = FlatStyle.Standard;
                    VisualStyle = VisualStyle.Office2010Blue;
                    VisualStyle = VisualStyle.Custom;

                    Padding = _themeProxy.GetThickness(RootPath + "Padding", Padding);
                    if (_themeProxy.HasValue(RootPath + "Font"))
                    {
                        // The themed font is remembered so that a later theme without a font, or a
                        // null theme, resets only a font the theme set and keeps one the user
                        // chose.
                        Font = _themedFont = _themeProxy.GetFont(RootPath + "Font");
                    }
                    else if (this.Font.Equals(_themedFont))
                    {
                        this.ResetFont();
                        _themedFont = null;
                    }

                    // Default buttons read the Default state fore color directly under RootPath.
                    string foreColorKey = RootPath;
                    switch (this.ButtonType)
                    {
                        case ButtonType.Accent:
                            foreColorKey += @"Accent\Default\ForeColor";
                            break;
                        case ButtonType.Subtle:
                            foreColorKey += @"Subtle\Default\ForeColor";
                            break;
                        default:
                            foreColorKey += @"Default\ForeColor";
                            break;
                    }

                    if (_themeProxy.HasValue(foreColorKey))
                    {
                        ForeColor = _themeProxy.GetColor(foreColorKey);
                    }

                    // Set after ForeColor is assigned, so OnParentForeColorChanged and
                    // CanChangeProperty still treat the control as unthemed during the assignment.
                    _useThemes = true;

                    // initialize themed renderer
                    _visualStyleRenderer = (ButtonRenderer)StyleBase.GetRenderer(
                        GetType(), VisualStyle.Office2010Blue, visualStyleThemeRenderer);
                    _visualStyleRenderer.SwitchToVisualStyle(this);

                    // raise theme changed
                    OnThemeChanged(_themeProxy);

                    _changingTheme = false;
                }
                else
                {
                    // update visual style only
                    _useThemes = false;
                    VisualStyle = visualStyle;
                }
            }

            // Both paths end with visual-style colours on, so a theme switch discards explicit
            // back and fore colours set earlier.
            UseVisualStyleBackColor = true;
            UseVisualStyleForeColor = true;

            Invalidate();
        }

        internal virtual void OnThemeChanged(ThemeProxy themeProxy)
        {
        }
        #endregion

        #region ButtonAppearance implementation

        bool ButtonAppearance.Enabled
        {
            get { return Enabled; }
        }

        Rectangle ButtonAppearance.ClientRectangle
        {
            get { return ClientRectangle; }
        }

        Padding ButtonAppearance.Padding
        {
            get { return Padding; }
        }

        Image ButtonAppearance.Image
        {
            get { return Image; }
        }

        Control ButtonAppearance.Parent
        {
            get { return Parent; }
        }

        ContentAlignment ButtonAppearance.ImageAlign
        {
            get { return ImageAlign; }
        }

        bool ButtonAppearance.AutoEllipsis
        {
            get { return AutoEllipsis; }
        }

        bool ButtonAppearance.UseMnemonic
        {
            get { return UseMnemonic; }
        }

        TextImageRelation ButtonAppearance.TextImageRelation
        {
            get { return TextImageRelation; }
        }
        #endregion
    }
}
