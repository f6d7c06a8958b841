using System;
using Android.Animation;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;

using Interpolator = Android.Views.Animations.BaseInterpolator;


namespace C1.Android.Core
{
    /// <summary>
    /// Represents different kinds of easings for an animation, optionally allowing
    /// a user to provide their own easing.
    /// </summary>
    public class C1Easing
    {
        Func<double, double> _function;

        /// <summary>
        /// A null easing, one that doesn't change the animation.
        /// </summary>
        public C1Easing() : this(i => i)
        {
        }

        /// <summary>
        /// Creates a new easing for an animation.
        /// </summary>
        /// <param name="function">
        /// A function that creates an easing.
        /// </param>
        public C1Easing(Func<double, double> function)
        {
            // The function is stored as given and invoked on every Ease call, so it must be
            // non-null for the easing to work.
            _function = function;
        }

        /// <summary>
        /// Easing function representing time transitioning in a circular ordering.
        /// </summary>
        public static C1Easing CircleOut => new C1Easing(i => Math.Sqrt(1 - Math.Pow(1 - i, 2)));

        /// <summary>
        /// Easing function representing time transitioning in a circular ordering.
        /// </summary>
        public static C1Easing CircleIn => new C1Easing(i => 1 - Math.Sqrt(1 - Math.Pow(i, 2)));

        /// <summary>
        /// Easing function representing time transitioning in a linear ordering.
        /// </summary>
        public static C1Easing Linear => new C1Easing();

        /// <summary>
        /// Determines the output based on the proportion of elapsed time 
        /// given an input.
        /// </summary>
        /// <param name="input">
        /// A <see cref="System.Double"/> representing proportion of elapsed time.  
        /// </param>
        /// <returns>
        /// A <see cref="System.Double"/> given after easing calculations are 
        /// applied. Normal output lies between 0 and 1, but some easing functions
        /// can have out of bounds output.
        /// </returns>
        public double Ease(double input)
        {	
            return _function(input);

        }

        /// <summary>
        /// Get easing for use with Android animation APIs.
        /// </summary>
        /// <returns>The easing function.</returns>
        public ITimeInterpolator GetEasingFunction()
        {
            // Each call creates a new Java-peer interpolator that forwards to this easing. The
            // stored function is never reassigned after construction, so every returned
            // interpolator behaves the same.
            return new EasingFunc(i => _function(i));
        }



        /// <summary>
        /// Interpolator using a function for the interpolation.
        /// </summary>
        internal class EasingFunc : Java.Lang.Object, ITimeInterpolator
        {
            Func<double, double> _easing;

            /// <summary>
            /// Initializes a new instance of a <see cref="EasingFunc"/> with the given function.
            /// </summary>
            /// <param name="easing">The function to use in the interpolation.</param>
            public EasingFunc(Func<double, double> easing)
            {
                _easing = easing;
            }

            /// <summary>
            /// Maps a value representing the elapsed fraction of an animation to a value that represents
            /// the interpolated fraction. This interpolated value is then multiplied by the change in 
            /// value of an animation to derive the animated value at the current elapsed animation time.
            /// </summary>
            /// <param name="input">A value between 0 and 1.0 representing fraction of animation completed.</param>
            public float GetInterpolation(float input)
            {
                // The platform passes and expects single precision, so the double result is
                // narrowed. Out-of-range results are passed through unclamped.
                return (float)_easing((double)input);
            }
        }

        /// <summary>
        /// Convert a BaseInterpolator to a Easing function.
        /// </summary>
        /// <param name="easing">The interpolator to convert.</param>
        public static implicit operator C1Easing(Interpolator easing)
        {
            // The interpolator is only captured here. A null interpolator fails on the first Ease
            // call, not at conversion, and every Ease call crosses into the Java object.
            return new C1Easing(i => easing.GetInterpolation((float)i));
        }
    }
}
