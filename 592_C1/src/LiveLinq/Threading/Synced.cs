using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using SmartAssembly.Attributes;
using _Timer = System.Threading.Timer;
using Disposable = C1.LiveLinq.Utils.Disposable;

namespace C1.LiveLinq.Threading
{
	///<summary>
	/// Executes actions on the synchronization context captured at construction.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	[DoNotPrune]
	public class Synced
	{
		///<summary>Time delay between actions postet to the current synchronization context.</summary>
		public TimeSpan BackgroundTaskDelay = TimeSpan.FromMilliseconds(100);
		/// <summary>
		/// All three are captured from the thread that constructs the instance, not the thread that
		/// later calls it.
		/// </summary>
		SynchronizationContext _ctx = SynchronizationContext.Current;
		Trampoline _trampoline = Trampoline.Current;
		Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		internal IDisposable StartTimer(TimeSpan interval, Action action, bool once = false)
		{
			bool stopped = false;
			Action stop = null;
			var origAction = action;
			// Checking stopped drops ticks that were already queued when the timer was stopped. A
			// one-shot timer stops before running the action, so it never fires twice. The wrapper
			// reads stop when it runs, so it calls the full chain built below.
			action = () => { if (stopped) return; if (once) stop(); origAction(); };

			if (_ctx is DispatcherSynchronizationContext)
			{
				var t = new DispatcherTimer(DispatcherPriority.Normal, _dispatcher);
				stop = t.Stop;
				t.Interval = interval;
				t.Tick += (s, e) => action();
				t.Start();
			}
			else if (_ctx is WindowsFormsSynchronizationContext)
			{
				// The interval is truncated to whole milliseconds. The WinForms timer rejects
				// values below 1, so an interval under 1 ms throws here.
				var t = new System.Windows.Forms.Timer { Interval = (int)interval.TotalMilliseconds };
				stop = t.Stop;
				t.Tick += (s, e) => action();
				t.Start();
			}

			// With no WPF or WinForms context, a thread-pool timer is used. Its callback runs on a
			// pool thread, so it hands the action to Post.
			if (stop == null)
			{
				_Timer timer = null;
				timer = new _Timer(state =>
				{
					if (once) timer.Dispose();
					if (!stopped) Post(action);
				}, null, interval, interval);
				stop = timer.Dispose;
			}

			// This is appended last so every path sets the flag. It runs after the timer itself is
			// stopped or disposed.
			stop += () => { stopped = true; };
			return Disposable.Create(stop);
		}

		/// <summary>
		/// Posts specified action to the current synchronization context.
		/// If there is no synchronization context the action is called synchronously.
		/// </summary>
		/// <param name="action">Action to post to the synchronization context.</param>
		/// <param name="backgroundTask">True if the action should be treated as a background task, which is 
		/// executed with priority DispatcherPriority.Background in WPF or after BackgroundTaskDelay in WinForms and ASP.</param>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		public void Post(Action action, bool backgroundTask = false)
		{
			// The action is wrapped before the context check, so every branch runs the wrapped
			// delegate.
			action = _trampoline.MakePosted(action);
			if (_ctx == null)
				action();
			else if (!backgroundTask)
				_ctx.Post(a => action(), null);
			else if (_ctx is DispatcherSynchronizationContext)
				_dispatcher.BeginInvoke(action, DispatcherPriority.Background);
			else
				StartTimer(BackgroundTaskDelay, () => _ctx.Post(a => action(), null), true);
		}

		/// <summary>
		/// Invokes specified action once, after the specified time delay.
		/// </summary>
		/// <param name="action">Action to invoke.</param>
		/// <param name="dueTime">Delay before the action is invoked.</param>
		/// <returns>Object that cancels the pending invocation when disposed.</returns>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		public IDisposable Post(Action action, TimeSpan dueTime)
		{
			return StartTimer(dueTime, action, true);
		}

		/// <summary>
		/// Makes synchronized version of the specified handler. The resulting handler
		/// posts the call to the synchronization context.
		/// </summary>
		/// <param name="handler">Handler to synchronize.</param>
		/// <returns>Synchronized handler.</returns>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		public EventHandler MakeSynced(EventHandler handler)
		{
			// s and e are captured when the event is raised and passed along later on the context.
			return (s, e) => Post(() => handler(s, e), false);
		}

		/// <summary>
		/// Makes synchronized version of the specified action. The resulting action
		/// posts the call to the synchronization context.
		/// </summary>
		/// <param name="handler">Action to synchronize.</param>
		/// <returns>Synchronized action.</returns>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		public Action MakeSynced(Action handler)
		{
			return () => Post(handler, false);
		}

		/// <summary>
		/// Posts specified action to the current synchronization context.
		/// If there is no synchronization context the action is called synchronously.
		/// </summary>
		/// <param name="action">Action to post to the synchronization context.</param>
		/// <param name="backgroundTask">True if the action should be treated as a background task, which is 
		/// executed with priority DispatcherPriority.Background in WPF or after BackgroundTaskDelay in WinForms and ASP.</param>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		public static void PostToCurrent(Action action, bool backgroundTask = false)
		{
			// A new instance captures the caller's current context and dispatcher.
			new Synced().Post(action, backgroundTask);
		}

		/// <summary>
		/// Posts specified action to the current synchronization context.
		/// If there is no current context the action would be called synchronously.
		/// </summary>
		/// <param name="action">Action to post to the synchronization context.</param>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		public static void PostToCurrentSyncContextIfAny(Action action)
		{
			if (SynchronizationContext.Current == null)
				action();
			else
				SynchronizationContext.Current.Post(a => action(), null);
		}
	}
}
