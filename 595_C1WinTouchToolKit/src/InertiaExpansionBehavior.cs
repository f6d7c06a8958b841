using System;
using System.Linq;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Controls how expansion slows down during inertia.
    /// </summary>
    public sealed class InertiaExpansionBehavior
    {
        private double _initialVelocity;
        private double _deceleration;
        private float _desiredDeceleration;
        private float _desiredExpansion;

        /// <summary>
        /// Both desired values start as NaN, which IsDefault treats as "not set by the program".
        /// </summary>
        internal InertiaExpansionBehavior(double initialVelocity)
        {
            // Good to follow Win8 behavior
            // https://msdn.microsoft.com/en-us/library/windows/apps/windows.ui.input.inertiaexpansionbehavior

            DesiredDeceleration = Single.NaN;
            DesiredExpansion = Single.NaN;

            _initialVelocity = initialVelocity;
        }

        /// <summary>
        /// Precedence: a nonzero, non-NaN DesiredExpansion wins, then a non-NaN
        /// DesiredDeceleration, and otherwise the value stored through the setter. A zero
        /// DesiredExpansion is skipped so it never causes a division by zero.
        /// </summary>
        internal double DecelerationInternal
        {
            get
            {
                if (!Single.IsNaN(DesiredExpansion) && DesiredExpansion != 0.0)
                {
                    // v²/(2d) gives a constant deceleration that stops after distance d. Example:
                    // v = 4 and d = 8 give 0.5·16/8 = 1.
                    return (0.5 * _initialVelocity * _initialVelocity / DesiredExpansion);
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
        /// Indicates the preferred amount that the program wants subsequent inertia changes to decelerate by as a percentage of the initial inertia velocity.
        /// </summary>
        public float DesiredDeceleration
        {
            get { return _desiredDeceleration; }
            set { _desiredDeceleration = value; }
        }

        /// <summary>
        /// Indicates the preferred percentage of expansion from the current value that the program wants to travel before inertia comes to a stop. The default value is NaN.
        /// </summary>
        public float DesiredExpansion
        {
            get { return _desiredExpansion; }
            set { _desiredExpansion = value; }
        }

        /// <summary>
        /// The copy keeps the initial velocity and both desired values but not _deceleration, so
        /// the copy's fallback deceleration starts at 0.
        /// </summary>
        internal InertiaExpansionBehavior Clone()
        {
            return new InertiaExpansionBehavior(_initialVelocity)
            {
                DesiredDeceleration = this.DesiredDeceleration,
                DesiredExpansion = this.DesiredExpansion
            };
        }

        /// <summary>
        /// True only while neither desired value has been set to a number.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                return Single.IsNaN(DesiredDeceleration) && Single.IsNaN(DesiredExpansion);
            }
        }
    }
}
