/*
 * Event data for a long operation, carrying one writable cancel-request flag.
 */
using System;

namespace C1.Util
{
	public class LongOpInProgressArgs : EventArgs
	{
		public bool CancelIfPossible;
	}
}
