/*
 * A WPF Button that adds five dependency properties (mouse-over, pressed and focus brushes, corner
 * radius and border alignment) that a style or template can set or bind, and that claims
 * touch-down events for itself. The static constructor registers those properties and points the
 * default style key at this type. The instance constructor then takes a theme for this control and
 * calls license validation. OnApplyTemplate and Dispose share the IsUIInitialized flag: when a
 * template is applied a second time, or when the button is disposed, FinalizeUI first runs for the
 * earlier template. Dispose then releases the theme and raises Disposed.
 */
using C1.CodeGeneration;
using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Show custom Button.
    /// </summary>
    [C1Control]
    public class C1Button : System.Windows.Controls.Button, IDependencyObject, IComponent, IDisposable
    {
        private C1TapHelper tapHelper;

        [C1DependencyProperty]
        private Brush _mouseOverBrush;

        [C1DependencyProperty]
        private Brush _pressedBrush;

        [C1DependencyProperty]
        private Brush _focusBrush;

        [C1DependencyProperty]
        private CornerRadius _cornerRadius;

        [C1DependencyProperty]
        private BorderAlignment _borderAlignment;

        /// <summary>
        /// Assigned once in the static constructor, which runs before any instance exists, so the
        /// property wrappers below can pass them to GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty;
        public static readonly DependencyProperty PressedBrushProperty;
        public static readonly DependencyProperty FocusBrushProperty;
        public static readonly DependencyProperty CornerRadiusProperty;
        public static readonly DependencyProperty BorderAlignmentProperty;

        protected override void OnTouchDown(System.Windows.Input.TouchEventArgs e)
        {
            // Marking the event handled before the base call keeps the bubbling TouchDown from
            // reaching handlers on ancestors, unless those handlers registered for handled events
            // too.
            e.Handled = true;
            base.OnTouchDown(e);
        }

        #region Properties

        /// <summary>
        /// True from the first OnApplyTemplate until Dispose, and tells both methods whether
        /// FinalizeUI must run for the current template.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// These wrappers only forward to the property system. XAML and bindings set the dependency
        /// property directly, so logic placed in these setters would be bypassed.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Button"/> class.
        /// </summary>
        static C1Button()
        {
            // Each registration gives a default value (null for the three brushes) and an empty
            // change callback, so changing any of these properties runs no code in this class.
            MouseOverBrushProperty = DependencyPropertyEx.Register<C1Button, Brush>("MouseOverBrush", null, null, (c, o, n) => { });
            PressedBrushProperty = DependencyPropertyEx.Register<C1Button, Brush>("PressedBrush", null, null, (c, o, n) => { });
            FocusBrushProperty = DependencyPropertyEx.Register<C1Button, Brush>("FocusBrush", null, null, (c, o, n) => { });
            CornerRadiusProperty = DependencyPropertyEx.Register<C1Button, CornerRadius>("CornerRadius", default(CornerRadius), null, (c, o, n) => { });
            BorderAlignmentProperty = DependencyPropertyEx.Register<C1Button, BorderAlignment>("BorderAlignment", BorderAlignment.Inner, null, (c, o, n) => { });
            // Without this override, WPF would look up the implicit style keyed by Button, and the
            // control would render with the plain Button template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Button), new FrameworkPropertyMetadata(typeof(C1Button)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Button"/> class.
        /// </summary>
        public C1Button()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1Button), this);
            this.InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            // A template can be applied more than once, so the previous template's UI is torn down
            // before base processing swaps in the new one.
            if (this.IsUIInitialized)
                this.FinalizeUI();

            base.OnApplyTemplate();

            this.IsUIInitialized = true;
            this.InitializeUI();
        }

        #endregion Ctor

        #region Loaded event

        #endregion Loaded event

        #region Methods

        /// <summary>
        /// Gets a value indicating whether this instance is disposed. 
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the item container associated with this instance.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// The event that is raised when this instance is disposed. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources. 
        /// </summary>
        public void Dispose()
        {
            // A second Dispose skips this block and the Theme call below, because both the flag
            // and Theme were cleared, but Disposed is raised again.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;

            this.Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
        }

        private void FinalizeUI()
        {
        }

        #endregion Methods

        #region Mouse and Keys Handlers
        #endregion Mouse and Keys Handlers
    }
}
