using C1.Android.Core;

namespace C1.Android.Calendar
{
    #region CalendarViewModeAnimationMode
    /// <summary>
    /// Specifies animation mode when jump to selected mode.
    /// </summary>
    public enum CalendarViewModeAnimationMode
    {
        /// <summary>
        /// Specifies Zoom mode.
        /// </summary>
        Zoom = 0,
        /// <summary>
        /// Specifies ZoomOutIn mode.
        /// </summary>
        ZoomOutIn = 1
    }
    #endregion

    /// <summary>
    /// Represents the animation that is used when jump to selected mode.
    /// <para>The animation mode, ease and scale factor can be set by different properties.</para>
    /// </summary>
    public class CalendarViewModeAnimation : C1Animation
    {
        #region Dependency Property

        /// <summary>
        /// Identifies the <see cref="AnimationMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyPropertyEx.Register<CalendarViewModeAnimation, CalendarViewModeAnimationMode>("AnimationMode",
                CalendarViewModeAnimationMode.Zoom);

        /// <summary>
        /// Identifies the <see cref="ScaleFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScaleFactorProperty =
            DependencyPropertyEx.Register<CalendarViewModeAnimation, double>("ScaleFactor", 0);

        /// <summary>
        /// Identifies the <see cref="EasingIn"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EasingInProperty =
            DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>("EasingIn", C1Easing.CircleIn);

        /// <summary>
        /// Identifies the <see cref="EasingOut"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EasingOutProperty =
            DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>("EasingOut", C1Easing.CircleOut);

        private void SetValue(DependencyProperty dp, object value)
        {
            // All writes go through the registered descriptor with this instance as owner, so each
            // animation object keeps its own values apart from other instances.
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            // Returns the registered default until a value has been set on this instance, for
            // example Zoom, CircleIn, CircleOut or 0.
            return dp.GetValue(this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets animation mode.
        /// </summary>
        public CalendarViewModeAnimationMode AnimationMode
        {
            // ModeProperty is registered under the name "AnimationMode", matching this property
            // rather than the field name.
            get { return (CalendarViewModeAnimationMode)GetValue(ModeProperty); }
            // Setting the enum boxes it, so the getter's cast unboxes the same enum type.
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the EasingIn property.
        /// </summary>
        public C1Easing EasingIn
        {
            get { return (C1Easing)GetValue(EasingInProperty); }
            // The default is CircleIn for EasingIn and CircleOut for EasingOut.
            set { SetValue(EasingInProperty, value); }
        }

        /// <summary>
        /// Gets or sets the EasingOut property.
        /// </summary>
        public C1Easing EasingOut
        {
            get { return (C1Easing)GetValue(EasingOutProperty); }
            set { SetValue(EasingOutProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scale factor used when the view mode changes.
        /// </summary>
        public double ScaleFactor
        {
            // The stored value is unboxed straight to double, so it must be a boxed double.
            // Writing through this property guarantees that, and the registered default of 0 is
            // typed double by the generic registration.
            get { return (double)GetValue(ScaleFactorProperty); }
            set { SetValue(ScaleFactorProperty, value); }
        }

        #endregion Public Properties
    } 
}
