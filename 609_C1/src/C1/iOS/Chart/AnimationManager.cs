/*
 * Base for chart animations, where subclasses supply load and update animations that run through
 * StartAnimation with a per-frame action and a completion callback. Only one animation is tracked
 * at a time: starting another, or calling CancelAnimation, cancels the current one through the
 * shared cancellation source.
 */
using System;
using System.Threading;
using C1.iOS.Core;
using C1.iOS;
using UIKit;

namespace C1.iOS.Chart
{
    internal abstract class AnimationManager
    {
        protected ChartBase chart;
        protected UIView plotArea;

        private System.Threading.CancellationTokenSource _cancellationTokenSource;

        SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        internal AnimationManager(ChartBase chart, UIView plotArea)
        {
            this.chart = chart;
            this.plotArea = plotArea;
        }

        /// <summary>
        /// Needs plotArea to be a RenderCanvasPlotArea, or the cast throws; it clears IsAnimating
        /// and the chart's process type before redrawing.
        /// </summary>
        protected virtual void AnimationEnd()
        {
            this.IsAnimating = false;
            this.chart.animationProcessType = AnimationProcessType.None;
            ((RenderCanvasPlotArea)(object)this.plotArea).Invalidate();
        }

        protected async void StartAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null)
        {
            System.Threading.CancellationTokenSource cts = null;
            try
            {
                this._cancellationTokenSource?.Cancel();
                // Cancelling the previous source before replacing it stops an animation that is
                // still running from continuing alongside the new one.
                cts = this._cancellationTokenSource = new System.Threading.CancellationTokenSource();
                await C1Animation.AnimateAsync(duration, startDelay, easing, action, () =>
                {
                    // The caller's end callback runs before AnimationEnd resets the shared state.
                    if (end != null)
                    {
                        end();
                    }
                    AnimationEnd();
                }, this._cancellationTokenSource.Token);
            }
            finally
            {
                // This runs even when the animation is cancelled or throws, and clears the field
                // only when it still holds this animation's source, so a newer one stays cancellable.
                if (this._cancellationTokenSource == cts)
                    this._cancellationTokenSource = null;
            }
        }

        internal virtual void CancelAnimation() { 
            // After an animation finishes, the finally block has cleared the field, so this does
            // nothing.
            if(this._cancellationTokenSource != null && !this._cancellationTokenSource.IsCancellationRequested)
            {
                this._cancellationTokenSource.Cancel();
            }
        }
        internal abstract void StartLoadAnimation();
        internal abstract void StartUpdateAnimation();

        internal bool IsAnimating { get; set; }
    }
}
