using System;

namespace Win.LandeRo
{
    /// <summary>
	/// Arguments to pass to the typingerror event.
	/// </summary>
	public class TypingErrorEventArgs: EventArgs
	{
		private string errorWord;	// the misspelled word
		private long selStart;		// start of selection in control
		private long selLength;		// length of selection in control
		private bool cancel;		// set to true if you want to handle the error

        /// <summary>
        /// Initializes an instance of the <see cref="TypingErrorEventArgs"/> class.
        /// </summary>
		public TypingErrorEventArgs()
		{
			// Not cancelled by default; handlers opt in by setting Cancel.
			cancel = false;
			// Empty rather than null, so a default-built args gives ErrWord a non-null value.
			errorWord = "";
			selLength = 0;
			selStart = 0;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TypingErrorEventArgs"/> class.
        /// </summary>
        /// <param name="word">A <see cref="System.String"/> representing the word being checked.</param>
        /// <param name="selStart">A <see cref="System.Int64"/> representing the start of the selection.</param>
        /// <param name="selLength">A <see cref="System.Int64"/> representing the length of the selection.</param>
        /// <param name="cancel">A <see cref="System.Boolean"/> indicating whether the spell checking should be cancelled by the user.</param>
		public TypingErrorEventArgs(string word, long selStart, long selLength, bool cancel)
		{
			// Stored unchecked: unlike TypingOKEventArgs, negative selection values are kept, and
			// a null word stays null.
			this.errorWord = word;
			this.selStart = selStart;
			this.selLength = selLength;
			this.cancel = cancel;
		}

		/// <summary>
		/// word misspelled - readonly
		/// </summary>
		public string ErrWord
		{
			// Word and selection are fixed at construction; Cancel is the only value a handler can
			// change.
			get
			{
				return errorWord;
			}
		}

		/// <summary>
		/// start of selection in control - readonly
		/// </summary>
		public long SelStart
		{
			get
			{
				return selStart;
			}
		}

		/// <summary>
		/// length of selection in control - readonly
		/// </summary>
		public long SelLength
		{
			get
			{
				return selLength;
			}
		}

		/// <summary>
		/// you set to true if you want to cancel processing
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}
}
