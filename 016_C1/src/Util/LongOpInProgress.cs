/*
 * Declares the progress callback types for long operations: an event argument with a cancel
 * request flag, and a provider interface with two overloads.
 */
using System;

namespace C1.Util
{
	public class LongOpInProgressArgs : EventArgs
	{
		public bool CancelIfPossible = false;
	}
	public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);

    public interface IOnLongOpInProgressProvider
	{
		void OnLongOpInProgress(out bool cancel);
		void OnLongOpInProgress();
	}
}
