using C1.iOS.Core;
using Foundation;

namespace C1.iOS.Calendar
{
    /// <summary>
    /// Represents built-in animation behaviors of <see cref="C1Calendar"/> animated view mode transitions.
    /// </summary>
    public class CalendarViewModeAnimation : C1Animation
    {
        /// <summary>
        /// The backing store for the <see cref="AnimationMode"/> property.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, CalendarViewModeAnimationMode>(p => p.AnimationMode, CalendarViewModeAnimationMode.Zoom);

        /// <summary>
        /// The backing store for the <see cref="ScaleFactor"/> property.
        /// </summary>
        public static readonly DependencyProperty ScaleFactorProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, double>(p => p.ScaleFactor, 0.0);

		/// <summary>
		/// The backing store for the <see cref="EasingIn"/> property.
		/// </summary>
		public static readonly DependencyProperty EasingInProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>(p => p.EasingIn, C1Easing.CircleIn);

        /// <summary>
        /// The backing store for the <see cref="EasingOut"/> property.
        /// </summary>
        public static readonly DependencyProperty EasingOutProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>(p => p.EasingOut, C1Easing.CircleOut);
		
        private void SetValue(DependencyProperty dp, object value)
        {
            // The third argument is passed as true on every write; each public setter routes
            // through here, so all properties share that flag.
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Returns the value boxed as object; the property getters cast it back to the type each
        /// property was registered with, so a stored value of another type would fail the cast.
        /// </summary>
        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

		/// <summary>
		/// Gets or sets the animation mode, the default is Zoom.
		/// </summary>
		public CalendarViewModeAnimationMode AnimationMode
        {
            // Falls back to the registered default, Zoom, while no value has been set.
            get { return (CalendarViewModeAnimationMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the incremental animation speed, the default is Circle In.
		/// </summary>
		public C1Easing EasingIn
		{
            // Unset, this returns CircleIn, the default registered for EasingInProperty.
            get { return (C1Easing)GetValue(EasingInProperty); }
            set { SetValue(EasingInProperty, value); }
        }

		/// <summary>
		/// Gets or sets the decremental animation speed, the default is Circle Out.
		/// </summary>
		public C1Easing EasingOut
		{
            // Unset, this returns CircleOut, the default registered for EasingOutProperty.
            get { return (C1Easing)GetValue(EasingOutProperty); }
            set { SetValue(EasingOutProperty, value); }
        }

		/// <summary>
		/// Gets or sets the scale factor, only available in Zoom animation mode.
		/// </summary>
		public double ScaleFactor
		{
            // The registered default is 0.0, so an unset scale factor reads as zero rather than
            // one.
            get { return (double)GetValue(ScaleFactorProperty); }
            set { SetValue(ScaleFactorProperty, value); }
        }
    }

	/// <summary>
	/// Defines the built-in animation modes of <see cref="C1Calendar"/> animated view mode transitions.
	/// </summary>
	public enum CalendarViewModeAnimationMode
	{
		/// <summary>
		/// Uses Zoom operation for the animation.
		/// </summary>
		Zoom,
		/// <summary>
		/// Uses Zoom out and zoom in operations for the animation.
		/// </summary>
		ZoomOutIn
	}
}
