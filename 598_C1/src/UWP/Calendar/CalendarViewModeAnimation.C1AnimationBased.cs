using C1.UWP.Core;
using Windows.UI.Xaml;

namespace C1.UWP.Calendar
{
    /// <summary>
    /// Represents a CalendarView animation for showing months/decade/year.
    /// </summary>
    public class CalendarViewModeAnimation : C1Animation
    {
        /// <summary>   
        /// Gets or sets the animation mode which determines type of animation.
        /// <see cref="CalendarViewModeAnimationMode"/>
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, CalendarViewModeAnimationMode>(p => p.AnimationMode, CalendarViewModeAnimationMode.Zoom, null, null);

        /// <summary>
        /// Gets or sets the animation scale factor.
        /// </summary>
        public static readonly DependencyProperty ScaleFactorProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, double>(p => p.ScaleFactor, 0d, null, null);

        /// <summary>
        /// Gets or sets the animation easing function used for the incoming view.
        /// </summary>
        public static readonly DependencyProperty EasingInProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>(p => p.EasingIn, C1Easing.CircleIn, null, null);

        /// <summary>
        /// Gets or sets the animation easing function used for the outgoing view.
        /// </summary>
        public static readonly DependencyProperty EasingOutProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>(p => p.EasingOut, C1Easing.CircleOut, null, null);

        /// <summary>
        /// Gets or sets the value for the animation mode.
        /// </summary>
        public CalendarViewModeAnimationMode AnimationMode { get => (CalendarViewModeAnimationMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }

        /// <summary>
        /// Gets or sets the value for the easing function used for the incoming view.
        /// </summary>
        public C1Easing EasingIn { get => (C1Easing)GetValue(EasingInProperty); set => SetValue(EasingInProperty, value); }

        /// <summary>
        /// Gets or sets the value for the easing function used for the outgoing view.
        /// </summary>
        public C1Easing EasingOut { get => (C1Easing)GetValue(EasingOutProperty); set => SetValue(EasingOutProperty, value); }

        /// <summary>
        /// Gets or sets the value for the animation scale factor.
        /// </summary>
        public double ScaleFactor { get => (double)GetValue(ScaleFactorProperty); set => SetValue(ScaleFactorProperty, value); }
    }
}
