/*
 * Runs timed animations of a chart's plot area and makes sure only one runs at a time. Subclasses
 * start load and update animations by calling StartAnimation. Each call cancels the previous
 * animation's token and then awaits C1Animation.AnimateAsync with a new token. When the animation
 * completes, the caller's end callback runs first, and then AnimationEnd clears IsAnimating,
 * resets the chart's animation process type and redraws the plot area.
 */
using System;
using System.Threading;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.UWP.Core;

namespace C1.UWP.Chart
{
    /// <summary>
    /// The AnimationManager class is used to animate plot area of a chart.
    /// </summary>
    internal abstract class AnimationManager
    {
        #region Fields --->

        protected ChartBase chart;

        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        protected Canvas plotArea;
        private CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region Properties --->

        internal bool IsAnimating { get; set; }

        #endregion

        #region Constructor --->

        internal AnimationManager(ChartBase chart, Canvas plotArea)
        {
            this.chart = chart;
            this.plotArea = plotArea;
        }
        #endregion

        #region Protected Methods --->

        internal abstract void StartLoadAnimation();

        internal abstract void StartUpdateAnimation();

        /// <summary>
        /// The cast requires plotArea to be a RenderCanvasPlotArea, so a plain Canvas passed to the
        /// constructor makes this throw.
        /// </summary>
        protected virtual void AnimationEnd()
        {
            IsAnimating = false;
            chart.animationProcessType = AnimationProcessType.None;
            ((RenderCanvasPlotArea)plotArea).Invalidate();
        }

        #endregion

        #region Private Methods --->

        protected async void StartAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null)
        {
            CancellationTokenSource cts = null;
            try
            {
                // Cancelling the running animation's token first means only the newest animation
                // keeps driving the action callback.
                _cancellationTokenSource?.Cancel();
                // The local cts remembers which source this call created, so the finally block can
                // tell whether a newer call has replaced it.
                cts = _cancellationTokenSource = new CancellationTokenSource();
                await C1Animation.AnimateAsync(duration, startDelay, easing, action, () =>
                {
                    end?.Invoke();
                    AnimationEnd();
                }, _cancellationTokenSource.Token);
            }
            finally
            {
                // Cleared when the animation finishes or throws, unless a newer animation has
                // replaced the source, so the newer one stays cancellable.
                if (_cancellationTokenSource == cts)
                    _cancellationTokenSource = null;
            }
        }

        internal virtual void CancelAnimation()
        {
            // A source that is already cancelled is skipped; it stays assigned until the finally
            // block of its StartAnimation clears it.
            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Cancel();
            }
        }
        #endregion
    }
}
