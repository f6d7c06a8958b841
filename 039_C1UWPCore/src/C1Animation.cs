using System;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Threading;
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    /// <summary>
    /// Provides the methods and properties for animating elements.
    /// </summary>
    public class C1Animation : DependencyObject
    {
        #region Static Fields

        private static TimeSpan DefaultTimeSpan = TimeSpan.Zero;
        private static C1Easing DefaultEasing = null;

        #endregion Static Fields

        #region Constructor

        /// <summary>
        /// Creates an instance of the C1Animation.
        /// </summary>
        public C1Animation()
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Starts asynchronous animating.
        /// </summary>
        /// <param name="duration">Duration of animating.</param>
        /// <param name="startDelay">Delay time before animation starts.</param>
        /// <param name="easing">Easing mode.</param>
        /// <param name="action">Specifies the animating value handler.</param>
        /// <param name="end">Callback after animation is complete.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Represents the asynchronous operation of animating.</returns>
        internal static async Task AnimateAsync(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<bool> tcs = null;
            DateTime firstTimeStamp = DateTime.Now.Add(startDelay);
            EventHandler rendering = null;
            rendering = async (s, e) =>
            {
                double ratio = 0;
                Exception error = null;
                try
                {
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        DateTime now = DateTime.Now;
                        ratio = Math.Max(0, Math.Min(1, (double)(now.Ticks - firstTimeStamp.Ticks) / duration.Ticks));
                        if (double.IsNaN(ratio))
                        {
                            // A zero duration reached exactly at the start time counts as complete.
                            ratio = 1;
                        }

                        action(easing != null ? easing.Ease(ratio) : ratio);
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                // when animation is done, unregister the callback which will be stopped
                if ((ratio == 1f || cancellationToken.IsCancellationRequested))
                {
                    C1RenderThread.Rendering -= rendering;
                    await Task.Delay(1);
                    if (ratio == 1f)
                        if (end != null)
                            end();
                    tcs?.TrySetResult(true);
                }

                if (error != null)
                {
                    ExceptionDispatchInfo.Capture(error).Throw();
                }
            };

            if (cancellationToken.IsCancellationRequested == false)
            {
                tcs = new TaskCompletionSource<bool>();
                C1RenderThread.Rendering += rendering;
                rendering(null, null);

                await tcs.Task;
            }
        }

        #endregion Methods

        #region Dependency properties

        #region StartDelay

        /// <summary>
        /// Identifies the <see cref="StartDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartDelayProperty =
            DependencyPropertyEx.Register<C1Animation, TimeSpan>(
                property: p => p.StartDelay,
                defaultValue: DefaultTimeSpan);

        /// <summary>
        /// Gets or sets the wait time(delay) before animation starts.
        /// </summary>
        public TimeSpan StartDelay
        {
            get { return (TimeSpan)GetValue(StartDelayProperty); }
            set { SetValue(StartDelayProperty, value); }
        }

        #endregion StartDelay

        #region Duration

        /// <summary>
        /// Identifies the <see cref="Duration"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyPropertyEx.Register<C1Animation, TimeSpan>(
                property: p => p.Duration,
                defaultValue: DefaultTimeSpan);

        /// <summary>
        /// Gets or sets the animation duration.
        /// </summary>
        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        #endregion Duration

        #region Easing

        /// <summary>
        /// Identifies the <see cref="Easing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EasingProperty =
            DependencyPropertyEx.Register<C1Animation, C1Easing>(
                property: p => p.Easing,
                defaultValue: DefaultEasing);

        /// <summary>
        /// Gets or sets the animation <see cref="C1Easing"/>.
        /// </summary>
        public C1Easing Easing
        {
            get { return (C1Easing)GetValue(EasingProperty); }
            set { SetValue(EasingProperty, value); }
        }

        #endregion Easing

        #endregion Dependency properties

        #region Public const fields( Dependency properties names )

        /// <summary>
        /// Represents the name of the <see cref="StartDelay"/> property for the data binding purpose.
        /// </summary>
        public const string StartDelayPropertyName = "StartDelay";

        /// <summary>
        /// Represents the name of the <see cref="Duration"/> property for the data binding purpose.
        /// </summary>
        public const string DurationPropertyName = "Duration";

        /// <summary>
        /// Represents the name of the <see cref="Easing"/> property for the data binding purpose.
        /// </summary>
        public const string EasingPropertyName = "Easing";
       
        #endregion Public const fields( Dependency properties names )
    }
}
