using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents button control.
    /// </summary>
    [C1Control(GenerateTheme = true)]
    public class C1Button : Button, IDependencyObject, IDisposable
    {
        [C1DependencyProperty]
        private Brush _mouseOverBrush;
        [C1DependencyProperty]
        private Brush _pressedBrush;
        [C1DependencyProperty]
        private Brush _focusBrush;
        [C1DependencyProperty(ValidationCallback = "OnValidateCornerRadius")]
        private CornerRadius _cornerRadius;
        [C1DependencyProperty]
        private BorderAlignment _borderAlignment;

        private Lazy<ThemeEx> _getThemeFunc;

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty;

        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty;

        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty;

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty;

        /// <summary>
        /// Identifies the <see cref="BorderAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderAlignmentProperty;

        static C1Button()
        {
            // The change callbacks do nothing. These brushes take effect only where something
            // reads them.
            MouseOverBrushProperty = DependencyPropertyEx.Register<C1Button, Brush>(nameof(MouseOverBrush), null, null, (c, o, n) => { }, null, false);
            PressedBrushProperty = DependencyPropertyEx.Register<C1Button, Brush>(nameof(PressedBrush), null, null, (c, o, n) => { }, null, false);
            FocusBrushProperty = DependencyPropertyEx.Register<C1Button, Brush>(nameof(FocusBrush), null, null, (c, o, n) => { }, null, false);
            // Values are checked by C1View.OnValidateCornerRadius. WPF rejects a value that fails
            // validation, and SetValue throws.
            CornerRadiusProperty = DependencyPropertyEx.Register<C1Button, CornerRadius>(nameof(CornerRadius), new CornerRadius(), null, (c, o, n) => { }, C1View.OnValidateCornerRadius, false);
            // Defaults to Inner, the same default as C1Border.
            BorderAlignmentProperty = DependencyPropertyEx.Register<C1Button, BorderAlignment>(nameof(BorderAlignment), BorderAlignment.Inner, null, (c, o, n) => { }, null, false);
            // Points the default style key at this type so the generated theme style is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Button), new FrameworkPropertyMetadata(typeof(C1Button)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Button"/> class.
        /// </summary>
        public C1Button()
        {
            // The theme is resolved on the first read of Theme, not during construction.
            _getThemeFunc = new Lazy<ThemeEx>(() => ThemeEx.ForContext(this));
            // Runs for every instance, including the temporary button that AccentStyle creates.
            LicenseHelper.Validate(typeof(C1Button), this);
            InitializeModel();
        }

        /// <summary>
        /// Passes false so that only IsDisposed is set. The theme is not touched from the
        /// finalizer.
        /// </summary>
        ~C1Button()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets a style that can be used as:
        /// <code>
        /// yourControl.Style = C1Button.AccentStyle;
        /// </code>
        /// </summary>
        public static Style AccentStyle => new C1Button().TryFindResource(AccentStyleKey) as Style ?? new ResourceDictionary { Source = new Uri($"pack://application:,,,/C1.WPF.Core;component/themes/{nameof(C1Button)}.xaml") }[AccentStyleKey] as Style;

        /// <summary>
        /// Gets the resource key of the <see cref="AccentStyle"/>.
        /// </summary>
        public static ComponentResourceKey AccentStyleKey => new ComponentResourceKey(typeof(C1Button), nameof(AccentStyle));

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme => _getThemeFunc.Value;

        /// <summary>
        /// Gets a value indicating whether the control has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the brush used when the mouse is over the button.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used when the button is pressed.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used when the button has focus.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the button.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alignment of the border relative to the button bounds.
        /// </summary>
        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }

        /// <summary>
        /// This methode prevents Button raising Click event twice. (The first event is raised by mouse emulation)
        /// </summary>
        /// <param name="e"><see cref="TouchEventArgs"/> that contains the event data.</param>
        protected override void OnTouchDown(TouchEventArgs e)
        {
            e.Handled = true;
            base.OnTouchDown(e);
        }

        /// <summary>
        /// Builds the visual tree for the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
                FinalizeUI();
            base.OnApplyTemplate();
            IsUIInitialized = true;
            InitializeUI();
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        public void Dispose()
        {
            // After an explicit dispose the finalizer has no work left to do, so it is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing"><c>True</c> to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                    // The theme is disposed only if it was created, so disposal never resolves a
                    // theme just to discard it.
                    if (_getThemeFunc != null && _getThemeFunc.IsValueCreated)
                        _getThemeFunc.Value.Dispose();
                    // Theme must not be read after disposal, because the Lazy is gone and reading
                    // it would throw.
                    _getThemeFunc = null;
                }
                // Set on both paths, including finalization.
                IsDisposed = true;
            }
        }

        private void InitializeModel()
        { }

        private void InitializeUI()
        { }

        private void FinalizeUI()
        { }
    }
}
