/*
 * Event arguments through which handlers can take deferrals with GetDeferral, while the raising
 * code awaits WaitDeferralsAsync. Both calls go to the same awaiter, which each instance owns.
 */
using System;
using System.Threading.Tasks;

namespace C1.iOS.Core {
	public class AsyncEventArgs : EventArgs {
		protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

		internal AsyncEventArgs() {
		}

		public AsyncEventArgsDeferral GetDeferral() {
			return Awaiter.GetDeferral();
		}

		internal Task WaitDeferralsAsync() {
			return Awaiter.WaitDeferralsAsync();
		}
	}

	public sealed class AsyncEventArgsDeferral {
		internal event EventHandler Completed;

		internal AsyncEventArgsDeferral() {
		}

		/// <summary>
		/// Complete only raises Completed. With no subscriber it does nothing, and calling it twice
		/// raises the event twice.
		/// </summary>
		public void Complete() {
			if (Completed != null) {
				Completed(this, new EventArgs());
			}
		}
	}
}
