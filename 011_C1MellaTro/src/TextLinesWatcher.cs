/*
 * Subscribes to a text buffer's change events through its connection point and turns bursts of
 * line edits into one handler call once editing pauses.
 */
namespace C1.MellaTro
{
	using System;
	using System.Threading;
	using Microsoft.VisualStudio.OLE.Interop;
	using Microsoft.VisualStudio.TextManager.Interop;

	internal class TextLinesWatcher : IVsTextLinesEvents
	{
		private static readonly Guid GuidIVsTextLinesEvents = typeof(IVsTextLinesEvents).GUID;

		public const int ChangeDelayMilliseconds = 700;
		private IConnectionPoint connectionPoint;
		private uint cookieValue;
		private TextChangedHandler handler;
		private System.Threading.Timer timer;

		public TextLinesWatcher(IVsTextLines textLines)
		{
			var connectionPointContainer = textLines as IConnectionPointContainer;
			if (connectionPointContainer != null)
			{
				var guidCPEvent = GuidIVsTextLinesEvents;
				connectionPointContainer.FindConnectionPoint(ref guidCPEvent, out connectionPoint);
				if (connectionPoint != null)
				{
					connectionPoint.Advise(this, out cookieValue);
					// The timer starts idle and exists only when the subscription succeeded.
					timer = new System.Threading.Timer(new TimerCallback(DispatchTimerEvent));
				}
			}
		}

		/// <summary>
		/// Unsubscribes and disposes the timer; fields are cleared in finally, so repeated calls do
		/// nothing.
		/// </summary>
		public void Disconnect()
		{
			try
			{
				if (cookieValue != 0 && connectionPoint != null)
					connectionPoint.Unadvise(cookieValue);
				if (timer != null)
				{
					timer.Change(Timeout.Infinite, Timeout.Infinite);
					timer.Dispose();
				}
			}
			finally
			{
				timer = null;
				connectionPoint = null;
				cookieValue = 0;
			}
		}

		public void AddTextChangedHandler(TextChangedHandler value)
		{
			handler += value;
		}

		public void RemoveTextChangedHandler(TextChangedHandler value)
		{
			handler -= value;
		}

		/// <summary>
		/// Runs on a thread-pool thread, not the editor thread, because System.Threading.Timer
		/// calls back there.
		/// </summary>
		private void DispatchTimerEvent(object sender)
		{
			if (handler != null)
				handler();
		}

		void IVsTextLinesEvents.OnChangeLineAttributes(int iFirstLine, int iLastLine)
		{
		}

		void IVsTextLinesEvents.OnChangeLineText(TextLineChange[] pTextLineChange, int fLast)
		{
			// Each edit pushes the single due time to 700 ms from now; edits at 0, 300 and 600 ms
			// fire the handler once, at 1300 ms.
			timer.Change(TextLinesWatcher.ChangeDelayMilliseconds, Timeout.Infinite);
		}
	}
}
