using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;

using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents the base class for C1 controls that defines a style of the underlying control elements. 
    /// </summary>
    [C1Control(CheckLicense = false, SetDefaultStyleKey = false, NeedsInitializeStatic = true)]
    public abstract partial class C1View : Control
    {
        /// <summary>
        /// Runs once per type, because WPF rejects a second metadata override for the same owner
        /// type. The overrides apply to C1View and every derived type, and the base
        /// property-changed callbacks are merged in and still run.
        /// </summary>
        private static void InitializeStatic()
        {
            Control.BackgroundProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnBackgroundChanged)));
            Control.ForegroundProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnForegroundChanged)));
            Control.BorderThicknessProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnBorderThicknessChanged)));
            Control.BorderBrushProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnBorderBrushChanged)));
            Control.PaddingProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPaddingChanged)));
            // FlowDirection is declared on FrameworkElement rather than Control, so the override
            // goes through that owner.
            FrameworkElement.FlowDirectionProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFlowDirectionChanged)));
            // All five font properties below report to the single OnFontChanged hook, so an
            // override cannot tell which one changed.
            Control.FontSizeProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFontSizeChanged)));
            Control.FontFamilyProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFontFamilyChanged)));
            Control.FontWeightProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFontWeightChanged)));
            Control.FontStyleProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFontStyleChanged)));
            Control.FontStretchProperty.OverrideMetadata(typeof(C1View), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFontStretchChanged)));
        }

        #region CornerRadius

        /// <summary>
        /// The validation callback is OnValidateCornerRadius. In WPF, a value that fails validation
        /// makes SetValue throw rather than store it.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnCornerRadiusChanged), ValidationCallback = nameof(OnValidateCornerRadius))]
        private CornerRadius _cornerRadius = default(CornerRadius);

        /// <summary>
        /// Gets or sets the radius of the border rounded corners.
        /// </summary>
        /// <remarks>
        /// Negative values are converted to <c>0</c> at runtime.
        /// <para>
        /// When setting a uniform radius, the Border displays rounded corners. When setting different radii, the Border displays different rounded corners.
        /// </para>
        /// </remarks>
        public CornerRadius CornerRadius
        {
            // Reads through the dependency property, so styles, bindings and animations apply.
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of <see cref="CornerRadius"/> property is changed.
        /// </summary>
        protected virtual void OnCornerRadiusChanged()
        {
        }

        /// <summary>
        /// Accepts a radius only when IsGreaterOrEqualTo(0) holds for it.
        /// </summary>
        internal static bool OnValidateCornerRadius(CornerRadius cornerRadius)
        {
            return cornerRadius.IsGreaterOrEqualTo(0);
        }

        #endregion CornerRadius

        #region Padding

        /// <summary>
        /// The metadata override is registered for C1View, so d is always a C1View or a derived
        /// instance here.
        /// </summary>
        private static void OnPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnPaddingChanged();
        }

        /// <summary>
        /// Occurs when the value of <see cref="Padding"/> property is changed.
        /// </summary>
        protected virtual void OnPaddingChanged()
        {
        }
        #endregion Padding

        #region Background

        /// <summary>
        /// Bridges the static callback to the per-instance virtual hook.
        /// </summary>
        private static void OnBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnBackgroundChanged();
        }

        /// <summary>
        /// Occurs when the value of <see cref="Background"/> property is changed.
        /// </summary>
        protected virtual void OnBackgroundChanged()
        {
        }
        #endregion Background

        #region Foreground

        /// <summary>
        /// Bridges the static callback to the per-instance virtual hook.
        /// </summary>
        private static void OnForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnForegroundChanged();
        }

        /// <summary>
        /// Occurs when the value of <see cref="Foreground"/> property is changed.
        /// </summary>
        protected virtual void OnForegroundChanged()
        {
        }
        #endregion Foreground

        #region Thickness

        /// <summary>
        /// Bridges the static callback to the per-instance virtual hook.
        /// </summary>
        private static void OnBorderThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnBorderThicknessChanged();
        }

        /// <summary>
        /// Occurs when the value of <see cref="BorderThickness"/> property is changed.
        /// </summary>
        protected virtual void OnBorderThicknessChanged()
        {
        }
        #endregion Thickness

        #region BorderBrush

        /// <summary>
        /// Bridges the static callback to the per-instance virtual hook.
        /// </summary>
        private static void OnBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnBorderBrushChanged();
        }

        /// <summary>
        /// Occurs when the value of <see cref="BorderBrush"/> property is changed.
        /// </summary>
        protected virtual void OnBorderBrushChanged()
        {
        }
        #endregion BorderBrush

        #region FlowDirection

        /// <summary>
        /// Bridges the static callback to the per-instance virtual hook.
        /// </summary>
        private static void OnFlowDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnFlowDirectionChanged();
        }

        /// <summary>
        /// Occurs when the value of <see cref="FlowDirection"/> property is changed.
        /// </summary>
        protected virtual void OnFlowDirectionChanged()
        {
        }
        #endregion

        #region Font

        /// <summary>
        /// Each font callback only forwards to OnFontChanged; the old and new values are dropped.
        /// </summary>
        private static void OnFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnFontChanged();
        }

        private static void OnFontFamilyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnFontChanged();
        }

        private static void OnFontWeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnFontChanged();
        }

        private static void OnFontStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnFontChanged();
        }

        private static void OnFontStretchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1View).OnFontChanged();
        }

        /// <summary>
        /// Occurs when font-related property is changed. 
        /// </summary>
        protected virtual void OnFontChanged()
        {
        }
        #endregion Font

        #region Style
        /// <summary>
        /// Occurs when Style is changed.
        /// </summary>
        protected virtual void OnStyleChanged()
        { 
        }

        #endregion

    }
}
