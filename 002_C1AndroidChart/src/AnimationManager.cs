/*
 * Base for chart animations: subclasses implement the load and update animations and run them
 * through StartAnimation, which cancels the previous animation's token source before it starts the
 * next one. When C1Animation calls the end callback, the caller's end action runs first.
 * AnimationEnd then clears IsAnimating, resets the chart's animation process type and redraws the
 * plot area.
 */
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
        /// The plot area must be a FlexChartRenderCanvasPlotArea, or this cast throws
        /// InvalidCastException when an animation ends.
        /// </summary>
        protected virtual void AnimationEnd()
        {
            IsAnimating = false;
            chart.animationProcessType = AnimationProcessType.None;

            ((FlexChartRenderCanvasPlotArea)plotArea).Invalidate();
        }

        protected async void StartAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null)
        {
            CancellationTokenSource cts = null;
            try
            {
                // Cancelling first stops an animation of this manager that is still in progress
                // before the new one takes over the shared field.
                _cancellationTokenSource?.Cancel();
                cts = _cancellationTokenSource = new CancellationTokenSource();

                await C1Animation.AnimateAsync(duration, startDelay, easing, action, () =>
                {
                    end?.Invoke();
                    AnimationEnd();
                }, _cancellationTokenSource.Token);
            }
            finally
            {
                // Runs even on cancellation, and clears the field only when it still holds this
                // animation's source, so a newer animation stays cancellable.
                if (_cancellationTokenSource == cts)
                    _cancellationTokenSource = null;
            }
        }

        internal virtual void CancelAnimation()
        {
            if (this._cancellationTokenSource != null 
                && !this._cancellationTokenSource.IsCancellationRequested)
            {
                this._cancellationTokenSource.Cancel();
            }
        }

    }
}
