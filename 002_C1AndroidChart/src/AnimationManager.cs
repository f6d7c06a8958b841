using System;
using System.Threading;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Chart
{
    abstract class AnimationManager
    {
        protected ChartBase chart;
        protected FrameLayout plotArea;
        CancellationTokenSource _cancellationTokenSource;

        internal AnimationManager(ChartBase chart, FrameLayout plotArea)
        {
            this.chart = chart;
            this.plotArea = plotArea;
        }

        internal abstract void StartLoadAnimation();

        internal abstract void StartUpdateAnimation();

        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        internal bool IsAnimating { get; set; }

        /// <summary>
        /// Runs from the completion callback, which resets the process type and redraws the plot
        /// area; plotArea must be a FlexChartRenderCanvasPlotArea or the cast throws.
        /// </summary>
        protected virtual void AnimationEnd()
        {
            IsAnimating = false;
            chart.animationProcessType = AnimationProcessType.None;

            ((FlexChartRenderCanvasPlotArea)plotArea).Invalidate();
        }

        protected async void StartAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null)
        {
            try
            {
                // Cancels any animation already running, so only one animation at a time
                // continues.
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = new CancellationTokenSource();

                await C1Animation.AnimateAsync(duration, startDelay, easing, action, () =>
                {
                    end?.Invoke();
                    // The caller's end action runs before the shared cleanup.
                    AnimationEnd();
                }, _cancellationTokenSource.Token);
            }
            finally
            {
                // Runs even on cancellation, but it also clears the field when an earlier
                // animation finishes after a newer one has replaced the source, so the newer one
                // can no longer be cancelled.
                _cancellationTokenSource = null;
            }
        }

        internal virtual void CancelAnimation()
        {
            // Has no effect when no animation is running or when cancellation has already been
            // requested.
            if (this._cancellationTokenSource != null 
                && !this._cancellationTokenSource.IsCancellationRequested)
            {
                this._cancellationTokenSource.Cancel();
            }
        }

    }
}
