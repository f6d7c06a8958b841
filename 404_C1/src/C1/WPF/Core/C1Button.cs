using C1.Framework;
using C1.Util.Licensing;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace C1.WPF.Core
{
    /// <summary>
    /// C1Button supports standard <see cref="Button"/> and enable extra feature like MouseOverBrush, PressedBrush, etc..
    /// </summary>
    public class C1Button : Button
    {
        internal bool _isLoaded;
        static C1Button()
        {
            // Without this override the control would keep picking up the plain Button style, so
            // the hover, pressed and focus brushes and the corner radius would never be wired up
            // by a template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Button), new FrameworkPropertyMetadata(typeof(C1Button)));
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Button"/> class.
        /// </summary>
        public C1Button()
        {
            // Validation runs on every construction, including the instances a designer creates.
            LicenseHelper.Validate(typeof(C1Button), this);
        }

        #region Properties
        /// <summary>
        /// Gets or sets the Border Alignment.
        /// </summary>
        public BorderAlignment BorderAlignment
        {
            get => (BorderAlignment)GetValue(BorderAlignmentProperty);
            set => SetValue(BorderAlignmentProperty, value);
        }

        private void OnBorderAlignmentPropertyChanged(BorderAlignment oldValue, BorderAlignment newValue)
        {
        }

        /// <summary>
        /// Gets or sets the MouseOver brush.
        /// </summary>
        public Brush MouseOverBrush
        {
            get => (Brush)GetValue(MouseOverBrushProperty);
            set => SetValue(MouseOverBrushProperty, value);
        }

        private void OnMouseOverBrushPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        /// <summary>
        /// Gets or sets the Pressed brush.
        /// </summary>
        public Brush PressedBrush
        {
            get => (Brush)GetValue(PressedBrushProperty);
            set => SetValue(PressedBrushProperty, value);
        }

        private void OnPressedBrushPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        /// <summary>
        /// Gets or sets the Corner Radius.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        private void OnCornerRadiusPropertyChanged(CornerRadius oldValue, CornerRadius newValue)
        {
        }

        /// <summary>
        /// Gets or sets the Focus brush.
        /// </summary>
        public Brush FocusBrush
        {
            get => (Brush)GetValue(FocusBrushProperty);
            set => SetValue(FocusBrushProperty, value);
        }

        private void OnFocusBrushPropertyChanged(Brush oldValue, Brush newValue)
        {
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Identifies the <see cref="BorderAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderAlignmentProperty =
            DependencyPropertyEx.Register<C1Button, BorderAlignment>(nameof(BorderAlignment), BorderAlignment.Inner, null, (c, o, n) => c.OnBorderAlignmentPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1Button, Brush>(nameof(MouseOverBrush), null, null, (c, o, n) => c.OnMouseOverBrushPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyPropertyEx.Register<C1Button, Brush>(nameof(PressedBrush), null, null, (c, o, n) => c.OnPressedBrushPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyPropertyEx.Register<C1Button, CornerRadius>(nameof(CornerRadius), default(CornerRadius), null, (c, o, n) => c.OnCornerRadiusPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyPropertyEx.Register<C1Button, Brush>(nameof(FocusBrush), null, null, (c, o, n) => c.OnFocusBrushPropertyChanged(o, n));
        #endregion

        #region Initialization

        private void InitializeUI()
        {

        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
        /// In simplest terms, this means the method is called just before a UI element displays in an application. For more information
        /// , see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // OnApplyTemplate can run more than once for one button, so the flag is cleared first
            // and is true again only once a template has been applied without errors.
            if (_isLoaded)
                _isLoaded = false;

            // Nothing in this method adds to this string, so the error branch below is reached
            // only if a later step fills it in.
            string exceptions = string.Empty;

            // The base template has to be applied before the flag is set, so code that checks
            // _isLoaded never sees a half-built visual tree.
            base.OnApplyTemplate();
            _isLoaded = true;

            // WPKS65572 : Button throws exception when template part missing in design mode.
            if (!string.IsNullOrEmpty(exceptions))
            {
                _isLoaded = false;
                // With no template there are no parts to report on, so the method returns quietly
                // instead of throwing.
                if (Template == null)
                    return;
                // At design time the error is swallowed so the designer can still show the button;
                // at run time a missing template part throws InvalidOperationException.
                if (!ViewEx.IsDesignTime(this))
                {
                    throw new System.InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Button.\nDetails: {0}", exceptions));
                }
            }
            else
            {
                // Reached only when no template errors were collected.
                InitializeUI();
            }
        }
        #endregion
    }
}
