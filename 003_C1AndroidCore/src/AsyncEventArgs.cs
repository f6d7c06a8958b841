using System;
using System.Threading.Tasks;

namespace C1.Android.Core
{
	/// <summary>
	/// Provides data, specifically a deferral, for events which are asynchronous so need to prevent the caller from continuing until the async event call is completed.
	/// </summary>
	public class AsyncEventArgs : EventArgs
    {
		/// <summary>
		/// Each instance owns its own awaiter, so deferrals taken for one event never hold up
		/// another.
		/// </summary>
		protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

		internal AsyncEventArgs() : base() { }

		/// <summary>
		/// Gets the deferral for the async operation.
		/// </summary>
		/// <returns>The deferral.</returns>
		public AsyncEventArgsDeferral GetDeferral()
		{
			return Awaiter.GetDeferral();
		}

		internal Task WaitDeferralsAsync()
		{
			return Awaiter.WaitDeferralsAsync();
		}
    }

	/// <summary>
	/// Represents a deferral for the Completed event.
	/// </summary>
	public sealed class AsyncEventArgsDeferral
	{
		internal event EventHandler Completed;

		internal AsyncEventArgsDeferral() { }

		/// <summary>
		/// Marks the deferred operation as complete.
		/// </summary>
		public void Complete()
		{
			// Copied to a local so the handler cannot become null between the check and the call.
			// With no subscriber, Complete does nothing.
			var handler = Completed;
			if (handler != null)
			{
				handler.Invoke(this, new EventArgs());
			}
		}
	}
}
