// Written from its callers (the gauge, calendar and chart animations): no iOS part declares it. As the UWP core's
// copy (039_C1UWPCore) does it, AnimateAsync calls its action each frame of C1RenderThread with the eased progress.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace C1.iOS.Core
{
    /// <summary>
    /// Describes an animation: its delay, duration and easing.
    /// </summary>
    public class C1Animation : IDependencyObject
    {
        /// <summary>
        /// Gets or sets the delay before the animation starts.
        /// </summary>
        public TimeSpan StartDelay { get; set; }

        /// <summary>
        /// Gets or sets how long the animation runs.
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Gets or sets the easing applied to the progress.
        /// </summary>
        public C1Easing Easing { get; set; }

        /// <summary>
        /// Calls <paramref name="action"/> each frame with the eased progress until it reaches 1, then <paramref name="end"/>.
        /// </summary>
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
                        ratio = duration.Ticks <= 0 ? 1 : Math.Max(0, Math.Min(1, (double)(now.Ticks - firstTimeStamp.Ticks) / duration.Ticks));

                        action(easing != null ? easing.Ease(ratio) : ratio);
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                // when animation is done, unregister the callback which will be stopped
                if (ratio == 1 || cancellationToken.IsCancellationRequested)
                {
                    C1RenderThread.Rendering -= rendering;
                    await Task.Delay(1);
                    if (ratio == 1)
                        end?.Invoke();
                    tcs?.TrySetResult(true);
                }

                if (error != null)
                {
                    ExceptionDispatchInfo.Capture(error).Throw();
                }
            };

            if (!cancellationToken.IsCancellationRequested)
            {
                tcs = new TaskCompletionSource<bool>();
                C1RenderThread.Rendering += rendering;
                rendering(null, null);

                await tcs.Task;
            }
        }
    }
}
