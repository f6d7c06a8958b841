/*
 * Carries a long operation's progress fraction, fixed at construction, and whether a handler may
 * request cancellation through Cancel.
 */
using System;

namespace C1.FenleVelClient
{
	internal class LongOperationEventArgs : System.EventArgs
	{
		bool _canCancel;	// allow cancel
		bool _cancel;		// cancel requested
		double _complete; 	// [0..1]

		public LongOperationEventArgs()
		{
		}
		public LongOperationEventArgs(double complete)
		{
			// Out-of-range values such as 1.5 throw; constructors without complete leave it at 0.
			if (complete < 0 || complete > 1)
			{
				throw new ArgumentOutOfRangeException();
			}
			_complete = complete;
		}
		public LongOperationEventArgs(double complete, bool canCancel)
			: this(complete)
		{
			_canCancel = canCancel;
		}
		public LongOperationEventArgs(bool canCancel)
		{
			_canCancel = canCancel;
		}

		public double Complete
		{
			get { return _complete; }
		}
		public bool CanCancel
		{
			get { return _canCancel; }
		}
		public bool Cancel
		{
			get { return _cancel; }
			set
			{
				// Any set, even to false, throws unless built with canCancel true.
				if(!CanCancel)
				{
					throw new ArgumentOutOfRangeException();
				}
				_cancel = value;
			}
		}
	}
}
