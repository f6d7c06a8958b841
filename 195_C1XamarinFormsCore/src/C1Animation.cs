// Written from their callers: the Xamarin.Forms forms of the UWP core's C1Easing and C1Animation
// (039_C1UWPCore), over Xamarin.Forms' Easing and timer.
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Represents different kinds of easings for an animation, optionally allowing a user to provide their own easing.
    /// </summary>
    public class C1Easing
    {
        readonly Func<double, double> _function;

        public C1Easing() : this(x => x) { }

        public C1Easing(Func<double, double> function)
        {
            _function = function;
        }

        public static C1Easing CircleOut => new C1Easing(x => Math.Sqrt(1 - (x - 1) * (x - 1)));

        public static C1Easing CircleIn => new C1Easing(x => 1 - Math.Sqrt(1 - x * x));

        public static C1Easing Linear => new C1Easing();

        public double Ease(double input) => _function(input);

        public Func<double, double> GetEasingFunction() => _function;

        public static implicit operator C1Easing(Easing easing) => new C1Easing(easing.Ease);

        public static implicit operator Easing(C1Easing easing) => new Easing(easing.Ease);
    }

    /// <summary>
    /// Provides the methods and properties for animating elements.
    /// </summary>
    public class C1Animation : BindableObject
    {
        public const string StartDelayPropertyName = "StartDelay";
        public const string DurationPropertyName = "Duration";
        public const string EasingPropertyName = "Easing";

        public static readonly BindableProperty StartDelayProperty = BindablePropertyEx.Register<C1Animation, TimeSpan>(StartDelayPropertyName, TimeSpan.Zero);
        public static readonly BindableProperty DurationProperty = BindablePropertyEx.Register<C1Animation, TimeSpan>(DurationPropertyName, TimeSpan.Zero);
        public static readonly BindableProperty EasingProperty = BindablePropertyEx.Register<C1Animation, C1Easing>(EasingPropertyName, null);

        /// <summary>
        /// Gets or sets the wait time(delay) before animation starts.
        /// </summary>
        public TimeSpan StartDelay
        {
            get { return (TimeSpan)GetValue(StartDelayProperty); }
            set { SetValue(StartDelayProperty, value); }
        }

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public C1Easing Easing
        {
            get { return (C1Easing)GetValue(EasingProperty); }
            set { SetValue(EasingProperty, value); }
        }

        /// <summary>
        /// Calls <paramref name="action"/> with the eased ratio of the elapsed time on each tick of the device's timer
        /// until the duration has passed (then <paramref name="end"/>) or the token is cancelled.
        /// </summary>
        internal static Task AnimateAsync(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var tcs = new TaskCompletionSource<bool>();
            if (cancellationToken.IsCancellationRequested)
            {
                tcs.SetResult(false);
                return tcs.Task;
            }
            var start = DateTime.Now.Add(startDelay);
            Func<bool> tick = () =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetResult(false);
                    return false;
                }
                var ratio = duration.Ticks <= 0 ? 1 : Math.Max(0, Math.Min(1, (double)(DateTime.Now.Ticks - start.Ticks) / duration.Ticks));
                try
                {
                    action(easing != null ? easing.Ease(ratio) : ratio);
                    if (ratio < 1)
                        return true;
                    end?.Invoke();
                    tcs.TrySetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
                return false;
            };
            if (tick())
                Device.StartTimer(TimeSpan.FromMilliseconds(16), tick);
            return tcs.Task;
        }
    }
}
