using System;

namespace Win.LandeRo
{
    /// <summary>
	/// Arguments to pass to the typingok event.
	/// </summary>
	public class TypingOKEventArgs: EventArgs
	{
		private long	selStart;	// start of selection in control
		private long	selLength;	// length of selection in control

        /// <summary>
        /// Initializes a new instance of the <see cref="TypingOKEventArgs"/> class.
        /// </summary>
		public TypingOKEventArgs()
		{
			selLength = 0;
			selStart = 0;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TypingOKEventArgs"/> class.
        /// </summary>
        /// <param name="selStart">A <see cref="System.Int64"/> representing the start of the selection.</param>
        /// <param name="selLength">A <see cref="System.Int64"/> representing the length of the selection.</param>
		public TypingOKEventArgs(long selStart, long selLength)
		{
			// The constructor skips the clamping the setters apply, so a negative value passed
			// here is kept.
			this.selStart = selStart;
			this.selLength = selLength;
		}

        /// <summary>
        /// start of selection in control
        /// </summary>
        public long SelStart
        {
            get
            {
                return selStart;
            }
            set
            {
                // Negative values are stored as zero, e.g. -5 becomes 0, while 0 and above pass
                // through.
                selStart = (value >= 0) ? value : 0;
            }
        }

        /// <summary>
        /// length of selection in control
        /// </summary>
        public long SelLength
        {
            get
            {
                return selLength;
            }
            set
            {
                // Same clamping as SelStart: a length below zero becomes 0.
                selLength = (value >= 0) ? value : 0;
            }
        }
    }
}
