/*
 * Animates topic pages with one BackgroundWorker per page, kept in a dictionary keyed by page.
 * Each worker eases a visibility fraction from 0 to 1 over 0.3 seconds, reporting it about every
 * 20 ms. The progress handler passes that fraction to the page's RecalcBounds and repaints the
 * given rectangle. The completion handler refreshes and repaints the whole bar, then disposes the
 * worker.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace C1.Win.CalviNix
{
	internal class AnimationService : IDisposable
	{
		/// <summary>
		/// State shared by the worker loop and the progress handler: one instance goes with every
		/// report, and the loop overwrites VisiblePersent at each step.
		/// </summary>
		class Arguments
		{
			public DateTime BeginTime { get; private set; }
			public C1TopicPage Page { get; private set; }
			public Rectangle InvalidateRect { get; private set; }
			public double VisiblePersent { get; set; }

			public Arguments(C1TopicPage page, DateTime time, Rectangle invalidateRect)
			{
				InvalidateRect = invalidateRect;
				BeginTime = time;
				Page = page;
			}
		}

		C1TopicBar _owner;
		Dictionary<C1TopicPage, BackgroundWorker> _animationThreads;

		/// <summary>
		/// Length of the animation in DateTime ticks of 100 ns, so 3,000,000 ticks is 0.3 seconds;
		/// _delay is the pause in milliseconds between steps.
		/// </summary>
		const double _ticks = 3000000.0d;
		const int _delay = 20;

		public AnimationService(C1TopicBar owner)
		{
			_owner = owner;
			_animationThreads = new Dictionary<C1TopicPage, BackgroundWorker>();

		}

		public void Dispose()
		{
			foreach (var thread in _animationThreads.Values)
			{
				DisposeThread(thread);
			}
			_animationThreads.Clear();
		}

		public void StartAnimation(C1TopicPage page, Rectangle paintRect)
		{
			// Keeps one worker per page: a running one is cancelled and dropped first, which also
			// stops Dictionary.Add from throwing on a duplicate key.
			StopAnimation(page);

			var thread = CreateThread();
			_animationThreads.Add(page, thread);

			thread.RunWorkerAsync(new Arguments(page, DateTime.Now, paintRect));
		}

		public void StopAnimation(C1TopicPage page)
		{
			if (_animationThreads.ContainsKey(page))
			{
				var thread = _animationThreads[page];

				DisposeThread(thread);

				_animationThreads.Remove(page);
			}
		}

		public bool IsAnimatingPage(C1TopicPage page)
		{
			return _animationThreads.Where(x => x.Key == page && x.Value.IsBusy && !x.Value.CancellationPending).Count() > 0;
		}

		public bool IsAnimating
		{
			get
			{
				return _animationThreads.Where(x => x.Value.IsBusy && !x.Value.CancellationPending).Count() > 0;
			}
		}

		private BackgroundWorker CreateThread()
		{
			var thread = new BackgroundWorker();
			thread.WorkerSupportsCancellation = true;
			thread.WorkerReportsProgress = true;
			thread.DoWork += new DoWorkEventHandler(this.Thread_DoWork);
			thread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Thread_RunWorkerCompleted);
			thread.ProgressChanged += new ProgressChangedEventHandler(Thread_ProgressChanged);
			return thread;
		}

		private void DisposeThread(BackgroundWorker thread)
		{
			if (thread.IsBusy)
			{
				thread.CancelAsync();
			}
			// Handlers are detached right after cancellation is requested, so a stopped animation
			// gets no completion callback and no final repaint.
			thread.DoWork -= new DoWorkEventHandler(this.Thread_DoWork);
			thread.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(Thread_RunWorkerCompleted);
			thread.ProgressChanged -= new ProgressChangedEventHandler(Thread_ProgressChanged);
			thread.Dispose();
		}

		private void Thread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			var result = e.Result as C1TopicPage;
			result.TopicBar?.RefreshBounds();
			result.TopicBar?.Invalidate();

			DisposeThread(sender as BackgroundWorker);
		}

		void Thread_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			var args = e.UserState as Arguments;
			args.Page.TopicBar?.RefreshBounds();
			args.Page.RecalcBounds(args.VisiblePersent);
			args.Page.TopicBar?.Invalidate(args.InvalidateRect);
		}

		void Thread_DoWork(object sender, DoWorkEventArgs e)
		{
			var args = e.Argument as Arguments;
			var thread = sender as BackgroundWorker;

			double persent = 0.0;

			while (persent <= 1.0 && !thread.CancellationPending)
			{
				persent = (DateTime.Now.Ticks - args.BeginTime.Ticks) / _ticks;
				// |cos(pi/2·(1+p))| equals sin(pi/2·p), an ease-out from 0 to 1; for example, p =
				// 0.5 gives about 0.707. Clamping p to 1 makes the step on which p passes 1 report
				// exactly 1, and then the loop ends.
				args.VisiblePersent = Math.Abs(Math.Cos((Math.PI / 2) * (1 + Math.Min(persent, 1.0))));
				thread.ReportProgress(0, args);
				Thread.Sleep(_delay);
			}

			e.Result = args.Page;
		}
	}
}
