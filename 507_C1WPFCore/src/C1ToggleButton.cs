using global::System;
using global::System.Linq;
using global::System.Windows;
using global::System.Windows.Controls;
using global::System.Windows.Media;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a <c>ToggleButton</c> with advanced features and has two states, either checked or unchecked.
    /// </summary>
    [C1Control(GenerateTheme = true)]
    public class C1ToggleButton : global::System.Windows.Controls.Primitives.ToggleButton, IDependencyObject, global::System.IDisposable
    {
        /// <summary>
        /// Created in InitializeModel; its Tapped handler decides which taps are marked handled.
        /// </summary>
        private C1TapHelper tapHelper;

        #region ** fields


        [C1DependencyProperty]
        private BorderAlignment _borderAlignment;
        [C1DependencyProperty]
        private Brush _mouseOverBrush;
        [C1DependencyProperty]
        private Brush _pressedBrush;
        [C1DependencyProperty]
        [Obsolete("Use CheckedBackground instead.")]
        private Brush _checkedBrush;
        [C1DependencyProperty]
        private Brush _checkedBackground;
        [C1DependencyProperty]
        private Brush _checkedForeground;
        [C1DependencyProperty]
        private Brush _focusBrush;
        [C1DependencyProperty(ValidationCallback = "OnValidateCornerRadius")]
        private System.Windows.CornerRadius _cornerRadius;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateContent))]
        private object _checkedContent;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateContent))]
        private object _uncheckedContent;
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateContent))]
        private object _indeterminateContent;

        #endregion

        #region ** dependency properties

        /// <summary>Identifies the <see cref="BorderAlignment"/> dependency property.</summary>
        public static readonly DependencyProperty BorderAlignmentProperty = DependencyPropertyEx.Register<C1ToggleButton, BorderAlignment>(nameof(BorderAlignment), BorderAlignment.Inner);

        /// <summary>Identifies the <see cref="MouseOverBrush"/> dependency property.</summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(MouseOverBrush));

        /// <summary>Identifies the <see cref="PressedBrush"/> dependency property.</summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(PressedBrush));


        /// <summary>Identifies the <see cref="CheckedBrush"/> dependency property.</summary>
        [Obsolete]
        public static readonly DependencyProperty CheckedBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(CheckedBrush));
        /// <summary>Identifies the <see cref="CheckedBackground"/> dependency property.</summary>
        public static readonly DependencyProperty CheckedBackgroundProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(CheckedBackground));
        /// <summary>Identifies the <see cref="CheckedForeground"/> dependency property.</summary>
        public static readonly DependencyProperty CheckedForegroundProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(CheckedForeground));

        /// <summary>Identifies the <see cref="FocusBrush"/> dependency property.</summary>
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(FocusBrush));

        /// <summary>Identifies the <see cref="CornerRadius"/> dependency property.</summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyPropertyEx.Register<C1ToggleButton, System.Windows.CornerRadius>(nameof(CornerRadius), new System.Windows.CornerRadius(), null, null, C1View.OnValidateCornerRadius);

        /// <summary>Identifies the <see cref="CheckedContent"/> dependency property.</summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(CheckedContent), null, null, (c, o, n) => c.UpdateContent());
        /// <summary>Identifies the <see cref="UncheckedContent"/> dependency property.</summary>
        public static readonly DependencyProperty UncheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(UncheckedContent), null, null, (c, o, n) => c.UpdateContent());
        /// <summary>Identifies the <see cref="IndeterminateContent"/> dependency property.</summary>
        public static readonly DependencyProperty IndeterminateContentProperty = DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(IndeterminateContent), null, null, (c, o, n) => c.UpdateContent());

        #endregion

        #region ** properties

        /// <summary>Gets or sets the alignment of the border.</summary>
        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }

        /// <summary>Gets or sets the brush used when the mouse is over the button.</summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>Gets or sets the brush used when the button is pressed.</summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>Gets or sets the brush used when the button is checked.</summary>
        [Obsolete("Use CheckedBackground instead.")]
        public Brush CheckedBrush
        {
            get { return (Brush)GetValue(CheckedBrushProperty); }
            set { SetValue(CheckedBrushProperty, value); }
        }

        /// <summary>Gets or sets the background brush used when the button is checked.</summary>
        public Brush CheckedBackground
        {
            get { return (Brush)GetValue(CheckedBackgroundProperty); }
            set { SetValue(CheckedBackgroundProperty, value); }
        }

        /// <summary>Gets or sets the foreground brush used when the button is checked.</summary>
        public Brush CheckedForeground
        {
            get { return (Brush)GetValue(CheckedForegroundProperty); }
            set { SetValue(CheckedForegroundProperty, value); }
        }

        /// <summary>Gets or sets the brush used when the button has focus.</summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>Gets or sets the radius of the corners.</summary>
        public System.Windows.CornerRadius CornerRadius
        {
            get { return (System.Windows.CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>Gets or sets the content shown when the button is checked.</summary>
        public object CheckedContent
        {
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        /// <summary>Gets or sets the content shown when the button is unchecked.</summary>
        public object UncheckedContent
        {
            get { return GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }

        /// <summary>Gets or sets the content shown when the button is indeterminate.</summary>
        public object IndeterminateContent
        {
            get { return GetValue(IndeterminateContentProperty); }
            set { SetValue(IndeterminateContentProperty, value); }
        }

        #endregion

        /// <summary>Initializes static members of the <see cref="C1ToggleButton"/> class.</summary>
        static C1ToggleButton()
        {
            // Sets the default style key to this type, so a style keyed by C1ToggleButton applies
            // instead of the ToggleButton style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ToggleButton), new FrameworkPropertyMetadata(typeof(C1ToggleButton)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToggleButton"/> class.
        /// </summary>
        public C1ToggleButton()
        {
            // Lazy so the theme is looked up only when Theme is first read; Dispose checks
            // IsValueCreated so it never creates a theme just to dispose it.
            _getThemeFunc = new Lazy<ThemeEx>(() => ThemeEx.ForContext(this));

            LicenseHelper.Validate(typeof(C1ToggleButton), this);

            InitializeModel();
        }

        ~C1ToggleButton()
        {
            // Finalizer path: the managed teardown is skipped and only IsDisposed is set.
            Dispose(false);
        }

        /// <summary>
        /// Called before the <see cref="M:System.Windows.FrameworkElement.OnApplyTemplate" /> method occurs on any <see cref="T:System.Windows.Controls.Primitives.ButtonBase" />-derived class in this implementation. Builds the visual tree for the <see cref="T:C1.WPF.Core.C1ToggleButton" /> control whenever a new style is applied. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            // On re-templating, the per-state content is first detached from the previous
            // template; InitializeUI assigns it again after the new template is applied.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();

            IsUIInitialized = true;

            InitializeUI();
        }

        /// <summary>
        /// Touch presses stay unhandled so they keep routing; every other tap, including a touch
        /// release, is marked handled.
        /// </summary>
        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch &&
                e.IsDown)
            {
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// A state whose content is null leaves Content as it is. Example: with IsChecked null and
        /// IndeterminateContent null, the button keeps showing whatever Content held before.
        /// </summary>
        private void UpdateContent()
        {
            if (!IsChecked.HasValue)
            {
                if (IndeterminateContent != null)
                {
                    Content = IndeterminateContent;
                    return;
                }
            }
            else if (IsChecked.Value)
            {
                if (CheckedContent != null)
                {
                    Content = CheckedContent;
                    return;
                }
            }
            else
            {
                if (UncheckedContent != null)
                {
                    Content = UncheckedContent;
                }
            }
        }

        /// <summary>
        /// Set after base.OnApplyTemplate; tells OnApplyTemplate and Dispose whether FinalizeUI has
        /// anything to undo.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Called when <see cref="ToggleButton.IsChecked"/> changes to true.
        /// </summary>
        /// <param name="e">
        /// Event data for the event. 
        /// </param>
        protected override void OnChecked(RoutedEventArgs e)
        {
            // Content is updated before the base call, so Checked handlers already see the new
            // content.
            UpdateContent();
            base.OnChecked(e);
        }

        /// <summary>
        /// Called when <see cref="ToggleButton.IsChecked"/> changes from true to false.
        /// </summary>
        /// <param name="e">
        /// Event data for the event. 
        /// </param>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            UpdateContent();
            base.OnUnchecked(e);
        }

        /// <summary>
        /// Called when <see cref="ToggleButton.IsChecked"/> changes to null.
        /// </summary>
        /// <param name="e">
        /// Event data for the event.
        /// </param>
        protected override void OnIndeterminate(RoutedEventArgs e)
        {
            UpdateContent();
            base.OnIndeterminate(e);
        }

        private Lazy<ThemeEx> _getThemeFunc;
        internal ThemeEx Theme
        {
            get
            {
                return _getThemeFunc.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance of <see cref="C1ToggleButton" /> is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1ToggleButton"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call, or the finalizer after Dispose, does nothing.
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                // UI teardown runs only if a template was applied; the flag is cleared so
                // FinalizeUI does not run twice.
                if (IsUIInitialized)
                {
                    FinalizeUI();
                    IsUIInitialized = false;
                }

                FinalizeModel();

                if (_getThemeFunc != null && this._getThemeFunc.IsValueCreated)
                {
                    _getThemeFunc.Value.Dispose();
                }

                // Theme must not be read after this, since the Lazy is gone.
                _getThemeFunc = null;
            }

            IsDisposed = true;
        }

        private void InitializeModel()
        {
            tapHelper = new C1TapHelper(this, false, true, true);
            tapHelper.Tapped += OnTapped;
        }

        private void FinalizeModel()
        {
        }

        private void InitializeUI()
        {
            // Picks the content for the current IsChecked once the template exists.
            UpdateContent();
        }

        private void FinalizeUI()
        {
            // Reference comparison: Content is cleared only when it is one of the per-state
            // objects, so content set directly is kept.
            if (Content != null &&
                (IndeterminateContent == Content ||
                CheckedContent == Content ||
                UncheckedContent == Content))
            {
                Content = null;
            }
        }
    }
}
