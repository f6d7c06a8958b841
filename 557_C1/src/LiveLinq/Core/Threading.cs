// Written from its callers (557's client tables, cache and views, 592's Synced): LiveLinq's trampoline, which runs
// the actions posted while a change is being applied after it, in order, on the same thread, so nested change
// notifications are queued rather than re-entered. The library stands in no part.
using System;
using System.Collections.Generic;

namespace C1.LiveLinq.Threading
{
	internal class Trampoline
	{
		[ThreadStatic]
		static Trampoline _current;

		readonly Queue<Action> _queue = new Queue<Action>();
		bool _running;

		/// <summary>The trampoline of the calling thread.</summary>
		public static Trampoline Current
		{
			get { return _current ?? (_current = new Trampoline()); }
		}

		/// <summary>Runs the action as the trampoline's first step, then the actions posted meanwhile; inside a
		/// running trampoline (a change made while another is applied) it is queued after the current step.</summary>
		public void EnsureRunning(Action action)
		{
			if (_running)
				_queue.Enqueue(action);
			else
				EnsureRunning<object>(() => { action(); return null; });
		}

		/// <summary>Runs the function now, for its result: inside a running trampoline directly.</summary>
		public T EnsureRunning<T>(Func<T> action)
		{
			if (_running)
				return action();
			_running = true;
			try
			{
				var result = action();
				Drain();
				return result;
			}
			finally
			{
				_queue.Clear();
				_running = false;
			}
		}

		void Drain()
		{
			while (_queue.Count > 0)
				_queue.Dequeue()();
		}

		/// <summary>Runs the action after the current step if the trampoline is running, else at once.</summary>
		public void Post(Action action)
		{
			if (_running)
				_queue.Enqueue(action);
			else
				EnsureRunning(action);
		}

		/// <summary>The action as one to be run later, from elsewhere: it runs inside this thread's trampoline.</summary>
		public Action MakePosted(Action action)
		{
			return () => Current.EnsureRunning(action);
		}
	}
}
