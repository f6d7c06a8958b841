namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents event data raised by long operation.
	/// </summary>
	public class LongOperationEventArgs : System.EventArgs
	{
		private bool _canCancel;
		private bool _cancel;
		private double _complete;

		/// <summary>
		/// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
		/// </summary>
		public LongOperationEventArgs()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
		/// </summary>
		/// <param name="complete">A percentage to complete.</param>
		public LongOperationEventArgs(double complete)
		{
			// Complete is a fraction from 0 to 1 despite the "percentage" wording, so 0.5 means
			// half done and 50 throws.
			if (complete < 0 || complete > 1)
				throw new System.ArgumentOutOfRangeException();
			_complete = complete;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
		/// </summary>
		/// <param name="complete">A percentage to complete.</param>
		/// <param name="canCancel">A 'canCancel' flag.</param>
		public LongOperationEventArgs(double complete, bool canCancel)
			: this(complete)
		{
			// The chained constructor validates complete before this flag is set.
			_canCancel = canCancel;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
		/// </summary>
		/// <param name="canCancel">A 'canCancel' flag.</param>
		public LongOperationEventArgs(bool canCancel)
		{
			_canCancel = canCancel;
		}

		/// <summary>
		/// Gets a percentage to complete.
		/// </summary>
		public double Complete
		{
			get { return _complete; }
		}

		/// <summary>
		/// Gets a 'canCancel' flag used to determine if cancelling is possible for the outer code.
		/// </summary>
		public bool CanCancel
		{
			get { return _canCancel; }
		}

		/// <summary>
		/// Gets or sets a 'cancel' flag.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set
			{
				// Setting Cancel, even to false, throws unless the event was built with canCancel
				// true; handlers should check CanCancel first.
				if (!CanCancel)
					throw new System.ArgumentOutOfRangeException();
				_cancel = value;
			}
		}
	}
}
