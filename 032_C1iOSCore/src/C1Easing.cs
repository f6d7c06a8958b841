// Written from its callers (the gauge, calendar and chart animations): no iOS part declares it. The same easing as
// the other platforms' cores hold it (039_C1UWPCore, 003_C1AndroidCore), with the circle curves as functions.
using System;

namespace C1.iOS.Core
{
    /// <summary>
    /// Represents different kinds of easings for an animation, optionally allowing a user to provide their own easing.
    /// </summary>
    public class C1Easing
    {
        private Func<double, double> _function;

        /// <summary>
        /// A null easing, one that doesn't change the animation.
        /// </summary>
        public C1Easing()
            : this(i => i)
        {
        }

        /// <summary>
        /// Creates a new easing from a function of the progress (0 to 1).
        /// </summary>
        public C1Easing(Func<double, double> function)
        {
            _function = function;
        }

        /// <summary>
        /// Starts fast and slows down along a quarter circle.
        /// </summary>
        public static C1Easing CircleOut
        {
            get { return new C1Easing(t => Math.Sqrt(1 - (1 - t) * (1 - t))); }
        }

        /// <summary>
        /// Starts slow and speeds up along a quarter circle.
        /// </summary>
        public static C1Easing CircleIn
        {
            get { return new C1Easing(t => 1 - Math.Sqrt(1 - t * t)); }
        }

        public static C1Easing Linear
        {
            get { return new C1Easing(); }
        }

        public double Ease(double input)
        {
            return _function(input);
        }
    }
}
