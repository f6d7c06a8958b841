/*
 * Runs a 300 ms scroll animation for each topic page, each on its own BackgroundWorker kept in a
 * dictionary keyed by page. StartFade cancels any running animation for the page and starts a
 * worker that reports progress about every 20 ms. The progress handler applies the eased value to
 * the page and repaints its bounds; the completion handler refreshes the bar's layout and disposes
 * the worker. HasFadeFor and IsAnimating count only workers that are still busy and not cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Threading;

namespace C1.Win.CalviNix
{
    internal class TopicFadeAnimator : IDisposable
    {
        /// <summary>
        /// Shared between the worker thread, which writes Progress, and the progress handler, which
        /// reads it.
        /// </summary>
        class FadeState
        {
            public DateTime StartTime { get; private set; }

            public C1TopicPage Page { get; private set; }
            
            public Rectangle Bounds { get; private set; }

            public double Progress { get; set; }

            public FadeState(C1TopicPage topicControl, DateTime startTime, Rectangle bounds)
            {
                this.Bounds = bounds;
                this.StartTime = startTime;
                this.Page = topicControl;
            }
        }

        private C1TopicBar _bar;
        private Dictionary<C1TopicPage, BackgroundWorker> _bgWorkersDict;

        /// <summary>
        /// 300 ms in ticks, held as a double so the progress division keeps its fraction.
        /// </summary>
        private const double TOTAL_ANIMATION_DURATION_IN_TICKS = TimeSpan.TicksPerMillisecond * 300;
        private const int ANIMATION_FRAME_PERIOD_IN_MILLISECONDS = 20;

        public TopicFadeAnimator(C1TopicBar topicBar)
        {
            this._bar = topicBar;
            this._bgWorkersDict = new Dictionary<C1TopicPage, BackgroundWorker>();
        }

        public void Dispose()
        {
            foreach (var bgWorker in _bgWorkersDict.Values)
            {
                DisposeBackgroundWorker(bgWorker);
            }

            _bgWorkersDict.Clear();
        }

        public void StartFade(C1TopicPage topicPage, Rectangle bounds)
        {
            CancelFade(topicPage);

            BackgroundWorker bgWorker = CreateBackgroundWorker();
            // Add throws on a duplicate key, so CancelFade must remove the old entry first.
            _bgWorkersDict.Add(topicPage, bgWorker);

            bgWorker.RunWorkerAsync(new FadeState(topicPage, DateTime.Now, bounds));
        }

        public void CancelFade(C1TopicPage topicPage)
        {
            if (_bgWorkersDict.ContainsKey(topicPage))
            {
                var bgWorker = _bgWorkersDict[topicPage];
                DisposeBackgroundWorker(bgWorker);
                _bgWorkersDict.Remove(topicPage);
            }
        }

        public bool HasFadeFor(C1TopicPage topicPage)
        {
            // Finished workers stay in the dictionary until replaced or disposed, so the IsBusy
            // check filters them out.
            return _bgWorkersDict
                .Where(x => x.Key == topicPage && x.Value.IsBusy && !x.Value.CancellationPending)
                .Count() > 0;
        }

        public bool IsAnimating
        {
            get
            {
                return _bgWorkersDict
                    .Where(x => x.Value.IsBusy && !x.Value.CancellationPending)
                    .Count() > 0;
            }
        }

        private BackgroundWorker CreateBackgroundWorker()
        {
            BackgroundWorker bgWorker = new BackgroundWorker()
            {
                WorkerSupportsCancellation = true,
                WorkerReportsProgress = true
            };

            bgWorker.DoWork += BgWorker_DoWork;
            bgWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;
            bgWorker.ProgressChanged += BgWorker_ProgressChanged;

            return bgWorker;
        }

        private void DisposeBackgroundWorker(BackgroundWorker bgWorker)
        {
            // Cancellation is only requested; the DoWork loop sees it at its next check. The
            // handlers are then unhooked so this class stops reacting to that worker.
            if (bgWorker.IsBusy)
            {
                bgWorker.CancelAsync();
            }

            bgWorker.DoWork -= BgWorker_DoWork;
            bgWorker.RunWorkerCompleted -= BgWorker_RunWorkerCompleted;
            bgWorker.ProgressChanged -= BgWorker_ProgressChanged;
            bgWorker.Dispose();
        }

        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var bgWorker = (BackgroundWorker)sender;
            var result = (C1TopicPage)e.Result;

            if (result.TopicBar != null)
                result.TopicBar.UpdateScrollLayout();

            if (result.TopicBar != null)
                result.TopicBar.Invalidate();

            DisposeBackgroundWorker(bgWorker);
        }

        private void BgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var state = (FadeState)e.UserState;
            if (state.Page.TopicBar != null)
                state.Page.TopicBar.UpdateScrollLayout();
            // BackgroundWorker raises ProgressChanged on the starting thread when that thread has
            // a synchronization context, so the page scrolls there rather than on the worker
            // thread.
            state.Page.ApplyScroll(state.Progress);

            if (state.Page.TopicBar != null)
                state.Page.TopicBar.Invalidate(state.Bounds);
        }

        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FadeState eventArgs = (FadeState)e.Argument;
            BackgroundWorker worker = (BackgroundWorker)sender;

            double progress = 0d;
            // Runs until progress passes 1 or a cancel is requested, so the last frame is reported
            // with the clamped value.
            while (progress <= 1 && !worker.CancellationPending)
            {
                // Linear progress from elapsed time: 150 ms of 300 gives 0.5.
                progress = (DateTime.Now.Ticks - eventArgs.StartTime.Ticks) / TOTAL_ANIMATION_DURATION_IN_TICKS;
                // The easing |cos(π/2·(1+p))| equals sin(π/2·p), giving 0 at p=0, about 0.707 at
                // p=0.5 and 1 at p=1, so the motion slows toward the end.
                eventArgs.Progress = Math.Abs(Math.Cos(Math.PI / 2 * (1 + Math.Min(progress, 1d))));
                worker.ReportProgress(0, eventArgs);

                Thread.Sleep(ANIMATION_FRAME_PERIOD_IN_MILLISECONDS);
            }

            e.Result = eventArgs.Page;
        }
    }
}
