using System.Linq;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Calendar
{
    /// <summary>
    /// Represents a view mode animation, allows to configure an animation when changing the display mode of the control from <see cref="CalendarViewMode.Month"/> to other.
    /// </summary>
    public class CalendarViewModeAnimation : C1Animation
    {
        /// <summary>
        /// Identifies the <see cref="AnimationMode"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ModeProperty = BindablePropertyEx.Register<CalendarViewModeAnimation, CalendarViewModeAnimationMode>(nameof(AnimationMode),
            CalendarViewModeAnimationMode.Zoom);

        /// <summary>
        /// Gets or sets the view mode animation of the control.
        /// </summary>
        /// <value>
        /// The view mode animation of the control. The default is, <see cref="CalendarViewModeAnimationMode.Zoom" />.
        /// </value>
        public CalendarViewModeAnimationMode AnimationMode
        {
            // The value lives in the bindable property store under ModeProperty, which is
            // registered with the name "AnimationMode". Bindings and styles must therefore use
            // AnimationMode, not Mode.
            get { return (CalendarViewModeAnimationMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ScaleFactor"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ScaleFactorProperty = BindablePropertyEx.Register<CalendarViewModeAnimation, double>(nameof(ScaleFactor), 0d);

        /// <summary>
        /// Gets or sets the factor used to scale control when was animation.
        /// </summary>
        public double ScaleFactor
        {
            // The registered default is 0. A read returns 0 until a value is set or bound.
            get { return (double)GetValue(ScaleFactorProperty); }
            set { SetValue(ScaleFactorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="EasingIn"/> dependency property.
        /// </summary>
        public static readonly BindableProperty EasingInProperty = BindablePropertyEx.Register<CalendarViewModeAnimation, C1Easing>(nameof(EasingIn), C1Easing.CircleIn);

        /// <summary>
        /// Gets or sets the easing function for the animation when switch to day mode.
        /// </summary>
        public C1Easing EasingIn
        {
            get
            {
                // Unless set, this returns C1Easing.CircleIn, the default registered for
                // EasingInProperty.
                return (C1Easing)GetValue(EasingInProperty);
            }
            set
            {
                SetValue(EasingInProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="EasingOut"/> dependency property.
        /// </summary>
        public static readonly BindableProperty EasingOutProperty = BindablePropertyEx.Register<CalendarViewModeAnimation, C1Easing>(nameof(EasingOut), C1Easing.CircleOut);

        /// <summary>
        /// Gets or sets the easing function for the animation when switch to parent mode.
        /// </summary>
        public C1Easing EasingOut
        {
            get
            {
                // Unless set, this returns C1Easing.CircleOut, the default registered for
                // EasingOutProperty.
                return (C1Easing)GetValue(EasingOutProperty);
            }
            set
            {
                SetValue(EasingOutProperty, value);
            }
        }
    }
}
