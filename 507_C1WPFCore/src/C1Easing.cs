using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace C1.WPF.Core
{
    /// <summary>
    /// A class used to implement easing mode. 
    /// </summary>
    public class C1Easing
    {
        /// <summary>
        /// Each constructor sets only one of these fields. Ease uses the WPF easing function when
        /// it is set.
        /// </summary>
        private Func<double, double> _function;
        private EasingFunctionBase _easeFunction;

        /// <summary>
        /// Use this constructor to set the default values.
        /// </summary>
        public C1Easing() : this(i => i)
        {
        }

        /// <summary>
        /// Use this constructor to set a function that eases a value.
        /// </summary>
        public C1Easing(Func<double, double> function)
        {
            _function = function;
        }

        /// <summary>
        /// Use this constructor to set a ease function.
        /// </summary>
        public C1Easing(EasingFunctionBase easeFunction)
        {
            _easeFunction = easeFunction;
        }
        /// <summary>
        /// Gets the <see cref="C1Easing"/> object which decelerates from full speed to stop.
        /// </summary>
        public static C1Easing CircleOut => new C1Easing((new CircleEase() { EasingMode = EasingMode.EaseOut }));

        /// <summary>
        /// Gets the <see cref="C1Easing"/> object which accelerates from stop to full speed.
        /// </summary>
        public static C1Easing CircleIn => new C1Easing((new CircleEase() { EasingMode = EasingMode.EaseIn }));

        /// <summary>
        /// Gets the <see cref="C1Easing"/> object which is linear interpolation.
        /// </summary>
        public static C1Easing Linear => new C1Easing();


        /// <summary>
        /// Calculate a value using a easing mode.
        /// </summary>
        public double Ease(double input)
        {
            if (_easeFunction != null)
            {
                return _easeFunction.Ease(input);
            }
            else
            {
                return _function(input);
            }
        }

        /// <summary>
        /// Gets the <see cref="EasingFunctionBase"/> which presents a value.
        /// </summary>
        public EasingFunctionBase GetEasingFunction()
        {
            if (_easeFunction == null)
            {
                // Wraps the plain function so it can be used wherever WPF expects an
                // EasingFunctionBase.
                return new EasingFunc(i =>
                {
                    return _function(i);
                });
            }
            else
            {
                return _easeFunction;
            }
        }

        internal class EasingFunc : EasingFunctionBase
        {
            private Func<double, double> _easing;
            public EasingFunc(Func<double, double> easing)
            {
                _easing = easing;
            }
            protected override Freezable CreateInstanceCore()
            {
                // A Freezable clone must be of the same type. The clone shares the same delegate.
                return new EasingFunc(_easing);
            }

            protected override double EaseInCore(double normalizedTime)
            {
                // WPF computes EaseOut, the default mode, as 1 - EaseInCore(1 - t), which gives
                // back the wrapped function unchanged. For f(t) = t² at 0.5, this returns 0.75,
                // and EaseOut yields 0.25 = f(0.5).
                return 1 - _easing(1 - normalizedTime);
            }
        }

        /// <summary>
        /// Defines an implicit conversion from an instance of <see cref="EasingFunctionBase"/>
        /// to an instance of <see cref="C1Easing"/>.
        /// </summary>
        /// <param name="easing"></param>
        public static implicit operator C1Easing(EasingFunctionBase easing)
        {
            return new C1Easing(easing);
        }
    }
}
