using System;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Long operation event arguments.
	/// </summary>
	public class LongOperationEventArgs : EventArgs
	{
        private bool _canCancel;
		private bool _cancel;
		private double _complete;

		/// <summary>
		/// Inits new instance with no information about operation progress.
		/// </summary>
		public LongOperationEventArgs()
		{
		}

		/// <summary>
		/// Inits new instance with % of completion.
		/// </summary>
		/// <param name="complete">The completion value in the range 0 - 1.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">complete parameter is out of range 0 - 1</exception>
		public LongOperationEventArgs(double complete)
		{
			// Completion is a fraction, so 0.5 means half done; 1.0 is allowed and any value above
			// it throws.
			if (complete < 0.0 || complete > 1.0)
				throw new ArgumentOutOfRangeException();

			_complete = complete;
		}

		/// <summary>
		/// Inits new instance with % of completion and allows to <see cref="Cancel"/> operation.
		/// </summary>
		/// <param name="complete">The completion value in the range 0 - 1.</param>
		/// <param name="canCancel">Determines whether operation could be cancelled.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">complete parameter is out of range 0 - 1</exception>
		public LongOperationEventArgs(double complete, bool canCancel)
			: this(complete)
		{
			_canCancel = canCancel;
		}

		/// <summary>
		/// Inits new instance and allows to <see cref="Cancel"/> operation.
		/// </summary>
		/// <param name="canCancel">Determines whether operation could be cancelled.</param>
		public LongOperationEventArgs(bool canCancel)
		{
			// This constructor leaves Complete at 0, the same as an event with no progress
			// information.
			_canCancel = canCancel;
		}

		/// <summary>
		/// Gets optional progress information.
		/// </summary>
		public double Complete
		{
			get { return _complete; }
		}

		/// <summary>
		/// Gets ability to cancel operation from an event handler.
		/// </summary>
		public bool CanCancel
		{
			get { return _canCancel; }
		}

		/// <summary>
		/// Gets or sets ability to cancel operation from an event handler.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">When set and also <see cref="CanCancel"/> is false.</exception>
		public bool Cancel
		{
			get { return _cancel; }
			set
			{
				// Setting Cancel throws whenever cancelling was not allowed at construction, even
				// when setting it to false.
				if (!CanCancel)
					throw new ArgumentOutOfRangeException();

				// The handler only records the request; the raiser must read Cancel after the
				// event to stop.
				_cancel = value;
			}
		}
	}
}
