using System;
using Windows.UI.Xaml.Media.Animation;

namespace C1.UWP.Core
{
    /// <summary>
    /// Represents an easing function.
    /// </summary>
    public class C1Easing
    {
        private Func<double, double> _function;
        private EasingFunctionBase _easeFunction;

        /// <summary>
        /// Creates an instance of the C1Easing.
        /// </summary>
        public C1Easing()
            : this(i => i)
        {
        }

        /// <summary>
        /// Creates an instance of the C1Easing based on an easing function.
        /// </summary>
        /// <param name="function">The easing function.</param>
        public C1Easing(Func<double, double> function)
        {
            _function = function;
        }

        /// <summary>
        /// Creates an instance of the C1Easing based on a WP8-style easing function.
        /// </summary>
        /// <param name="easeFunction">The easing function.</param>
        public C1Easing(EasingFunctionBase easeFunction)
        {
            _easeFunction = easeFunction;
        }

        /// <summary>
        /// Prepared instance of <see cref="CircleEase"/> (easing out).
        /// </summary>
        public static C1Easing CircleOut 
        { 
            get
            {
                var ease = new CircleEase();
                ease.EasingMode = EasingMode.EaseOut;
                return new C1Easing(ease);
            }
        }

        /// <summary>
        /// Prepared instance of <see cref="CircleEase"/> (easing in).
        /// </summary>
        public static C1Easing CircleIn
        {
            get
            {
                var ease = new CircleEase();
                ease.EasingMode = EasingMode.EaseIn;
                return new C1Easing(ease);
            }
        }

        /// <summary>
        /// Prepared instance of <see cref="C1Easing"/> equal to "Linear" (the default).
        /// </summary>
        public static C1Easing Linear
        {
            get { return new C1Easing(); }
        }

        /// <summary>
        /// Evaluates easing function value.
        /// </summary>
        /// <param name="input">The argument.</param>
        public double Ease(double input)
        {
            if (_easeFunction != null)
                return _easeFunction.Ease(input);
            return _function(input);
        }

        /// <summary>
        /// Gets easing function used in this easing.
        /// </summary>
        /// <returns>The easing function; null if it is not applied.</returns>
        public EasingFunctionBase GetEasingFunction()
        {
            if (_easeFunction != null)
                return _easeFunction;
            return null;
        }

        /// <summary>
        /// Implicitly wraps easing function to C1Easing.
        /// </summary>
        /// <param name="easing">The easing function.</param>
        public static implicit operator C1Easing(EasingFunctionBase easing)
        {
            return new C1Easing(easing);
        }
    }
}
