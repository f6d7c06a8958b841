using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents C1Animation class.
    /// </summary>
    public class C1Animation : DependencyObject
    {
        /// <summary>
        /// By default there is no start delay, the duration is zero and no easing is used, so
        /// progress is passed to the action as is.
        /// </summary>
        private static TimeSpan DefaultTimeSpan = TimeSpan.Zero;
        private static C1Easing DefaultEasing = null;
        #region Public DP/property
        /// <summary>
        /// Identifies the <see cref="StartDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartDelayProperty
            = DependencyPropertyEx.Register<C1Animation, TimeSpan>(nameof(StartDelay), DefaultTimeSpan);

        /// <summary>
        /// Identifies the <see cref="Duration"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty
            = DependencyPropertyEx.Register<C1Animation, TimeSpan>(nameof(Duration), DefaultTimeSpan);

        /// <summary>
        /// Identifies the <see cref="Easing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EasingProperty
            = DependencyPropertyEx.Register<C1Animation, C1Easing>(nameof(Easing), DefaultEasing);
        #endregion
        #region Public methods
        /// <summary>
        /// Creates a new instance of the <see cref="C1Animation"/> class.
        /// </summary>
        public C1Animation()
        {

        }
        #endregion
        #region Public properties
        /// <summary>
        /// Gets or sets the delay between the <see cref="C1Animation"/> is called and the beginning of an animation after the <see cref="C1Animation"/> is called.
        /// </summary>
        public TimeSpan StartDelay
        {
            get { return (TimeSpan)GetValue(StartDelayProperty); }
            set { SetValue(StartDelayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the duration of an animation.
        /// </summary>
        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mode to control the value of an animation over time.
        /// </summary>
        public C1Easing Easing
        {
            get { return (C1Easing)GetValue(EasingProperty); }
            set { SetValue(EasingProperty, value); }
        }
        #endregion

        #region Implementations

        /// <summary>
        /// The names of DPs/properties.
        /// </summary>
        public const string StartDelayPropertyName = nameof(StartDelay);

        /// <summary>
        /// The names of DPs/properties.
        /// </summary>
        public const string DurationPropertyName = nameof(Duration);

        /// <summary>
        /// The names of DPs/properties.
        /// </summary>
        public const string EasingPropertyName = nameof(Easing);

        #region IC1AnimationDecorator

        internal Task AnimateAsync(Action<double> action, CancellationToken cancellationToken = default(CancellationToken))
        {
            return AnimateAsync(Duration, StartDelay, Easing, action, default(Action), cancellationToken);
        }
        #endregion

        /// <summary>
        /// Calls action on each rendering frame with progress from 0 to 1, eased when easing is
        /// set. It completes after progress reaches 1 or on cancellation, and end runs only in the
        /// first case.
        /// </summary>
        internal static async Task AnimateAsync(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<bool> tcs = null;
            // The delay moves the start time forward. Until it passes, progress clamps to 0.
            var firstTimeStamp = DateTime.Now.Add(startDelay);
            EventHandler rendering = null;
            rendering = new EventHandler(async (s, e) =>
            {
                double y = 0;
                try
                {
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        var timeStamp = DateTime.Now;
                        // With a duration of 200 ms, a frame 50 ms after the start gives 0.25.
                        // Later frames clamp to exactly 1.
                        y = Math.Max(0, Math.Min(1, (timeStamp.Ticks - firstTimeStamp.Ticks) / (double)duration.Ticks));
                        if (double.IsNaN(y))
                        {
                            // A zero duration reached exactly at the start time counts as complete.
                            y = 1;
                        }
                        action.Invoke(easing != null ? easing.Ease(y) : y);
                    }
                }
                finally
                {
                    // This runs in finally so the handler is removed even if action throws. The
                    // end callback and task completion happen after a short delay rather than
                    // inside this frame's callback.
                    if (y == 1 || cancellationToken.IsCancellationRequested)
                    {
                        C1RenderThread.Rendering -= rendering;
                        await Task.Delay(1);
                        if (y == 1)
                        {
                            end?.Invoke();
                        }
                        // On cancellation the task still completes normally rather than as
                        // cancelled.
                        tcs?.TrySetResult(true);
                    }
                }
            });
            // A token that is already cancelled returns at once, without calling action or end.
            if (!cancellationToken.IsCancellationRequested)
            {
                tcs = new TaskCompletionSource<bool>();
                C1RenderThread.Rendering += rendering;
                // The first frame is computed immediately instead of waiting for the next
                // rendering event.
                rendering(null, null);
                await tcs.Task;
            }
        }
        #endregion
    }
}
