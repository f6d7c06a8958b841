using System;
using System.Linq;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Controls how rotation slows down during inertia.
    /// </summary>
    public sealed class InertiaRotationBehavior
    {
        private double _initialVelocity;
        private double _deceleration;
        private float _desiredDeceleration;
        private float _desiredRotation;

        /// <summary>
        /// Both desired values start as NaN, which IsDefault treats as "not set by the program".
        /// </summary>
        internal InertiaRotationBehavior(double initialVelocity)
        {
            // Good to follow Win8 behavior
            // https://msdn.microsoft.com/en-us/library/windows/apps/windows.ui.input.inertiarotationbehavior

            DesiredDeceleration = Single.NaN;
            DesiredRotation = Single.NaN;

            _initialVelocity = initialVelocity;
        }

        /// <summary>
        /// Precedence: a nonzero, non-NaN DesiredRotation wins, then a non-NaN DesiredDeceleration,
        /// and otherwise the value stored through the setter. A zero DesiredRotation is skipped so
        /// it never causes a division by zero.
        /// </summary>
        internal double DecelerationInternal
        {
            get
            {
                if (!Single.IsNaN(DesiredRotation) && DesiredRotation != 0.0)
                {
                    // v²/(2θ) gives a constant deceleration that stops after rotation θ. Example:
                    // v = 6 and θ = 9 give 0.5·36/9 = 2.
                    return (0.5 * _initialVelocity * _initialVelocity / DesiredRotation);
                }
                if (!Single.IsNaN(DesiredDeceleration))
                {
                    return DesiredDeceleration;
                }
                return _deceleration;
            }
            set
            {
                _deceleration = value;
            }
        }

        /// <summary>
        /// Indicates the preferred amount that the program wants subsequent inertia changes to decelerate by as a percentage of the initial inertia velocity. The default value is NaN.
        /// </summary>
        public float DesiredDeceleration
        {
            get { return _desiredDeceleration; }
            set { _desiredDeceleration = value; }
        }

        /// <summary>
        /// Indicates the preferred rotation from the current value that the program wants to travel before inertia comes to a stop. The default value is NaN.
        /// </summary>
        public float DesiredRotation
        {
            get { return _desiredRotation; }
            set { _desiredRotation = value; }
        }

        /// <summary>
        /// The copy keeps the initial velocity and both desired values but not _deceleration, so
        /// the copy's fallback deceleration starts at 0.
        /// </summary>
        internal InertiaRotationBehavior Clone()
        {
            return new InertiaRotationBehavior(_initialVelocity)
            {
                DesiredDeceleration = this.DesiredDeceleration,
                DesiredRotation = this.DesiredRotation
            };
        }

        /// <summary>
        /// True only while neither desired value has been set to a number.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                return Single.IsNaN(DesiredDeceleration) && Single.IsNaN(DesiredRotation);
            }
        }
    }
}
